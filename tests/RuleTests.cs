/*
 * Checks the rules behind level content and pace: how each level class deals its tile patterns,
 * how long the track is and how fast time runs for a given level, and where score and gold stop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class RuleTests
{
	[Fact]
	public void EachLevelFileDealsRunsOfTenFromItsFourPatterns()
	{
		// dynamic lets the test call Init and GetRandomList on each level class by name.
		foreach (dynamic file in new object[] { new level1(), new level2(), new level3(), new level4() })
		{
			file.Init();
			// the four patterns, each known by its first block
			var patterns = new Dictionary<block, List<block>>();
			// Two hundred single draws collect the patterns, keyed by first block, which assumes
			// that no two patterns start alike.
			for (int k = 0; k < 200; k++)
			{
				List<block> one = file.GetRandomList(1);
				patterns[one[0]] = one.ToList();
			}
			Assert.Equal(4, patterns.Count);
			for (int n = 2; n <= 3; n++)
			{
				var seen = new HashSet<block>[n];
				for (int k = 0; k < 200; k++)
				{
					List<block> list = file.GetRandomList(n);
					Assert.Equal(10 * n, list.Count);
					for (int r = 0; r < n; r++)
					{
						var run = list.Skip(10 * r).Take(10).ToList();
						Assert.Equal(patterns[run[0]], run);
						(seen[r] ??= new HashSet<block>()).Add(run[0]);
					}
				}
				// Every run position in the n-run lists must have drawn all four patterns over the
				// 200 tries.
				Assert.All(seen, s => Assert.Equal(4, s.Count));
			}
		}
	}

	/// <summary>
	/// For each level: the tile count printed at launch, the time scale before the first tap, and
	/// the time scale after it.
	/// </summary>
	[Theory]
	[InlineData(1, 24, 1, 1)]
	[InlineData(2, 44, 1, 1)]
	[InlineData(3, 54, 1, 1.02f)]
	[InlineData(4, 64, 1, 1.02f)]
	[InlineData(7, 64, 1.02f, 1.02f)]
	[InlineData(10, 74, 1.02f, 1.04f)]
	[InlineData(13, 84, 1.04f, 1.04f)]
	[InlineData(16, 64, 1.04f, 1.04f)]
	[InlineData(19, 84, 1.04f, 1.07f)]
	[InlineData(22, 84, 1.04f, 1.07f)]
	[InlineData(25, 84, 1.04f, 1.07f)]
	[InlineData(28, 94, 1.04f, 1.07f)]
	[InlineData(31, 74, 1.04f, 1.07f)]
	public void TrackLengthAndSpeedFollowTheLevel(int level, int tiles, float shown, float run)
	{
		Launch(level);
		Assert.Contains(tiles.ToString(), Lines);
		Assert.Equal(shown, Time.timeScale, 3);
		Do("tap");
		Assert.Equal(run, Time.timeScale, 3);
	}

	[Fact]
	public void SpeedRisesAtTheNineteenthLanding()
	{
		Launch(1);
		Do("tap");
		Land(18);
		// Eighteen landings leave the speed at 1; the nineteenth raises it to 1.02.
		Assert.Equal(1, Time.timeScale, 3);
		Land();
		Assert.Equal(1.02f, Time.timeScale, 3);
	}

	[Fact]
	public void ScoreStopsAt9999AndGoldAt999()
	{
		Launch(1, ("CurScore", 9998), ("gold", 999));
		Do("tap");
		// Seven landings push the score past the cap from 9998 and take a gold past 999.
		Land(7);
		Assert.Equal("9999", Text("txtScore"));
		Assert.Equal("999", Text("txtGold"));
	}
}

/*
 * Plays the game through the Game helpers as a person would: each test launches with chosen prefs,
 * taps, steers and waits, then checks the canvas texts, the saved prefs and what the player
 * printed. The cases cover starting a run, combo scoring, gold, pins with the single continue,
 * falling off, finishing a level, the hoop, night mode, ad callbacks and quitting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class JobTests
{
	[Fact]
	public void LaunchShowsTheSavedLevelAndGoldAndAsksForTheBanner()
	{
		Launch(3, ("gold", 7));
		// The level label ends with the saved level, 3.
		Assert.Equal("等级 3", Text("txtLevel"));
		Assert.Equal("7", Text("txtGold"));
		Assert.Contains("[ad] ad_banner not configured", Lines);
	}

	[Fact]
	public void ATapBelowTheTopFifthStartsARun()
	{
		Launch(1);
		// A tap at y 1700 must leave the run unstarted; the centre tap that follows starts it.
		Do("tap 540 1700", "wait 1");
		Assert.False(Shown("txtScore"));
		Do("tap");
		Land(2);
		// Two of level 1's 24 tiles give 8 percent, and the first two centred landings score 2 + 3
		// = 5.
		Assert.Equal("8", Text("txtPersent"));
		Assert.Equal(5, Score);
	}

	[Fact]
	public void CentredLandingsBuildTheComboAndALandingOffTheDotResetsIt()
	{
		Launch(1);
		Do("tap");
		var gains = new List<int>();
		for (int i = 0; i < 14; i++)
		{
			int before = Score;
			// The fourth landing is steered off the dot and the fifth back on, so the combo drops
			// to 1 and then builds again, capped at 6 a landing.
			if (i == 3) Steer(134);
			if (i == 4) Steer(-134);
			Land();
			gains.Add(Score - before);
			// One more day1 sprite appears among the Day panel's images for each of the first
			// three centred landings.
			if (i < 3) Assert.Equal(i + 1, GameObject.Find("Canvas/Day").transform.Cast<Transform>().Count(t => t.GetComponent<UnityEngine.UI.Image>()?.sprite?.name == "day1"));
			if (i == 8) Assert.True(Shown("ImgGood") || Shown("ImgNice"));
		}
		Assert.Equal(new[] { 2, 3, 4, 1, 2, 3, 4, 5, 6, 6, 6, 6, 6, 6 }, gains);
		Assert.True(Shown("ImgPerfect") || Shown("ImgAmaze"));
	}

	[Fact]
	public void AGoldLandedOnIsCountedAndSaved()
	{
		Launch(1);
		Do("tap");
		Land(7);
		Assert.Equal("1", Text("txtGold"));
		Assert.Equal(1, PlayerPrefs.GetInt("gold"));
	}

	[Fact]
	public void APinExplodesTheBallAndContinueResumesOnce()
	{
		Launch(1);
		Do("tap");
		Land();
		Steer(241);
		Until(() => Shown("BtContinue"));
		Assert.Null(GameObject.Find("ball"));
		Assert.Contains("[vibrate]", Lines);
		Assert.True(Shown("Day/BtReplay"));

		Do("click Canvas/BtContinue", "wait 1");
		Assert.Contains("[ad] GameResume not configured", Lines);
		var tiles = GameObject.Find("root").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf);
		// After continuing, two pins on the active tiles are hidden.
		Assert.Equal(2, tiles.SelectMany(t => t.Cast<Transform>()).Count(p => p.name == "pin" && !p.gameObject.activeSelf));
		Do("tap");
		Steer(-241);
		Land();
		Assert.Equal("13", Text("txtPersent"));

		Steer(241);
		Until(() => Shown("Day/BtReplay"));
		// A second pin ends the run with no further continue, and the best becomes this score.
		Assert.False(Shown("BtContinue"));
		Assert.Equal(Score.ToString(), Text("txtBest"));
	}

	[Fact]
	public void ReplayAfterAPinWithoutContinuingSavesTheNewBest()
	{
		Launch(1);
		Do("tap");
		Land(2);
		Steer(241);
		Until(() => Shown("BtContinue"));
		int score = Score;
		Assert.True(score > 0);
		Do("click Canvas/Day/BtReplay", "wait 2");
		Assert.Equal(score, PlayerPrefs.GetInt("best"));
	}

	[Fact]
	public void SteeringOffTheTilesEndsOnTheFloorAndReplayLoadsTheLevelAgain()
	{
		Launch(1, ("best", 500));
		Do("tap");
		Land();
		Steer(430);
		Until(() => Shown("Day/BtReplay"));
		Assert.Contains("hit floor", Lines);
		Assert.False(Shown("BtContinue"));
		// A best of 500 is above this short run's score, so it stays.
		Assert.Equal("500", Text("txtBest"));

		Do("click Canvas/Day/BtReplay", "wait 2");
		Assert.Equal(2, Lines.Count(l => l == "[scene] level1"));
		Assert.Equal(0.2f, GameObject.Find("ball").transform.position.y, 3);
		Assert.Equal(500, PlayerPrefs.GetInt("best"));
	}

	[Fact]
	public void AFinishedLevelIsSavedAndTheNextLongerOneLoads()
	{
		Launch(1);
		Do("tap");
		Until(() => Shown("ImgFinish"), 30);
		Assert.Equal(2, PlayerPrefs.GetInt("CurLevel"));
		Assert.Equal(Score, PlayerPrefs.GetInt("CurScore"));
		Do("wait 6");
		Assert.Contains("[ad] NextLevel not configured", Lines);
		// The track lengths printed so far: 24 tiles for level 1, then 44 for level 2.
		Assert.Equal(new[] { "24", "44" }, Lines.Where(l => l == "24" || l == "44"));
		Assert.Equal("等级 2", Text("txtLevel"));
	}

	[Fact]
	public void TheHoopAddsTenThroughItsCentreAndExplodesTheBallOffIt()
	{
		Launch(1);
		Do("tap");
		Land(22);
		int before = Score;
		Until(() => Shown("ImgGoal"));
		Assert.Equal(before + 10, Score);

		Launch(1);
		Do("tap");
		// Steered 80 pixels off centre, the ball meets the hoop away from its centre and explodes.
		Steer(80);
		Until(() => Shown("Day/BtReplay"), 30);
		Assert.False(Shown("ImgGoal"));
		Assert.Contains("[vibrate]", Lines);
	}

	[Fact]
	public void NightIsSwitchedOnAndKeptForTheNextLoad()
	{
		Launch(1);
		Do("click Canvas/Day/Bt1");
		Assert.True(Shown("Night"));
		Assert.False(Shown("Day"));
		Assert.Equal(1, PlayerPrefs.GetInt("DayNight"));
		Program.Launch();
		Assert.True(Shown("Night"));
	}

	[Fact]
	public void AdResultsReachTheCallerOfTheirPosition()
	{
		Launch(1);
		// AD_POSITIONS lists the positions that show an ad; it is cleared at the end so that other
		// tests see none.
		Environment.SetEnvironmentVariable("AD_POSITIONS", "GameResume");
		var sdk = LorbetraSdkUtil.GetInstance();
		bool? shown = null;
		sdk.CreateAd("GameResume", r => shown = r);
		Assert.True(shown);
		sdk.CreateAd("NextLevel", r => shown = r);
		Assert.False(shown);
		shown = null;
		// A result for a position with no waiting caller reaches no callback.
		sdk.OnAdCallback("other|0");
		Assert.Null(shown);
		Assert.True(sdk.IsEnabledAd("GameResume"));
		Assert.False(sdk.IsEnabledAd("NextLevel"));
		Environment.SetEnvironmentVariable("AD_POSITIONS", null);
	}

	[Fact]
	public void QuitEndsThePlayersLoop()
	{
		Launch(1);
		// wait x fails to parse and only prints the help; BtQuit then sets quit, so the tap after
		// it is never read.
		Program.Run(new StringReader("wait x\nclick Canvas/BtQuit\ntap\n"));
		Assert.True(Engine.quit);
		Assert.DoesNotContain("[sound] tap", Lines);
	}
}

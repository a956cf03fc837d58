using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the engine stand-in is static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// plays the game through the player, as a person does
static class Game
{
	public static StringWriter Out;

	// a fresh start of the app: fresh prefs but these, and the scripts' statics as a new process has them
	public static void Launch(int level, params (string key, int value)[] prefs)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("CurLevel", level);
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		// This field is static, so it would carry over from the previous test.
		ball.bContinue = false;
		Engine.quit = false;
		// Output is captured before launching so that the launch's own lines appear in Lines.
		Console.SetOut(Out = new StringWriter());
		Program.Launch();
	}

	public static void Do(params string[] commands)
	{
		foreach (var c in commands) Program.Do(c);
	}

	public static bool Shown(string path) => UI(path).activeInHierarchy;
	public static string Text(string path) => UI(path).GetComponent<Text>().text;
	public static int Score => int.Parse(Text("txtScore"));
	public static string[] Lines => Out.ToString().Split('\n').Select(l => l.Trim()).ToArray();
	static GameObject UI(string path) => GameObject.Find("Canvas").transform.FindChild(path).gameObject;

	// drags the finger by dx pixels: the ball moves by 1.18 times that in the world
	public static void Steer(int dx) => Do("touch 540", "touch " + (540 + dx), "release");

	public static void Until(Func<bool> done, float seconds = 5)
	{
		// One frame is 0.02 s, so the default 5 s is 250 frames; the test fails if done never
		// holds.
		for (int i = 0; i < seconds / 0.02f && !done(); i++) Engine.Frame();
		Assert.True(done());
	}

	// the next n landings on tiles, each moving the progress on
	public static void Land(int n = 1)
	{
		for (int i = 0; i < n; i++)
		{
			var progress = Text("txtPersent");
			// Each landing changes the progress text, and two seconds without a change fails the
			// test.
			Until(() => Text("txtPersent") != progress, 2);
		}
	}
}

// The start program: does the host's part of the Unity player. It loads the scene "level1", then plays it
// from commands read one a line, printing what a person would see and hear.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string Help = "commands: tap [x y], touch x [y], release, wait s, click path, screen, quit";

	public static void Main()
	{
		PlayerPrefs.file = "PlayerPrefs.txt";
		Launch();
		Console.WriteLine(Help);
		Run(Console.In);
	}

	public static void Launch()
	{
		// The builder must be registered before LoadScene asks for the scene by name.
		Engine.scenes["level1"] = Level1.Build;
		Engine.LoadScene("level1");
		Engine.Frame();
	}

	public static void Run(TextReader input)
	{
		string line;
		// Stops at the end of input, or once quit is set by the quit command or anything else that
		// sets Engine.quit.
		while (!Engine.quit && (line = input.ReadLine()) != null)
			try { Do(line); }
			catch (FormatException) { Console.WriteLine(Help); } // a number that does not read: the command is not done
	}

	public static void Do(string line)
	{
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A missing argument takes the default; one that is present but unreadable throws
		// FormatException, which Run catches. The invariant culture reads 1.5 the same under any
		// locale.
		float Arg(int i, float otherwise) => a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : otherwise;
		switch (a.FirstOrDefault())
		{
			case "tap":
				// The finger is held for three frames, at the screen centre by default, then
				// lifted for one.
				Input.finger = new Vector2(Arg(1, Screen.width / 2), Arg(2, Screen.height / 2));
				Frames(3);
				Input.finger = null;
				Frames(1);
				break;
			case "touch":
				// Without a y, the finger keeps its last height, or the middle of the screen if no
				// finger is down.
				Input.finger = new Vector2(Arg(1, 0), Arg(2, Input.finger?.y ?? Screen.height / 2));
				Frames(1);
				break;
			case "release":
				Input.finger = null;
				Frames(1);
				break;
			case "wait":
				// Frames are 0.02 s apart: wait 1 gives 50 frames, while wait 0.01 rounds 0.5 to
				// even, 0, and runs none.
				Frames((int)Math.Round(Arg(1, 1) / 0.02f));
				break;
			case "click":
				// The path parts are joined again, so a name with spaces still matches.
				var path = string.Join(" ", a.Skip(1));
				var button = GameObject.Find(path)?.GetComponent<Button>();
				if (button == null) Console.WriteLine("no active button " + path);
				else button.onClick.Invoke();
				break;
			case "screen":
				Show(GameObject.Find("Canvas").transform, "Canvas");
				break;
			case "quit":
				Engine.quit = true;
				break;
			case null:
				break;
			default:
				Console.WriteLine(Help);
				break;
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
	}

	static void Show(Transform parent, string path)
	{
		foreach (Transform t in parent)
		{
			// An inactive object is skipped together with everything under it.
			if (!t.gameObject.activeSelf) continue;
			var text = t.GetComponent<Text>();
			var sprite = t.GetComponent<Image>()?.sprite;
			Console.WriteLine(path + "/" + t.name + (text != null ? " \"" + text.text + "\"" : "") + (sprite != null ? " [" + sprite.name + "]" : ""));
			Show(t, path + "/" + t.name);
		}
	}
}

// Stands in for the scene file "level1": the objects that the scripts look up or are handed, with the inspector values they read.
// The art is blank placeholders with names. Sizes: tiles are 1 wide with their top at y = 0; the ball is 0.2 across.
using UnityEngine;
using UnityEngine.UI;

public static class Level1
{
	/// <summary>
	/// A clip's place in this list becomes its index in ball.clip, and the list's length, 25, sets
	/// that array's size.
	/// </summary>
	static readonly string[] clipNames = {
		"land", "combo1", "combo2", "combo3", "combo4", "combo5", "combo6", "floor", "clip8", "welcome", "replay", "gold", "crash",
		"good", "perfect", "clip15", "combo7", "combo8", "combo9", "combo10", "tap", "hoopLand", "jump", "hoop", "finish" };

	/// <summary>
	/// With no parent the object sits at the scene root and x, y, z are world coordinates; with a
	/// parent they are offsets from that parent.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// The collider is centred y above the object's own origin. The tiles' Box(cube, -0.1f, 1,
	/// 0.2f, 0.9f) spans y -0.2 to 0, which puts their top at y = 0.
	/// </summary>
	static void Box(GameObject g, float y, float sx, float sy, float sz)
	{
		var box = g.AddComponent<BoxCollider>();
		box.center = new Vector3(0, y, 0);
		box.size = new Vector3(sx, sy, sz);
	}

	static GameObject Shown(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		var g = Make(name, parent, x, y, z);
		g.AddComponent<MeshRenderer>();
		return g;
	}

	/// <summary>
	/// Makes count blank assets named by name plus index, so Art&lt;Texture&gt;("wave", 10) gives
	/// wave0 to wave9.
	/// </summary>
	static T[] Art<T>(string name, int count) where T : Object, new()
	{
		var art = new T[count];
		for (int i = 0; i < count; i++) art[i] = new T { name = name + i };
		return art;
	}

	/// <summary>
	/// The steps run in order: the cubes must exist before GameObject.Find("Cube15"), and the ball
	/// controller before the quit button is wired to it.
	/// </summary>
	public static void Build()
	{
		for (int i = 0; i < 4; i++) Make("sound" + i).AddComponent<AudioSource>();
		var cam = Make("Main Camera", null, 0, 3, -4);
		cam.AddComponent<Camera>();
		var happy = Make("happy", cam.transform);
		happy.AddComponent<PartHappy>();
		for (int i = 0; i < 3; i++) Make("confetti" + i, happy.transform).AddComponent<ParticleSystem>();
		Shown("start", Make("root").transform);
		// A slab 0.2 thick centred at y = -1, so its top is at -0.9, below the tiles.
		Make("floor", null, 0, -1).AddComponent<BoxCollider>().size = new Vector3(20, 0.2f, 20);
		Make("decor", null, -3, 0, 6).AddComponent<LRMove>().move = 1;

		// With the 0.2 box centred on it, the ball's bottom starts 0.1 above the tile tops.
		var ballObj = Shown("ball", null, 0, 0.2f);
		ballObj.AddComponent<Rigidbody>();
		Box(ballObj, 0, 0.2f, 0.2f, 0.2f);
		Make("trail1", ballObj.transform).AddComponent<ParticleSystem>();
		Make("trail2", ballObj.transform).AddComponent<ParticleSystem>();
		var ballCtrl = ballObj.AddComponent<ball>();
		ballCtrl.clip = new AudioClip[clipNames.Length];
		for (int i = 0; i < clipNames.Length; i++) ballCtrl.clip[i] = new AudioClip { name = clipNames[i], length = 0.3f };
		ballCtrl.texListWave = Art<Texture>("wave", 10);
		// Eleven textures per set, named num1-0 to num1-10.
		ballCtrl.texNum1 = Art<Texture>("num1-", 11);
		ballCtrl.texNum2 = Art<Texture>("num2-", 11);
		ballCtrl.texNum3 = Art<Texture>("num3-", 11);
		ballCtrl.texNum4 = Art<Texture>("num4-", 11);
		ballCtrl.texNum5 = Art<Texture>("num5-", 11);

		// the tiles that ball.InitCubes copies: 12 with dot, gold, wave and pins, then the blank end run
		for (int i = 1; i <= 15; i++)
		{
			var cube = Shown("Cube" + i.ToString("00"), null);
			Box(cube, -0.1f, 1, 0.2f, 0.9f);
			var ctrl = cube.AddComponent<CubeCtrl>();
			ctrl.shadow = Shown("shadow", cube.transform).transform;
			// Tiles 13 to 15 are blank: they keep only the collider and shadow, and skip the dot,
			// gold, wave and pins.
			ctrl.bBlank = i > 12;
			if (ctrl.bBlank) continue;
			var dot = Shown("dot", cube.transform);
			Box(dot, 0.04f, 0.2f, 0.08f, 0.2f);
			ctrl.dotCtrl = dot.AddComponent<DotCtrl>();
			Shown("num", dot.transform);
			// The gold floats 0.25 above the tile top, so its collider spans y 0.15 to 0.35.
			var gold = Shown("gold", cube.transform, 0, 0.25f);
			Box(gold, 0, 0.2f, 0.2f, 0.2f);
			ctrl.goldCtrl = gold.AddComponent<GoldCtrl>();
			ctrl.waveCtrl = Shown("wave", cube.transform).AddComponent<waveCtrl>();
			ctrl.pins = new GameObject[2];
			for (int p = 0; p < 2; p++)
			{
				// Pins stand at x -0.45 and 0.45, near each edge of the 1-wide tile, and their
				// colliders rise 0.3 from the top.
				ctrl.pins[p] = Shown("pin", cube.transform, p == 0 ? -0.45f : 0.45f);
				Box(ctrl.pins[p], 0.15f, 0.1f, 0.3f, 0.1f);
			}
		}
		// Cube15, the last blank tile, carries the score marker and the hoop.
		var end = GameObject.Find("Cube15").transform;
		Make("score", Make("blank", end).transform);
		var circle = Shown("circle", end, 0, 1, -0.15f);
		// The hoop's collider is a thin sheet 1.6 wide and 1 tall, centred 1 above the tile and
		// 0.15 before it in z.
		Box(circle, 0, 1.6f, 1, 0.04f);
		var hoop = circle.AddComponent<animCircle>();
		hoop.tex = Art<Texture>("circle", 8);
		hoop.tex2 = Art<Texture>("circle2-", 8);
		Shown("anim2", circle.transform);

		var boomObj = Make("Boom");
		var boom = boomObj.AddComponent<Boom>();
		boom.matGold = new Material { name = "gold", color = new Color(1, 0.8f, 0) };
		boom.matBall = new Material { name = "ball" };
		Shown("Cube", boomObj.transform);

		// the UI: what DayCtrl.Start looks up, and the quit button
		var canvas = Make("Canvas");
		var ui = canvas.AddComponent<DayCtrl>();
		ui.spriteDay = Art<Sprite>("day", 2);
		ui.spriteNight = Art<Sprite>("night", 2);
		ui.mask = Art<Sprite>("mask", 2);
		ui.spriteCongrate = Art<Sprite>("congrats", 4);
		var c = canvas.transform;
		// These two Images get no sprite, so the screen command prints them with no bracketed
		// name.
		foreach (var n in new[] { "mask", "ImgFinish" }) Make(n, c).AddComponent<Image>();
		foreach (var n in new[] { "ImgGoal", "ImgGood", "ImgNice", "ImgPerfect", "ImgAmaze" })
		{
			var img = Make(n, c);
			// Each sprite is named after its object, so the screen command shows, say,
			// Canvas/ImgGood [ImgGood].
			img.AddComponent<Image>().sprite = new Sprite { name = n };
			img.AddComponent<FideOut>();
		}
		foreach (var n in new[] { "BtContinue", "BtReplayLevel", "BtQuit" }) Make(n, c).AddComponent<Button>();
		foreach (var n in new[] { "txtGold", "txtScore", "txtBest", "txtLevel", "txtPersent", "txtPer", "txtLevelBig", "txtHelp" }) Make(n, c).AddComponent<Text>();
		c.FindChild("txtPer").GetComponent<Text>().text = "%";
		c.FindChild("txtHelp").GetComponent<Text>().text = "tap to start, drag to steer";
		// Day and Night get the same children, so a path like Canvas/Day/BtReplay has a twin under
		// Night.
		foreach (var n in new[] { "Day", "Night" })
		{
			var p = Make(n, c).transform;
			Make("BtReplay", p).AddComponent<Button>();
			Make("Bt1", p).AddComponent<Button>();
			Make("hand", Make("line", p).transform);
			Make("title", p);
			Make("best", p);
			for (int i = 1; i <= 6; i++) Make("num" + i, p).AddComponent<Image>();
		}
		c.FindChild("BtQuit").GetComponent<Button>().onClick.AddListener(ballCtrl.OnBtQuit);
	}
}

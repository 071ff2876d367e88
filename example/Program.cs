// The engine's part: builds the menu (level 0) and the level (level 1) as the Unity scenes would hold them,
// then runs a frame of 1/60 s for each line of typed input and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Read afresh on every Start, so a later Start without --touch turns touch input off again;
	/// Scene copies it into each scene's BallInstantiator.
	/// </summary>
	public static bool touch; //--touch: forTouchDevice
	/// <summary>
	/// Set by Scene on every load. Play reads its text after each frame.
	/// </summary>
	static GUIText scoreText;
	/// <summary>
	/// Null in the menu because Scene clears it. Only Level sets it, so Play treats the menu as
	/// never over.
	/// </summary>
	static GUIText gameOverText;
	/// <summary>
	/// The score and game-over state that Play last printed, so it prints only changes.
	/// </summary>
	static string shownScore;
	static bool shownGameOver;

	public static void Main (string[] args)
	{
		Start(args);
		string line;
		// All the work happens in the loop condition. Reading stops at end of input or once Play
		// reports a quit.
		while ((line = Console.ReadLine()) != null && !Play(line))
		{
		}
	}

	public static void Start (params string[] args)
	{
		int i = Array.IndexOf(args, "--screen");
		// Without --screen the size is 480x320. "--screen 960x640" splits on 'x' into width 960
		// and height 640.
		string[] size = (i >= 0 ? args[i + 1] : "480x320").Split('x');
		Screen.width = int.Parse(size[0]);
		Screen.height = int.Parse(size[1]);
		touch = Array.IndexOf(args, "--touch") >= 0;
		// A fixed seed gives every run, and every test that calls Start, the same random sequence.
		UnityEngine.Random.InitState(1);
		// Cleared so that Start can run again after an earlier quit.
		Engine.quit = false;
		// NameToLayer returns the index, so "Destroyer" is layer 1.
		Engine.layers = new string[] { "Default", "Destroyer" };
		// Application.LoadLevel(n) ends up running levels[n]: 0 is the menu, 1 the level.
		Engine.levels = new Action[] { Menu, Level };
		// Builds the menu now. Its Awake and Start run only on the first Engine.Frame.
		Engine.Load(0);
	}

	// Plays one line of input; true once Quit is asked.
	public static bool Play (string line)
	{
		// Commands are "down x y", "move x y", "up", "touch" with groups of four, and "wait s".
		// Any other word still runs one frame, and a blank line runs none.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if (w.Length == 0)
			return false;
		if (w[0] == "down" || w[0] == "move")
		{
			// The pointer keeps this position and stays held in every later frame until an "up"
			// line.
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
			Input.mouseHeld = true;
		}
		else if (w[0] == "up")
			Input.mouseHeld = false;
		else if (w[0] == "touch")
		{
			List<Touch> touches = new List<Touch>();
			// Each group is finger id, phase name, x, y. An incomplete trailing group is dropped.
			for (int k = 1; k + 3 < w.Length; k += 4)
				touches.Add(new Touch { fingerId = int.Parse(w[k]), phase = Enum.Parse<TouchPhase>(w[k + 1]), position = new Vector2(Number(w[k + 2]), Number(w[k + 3])) });
			// These touches are seen again in every later frame until the next touch line replaces
			// them.
			Input.touches = touches.ToArray();
		}
		else if (w[0] == "wait")
			frames = (int)Math.Round(Number(w[1]) * 60);
		// Frames after a quit are not run.
		for (int f = 0; f < frames && !Engine.quit; f++)
		{
			Engine.Frame(1 / 60f);
			if (scoreText.text != shownScore)
				Console.WriteLine(shownScore = scoreText.text);
			bool over = gameOverText != null && gameOverText.enabled;
			// Printed once, on the frame gameOverText turns enabled.
			if (over && !shownGameOver)
				Console.WriteLine("game over");
			shownGameOver = over;
		}
		if (Engine.quit)
			Console.WriteLine("quit");
		return Engine.quit;
	}

	static float Number (string text)
	{
		// Invariant culture makes "0.5" parse the same on any locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Make (string name, float x, float y, float width, float height)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		// The stub collider box is position plus scale. Make("Floor", 0, -8, 30, 1) spans x from
		// -15 to 15 and y from -8.5 to -7.5.
		g.transform.localScale = new Vector3(width, height, 1);
		return g;
	}

	static AudioClip Clip (string name)
	{
		// AudioSource.isPlaying in the stub reads this length.
		return new AudioClip { name = name, length = 0.3f };
	}

	static Transform[] Particle (string name)
	{
		// Prefab keeps the original out of the scene, so only its copies appear there.
		return new Transform[] { Engine.Prefab(name).transform };
	}

	static GameObject Item (string name, float x, float y, bool rotating)
	{
		GameObject item = Make(name, x, y, 2, 1);
		item.tag = name;
		item.AddComponent<Collider>();
		// With gravity off and zero velocity, Physics.Step leaves the item where it is.
		item.AddComponent<Rigidbody>().useGravity = false;
		if (rotating)
			item.AddComponent<Rotate>();
		return item;
	}

	// What both scenes hold: the camera, the pointer's background, the Ball Instantiator, the Lead Destroyer,
	// the score text and the GUI adjuster.
	static BallInstantiator Scene (bool inMenu)
	{
		// Tests count these lines to see how often a level was loaded.
		Console.WriteLine("level " + Application.loadedLevel);
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		// Size 5 makes the 320-pixel height span 10 units, so 32 px per unit. Screen (240, 160)
		// maps to (0, 0).
		cam.AddComponent<Camera>().orthographicSize = 5;

		GameObject background = Make("Background", 0, 0, 40, 40);
		// Its box spans z from 0.5 to 1.5, behind the other boxes at -0.5 to 0.5. A camera ray
		// therefore hits them first and falls back to the background.
		background.transform.position = new Vector3(0, 0, 1);
		background.AddComponent<Collider>();

		// The strip spans y from -6.5 to -5.5, below the camera's view of -5 to 5.
		GameObject spawn = Make("Ball Instantiator", 0, -6, 12, 1);
		spawn.AddComponent<Collider>();
		BallInstantiator bi = spawn.AddComponent<BallInstantiator>();
		bi.inMenu = inMenu;
		bi.forTouchDevice = touch;
		bi.ballInstantiator = spawn.transform;
		bi.ballBlastParticles = new BallBlastParticles { particleType = Particle("Blast Particle"), eachParticleCount = new int[] { 3 } };
		bi.explosionParticles = new ExplosionParticles { particleType = Particle("Explosion Particle"), eachParticleCount = new int[] { 2 } };
		bi.sounds = new Sounds { swipeSounds = new AudioClip[] { Clip("swipe") }, blastSounds = new AudioClip[] { Clip("blast") }, explosionSounds = new AudioClip[] { Clip("explosion") } };
		bi.gameOverSound = Clip("gameover");

		GameObject lead = Make("Lead Destroyer", 0, 0, 1, 1);
		lead.AddComponent<Renderer>();
		lead.AddComponent<TrailRenderer>().enabled = false;
		lead.AddComponent<Collider>().isTrigger = true;
		bi.LeadDestroyers = new List<LeadDestroyer> { lead.AddComponent<LeadDestroyer>() };

		scoreText = new GameObject("ScoreText").AddComponent<GUIText>();
		scoreText.pixelOffset = new Vector2(10, -10);
		// Taken from the fresh text so the starting value is not printed as a change.
		shownScore = scoreText.text;
		gameOverText = null;
		AdjustGUI adjust = new GameObject("GUI").AddComponent<AdjustGUI>();
		adjust.TextureArray = new GUITexture[0];
		adjust.NumberTextArray1 = new GUIText[] { scoreText };
		adjust.StringTextArray2 = new GUIText[0];
		adjust.numberFont1 = new Font { name = "numbers small" };
		adjust.numberFont2 = new Font { name = "numbers large" };
		adjust.stringFont1 = new Font { name = "text small" };
		adjust.stringFont2 = new Font { name = "text large" };
		return bi;
	}

	public static void Menu ()
	{
		BallInstantiator bi = Scene(true);
		bi.play = Item("Play", -2.5f, -1, true);
		// Screen points (160, 128) and (320, 128) at 480x320.
		bi.quit = Item("Quit", 2.5f, -1, true);
		new GameObject("Music").AddComponent<LiveObject>();

		GameObject canvas = new GameObject("Canvas");
		AkCanvasScaler scaler = canvas.AddComponent<AkCanvasScaler>();
		scaler.referenceResolution = new Vector2(480, 320);
		RectTransform title = new GameObject("Title").AddComponent<RectTransform>();
		title.anchoredPosition = new Vector2(0, 120);
		title.sizeDelta = new Vector2(300, 60);
		title.parent = canvas.transform;

		GameObject service = new GameObject("Play Service");
		service.AddComponent<JSUseExample>();
		// JCBridge.ConnectToPlaySertivce sends PlayerConnectd to every MonoBehaviour on this
		// object, so it reaches JSUseExample.
		service.AddComponent<JCBridge>();
	}

	public static void Level ()
	{
		BallInstantiator bi = Scene(false);
		string[] tags = { "Football", "Basketball", "Rugbyball", "Tennisball", "Beachball", "Grenade" };
		// The i-th count belongs to tags[i]; the last one, 2, is for Grenade.
		bi.balls = new Balls { ballTypes = new Transform[tags.Length], eachBallCount = new int[] { 3, 3, 3, 3, 3, 2 } };
		for (int i = 0; i < tags.Length; i++)
		{
			GameObject ball = Engine.Prefab(tags[i]);
			ball.tag = tags[i];
			ball.AddComponent<Collider>();
			ball.AddComponent<Rigidbody>();
			bi.balls.ballTypes[i] = ball.transform;
		}

		// The floor's box spans y from -8.5 to -7.5, below the spawn strip.
		GameObject floor = Make("Floor", 0, -8, 30, 1);
		floor.AddComponent<Collider>().isTrigger = true;
		floor.AddComponent<Floor>();

		gameOverText = new GameObject("GameOverText").AddComponent<GUIText>();
		gameOverText.text = "GAME OVER";
		gameOverText.enabled = false;
		// Find sees "GUI" because Scene has just created it as an active object.
		GameObject.Find("GUI").GetComponent<AdjustGUI>().StringTextArray2 = new GUIText[] { gameOverText };
		bi.gameOverText = gameOverText;
		bi.retry = Item("Retry", -2.5f, 2, false);
		bi.quit = Item("Quit", 2.5f, 2, false);
		// Retry and Quit start hidden.
		bi.retry.SetActiveRecursively(false);
		bi.quit.SetActiveRecursively(false);
	}
}

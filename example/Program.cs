// The example host: plays the engine's part. It builds the two scenes from the game's own classes,
// runs frames and turns each line read from standard input into a touch, a click or a collision.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps no state of its own: every command works on the engine's static world, so Run expects
/// Start to have built a scene first.
/// </summary>
public static class Program
{
	/// <summary>
	/// Reads commands until standard input ends; a command that throws is reported with its line,
	/// and the loop goes on to the next one.
	/// </summary>
	static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("cannot run \"" + line + "\": " + e.Message); }
		}
	}

	/// <summary>Loads scene 0 and runs its first frame.</summary>
	public static void Start()
	{
		// The array order is the build order, so index 0 builds the menu and index 1 the game.
		SceneManager.scenes = new Action[] { MenuScene, GameScene };
		Application.LoadLevel(0);
		// The load only takes effect when the first frame ends, so scene 0's scripts get Awake and
		// Start in the second frame.
		Engine.Frame();
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// A blank or space-only line gives an empty array, which the null case skips without a
		// frame; a missing argument throws an IndexOutOfRangeException, which Main reports.
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (a.FirstOrDefault())
		{
			case null:
				return;
			case "call":
				Call(a[1].Split('.'), a.ElementAtOrDefault(2));
				break;
			case "tap":
				// Only objects whose hierarchy is active are found, the first with that name wins,
				// and OnMouseDown goes to every component that has it.
				var tapped = Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).FirstOrDefault(o => o.name == a[1]);
				if (tapped == null) Console.WriteLine("no active object named " + a[1]);
				else { tapped.SendMessage("OnMouseDown"); Engine.Frame(); }
				break;
			case "touch":
				Touch(a, 1, true, true);
				break;
			case "swipe":
				// Down at the first point in one frame, up at the second in the next: swipe 540
				// 400 540 1400 presses low on the screen and lets go 1000 pixels higher.
				Touch(a, 1, true, false);
				Touch(a, 3, false, true);
				break;
			case "hit":
				var target = GameObject.FindGameObjectWithTag(a[1]);
				// The thrown knife is taken to be the first active non-kinematic Rigidbody; with
				// none, no collision is sent, but the frame still runs.
				var knife = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().FirstOrDefault(r => !r.isKinematic);
				if (target == null) Console.WriteLine("no active object tagged " + a[1]);
				else if (knife != null) knife.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = target });
				Engine.Frame();
				break;
			case "wait":
				// Counts 0.02 s frames, not game time, so a wait goes on while the game is paused;
				// the 0.001 margin keeps float rounding from adding a frame: wait 0.1 runs five
				// frames, at t = 0, 0.02, 0.04, 0.06 and 0.08.
				for (float t = 0; t < float.Parse(a[1]) - 0.001f; t += 0.02f) Engine.Frame();
				break;
			case "look":
				// Prints active objects in the engine's list order, each with the text of its Text
				// component after a colon.
				foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
				{
					var text = t.GetComponent<Text>();
					Console.WriteLine(t.gameObject.name + (text == null ? "" : ": " + text.text));
				}
				break;
			default:
				Console.WriteLine("unknown command " + a[0]);
				break;
		}
	}

	/// <summary>A UI button's click on a component of an active object; an int parameter takes the argument.</summary>
	static void Call(string[] name, string arg)
	{
		// The type is looked up by its full name in the game's assembly, and the first active
		// component of that type receives the call.
		var type = typeof(GameManager).Assembly.GetType(name[0]);
		var component = type == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
		var method = component?.GetType().GetMethod(name.ElementAtOrDefault(1) ?? "");
		if (method == null)
		{
			Console.WriteLine("no method " + string.Join(".", name) + " on an active object");
			return;
		}
		// Each int parameter gets the one argument parsed; any other parameter gets the raw
		// string. For example, call ShopControlScript.Purchaseknife 1 passes 1.
		method.Invoke(component, method.GetParameters().Select(p => p.ParameterType == typeof(int) ? int.Parse(arg) : (object)arg).ToArray());
		Engine.Frame();
	}

	static void Touch(string[] a, int at, bool down, bool up)
	{
		// Pixels, with y running up from the bottom; the button flags last this one frame only,
		// because Frame clears them at its end.
		Input.mousePosition = new Vector3(float.Parse(a[at]), float.Parse(a[at + 1]), 0);
		Input.buttonDown = down;
		Input.buttonUp = up;
		Engine.Frame();
	}

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		// Construction adds the object to the engine's list; an inactive object stays in that list
		// but is skipped by finds and frame calls.
		var o = new GameObject(name) { tag = tag };
		o.SetActive(active);
		if (parent != null) o.transform.SetParent(parent.transform);
		return o;
	}

	static Text MakeText(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

	static void MenuScene()
	{
		var ads = Make("AdManager");
		ads.AddComponent<AppodealDemo>();
		ads.AddComponent<DontDestroyOnLoad>();
		var ui = Make("UI").AddComponent<UI_Manager>();
		ui.Menu = Make("Menu");
		ui.Shop = ShopPanel("Shop");
		// The types NewGameScript and NewGameScript2 to NewGameScript5 are found by name and put
		// under Menu, so a tap reaches them only while Menu is active.
		foreach (var n in new[] { "", "2", "3", "4", "5" })
			Make("NewGameScript" + n, ui.Menu).AddComponent(typeof(GameManager).Assembly.GetType("NewGameScript" + n));
	}

	static GameObject ShopPanel(string name)
	{
		// Starts inactive; slot i of each array matches Knifeprice[i], so knife 3 costs 30.
		var panel = Make(name, active: false);
		var shop = panel.AddComponent<ShopControlScript>();
		shop.cashText = MakeText("cashText", panel);
		shop.Knifeprice = new[] { 0, 10, 20, 30, 40 };
		shop.KnifeBuybtn = new Button[5];
		shop.KnifePricetext = new Text[5];
		shop.SelectedText = new Text[5];
		for (int i = 0; i < 5; i++)
		{
			shop.KnifeBuybtn[i] = Make("KnifeBuybtn" + i, panel).AddComponent<Button>();
			shop.KnifePricetext[i] = MakeText("KnifePricetext" + i, panel);
			shop.SelectedText[i] = MakeText("SelectedText" + i, panel);
		}
		return panel;
	}

	static void GameScene()
	{
		var camera = Make("Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		var follow = camera.AddComponent<CameraFollow>();
		follow.myPos = new Vector3(0, 1, -10);
		Make("Gravity").AddComponent<ChangeGravityAuto>();
		// target, girl and TargetObject are the tags that the hit command names.
		var board = Make("Board", tag: "target");
		board.transform.position = new Vector3(0, 1, 6);
		follow.myPlay = board.transform;
		var girl = Make("Girl", tag: "girl");
		girl.transform.position = new Vector3(0, 0, 7);
		Make("Figure", girl, "Finish").AddComponent<Animator>();
		Make("Obstacle", tag: "TargetObject").transform.position = new Vector3(1, 1, 5);

		// Inactive, so GameManager gets no Awake or Start until the object is activated;
		// TaptoRestart holds the reference to it.
		var managerObject = Make("GameManager", active: false);
		var gm = managerObject.AddComponent<GameManager>();
		Make("TapToStart").AddComponent<TaptoRestart>().GameManagerObj = managerObject;

		var blood = Make("Blood", tag: "Blood");
		blood.AddComponent<SpriteRenderer>();
		blood.AddComponent<DisappearAfter>();
		blood.AddComponent<Destroy>();
		// MakePrefab takes the object and its children out of the engine's list, so it gets no
		// frames and shows up only through Instantiate copies.
		Engine.MakePrefab(blood);
		gm.knife = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			var knife = gm.knife[i] = Make("Knife" + i);
			var script = knife.AddComponent<PlayerFlipScript>();
			script.rigidbody = knife.AddComponent<Rigidbody>();
			script.rigidbody.isKinematic = true;
			knife.AddComponent<AudioSource>();
			// The sound object is a child of the knife, so each Instantiate copies it and points
			// the clone's field at that copy; blood lies outside the knife and stays shared.
			script.EndGameSoundPrefab = Make("EndGameSound", knife);
			script.blood = blood;
			script.ScoreHitSound = new AudioClip { name = "ScoreHitSound" };
			script.WinGameSoundAudio = new AudioClip { name = "WinGameSoundAudio" };
			script.forceSpeed = 10;
			script.maxAngVel = 20;
			// Gives 30, 35, 40, 45 and 50 for knives 0 to 4.
			script.torqueRotation = 30 + 5 * i;
			Engine.MakePrefab(knife);
		}
		gm.knifeSprites = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			gm.knifeSprites[i] = Make("KnifeIcon" + i);
			Make("KnifeIconFull", gm.knifeSprites[i]);
			Engine.MakePrefab(gm.knifeSprites[i]);
		}
		gm.knifeobjs = new GameObject[8];

		gm.Scoretext = MakeText("Scoretext");
		gm.leveltext = MakeText("leveltext");
		gm.pausebtn = Make("pausebtn");
		gm.shopbtn = Make("shopbtn");
		gm.pausepanel = Make("pausepanel", active: false);
		gm.shopPanel = ShopPanel("shopPanel");
		gm.GameOverPanel = Make("GameOverPanel", active: false);
		gm.GameOverPanel.AddComponent<OnScreenButtons>();
		gm.levelFailScoretext = MakeText("levelFailScoretext", gm.GameOverPanel);
		gm.ContinuePanel = Make("ContinuePanel", gm.GameOverPanel);
		gm.LevelCompletePanel = Make("LevelCompletePanel", active: false);
		gm.levelCompleteScoretext = MakeText("levelCompleteScoretext", gm.LevelCompletePanel);
		gm.levelCompleteCash = MakeText("levelCompleteCash", gm.LevelCompletePanel);
		gm.TotalCash = MakeText("TotalCash", gm.LevelCompletePanel);
		gm.LevelCompletePanel.AddComponent<LevelComplete>();
	}
}

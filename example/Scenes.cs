using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MenuScene, GameScene and ManualScene built in code, as their scene files would hold them; the sprites are blank
/// placeholders named for their role.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.AddScene("MenuScene", Menu);
		Engine.AddScene("GameScene", Game);
		Engine.AddScene("ManualScene", Manual);
	}

	static Sprite Art(string role)
	{
		return new Sprite { name = role };
	}

	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.position = new Vector3(x, y);
		return g;
	}

	static SpriteRenderer Drawn(GameObject g, string art)
	{
		SpriteRenderer r = g.AddComponent<SpriteRenderer>();
		r.sprite = Art(art);
		return r;
	}

	static GameObject Tappable(string name, float x, float y, string art, GameObject parent = null)
	{
		GameObject g = Make(name, x, y, parent);
		Drawn(g, art);
		g.AddComponent<BoxCollider2D>();
		return g;
	}

	static GameObject Camera()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	static GameObject Label(string name, float x, float y, string text, GameObject parent = null)
	{
		GameObject g = Make(name, x, y, parent);
		g.AddComponent<TextMesh>().text = text;
		return g;
	}

	static void Menu()
	{
		Make("PreferenceManager").AddComponent<PreferenceManager>();
		Make("SceneMaterialManager").AddComponent<SceneMaterialManager>();
		GameObject sound = Make("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.bgmSource = sound.AddComponent<AudioSource>();
		soundManager.sfxSource = sound.AddComponent<AudioSource>();
		Camera();
		GameObject menu = Make("MainMenu");
		menu.AddComponent<MainMenu>();
		Label("LevelLabel", 0, 1, "", menu);
		foreach (string name in new[] { "LeftButton", "RightButton" })
		{
			GameObject arrow = Tappable(name, name == "LeftButton" ? -2 : 2, 1, "arrow idle", menu);
			MenuButton button = arrow.AddComponent<MenuButton>();
			button.idleSprite = arrow.GetComponent<SpriteRenderer>().sprite;
			button.pushedSprite = Art("arrow pressed");
		}
		Tappable("StartObject", 0, -1, "start", menu).AddComponent<StartObject>();
		Tappable("RulesButton", -2, -3, "rules").AddComponent<TutoButton>();
		SoundButton mute = Tappable("SoundButton", 2, -3, "sound on").AddComponent<SoundButton>();
		mute.unmutedSprite = mute.GetComponent<SpriteRenderer>().sprite;
		mute.mutedSprite = Art("sound muted");
		GameObject guide = Make("TutorialGuide", -2, -2);
		guide.AddComponent<TutorialGuide>();
		Drawn(Make("Son", -2, -2, guide), "pointing hand");
		Label("TutorialText", -1, -2, "New here? Read the rules", guide);
	}

	static GameObject Template(string name, string tag = "Untagged")
	{
		GameObject g = Engine.Template(name);
		g.tag = tag;
		Drawn(g, name);
		return g;
	}

	static GameObject DiceTemplate(string name)
	{
		GameObject g = Template(name, name);
		g.AddComponent<Dice>();
		g.AddComponent<Animator>();
		g.AddComponent<BoxCollider2D>();
		return g;
	}

	static GameObject UIButton(string name, float x, float y, string art, Action click, GameObject parent = null)
	{
		GameObject g = Make(name, x, y, parent);
		g.AddComponent<Image>().sprite = Art(art);
		g.AddComponent<Button>().onClick.AddListener(click);
		return g;
	}

	static void Game()
	{
		GameObject goal = Template("GoalDice");
		goal.AddComponent<GoalDice>();
		goal.AddComponent<Animator>();
		GameObject goals = Engine.Template("ShowGoals");
		goals.AddComponent<ShowGoals>().dicePrefab = goal;
		GameObject portal = Template("Portal", "Portal");
		portal.AddComponent<Portal>();
		portal.AddComponent<Animator>();

		GameObject camera = Camera();
		GameObject manager = Make("GameManager");
		BoardManager board = manager.AddComponent<BoardManager>();
		board.dicePrefab = DiceTemplate("Dice");
		board.arithDicePrefab = DiceTemplate("ArithDice");
		board.emptyTilePrefab = Template("EmptyTile");
		board.aisleHorzPrefab = Template("AisleHorz");
		board.aisleVertPrefab = Template("AisleVert");
		board.floorTilePrefab = Template("FloorTile");
		board.portalPrefab = portal;
		GameManager game = manager.AddComponent<GameManager>();
		game.mainCamera = camera;
		game.showGoalsPrefab = goals;
		manager.AddComponent<InputManager>();
		MenuManager menu = manager.AddComponent<MenuManager>();
		menu.hintOffSprite = Art("hint off");
		menu.hintOnSprite = Art("hint on");

		game.hintBoard = Make("HintBoard");
		HintBoard hints = game.hintBoard.AddComponent<HintBoard>();
		UIButton("HintLeft", 0, -2, "hint arrow left", hints.PushLeft, game.hintBoard);
		UIButton("HintRight", 2, -2, "hint arrow right", hints.PushRight, game.hintBoard);
		Make("BottomBar", 0, 3);
		Label("LevelText", 3, 10, "").tag = "UI_LevelText";
		UIButton("HintButton", 0, -3, "hint off", menu.PopupHint);
		UIButton("MenuButton", 2, -3, "menu", menu.BackToMenuScene);
		UndoButton undoButton = null;
		GameObject undo = UIButton("UndoButton", 4, -3, "undo", () => undoButton.Undo());
		undoButton = undo.AddComponent<UndoButton>();
		undoButton.normalHighlighted = Art("undo");
		undoButton.normalPressed = Art("undo pressed");
		undoButton.adsHighlighted = Art("undo ad");
		undoButton.adsPressed = Art("undo ad pressed");
		Make("UndoCount", 4, -3, undo).AddComponent<Text>();
		UIButton("RetryButton", 6, -3, "retry", menu.RetryCurrentGame);
		UIButton("TestButton", 8, -3, "test", game.TEST_FORCE_STAGE_CLEAR);
	}

	static void Manual()
	{
		Camera();
		GameObject manager = Make("ManualManager");
		manager.AddComponent<ManualManager>();
		string[] rules = { "Rule1_Merge", "Rule2_Portal", "Rule3_Aisle", "Rule4_ArithDice" };
		for (int i = 0; i < 4; i++)
		{
			Label(rules[i], 0, 0, rules[i].Substring(6), manager);
			GameObject tab = Tappable("Rule" + (i + 1) + "Button", 2 * i - 3, 4, i == 0 ? "tab blue" : "tab white", manager);
			RuleButton button = tab.AddComponent<RuleButton>();
			button.white = Art("tab white");
			button.blue = Art("tab blue");
		}
	}
}

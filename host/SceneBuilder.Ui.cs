// The NGUI side: a UI root seen by its own camera, the touch area, the hint arrows and one panel per
// screen, with a button for every handler a screen offers.
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>
	/// Created again on each build; BuildUi fills it last, leaving out start, gameOver and
	/// quitDialog.
	/// </summary>
	static List<GameObject> screensToHide;

	/// <summary>
	/// HelpManager gets its own copy of this list as its messages.
	/// </summary>
	static readonly string[] tips = {
		"Touch and hold to draw the slope under the skier; slide your finger up and down to shape it.",
		"Fly through the green gates to raise the multiplier; passing one in the air gives bonus score.",
		"Stay clear of the red barriers: touching one ends the run.",
		"No slope can be drawn over a jump zone: build up speed and jump across it.",
		"The magnet pulls in nearby coins for a few seconds; upgrade it in the shop.",
		"Spend your coins in the shop on outfits, magnet and ski upgrades." };

	#region Widgets
	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		// The text defaults to an empty string, which PrintScreen leaves out.
		label.text = text;
		return label;
	}

	static UISprite Picture(string name, Transform parent, string sprite)
	{
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// A button joined to its handlers, as the editor's onClick list would be.
	/// </summary>
	static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		UIButton button = Add<UIButton>(name, parent);
		// Each button also gets a "button" sprite. The handler given here is first in onClick, so
		// handlers added later run after it.
		button.gameObject.AddComponent<UISprite>().spriteName = "button";
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>
	/// UIManager's animator on a panel: "Show" shows the panel, "Hide" hides it.
	/// </summary>
	static Animator ShowHide(GameObject panel)
	{
		Animator animator = panel.AddComponent<Animator>();
		Dictionary<string, GameObject> table = new Dictionary<string, GameObject>();
		table["Show"] = panel;
		// Hide maps to no panel.
		table["Hide"] = null;
		animator.SetScreens(table, null);
		return animator;
	}

	static GameObject Panel(string name, Transform parent, string title)
	{
		GameObject panel = Make(name, parent);
		// Every panel is registered in Panels, which PrintScreen lists while a panel is active. A
		// title goes at y 200.
		Panels.Add(panel);
		if (title != null)
			At(Label("title", panel.transform, title), 0, 200);
		return panel;
	}
	#endregion

	/// <summary>
	/// Builds the UI and returns the quit dialog. Positions are NGUI pixels: the root is scaled so
	/// that the 480 pixel high screen fills the UI camera's view.
	/// </summary>
	static GameObject BuildUi(CommonLibrary common)
	{
		GameObject root = Make("ui", null);
		// Moved 1000 units along x from the origin.
		root.transform.position = new Vector3(1000, 0, 0);
		// 2/480 turns 480 pixels into 2 units, the full height of an orthographic camera of size
		// 1. A label at y 215 sits about 0.9 units above the centre, inside the half-height of 1.
		root.transform.localScale = Vector3.one * (2f / 480);
		Transform r = root.transform;

		UI ui = root.AddComponent<UI>();
		ui.uiCamera = Add<Camera>("uiCamera", r);
		ui.uiCamera.orthographic = true;
		ui.uiCamera.orthographicSize = 1;
		// -2400 pixels times the root's scale is 10 units back along z.
		At(ui.uiCamera, 0, 0, -2400);
		ui.uiAnimator = root.AddComponent<Animator>();

		GameObject touch = Make("touchArea", r, typeof(TouchMask));
		touch.tag = "game";
		// The collider's 1000 x 600 pixels are more than the 800 x 480 screen, so a touch on any
		// part of the screen hits something.
		touch.AddComponent<BoxCollider>().size = new Vector3(1000, 600, 10);

		HelpManager help = root.AddComponent<HelpManager>();
		help.messages = new List<string>(tips);
		HighScoreManager scores = root.AddComponent<HighScoreManager>();
		GameStats stats = root.AddComponent<GameStats>();
		// Coins show at the top right, under a separate hud object.
		stats.coinLabel = At(Label("coins", Make("hud", r).transform), 340, 215);
		UIManager manager = root.AddComponent<UIManager>();
		UIControls controls = root.AddComponent<UIControls>();
		BuildArrows(r);

		screensToHide = new List<GameObject>();
		GameObject helpPanel = Panel("help", r, "How to play");
		help.textArea = Label("tipText", helpPanel.transform);
		help.tipIndex = At(Label("tipIndex", helpPanel.transform), 0, 150);
		Button("prev", helpPanel.transform, help, "PrevMessage");
		Button("next", helpPanel.transform, help, "NextMessage");
		Button("back", helpPanel.transform, ui, "Back");

		GameObject start = Panel("start", r, null);
		// The start panel's show/hide animator is what the manager uses while the game has not
		// started.
		manager.gameNotStarted = ShowHide(start);
		SmartTutorial tutorial = start.AddComponent<SmartTutorial>();
		tutorial.tutorialContainer = At(Make("tutorial", start.transform), 0, -150);
		tutorial.text = Label("tip", tutorial.tutorialContainer.transform);
		GameObject hint = Make("touchHint", start.transform);
		hint.AddComponent<AnimHelper>().animator = hint.AddComponent<Animator>();
		Label("hint", hint.transform, "Touch and hold to start");
		Button("menu", start.transform, ui, "StartToMainMenu");

		GameObject menu = Panel("mainMenu", r, "Main menu");
		Button("play", menu.transform, ui, "MainMenuToStart");
		UIButton shop = Button("shop", menu.transform, ui, "MainMenuToCustom");
		Button("help", menu.transform, ui, "MainMenuToHelp");
		Button("options", menu.transform, ui, "MainMenuToOptions");
		Button("highscores", menu.transform, ui, "MainMenuToHighScores");
		Button("goPro", menu.transform, ui, "GoPro");

		GameObject game = BuildGameScreen(r, ui, stats, manager);

		GameObject pause = Panel("pause", r, "Paused");
		manager.pauseMenu = ShowHide(pause);
		Button("resume", pause.transform, ui, "PauseToGameScreen");
		Button("help", pause.transform, ui, "PauseToHelp");
		Button("options", pause.transform, ui, "PauseToOptions");
		Button("highscores", pause.transform, ui, "PauseToHighScores");
		Button("restart", pause.transform, ui, "PauseToStart");
		Button("menu", pause.transform, ui, "PauseToMainMenu");

		// Asleep until a run ends: waking it files the run's score.
		GameObject over = Panel("gameOver", r, "Game over");
		// Inactive from the start, unlike the other screens, which begin active.
		over.SetActive(false);
		manager.gameOverScreen = ShowHide(over);
		EndGameStats end = over.AddComponent<EndGameStats>();
		end.scoreLabel = Label("finalScore", over.transform);
		end.timeLabel = Label("time", over.transform);
		end.coinLabel = Label("finalCoins", over.transform);
		end.worthScore = Label("rank", over.transform);
		end.continueBut = Button("continue", over.transform, ui, "GameOverToStart");
		Button("restart", over.transform, controls, "RestartGame");

		GameObject options = BuildOptions(r, ui);

		GameObject high = Panel("highscores", r, "High scores");
		scores.places = new UILabel[5];
		// Five places, 50 pixels apart, from y 120 down to -80.
		for (int i = 0; i < 5; i++)
			scores.places[i] = At(Label("place" + (i + 1), high.transform), 0, 120 - 50 * i);
		BuildHighScoreAnim(high.transform);
		Button("reset", high.transform, scores, "ResetHighScores");
		Button("back", high.transform, ui, "Back");

		GameObject custom = BuildShop(r, ui, shop);

		GameObject quit = Panel("quitDialog", r, null);
		// Starts hidden; the caller receives it as the return value.
		quit.SetActive(false);
		Label("question", quit.transform, "Quit the game?");
		Button("quit", quit.transform, common, "Quit");
		Button("cancel", quit.transform, common, "Cancel");

		// Keys are the transition names held by UI, values the panels they lead to; start is the
		// first screen shown.
		Dictionary<string, GameObject> table = new Dictionary<string, GameObject>();
		table[ui.startToGameScreen] = game;
		table[ui.startToMainMenu] = menu;
		table[ui.mainMenuToStart] = start;
		table[ui.gameScreenToGameOver] = over;
		table[ui.gameOverToStart] = start;
		table[ui.gameScreenToPause] = pause;
		table[ui.pauseToGameScreen] = game;
		table[ui.pauseToHelp] = helpPanel;
		table[ui.pauseToHighScores] = high;
		table[ui.mainMenuToCustom] = custom;
		table[ui.mainMenuToHelp] = helpPanel;
		table[ui.mainMenuToOptions] = options;
		table[ui.pauseToOptions] = options;
		table[ui.mainMenuToHighScores] = high;
		table[ui.pauseToStart] = start;
		table[ui.pauseToMainMenu] = menu;
		ui.uiAnimator.SetScreens(table, start);
		// The start, game-over and quit screens are left out of this list.
		screensToHide.AddRange(new[] { helpPanel, menu, game, pause, options, high, custom });
		return quit;
	}

	static GameObject BuildGameScreen(Transform r, UI ui, GameStats stats, UIManager manager)
	{
		GameObject game = Panel("game", r, null);
		Transform g = game.transform;
		manager.gameScreen = ShowHide(game);
		stats.scoreLabel = At(Label("score", g), 0, 215);
		stats.multiplicatorLabel = At(Label("multiplier", g), -150, 215);
		stats.speedLabel = At(Label("speed", g), 150, 215);
		stats.magnetTime = At(Label("magnetTime", g), -330, -150);
		// The timer and the icon share one spot.
		stats.magnetSprite = At(Picture("magnetIcon", g, "magnet"), -330, -150);
		ui.resumeTimer = Label("resumeTimer", g);
		Button("pause", g, ui, "GameScreenToPause");

		MagnetController magnet = game.AddComponent<MagnetController>();
		magnet.actButon = Button("magnet", g, magnet, "Activate");
		magnet.cooldownMask = Picture("cooldown", magnet.actButon.transform, "cooldown_mask");
		// A fill of 0 keeps the mask out of PrintUi's pictures until the cooldown fills it.
		magnet.cooldownMask.fillAmount = 0;

		GameObject info = Make("playerInfo", g, typeof(FocusedInfo));
		FocusedInfo focused = info.GetComponent<FocusedInfo>();
		focused.scoreInfoLabel = Label("scoreInfo", info.transform);
		focused.coinInfoLabel = At(Label("coinInfo", info.transform), 0, -30);
		GameToUIPosition follow = info.AddComponent<GameToUIPosition>();
		follow.mainCamera = mainCamera;
		// The player info floats 1.5 world units above its target.
		follow.offset = new Vector2(0, 1.5f);

		UIListing listing = At(Make("messages", g), -300, 150).AddComponent<UIListing>();
		// The message template sits under the templates object; new messages stack 30 pixels
		// apart, starting at the listing's origin.
		listing.template = Label("message", templates).gameObject;
		listing.refPosition = Vector2.zero;
		listing.offset = new Vector2(0, -30);
		return game;
	}

	static GameObject BuildOptions(Transform r, UI ui)
	{
		GameObject panel = Panel("options", r, "Options");
		Transform p = panel.transform;
		Options options = panel.AddComponent<Options>();
		options.musicSlider = Add<UISlider>("music", p);
		// The change handlers are added when the sliders are built.
		options.musicSlider.onChange.Add(new EventDelegate(options, "OnMusicChange"));
		options.musicThumb = Picture("musicThumb", options.musicSlider.transform, "thumb");
		options.fxSlider = Add<UISlider>("fx", p);
		options.fxSlider.onChange.Add(new EventDelegate(options, "OnFxChange"));
		options.fxThumb = Picture("fxThumb", options.fxSlider.transform, "thumb");
		// Each state label is a child of the button that toggles that state.
		options.tutLabel = Label("tutorialsState", Button("tutorials", p, options, "ToogleTutorials").transform);
		options.cloakLabel = Label("cloakState", Button("cloak", p, options, "ToogleCloak").transform);
		options.snowLabel = Label("snowState", Button("snow", p, options, "ToogleSnow").transform);
		Button("save", p, options, "SaveConfig");
		Button("back", p, ui, "Back");
		return panel;
	}

	/// <summary>
	/// Arrows that take turns across the high-score list: each one's clip starts the next arrow
	/// halfway through and puts itself back at its end.
	/// </summary>
	static void BuildHighScoreAnim(Transform panel)
	{
		HighScoreAnim anim = Add<HighScoreAnim>("recordArrows", panel);
		anim.objects = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			GameObject arrow = Make("recordArrow" + (i + 1), anim.transform);
			arrow.AddComponent<UISprite>().spriteName = "arrow_record";
			arrow.AddComponent<SimpleArrow>().parentScript = anim;
			Anim(arrow, "highscore_anim", 1, Event(0.5f, "PlayAnother"), Event(1, "RecicleThis"));
			// The arrows start inactive; each one knows the animator through parentScript.
			arrow.SetActive(false);
			anim.objects.Add(arrow);
		}
	}

	/// <summary>
	/// Hint arrows at the right screen edge, one template per helper colour, kept under the UI.
	/// </summary>
	static void BuildArrows(Transform r)
	{
		HelperArrowPool pool = Add<HelperArrowPool>("arrows", r);
		pool.multiplicationArrowTemplate = Arrow("gateArrow", "arrow_green");
		pool.disruptionArrowTemplate = Arrow("barrierArrow", "arrow_red");
		pool.tunelArrowTemplate = Arrow("tunnelArrow", "arrow_blue");
		pool.jumpArrowTemplate = Arrow("jumpArrow", "arrow_orange");
		pool.playerArrowTemplate = Arrow("playerArrow", "arrow_white");
		pool.coinArrowTemplate = Arrow("coinArrow", "arrow_yellow");
	}

	static GameObject Arrow(string name, string sprite)
	{
		GameObject arrow = Make(name, templates);
		arrow.AddComponent<UISprite>().spriteName = sprite;
		// The distance label's name is derived from the arrow's, so "gateArrow" becomes
		// "gateDistance".
		arrow.AddComponent<ArrowHelper>().distanceLabel = Label(name.Replace("Arrow", "Distance"), arrow.transform);
		return arrow;
	}
}

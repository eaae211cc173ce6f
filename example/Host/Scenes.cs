// The scenes that Unity's editor would hold, made in code: the objects, components, Inspector
// values and button/toggle events that shared/scenes.md lists, in its order (the order components
// are added is the order their Starts run). Art is a blank Sprite with the name given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as code and registers each builder with Player under its scene name. Reg wraps
/// every builder. Objects made with active false through Obj go into the shared inactive list
/// during the build and are switched off only afterwards, so every component, even on objects that
/// end up hidden, is added and wired first. The small helpers create a named object under an
/// optional parent and add one component. The scene methods use them to fill each script's
/// Inspector fields, tags and button or toggle listeners. Every scene calls Audio and then Dialog
/// first, and only MainMenu takes the play-to-win flag.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Only registers; no scene is built here. The main_menu lambda captures playToWin, so every
	/// later build of that scene uses the value given at start-up.
	/// </summary>
	public static void RegisterAll(bool playToWin)
	{
		Reg("main_menu", () => MainMenu(playToWin));
		Reg("settings", Settings);
		Reg("termsandconditions", TermsAndConditions);
		Reg("create_account", CreateAccount);
		Reg("facebook", Facebook);
		Reg("game_selection", GameSelection);
		Reg("offline_game", OfflineGame);
	}

	// ---- helpers ----

	static readonly List<GameObject> inactive = new List<GameObject>();

	// Objects made with active = false are set inactive once the whole scene is built.
	static void Reg(string name, Action build)
	{
		// The wrapping lambda is what gets registered, not build itself, so the clear, build and
		// deactivate sequence runs each time the registered action is called.
		Player.Register(name, () =>
		{
			// Cleared first so that objects left in the list by an earlier build that threw before
			// the final Clear are not switched off in this one.
			inactive.Clear();
			build();
			// Children made under a listed object are not listed themselves, so their own active
			// flag stays true and only the parent's is set false. top_players_in is set inactive
			// while its highScore and highScoreDate texts keep their own active flag.
			foreach (GameObject go in inactive) go.SetActive(false);
			// Cleared again so the static list keeps no references to a finished scene's objects
			// between builds.
			inactive.Clear();
		});
	}

	/// <summary>
	/// Every object in these scenes is made here. A null parent leaves it at the top level. With
	/// active false the object is only recorded for Reg, so it stays active while the rest of the
	/// build runs.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		if (!active) inactive.Add(go);
		return go;
	}

	/// <summary>
	/// Returns the component AddComponent made, so the caller can set its fields in the same
	/// expression.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Makes the object and its Text in one call and returns the Text. Callers that need the object
	/// use .gameObject, as menu.slow_connection does.
	/// </summary>
	static Text Txt(string name, GameObject parent, bool active = true)
	{
		return Add<Text>(Obj(name, parent, active));
	}

	/// <summary>
	/// Unlike Txt it has no active flag, so every GUIText object is built active.
	/// </summary>
	static GUIText GTxt(string name, GameObject parent)
	{
		return Add<GUIText>(Obj(name, parent));
	}

	static SpriteRenderer Spr(string name, GameObject parent)
	{
		return Add<SpriteRenderer>(Obj(name, parent));
	}

	/// <summary>
	/// The camera object also hosts each scene's controller scripts. new_number looks up
	/// game_controller on the object named Game Camera, so the name OfflineGame passes must stay as
	/// it is.
	/// </summary>
	static GameObject Cam(string name)
	{
		GameObject go = Obj(name);
		go.tag = "MainCamera";
		Add<Camera>(go);
		return go;
	}

	// In every scene: the AudioController with one AudioSource child per sound.
	static GameObject Audio()
	{
		// Scripts look this object up by the name AudioController with GameObject.Find, so the
		// name must not change.
		GameObject go = Obj("AudioController");
		audiocontroller ac = Add<audiocontroller>(go);
		// Each sound is a child object whose AudioSource is assigned to the matching field. A
		// field left unset makes the matching play method throw.
		ac.button_click = Add<AudioSource>(Obj("button_click", go));
		ac.box_select = Add<AudioSource>(Obj("box_select", go));
		ac.box_deselect = Add<AudioSource>(Obj("box_deselect", go));
		ac.highlight = Add<AudioSource>(Obj("highlight", go));
		ac.bad_answer = Add<AudioSource>(Obj("bad_answer", go));
		ac.game_over = Add<AudioSource>(Obj("game_over", go));
		ac.explosion = Add<AudioSource>(Obj("explosion", go));
		ac.whoosh = Add<AudioSource>(Obj("whoosh", go));
		return go;
	}

	// In every scene: the dialog prefab, outside the scene.
	static GameObject Dialog()
	{
		GameObject d = Obj("dialog");
		d.tag = "dialog";
		// The canvas starts disabled, so the dialog is built but not shown.
		Add<Canvas>(d).enabled = false;
		dialog_controller dc = Add<dialog_controller>(d);
		GameObject container = Obj("container", d);
		dc.container = container;
		// title and content are stored as GameObjects, not Text, so the dialog script reaches the
		// Text through the object.
		dc.title = Txt("title", container).gameObject;
		dc.content = Txt("content", container).gameObject;
		dc.button_1 = DialogButton("button_1", container);
		dc.button_2 = DialogButton("button_2", container);
		// Scenes store the value Prefab returns, not d, in each script's dialog field.
		return Player.Prefab(d);
	}

	static GameObject DialogButton(string name, GameObject parent)
	{
		GameObject b = Obj(name, parent);
		Add<Button>(b);
		Txt("text", b);
		Txt("outline", b);
		return b;
	}

	/// <summary>
	/// Settings, CreateAccount and the in-game settings panel pass back as true. MainMenu and the
	/// game HUD pass false, which leaves backSprite unassigned here.
	/// </summary>
	static GameObject Exit(GameObject parent, GameObject dialog, bool back)
	{
		GameObject go = Obj("exit", parent);
		Add<Image>(go);
		Add<Collider2D>(go);
		exit_button eb = Add<exit_button>(go);
		eb.dialog = dialog;
		if (back) eb.backSprite = new Sprite("back");
		return go;
	}

	// ---- scenes ----

	static void MainMenu(bool playToWin)
	{
		Audio();
		GameObject dialog = Dialog();
		GameObject cam = Cam("Main Camera");
		// Global and menu share the camera object. Global is added first, so its Start runs before
		// menu's.
		Add<Global>(cam);
		menu m = Add<menu>(cam);
		m.dialog = dialog;
		// The inverse of --play-to-win: without that flag the menu is built in fun mode.
		m.play_for_fun = !playToWin;

		GameObject c1 = Obj("Canvas_1");
		// Alpha 0 leaves Canvas_1 and everything under it invisible until something raises the
		// alpha.
		Add<CanvasGroup>(c1).alpha = 0;
		m.Canvas_1 = c1;
		Exit(c1, dialog, false);
		GameObject set = Obj("settings", c1);
		Button setButton = Add<Button>(set);
		// The listener is the settings_button on the same object, so a click calls its
		// openSettings.
		setButton.onClick.AddListener(Add<settings_button>(set).openSettings);
		m.jackpot = Txt("jackpot", c1);
		m.jackpot_bg = Obj("jackpot_bg", c1, false);
		m.bonus_tag = Obj("bonus_tag", c1, false);
		Text jackpotLabel = Txt("jackpot_label", c1);
		// Same tag that Settings gives its cents object.
		jackpotLabel.gameObject.tag = "play_for_jackpot";
		Add<jackpot_version>(jackpotLabel.gameObject);
		Add<pof_version_menu>(Txt("fun_label", c1).gameObject);
		Txt("top_player_1", c1);
		Txt("top_player_1_score", c1);
		Txt("top_player_2", c1);
		GameObject tp = Obj("top_players", c1);
		Image tpImage = Add<Image>(tp);
		top_players_script tps = Add<top_players_script>(tp);
		m.top_players = tp;
		GameObject tpIn = Obj("top_players_in", c1, false);
		m.highScore = Txt("highScore", tpIn);
		m.highScoreDate = Txt("highScoreDate", tpIn);
		// top_players_script gets both the hidden top_players_in group and the Image on its own
		// object. The high score texts live inside that group, so they are hidden along with it.
		tps.top_players_in = tpIn;
		tps.image = tpImage;
		m.signed_in = Obj("Signed_in", c1, false);
		m.greeting = Txt("greeting", m.signed_in);
		m.signed_out = Obj("Signed_Out", c1, false);
		GameObject start = Obj("start_game", c1, false);
		Add<Collider2D>(start);
		Add<startButton>(start);
		bounce_effect be = Add<bounce_effect>(start);
		be.scaleRate = 0.005f;
		be.minScale = 0.95f;
		be.maxScale = 1.05f;
		m.start_game = start;
		GameObject cg = Obj("current_game", c1, false);
		// Both buttons get the same current_game script and differ only by the object names resume
		// and cancel_resumable_games.
		foreach (string name in new[] { "resume", "cancel_resumable_games" })
		{
			GameObject b = Obj(name, cg);
			Add<Collider2D>(b);
			Add<current_game>(b);
		}
		m.current_game = cg;
		m.slow_connection = Txt("slow_connection", c1, false).gameObject;
		GameObject wait = Obj("pleaseWait", c1);
		loading_dots dots = Add<loading_dots>(wait);
		dots.starting = Txt("starting", wait);
		dots.starting_outline = Txt("starting_outline", wait);
		m.pleaseWait = wait;

		// Empty top-level objects, built hidden.
		m.Canvas_2 = Obj("Canvas_2", null, false);
		m.upgrade_canvas = Obj("upgrade_canvas", null, false);

		// The box and welcome_intro start active, while welcome_loop and the button start hidden.
		// welcome_button destroys its parent, this object, when pressed, which removes all three.
		GameObject welcome = Obj("welcome");
		m.welcome_box = welcome;
		m.welcome_intro = Obj("welcome_intro", welcome);
		m.welcome_loop = Obj("welcome_loop", welcome, false);
		GameObject wb = Obj("welcome_button", welcome, false);
		Add<Collider2D>(wb);
		Add<welcome_button>(wb);
		m.welcome_button = wb;
	}

	static void Settings()
	{
		Audio();
		GameObject dialog = Dialog();
		GameObject cam = Cam("Main Camera");
		Add<Global>(cam);
		settings st = Add<settings>(cam);
		// Inspector defaults are on for the first three toggles and off for simple suggestions.
		st.suggestions = Tog("suggestions", true, st);
		st.highlighting = Tog("highlighting", true, st);
		st.sound = Tog("sound", true, st);
		st.simplesuggestions = Tog("simple_suggestions", false, st);
		// Plain object with no component.
		st.suggestioncover = Obj("suggestion_cover");
		st.loggedInAs = Txt("loggedInAs", null);
		// Carries only the play_for_jackpot tag; it has no components.
		Obj("cents").tag = "play_for_jackpot";
		GameObject canvas = Obj("Canvas");
		Exit(canvas, dialog, true);
		// This settings_button has no Button and no listener, unlike MainMenu's.
		Add<settings_button>(Obj("settings", canvas));
	}

	// isOn: the Inspector value, the first-run default that menu writes.
	static GameObject Tog(string name, bool isOn, settings st)
	{
		GameObject go = Obj(name);
		Toggle t = Add<Toggle>(go);
		// isOn is set before the listener is added, so this assignment does not call saveSettings.
		t.isOn = isOn;
		// The new value v is not passed on, since saveSettings takes no argument; any change to
		// any toggle saves.
		t.onValueChanged.AddListener(v => st.saveSettings());
		return go;
	}

	static void TermsAndConditions()
	{
		Audio();
		Dialog();
		GameObject cam = Cam("Main Camera");
		// Unlike the other menu scenes, this camera gets no Global. The dialog is built but stored
		// nowhere.
		Add<termsandconditions>(cam);
		Add<audio_check>(cam);
	}

	static void CreateAccount()
	{
		Audio();
		GameObject dialog = Dialog();
		GameObject cam = Cam("Main Camera");
		Add<Global>(cam);
		Add<audio_check>(cam);
		GameObject fields = Obj("signup_fields");
		GameObject username = Obj("username", fields);
		GameObject email = Obj("email", fields);
		GameObject password = Obj("password", fields);
		GameObject confirm = Obj("password_confirm", fields);
		// Each of the four fields gets an InputField, but create_account is given the field
		// objects, not the InputFields.
		foreach (GameObject f in new[] { username, email, password, confirm }) Add<InputField>(f);
		GameObject go = Obj("create_account");
		Add<Collider2D>(go);
		create_account ca = Add<create_account>(go);
		GameObject back = Obj("back_to_main");
		Add<Collider2D>(back);
		// back_to_main carries a second create_account whose fields stay unset; only the first one
		// is wired below.
		Add<create_account>(back);
		ca.signupfields = fields;
		ca.usernameText = username;
		ca.emailText = email;
		ca.passwordText = password;
		ca.passwordConfirmText = confirm;
		// The three message objects start hidden.
		ca.successMessage = Obj("success_message", null, false);
		ca.no_internet = Obj("no_internet", null, false);
		ca.invalid_credentials = Obj("invalid_credentials", null, false);
		ca.dialog = dialog;
		// The exit goes on a fresh top-level Canvas.
		Exit(Obj("Canvas"), dialog, true);
	}

	static void Facebook()
	{
		Audio();
		Dialog();
		GameObject cam = Cam("Main Camera");
		Add<Global>(cam);
		Add<audio_check>(cam);
		facebook_delegate fd = Add<facebook_delegate>(cam);
		fd.connect_button = Obj("connect_button");
		GameObject desired = Obj("desired_username");
		fd.desired_username = desired;
		fd.usernameText = Txt("username", desired).gameObject;
		GameObject done = Obj("done", desired);
		Add<Collider2D>(done);
		// facebook_done gets the camera object, the same one that holds facebook_delegate.
		Add<facebook_done>(done).cam = cam;
		GameObject back = Obj("back");
		Add<Collider2D>(back);
		Add<back_to_main_menu>(back);
	}

	static void GameSelection()
	{
		Audio();
		Dialog();
		GameObject cam = Cam("Main Camera");
		Add<Global>(cam);
		Add<audio_check>(cam);
		game_selection gs = Add<game_selection>(cam);
		// Starts hidden; game_selection holds its object, not the Text.
		gs.no_internet = Txt("no_internet", null, false).gameObject;
		GameObject latest = Obj("getting_latest");
		getting_latest_text glt = Add<getting_latest_text>(latest);
		glt.starting = Txt("text", latest);
		glt.starting_outline = Txt("outline", latest);
		// The spinner's loading script has no fields set.
		Add<loading>(Obj("spinner"));
	}

	static void OfflineGame()
	{
		GameObject audio = Audio();
		GameObject dialog = Dialog();
		GameObject camGo = Cam("Game Camera");
		// cam is the Camera component, while game_controller lives on its object. Later scripts
		// take the component.
		Camera cam = camGo.GetComponent<Camera>();
		game_controller gc = Add<game_controller>(camGo);
		gc.dialog = dialog;
		gc.AudioController = audio;

		// The 33 boxes; box[0] stays empty.
		GameObject boxes = Obj("Boxes");
		Add<boxContainerScript>(boxes);
		// Indexing by box number keeps gc.box[n] and boxNum in step: box17 sits at gc.box[17].
		gc.box = new GameObject[34];
		for (int n = 1; n <= 33; n++)
		{
			GameObject b = Obj("box" + n, boxes);
			Add<SpriteRenderer>(b);
			Add<Collider2D>(b);
			box_script bs = Add<box_script>(b);
			bs.boxNum = n;
			bs.tile = new Sprite("tile");
			bs.pit = new Sprite("pit");
			Spr("tile", b);
			GTxt("value", b);
			// Of the five GUIText children only number is stored, as number_child_text.
			bs.number_child_text = GTxt("number", b);
			GTxt("suggestion", b);
			GTxt("value_outline", b);
			GTxt("number_outline", b);
			// White with alpha 0, so both highlights start fully transparent.
			Spr("highlight_green", b).color = new Color32(255, 255, 255, 0);
			Spr("highlight_red", b).color = new Color32(255, 255, 255, 0);
			gc.box[n] = b;
		}
		// box1 is the same object as gc.box[1], held in a field of its own.
		gc.box1 = gc.box[1];

		gc.TopBoxText = BoxText("TopBoxText");
		gc.BottomBoxText = BoxText("BottomBoxText");
		gc.LeftBoxText = BoxText("LeftBoxText");
		gc.RightBoxText = BoxText("RightBoxText");
		gc.numberDisplay = GTxt("number_display", null);
		gc.jackpot = Txt("jackpot", null);
		Add<pof_version>(Txt("fun_label", null).gameObject);
		gc.bonus_tag = Obj("bonus_tag", null, false);
		gc.start_halo = Obj("start_halo");
		gc.winBlock = Obj("winBlock", null, false);
		gc.fullVersionBlock = Obj("fullVersionBlock", null, false);
		// Empty top-level object.
		Obj("unishare");

		GameObject game = Obj("game");
		// game_scene gets the Camera component, not the camera object.
		Add<game_scene>(game).cam = cam;
		gc.game_scene = game;
		GameObject center = Obj("centerTile", game);
		gc.centerTile = center;
		gc.valueDisplay = GTxt("number", center);
		GTxt("number_outline", center);
		GTxt("value_outline", center);
		Spr("big_tile", center);
		Spr("big_pit", center);
		GameObject newNumber = Obj("new_number_up", game);
		Add<SpriteRenderer>(newNumber);
		Add<Collider2D>(newNumber);
		Add<new_number>(newNumber);
		// new_number recolours the SpriteRenderer on this object in disable and enableSpin.
		gc.new_number_button = newNumber;
		gc.SpinningTile = Obj("SpinningTile", game);
		Add<rotate>(gc.SpinningTile);
		GameObject scoreGo = Obj("score_container", game);
		score_controller sc = Add<score_controller>(scoreGo);
		sc.score = Txt("score", scoreGo).gameObject;
		Add<RectTransform>(sc.score);
		sc.outline = Txt("outline", scoreGo).gameObject;
		Add<RectTransform>(sc.outline);
		sc.cam = cam;
		gc.scorecontainer = scoreGo;
		// Each number container starts hidden and holds one big_tile sprite.
		gc.boxLeft = NumberContainer("LeftNumberContainer", game);
		gc.boxRight = NumberContainer("RightNumberContainer", game);
		gc.boxTop = NumberContainer("TopNumberContainer", game);
		gc.boxBottom = NumberContainer("BottomNumberContainer", game);

		GameObject hud = Obj("hud");
		GameObject home = Obj("home", hud);
		Add<SpriteRenderer>(home);
		Add<Collider2D>(home);
		// home's Button calls gc.quitGame directly.
		Add<Button>(home).onClick.AddListener(gc.quitGame);
		// The HUD exit ends up with both the Image that Exit adds and a SpriteRenderer.
		Add<SpriteRenderer>(Exit(hud, dialog, false));
		GameObject help = Obj("help", hud);
		SpriteRenderer helpSr = Add<SpriteRenderer>(help);
		Add<Collider2D>(help);
		help_button hb = Add<help_button>(help);
		// help_button is handed the SpriteRenderer on its own object.
		hb.sr = helpSr;
		GameObject set = Obj("settings", hud);
		Add<SpriteRenderer>(set);
		Add<Collider2D>(set);
		// Two scripts on one object, both given the Camera. settings_button is added first, so its
		// Start runs first.
		Add<settings_button>(set).cam = cam;
		Add<settings_button_in_game>(set).cam = cam;
		Arrow("arrow_left", "left", hud, cam);
		Arrow("arrow_right", "right", hud, cam);

		GameObject gameHelp = Obj("GameHelp", null, false);
		Add<Canvas>(gameHelp);
		Add<help_dialog_controller>(gameHelp);
		GameObject close = Obj("close", gameHelp);
		Button closeButton = Add<Button>(close);
		buttonclick click = Add<buttonclick>(close);
		// The click sound plays before GameHelp is deactivated, while the close button's object is
		// still active.
		closeButton.onClick.AddListener(() => { click.clickPlay(); gameHelp.SetActive(false); });
		hb.GameHelp = gameHelp;

		// settings_container is added after its children's scripts, so they start first.
		GameObject container = Obj("settings_container");
		GameObject panel = Obj("settings_panel", container);
		settings_in_game sig = Add<settings_in_game>(panel);
		// Only simplesuggestions is stored, as suggestionstoggle. The other three rows are plain
		// sprites with colliders.
		foreach (string name in new[] { "sound", "suggestions", "highlighting", "simplesuggestions" })
		{
			GameObject t = Obj(name, panel);
			Add<SpriteRenderer>(t);
			Add<Collider2D>(t);
			if (name == "simplesuggestions") sig.suggestionstoggle = t;
		}
		sig.sound_on = new Sprite("sound_on");
		sig.sound_off = new Sprite("sound_off");
		sig.suggestions_on = new Sprite("suggestions_on");
		sig.suggestions_off = new Sprite("suggestions_off");
		sig.highlighting_on = new Sprite("highlighting_on");
		sig.highlighting_off = new Sprite("highlighting_off");
		sig.simplesuggestions_on = new Sprite("simplesuggestions_on");
		sig.simplesuggestions_off = new Sprite("simplesuggestions_off");
		sig.cam = cam;
		// The ok button has only a Collider2D and no script of its own here.
		Add<Collider2D>(Obj("ok_button_settings", panel));
		Exit(panel, dialog, true);
		Add<settings_container>(container);

		// A separate top-level AudioSource, apart from the AudioController's button_click child.
		Add<AudioSource>(Obj("ButtonClick"));
		GameObject adc = Obj("AdController");
		Add<AdController>(adc);
		// The same AdController object is later given to every game_over_buttons.
		gc.AdController = adc;

		GameObject tut = Obj("tutorial");
		gc.tutorial = tut;
		gc.step_1A = Step("step_1A", tut);
		gc.step_1 = Step("step_1", tut);
		gc.step_1_fun = Step("step_1_fun", tut);
		gc.step_2 = Step("step_2", tut);
		gc.step_3 = Step("step_3", tut);
		gc.step_4 = Step("step_4", tut);
		gc.step_5 = Step("step_5", tut);
		gc.step_6 = Step("step_6", tut);
		gc.step_7 = Step("step_7", tut);
		gc.step_8 = Step("step_8", tut);
		gc.step_9 = Step("step_9", tut);
		gc.step_10 = Step("step_10", tut);
		gc.step_7_fun = Step("step_7_fun", tut);
		// Ok wires only steps 6 to 10. Steps 1A to 5 and step_1_fun get no ok button here. step_7
		// and step_7_fun both lead to step eight, and step_10's ok only hides it.
		Ok(gc.step_6, () => gc.StartCoroutine(gc.tutorialStepSeven()));
		Ok(gc.step_7, () => gc.StartCoroutine(gc.tutorialStepEight()));
		Ok(gc.step_7_fun, () => gc.StartCoroutine(gc.tutorialStepEight()));
		Ok(gc.step_8, () => gc.StartCoroutine(gc.tutorialStepNine()));
		Ok(gc.step_9, () => gc.StartCoroutine(gc.tutorialStepTen()));
		Ok(gc.step_10, () => gc.step_10.SetActive(false));

		// The cover falls onto the block below it once GameOver shows.
		GameObject over = Obj("GameOver", null, false);
		gc.GameOver = over;
		Add<smoke_puff>(Obj("smoke_animation_large", over));
		Add<smoke_puff>(Obj("smoke_animation_small", over));
		GameObject cover = Obj("cover", over);
		Add<Rigidbody>(cover);
		// cover starts at y 5 and the block at the origin, 5 units apart on the vertical axis.
		cover.transform.position = new Vector3(0, 5, 0);
		GameObject block = Obj("gameoverblock", over);
		Add<BoxCollider>(block);
		Add<gameoverblock>(block);
		block.transform.position = new Vector3(0, 0, 0);
		GameObject goCanvas = Obj("game_over", over);
		Canvas cvs = Add<Canvas>(goCanvas);
		Add<RectTransform>(goCanvas);
		game_over_sequence seq = Add<game_over_sequence>(goCanvas);
		List<game_over_buttons> overButtons = new List<game_over_buttons>();
		// AdController.adClosed picks the restart button by the name play_again, so that name must
		// stay.
		seq.playAgainButton = OverButton("play_again", goCanvas, false, cvs, overButtons);
		seq.shareButton = OverButton("share", goCanvas, false, cvs, overButtons);
		GameObject info = Obj("gameover_info", goCanvas, false);
		game_over gameOver = Add<game_over>(info);
		gameOver.topLabel = Txt("top_label", info);
		gameOver.score = Txt("score", info);
		Add<gameover_score>(Txt("gameover_score", info).gameObject);
		Add<gameover_jackpot>(Txt("gameover_jackpot", info).gameObject);
		// menu starts active but sits inside the hidden gameover_info. All three buttons share the
		// Canvas and a SetRestart listener and are collected in overButtons.
		OverButton("menu", info, true, cvs, overButtons);
		seq.gameOverInfo = info;
		seq.cvs = cvs;

		gc.share_high_score = Share("share_high_score");
		GameObject bonusShare = Share("bonus_share");
		// bonus_share and the AdController object are handed to each game over button only after
		// all three buttons exist, which is why they were collected.
		foreach (game_over_buttons gob in overButtons)
		{
			gob.AdC = adc;
			gob.bonus_share = bonusShare;
		}
	}

	/// <summary>
	/// Four Text children under fixed names. None is returned, so callers reach them through the
	/// object.
	/// </summary>
	static GameObject BoxText(string name)
	{
		GameObject go = Obj(name);
		Txt("value", go);
		Txt("number", go);
		Txt("value_outline", go);
		Txt("number_outline", go);
		return go;
	}

	static GameObject NumberContainer(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, false);
		Spr("big_tile", go);
		return go;
	}

	static void Arrow(string name, string direction, GameObject parent, Camera cam)
	{
		GameObject go = Obj(name, parent);
		Add<Collider2D>(go);
		arrow_script a = Add<arrow_script>(go);
		a.cam = cam;
		// direction is the string left or right, as OfflineGame passes it.
		a.direction = direction;
	}

	/// <summary>
	/// Every step starts hidden and carries an ok_tutorial, which Ok later fetches with
	/// GetComponent. Ok must therefore run after Step on the same object.
	/// </summary>
	static GameObject Step(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, false);
		Add<ok_tutorial>(go);
		return go;
	}

	// The step's ok button: the step's finishTutorial, then the next step.
	static void Ok(GameObject step, UnityAction next)
	{
		ok_tutorial t = step.GetComponent<ok_tutorial>();
		// The button sits on a new child named ok. If the step had no ok_tutorial, t would be null
		// and the click would throw.
		Add<Button>(Obj("ok", step)).onClick.AddListener(() => { t.finishTutorial(); next(); });
	}

	static GameObject OverButton(string name, GameObject parent, bool active, Canvas cvs, List<game_over_buttons> all)
	{
		GameObject go = Obj(name, parent, active);
		Button b = Add<Button>(go);
		game_over_buttons gob = Add<game_over_buttons>(go);
		gob.cvs = cvs;
		// SetRestart is the only listener on these buttons.
		b.onClick.AddListener(gob.SetRestart);
		all.Add(gob);
		return go;
	}

	static GameObject Share(string name)
	{
		GameObject go = Obj(name);
		share_screen s = Add<share_screen>(go);
		// The continue child starts hidden and calls this share screen's continueGame.
		Add<Button>(Obj("continue", go, false)).onClick.AddListener(s.continueGame);
		return go;
	}
}

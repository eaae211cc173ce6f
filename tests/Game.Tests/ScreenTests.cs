/*
 * Xunit tests that drive the game's Unity scenes through the GameTest helpers. Each test starts a
 * scene with chosen PlayerPrefs and sends clicks, keys and waits through Do. Do returns the log
 * written meanwhile, whose "[sound] NAME" lines show what played. The tests then check the scene,
 * objects, prefs and dialog texts. Shown and DialogText read the open dialogs, StartGame and
 * PlayToLoss set up and finish a game, and Track samples a value once per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 12-14, 16, 18-21: the settings screens, exit, help, sound, dialogs, motion and labels, contacts.
public class ScreenTests : GameTest
{
	// The dialogs whose canvas shows, and the newest one's title | text | BUTTON_1 | BUTTON_2.
	static GameObject[] Shown() { return GameObject.FindGameObjectsWithTag("dialog").Where(d => d.GetComponent<Canvas>().enabled).ToArray(); }
	static string DialogText()
	{
		// The four texts are joined in a fixed order, for example "Exit Game | ... | CANCEL |
		// EXIT". An inactive button_2 still adds its label, as the location check's "CONTINUE |
		// CONTINUE" shows.
		return string.Join(" | ", new[] { "container/title", "container/content", "button_1/text", "button_2/text" }.Select(n => Get<Text>(n).text));
	}

	// A signed-in device in a new game past the tutorial, with the settings the menu writes on a first run.
	void StartGame(params string[] more)
	{
		// The extra pairs in more are appended after the defaults, so a caller can add further
		// settings.
		Start("offline_game", false, NewGamePrefs(SignUp("player"), new[] { "tutorial", "10", "suggestions_on", "true",
			"simplesuggestions_on", "false", "highlighting_on", "true", "sound", "true" }.Concat(more).ToArray()));
		Player.Wait(1);
	}

	// Draws, and places each number in the lowest box that takes it, until a number fits nowhere.
	void PlayToLoss(float after = 4)
	{
		// The 40-draw cap stops a game that never ends, and the assert below then fails instead of
		// the loop running forever.
		for (int draw = 0; draw < 40 && !Gc.gameIsOver; draw++)
		{
			// Back-dates last_random 60 stamp units before every draw, so the previous draw is
			// never recent when the draw button is pressed.
			PlayerPrefs.SetString("last_random", Stamp(-60));
			Do("click new_number_up", "wait 1.5");
			// Boxes are tried from 1 up. canGenerate turning true means the number was placed and
			// the next draw may start.
			for (int b = 1; b <= 33 && !Gc.canGenerate && !Gc.gameIsOver; b++) Do("click box_" + b);
		}
		Assert.True(Gc.gameIsOver);
		// The default 4 seconds lets the game-over sequence finish. SoundsOfAGame passes 0 so it
		// can time the explosions itself.
		Player.Wait(after);
	}

	[Fact]
	public void SettingsScreen()
	{
		string key = SignUp("setter");
		// The menu scene's prefs use the capitalised "True"/"False", unlike the lowercase values
		// the in-game panel writes.
		Start("main_menu", false, "user_key", key, "username", "setter",
			"suggestions_on", "False", "highlighting_on", "True", "sound", "True", "simplesuggestions_on", "True");
		Player.Wait(2);
		Do("click settings");
		Assert.Equal("settings", Scene);
		// Loading the toggles from prefs must not play the click sound.
		Assert.DoesNotContain("[sound]", Do("wait 0.2"));
		Assert.False(Get<Toggle>("suggestions").isOn);
		Assert.True(Get<Toggle>("highlighting").isOn);
		Assert.True(Get<Toggle>("sound").isOn);
		Assert.True(Get<Toggle>("simple_suggestions").isOn);
		// With suggestions off, a cover sits over simple suggestions and that toggle cannot be
		// used.
		Assert.True(Obj("suggestion_cover").activeSelf);
		Assert.False(Get<Toggle>("simple_suggestions").interactable);
		// The second Start argument is false, so there is no cents object.
		Assert.Null(GameObject.Find("cents"));

		// Turning suggestions on writes "True" and uncovers the simple suggestions toggle at once.
		Assert.Contains("[sound] button_click", Do("click suggestions"));
		Assert.Equal("True", PlayerPrefs.GetString("suggestions_on"));
		Assert.False(Obj("suggestion_cover").activeSelf);
		Assert.True(Get<Toggle>("simple_suggestions").interactable);
		Do("click highlighting");
		Assert.Equal("False", PlayerPrefs.GetString("highlighting_on"));
		// The sound toggle drives AudioListener.volume directly: 0 when off, 1 when on again.
		Do("click sound");
		Assert.Equal("False", PlayerPrefs.GetString("sound"));
		Assert.Equal(0f, AudioListener.volume);
		Do("click sound");
		Assert.Equal(1f, AudioListener.volume);

		// Escape and the exit button both lead back to the main menu.
		Do("key Escape", "wait 2");
		Assert.Equal("main_menu", Scene);
		Do("click settings", "wait 0.2", "click exit");
		Assert.Equal("main_menu", Scene);
	}

	[Fact]
	public void InGameSettings()
	{
		StartGame();
		// Settings opens a panel inside the game scene and hides the board; the scene does not
		// change. The click sound here is named ButtonClick, not button_click.
		Assert.Contains("[sound] button_click", Do("click settings"));
		Assert.False(Obj("game").activeSelf);
		Assert.True(Obj("settings_container").activeSelf);
		Assert.Equal("suggestions_on", Get<SpriteRenderer>("settings_panel/suggestions").sprite.name);
		Assert.True(Obj("box_5/suggestion").activeSelf);

		Assert.Contains("[sound] ButtonClick", Do("click settings_panel/suggestions"));
		// The pref and Gc's flag change at once, but box_5's suggestion mark keeps its state until
		// the panel is closed.
		Assert.Equal("false", PlayerPrefs.GetString("suggestions_on"));
		Assert.False(Gc.suggestions_enabled);
		Assert.True(Obj("box_5/suggestion").activeSelf);
		Do("click ok_button_settings");
		Assert.False(Obj("box_5/suggestion").activeSelf);

		// The exit button also applies the change and leaves no in_game_settings pref behind.
		Do("click settings_panel/suggestions", "click settings_panel/exit");
		Assert.True(Obj("game").activeSelf);
		Assert.False(Obj("settings_container").activeSelf);
		Assert.False(PlayerPrefs.HasKey("in_game_settings"));
		Assert.True(Obj("box_5/suggestion").activeSelf);

		// Escape closes the panel and applies the change as the other two ways do.
		Do("click settings", "click settings_panel/suggestions", "key Escape");
		Assert.True(Obj("game").activeSelf);
		Assert.False(Obj("settings_container").activeSelf);
		Assert.False(Obj("box_5/suggestion").activeSelf);
	}

	// Rule: the key and value come from the sprite shown (NAME_on -> "false", NAME_off -> "true"); the simple
	// suggestions toggle shows only while suggestions are on.
	[Fact]
	public void InGameSettingsToggles()
	{
		StartGame();
		Do("click settings");
		// The panel shows sound_off although StartGame set "sound" to true. The panel writes the
		// separate sound_on key.
		Assert.Equal("sound_off", Get<SpriteRenderer>("settings_panel/sound").sprite.name);
		Do("click settings_panel/sound");
		Assert.Equal("true", PlayerPrefs.GetString("sound_on"));
		Assert.True(Gc.sound_enabled);
		Assert.Equal("sound_on", Get<SpriteRenderer>("settings_panel/sound").sprite.name);
		Do("click settings_panel/highlighting");
		Assert.Equal("false", PlayerPrefs.GetString("highlighting_on"));
		Assert.False(Gc.highlighting_enabled);
		Do("click settings_panel/highlighting");
		Assert.Equal("true", PlayerPrefs.GetString("highlighting_on"));

		// StartGame set simplesuggestions_on to "false", so the off sprite shows first.
		Assert.Equal("simplesuggestions_off", Get<SpriteRenderer>("settings_panel/simplesuggestions").sprite.name);
		Do("click settings_panel/simplesuggestions");
		Assert.Equal("true", PlayerPrefs.GetString("simplesuggestions_on"));
		Assert.True(Gc.simplesuggestions_enabled);
		// Hiding the simple suggestions toggle keeps its state, and it reappears showing the on
		// sprite.
		Do("click settings_panel/suggestions");
		Assert.False(Obj("settings_panel/simplesuggestions").activeSelf);
		Do("click settings_panel/suggestions");
		Assert.True(Obj("settings_panel/simplesuggestions").activeSelf);
		Assert.Equal("simplesuggestions_on", Get<SpriteRenderer>("settings_panel/simplesuggestions").sprite.name);
	}

	[Fact]
	public void ExitDialogs()
	{
		StartGame();
		Assert.Contains("[sound] button_click", Do("click exit"));
		// While the game is still running, the exit text warns that the game will end.
		Assert.Equal("Exit Game | Are you sure you want to exit the app? This game will end. | CANCEL | EXIT", DialogText());
		// The 1.2-second wait outlasts the removal of a closed dialog, which Dialogs times at
		// about one second.
		Do("click button_1", "wait 1.2");
		Assert.Empty(Shown());

		PlayToLoss();
		// Back-dates last_exit so the press is older than the throttle window checked in
		// ExitThrottle.
		PlayerPrefs.SetString("last_exit", Stamp(-60));
		Do("click exit");
		Assert.Equal("Exit Game | Are you sure you want to exit the app? | CANCEL | EXIT", DialogText());
		Do("click button_1", "click home");
		Assert.Equal("Return to Main Menu | Are you sure you want to end this game? | CANCEL | OKAY", DialogText());
		// OKAY on the return dialog leaves the game for the main menu.
		Do("click button_2", "wait 2");
		Assert.Equal("main_menu", Scene);

		Do("click exit");
		Assert.Equal("Exit Game | Are you sure you want to exit the app? | CANCEL | EXIT", DialogText());
		// Only the EXIT button quits; opening the dialog does not.
		Assert.False(Player.Quitted);
		Do("click button_2");
		Assert.True(Player.Quitted);
	}

	// Rule: a press within 3 stamp units of last_exit is ignored, an older one opens the dialog; Escape in a
	// game goes the same way.
	[Fact]
	public void ExitThrottle()
	{
		StartGame();
		// A stamp of now makes both the Escape key and the click do nothing.
		PlayerPrefs.SetString("last_exit", Stamp(0));
		Do("key Escape", "click exit");
		Assert.Empty(Shown());
		// A stamp 3 units back already lets the press through.
		PlayerPrefs.SetString("last_exit", Stamp(-3));
		Assert.Contains("[sound] button_click", Do("key Escape"));
		Assert.Single(Shown());
		Assert.Equal("Exit Game | Are you sure you want to exit the app? This game will end. | CANCEL | EXIT", DialogText());
	}

	[Fact]
	public void Help()
	{
		StartGame();
		GameObject help = Obj("help");
		// Pressing tints the help button grey and plays the sound, but the help panel opens only
		// on release.
		Player.PointerDown(help);
		Assert.Contains("[sound] button_click", output.ToString());
		Assert.Equal((Color)new Color32(125, 125, 125, 255), help.GetComponent<SpriteRenderer>().color);
		Assert.False(Obj("GameHelp").activeSelf);
		Player.PointerUp(help);
		Assert.Equal((Color)new Color32(255, 255, 255, 255), help.GetComponent<SpriteRenderer>().color);
		Assert.True(Obj("GameHelp").activeSelf);
		Assert.True(Get<Canvas>("GameHelp").enabled);
		Assert.Contains("[sound] button_click", Do("click GameHelp/close"));
		Assert.False(Obj("GameHelp").activeSelf);
	}

	[Fact]
	public void SoundsOfAGame()
	{
		StartGame();
		PlayerPrefs.SetString("last_random", Stamp(-60));
		Assert.Contains("[sound] button_click", Do("click new_number_up", "wait 1.5"));
		// Clicks boxes in order until one takes the drawn number, and keeps that box's number.
		int box = Enumerable.Range(1, 33).First(b => { Do("click box_" + b); return Gc.canGenerate; });
		// Clicking the box that holds the number deselects it, and clicking again selects it.
		Assert.Contains("[sound] box_deselect", Do("click box_" + box));
		Assert.Contains("[sound] box_select", Do("click box_" + box));
		PlayToLoss(0);
		// The smoke animations explode when GameOver shows, the small one a second after the large.
		List<float> explosions = new List<float>();
		// 150 steps of 0.03 seconds give a 4.5-second window for the explosion sounds.
		for (int f = 0; f < 150; f++)
			foreach (string line in Lines(Do("wait 0.03"), "[sound] explosion")) explosions.Add(Time.time);
		Assert.Equal(2, explosions.Count);
		// The tolerance above one second allows for the 0.03-second step.
		Assert.InRange(explosions[1] - explosions[0], 0.99f, 1.04f);
		string heard = output.ToString();
		// These sounds are checked against the whole test's log, not one step.
		foreach (string sound in new[] { "highlight", "bad_answer", "game_over" }) Assert.Contains("[sound] " + sound, heard);
	}

	/// <summary>
	/// Lines are trimmed before the exact match, and each matching line is kept, so repeats are
	/// counted.
	/// </summary>
	static string[] Lines(string text, string line) { return text.Split('\n').Where(l => l.Trim() == line).ToArray(); }

	// Rule: only the exact "False" in the "sound" pref mutes; the menu and the game each set the volume.
	[Theory]
	[InlineData("main_menu", "click exit")]
	[InlineData("offline_game", "click new_number_up")]
	[InlineData("termsandconditions", "key Escape")]
	public void MutedWhenSoundIsFalse(string scene, string press)
	{
		// The "sound" value is the capitalised "False" that the rule requires for muting.
		Start(scene, false, NewGamePrefs(SignUp("quiet"), "tutorial", "10", "suggestions_on", "true", "sound", "False"));
		Player.Wait(1);
		Assert.Equal(0f, AudioListener.volume);
		// Back-dates last_random so the draw press in the game case is not held back.
		PlayerPrefs.SetString("last_random", Stamp(-60));
		Assert.DoesNotContain("[sound]", Do(press, "wait 2"));
	}

	[Fact]
	public void Dialogs()
	{
		Start("create_account");
		Player.Step();
		// An empty username gives the error dialog.
		Assert.Contains("[sound] button_click", Do("click create_account"));
		Assert.Equal("Error | Please enter a valid username with a minimum of 3 characters. | HELP | OK", DialogText());
		GameObject dialog = Shown().Single();
		Assert.True(Obj("button_2").activeSelf);
		// Closing disables the canvas at once, and the object is destroyed between 0.9 and 1.1
		// seconds later. Unity's == null is true for destroyed objects.
		Do("click button_1");
		Assert.False(dialog.GetComponent<Canvas>().enabled);
		Player.Wait(0.9f);
		Assert.False(dialog == null);
		Player.Wait(0.2f);
		Assert.True(dialog == null);

		// A single disabled button: the jackpot build's location check.
		Start("main_menu", true, "welcomed", "true");
		Player.Wait(1);
		Assert.Equal("Location Check | Location services must be on to\n confirm that the game is legal \nin your location | CONTINUE | CONTINUE", DialogText());
		Assert.False(Obj("button_2").activeSelf);
		Do("click button_1");
		// After CONTINUE, the checking dialog's only button cannot be pressed.
		Assert.Equal("Checking Location... | The app may close if there is a problem accessing your gps. | PLEASE WAIT.. | CONTINUE", DialogText());
		Assert.False(Obj("button_2").activeSelf);
		Assert.False(Get<Button>("button_1").interactable);
	}

	// Rule: opening a dialog removes the one shown before, whoever opened it; closing the in-game settings
	// removes a dialog left open.
	[Fact]
	public void DialogsOneActiveAtATime()
	{
		Start("create_account");
		// The first press gives the username error. After typing the three-letter name, the e-mail
		// error replaces it.
		Do("click create_account", "type username sam", "click create_account");
		Assert.Equal("Error | Please enter a valid E-mail Address | HELP | OK", DialogText());
		Assert.Single(Shown());

		StartGame();
		Do("click exit", "click home");
		Assert.StartsWith("Return to Main Menu", DialogText());
		Assert.Single(Shown());
		// Escape closes the in-game settings and removes the return dialog left open.
		Do("click settings", "key Escape");
		Assert.Empty(Shown());
	}

	// The values a label or a number takes frame by frame, repeats dropped.
	static List<T> Track<T>(Func<T> value, float seconds)
	{
		List<T> seen = new List<T> { value() };
		// Steps at 30 frames per second. A change is recorded only when the value differs from the
		// last entry, so a value seen again after a change is kept.
		for (float t = 0; t < seconds; t += 1 / 30f)
		{
			Player.Step();
			if (!Equals(seen.Last(), value())) seen.Add(value());
		}
		return seen;
	}

	[Fact]
	public void MenuMotionAndLabels()
	{
		Start("main_menu", false, "user_key", SignUp("mover"), "username", "mover");
		// The dots cycle from none to three and start over. The first six values show one full
		// cycle plus the restart.
		Assert.Equal(new[] { "", ".", "..", "...", "", "." }, Track(() => Get<Text>("pleaseWait/starting").text, 2).Take(6));
		Assert.Equal(Get<Text>("pleaseWait/starting").text, Get<Text>("pleaseWait/starting_outline").text);
		Assert.True(Obj("start_game").activeSelf);
		List<float> scale = Track(() => Obj("start_game").transform.localScale.x, 2);
		// The start button pulses its scale between about 0.95 and 1.05.
		Assert.InRange(scale.Min(), 0.944f, 0.951f);
		Assert.InRange(scale.Max(), 1.049f, 1.056f);
		Assert.Null(GameObject.Find("jackpot_label"));
		Assert.NotNull(GameObject.Find("fun_label"));

		// With the second argument true, the jackpot label replaces the fun label.
		Start("main_menu", true);
		Player.Step();
		Assert.NotNull(GameObject.Find("jackpot_label"));
		Assert.Null(GameObject.Find("fun_label"));
	}

	[Fact]
	public void LoadingLabelsAndSpinners()
	{
		string key = SignUp("waiter");
		Start("game_selection", false, "user_key", key);
		Player.Step();
		// A signed-in player fetches the jackpot and reaches the game after 4 seconds, without the
		// fun label.
		Assert.Equal("Fetching Latest Jackpot\n", Get<Text>("getting_latest/text").text);
		Player.Wait(4);
		Assert.Equal("offline_game", Scene);
		Assert.Null(GameObject.Find("fun_label"));

		Start("game_selection", false, "play_for_fun", "true");
		// Skip(1) drops the first sampled value, so the comparison starts at the first dots state.
		Assert.Equal(new[] { "", ".", "..", "...", "", "." }.Select(d => "Communicating with Server\n" + d),
			Track(() => Get<Text>("getting_latest/outline").text, 2).Skip(1).Take(6));
		Assert.InRange(Obj("spinner").transform.eulerAngles.z, 195f, 205f);
		Player.Wait(1.5f);
		Assert.Equal("offline_game", Scene);
		float turned = Obj("SpinningTile").transform.eulerAngles.z;
		Player.Wait(1);
		// SpinningTile turns 30 degrees each second.
		Assert.InRange(Obj("SpinningTile").transform.eulerAngles.z - turned, 29.9f, 30.1f);
		Assert.NotNull(GameObject.Find("fun_label"));

		// The draw button presses the score labels 5 lower while held.
		Vector3 rest = Get<RectTransform>("score_container/score").localPosition;
		Player.PointerDown(Obj("new_number_up"));
		Assert.Equal(rest.y - 5, Get<RectTransform>("score_container/score").localPosition.y);
		// The outline moves with the score, so both stay lined up while the button is held.
		Assert.Equal(rest.y - 5, Get<RectTransform>("score_container/outline").localPosition.y);
		Player.PointerUp(Obj("new_number_up"));
		Assert.Equal(rest, Get<RectTransform>("score_container/score").localPosition);
	}

	// A contact row as the editor would make it: Toggle -> toggleCheck, a label child; tagged "contact".
	static contact_row_script Row(string name)
	{
		GameObject row = new GameObject(name) { tag = "contact" };
		new GameObject("label").transform.SetParent(row.transform);
		row.transform.Find("label").gameObject.AddComponent<Text>();
		row.AddComponent<Collider2D>();
		Toggle toggle = row.AddComponent<Toggle>();
		toggle.isOn = false;
		contact_row_script script = row.AddComponent<contact_row_script>();
		// The toggle calls toggleCheck on every change, so setting isOn in code runs the same path
		// as a click.
		toggle.onValueChanged.AddListener(on => script.toggleCheck());
		return script;
	}

	[Fact]
	public void Contacts()
	{
		// No scene holds the contact list; its objects are made in the settings scene, which has the AudioController.
		Start("settings");
		GameObject all = new GameObject("deselect-all");
		all.AddComponent<Collider2D>();
		all.AddComponent<selectAll>();
		contact_row_script[] rows = { Row("ann"), Row("bob"), Row("cy") };
		Player.Step();
		// The entries are an index, a name, a phone and an e-mail. The 29-character name is cut to
		// its first 22 characters plus "...", while a short name stays whole.
		rows[0].setContact(new[] { "0", "Alexandra Montgomery-Smithson", "555-0100", "alex@mail.test" });
		rows[1].setContact(new[] { "1", "Bob Short", "555-0101", "bob@mail.test" });
		Assert.Equal("Alexandra Montgomery-S...", Get<Text>("ann/label").text);
		Assert.Equal("Bob Short", Get<Text>("bob/label").text);

		Assert.Contains("[sound] button_click", Do("click bob"));
		Assert.Equal("contact-selected", Obj("bob").tag);
		// The first press selects every row although one was already chosen, and the second clears
		// them all. Neither press plays a sound.
		Assert.Empty(Do("click deselect-all"));
		Assert.All(rows, r => Assert.Equal("contact-selected", r.tag));
		Assert.All(rows, r => Assert.True(r.GetComponent<Toggle>().isOn));
		Assert.Empty(Do("click deselect-all"));
		Assert.All(rows, r => Assert.Equal("contact", r.tag));
		Assert.All(rows, r => Assert.False(r.GetComponent<Toggle>().isOn));
	}
}

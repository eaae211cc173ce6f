/*
 * Drives the menu-side scenes through the Player console harness against the in-process server.
 * Each test signs up or seeds prefs, loads a scene, then steps frames or waits before reading UI
 * text, prefs, the active scene and Player.Quitted. The helpers read the menu's fade alpha, render
 * the open dialog as one pipe-joined string, cut the server off by pointing WWW_BASE at a closed
 * port, and reset the player as a relaunch would. WWW_BASE, LOCATION and PlayerPrefs are
 * process-wide, so the tests rely on the serial run the harness assembly attribute sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1-6 and 17 (menu start, jackpot build, no connection, sign up, Facebook, new game, back) and the rules
// they rest on: the sign-up checks, the menu's fade gate, the location branches, a stale key.
public class MenuTests : GameTest
{
	// The server address menu.Start stores; other scenes read it back from the prefs.
	const string Srv = "https://services.scoregame.example/";

	/// <summary>
	/// The menu's reveal gate. The tests read 0 as "the menu never showed" and 1 as "fully faded
	/// in".
	/// </summary>
	static float Alpha { get { return Get<CanvasGroup>("Canvas_1").alpha; } }

	// The newest open dialog as "TITLE|CONTENT|BUTTON 1[|BUTTON 2]", or null when none is shown.
	static string DialogShown()
	{
		GameObject d = Obj("dialog(Clone)");
		// A dialog object can stay in the scene with its Canvas disabled once closed, so only an
		// enabled one counts as shown.
		if (d == null || !d.GetComponent<Canvas>().enabled) return null;
		Func<string, string> t = p => d.transform.Find("container/" + p).GetComponent<Text>().text;
		string s = t("title") + "|" + t("content") + "|" + t("button_1/text");
		// button_2 is appended only while its object is active. A one-button dialog gives three
		// parts, as in "Network Unavailable|...|EXIT".
		return d.transform.Find("container/button_2").gameObject.activeSelf ? s + "|" + t("button_2/text") : s;
	}

	// The server out of reach (a closed port) or back, its state kept.
	void Reach(bool on)
	{
		// Port 1 on loopback refuses the connection while the server keeps running, so users and
		// games survive. TrimEnd matches the harness's WWW_BASE, which has no trailing slash,
		// while server.Url ends in one.
		Environment.SetEnvironmentVariable("WWW_BASE", on ? server.Url.TrimEnd('/') : "http://127.0.0.1:1");
	}

	// A device started afresh (after Application.Quit).
	void Relaunch()
	{
		Player.Reset();
		// Out is set again after the reset, in the same order as the harness constructor, so
		// printed lines keep going to this test's writer.
		Player.Out = output;
	}

	[Fact]
	public void MenuStartFunBuild()
	{
		string key = SignUp("menuer");
		string game = Post("game.php", "action", "new", "user_key", key).Split(':')[0];
		// ",5,3" puts 5 in box 1 and 3 in box 2, a falling pair, so the server answers L (lost).
		// The menu below is then expected to show a high score of 2 with today's date.
		Assert.Equal("L", Post("game.php", "action", "drop", "game_id", game, "drop_string", ",5,3"));
		Start("main_menu", false, "user_key", key, "username", "menuer");
		// Steps up to 90 frames until the alpha leaves 0. Checking that it is then strictly
		// between 0 and 1 proves the reveal spans several frames rather than jumping.
		for (int i = 0; i < 90 && Alpha == 0; i++) Player.Step();
		Assert.InRange(Alpha, 0.01f, 0.99f); // the reveal fades in over frames
		Player.Wait(1);
		// First-run defaults written by the menu's start.
		Assert.Equal(new[] { "true", "false", "true", "true" },
			new[] { "suggestions_on", "simplesuggestions_on", "highlighting_on", "sound" }.Select(PlayerPrefs.GetString));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("ace", Get<Text>("top_player_1").text);
		Assert.Equal("2  7", Get<Text>("top_player_1_score").text);
		Assert.Equal("3.14.2026", Get<Text>("top_player_2").text);
		Assert.Equal("Logged in as \nmenuer", Get<Text>("greeting").text);
		Assert.Equal("2", Get<Text>("highScore").text);
		// Invariant M.d.yyyy, so the expected date does not depend on the machine's culture.
		Assert.Equal(DateTime.Now.ToString("M.d.yyyy", CultureInfo.InvariantCulture), Get<Text>("highScoreDate").text);
		Assert.True(Obj("top_players_in").activeInHierarchy);
		Assert.False(Get<Image>("top_players").enabled);
		Assert.Equal("10", PlayerPrefs.GetString("tutorial"));
		Assert.True(Obj("start_game").activeInHierarchy);
		Assert.True(Obj("upgrade_canvas").activeSelf);
		Assert.True(Obj("Canvas_2").activeSelf);
		Assert.Null(Obj("welcome"));
		Assert.Null(Obj("jackpot_label"));
		Assert.NotNull(Obj("fun_label"));
		Assert.Equal(1f, Alpha);

		// The next start with "sound" saved as "False" is muted (the defaults are not written again).
		PlayerPrefs.SetString("sound", "False");
		// Reloading keeps the prefs. The capitalised "False" must still mute, and the defaults
		// above must not overwrite it.
		Do("load main_menu", "wait 1");
		Assert.Equal(0f, AudioListener.volume);
		// On the main menu, Escape prints nothing and quits.
		Assert.Equal("", Do("key Escape"));
		Assert.True(Player.Quitted);
	}

	[Fact]
	public void MenuStartJackpotBuild()
	{
		// LOCATION is the position the harness's location reading returns. With the default server
		// settings this test expects Nevada and play to win.
		Environment.SetEnvironmentVariable("LOCATION", "36.1,-115.1");
		Start("main_menu", true);
		Player.Wait(1);
		Assert.True(Obj("welcome_button").activeInHierarchy);
		Assert.True(Obj("welcome_loop").activeInHierarchy);
		// In the jackpot build the menu stays hidden until the welcome button is pressed.
		Assert.Equal(0f, Alpha);
		Assert.Contains("[sound] button_click", Do("click welcome_button"));
		Player.Step(2);
		Assert.Null(Obj("welcome"));
		Assert.Equal("Location Check|Location services must be on to\n confirm that the game is legal \nin your location|CONTINUE", DialogShown());
		Do("click button_1");
		Assert.Equal("Checking Location...|The app may close if there is a problem accessing your gps.|PLEASE WAIT..", DialogShown());
		// The dialog's only button is disabled during the check. The four-second wait lets the
		// check finish and close the dialog.
		Assert.False(Get<Button>("button_1").interactable);
		Player.Wait(4);
		Assert.Null(DialogShown());
		Assert.Equal("Nevada", PlayerPrefs.GetString("player_state"));
		Assert.Equal("true", PlayerPrefs.GetString("play_to_win"));
		Assert.Equal("$1,000", Get<Text>("jackpot").text);
		Assert.True(Obj("jackpot_bg").activeInHierarchy);
		Assert.False(Obj("bonus_tag").activeSelf);
		Assert.NotNull(Obj("jackpot_label"));
		Assert.False(Obj("upgrade_canvas").activeSelf);
		Assert.Equal(1f, Alpha);

		// A signed-in player while the server runs a bonus: the bonus jackpot and its tag.
		Restart(new Settings { Bonus = new Dictionary<string, string> { ["multiplier"] = "2", ["jackpot"] = "$2,000" } });
		string key = SignUp("lucky");
		Start("main_menu", true, "user_key", key, "username", "lucky");
		Player.Wait(1);
		Assert.Equal("$2,000", Get<Text>("jackpot").text);
		Assert.True(Obj("bonus_tag").activeInHierarchy);
		Assert.Contains("\"multiplier\":\"2\"", PlayerPrefs.GetString("bonus_jackpot_settings"));
		Assert.Null(DialogShown());
		Assert.Equal(1f, Alpha);
	}

	[Fact]
	public void NoConnection()
	{
		// Server down at menu start: the exit dialog, and the menu never shows.
		server.Stop();
		Start("main_menu");
		Player.Wait(2);
		Assert.Equal("Network Unavailable|Please check your internet connection, and try again.|EXIT", DialogShown());
		Assert.Null(Obj("welcome"));
		Assert.Equal(0f, Alpha);
		Do("click button_1");
		Assert.True(Player.Quitted);

		// The server says it is offline: its title and message; OK quits.
		Relaunch();
		// Each part starts from a fresh player, as after a real quit, so the Quitted check that
		// follows belongs to this part alone.
		Restart(new Settings { Offline = new OfflineInfo { Title = "Maintenance", Message = "Back at noon." } });
		Start("main_menu");
		Player.Wait(2);
		Assert.Equal("Maintenance|Back at noon.|OK", DialogShown());
		Assert.Equal(0f, Alpha);
		Do("click button_1");
		Assert.True(Player.Quitted);

		// In a game: the connection goes, the ten-second check shows "Sorry", then the main menu.
		Relaunch();
		Restart(new Settings());
		string key = SignUp("offliner");
		Start("offline_game", false, NewGamePrefs(key, "server", Srv, "tutorial", "10"));
		Player.Wait(1);
		Reach(false);
		// 1 s plus 9.5 s puts the scene just past ten seconds offline, the point at which the test
		// expects the check to have run.
		Player.Wait(9.5f);
		Assert.Equal("Sorry|There appears to be a problem with your connection.|PLEASE WAIT...", DialogShown());
		Assert.False(Get<Button>("button_1").interactable);
		// The "Sorry" dialog cannot be dismissed. The scene moves to main_menu on its own within
		// these three seconds.
		Player.Wait(3);
		Assert.Equal("main_menu", Scene);

		// game_selection shows its notice and retries until the server answers.
		Start("game_selection", false, "user_key", key, "server", Srv);
		Player.Wait(1);
		Assert.True(Obj("no_internet").activeInHierarchy);
		Reach(true);
		// Enough time after the server is reachable again for a retry to get a new game and open
		// offline_game.
		Player.Wait(6.5f);
		Assert.Equal("offline_game", Scene);
	}

	[Fact]
	public void SignUpThroughTerms()
	{
		Start("termsandconditions", false, "server", Srv);
		Player.Wait(0.5f);
		// Carriage returns are removed so the expected newlines match on any platform.
		Assert.Contains("[progress] Please Wait\n[progress] hidden\n[message box] 33 Numbers Terms & Conditions: These are the terms and conditions of play. [I Agree] [Back]",
			output.ToString().Replace("\r", ""));
		// "answer" picks a message-box button by its label.
		Do("answer Back");
		Assert.Equal("main_menu", Scene);
		// A second way back: Escape on the terms scene also returns to main_menu.
		Do("wait 0.5", "load termsandconditions", "key Escape");
		Assert.Equal("main_menu", Scene);

		Do("load termsandconditions", "wait 0.5", "answer I Agree");
		Assert.Equal("create_account", Scene);
		Do("type username newbie", "type email newbie@mail.test", "type password password1", "type password_confirm password1", "click create_account");
		// The form hides as soon as it is submitted, before the server replies.
		Assert.False(Obj("signup_fields").activeSelf);
		Player.Wait(2);
		Assert.Equal("main_menu", Scene);
		Assert.Equal(32, PlayerPrefs.GetString("user_key").Length);
		Assert.Equal("newbie", PlayerPrefs.GetString("username"));
		Assert.Equal("Logged in as \nnewbie", Get<Text>("greeting").text);
		Assert.True(Obj("start_game").activeInHierarchy);
	}

	[Fact]
	public void FacebookSignIn()
	{
		// An unknown uid: the username entry, then done signs the new player in.
		Start("facebook", false, "server", Srv, "facebook_token", "tok", "facebook_uid", "uid-77");
		Player.Wait(0.5f);
		Assert.False(Obj("connect_button").activeSelf);
		Assert.True(Obj("desired_username").activeInHierarchy);
		Do("type username fbfan", "click done", "wait 2");
		Assert.Equal("main_menu", Scene);
		Assert.Equal("fbfan", PlayerPrefs.GetString("username"));
		Assert.False(PlayerPrefs.HasKey("facebook_token") || PlayerPrefs.HasKey("facebook_uid"));
		Assert.Equal("Logged in as \nfbfan", Get<Text>("greeting").text);
		string key = PlayerPrefs.GetString("user_key");
		Assert.Equal(32, key.Length);

		// The same uid on a fresh device: logged straight in.
		PlayerPrefs.DeleteAll();
		Start("facebook", false, "server", Srv, "facebook_token", "tok2", "facebook_uid", "uid-77");
		Player.Wait(0.5f);
		Assert.Equal("main_menu", Scene);
		Assert.Equal(key, PlayerPrefs.GetString("user_key"));
		Assert.Equal("fbfan", PlayerPrefs.GetString("username"));
	}

	[Fact]
	public void NewGame()
	{
		string key = SignUp("starter");
		Start("main_menu", false, "user_key", key, "username", "starter");
		Player.Wait(2);
		Assert.Contains("[sound] button_click", Do("click start_game"));
		Assert.Equal("game_selection", Scene);
		HashSet<string> texts = new HashSet<string>();
		// Collects the label over 60 frames. Sorting by length and comparing with the four dot
		// states shows each state appeared and nothing else did.
		for (int i = 0; i < 60; i++) { Player.Step(); texts.Add(Get<Text>("getting_latest/text").text); }
		Assert.Equal(new[] { "Communicating with Server\n", "Communicating with Server\n.", "Communicating with Server\n..", "Communicating with Server\n..." },
			texts.OrderBy(s => s.Length));
		// The spinner has turned past 100 degrees within those frames.
		Assert.True(Obj("spinner").transform.eulerAngles.z > 100);
		Player.Wait(1.5f);
		Assert.Equal("offline_game", Scene);
		string data = PlayerPrefs.GetString("game_data");
		Assert.Matches("^[0-9]+:[0-9]+:17$", data);
		Assert.Equal(data.Split(':')[0], PlayerPrefs.GetString("game_id"));
		Assert.Equal("online", PlayerPrefs.GetString("game_type"));

		// A session the server rejects: the expired notice, prefs wiped, back to the menu.
		Start("game_selection", false, "user_key", "0123456789abcdef0123456789abcdef");
		Player.Wait(1);
		Assert.True(Obj("no_internet").activeInHierarchy);
		Assert.StartsWith("Your account session has expired", Get<Text>("no_internet").text);
		Assert.False(PlayerPrefs.HasKey("user_key"));
		Player.Wait(3);
		Assert.Equal("main_menu", Scene);
	}

	[Fact]
	public void BackReturnsToPreviousScene()
	{
		string key = SignUp("backer");
		Start("main_menu", false, "user_key", key, "username", "backer");
		Player.Wait(2);
		Do("click start_game");
		Assert.Equal("game_selection", Scene);
		// Escape on game_selection goes back without quitting the app.
		Do("key Escape");
		Assert.Equal("main_menu", Scene);
		Assert.False(Player.Quitted);

		Do("load create_account", "click back_to_main");
		Assert.Equal("main_menu", Scene);
		Do("load facebook", "click back");
		Assert.Equal("main_menu", Scene);

		// Not in a game: Escape there asks to exit instead.
		Start("offline_game", false, NewGamePrefs(key, "tutorial", "10"));
		Player.Wait(1);
		Do("key Escape");
		Player.Step(2);
		Assert.Equal("offline_game", Scene);
		Assert.StartsWith("Exit Game|", DialogShown());
	}

	[Fact]
	public void CreateAccountChecksInOrder()
	{
		SignUp("taken");
		Start("create_account", false, "server", Srv);
		Player.Step(2);
		// Fills all four fields and submits. Asserting exactly one enabled dialog means a failed
		// submit must not stack a new dialog on an open one.
		Func<string, string, string, string, string> submit = (u, e, p, c) =>
		{
			Do("type username " + u, "type email " + e, "type password " + p, "type password_confirm " + c, "click create_account", "wait 0.2");
			Assert.Single(World(), g => g.name == "dialog(Clone)" && g.GetComponent<Canvas>().enabled);
			return DialogShown();
		};
		// The same message covers a short password and a short confirmation; each has 7 characters
		// in one of the two cases below.
		const string pw = "Error|Please enter a valid password with at least 8 characters.|HELP|OK";
		Assert.Equal("Error|Please enter a valid username with a minimum of 3 characters.|HELP|OK", submit("ab", "", "", ""));
		Assert.Equal("Error|Please enter a valid E-mail Address|HELP|OK", submit("abc", "a@b.co", "", ""));
		Assert.Equal(pw, submit("abc", "a@b.com", "1234567", "12345678"));
		Assert.Equal(pw, submit("abc", "a@b.com", "12345678", "1234567"));
		Assert.Equal("Error|Username already taken|HELP|OK", submit("taken", "a@b.com", "12345678", "12345678"));
		Assert.Equal("Error|Passwords do not match|HELP|OK", submit("abc", "a@b.com", "12345678", "87654321"));
		Assert.True(Obj("signup_fields").activeSelf);
		Assert.False(PlayerPrefs.HasKey("user_key"));
		// OK closes the error dialog.
		Do("click button_2", "wait 0.2");
		Assert.Null(DialogShown());
	}

	static IEnumerable<GameObject> World()
	{
		// Every object holding a Canvas, as FindObjectsOfType returns them. submit counts the
		// enabled dialog canvases among them.
		return UnityEngine.Object.FindObjectsOfType(typeof(Canvas)).Cast<Canvas>().Select(c => c.gameObject);
	}

	[Fact]
	public void MenuFadesInOnlyWhenEveryFlagIsIn()
	{
		// Jackpot build: jackpot, top score and online are in, but the player is not yet welcomed.
		Start("main_menu", true);
		Player.Wait(3);
		Assert.Equal("$1,000", Get<Text>("jackpot").text);
		Assert.Equal("ace", Get<Text>("top_player_1").text);
		// Jackpot, top score and online all arrived, yet the alpha stays 0 because the welcome
		// flag is still missing.
		Assert.Equal(0f, Alpha);
		// Welcomed, but the location prompt is left unanswered: no play_to_win, still hidden.
		Do("click welcome_button", "wait 5");
		Assert.StartsWith("Location Check|", DialogShown());
		Assert.False(PlayerPrefs.HasKey("play_to_win"));
		Assert.Equal(0f, Alpha);
		// The slow-connection notice stays off even though the menu is still hidden.
		Assert.False(Obj("slow_connection").activeSelf);

		// A "false" choice stored by an earlier run: no prompt, no jackpot request, fun play shown.
		PlayerPrefs.SetString("play_to_win", "false");
		Do("load main_menu", "wait 1");
		Assert.Null(DialogShown());
		Assert.Equal("Playing for Fun", Get<Text>("jackpot").text);
		Assert.Equal(1f, Alpha);
	}

	/// <summary>
	/// Each row gives the GPS value, whether the server calls the place legal, the dialog expected,
	/// the button pressed and the outcome. Rows cover a state ruled not legal, no location at all,
	/// and a failed reading.
	/// </summary>
	[Theory]
	[InlineData("36.1,-115.1", false, "Sorry|This game may not be legal in Utah, but you can\n still play for fun!|QUIT|PLAY FOR FUN", "button_1", "quit")]
	[InlineData("36.1,-115.1", false, "Sorry|This game may not be legal in Utah, but you can\n still play for fun!|QUIT|PLAY FOR FUN", "button_2", "fun")]
	[InlineData(null, true, "Enable Location Services|Turn on your location services and try again or just\n play for fun.|RETRY|PLAY FOR FUN", "button_1", "retry")]
	[InlineData("fail", true, "Location Check|Unable to determine location. \nPlease verify that location services are enabled.|RETRY|PLAY FOR FUN", "button_2", "fun")]
	public void LocationBranches(string gps, bool legal, string dialog, string button, string outcome)
	{
		// Restart gives the server the legality answer and state name that the dialog text then
		// quotes.
		Restart(new Settings { Legal = legal, State = "Utah" });
		Environment.SetEnvironmentVariable("LOCATION", gps);
		// "welcomed" skips the welcome button, so the first dialog is the Location Check and
		// button_1 is its CONTINUE.
		Start("main_menu", true, "welcomed", "true");
		Player.Step(2);
		// 3.5 s lets the location check finish and its result dialog open.
		Do("click button_1", "wait 3.5");
		Assert.Equal(dialog, DialogShown());
		// Neither dialog stores a choice until a button is pressed.
		Assert.False(PlayerPrefs.HasKey("play_to_win"));
		Assert.Equal(0f, Alpha);
		Do("click " + button, "wait 0.5");
		if (outcome == "quit") Assert.True(Player.Quitted);
		if (outcome == "retry")
		{
			// Retry starts a new check, and the same result returns three seconds later.
			Assert.StartsWith("Checking Location...|", DialogShown());
			Player.Wait(3);
			Assert.Equal(dialog, DialogShown());
		}
		if (outcome == "fun")
		{
			Assert.Null(DialogShown());
			Assert.Equal("false", PlayerPrefs.GetString("play_to_win"));
			Assert.Equal("Playing for Fun", Get<Text>("jackpot").text);
			Assert.Equal(1f, Alpha);
		}
	}

	[Fact]
	public void StaleKeyWipesPrefsAndSignsOut()
	{
		// A key the server does not know, plus non-default settings, to see what the wipe resets.
		Start("main_menu", false, "user_key", "0123456789abcdef0123456789abcdef", "username", "ghost",
			"suggestions_on", "false", "sound", "False", "high_score_date", "1.1.2020");
		Player.Wait(2);
		Assert.False(PlayerPrefs.HasKey("user_key") || PlayerPrefs.HasKey("username") || PlayerPrefs.HasKey("high_score_date"));
		// After the wipe the first-run defaults are written again, replacing the saved "false" and
		// "False".
		Assert.Equal("true", PlayerPrefs.GetString("suggestions_on"));
		Assert.Equal("true", PlayerPrefs.GetString("sound"));
		Assert.True(Obj("Signed_Out").activeInHierarchy);
		Assert.False(Obj("Signed_in").activeSelf);
		Assert.False(Obj("start_game").activeSelf);
		Assert.Equal(1f, Alpha);
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game scene (offline_game): play, lose, win, after a game, tutorial, resume; then the placing,
// loss and suggestion rules and the game counter they rest on.
public class GameTests : GameTest
{
	// The prefs the menu leaves on a device: first-run settings, then a fun or a jackpot build.
	static string[] Device(bool fun, params string[] more)
	{
		string[] build = fun ? new[] { "play_for_fun", "true", "play_to_win", "false", "jackpot", "Playing for Fun" }
			: new[] { "play_to_win", "true", "jackpot", "$1,000" };
		return new[] { "suggestions_on", "true", "simplesuggestions_on", "false", "highlighting_on", "true", "sound", "true" }
			.Concat(build).Concat(more).ToArray();
	}

	// A board as game.php's drop_string: 34 slots, the given boxes filled.
	static string Board(params int[] boxValuePairs)
	{
		string[] slots = Enumerable.Repeat("", 34).ToArray();
		for (int i = 0; i + 1 < boxValuePairs.Length; i += 2) slots[boxValuePairs[i]] = boxValuePairs[i + 1].ToString();
		return string.Join(",", slots);
	}

	// A device (`device` prefs) with a game on the server whose board is `board` and a number drawn and waiting
	// (one that `fits`; never the game's first number, which the game takes for "nothing drawn").
	string[] ServerGame(string board, Func<int, bool> fits, string[] device)
	{
		string[] prefs = NewGamePrefs(SignUp("p" + Guid.NewGuid().ToString("N").Substring(0, 8)), device);
		string id = Pref(prefs, "game_id"), first = Pref(prefs, "game_data").Split(':')[1], n;
		Assert.Equal("OK", Post("game.php", "action", "drop", "game_id", id, "drop_string", board));
		do n = Post("game.php", "action", "getnumber", "game_id", id); while (n == first || !fits(int.Parse(n)));
		return prefs;
	}

	// Then the prefs current_game leaves when resuming it.
	string[] Resumed(string[] prefs)
	{
		return prefs.Concat(new[] { "resume", "true", "resume_game_data", Post("game.php", "action", "getgamedata", "game_id", Pref(prefs, "game_id")) }).ToArray();
	}

	// A resumed game whose waiting number is below box 1's 1000: lost at once; waits for the game-over screen.
	void LostGame(string[] device)
	{
		Start("offline_game", false, Resumed(ServerGame(Board(1, 1000), n => true, device)));
		Player.Wait(4);
	}

	static string Pref(string[] prefs, string key) { return prefs[Array.IndexOf(prefs, key) + 1]; }
	static string BoxText(int n, string child) { return Get<GUIText>("box_" + n + "/" + child).text; }
	static byte Alpha(int n, string highlight) { return ((Color32)Get<SpriteRenderer>("box_" + n + "/" + highlight).color).a; }
	static string Today { get { return DateTime.Now.ToString().Split(' ')[0].Replace("/", "."); } }

	// A draw as a person taps it. The device's last draw was a minute ago (the code's 2-second throttle).
	string Draw()
	{
		PlayerPrefs.SetString("last_random", Stamp(-60));
		string printed = Do("click new_number_up");
		Player.Step(3); // the drop and getnumber replies
		return printed;
	}

	// A game with 480 in box 17 and the given number drawn, as generateRandom passes the server's number on.
	void Drawn(int number)
	{
		Start("offline_game", false, NewGamePrefs(SignUp("rules"), Device(true, "tutorial", "10")).Select(p => p.EndsWith(":17") ? p.Split(':')[0] + ":480:17" : p).ToArray());
		Player.Wait(1);
		Gc.setCurrentNumber(number, null);
	}

	[Fact]
	public void Play()
	{
		Start("offline_game", false, NewGamePrefs(SignUp("player"), Device(true, "tutorial", "10")));
		Player.Wait(1);
		int first = int.Parse(PlayerPrefs.GetString("game_data").Split(':')[1]);
		Assert.Null(Obj("tutorial"));
		Assert.Equal(first.ToString(), BoxText(17, "value"));
		int[] spread = Enumerable.Range(1, 33).Select(b => b == 17 ? first : int.Parse(BoxText(b, "suggestion"))).ToArray();
		Assert.Equal((1, 1000), (spread[0], spread[32]));
		Assert.Equal(spread.Take(16).OrderBy(v => v), spread.Take(16)); // rising from 1 towards box 17's number,
		Assert.Equal(spread.Skip(16).OrderBy(v => v), spread.Skip(16)); // and from it to 1000

		Assert.Contains("[sound] button_click", Draw());
		int n = Gc.currentNumber;
		Assert.NotEqual(0, n);
		Assert.Equal(n.ToString(), Get<GUIText>("number_display").text);
		string game = Post("game.php", "action", "getgamedata", "game_id", PlayerPrefs.GetString("game_id"));
		Assert.Contains("\"at_random\":\"" + n + "\"", game);
		Player.Wait(1.5f);
		Assert.Contains("[sound] highlight", output.ToString());
		bool up = n > first;
		for (int i = 1; i <= 33; i++)
			if (i != 17) Assert.Equal(up ? i > 17 : i < 17, Alpha(i, "highlight_green") == 255);

		int target = up ? 25 : 8;
		Assert.Contains("[sound] box_select", Do("click box_" + target));
		Assert.Equal(n.ToString(), BoxText(target, "value"));
		Assert.Equal("2", Get<Text>("score_container/score").text);
		Assert.Equal(target, Gc.bigView);
		string before = up ? "Top" : "Bottom", after = up ? "Bottom" : "Top";
		Assert.True(Obj(before + "NumberContainer").activeSelf && Obj(after + "NumberContainer").activeSelf);
		Assert.Equal((target - 1).ToString(), Get<Text>(before + "BoxText/number").text);
		Assert.Equal((target + 1).ToString(), Get<Text>(after + "BoxText/number").text);
		Do("click arrow_right");
		Assert.Equal(target + 1, Gc.bigView);
		Do("click arrow_left");
		Do("click arrow_left");
		Assert.Equal(target - 1, Gc.bigView);
	}

	[Fact]
	public void Lose()
	{
		// Boxes 2 and 4 empty; nothing fits in box 4 (between 500 and 501), the waiting number fits box 2.
		int[] board = new[] { 1, 1, 3, 500, 5, 501 }.Concat(Enumerable.Range(6, 28).SelectMany(i => new[] { i, 496 + i })).ToArray();
		Start("offline_game", false, Resumed(ServerGame(Board(board), n => n < 500, Device(true, "tutorial", "10"))));
		Player.Wait(2);
		Do("click box_2");
		Draw();
		Assert.True(Gc.gameIsOver);
		Player.Wait(4);
		foreach (int lost in new[] { Gc.lostBoxBefore, Gc.lostBoxAfter })
		{
			Assert.Equal(255, Alpha(lost, "highlight_red"));
			Assert.Equal(new Color32(253, 78, 0, 255), (Color32)Get<SpriteRenderer>("box_" + lost + "/tile").color);
		}
		Assert.Matches(@"\[sound\] bad_answer[\s\S]*\[sound\] game_over", output.ToString());
		Assert.True(Get<game_over_sequence>("GameOver/game_over").hasFallen);
		Assert.True(Get<Canvas>("GameOver/game_over").enabled);
		Assert.True(Obj("play_again").activeSelf && Obj("gameover_info").activeSelf);
		Assert.Equal("32", Get<Text>("gameover_score").text);
		Assert.Null(Obj("gameover_jackpot"));
		Assert.Equal(32, PlayerPrefs.GetInt("high_score"));
		Assert.Equal(Today, PlayerPrefs.GetString("high_score_date"));
	}

	[Fact]
	public void Win()
	{
		int[] board = Enumerable.Range(1, 32).SelectMany(i => new[] { i, i }).ToArray();
		Start("offline_game", false, Resumed(ServerGame(Board(board), n => true, Device(true))));
		Player.Wait(2);
		Assert.Equal("32", Get<Text>("score_container/score").text);
		Do("click box_33");
		Player.Step(3);
		Assert.True(Obj("winBlock").activeSelf);
		Assert.False(Obj("Boxes").activeSelf);
		Assert.Equal("T", Post("game.php", "action", "getgamedata", "game_id", PlayerPrefs.GetString("game_id"))); // finished
	}

	[Fact]
	public void AfterAGame()
	{
		PlayerPrefs.SetInt("high_score", 500);
		LostGame(Device(true, "tutorial", "10"));
		string id = PlayerPrefs.GetString("game_id");
		Assert.Contains("[sound] button_click", Do("click play_again"));
		Player.Step(3);
		Assert.Equal("offline_game", Scene);
		Assert.NotEqual(id, PlayerPrefs.GetString("game_id"));
		Player.Wait(1);
		Assert.Equal(PlayerPrefs.GetString("game_data").Split(':')[1], BoxText(17, "value"));

		PlayerPrefs.DeleteKey("high_score");
		LostGame(Device(true));
		Assert.Equal("true", PlayerPrefs.GetString("new_high_score"));
		Player.Wait(2.1f);
		Assert.True(Obj("share_high_score/continue").activeSelf);
		Assert.False(Get<Canvas>("GameOver/game_over").enabled);
		id = PlayerPrefs.GetString("game_id");
		Do("click play_again");
		Player.Step(3);
		Assert.Equal(id, PlayerPrefs.GetString("game_id"));
		Do("click share_high_score/continue");
		Player.Step(3);
		Assert.NotEqual(id, PlayerPrefs.GetString("game_id"));
	}

	// The game counter runs 1..9 and back to 1; play again after game 3 or 6 shows an ad and then restarts,
	// after a fun game 2 or 4 the full-version promo.
	[Theory]
	[InlineData(false, 9, 1, "")]
	[InlineData(false, 2, 3, "[ad] interstitial")]
	[InlineData(false, 5, 6, "[ad] rewarded video")]
	[InlineData(true, 1, 2, null)]
	public void GameCounterAndAds(bool fun, int before, int game, string ad)
	{
		PlayerPrefs.SetInt("high_score", 500);
		PlayerPrefs.SetInt("game", before);
		LostGame(Device(fun, "tutorial", "10"));
		Assert.Equal(game, PlayerPrefs.GetInt("game"));
		string id = PlayerPrefs.GetString("game_id");
		string printed = Do("click play_again");
		Player.Step(3);
		if (ad == null)
		{
			Assert.True(Obj("fullVersionBlock").activeSelf);
			Assert.Equal(id, PlayerPrefs.GetString("game_id"));
			return;
		}
		Assert.Equal(ad, printed.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("[ad]")) ?? "");
		Assert.Equal("offline_game", Scene);
		Assert.NotEqual(id, PlayerPrefs.GetString("game_id"));
	}

	[Fact]
	public void PlayAgainRejectedWipesPrefs()
	{
		PlayerPrefs.SetInt("high_score", 500);
		LostGame(Device(true, "tutorial", "10"));
		PlayerPrefs.SetString("user_key", "unknown");
		Do("click play_again");
		Player.Wait(3.5f);
		Assert.Equal("main_menu", Scene);
		Assert.False(PlayerPrefs.HasKey("user_key") || PlayerPrefs.HasKey("high_score") || PlayerPrefs.HasKey("game_id"));
	}

	[Fact]
	public void BonusShareBySpacing()
	{
		Restart(new Settings { Bonus = new Dictionary<string, string> { ["multiplier"] = "0", ["original_jackpot"] = "$500",
			["individual_bonus_share_enabled"] = "1", ["individual_bonus_share_game_spacing"] = "3", ["individual_bonus_share_title"] = "Share and win",
			["individual_bonus_share_message"] = "Tell a friend", ["individual_bonus_share_multiple"] = "2" } });
		// The first offer; then the spacing counts games (global_game_count, one more each game) since the last.
		foreach (var (last, count, offered) in new[] { (0, 0, true), (10, 11, false), (10, 12, true) })
		{
			PlayerPrefs.DeleteKey("last_bonus_offer_game");
			PlayerPrefs.DeleteKey("global_game_count");
			if (last != 0) { PlayerPrefs.SetInt("last_bonus_offer_game", last); PlayerPrefs.SetInt("global_game_count", count); }
			PlayerPrefs.SetInt("high_score", 500);
			LostGame(Device(false, "tutorial", "10"));
			Assert.Equal("$500", Get<Text>("gameover_jackpot").text);
			Player.Wait(2.1f);
			Assert.Equal(offered, Obj("bonus_share/continue").activeSelf);
			Assert.Equal(offered ? "Share and win" : "", PlayerPrefs.GetString("bonus_title"));
			Assert.Equal(offered ? PlayerPrefs.GetInt("global_game_count") : 10, PlayerPrefs.GetInt("last_bonus_offer_game"));
		}
		string id = PlayerPrefs.GetString("game_id");
		Do("click bonus_share/continue");
		Player.Step(3);
		Assert.NotEqual(id, PlayerPrefs.GetString("game_id"));
	}

	// A fresh install (no "tutorial" pref) in the fun and the jackpot build: step 8 only in the jackpot build.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Tutorial(bool fun)
	{
		Start("offline_game", false, NewGamePrefs(SignUp("learner"), Device(fun)));
		Player.Wait(1);
		int first = Gc.initialNumber;
		Step("1", fun ? "step_1_fun" : "step_1");
		Assert.False(Obj("box_10/suggestion").activeSelf);
		Draw();
		Player.Wait(1);
		Step("3", "step_3");
		Do("click new_number_up");
		Step("4", "step_4");
		Player.Wait(5.1f);
		Step("3", "step_3");
		Assert.False(Obj("step_4").activeSelf);
		Do("click box_" + (Gc.currentNumber > first ? 32 : 2));
		Player.Wait(0.6f);
		Step("5", "step_5");
		Draw();
		Player.Wait(2.1f);
		Step("6", "step_6");
		Assert.True(Obj("box_10/suggestion").activeSelf);
		Assert.Equal("true", PlayerPrefs.GetString("suggestions_on"));
		Do("click step_6/ok");
		Player.Wait(0.6f);
		Step("7", fun ? "step_7_fun" : "step_7");
		Do("click " + (fun ? "step_7_fun" : "step_7") + "/ok");
		Player.Wait(fun ? 1.2f : 0.6f);
		if (!fun)
		{
			Step("8", "step_8");
			Do("click step_8/ok");
			Player.Wait(0.6f);
		}
		Step("9", "step_9");
		Assert.False(Obj("step_8").activeSelf);
		Do("click step_9/ok");
		Player.Wait(0.6f);
		Step("10", "step_10");
		Do("click step_10/ok");
		Assert.False(Obj("step_10").activeSelf);
	}

	// The tutorial pref is at `step` and only that step's panel shows.
	static void Step(string step, string panel)
	{
		Assert.Equal(step, PlayerPrefs.GetString("tutorial"));
		foreach (Transform t in Enumerable.Range(0, Obj("tutorial").transform.childCount).Select(i => Obj("tutorial").transform.GetChild(i)))
			Assert.Equal(t.name == panel, t.gameObject.activeSelf);
	}

	[Fact]
	public void ResumeFromMenu()
	{
		string[] prefs = ServerGame(Board(33, 1000), n => true, Device(true, "tutorial", "10"));
		string id = Pref(prefs, "game_id");
		int waiting = int.Parse(JsonDocument.Parse(Post("game.php", "action", "getgamedata", "game_id", id)).RootElement.GetProperty("at_random").GetString());
		Start("main_menu", false, prefs.Concat(new[] { "resume_game_id", id }).ToArray());
		Player.Wait(2);
		Assert.True(Obj("current_game").activeSelf);
		Assert.False(Obj("top_players").activeSelf || Obj("start_game").activeSelf);
		Assert.Contains("[sound] button_click", Do("click resume"));
		Player.Step(3);
		Assert.Equal("offline_game", Scene);
		Player.Wait(1.5f);
		Assert.Equal("1000", BoxText(33, "value"));
		Assert.Equal(waiting.ToString(), Get<GUIText>("number_display").text);
		Assert.Equal(waiting, Gc.currentNumber);
		Assert.False(Gc.canGenerate);
		Assert.False(PlayerPrefs.HasKey("resume") || PlayerPrefs.HasKey("resume_game_id"));
		Assert.Null(Obj("tutorial"));

		// A game the server no longer has.
		Start("main_menu", false, "resume_game_id", "999");
		Player.Wait(2);
		Assert.Contains("[message box] Game Expired: This game has expired or cannot be resumed.", Do("click resume"));
		Player.Step(3);
		Assert.Equal("main_menu", Scene);
		Assert.False(PlayerPrefs.HasKey("resume_game_id"));

		// Cancel: the saved game is dropped and the exit dialog opens.
		Start("main_menu", false, "resume_game_id", id, "resume_game_data", "{}");
		Player.Wait(2);
		Do("click cancel_resumable_games");
		Assert.False(PlayerPrefs.HasKey("resume_game_id") || PlayerPrefs.HasKey("resume_game_data"));
		Assert.False(Obj("current_game").activeSelf);
		Assert.True(Obj("Signed_in").activeSelf);
		Assert.Equal("Exit Game", Get<Text>("dialog(Clone)/container/title").text);
	}

	// 480 sits in box 17.
	[Fact]
	public void PlacingRules()
	{
		Drawn(400);
		Do("click box_20");
		Assert.Null(Gc.numberArray[20]); // below an earlier box
		Gc.setCurrentNumber(600, null);
		Do("click box_10");
		Assert.Null(Gc.numberArray[10]); // above a later box
		Do("click box_17");
		Assert.Equal("480", BoxText(17, "value")); // no overwrite
		Assert.Equal(480, Convert.ToInt32(Gc.numberArray[17]));
		Do("click box_20");
		Assert.Equal(600, Convert.ToInt32(Gc.numberArray[20]));
		Assert.True(Gc.canGenerate);
		Do("click box_21"); // the same number elsewhere: moved
		Assert.Null(Gc.numberArray[20]);
		Assert.Equal(600, Convert.ToInt32(Gc.numberArray[21]));
		Assert.Equal("2", Get<Text>("score_container/score").text);
		Assert.Contains("[sound] box_deselect", Do("click box_21")); // the last box again: taken back
		Assert.Null(Gc.numberArray[21]);
		Assert.Equal("?", Get<GUIText>("centerTile/number").text);
		Assert.False(Gc.canGenerate);
		Assert.Equal("1", Get<Text>("score_container/score").text);

		// The zoomed view stops at box 1: the left arrow there does nothing (and throws nothing).
		Gc.setCurrentNumber(5, null);
		Do("click box_1");
		System.IO.TextWriter stderr = Console.Error;
		System.IO.StringWriter errors = new System.IO.StringWriter();
		Console.SetError(errors);
		Do("click arrow_left");
		Console.SetError(stderr);
		Assert.Equal((1, ""), (Gc.bigView, errors.ToString()));
	}

	[Fact]
	public void CheckLose()
	{
		Drawn(600);
		game_controller gc = Gc;
		Action<int[]> board = pairs =>
		{
			for (int i = 0; i < 34; i++) gc.numberArray[i] = null;
			for (int i = 0; i + 1 < pairs.Length; i += 2) gc.numberArray[pairs[i]] = pairs[i + 1];
		};
		board(new[] { 1, 100, 17, 480 });
		Assert.True(gc.checkLose(50));
		Assert.Equal((1, 1), (gc.lostBoxBefore, gc.lostBoxAfter));
		board(new[] { 17, 480, 33, 900 });
		Assert.True(gc.checkLose(950));
		Assert.Equal((33, 33), (gc.lostBoxBefore, gc.lostBoxAfter));
		board(new[] { 10, 100, 11, 200, 17, 480 });
		Assert.True(gc.checkLose(150));
		Assert.Equal(11, gc.lostBoxAfter);
		board(new[] { 10, 100, 12, 200, 17, 480 });
		Assert.False(gc.checkLose(150));
	}

	[Fact]
	public void Suggestions()
	{
		Drawn(600);
		// Around box 17: 1 up to 480 over boxes 2..16, then steps of (1000-480)/16 from 480.
		Assert.Equal(new[] { "1", "31", "61", "451", "480", "512", "544", "960", "1000" },
			new[] { 1, 2, 3, 16, 17, 18, 19, 32, 33 }.Select(b => b == 17 ? BoxText(b, "value") : BoxText(b, "suggestion")));
		Do("click box_21");
		// Between filled boxes: 480..600 over boxes 17..21, 600..1000 over 21..33.
		Assert.Equal(new[] { "510", "540", "570", "633", "967" }, new[] { 18, 19, 20, 22, 32 }.Select(b => BoxText(b, "suggestion")));
	}

	// The draw throttle's gap is the difference of two yyyyMMddHHmmss stamps; a last draw in an earlier year
	// must not wrap it (as an int it did, for such a date, and the draw was dropped).
	[Fact]
	public void DrawLongAfterTheLastOne()
	{
		Func<DateTime, long> stamp = t => long.Parse(t.ToString("yyyyMMddHHmmss"));
		DateTime last = Enumerable.Range(1, 3650).Select(d => DateTime.Now.AddDays(-d)).First(t => (int)(stamp(DateTime.Now) - stamp(t)) < 2);
		Start("offline_game", false, NewGamePrefs(SignUp("returning"), Device(true, "tutorial", "10", "last_random", last.ToString("yyyyMMddHHmmss"))));
		Player.Wait(1);
		Do("click new_number_up");
		Player.Step(3);
		Assert.NotEqual(0, Gc.currentNumber);
	}

}

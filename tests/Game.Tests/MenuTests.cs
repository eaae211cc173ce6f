using System;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuStartFunBuild()
	{
		string key = SignUp("menuer");
		Start("main_menu", false, "user_key", key, "username", "menuer");
		Player.Wait(2);
		Assert.Equal("true", PlayerPrefs.GetString("suggestions_on"));
		Assert.Equal("ace", Get<Text>("top_player_1").text);
		Assert.Equal("2  7", Get<Text>("top_player_1_score").text);
		Assert.Equal("3.14.2026", Get<Text>("top_player_2").text);
		Assert.Equal("Logged in as \nmenuer", Get<Text>("greeting").text);
		Assert.True(Obj("start_game").activeInHierarchy);
		Assert.Equal(1f, Get<CanvasGroup>("Canvas_1").alpha);
		Do("key Escape");
		Assert.True(Player.Quitted);
	}
}

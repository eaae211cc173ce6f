using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: the server stand-in in-process on a free loopback port, WWW_BASE pointing at it, the engine
// reset, the host example's scene builders registered, and frames stepped with a fixed step.
public abstract class GameTest : IDisposable
{
	protected Server server;
	protected readonly StringWriter output = new StringWriter();
	static readonly HttpClient http = new HttpClient();

	protected GameTest() : this(new Settings()) { }

	protected GameTest(Settings settings)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = Server.Start("http://127.0.0.1:" + port + "/", settings);
		Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
		Environment.SetEnvironmentVariable("LOCATION", null);
		Player.Reset();
		Player.Out = output;
	}

	public void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("LOCATION", null);
	}

	// Registers the scenes (fun build unless playToWin), sets prefs as a device would hold them, loads the scene.
	protected void Start(string scene, bool playToWin = false, params string[] prefs)
	{
		Scenes.RegisterAll(playToWin);
		for (int i = 0; i + 1 < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		Player.Load(scene);
	}

	// Runs console commands as a person types them; returns what they printed.
	protected string Do(params string[] commands)
	{
		return string.Concat(commands.Select(Player.Do));
	}

	protected static GameObject Obj(string name) { return Player.Named(name); }
	protected static T Get<T>(string name) { return Player.Named(name).GetComponent<T>(); }
	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
	protected static game_controller Gc { get { return Get<game_controller>("Game Camera"); } }

	// A real-clock stamp as the code's throttles keep them (last_random, last_exit), some seconds from now.
	protected static string Stamp(int seconds) { return DateTime.Now.AddSeconds(seconds).ToString("yyyyMMddHHmmss"); }

	// The server started again with other settings on the same address; what it held is gone.
	protected void Restart(Settings settings)
	{
		string url = server.Url;
		server.Stop();
		server = Server.Start(url, settings);
	}

	// A request straight to the server, for what a device would already hold (a user, a game).
	protected string Post(string file, params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		return http.PostAsync(server.Url + "actions/" + file, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	protected string SignUp(string name)
	{
		return Post("user.php", "action", "signup", "username", name, "email_address", name + "@mail.test", "password", "password1", "password_confirm", "password1");
	}

	// A signed-in device with a new game from the server: the prefs game_selection leaves behind.
	protected string[] NewGamePrefs(string key, params string[] more)
	{
		string data = Post("game.php", "action", "new", "user_key", key);
		return new[] { "user_key", key, "username", "tester", "game_data", data, "game_id", data.Split(':')[0], "game_type", "online" }.Concat(more).ToArray();
	}
}

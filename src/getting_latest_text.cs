/*
 * Animates a status message with a cycling dot suffix. It refreshes every 0.4 seconds and writes
 * the same text to two Text fields.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

[Serializable]
public class getting_latest_text : MonoBehaviour
{
	public int round;

	public Text starting;

	public Text starting_outline;

	public getting_latest_text()
	{
	}

	public virtual void Start()
	{
		InvokeRepeating("gettingLatest", 0f, 0.4f);
	}

	/// <summary>
	/// round goes 0, 1, 2, 3, and at 4 resets to 0, giving no dots, one, two, three, then no dots
	/// again. The heading is Fetching Latest Jackpot when no play_for_fun key exists, otherwise
	/// Communicating with Server.
	/// </summary>
	public virtual void gettingLatest()
	{
		string text = string.Empty;
		if (round == 4)
		{
			round = 0;
			text = string.Empty;
		}
		if (round == 3)
		{
			text = "...";
		}
		if (round == 1)
		{
			text = ".";
		}
		if (round == 2)
		{
			text = "..";
		}
		string message = null;
		if (!PlayerPrefs.HasKey("play_for_fun"))
		{
			message = "Fetching Latest Jackpot\n" + text;
		}
		else
		{
			message = "Communicating with Server\n" + text;
		}
		starting.text = message;
		starting_outline.text = message;
		round++;
	}

	public virtual void Main()
	{
	}
}

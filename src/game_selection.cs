/*
 * Requests a new online game from the server URL stored in PlayerPrefs, then saves the reply and
 * loads offline_game, or shows a message and leaves. Start runs the request as a coroutine, and
 * errors reuse the no_internet object's Text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class game_selection : MonoBehaviour
{

	public GameObject no_internet;

	// Use this for initialization
	public virtual void Start()
	{
		StartCoroutine(GameRequest());
	}

	public virtual IEnumerator GameRequest()
	{
		string base_url = PlayerPrefs.GetString("server");

		WWWForm form = new WWWForm();
		form.AddField("action", "new");
		form.AddField("user_key", PlayerPrefs.GetString("user_key"));

		string newgame_url = base_url + "actions/game.php";
		WWW download = new WWW(newgame_url, form);

		Resources.UnloadUnusedAssets();

		yield return download;

		// A transport error reloads this same scene after three seconds, which starts the request
		// again.
		if (!string.IsNullOrEmpty(download.error))
		{
			print(("Error downloading: " + download.error));
			no_internet.SetActive(true);
			yield return new WaitForSeconds(3);
			SceneManager.LoadScene("game_selection");
			yield break;
		}

		// A reply of "x" clears every PlayerPrefs key, including server and user_key, before
		// returning to main_menu.
		if (download.text == "x")
		{
			PlayerPrefs.DeleteAll();
			no_internet.GetComponent<Text>().text = "Your account session has expired or this account is being used from another device. \n \n \n Please sign in again";
			no_internet.SetActive(true);
			StartCoroutine(backtoMain());
		}
		else
		{
			yield return new WaitForSeconds(3);
			try
			{
				string[] gameData = null;
				char[] sep = new char[] { ':' };
				// The text before the first colon becomes game_id; for example "42:abc" gives
				// "42", and the whole reply is kept as game_data.
				gameData = download.text.Split(sep);

				PlayerPrefs.SetString("game_id", gameData[0]);
				PlayerPrefs.SetString("game_type", "online");
				PlayerPrefs.SetString("game_data", download.text);
				PlayerPrefs.Save();

				startGame();
			}
			catch (Exception)
			{
				no_internet.GetComponent<Text>().text = "There was a problem with the connection. \n \n \n Please try again later.";
				no_internet.SetActive(true);
				StartCoroutine(backtoMain());
			}

		}

	}

	public virtual void startGame()
	{
		SceneManager.LoadScene("offline_game");
	}

	public virtual IEnumerator backtoMain()
	{
		yield return new WaitForSeconds(3);
		SceneManager.LoadScene("main_menu");
	}

}

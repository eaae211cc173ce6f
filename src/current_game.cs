/*
 * Handles the resumable-game panel. A click on the object named resume asks the server whether the
 * game stored under resume_game_id can continue. A click on cancel_resumable_games or any other
 * object clears the resume keys and shows the signed-in menu. A resumable reply is saved as JSON
 * in resume_game_data, and resumeGame loads the offline_game scene with the resume keys set. A T
 * reply goes through noResume, which clears the keys and shows an expiry message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class current_game : MonoBehaviour
{
	public Camera cam;
	public bool hasGameData;

	public virtual void Start ()
	{
	}

	public virtual void OnMouseDown ()
	{
		if ((gameObject.transform.name == "cancel_resumable_games"))
		{
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			removeResumeableGame();
			((exit_button)GameObject.Find("exit").GetComponent(typeof(exit_button))).exit();
		}
		else if ((gameObject.transform.name == "resume"))
		{
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			if (((PlayerPrefs.GetString("resume_game_id")).Length > 0))
			{
				resumeCheck();
			}
			else
			{
				noResume();
			}
		}
		else
		{
			removeResumeableGame();
		}
	}

	/// <summary>
	/// Clears all three resume keys and swaps the menu panels through the menu component on cam. It
	/// then asks every component under Main Camera to refresh its high score and menu elements.
	/// </summary>
	public virtual void removeResumeableGame ()
	{
		PlayerPrefs.DeleteKey("resume");
		PlayerPrefs.DeleteKey("resume_game_id");
		PlayerPrefs.DeleteKey("resume_game_data");
		((menu)cam.GetComponent(typeof(menu))).current_game.SetActive(false);
		((menu)cam.GetComponent(typeof(menu))).signed_in.SetActive(true);
		GameObject.Find("Main Camera").BroadcastMessage("getHighScore");
		GameObject.Find("Main Camera").BroadcastMessage("showMenuElements");
	}

	public virtual void resumeGame ()
	{
		string game_data = PlayerPrefs.GetString("resume_game_data");
		// The saved JSON's id field becomes game_id, and resume and game_type are stored before
		// offline_game loads.
		json gameData = json.fromString(game_data);
		PlayerPrefs.SetString("game_id", gameData.getString("id"));
		PlayerPrefs.SetString("resume", "true");
		PlayerPrefs.SetString("game_type", "online");
		SceneManager.LoadScene("offline_game");
	}

	public virtual void resumeCheck ()
	{
		if (PlayerPrefs.HasKey("resume_game_id"))
		{
			StartCoroutine(getGameData(PlayerPrefs.GetString("resume_game_id")));
		}
	}

	public virtual IEnumerator getGameData (string game_id)
	{
		string base_url = PlayerPrefs.GetString("server");
		WWWForm form = new WWWForm();
		form.AddField("action", "getgamedata");
		form.AddField("user_key", PlayerPrefs.GetString("user_key"));
		form.AddField("game_id", game_id);
		string generator_url = (base_url + "actions/game.php");
		WWW download = new WWW(generator_url, form);
		yield return download;
		if ((!string.IsNullOrEmpty(download.error)))
		{
			// hasGameData is set on every outcome, errors included.
			hasGameData = true;
			print(("Error getting random number: " + download.error));
			NativeDialogs.Instance.HideProgressDialog();
			SceneManager.LoadScene("main_menu");
			yield break;
		}
		// The server answers T when the game cannot be resumed. Any other body is taken as the
		// game's JSON data.
		if ((download.text == "T"))
		{
			hasGameData = true;
			noResume();
		}
		else
		{
			hasGameData = true;
			NativeDialogs.Instance.HideProgressDialog();
			PlayerPrefs.SetString("resume_game_data", download.text);
			resumeGame();
		}
		yield break;
	}

	public virtual void noResume ()
	{
		if ((PlayerPrefs.GetString("game_type") == "online"))PlayerPrefs.SetString("resume_game_id", PlayerPrefs.GetString("game_id"));
		SceneManager.LoadScene("main_menu");
		string msg = "This game has expired or cannot be resumed.";
		PlayerPrefs.DeleteKey("resume_game_id");
		PlayerPrefs.DeleteKey("game_id");
		if (PlayerPrefs.HasKey("resume_game_data"))PlayerPrefs.DeleteKey("resume_game_data");
		NativeDialogs.Instance.ShowMessageBox("Game Expired", msg, new string[]{
			"OK"
		}, false, (o) => SceneManager.LoadScene("main_menu"));
	}

	public virtual void Main ()
	{
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
	}
}

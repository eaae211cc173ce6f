/*
 * Handles the back and exit button, keyed on the scene name stored in scene. From settings, login
 * and create_account it returns to main_menu. If in-game settings are open, it closes them back to
 * the game. In offline_game or main_menu it opens a confirmation dialog whose second button quits
 * the application. A timestamp in last_exit drops a repeat call that arrives within three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;

[Serializable]
public class exit_button : MonoBehaviour
{
	public string scene;
	public Sprite backSprite;
	public GameObject game_scene;
	public GameObject audioController;
	public GameObject buttonClick;
	public GameObject dialog;

	public virtual void Start ()
	{
		Image img = ((Image)gameObject.GetComponent(typeof(Image)));
		game_scene = GameObject.Find("game");
		if (audioController == null)audioController = GameObject.Find("AudioController");
		// Screens that lead back to the menu, and buttons inside settings_container, show
		// backSprite instead of the default image.
		if (scene == "settings" || scene == "login" || scene == "create_account")img.sprite = backSprite;
		else if (transform.parent.parent != null && transform.parent.parent.name == "settings_container")img.sprite = backSprite;
	}

	public virtual void OnMouseDown ()
	{
		audioController.GetComponent<audiocontroller>().playButtonClick();
		Debug.Log("AudioController");
		exit();
	}

	public virtual void exit ()
	{
		// The dialog is created before the checks below; the early return destroys it, and the
		// unmatched scene paths leave it alive, never activated.
		if (PlayerPrefs.HasKey("in_game_settings") && game_scene != null && game_scene.activeSelf == true)PlayerPrefs.DeleteKey("in_game_settings");
		GameObject newDialog = Instantiate(dialog, new Vector2(0,0), Quaternion.identity);
		dialog_controller dialogController = ((dialog_controller)newDialog.GetComponent(typeof(dialog_controller)));
		string txt = "Are you sure you want to exit the app?";
		Button button2Script = ((Button)dialogController.button_2.GetComponent(typeof(Button)));
		if (PlayerPrefs.HasKey("last_exit"))
		{
			// Timestamps are yyyyMMddHHmmss strings compared as numbers. Within one minute the
			// difference is the elapsed seconds: for example, …120005 minus …120003 is 2, so the
			// call is dropped.
			int sinceLastExit = (int)(Convert.ToInt64(DateTime.Now.ToString("yyyyMMddHHmmss")) - Convert.ToInt64(PlayerPrefs.GetString("last_exit")));
			if (sinceLastExit < 3) { Destroy(newDialog); return; }
		}
		PlayerPrefs.SetString("last_exit", DateTime.Now.ToString("yyyyMMddHHmmss"));
		// Reaching here with in_game_settings still set means the game object was inactive.
		// Settings are therefore hidden and the game is shown again.
		if (PlayerPrefs.HasKey("in_game_settings") && game_scene != null)
		{
			Destroy(newDialog);
			game_scene.SetActive(true);
			GameObject.Find("settings_container").SetActive(false);
			PlayerPrefs.DeleteKey("in_game_settings");
		}
		else if ((scene == "settings" || scene == "login" || scene == "create_account"))SceneManager.LoadScene("main_menu");
		else if (scene == "offline_game")
		{
			txt = "Are you sure you want to exit the app? This game will end.";
			// Once game_controller reports the game as over, the warning that the game will end is
			// left out.
			if (((game_controller)GameObject.Find("Game Camera").GetComponent(typeof(game_controller))).gameIsOver)txt = "Are you sure you want to exit the app?";
			dialogController.setContext("Exit Game", txt, "Cancel", "Exit");
			button2Script.onClick.AddListener(() => {
				audioController.GetComponent<audiocontroller>().playButtonClick();
				Application.Quit();
			});
			dialogController.activateDialog();
		}
		else if (scene == "main_menu")
		{
			txt = "Are you sure you want to exit the app?";
			dialogController.setContext("Exit Game", txt, "Cancel", "Exit");
			button2Script.onClick.AddListener(() => {
				GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
				Application.Quit();
			});
			dialogController.activateDialog();
		}
	}

	public virtual void Main ()
	{
		// Sets scene from the active scene's name, which every branch of exit depends on.
		scene = SceneManager.GetActiveScene().name;
	}
}

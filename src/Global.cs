/*
 * Keeps the previous and current scene names in PlayerPrefs at scene start; Escape loads the
 * stored previous scene except in offline_game.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class Global : MonoBehaviour
{

	private bool back_button_pressed;

	// Use this for initialization
	public virtual void Start()
	{
		// On main_menu the key is reset first, so previous_scene also becomes main_menu.
		if (!PlayerPrefs.HasKey("current_scene") || SceneManager.GetActiveScene().name == "main_menu") { PlayerPrefs.SetString("current_scene", SceneManager.GetActiveScene().name); }

		PlayerPrefs.SetString("previous_scene", PlayerPrefs.GetString("current_scene"));
		PlayerPrefs.SetString("current_scene", SceneManager.GetActiveScene().name);
	}


	public virtual void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			if (!back_button_pressed)
			{
				if (SceneManager.GetActiveScene().name != "offline_game") { back(); }
			}
		}
	}

	public virtual void back()
	{
		// Set only here, so each instance loads at most one scene.
		back_button_pressed = true;
		SceneManager.LoadScene(PlayerPrefs.GetString("previous_scene"));
	}


}

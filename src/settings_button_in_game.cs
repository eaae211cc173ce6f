/*
 * Works like the settings button, but a click on this object's own collider triggers it through
 * OnMouseDown. On the main menu the click loads the settings scene. In other scenes it marks
 * in_game_settings and swaps the game object for the registered settings panel.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

[System.Serializable]
public class settings_button_in_game : MonoBehaviour
{

    public GameObject InGameSettingsMenu;
    public GameObject gameCanvas;
    public GameObject boxes;
    public GameObject new_number_bg;
    public GameObject CenterPreview;
    public GameObject numberGenerator;
    public GameObject suggestioncover;
    public Camera cam;
    public GameObject game_scene;
    public GameObject settings_scene;

    public virtual void  Start()
{
    // Either condition alone hides the button; both checks always run.
    if (!PlayerPrefs.HasKey("user_key"))
        gameObject.SetActive(false);
    
    string activesceneName = SceneManager.GetActiveScene().name;

    if (activesceneName == "settings")
        gameObject.SetActive(false);
}

    public virtual void  OnMouseDown()
{
    GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
    
    if (SceneManager.GetActiveScene().name == "main_menu")
        SceneManager.LoadScene("settings");
    else
        openInGameSettings();
}

    public virtual void  openInGameSettings()
{
    PlayerPrefs.SetString("in_game_settings", "true");
    game_scene = GameObject.Find("game");
    game_scene.SetActive(false);
    ((game_controller)GameObject.Find("Game Camera").GetComponent(typeof(game_controller))).settings_scene.SetActive(true);
}

    /// <summary>
    /// Closing is handed entirely to toggleSuggestions on the game controller of the assigned
    /// camera. Nothing in this class reactivates the game object.
    /// </summary>
    public virtual void  closeInGameSettings()
{
    ((game_controller)cam.GetComponent(typeof(game_controller))).toggleSuggestions();
}

    public virtual void  Main()
{
}
}

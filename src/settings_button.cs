/*
 * Opens settings when called. On the main menu it loads the settings scene. Elsewhere it marks
 * in_game_settings, hides the object named "game" and shows the in-game settings panel that the
 * game controller holds. Start hides the button when no user_key is stored or when the settings
 * scene is already active.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

[System.Serializable]
public class settings_button : MonoBehaviour
{

    public GameObject InGameSettingsMenu;
    public GameObject gameCanvas;
    public GameObject boxes;
    public GameObject new_number_bg;
    public GameObject CenterPreview;
    public GameObject numberGenerator;
    public Camera cam;
    public GameObject game_scene;
    public GameObject settings_scene;

    public virtual void  Start()
{
    if (!PlayerPrefs.HasKey("user_key"))
        gameObject.SetActive(false);
    
    string activesceneName = SceneManager.GetActiveScene().name;

    if (activesceneName == "settings")
        gameObject.SetActive(false);
}

    public virtual void  openSettings()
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
    // The panel is reached through game_controller.settings_scene because GameObject.Find returns
    // only active objects, and the panel deactivates itself after registering there.
    game_scene.SetActive(false);
    ((game_controller)GameObject.Find("Game Camera").GetComponent(typeof(game_controller))).settings_scene.SetActive(true);
}

    public virtual void  closeInGameSettings()
{
    ((game_controller)cam.GetComponent(typeof(game_controller))).toggleSuggestions();
}

    public virtual void  Main()
{
}
}

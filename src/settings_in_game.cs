/*
 * Drives an in-game settings panel made of sprite buttons. Each left click is raycast in 2D at the
 * pointer. The OK button closes the panel through the settings button, and a hit on one of four
 * named buttons flips that setting's PlayerPrefs value. updateMenuButtons then rereads all four
 * values, copies them into the game controller on cam and swaps each button's on/off sprite, so
 * the stored prefs, the controller flags and the sprites agree after every change.
 */
using UnityEngine;
using System;

[System.Serializable]
public class settings_in_game : MonoBehaviour
{

    public GameObject gameCanvas;
    public GameObject boxes;
    public GameObject suggestionstoggle;
    public Sprite sound_on;
    public Sprite sound_off;
    public Sprite suggestions_on;
    public Sprite suggestions_off;
    public Sprite highlighting_on;
    public Sprite highlighting_off;
    public Sprite simplesuggestions_on;
    public Sprite simplesuggestions_off;
    public Camera cam;
    /// <summary>
    /// Copies of the values that updateMenuButtons last read from PlayerPrefs.
    /// </summary>
    public bool suggestions_enabled;
    public bool highlighting_enabled;
    public bool sound_enabled;
    public bool simplesuggestions_enabled;

    public virtual void  Start()
{
    updateMenuButtons();
}

    public virtual void  OnMouseDown()
{
}

    public virtual bool toBool(string boolString)
{
    return boolString.ToLower() == "true";
}

    public virtual void  Update()
{
    if (Input.GetMouseButtonDown(0))
    {
        Vector3 touchposition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // With a zero direction the ray tests only the point itself, so it returns the collider
        // under the pointer.
        RaycastHit2D hit = Physics2D.Raycast(touchposition, Vector2.zero);
        if (hit.collider != null)
        {
            if (hit.collider.name == "ok_button_settings")
            {
                settings_button trigger = null;
                // The object named "settings" is looked up on every OK click, so it must exist and
                // be active while the panel is open.
                trigger = (settings_button)GameObject.Find("settings").GetComponent(typeof(settings_button));
                trigger.closeInGameSettings();
            }
            else if (hit.collider.name == "sound" || hit.collider.name == "suggestions" || hit.collider.name == "highlighting" || hit.collider.name == "simplesuggestions")
            {
                toggleSetting(hit.collider.name);
            }
        }
    }
}

    public virtual void  updateMenuButtons()
{
    
    sound_enabled = toBool(PlayerPrefs.GetString("sound_on"));
    suggestions_enabled = toBool(PlayerPrefs.GetString("suggestions_on"));
    highlighting_enabled = toBool(PlayerPrefs.GetString("highlighting_on"));
    // toBool matches "true" in any case, so a stored "True" counts as on and any other text as
    // off.
    simplesuggestions_enabled = toBool(PlayerPrefs.GetString("simplesuggestions_on"));
    
    //tell game controller what state these toggles are in
    ((game_controller)cam.GetComponent(typeof(game_controller))).sound_enabled = sound_enabled;
    ((game_controller)cam.GetComponent(typeof(game_controller))).suggestions_enabled = suggestions_enabled;
    ((game_controller)cam.GetComponent(typeof(game_controller))).highlighting_enabled = highlighting_enabled;
    
    //tell game controller what state the simple suggestions are in
    ((game_controller)cam.GetComponent(typeof(game_controller))).simplesuggestions_enabled = simplesuggestions_enabled;
    
    //if the sound is enabled
    if (sound_enabled)
        ((SpriteRenderer)GameObject.Find("sound").GetComponent(typeof(SpriteRenderer))).sprite = sound_on;
    else
        ((SpriteRenderer)GameObject.Find("sound").GetComponent(typeof(SpriteRenderer))).sprite = sound_off;
    
    //if the suggestions are on
    if (suggestions_enabled)
    {
        ((SpriteRenderer)GameObject.Find("suggestions").GetComponent(typeof(SpriteRenderer))).sprite = suggestions_on;
        // The simple-suggestions button is visible only while suggestions are on.
        suggestionstoggle.SetActive(true);
    }
    else
    {
        ((SpriteRenderer)GameObject.Find("suggestions").GetComponent(typeof(SpriteRenderer))).sprite = suggestions_off;
        suggestionstoggle.SetActive(false);
    }
    
    //if the highlighting is enabled
    if (highlighting_enabled)
        ((SpriteRenderer)GameObject.Find("highlighting").GetComponent(typeof(SpriteRenderer))).sprite = highlighting_on;
    else
        ((SpriteRenderer)GameObject.Find("highlighting").GetComponent(typeof(SpriteRenderer))).sprite = highlighting_off;
    
    //if simple suggestions and suggestions are both on, display simple suggestions ON
    if (simplesuggestions_enabled && suggestions_enabled)
    {
        ((SpriteRenderer)suggestionstoggle.GetComponent(typeof(SpriteRenderer))).sprite = simplesuggestions_on;
        // With suggestions off neither branch runs, so the simple-suggestions sprite keeps its
        // last value while hidden.
        suggestionstoggle.SetActive(true);
    }
    
    else if (!simplesuggestions_enabled && suggestions_enabled)
        ((SpriteRenderer)suggestionstoggle.GetComponent(typeof(SpriteRenderer))).sprite = simplesuggestions_off;
}

    public virtual void  toggleSetting(string setting)
{
    GameObject.Find("ButtonClick").GetComponent<AudioSource>().Play();
    
    string settingState = null;
    // The clicked object's name is replaced by the name of its current sprite, so the sprite
    // assets must be named <key>_on and <key>_off.
    setting = ((SpriteRenderer)GameObject.Find(setting).GetComponent(typeof(SpriteRenderer))).sprite.name;
    if (setting.Contains("_on"))
    {
        setting = setting.Replace("_on", String.Empty);
        settingState = "false";
    }
    else
    {
        setting = setting.Replace("_off", String.Empty);
        settingState = "true";
    }
    
    // Example: the sprite "sound_off" gives the setting "sound" and the state "true", which writes
    // sound_on = "true". The sprite "sound_on" writes "false".
    PlayerPrefs.SetString(setting + "_on", settingState);
    // Rereading the prefs redraws the sprites, and the next click's sprite-name lookup depends on
    // that redraw.
    updateMenuButtons();
}

    public virtual void  Main()
{
}
}

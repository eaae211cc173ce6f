/*
 * Mirrors four on/off preferences, which PlayerPrefs stores as strings, onto UI Toggles and writes
 * them back. Start reads the stored strings into the toggles. saveSettings writes the toggles back
 * and applies their effects: while suggestions are off, the simple-suggestions toggle is greyed
 * out and a cover object is shown, and the global audio volume follows the sound toggle. Pressing
 * Escape in update returns from a few menu scenes to the main menu.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class settings : MonoBehaviour
{

    public GameObject suggestions;
    public GameObject highlighting;
    public GameObject sound;
    public GameObject simplesuggestions;
    public GameObject suggestioncover;
    public Text loggedInAs;
    /// <summary>
    /// Set only while Start assigns the toggles, and again by Main; saveSettings plays no click
    /// sound while it is true.
    /// </summary>
    public bool first_open;

    public virtual void  update()
{
    if (Input.GetKey(KeyCode.Escape))
    {
        string activesceneName = SceneManager.GetActiveScene().name;
        // GetKey stays true on every frame the key is held, so each call during a hold plays the
        // click and requests the load again.
        if (activesceneName == "settings" || activesceneName == "login" || activesceneName == "create_account")
        {
            GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
            SceneManager.LoadScene("main_menu");
        }
    }
}

    public virtual void  Start()
{
    first_open = true;
    
    // Values are written with bool.ToString(), as "True" or "False". toBool lowercases them, so
    // "True" turns a toggle on and any other text turns it off.
    highlighting.GetComponent<Toggle>().isOn = (toBool(PlayerPrefs.GetString("highlighting_on")));
    suggestions.GetComponent<Toggle>().isOn = (toBool(PlayerPrefs.GetString("suggestions_on")));
    sound.GetComponent<Toggle>().isOn = (toBool(PlayerPrefs.GetString("sound")));
    simplesuggestions.GetComponent<Toggle>().isOn = (toBool(PlayerPrefs.GetString("simplesuggestions_on")));
    
    //gray our the simple suggestion toggle button if the suggestions are off
    if (suggestions.GetComponent<Toggle>().isOn == false)
        simplesuggestions.GetComponent<Toggle>().interactable = false;
    else
        simplesuggestions.GetComponent<Toggle>().interactable = true;
    
    if (GameObject.Find("suggestions").GetComponent<Toggle>().isOn)
        suggestioncover.SetActive(false);
    else
        suggestioncover.SetActive(true);
    
    first_open = false;
    
    // Only the key's presence matters here, not its stored value.
    if (PlayerPrefs.HasKey("play_for_fun"))
        setPlayForFun();
}

    public virtual void  setPlayForFun()
{
    GameObject[] jackpot_items = null;
    jackpot_items = GameObject.FindGameObjectsWithTag("play_for_jackpot");
    for (int i = 0; i < jackpot_items.Length; i++)
    {
        Destroy(jackpot_items[i]);
    }
}

    public virtual void  saveSettings()
{
    if (!first_open)
        GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
    
    // Simple suggestions are saved only while suggestions are on, so turning suggestions off keeps
    // the last stored simple-suggestions value.
    PlayerPrefs.SetString("suggestions_on", suggestions.GetComponent<Toggle>().isOn.ToString());
    PlayerPrefs.SetString("highlighting_on", GameObject.Find("highlighting").GetComponent<Toggle>().isOn.ToString());
    PlayerPrefs.SetString("sound", sound.GetComponent<Toggle>().isOn.ToString());
    
    if (GameObject.Find("suggestions").GetComponent<Toggle>().isOn)
        suggestioncover.SetActive(false);
    else
        suggestioncover.SetActive(true);

    //gray out simple suggestions if suggestions are off
    if (suggestions.GetComponent<Toggle>().isOn == false)
        simplesuggestions.GetComponent<Toggle>().interactable = false;
    else
    {
        PlayerPrefs.SetString("simplesuggestions_on", GameObject.Find("simple_suggestions").GetComponent<Toggle>().isOn.ToString());
        simplesuggestions.GetComponent<Toggle>().interactable = true;
    }

    // Example: a sound toggle that is off stores "False", which sets the volume to 0. Any other
    // stored text gives full volume.
    if (PlayerPrefs.GetString("sound") != "False")
        AudioListener.volume = 1.0f;
    else
        AudioListener.volume = 0;
}

    public virtual bool toBool(string val)
{
    // The comparison ignores case: "True", "TRUE" and "true" all give true.
    return val.ToLower() == "true";
}

    public virtual void  Main()
{
    highlighting = GameObject.Find("highlighting");
    simplesuggestions = GameObject.Find("simple_suggestions");

    first_open = true;
}
}

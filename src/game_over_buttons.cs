/*
 * Drives the game-over screen's buttons through PlayerPrefs keys shared with other scenes. On
 * start, the object named "play_again" checks for a new high score or a due bonus share offer and,
 * after two seconds, removes ad banners, wakes the matching share panel and hides its own canvas.
 * SetRestart, which plays the button click sound, ignores clicks while such a panel is pending,
 * and otherwise shows an ad, a promo, the main menu or sets restart. Update turns restart, or a
 * "trigger_restart" key, into a server request for a new game whose reply is saved before the game
 * scene loads.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang.Runtime;

public class game_over_buttons : MonoBehaviour
{
    public bool restart;
    public GameObject AdC;
    public GameObject bonus_share;
    public AdController adcomp;
    public Canvas cvs;
    public bool show_individual_bonus;
    public bool show_global_bonus;
    public bool show_all_bonus;
    /// <summary>
    /// Checked every frame; clearing the key and the flag right after starting the request keeps it
    /// from starting again on the next frame.
    /// </summary>
    public virtual void Update() { if (restart || PlayerPrefs.HasKey("trigger_restart")) {
            StartCoroutine(GameRequest());
            PlayerPrefs.DeleteKey("trigger_restart");
            restart = false;
        }
    }
    /// <summary>
    /// Only the object named "play_again" runs the check, so the panels are woken once per screen
    /// even though each button carries this script.
    /// </summary>
    public virtual void Start() { adcomp = AdC.GetComponent<AdController>();
        if (gameObject.name == "play_again") {
            StartCoroutine(bonusHighScoreCheck());
        }
    }
    public virtual IEnumerator bonusHighScoreCheck() {
        // Clears the previous offer's keys, so SetRestart's "show_bonus" check and the bonus panel
        // see only what this screen sets.
        PlayerPrefs.DeleteKey("show_bonus");
        PlayerPrefs.DeleteKey("contact_share");
        PlayerPrefs.DeleteKey("bonus_title");
        PlayerPrefs.DeleteKey("bonus_message");
        PlayerPrefs.DeleteKey("bonus_multiple");
        PlayerPrefs.DeleteKey("bonus_type");
        // A new high score wins over any bonus offer; its key is read here but not removed.
        if (PlayerPrefs.HasKey("new_high_score")) {
            adcomp.DestroyBanners();
            yield return new WaitForSeconds(2);
            GameObject.Find("share_high_score").SendMessage("awakeChildren");
            cvs.enabled = false;
        } else if (!PlayerPrefs.HasKey("bonus_enabled") && PlayerPrefs.HasKey("bonus_jackpot_settings")) {
            json bonus_info = null;
            bonus_info = json.fromString(PlayerPrefs.GetString("bonus_jackpot_settings"));
            Debug.LogWarning((("Individual Bonus Share is in Game Over Btns " + bonus_info.getString("individual_bonus_share_enabled"))));
            if (bonus_info.getString("individual_bonus_share_enabled") == "1") {
                // With no earlier offer recorded, the else branch shows the first individual offer
                // at once.
                if (PlayerPrefs.HasKey("last_bonus_offer_game")) {
                Debug.LogWarning("In Bonus Offer Game");
                int last_bonus_offer_game = default(int);
                if (PlayerPrefs.HasKey("last_bonus_offer_game")) {
                last_bonus_offer_game = PlayerPrefs.GetInt("last_bonus_offer_game");
                } else {
                last_bonus_offer_game = 0;
                }
                Debug.LogWarning(PlayerPrefs.GetString("bonus_jackpot_settings"));
                // Games played since the last offer; for example a global count of 12 and a last
                // offer at 9 give 3, which meets a spacing of "3" and records 12 as the new last
                // offer. A spacing value that is not a whole number throws and ends the coroutine.
                int spacing_difference = ((PlayerPrefs.GetInt("global_game_count")) - last_bonus_offer_game);
                Debug.LogWarning(((("Spacing Difference for Individual Bonus " + spacing_difference) + " Individual Bonus Share Game Spacing ") + Convert.ToInt32(bonus_info.getString("individual_bonus_share_game_spacing"))));
                if (spacing_difference >= Convert.ToInt32(bonus_info.getString("individual_bonus_share_game_spacing"))) {
                Debug.LogWarning("Spacing Criteria Met for Individual Bonus");
                PlayerPrefs.SetInt("last_bonus_offer_game",PlayerPrefs.GetInt("global_game_count"));
                show_individual_bonus = true;
                PlayerPrefs.SetString("bonus_type","individual");
                }
                } else {
                    Debug.LogWarning("Displaying First Individual Bonus");
                    PlayerPrefs.SetInt("last_bonus_offer_game",PlayerPrefs.GetInt("global_game_count"));
                    show_individual_bonus = true;
                    PlayerPrefs.SetString("bonus_type","individual");
                }
            }
            // Only the individual flag is set in this class.
            if (show_individual_bonus || show_global_bonus || show_all_bonus) {
                Debug.LogWarning(("Bonus Type: " + PlayerPrefs.GetString("bonus_type")));
                Debug.LogWarning(bonus_info.getString((PlayerPrefs.GetString("bonus_type") + "_bonus_share_title")));
                Debug.LogWarning(bonus_info.getString((PlayerPrefs.GetString("bonus_type") + "_bonus_share_message")));
                Debug.LogWarning((PlayerPrefs.GetString("bonus_type") + "_bonus_share_multiple"));
                Debug.LogWarning(bonus_info.getString((PlayerPrefs.GetString("bonus_type") + "_bonus_share_multiple")));
                // Setting "show_bonus" also makes SetRestart ignore clicks until the key is
                // removed.
                PlayerPrefs.SetString("show_bonus","true");
                // Settings keys are built from the bonus type, so "individual" reads
                // "individual_bonus_share_title", "_message" and "_multiple".
                PlayerPrefs.SetString("bonus_title",bonus_info.getString((PlayerPrefs.GetString("bonus_type") + "_bonus_share_title")));
                PlayerPrefs.SetString("bonus_message",bonus_info.getString((PlayerPrefs.GetString("bonus_type") + "_bonus_share_message")));
                PlayerPrefs.SetString("bonus_multiple",bonus_info.getString((PlayerPrefs.GetString("bonus_type") + "_bonus_share_multiple")));
                yield return new WaitForSeconds(2);
                adcomp.DestroyBanners();
                bonus_share.SendMessage("awakeChildren");
                cvs.enabled = false;
            }
        }
    }
    /// <summary>
    /// While either panel key exists, a click only logs which one blocked it.
    /// </summary>
    public virtual void SetRestart() { if (PlayerPrefs.HasKey("new_high_score") || PlayerPrefs.HasKey("show_bonus")) {
            if (PlayerPrefs.HasKey("new_high_score")) {
                Debug.Log("Returning Because NHS");
            }
            if (PlayerPrefs.HasKey("show_bonus")) {
                Debug.Log("Returning Because SB");
            }
        } else {
            GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
            if (gameObject.transform.name == "play_again") {
                int game = PlayerPrefs.GetInt("game");
                // Games 3 and 6 show an ad instead of restarting; if the ad is not loaded the
                // game restarts at once.
                if (game == 3) {
                    if (adcomp.interstitial.IsLoaded()) {
                        adcomp.interstitial.Show();
                    }
                    else restart = true;
                }
                else if (game == 6) {
                    if (adcomp.rewardBasedVideo.IsLoaded()) {
                        adcomp.rewardBasedVideo.Show();
                    }
                    else restart = true;
                }
                else {
                    // Games 2 and 4 in "play_for_fun" mode broadcast a full-version promo to the
                    // camera instead of restarting.
                    if ((game == 2 || game == 4) && PlayerPrefs.HasKey("play_for_fun")) {
                        Debug.Log("Full Version Promo");
                        GameObject.Find("Game Camera").BroadcastMessage("fullVersionPromo");
                    } else {
                        restart = true;
                    }
                }
            } else {
                // The share button does nothing beyond the click sound; any other button returns
                // to the main menu.
                if (gameObject.transform.name == "share") {
                    return;
                }
                SceneManager.LoadScene("main_menu");
            }
        }
    }
    public virtual void OnMouseDown() {
    }
    /// <summary>
    /// Posts a "new" action with the user key; the stored server address is joined directly to the
    /// path, so it needs its trailing slash.
    /// </summary>
    public virtual IEnumerator GameRequest() { string base_url = PlayerPrefs.GetString("server");
        WWWForm form = new WWWForm();
        form.AddField("action", "new");
        form.AddField("user_key", PlayerPrefs.GetString("user_key"));
        string newgame_url = (base_url + "actions/game.php");
        WWW download = new WWW(newgame_url, form);
        yield return download;
        // On a network error, waits three seconds and then opens game selection.
        if (!string.IsNullOrEmpty(download.error)) {
            print((("Error downloading: " + download.error)));
            yield return new WaitForSeconds(3);
            SceneManager.LoadScene("game_selection");
        } else {
            // A reply of "x" wipes every PlayerPrefs key and returns to the main menu.
            if (download.text == "x") {
                PlayerPrefs.DeleteAll();
                StartCoroutine(backtoMain());
            } else {
                try {
                    string[] gameData = null;
                    char[] sep = new char[] { ':' };
                    // The reply is colon-separated; its first field is kept as the game id and the
                    // whole reply as the game data for the game scene.
                    gameData = download.text.Split(sep);
                    PlayerPrefs.SetString("game_id", gameData[0]);
                    PlayerPrefs.SetString("game_type", "online");
                    PlayerPrefs.SetString("game_data", download.text);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene("offline_game");
                }
                catch (Exception) {
                    StartCoroutine(backtoMain());
                }
            }
        }
    }
    /// <summary>
    /// Lets other code request a restart, which the next Update turns into a new-game request.
    /// </summary>
    public virtual void updateRestart() {
        restart = true;
    }
    /// <summary>
    /// The three-second pause runs before the main menu loads.
    /// </summary>
    public virtual IEnumerator backtoMain() { yield return new WaitForSeconds(3);
        SceneManager.LoadScene("main_menu");
    }
    public virtual void Main() {
    }
}

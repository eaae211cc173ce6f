/*
 * Shows the last game's score on the game-over screen and, when it beats the stored best, saves it
 * as the new high score along with the current date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang.Runtime;

public class game_over : MonoBehaviour
{
    public Text topLabel;
    public Text score;
    public int highscore;
    public virtual void Start() {
        // A missing key reads as 0, so this block runs on a first play too, and any positive score
        // then becomes the high score.
        if (PlayerPrefs.HasKey("high_score") == true || (PlayerPrefs.GetInt("high_score") == 0)) { highscore = PlayerPrefs.GetInt("high_score");
            if (PlayerPrefs.GetInt("score") > highscore) { topLabel.text = "NEW HIGH SCORE!";
                PlayerPrefs.SetInt("high_score",PlayerPrefs.GetInt("score")); 
                string timestamp = System.DateTime.Now.ToString();
                string[] words = null;
                words = timestamp.Split(' ');
                // Keeps only the date part before the first space of the local time string, with
                // slashes turned into dots.
                timestamp = words[0].Replace("/", ".");
                PlayerPrefs.SetString("high_score_date", timestamp);
            }
        }
        score.text = PlayerPrefs.GetInt("score").ToString();
    }
    public virtual void Main() {
    }
}

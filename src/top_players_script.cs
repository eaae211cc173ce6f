/*
 * Switches between two top-players displays. HasHighScore shows top_players_in and hides both this
 * object and its image, while noHighScore only hides top_players_in.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class top_players_script : MonoBehaviour
{

    public Sprite with_top_score;
    public Sprite no_top_score;
    public GameObject top_players_in;
    public Image image;

    public virtual void  Start()
{
}

    public virtual void  HasHighScore()
{
    top_players_in.SetActive(true);
    gameObject.SetActive(false);
    image.enabled = false;
}

    public virtual void  noHighScore()
{
    top_players_in.SetActive(false);
}

    public virtual void  Main()
{
}
}

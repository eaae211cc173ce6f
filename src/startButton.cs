/*
 * A click on this object's collider plays the button click and loads the game_selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

[System.Serializable]
public class startButton : MonoBehaviour
{

    public virtual void  OnMouseDown()
{
    GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
    SceneManager.LoadScene("game_selection");
}

    public virtual void  Main()
{
}
}

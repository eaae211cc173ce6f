/*
 * In scenes that contain a "Game Camera" object, registers this object as the game controller's
 * settings panel and then hides it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class settings_container : MonoBehaviour
{

    public virtual void  Start()
{
    if (GameObject.Find("Game Camera") != null)
    {
        ((game_controller)GameObject.Find("Game Camera").GetComponent(typeof(game_controller))).settings_scene = gameObject;
        gameObject.SetActive(false);
    }
}

    public virtual void  Main()
{
}
}

using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class boxContainerScript : MonoBehaviour
{
    public boxContainerScript() {
    }
    // Use this for initialization
    public virtual void Start() {
    }
    // Update is called once per frame
    public virtual void Update() {
    }

    // used to prevent multiple box selection
    public virtual IEnumerator deSelectAll() {
        ((game_controller) GameObject.Find("Game Camera").GetComponent(typeof(game_controller))).deselecting_all = true;
        // Every child tile receives deSelect, and deselecting_all stays true for half a second so
        // that clears in that window do not set deselecting.
        BroadcastMessage("deSelect");
        yield return new WaitForSeconds(0.5f);
        ((game_controller) GameObject.Find("Game Camera").GetComponent(typeof(game_controller))).deselecting_all = false;
    }

    public virtual void Main() {
    }
}

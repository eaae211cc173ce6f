using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

[Serializable]
public class gameover_score : MonoBehaviour
{
	public gameover_score()
	{
	}

	public virtual void Start()
	{
		// Reads the score from the controller on "Game Camera" once at Start, so later score
		// changes are not reflected.
		GameObject gameObject = GameObject.Find("Game Camera");
		game_controller component = (game_controller)(gameObject.GetComponent(typeof(game_controller)));
		Text component2 = (Text)(this.gameObject.GetComponent(typeof(Text)));
		component2.text = component.score.ToString();
	}

	public virtual void Main()
	{
	}
}

/*
 * Writes the score of the game_controller on the object named Game Camera into this object's Text
 * when it starts.
 */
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
		// The score is read only once, so later changes to it are not shown here.
		GameObject gameCamera = GameObject.Find("Game Camera");
		game_controller controller = (game_controller)(gameCamera.GetComponent(typeof(game_controller)));
		Text label = (Text)(this.gameObject.GetComponent(typeof(Text)));
		label.text = controller.score.ToString();
	}

	public virtual void Main()
	{
	}
}

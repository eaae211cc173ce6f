/*
 * Triggers game over whenever something collides with this object, by calling failureMechanism on
 * the game_controller of the Game Camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

[Serializable]
public class gameoverblock : MonoBehaviour
{
	public gameoverblock()
	{
	}

	/// <summary>
	/// Unity runs a collision handler that returns IEnumerator as a coroutine. The four second wait
	/// comes after the call, so it delays nothing.
	/// </summary>
	public virtual System.Collections.IEnumerator OnCollisionEnter(Collision coll)
	{
		game_controller controller = (game_controller)(GameObject.Find("Game Camera").GetComponent(typeof(game_controller)));
		controller.failureMechanism();
		yield return new WaitForSeconds(4f);
	}

	public virtual void Main()
	{
	}
}

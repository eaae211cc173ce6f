/*
 * Makes the game_controller on the assigned camera refresh each time this object is enabled,
 * including the first time.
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
public class game_scene : MonoBehaviour
{
	public Camera cam;

	public game_scene()
	{
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// cam must already be set in the Inspector, because OnEnable runs before Start.
	/// </summary>
	public virtual void OnEnable()
	{
		game_controller controller = (game_controller)(cam.GetComponent(typeof(game_controller)));
		controller.refresh();
	}

	public virtual void Main()
	{
	}
}

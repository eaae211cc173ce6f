/*
 * Passes clicks on its object to the game_controller on the camera held in cam, along with the
 * direction string, so that component can change the big view.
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
public class arrow_script : MonoBehaviour
{
	public Camera cam;

	public string direction;

	public arrow_script()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		game_controller controller = (game_controller)(cam.GetComponent(typeof(game_controller)));
		controller.ChangeBigView(direction);
	}

	public virtual void Main()
	{
		// Main fills cam by looking up the object named Main Camera. OnMouseDown needs cam set,
		// either by this lookup or in the Inspector.
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
	}
}

/*
 * Controls the child named value on a big view box, hiding it unless the game_controller on the
 * main camera has suggestions enabled.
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
public class big_view_box : MonoBehaviour
{
	public Camera cam;

	public big_view_box()
	{
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Shows the value child again. Find returns null if no child has that name, and the access
	/// that follows then fails.
	/// </summary>
	public virtual void setValueActive()
	{
		transform.Find("value").gameObject.SetActive(true);
	}

	public virtual void Main()
	{
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		game_controller controller = (game_controller)(cam.GetComponent(typeof(game_controller)));
		if (!controller.suggestions_enabled)
		{
			transform.Find("value").gameObject.SetActive(false);
		}
	}
}

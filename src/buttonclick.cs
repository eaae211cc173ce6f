/*
 * Plays the shared button click through the audiocontroller on the object named AudioController
 * when clickPlay is called.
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
public class buttonclick : MonoBehaviour
{
	public AudioSource sound;

	public buttonclick()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// The controller is looked up on every call, so an object named AudioController must exist in
	/// the current scene.
	/// </summary>
	public virtual void clickPlay()
	{
		audiocontroller audio = GameObject.Find("AudioController").GetComponent<audiocontroller>();
		audio.playButtonClick();
	}

	public virtual void Main()
	{
	}
}

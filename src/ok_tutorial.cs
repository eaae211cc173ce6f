/*
 * Plays the shared button click sound through the audiocontroller on the object named
 * AudioController when finishTutorial is called, and does nothing else.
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
public class ok_tutorial : MonoBehaviour
{
	public ok_tutorial()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void finishTutorial()
	{
		audiocontroller audio = GameObject.Find("AudioController").GetComponent<audiocontroller>();
		audio.playButtonClick();
	}

	public virtual void Main()
	{
	}
}

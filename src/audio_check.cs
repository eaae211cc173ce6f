/*
 * Applies the stored sound preference to the global listener volume when the scene starts.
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
public class audio_check : MonoBehaviour
{
	public audio_check()
	{
	}

	public virtual void Start()
	{
		string sound = PlayerPrefs.GetString("sound");
		// Only the exact stored string False mutes. A missing key or any other value leaves sound
		// at full volume.
		if (sound != "False")
		{
			AudioListener.volume = 1f;
		}
		else
		{
			AudioListener.volume = 0f;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}

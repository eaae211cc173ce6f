/*
 * Removes its own object at start when the play_for_fun key is present, so it stays only in
 * jackpot play.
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
public class jackpot_version : MonoBehaviour
{
	public jackpot_version()
	{
	}

	public virtual void Start()
	{
		if (PlayerPrefs.HasKey("play_for_fun"))
		{
			Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}

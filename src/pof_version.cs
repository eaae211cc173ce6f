/*
 * Removes its own object at start unless the play_for_fun key is present, the reverse of the check
 * in jackpot_version.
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
public class pof_version : MonoBehaviour
{
	public pof_version()
	{
	}

	public virtual void Start()
	{
		if (!PlayerPrefs.HasKey("play_for_fun"))
		{
			Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}

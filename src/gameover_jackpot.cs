/*
 * On the game over screen, shows the stored jackpot text, or removes the object named
 * gameover_jackpot when the stored value is Playing for Fun.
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
public class gameover_jackpot : MonoBehaviour
{
	public gameover_jackpot()
	{
	}

	public virtual void Start()
	{
		string jackpot = PlayerPrefs.GetString("jackpot");
		// The comparison is exact, so any other stored value is copied into the Text on this
		// object.
		if (jackpot == "Playing for Fun")
		{
			Destroy(GameObject.Find("gameover_jackpot"));
		}
		else
		{
			Text label = (Text)(gameObject.GetComponent(typeof(Text)));
			label.text = PlayerPrefs.GetString("jackpot");
		}
	}

	public virtual void Main()
	{
	}
}

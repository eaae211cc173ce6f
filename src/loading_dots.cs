/*
 * Cycles the dot text of a loading indicator every 0.4 seconds, writing the same text to two Text
 * fields.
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
public class loading_dots : MonoBehaviour
{
	public int round;

	public Text starting;

	public Text starting_outline;

	public loading_dots()
	{
	}

	public virtual void Start()
	{
		InvokeRepeating("gettingLatest", 0f, 0.4f);
	}

	/// <summary>
	/// round runs 0, 1, 2, 3, and 4 is reset to 0, so the text goes no dots, one, two, three and
	/// then repeats.
	/// </summary>
	public virtual void gettingLatest()
	{
		string text = string.Empty;
		if (round == 4)
		{
			round = 0;
			text = string.Empty;
		}
		if (round == 3)
		{
			text = "...";
		}
		if (round == 1)
		{
			text = ".";
		}
		if (round == 2)
		{
			text = "..";
		}
		starting.text = text;
		starting_outline.text = text;
		round++;
	}

	public virtual void Main()
	{
	}
}

/*
 * Loads the scene named main_menu when its object is clicked. The scene must be in the build
 * settings for LoadScene to find it.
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
public class back_to_main_menu : MonoBehaviour
{
	public back_to_main_menu()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnMouseDown()
	{
		SceneManager.LoadScene("main_menu");
	}

	public virtual void Main()
	{
	}
}

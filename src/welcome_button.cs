using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// The welcome box's button: menu reads "welcomed" to skip the box and to go on to the location
/// check and the menu's fade-in.
/// </summary>
[Serializable]
public class welcome_button : MonoBehaviour
{
	public welcome_button()
	{
	}

	public virtual void OnMouseDown()
	{
		GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
		PlayerPrefs.SetString("welcomed", "true");
		// The parent is menu.welcome_box.
		Destroy(transform.parent.gameObject);
	}

	public virtual void Main()
	{
	}
}

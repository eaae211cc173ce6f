/*
 * Destroys its object at start unless the menu component on the object named Main Camera has
 * play_for_fun set. It reads that component's flag, not the stored preference.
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
public class pof_version_menu : MonoBehaviour
{
	public pof_version_menu()
	{
	}

	public virtual void Start()
	{
		GameObject mainCamera = GameObject.Find("Main Camera");
		menu menuScript = (menu)(mainCamera.GetComponent(typeof(menu)));
		if (!menuScript.play_for_fun)
		{
			Destroy(this.gameObject);
		}
	}

	public virtual void Main()
	{
	}
}

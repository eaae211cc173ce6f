using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

[Serializable]
public class help_dialog_controller : MonoBehaviour
{
	public help_dialog_controller()
	{
	}

	/// <summary>
	/// Shows the help dialog's canvas; its close button hides the object again.
	/// </summary>
	public virtual void activateDialog()
	{
		GetComponent<Canvas>().enabled = true;
	}

	public virtual void Main()
	{
	}
}

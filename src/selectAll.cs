using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// The select-all button of the contact list. toggling is true while it changes the rows, so
/// their own toggle handler stays quiet.
/// </summary>
[Serializable]
public class selectAll : MonoBehaviour
{
	public bool toggling;

	public selectAll()
	{
	}

	/// <summary>
	/// Selects every contact row, or deselects them all when all are selected already.
	/// </summary>
	public virtual void OnMouseDown()
	{
		toggling = true;
		GameObject[] unselected = GameObject.FindGameObjectsWithTag("contact");
		GameObject[] selected = GameObject.FindGameObjectsWithTag("contact-selected");
		string action = unselected.Length == 0 ? "deselect" : "select";
		foreach (GameObject row in unselected)
			((contact_row_script)row.GetComponent(typeof(contact_row_script))).changeTag(action);
		foreach (GameObject row in selected)
			((contact_row_script)row.GetComponent(typeof(contact_row_script))).changeTag(action);
		toggling = false;
	}

	public virtual void Main()
	{
	}
}

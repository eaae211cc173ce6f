/*
 * Controls one instance of a dialog prefab. Callers instantiate it, fill the title, message and
 * two button labels with setContext, attach their own click handlers, and then call
 * activateDialog. activateDialog destroys any other active dialog tagged dialog and shows this
 * one's Canvas. Start wires button_1 to play the click sound and close the dialog after a
 * one-second delay, so button_1 dismisses the dialog in addition to whatever callers attach.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class dialog_controller : MonoBehaviour
{
	public GameObject content;
	public GameObject title;
	public GameObject button_1;
	public GameObject button_2;
	public GameObject container;
	public bool active;
	public AudioClip clickSound;

	public virtual void Start ()
	{
		container = (gameObject.transform.Find("container")).gameObject;
		content = (container.transform.Find("content")).gameObject;
		title = (container.transform.Find("title")).gameObject;
		button_1 = (container.transform.Find("button_1")).gameObject;
		button_2 = (container.transform.Find("button_2")).gameObject;
		Button b1 = ((Button)button_1.GetComponent(typeof(Button)));
		b1.onClick.AddListener(() => {
			GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
			StartCoroutine(closeDialog());
		});
	}

	public virtual void closeAllDialogs ()
	{
		// Only dialogs whose active flag is set are destroyed. Tagged objects that lack this
		// component are skipped.
		foreach (GameObject dia in GameObject.FindGameObjectsWithTag("dialog"))
		{
			if ((((dialog_controller)dia.GetComponent(typeof(dialog_controller))) == null))
			{
				continue;
			}
			if ((((dialog_controller)dia.GetComponent(typeof(dialog_controller))).active))
			{
				Destroy(dia);
			}
		}
	}

	public virtual void disableButton (object bnum)
	{
		// bnum is appended to the child name, so 2 targets button_2. The button stays visible but
		// cannot be clicked.
		GameObject buttonGO = (container.transform.Find(("button_" + bnum))).gameObject;
		Button buttonScript = ((Button)buttonGO.GetComponent(typeof(Button)));
		buttonScript.interactable = false;
	}

	public virtual void singleButton ()
	{
		float x = (button_1.transform.localPosition.x + 114.0714f);
		Vector3 pos = button_1.transform.localPosition;
		pos.x = x;
		button_1.transform.localPosition = pos;
		button_2.SetActive(false);
	}

	public virtual void setContext (object dTitle, object dContent, string dButton1Text, string dButton2Text)
	{
		// Children are looked up again here because callers use this method right after
		// Instantiate, before Start has filled the fields. Title and content must be strings or
		// the casts throw. Labels are shown in upper case on both the text and outline children.
		container = (gameObject.transform.Find("container")).gameObject;
		title = (container.transform.Find("title")).gameObject;
		content = (container.transform.Find("content")).gameObject;
		button_1 = (container.transform.Find("button_1")).gameObject;
		button_2 = (container.transform.Find("button_2")).gameObject;
		((Text)title.GetComponent(typeof(Text))).text = (string)(dTitle);
		((Text)content.GetComponent(typeof(Text))).text = (string)(dContent);
		((Text)(button_1.transform.Find("text")).GetComponent(typeof(Text))).text = dButton1Text.ToUpper();
		((Text)(button_1.transform.Find("outline")).GetComponent(typeof(Text))).text = dButton1Text.ToUpper();
		((Text)(button_2.transform.Find("text")).GetComponent(typeof(Text))).text = dButton2Text.ToUpper();
		((Text)(button_2.transform.Find("outline")).GetComponent(typeof(Text))).text = dButton2Text.ToUpper();
	}

	public virtual void b2Action (object action)
	{
		Button buttonScript = ((Button)button_2.GetComponent(typeof(Button)));
		buttonScript.onClick.AddListener(() => {});
	}

	public virtual void b1Action (object action)
	{
		Button buttonScript = ((Button)button_1.GetComponent(typeof(Button)));
		buttonScript.onClick.AddListener(() => {});
	}

	public virtual IEnumerator closeDialog ()
	{
		(((Canvas)GetComponent(typeof(Canvas)))).enabled = false;
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
		yield break;
	}

	public virtual void activateDialog ()
	{
		// Other dialogs are closed before active is set, so this dialog does not destroy itself.
		closeAllDialogs();
		Canvas dialogCanvas = ((Canvas)GetComponent(typeof(Canvas)));
		dialogCanvas.enabled = true;
		active = true;
	}

	public virtual void Main ()
	{
	}
}

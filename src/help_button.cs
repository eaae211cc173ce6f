/*
 * Opens the help dialog on click. Pressing plays the click sound and greys the sprite. Releasing
 * restores white, activates GameHelp and calls activateDialog on its help_dialog_controller.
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
public class help_button : MonoBehaviour
{
	public SpriteRenderer sr;

	public GameObject GameHelp;

	public help_button()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnMouseDown()
	{
		GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
		// The grey tint of 125 out of 255 per channel marks the pressed state until OnMouseUp sets
		// it back to full white.
		sr.color = new Color32(125, 125, 125, byte.MaxValue);
	}

	public virtual void OnMouseUp()
	{
		sr.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		showGameHelp();
	}

	public virtual void showGameHelp()
	{
		GameHelp.SetActive(true);
		help_dialog_controller helpDialog = (help_dialog_controller)(GameHelp.GetComponent(typeof(help_dialog_controller)));
		helpDialog.activateDialog();
	}

	public virtual void Main()
	{
		// Main fills sr from this object's SpriteRenderer. Both mouse handlers need sr set.
		sr = (SpriteRenderer)(gameObject.GetComponent(typeof(SpriteRenderer)));
	}
}

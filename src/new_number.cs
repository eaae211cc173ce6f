using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// The draw button. A release draws the next number when game_controller allows it; the
/// tutorial steps it starts decide for themselves whether they act.
/// </summary>
[Serializable]
public class new_number : MonoBehaviour
{
	public bool isPressed;

	public new_number()
	{
	}

	public virtual void OnMouseDown()
	{
		isPressed = true;
		GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
		game_controller gc = GameObject.Find("Game Camera").GetComponent<game_controller>();
		gc.scorecontainer.GetComponent<score_controller>().press();
		// A press while a drawn number still waits to be placed.
		if (!gc.canGenerate && gc.currentNumber != 0 && !gc.gameIsOver)
		{
			gc.StartCoroutine(gc.tutorialStepFour());
		}
	}

	public virtual void OnMouseUp()
	{
		isPressed = false;
		game_controller gc = GameObject.Find("Game Camera").GetComponent<game_controller>();
		gc.scorecontainer.GetComponent<score_controller>().unpress();
		if (gc.canGenerate)
		{
			gc.StartCoroutine(gc.generateRandom());
			gc.StartCoroutine(gc.tutorialStepThree());
			gc.StartCoroutine(gc.tutorialStepSix());
		}
	}

	/// <summary>
	/// Greys the button while no draw is possible.
	/// </summary>
	public virtual void disable()
	{
		GetComponent<SpriteRenderer>().color = new Color32(125, 125, 125, byte.MaxValue);
	}

	/// <summary>
	/// Started when a number is placed: the button shows ready and the next draw is allowed. It
	/// acts at once, before the placing tile goes on (a 33rd tile's gameWin turns it off again).
	/// </summary>
	public virtual IEnumerator enableSpin()
	{
		GetComponent<SpriteRenderer>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		GameObject.Find("Game Camera").GetComponent<game_controller>().canGenerate = true;
		yield break;
	}

	public virtual void Main()
	{
	}
}

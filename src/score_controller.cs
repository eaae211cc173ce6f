/*
 * Drives a score label and its outline copy together. updateScore writes the same string to both.
 * press moves both 5 units down from the positions recorded in Start, and unpress puts them back.
 * GameOverSleep destroys the children named outline and score.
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
public class score_controller : MonoBehaviour
{
	public GameObject score;

	public GameObject outline;

	public Camera cam;

	public Vector3 scoreStartPos;

	public Vector3 outlineStartPos;

	public score_controller()
	{
	}

	/// <summary>
	/// Start must run before press or unpress, because they offset from these recorded positions
	/// rather than the current ones, so repeated presses never add up.
	/// </summary>
	public virtual void Start()
	{
		scoreStartPos = ((RectTransform)(score.GetComponent(typeof(RectTransform)))).localPosition;
		outlineStartPos = ((RectTransform)(outline.GetComponent(typeof(RectTransform)))).localPosition;
	}

	public virtual void updateScore(string s)
	{
		Text scoreText = (Text)(score.GetComponent(typeof(Text)));
		scoreText.text = s;
		Text outlineText = (Text)(outline.GetComponent(typeof(Text)));
		outlineText.text = s;
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so both children still exist for the rest of
	/// this one.
	/// </summary>
	public virtual void GameOverSleep()
	{
		Destroy(transform.Find("outline").gameObject);
		Destroy(transform.Find("score").gameObject);
	}

	public virtual void press()
	{
		((RectTransform)(score.GetComponent(typeof(RectTransform)))).localPosition = new Vector3(scoreStartPos.x, scoreStartPos.y - 5, scoreStartPos.z);
		((RectTransform)(outline.GetComponent(typeof(RectTransform)))).localPosition = new Vector3(outlineStartPos.x, outlineStartPos.y - 5, outlineStartPos.z);
	}

	public virtual void unpress()
	{
		((RectTransform)(score.GetComponent(typeof(RectTransform)))).localPosition = new Vector3(scoreStartPos.x, scoreStartPos.y, scoreStartPos.z);
		((RectTransform)(outline.GetComponent(typeof(RectTransform)))).localPosition = new Vector3(outlineStartPos.x, outlineStartPos.y, outlineStartPos.z);
	}

	public virtual void Main()
	{
	}
}

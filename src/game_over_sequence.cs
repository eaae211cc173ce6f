/*
 * Runs the game over screen. Start records the object's position in targetPoint, caches its
 * RectTransform and disables the canvas. showButtons then reveals the play again, share and info
 * objects, destroys the objects named new_number_up and score_container, and raises the home,
 * exit, help and settings buttons in sort order.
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
public class game_over_sequence : MonoBehaviour
{
	public bool hasFallen;

	public bool GameOverCover;

	public GameObject playAgainButton;

	public GameObject shareButton;

	public GameObject gameOverInfo;

	public Canvas cvs;

	public RectTransform recttrans;

	public Vector2 targetPoint;

	public game_over_sequence()
	{
	}

	public virtual void Start()
	{
		targetPoint.x = transform.position.x;
		targetPoint.y = transform.position.y;
		recttrans = (RectTransform)(GetComponent(typeof(RectTransform)));
		hide();
	}

	public virtual void hide()
	{
		cvs.enabled = false;
	}

	public virtual void showButtons()
	{
		playAgainButton.SetActive(true);
		shareButton.SetActive(true);
		gameOverInfo.SetActive(true);
		Destroy(GameObject.Find("new_number_up"));
		Destroy(GameObject.Find("score_container"));
		GameOverSleep(GameObject.Find("home"));
		GameOverSleep(GameObject.Find("exit"));
		GameOverSleep(GameObject.Find("help"));
		GameOverSleep(GameObject.Find("settings"));
	}

	/// <summary>
	/// Sets sortingOrder to 20001 on the button's SpriteRenderer so it draws above lower layers.
	/// The button must have a SpriteRenderer.
	/// </summary>
	public virtual void GameOverSleep(GameObject button)
	{
		SpriteRenderer spriteRenderer = (SpriteRenderer)(button.GetComponent(typeof(SpriteRenderer)));
		spriteRenderer.sortingOrder = 20001;
	}

	public virtual void Main()
	{
	}
}

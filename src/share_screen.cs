using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// The share overlay after a game (share_high_score, bonus_share): game_over_buttons sends
/// awakeChildren to show it, and its continue button starts the next game.
/// </summary>
[Serializable]
public class share_screen : MonoBehaviour
{
	public share_screen()
	{
	}

	public virtual void awakeChildren()
	{
		setChildren(true);
	}

	/// <summary>
	/// game_over_buttons.Update restarts on trigger_restart; the new_high_score and show_bonus
	/// keys that block its buttons are renewed at the next game over.
	/// </summary>
	public virtual void continueGame()
	{
		GameObject.Find("AudioController").GetComponent<audiocontroller>().playButtonClick();
		PlayerPrefs.SetString("trigger_restart", "true");
		setChildren(false);
	}

	public virtual void setChildren(bool show)
	{
		for (int child = 0; child < transform.childCount; ++child)
		{
			transform.GetChild(child).gameObject.SetActive(show);
		}
	}

	public virtual void Main()
	{
	}
}

/*
 * Holds one AudioSource per game sound and wraps each one in a method that plays it, except
 * whoosh, which only has a stop. Scenes.Audio fills every field with a child object's source. A
 * field left null makes its method throw a NullReferenceException.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// The sounds of a scene, one AudioSource each; scripts find it on the object "AudioController".
/// </summary>
[Serializable]
public class audiocontroller : MonoBehaviour
{
	public AudioSource button_click;

	public AudioSource box_select;

	public AudioSource box_deselect;

	public AudioSource highlight;

	public AudioSource bad_answer;

	public AudioSource game_over;

	public AudioSource explosion;

	public AudioSource whoosh;

	public audiocontroller()
	{
	}

	/// <summary>
	/// Play restarts the source's clip on each call rather than layering a second copy.
	/// </summary>
	public virtual void playButtonClick()
	{
		button_click.Play();
	}

	public virtual void playBoxSelectSound()
	{
		box_select.Play();
	}

	public virtual void playBoxDeselectSound()
	{
		box_deselect.Play();
	}

	public virtual void playHighlightSound()
	{
		highlight.Play();
	}

	public virtual void playBadAnswer()
	{
		bad_answer.Play();
	}

	public virtual void playGameOverSound()
	{
		game_over.Play();
	}

	public virtual void playExplosionSound()
	{
		explosion.Play();
	}

	public virtual void stopWhoosh()
	{
		whoosh.Stop();
	}

	public virtual void Main()
	{
	}
}

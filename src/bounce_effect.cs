/*
 * Makes its object pulse by growing and shrinking its uniform scale every frame between minScale
 * and maxScale.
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
public class bounce_effect : MonoBehaviour
{
	public float scaleRate;

	public float minScale;

	public float maxScale;

	public bounce_effect()
	{
	}

	public virtual void ApplyScaleRate()
	{
		transform.localScale = transform.localScale + Vector3.one * scaleRate;
	}

	/// <summary>
	/// Turns scaleRate positive below the lower bound and negative above the upper one, then
	/// applies it, so only the x scale is tested. For example, with a rate of 0.01 and a maxScale
	/// of 1.2, x passing 1.2 makes the rate -0.01.
	/// </summary>
	public virtual void main()
	{
		if (transform.localScale.x < minScale)
		{
			scaleRate = Mathf.Abs(scaleRate);
		}
		else if (transform.localScale.x > maxScale)
		{
			scaleRate = -Mathf.Abs(scaleRate);
		}
		ApplyScaleRate();
	}

	public virtual void Update()
	{
		main();
	}

	public virtual void Main()
	{
	}
}

/*
 * Spins its object about the z axis at 100 degrees per second. Scaling by Time.deltaTime keeps the
 * speed independent of frame rate.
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
public class loading : MonoBehaviour
{
	public loading()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0f, 0f, 100 * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}

/*
 * Turns its object about the z axis at 30 degrees per second. Scaling by Time.deltaTime keeps
 * frame rate from changing the speed.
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
public class rotate : MonoBehaviour
{
	public rotate()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0f, 0f, 30 * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}

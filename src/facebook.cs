/*
 * Empty component: Start, Update and Main do nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class facebook : MonoBehaviour
{
	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
	}

	public virtual void Main ()
	{
	}
}

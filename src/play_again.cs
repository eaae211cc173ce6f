/*
 * Serializable Unity component whose Start, OnMouseDown and Main methods all have empty bodies.
 */
using UnityEngine;

[System.Serializable]
public class play_again : MonoBehaviour
{

	// Use this for initialization
	public virtual void Start ()
	{
	}

	public virtual void OnMouseDown ()
	{
		
	}
	 public virtual void Main ()
	{
	}
}

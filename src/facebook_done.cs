/*
 * A click starts the cam's facebook_delegate signup, run as this object's coroutine.
 */
using UnityEngine;
[System.Serializable]
public class facebook_done : MonoBehaviour
{
	public GameObject cam;

	public void OnMouseDown ()
	{
		StartCoroutine(cam.GetComponent<facebook_delegate>().facebookSignup());
	}

} //end class

using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = System.Random;

/// <summary>
/// Marker of a fun-only build: game_controller.retrieveJackpot looks for it.
/// </summary>
[Serializable]
public class play_for_fun : MonoBehaviour
{
	public play_for_fun()
	{
	}

	public virtual void Main()
	{
	}
}

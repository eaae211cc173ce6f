/*
 * Plays the explosion sound when the object starts. Only the object named smoke_animation_small
 * waits one second first.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class smoke_puff : MonoBehaviour
{

    public virtual void  Start()
{
    StartCoroutine(playExplode());
}

    public virtual IEnumerator playExplode()
{
    if (gameObject.transform.name == "smoke_animation_small")
        yield return new WaitForSeconds(1);
    
    GameObject.Find("AudioController").GetComponent<audiocontroller>().playExplosionSound();
}

    public virtual void  Main()
{
}
}

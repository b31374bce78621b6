/*
 * Checks the "musicmute" setting every frame and sets audio pitch to 0 when it is 1, and to 1
 * otherwise.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class musicmute : MonoBehaviour
{
	public virtual void Update ()
	{
		if (PlayerPrefs.GetInt("musicmute") == 1) {
			audio.pitch = 0;
		}
		else {
			audio.pitch = 1;
		}
	}

	public virtual void Main ()
	{
	}
	
}

/*
 * When this object's Joystick button is tapped once, sets the saved "noads" flag to 1 and reloads
 * the "game" level.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class removeadsbtn : MonoBehaviour
{
	public Joystick jstick;

	public virtual void Start ()
	{
		jstick = ((Joystick) (((Transform) (transform)).GetComponent(typeof(Joystick))));
	}
	
	public virtual void Update ()
	{
		if (jstick.tapCount == 1) {
			// Setting the count to 2 instead of 0 keeps the condition false until the level is
			// replaced.
			jstick.tapCount = 2;
			PlayerPrefs.SetInt("noads", 1);
			// Save writes the preference to disk before the level loads.
			PlayerPrefs.Save();
			Time.timeScale = 1;
			Application.LoadLevel("game");
		}
	}

	public virtual void Main ()
	{
	}
	
}

/*
 * Serializable settings for wheels on one surface, with stiffness defaulting to 1 and effect level
 * to 5.
 */
using System;
using UnityEngine;

[Serializable]
public class surfacewheel
{
	public string name;

	public GameObject skid;

	public GameObject steam;

	public float stiff;

	public AudioClip sound;

	public float effectlevel;

	public surfacewheel()
	{
		name = "default2";
		stiff = 1f;
		effectlevel = 5f;
	}

	public virtual surfacewheel getWheel()
	{
		return this;
	}
}

/*
 * Tracks whether the current left mouse press is still unused. Other scripts set mousephase to
 * Moved to mark it used, and releasing the button anywhere sets it back to Began.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class mouseclicked : MonoBehaviour
{
	public TouchPhase mousephase;

	public mouseclicked ()
	{
		mousephase = TouchPhase.Began;
	}
	
	public virtual void Update ()
	{
		// Checked every frame, so a release outside any collider also resets the phase.
		if (Input.GetMouseButtonUp(0)) {
			mousephase = TouchPhase.Began;
		}
		
	}

	public virtual void OnMouseUp ()
	{
		mousephase = TouchPhase.Began;
	}

	public virtual void Main ()
	{
	}
}

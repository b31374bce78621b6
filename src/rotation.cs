/*
 * Spins this object every frame by speed degrees per second around axisvector, which by default is
 * 10 degrees per second about the Y axis.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class rotation : MonoBehaviour
{
	public Vector3 axisvector;
	public int speed;

	public rotation ()
	{
		axisvector = new Vector3(0, 1, 0);
		speed = 10;
	}
	
	public virtual void Update ()
	{
		transform.Rotate(axisvector * Time.deltaTime * speed);
	}

	public virtual void Main ()
	{
	}
}

/*
 * Places this object near the top-right of the viewport, drifts it toward (0.95, 0.9), and
 * destroys it after half a second.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class pointsadd : MonoBehaviour
{
	public virtual void Awake ()
	{
		transform.position = new Vector3(0.9f + UnityEngine.Random.value * 0.1f, 0.8f + UnityEngine.Random.value * 0.1f, 10);
		UnityEngine.Object.Destroy(gameObject, 0.5f);
	}
	
	public virtual void Update ()
	{
		// Dividing the time step by the remaining distance gives a movement of about 0.18 units
		// per second regardless of distance: a frame of 0.02 s moves it 0.0036.
		transform.position = Vector3.Lerp(transform.position, new Vector3(0.95f, 0.9f, 10), Time.deltaTime / Vector3.Distance(transform.position, new Vector3(0.95f, 0.9f, 10)) * 0.18f);
	}

	public virtual void Main ()
	{
	}
}

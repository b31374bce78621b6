/*
 * Places this object in viewport coordinates over the screen position of target, shifted by offset
 * and kept inside a border.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class objectlabel : MonoBehaviour
{
	public float clampBorderSize;
	public Transform target;
	public Vector2 offset;
	public Camera mojecamera;

	public objectlabel ()
	{
		clampBorderSize = 0.05f;
		// The Vector3 becomes the Vector2 (0, 1.5), which lifts the label 1.5 units along the
		// camera's up axis.
		offset = new Vector3(0, 1.5f);
	}
	
	public virtual void Start ()
	{
		mojecamera = ((UnityEngine.Camera) (GameObject.Find("/Main Camera").GetComponent(typeof(UnityEngine.Camera))));
	}
	
	public virtual void OnGUI ()
	{
		Vector3 screenDirection = mojecamera.gameObject.transform.InverseTransformPoint(target.position);
		// In camera space, z is the depth in front of the camera. Raising it to at least 1 keeps
		// targets behind the camera from projecting to the wrong place.
		screenDirection.z = Mathf.Max(screenDirection.z, 1f);
		transform.position = mojecamera.WorldToViewportPoint(mojecamera.gameObject.transform.TransformPoint(screenDirection + (Vector3) offset));
		// With the default border of 0.05, x and y stay between 0.05 and 0.95, and z is set to 0.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, clampBorderSize, 1f - clampBorderSize), Mathf.Clamp(transform.position.y, clampBorderSize, 1f - clampBorderSize), 0);
	}

	public virtual void Main ()
	{
	}

}

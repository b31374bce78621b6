/*
 * When a trigger or a collision touches this object, it finds a carcontrol on the other collider's
 * rigidbody object and sets that carcontrol's damage to 5000.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class deadzone : MonoBehaviour
{
	public deadzone()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Checking attachedRigidbody first skips colliders without a rigidbody, and looking on the
		// rigidbody's object lets child colliders reach the carcontrol.
		if ((bool)other.attachedRigidbody && (bool)((carcontrol)other.attachedRigidbody.gameObject.GetComponent(typeof(carcontrol))))
		{
			((carcontrol)other.attachedRigidbody.gameObject.GetComponent(typeof(carcontrol))).damage = 5000;
		}
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		if ((bool)other.gameObject.collider.attachedRigidbody && (bool)((carcontrol)other.gameObject.collider.attachedRigidbody.gameObject.GetComponent(typeof(carcontrol))))
		{
			((carcontrol)other.gameObject.collider.attachedRigidbody.gameObject.GetComponent(typeof(carcontrol))).damage = 5000;
		}
	}

	public virtual void Main()
	{
	}
}

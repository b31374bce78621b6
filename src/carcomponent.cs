/*
 * Turns a loose car part into a physical one on its first contact with a non-trigger collider. It
 * stops being a trigger and gains a rigidbody of the given mass, hinged to the car within minlimit
 * and maxlimit. It may swap to brokenmesh, and it is destroyed 15 s after the hinge breaks.
 */
using System;
using UnityEngine;

[Serializable]
public class carcomponent : MonoBehaviour
{
	public Rigidbody car;

	public int mass;

	public Vector3 anchor;

	public Vector3 axis;

	public int minlimit;

	public int maxlimit;

	public int breakforce;

	public Mesh brokenmesh;

	public carcomponent()
	{
		mass = 50;
		breakforce = 350;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (!rigidbody && !other.isTrigger)
		{
			gameObject.collider.isTrigger = false;
			gameObject.AddComponent(typeof(Rigidbody));
			rigidbody.mass = mass;
			gameObject.AddComponent(typeof(HingeJoint));
			hingeJoint.connectedBody = car;
			hingeJoint.axis = axis;
			hingeJoint.anchor = anchor;
			hingeJoint.useLimits = true;
			// With the default breakforce of 350, the hinge breaks at 175 torque or 700 force.
			hingeJoint.breakTorque = (float)breakforce * 0.5f;
			hingeJoint.breakForce = breakforce * 2;
			JointLimits limits = hingeJoint.limits;
			limits.min = minlimit;
			limits.max = maxlimit;
			hingeJoint.limits = limits;
			if (brokenmesh != null)
			{
				((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = brokenmesh;
			}
		}
	}

	public virtual void OnJointBreak(float breakForce)
	{
		Destroy(gameObject, 15f);
	}
}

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
			hingeJoint.breakTorque = (float)breakforce * 0.5f;
			hingeJoint.breakForce = breakforce * 2;
			int num = minlimit;
			JointLimits limits = hingeJoint.limits;
			int num2;
			JointLimits limits2;
			float min;
			limits.min = (min = num);
			JointLimits limits3;
			hingeJoint.limits = (limits3 = limits);
			num2 = maxlimit;
			limits2 = hingeJoint.limits;
			float max;
			limits2.max = (max = num2);
			JointLimits limits4;
			hingeJoint.limits = (limits4 = limits2);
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

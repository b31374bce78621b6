/*
 * Rights an upturned car. A timer starts when the parent body is slow and this object's roll is
 * within 40 degrees of 180, or when a trigger is entered. After 1.8 s the parent is reset upright
 * and lifted 1 unit if still upturned; otherwise the timer just stops.
 */
using System;
using UnityEngine;

[Serializable]
public class carautoturn : MonoBehaviour
{
	public float time;

	public bool count;

	public carautoturn()
	{
	}

	public virtual void Update()
	{
		// A sqrMagnitude below 10 means a speed under about 3.16 units per second.
		if (transform.parent.rigidbody.velocity.sqrMagnitude < 10f && Mathf.Abs(transform.eulerAngles.z - 180f) < 40f)
		{
			count = true;
		}
		if (count)
		{
			time += Time.deltaTime;
		}
		if (time > 1.8f && Mathf.Abs(transform.eulerAngles.z - 180f) < 40f)
		{
			transform.parent.localRotation = Quaternion.identity;
			Vector3 localPosition = transform.parent.localPosition;
			localPosition.y += 1f;
			transform.parent.localPosition = localPosition;
			time = 0f;
		}
		else if (time > 1.8f)
		{
			count = false;
			time = 0f;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		count = true;
	}

	public virtual void OnTriggerExit(Collider other)
	{
	}
}

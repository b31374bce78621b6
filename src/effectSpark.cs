/*
 * Spawns sparkprefab at each contact point of a collision, parented to this object and destroyed
 * after one second, when the other object allows sparks and speed is high enough.
 */
using System;
using UnityEngine;

[Serializable]
public class effectSpark : MonoBehaviour
{
	public GameObject sparkprefab;

	public int minspeed;

	private Vector3 position;

	private ContactPoint contact;

	private bool spark;

	public effectSpark()
	{
		minspeed = 20;
		spark = true;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (sparkprefab)
		{
			// Reset per hit so objects without effectSettings allow sparks.
			spark = true;
			if (collision.gameObject.GetComponent(typeof(effectSettings)) != null)
			{
				spark = ((effectSettings)collision.gameObject.GetComponent(typeof(effectSettings))).spark;
			}
			if (spark)
			{
				// Squared speed against minspeed: default 20 needs speed above about 4.47.
				if (!(rigidbody.velocity.sqrMagnitude <= minspeed) && collision.contacts.Length != 0)
				{
					foreach (ContactPoint contactPoint in collision.contacts)
					{
						GameObject sparkObject = (GameObject)UnityEngine.Object.Instantiate(sparkprefab, contactPoint.point, transform.rotation);
						sparkObject.transform.parent = transform;
						UnityEngine.Object.Destroy(sparkObject, 1);
					}
				}
			}
			position = transform.position;
		}
	}

	public virtual void Main()
	{
	}
}

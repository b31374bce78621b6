// Stand-in for the engine: physics components and structs, data only (the host reports contacts and ground).
namespace UnityEngine
{
	public enum ForceMode
	{
		Acceleration
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public float mass = 1f;
		public bool useGravity = true;

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			velocity += transform.rotation * force * Time.deltaTime;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			// The position is ignored, so no angular velocity results; Unity adds torque when the
			// point is off the centre of mass.
			velocity += force * Time.deltaTime;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public struct WheelFrictionCurve
	{
		public float extremumValue;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct JointLimits
	{
		public float min;
		public float max;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		public JointSpring suspensionSpring;
		public float suspensionDistance;
		public float mass;
		public float brakeTorque;
		public float motorTorque;
		public float steerAngle;
		public float radius = 0.4f;
		public float rpm;
		public Collider ground;
		public Vector3 groundPoint;
		public float sidewaysSlip;

		/// <summary>
		/// Contact comes from the ground field the host sets rather than from a physics query, and
		/// hit.normal stays zero; Unity fills in the contact normal.
		/// </summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (ground == null)
				return false;
			hit.collider = ground;
			hit.point = groundPoint;
			hit.sidewaysSlip = sidewaysSlip;
			return true;
		}
	}

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis;
		public Vector3 anchor;
		public bool useLimits;
		public float breakTorque = float.PositiveInfinity;
		public float breakForce = float.PositiveInfinity;
		public JointLimits limits;
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	public class Collision
	{
		public Collision(GameObject other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public GameObject gameObject { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }

		public Collider collider => gameObject.GetComponent(typeof(Collider)) as Collider;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody;
		public Transform transform => gameObject.transform;
	}
}

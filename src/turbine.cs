/*
 * Accelerates rigidbodies inside the trigger by 3 × direction, applied one unit from their
 * position toward the turbine, and draws that point for debugging.
 */
using UnityEngine;

[System.Serializable]
public class turbine : MonoBehaviour {

	public Vector3 direction = new Vector3(0,1,0);

	public void OnTriggerStay (Collider other) {
		if(other.attachedRigidbody) {
			Vector3 u = transform.position - other.transform.position;
			u = u.normalized;
			other.attachedRigidbody.AddForceAtPosition(direction * 3,other.transform.position+u,ForceMode.Acceleration);
			Debug.DrawLine(other.transform.position+u,other.transform.position + u + Vector3.up,Color.red);
		}
	}
}

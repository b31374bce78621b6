/*
 * Pins the object after each frame's updates so it points straight down with no roll, at a set
 * offset from its parent.
 */
using UnityEngine;

[System.Serializable]
public class shadow : MonoBehaviour {

	public float distancex = -1;
	public float distancez = -1;
	public float distancey = 18;
	
	public void LateUpdate () {
		Vector3 angles = transform.eulerAngles;
		angles.x = 90;
		transform.eulerAngles = angles;
		angles = transform.eulerAngles;
		angles.z = 0;
		transform.eulerAngles = angles;
		// With the defaults it sits 18 units above the parent and 1 back on x and z.
		transform.position = new Vector3(transform.parent.position.x + distancex,transform.parent.position.y + distancey,transform.parent.position.z + distancez);
	}
}

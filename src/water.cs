/*
 * Attaches a squirt emitter under each wheel collider that enters the water. When the collider
 * leaves, the emitter stops emitting and is destroyed five seconds later.
 */
using UnityEngine;

[System.Serializable]
public class water : MonoBehaviour {
	public GameObject watersquirtprefab;
	
	public void Update () {
	}
	
	public void OnTriggerEnter (Collider collision) {
		if(collision.transform.parent && collision.transform.parent.gameObject.name == "wheelscolliders") {
			GameObject emiter = null; 
			emiter = (GameObject)Instantiate(watersquirtprefab, collision.gameObject.transform.position, collision.gameObject.transform.rotation);
			emiter.transform.parent = collision.gameObject.transform;
		}
	}
	
	public void OnTriggerExit (Collider collision) {
		foreach(Transform child in collision.transform) {
			// Instantiate names copies with a "(Clone)" suffix, and this check uses it to find the
			// squirt.
			if(child.name == watersquirtprefab.name + "(Clone)") {
				child.particleEmitter.emit = false;
				Destroy(child.gameObject,5);
			}
		}
	}
}

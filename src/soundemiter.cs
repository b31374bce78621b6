/*
 * On a collision, spawns the sound prefab at the first contact point. Objects with a soundclip
 * give their own clip; others make a sound only on hard impacts.
 */
using UnityEngine;

[System.Serializable]
public class soundemiter : MonoBehaviour {
	public GameObject soundprefab;

	//crash obj instance
	public void OnCollisionEnter (Collision collision) {
		if(collision.contacts.Length > 0) {
			ContactPoint contact  = collision.contacts[0];
			GameObject soundinstance = null;
		
			if(collision.gameObject.GetComponent(typeof(soundclip))) {
				soundinstance = (GameObject)Instantiate(soundprefab, contact.point, transform.rotation);
				soundinstance.audio.clip = ((soundclip)collision.gameObject.GetComponent(typeof(soundclip))).clip;
			}else{
				// The check uses squared speed, so a relative speed of 12 gives 144 and passes.
				if(collision.relativeVelocity.sqrMagnitude > 120) {
					soundinstance = (GameObject)Instantiate(soundprefab, contact.point, transform.rotation);
					// Volume grows with squared speed, so 144 gives about 0.1.
					soundinstance.audio.volume = collision.relativeVelocity.sqrMagnitude / 1500;
				}
			}
		}
	}
}

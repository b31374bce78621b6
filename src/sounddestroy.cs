/*
 * Removes its game object 0.8 seconds after it wakes.
 */
using UnityEngine;

[System.Serializable]
public class sounddestroy : MonoBehaviour {
	
	public void Awake () {
		Destroy(transform.gameObject,0.8f);
	}
}

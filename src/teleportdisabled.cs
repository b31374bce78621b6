/*
 * Schedules its own removal three seconds after Update runs, which ends the teleport block.
 */
using UnityEngine;

[System.Serializable]
public class teleportdisabled : MonoBehaviour {
	
	public void Start () {
	}
	
	public void Update () {
		Destroy(GetComponent(typeof(teleportdisabled)),3);
	}
}

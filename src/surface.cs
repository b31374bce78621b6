/*
 * Holds per-surface settings: a name, skid and steam objects, stiffness, a sound and an effect
 * level.
 */
using UnityEngine;

[System.Serializable]
public class surface : MonoBehaviour {
	public string surfacename = "default";
	public GameObject skid;
	public GameObject steam;
	public float stiff = 1;
	public AudioClip sound;
	public float effectlevel = 5;
	public void Update () {
	}
}

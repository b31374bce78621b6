/*
 * Holds the clip that sound emitters play when they strike this object.
 */
using UnityEngine;

[System.Serializable]
public class soundclip : MonoBehaviour {

	public AudioClip clip;

}

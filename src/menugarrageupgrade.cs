/*
 * Caches the Joystick on its own GameObject at Start and polls it each frame for a single tap.
 */
using System;
using UnityEngine;
[Serializable]
public class menugarrageupgrade : MonoBehaviour {
	public string atribute = string.Empty;
	private string car = string.Empty;
	private Joystick joy;
	public virtual void Start() {
		joy = (Joystick)gameObject.GetComponent("Joystick");
	}
	public virtual void Update() {
		if (joy.tapCount == 1) {
		}
	}
}

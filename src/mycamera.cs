/*
 * Keeps a camera following a car from behind, turning with the car's yaw and easing toward a
 * target height. It switches to a view from the front when the car reverses. LateUpdate limits how
 * far the camera moves in one frame, always looks at the target, and can add a short shake that
 * decays over a few frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
	[AddComponentMenu("Camera-Control/Car Smooth Follow")]
public class mycamera : MonoBehaviour
{
	public Transform target;
	public GameObject car;
	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;
	public float rotationSize;
	public int posun;
	public float maxstep;
	public bool shake;
	public int shakeintensity;
	public int shakeintensitydef;
	public float shakestep;
	private float angularvelocity;
	private bool reverse;

	public mycamera ()
	{
		distance = 10f;
		height = 5;
		heightDamping = 2;
		rotationDamping = 3;
		rotationSize = 1f;
		maxstep = 100;
		shakeintensity = 5;
		shakeintensitydef = 5;
		shakestep = 0.6f;
	}
	
	public virtual void Start ()
	{
		foreach (Transform child in car.transform) {
			// The loop keeps reassigning car, so car ends up as the last child of the assigned
			// object.
			car = child.gameObject;
		}
		foreach (Transform subs in car.transform) {
			if (subs.name == "camerapoint") {
				// If several children are named "camerapoint", the last one becomes the target.
				target = subs;
			}
		}
	}
	
	public virtual void LateUpdate ()
	{
		if (!target) {
			return;
		}
		Vector3 wantedPosition = transform.position;
		Vector3 wantedPosition0 = target.position;
		// Smooths the car's yaw rate so the camera swings out gradually when the car turns, offset
		// by rotationSize.
		angularvelocity = Mathf.LerpAngle(angularvelocity, car.rigidbody.angularVelocity.y, rotationDamping * Time.deltaTime);
		float wantedRotationAngle = target.eulerAngles.y - angularvelocity * rotationSize + posun;
		Quaternion wantedRotation = Quaternion.Euler(0, wantedRotationAngle, 0);
		float velocityangle = Vector3.Angle(car.rigidbody.velocity, car.transform.rotation * Vector3.left);
		// Reverse mode begins when the car reports isreverse and its velocity is more than 100
		// degrees from its left axis. It then stays on for as long as isreverse holds, without
		// checking the angle again.
		if (((carcontrol) (car.GetComponent(typeof(carcontrol)))).isreverse && velocityangle > 100 || reverse && ((carcontrol) (car.GetComponent(typeof(carcontrol)))).isreverse) {
			wantedPosition0 = target.position + wantedRotation * Vector3.forward * distance;
			reverse = true;
		}
		else {
			wantedPosition0 = target.position - wantedRotation * Vector3.forward * distance;
			reverse = false;
		}
		float wantedHeight = target.position.y + height;
		// Height starts from the camera's current y and moves only part of the way toward target y
		// + height each frame.
		wantedPosition0.y = transform.position.y;
		wantedPosition0.y = Mathf.Lerp(wantedPosition0.y, wantedHeight, heightDamping * Time.deltaTime);
		float stepdistance = Vector3.Distance(wantedPosition, wantedPosition0);
		// With maxstep 100 and a frame of 0.02 s, the camera may move at most 2 units per frame.
		if (stepdistance > maxstep * Time.deltaTime) {
			Vector3 direction = wantedPosition0 - wantedPosition;
			Quaternion rotation = Quaternion.LookRotation(direction);
			wantedPosition0 = wantedPosition + rotation * Vector3.forward * maxstep * Time.deltaTime;
			float distance0 = Vector3.Distance(wantedPosition0, target.position);
			if (distance0 < distance) {
				// If a shortened step leaves the camera 7 units from the target while distance is
				// 10, the camera is raised by 3.
				wantedPosition0.y = wantedPosition0.y + (distance - distance0);
			}
		}
		transform.position = wantedPosition0;
		transform.LookAt(target);
		if (shake) {
			Quaternion eulers = transform.rotation;
			// Random.Range with int arguments returns a whole number from -intensity up to
			// intensity - 1, which is scaled by 0.0007 and added to the quaternion component.
			eulers.x = eulers.x + UnityEngine.Random.Range(-shakeintensity, shakeintensity) * 0.0007f;
			eulers.y = eulers.y + UnityEngine.Random.Range(-shakeintensity, shakeintensity) * 0.0007f;
			eulers.z = eulers.z + UnityEngine.Random.Range(-shakeintensity, shakeintensity) * 0.0007f;
			// The int cast turns 5 - 0.6 = 4.4 into 4, so the intensity drops by 1 each frame: 5
			// shake frames, then a reset to shakeintensitydef.
			shakeintensity = ((int) (shakeintensity - shakestep));
			if (shakeintensity <= 0) {
				shake = false;
				shakeintensity = shakeintensitydef;
			}
			transform.rotation = eulers;
		}
	}

	public virtual void Main ()
	{
	}
	
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class menupause : MonoBehaviour
{
	public Joystick pausebutton;
	public Joystick resumebutton;
	private mouseclicked mouseclicked;
	public bool paused;

	public virtual void Start ()
	{
		mouseclicked = ((mouseclicked) (Camera.mainCamera.GetComponent("mouseclicked")));
	}
	
	public virtual void Update ()
	{
		if (Network.peerType != NetworkPeerType.Disconnected) {
			UpdateMultiplayer();
		}
		else {
			UpdateSingleplayer();
		}
	}
	
	public virtual void UpdateSingleplayer ()
	{
		if (pausebutton.tapCount == 1 || Input.GetKeyDown(KeyCode.Escape) || paused) {
			paused = false;
			Time.timeScale = 0;
			Joystick[] scripts = ((Joystick[])(UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]));
			int scriptIndex = 0;
			Joystick[] scripts0 = scripts;
			for (int scriptIndex0 = ((Array)(scripts0)).Length; scriptIndex < scriptIndex0; scriptIndex++) {
				scripts0[scriptIndex].ResetJoystick();
			}
			pausebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(GameObject.Find("/pause").transform);
			while (enumerator.MoveNext()) {
				object objectref = enumerator.Current;
				if (!(objectref is Transform)) {
					objectref = RuntimeServices.Coerce(objectref, typeof(Transform));
				}
				Transform t = ((Transform) (objectref));
				((Component) (t)).gameObject.active = true;
				UnityRuntimeServices.Update(enumerator, t);
			}
			IEnumerator enumerator0 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/controls").transform);
			while (enumerator0.MoveNext()) {
				object objectref0 = enumerator0.Current;
				if (!(objectref0 is Transform)) {
					objectref0 = RuntimeServices.Coerce(objectref0, typeof(Transform));
				}
				Transform t0 = ((Transform) (objectref0));
				((Component) (t0)).gameObject.active = false;
				UnityRuntimeServices.Update(enumerator0, t0);
			}
			IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/gui").transform);
			while (enumerator1.MoveNext()) {
				object objectref1 = enumerator1.Current;
				if (!(objectref1 is Transform)) {
					objectref1 = RuntimeServices.Coerce(objectref1, typeof(Transform));
				}
				Transform t1 = ((Transform) (objectref1));
				((Component) (t1)).gameObject.active = false;
				UnityRuntimeServices.Update(enumerator1, t1);
			}
		}
		if (resumebutton.tapCount == 1) {
			Time.timeScale = 1;
			Joystick[] scripts1 = ((Joystick[])(UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]));
			int scriptIndex1 = 0;
			Joystick[] scripts2 = scripts1;
			for (int scriptIndex2 = ((Array)(scripts2)).Length; scriptIndex1 < scriptIndex2; scriptIndex1++) {
				scripts2[scriptIndex1].ResetJoystick();
			}
			resumebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/pause").transform);
			while (enumerator2.MoveNext()) {
				object objectref2 = enumerator2.Current;
				if (!(objectref2 is Transform)) {
					objectref2 = RuntimeServices.Coerce(objectref2, typeof(Transform));
				}
				Transform t2 = ((Transform) (objectref2));
				((Component) (t2)).gameObject.active = false;
				UnityRuntimeServices.Update(enumerator2, t2);
			}
			IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/controls").transform);
			while (enumerator3.MoveNext()) {
				object objectref3 = enumerator3.Current;
				if (!(objectref3 is Transform)) {
					objectref3 = RuntimeServices.Coerce(objectref3, typeof(Transform));
				}
				Transform t3 = ((Transform) (objectref3));
				((Component) (t3)).gameObject.active = true;
				UnityRuntimeServices.Update(enumerator3, t3);
			}
			IEnumerator enumerator4 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/gui").transform);
			while (enumerator4.MoveNext()) {
				object objectref4 = enumerator4.Current;
				if (!(objectref4 is Transform)) {
					objectref4 = RuntimeServices.Coerce(objectref4, typeof(Transform));
				}
				Transform t4 = ((Transform) (objectref4));
				((Component) (t4)).gameObject.active = true;
				UnityRuntimeServices.Update(enumerator4, t4);
			}
		}
	}
	
	public virtual void UpdateMultiplayer ()
	{
		if (pausebutton.tapCount == 1 || Input.GetKeyDown(KeyCode.Escape) || paused) {
			paused = false;
			Joystick[] scripts = ((Joystick[])(UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]));
			int scriptIndex = 0;
			Joystick[] scripts0 = scripts;
			for (int scriptIndex0 = ((Array)(scripts0)).Length; scriptIndex < scriptIndex0; scriptIndex++) {
				scripts0[scriptIndex].ResetJoystick();
			}
			pausebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(GameObject.Find("/pause").transform);
			while (enumerator.MoveNext()) {
				object objectref = enumerator.Current;
				if (!(objectref is Transform)) {
					objectref = RuntimeServices.Coerce(objectref, typeof(Transform));
				}
				Transform t = ((Transform) (objectref));
				((Component) (t)).gameObject.active = true;
				UnityRuntimeServices.Update(enumerator, t);
			}
			
			GameObject.Find("/pause/restart").GetComponent<Joystick>().opacity = 0.3f;
			GameObject.Find("/pause/restart").GetComponent<restartlevel>().enabled = false;
			IEnumerator enumerator0 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/controls").transform);
			while (enumerator0.MoveNext()) {
				object objectref0 = enumerator0.Current;
				if (!(objectref0 is Transform)) {
					objectref0 = RuntimeServices.Coerce(objectref0, typeof(Transform));
				}
				Transform t0 = ((Transform) (objectref0));
				((Component) (t0)).gameObject.active = false;
				UnityRuntimeServices.Update(enumerator0, t0);
			}
			IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/gui").transform);
			while (enumerator1.MoveNext()) {
				object objectref1 = enumerator1.Current;
				if (!(objectref1 is Transform)) {
					objectref1 = RuntimeServices.Coerce(objectref1, typeof(Transform));
				}
				Transform t1 = ((Transform) (objectref1));
				((Component) (t1)).gameObject.active = false;
				UnityRuntimeServices.Update(enumerator1, t1);
			}
		}
		if (resumebutton.tapCount == 1) {
			Time.timeScale = 1;
			Joystick[] scripts1 = ((Joystick[])(UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]));
			int scriptIndex1 = 0;
			Joystick[] scripts2 = scripts1;
			for (int scriptIndex2 = ((Array)(scripts2)).Length; scriptIndex1 < scriptIndex2; scriptIndex1++) {
				scripts2[scriptIndex1].ResetJoystick();
			}
			resumebutton.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/pause").transform);
			while (enumerator2.MoveNext()) {
				object objectref2 = enumerator2.Current;
				if (!(objectref2 is Transform)) {
					objectref2 = RuntimeServices.Coerce(objectref2, typeof(Transform));
				}
				Transform t2 = ((Transform) (objectref2));
				((Component) (t2)).gameObject.active = false;
				UnityRuntimeServices.Update(enumerator2, t2);
			}
			IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/controls").transform);
			while (enumerator3.MoveNext()) {
				object objectref3 = enumerator3.Current;
				if (!(objectref3 is Transform)) {
					objectref3 = RuntimeServices.Coerce(objectref3, typeof(Transform));
				}
				Transform t3 = ((Transform) (objectref3));
				((Component) (t3)).gameObject.active = true;
				UnityRuntimeServices.Update(enumerator3, t3);
			}
			IEnumerator enumerator4 = UnityRuntimeServices.GetEnumerator(GameObject.Find("/gui").transform);
			while (enumerator4.MoveNext()) {
				object objectref4 = enumerator4.Current;
				if (!(objectref4 is Transform)) {
					objectref4 = RuntimeServices.Coerce(objectref4, typeof(Transform));
				}
				Transform t4 = ((Transform) (objectref4));
				((Component) (t4)).gameObject.active = true;
				UnityRuntimeServices.Update(enumerator4, t4);
			}
		}
	}
	
	public virtual void OnApplicationFocus (bool focusStatus)
	{
		paused = true;
	}
	
	public virtual void Main ()
	{
	}
	
}

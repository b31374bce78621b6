using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class menushowobject : MonoBehaviour
{
	public GameObject show;
	public GameObject hide;
	private Joystick joy;
	private mouseclicked mouseclicked;

	public virtual void Start ()
	{
		joy = ((Joystick) (gameObject.GetComponent("Joystick")));
		mouseclicked = ((mouseclicked) (Camera.mainCamera.GetComponent("mouseclicked")));
	}
	
	public virtual void Update ()
	{
		if (joy.tapCount == 1) {
			Joystick[] scripts = ((Joystick[])(UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]));
			int scriptIndex = 0;
			Joystick[] scripts0 = scripts;
			for (int scriptIndex0 = ((Array)(scripts0)).Length; scriptIndex < scriptIndex0; scriptIndex++) {
				scripts0[scriptIndex].ResetJoystick();
			}
			joy.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			if (show) {
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(show.transform);
				while (enumerator.MoveNext()) {
					object objectref = enumerator.Current;
					if (!(objectref is Transform)) {
						objectref = RuntimeServices.Coerce(objectref, typeof(Transform));
					}
					Transform t = ((Transform) (objectref));
					((Component) (t)).gameObject.active = true;
					UnityRuntimeServices.Update(enumerator, t);
				}
			}
			if (hide) {
				IEnumerator enumerator0 = UnityRuntimeServices.GetEnumerator(hide.transform);
				while (enumerator0.MoveNext()) {
					object objectref0 = enumerator0.Current;
					if (!(objectref0 is Transform)) {
						objectref0 = RuntimeServices.Coerce(objectref0, typeof(Transform));
					}
					Transform t0 = ((Transform) (objectref0));
					((Component) (t0)).gameObject.active = false;
					UnityRuntimeServices.Update(enumerator0, t0);
				}
			}
			if (((UnityEngine.Object) (transform)).name == "garrage") {
				((menucamera) (GameObject.Find("Main Camera").GetComponent(typeof(menucamera)))).togarrage();
				IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(GameObject.Find("Main Camera").transform);
				while (enumerator1.MoveNext()) {
					object objectref1 = enumerator1.Current;
					if (!(objectref1 is Transform)) {
						objectref1 = RuntimeServices.Coerce(objectref1, typeof(Transform));
					}
					Transform t1 = ((Transform) (objectref1));
					((Component) (t1)).gameObject.active = true;
					UnityRuntimeServices.Update(enumerator1, t1);
				}
				((menugarrage) (GameObject.Find("/garrage").GetComponent(typeof(menugarrage)))).loadparameters();
			}
			if (((UnityEngine.Object) (transform)).name == "backfromgarrage") {
				carsettings carsettings = ((carsettings) (GameObject.Find("/menucar").GetComponent(typeof(carsettings))));
				carsettings.carindex = PlayerPrefs.GetInt("selectedcar");
				print(carsettings.carindex);
				carsettings.loadcar();
				((menucamera) (GameObject.Find("Main Camera").GetComponent(typeof(menucamera)))).tomenu();
				GameObject.Find("caronly").active = false;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}

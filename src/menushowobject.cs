/*
 * Switches menu screens when this object's Joystick button is tapped once. It activates every
 * child of show and deactivates every child of hide; either one may be left unset. Objects named
 * "garrage" and "backfromgarrage" also move the menu camera and reload garage or car data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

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
			// Resetting all joysticks and marking the mouse press as used keeps the tap from
			// reaching buttons on the screen just shown.
			foreach (Joystick joystick in UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[]) {
				joystick.ResetJoystick();
			}
			joy.tapCount = 0;
			if (mouseclicked) {
				mouseclicked.mousephase = TouchPhase.Moved;
			}
			if (show) {
				foreach (Transform child in show.transform) {
					child.gameObject.active = true;
				}
			}
			if (hide) {
				foreach (Transform child in hide.transform) {
					child.gameObject.active = false;
				}
			}
			if (transform.name == "garrage") {
				((menucamera) (GameObject.Find("Main Camera").GetComponent(typeof(menucamera)))).togarrage();
				foreach (Transform child in GameObject.Find("Main Camera").transform) {
					child.gameObject.active = true;
				}
				((menugarrage) (GameObject.Find("/garrage").GetComponent(typeof(menugarrage)))).loadparameters();
			}
			if (transform.name == "backfromgarrage") {
				carsettings carsettings = ((carsettings) (GameObject.Find("/menucar").GetComponent(typeof(carsettings))));
				// Loads the car saved under "selectedcar" into the menu car before the camera
				// returns to the menu view.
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

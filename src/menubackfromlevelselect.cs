/*
 * Handles a tap on a menu button. It resets every Joystick in the scene, clears its own tap,
 * switches on the children of show and switches off those of hide. It then runs steps chosen by
 * this object's name: either opening the garage view and loading its parameters, or reloading the
 * saved car and returning the camera to the menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class menubackfromlevelselect : MonoBehaviour
{
	
	public GameObject show;
	public GameObject hide;
	
	private Joystick joy;

	private mouseclicked mouseclicked;

	public GameObject codeobject;
	private GameLobby gameLobbyScript;
	
	public menubackfromlevelselect()
	{
	}

	public virtual void Start()
	{
		joy = (Joystick)gameObject.GetComponent("Joystick");
		this.mouseclicked = (mouseclicked)Camera.mainCamera.GetComponent("mouseclicked");
		gameLobbyScript = (GameLobby) codeobject.GetComponent("GameLobby");
	}

	public virtual void Update()
	{
		if (joy.tapCount == 1)
		{
			Joystick[] joysticks = FindObjectsOfType(typeof(Joystick)) as Joystick[];
			for (int i = 0; i < joysticks.Length; i++)
			{
				joysticks[i].ResetJoystick();
			}
			joy.tapCount = 0;
			if (this.mouseclicked)
			{
				this.mouseclicked.mousephase = TouchPhase.Moved;
			}
			if (show)
			{
				foreach (Transform child in show.transform)
				{
					child.gameObject.active = true;
				}
			}
			if (hide)
			{
				foreach (Transform child in hide.transform)
				{
					child.gameObject.active = false;
					
					// This sits inside the loop, so showMenu is set only when hide has at least
					// one child.
					gameLobbyScript.showMenu = true;
				}
			}
			if (transform.name == "garrage")
			{
				((menucamera)GameObject.Find("Main Camera").GetComponent(typeof(menucamera))).togarrage();
				foreach (Transform child in GameObject.Find("Main Camera").transform)
				{
					child.gameObject.active = true;
				}
				((menugarrage)GameObject.Find("/garrage").GetComponent(typeof(menugarrage))).loadparameters();
			}
			if (transform.name == "backfromgarrage")
			{
				carsettings component = (carsettings)GameObject.Find("/menucar").GetComponent(typeof(carsettings));
				// The car shown is taken from the "selectedcar" preference before loadcar rebuilds
				// it.
				component.carindex = PlayerPrefs.GetInt("selectedcar");
				print(component.carindex);
				component.loadcar();
				((menucamera)GameObject.Find("Main Camera").GetComponent(typeof(menucamera))).tomenu();
				GameObject.Find("caronly").active = false;
			}
		}
	}
}

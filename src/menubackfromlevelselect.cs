using System;
using System.Collections;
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
				IEnumerator enumerator = ((IEnumerable)show.transform).GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Transform child = (Transform)enumerator.Current;
						child.gameObject.active = true;
					}
				}
				finally
				{
				}
			}
			if (hide)
			{
				IEnumerator enumerator2 = ((IEnumerable)hide.transform).GetEnumerator();
				try
				{
					while (enumerator2.MoveNext())
					{
						Transform child2 = (Transform)enumerator2.Current;
						child2.gameObject.active = false;
						
						gameLobbyScript.showMenu = true;
					}
				}
				finally
				{
				}
			}
			if (transform.name == "garrage")
			{
				((menucamera)GameObject.Find("Main Camera").GetComponent(typeof(menucamera))).togarrage();
				IEnumerator enumerator3 = ((IEnumerable)GameObject.Find("Main Camera").transform).GetEnumerator();
				try
				{
					while (enumerator3.MoveNext())
					{
						Transform child3 = (Transform)enumerator3.Current;
						child3.gameObject.active = true;
					}
				}
				finally
				{
				}
				((menugarrage)GameObject.Find("/garrage").GetComponent(typeof(menugarrage))).loadparameters();
			}
			if (transform.name == "backfromgarrage")
			{
				carsettings component = (carsettings)GameObject.Find("/menucar").GetComponent(typeof(carsettings));
				component.carindex = PlayerPrefs.GetInt("selectedcar");
				print(component.carindex);
				component.loadcar();
				((menucamera)GameObject.Find("Main Camera").GetComponent(typeof(menucamera))).tomenu();
				GameObject.Find("caronly").active = false;
			}
		}
	}
}

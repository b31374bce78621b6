/*
 * When this object's Joystick reports a tap, copies levelname to the first GameLobby found in the
 * scene at start.
 */
using System;
using UnityEngine;

[Serializable]
public class selectlevel : MonoBehaviour
{

	public GameLobby lobbyscript;

	public string levelname;

	public selectlevel()
	{
		levelname = string.Empty;
	}

	public virtual void Start()
	{
		GameLobby[] array = FindObjectsOfType(typeof(GameLobby)) as GameLobby[];
		lobbyscript = array[0];
	}

	public virtual void Update()
	{
		if (((Joystick)transform.GetComponent(typeof(Joystick))).tapCount == 1)
		{
			lobbyscript.levelname = levelname;
		}
	}
}

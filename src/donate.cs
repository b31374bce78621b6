/*
 * Opens a fixed web page when the Joystick component on this object reports exactly one tap.
 */
using System;
using UnityEngine;

[Serializable]
public class donate : MonoBehaviour
{
	private Joystick joy;

	private mouseclicked mouseclicked;

	private GUITexture loading;

	public donate()
	{
	}

	public virtual void Start()
	{
		joy = (Joystick)gameObject.GetComponent("Joystick");
		this.mouseclicked = (mouseclicked)Camera.mainCamera.GetComponent("mouseclicked");
		loading = (GUITexture)UnityEngine.GameObject.Find("/loading").GetComponent(typeof(GUITexture));
	}

	public virtual void Update()
	{
		if (joy.tapCount == 1)
		{
			// Zeroing tapCount before opening the page keeps the next frame from opening it again.
			joy.tapCount = 0;
			Application.OpenURL("http://games.example/donate.html");
		}
	}

	public virtual void Main()
	{
	}
}

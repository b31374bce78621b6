/*
 * Reloads the current level when this object's Joystick button is tapped once, after showing the
 * "/loading" texture.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class restartlevel : MonoBehaviour
{
	private Joystick joy;
	private mouseclicked mouseclicked;
	private GUITexture loading;

	public virtual void Start ()
	{
		joy = ((Joystick) (gameObject.GetComponent("Joystick")));
		mouseclicked = ((mouseclicked) (Camera.mainCamera.GetComponent("mouseclicked")));
		loading = ((GUITexture) (GameObject.Find("/loading").GetComponent(typeof(GUITexture))));
	}
	
	public virtual void Update ()
	{
		if (joy.tapCount == 1) {
			joy.tapCount = 0;
			loading.enabled = true;
			// The time scale carries over across level loads, so it is set back to 1 here; the
			// pause menu sets it to 0.
			Time.timeScale = 1;
			// Loading by index reloads the current scene itself.
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public virtual void Main ()
	{
	}
	
}

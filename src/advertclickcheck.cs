/*
 * Counts taps on this object's Joystick. Once there are enough clicks, it writes today's date as
 * MM/dd/yyyy to "advertlastclick": every frame after two clicks, or on a focus change after one.
 * Awake sizes the attached GUI texture, centred on its position.
 */
using System;
using UnityEngine;

[Serializable]
public class advertclickcheck : MonoBehaviour
{

	private Joystick joy;

	public int adclicks;

	private mouseclicked mouseclicked;

	public int tapbefore;

	public advertclickcheck()
	{
	}

	public virtual void Start()
	{
		joy = (Joystick)gameObject.GetComponent("Joystick");
		this.mouseclicked = (mouseclicked)Camera.mainCamera.GetComponent("mouseclicked");
	}

	public virtual void Update()
	{
		// tapbefore lets each tap count once, blocking further increments until tapCount drops
		// back to 0.
		if (joy.tapCount == 1 && tapbefore == 0)
		{
			adclicks++;
			PlayerPrefs.Save();
			tapbefore = 1;
		}
		if (joy.tapCount == 0)
		{
			tapbefore = 0;
		}
		if (adclicks >= 2)
		{
			PlayerPrefs.SetString("advertlastclick", DateTime.Now.ToString("MM/dd/yyyy"));
			PlayerPrefs.Save();
		}
	}

	public virtual void OnApplicationFocus(bool focusStatus)
	{
		if (adclicks >= 1)
		{
			PlayerPrefs.SetString("advertlastclick", DateTime.Now.ToString("MM/dd/yyyy"));
			PlayerPrefs.Save();
		}
	}

	public virtual void OnGUI()
	{
	}

	public virtual void Awake()
	{
		float scale;
		float width;
		float height;
		// With a known DPI the texture is two inches wide and 6.4 times shorter, e.g. 160 dpi
		// gives 320 by 50 pixels. Otherwise a 350 by 60 base scales with screen width, so 1920
		// wide gives 525 by 90.
		if (Screen.dpi != 0)
		{
			scale = 2f;
			width = Screen.dpi * scale;
			height = Screen.dpi * scale / 6.4f;
		}
		else
		{
			scale = Screen.width / 1280f;
			width = 350f * scale;
			height = 60f * scale;
		}
		guiTexture.pixelInset = new Rect(-width / 2, -height / 2, width, height);
	}
}

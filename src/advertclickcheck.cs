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
		float num;
		float num3;
		float num5;
		if (Screen.dpi != 0)
		{
			num = 2f;
			num3 = Screen.dpi * num;
			num5 = Screen.dpi * num / 6.4f;
		}
		else
		{
			int width = Screen.width;
			num = (float)width / 1280f;
			float num2 = 350f;
			num3 = num2 * num;
			float num4 = 60f;
			num5 = num4 * num;
		}
		guiTexture.pixelInset = new Rect((float)(-num3 / 2), (float)(-num5 / 2), num3, num5);
	}
}

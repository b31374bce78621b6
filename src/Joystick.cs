/*
 * Makes a touch button from this object's GUITexture. In each Update it claims the first new touch
 * that lands on the texture while no finger is held, follows that finger with a position from -1
 * to 1 measured from the centre, and lets go on Ended or Canceled. tapCount counts claims and
 * falls back to zero once the finger is up and tapTimeWindow has passed since the last claim.
 */
using System;
using UnityEngine;

// The touch button (or touch pad) drawn by the GUITexture on this object.
[Serializable]
public class Joystick : MonoBehaviour
{
	public int tapCount;
	public Vector2 position;
	public float tapTimeWindow = 0.3f;
	private float buttonOpacity = 1f;
	/// <summary>
	/// -1 means no finger is held.
	/// </summary>
	private int fingerId = -1;
	private float tapEnds;

	public float opacity
	{
		get { return buttonOpacity; }
		set
		{
			buttonOpacity = value;
			Color color = guiTexture.color;
			color.a = value;
			guiTexture.color = color;
		}
	}

	public virtual bool IsFingerDown()
	{
		return fingerId != -1;
	}

	public virtual void ResetJoystick()
	{
		fingerId = -1;
		tapCount = 0;
		position = Vector2.zero;
	}

	public virtual void Update()
	{
		GUITexture gui = guiTexture;
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && fingerId == -1 && gui.HitTest(touch.position))
			{
				fingerId = touch.fingerId;
				tapCount++;
				tapEnds = Time.realtimeSinceStartup + tapTimeWindow;
			}
			if (touch.fingerId != fingerId)
				continue;
			Rect rect = gui.GetScreenRect();
			// For a rect at x = 0 that is 100 wide, a touch at x = 75 gives (75 - 0 - 50) / 50 =
			// 0.5; touches outside the rect are clamped to ±1.
			position = new Vector2(Mathf.Clamp((touch.position.x - rect.x - rect.width / 2) / (rect.width / 2), -1, 1),
				Mathf.Clamp((touch.position.y - rect.y - rect.height / 2) / (rect.height / 2), -1, 1));
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				fingerId = -1;
				position = Vector2.zero;
			}
		}
		// Two taps within 0.3 s give tapCount 2, since the count is cleared only after the window
		// ends.
		if (fingerId == -1 && Time.realtimeSinceStartup > tapEnds)
			tapCount = 0;
	}
}

/*
 * Runs the options screen: three buttons pick a quality level, and two pairs toggle music and
 * effects. The active choice of each group is highlighted at opacity 0.7 against 0.3. A quality
 * tap only records the target and shows the loading texture; the next Update applies it, and the
 * loading texture is hidden once the level matches. Music and effects are PlayerPrefs flags where
 * 1 means muted or off.
 */
using System;
using UnityEngine;
[Serializable]
public class menuoptions : MonoBehaviour {
	public Joystick low;
	public Joystick medium;
	public Joystick high;
	public Joystick effectOn;
	public Joystick effectOff;
	public Joystick musicOn;
	public Joystick musicOff;
	public GUITexture loading;
	/// <summary>
	/// Target quality level; Update applies it whenever it differs from the current level.
	/// </summary>
	private QualityLevel setlevelto;
	/// <summary>
	/// While positive, this hides the loading texture each frame and counts down by one.
	/// </summary>
	public int hideloading;
	public virtual void Start() {
		setlevelto = QualitySettings.currentLevel;
	}
	public virtual void Update() {
		if (QualitySettings.currentLevel == QualityLevel.Fastest) {
			high.opacity = 0.3f;
			medium.opacity = 0.3f;
			low.opacity = 0.7f;
		}
		if (QualitySettings.currentLevel == QualityLevel.Good) {
			high.opacity = 0.3f;
			low.opacity = 0.3f;
			medium.opacity = 0.7f;
		}
		if (QualitySettings.currentLevel == QualityLevel.Fantastic) {
			low.opacity = 0.3f;
			medium.opacity = 0.3f;
			high.opacity = 0.7f;
		}
		if (hideloading > 0) {
			loading.enabled = false;
			hideloading--;
		}
		// Example: a tap on low in frame N sets the target and shows loading, frame N+1 applies
		// it, and frame N+2 sees a match and hides loading.
		if (setlevelto != QualitySettings.currentLevel) {
			QualitySettings.currentLevel = setlevelto;
		} else {
			loading.enabled = false;
		}
		if (low.tapCount == 1) {
			low.tapCount = 0;
			loading.enabled = true;
			setlevelto = QualityLevel.Fastest;
		}
		if (medium.tapCount == 1) {
			medium.tapCount = 0;
			loading.enabled = true;
			setlevelto = QualityLevel.Good;
		}
		if (high.tapCount == 1) {
			high.tapCount = 0;
			loading.enabled = true;
			setlevelto = QualityLevel.Fantastic;
		}
		// The flags are read before the taps, so a toggle shows its highlight on the next Update.
		if (PlayerPrefs.GetInt("musicmute") == 1) {
			musicOn.opacity = 0.3f;
			musicOff.opacity = 0.7f;
		} else {
			musicOff.opacity = 0.3f;
			musicOn.opacity = 0.7f;
		}
		if (musicOn.tapCount == 1) {
			PlayerPrefs.SetInt("musicmute", 0);
		}
		if (musicOff.tapCount == 1) {
			PlayerPrefs.SetInt("musicmute", 1);
		}
		if (PlayerPrefs.GetInt("effectoff") == 1) {
			effectOn.opacity = 0.3f;
			effectOff.opacity = 0.7f;
		} else {
			effectOff.opacity = 0.3f;
			effectOn.opacity = 0.7f;
		}
		if (effectOn.tapCount == 1) {
			PlayerPrefs.SetInt("effectoff", 0);
		}
		if (effectOff.tapCount == 1) {
			PlayerPrefs.SetInt("effectoff", 1);
		}
	}
}

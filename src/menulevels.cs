/*
 * Shows a one-time result message on the level menu. When lastposition is 1 and the current
 * level's stored progress equals the played difficulty plus one, it advances that progress and
 * shows a medal and unlock message. It then sets lastposition to 4 so the message does not repeat.
 */
using System;
using UnityEngine;
[Serializable]
public class menulevels : MonoBehaviour {
	private menudialogue dialogue;
	private string[] meddals = new string[]{"bronze", "silver", "gold"};
	private string[] difficulties = new string[]{"Medium", "Hard", "Hard"};
	public virtual void Start() {
		dialogue = (menudialogue)GameObject.Find("dialogue").GetComponent("menudialogue");
	}
	public virtual void Update() {
		if (PlayerPrefs.GetInt("lastposition") == 0) {
			PlayerPrefs.SetInt("lastposition", 4);
		}
		if (PlayerPrefs.GetInt("lastposition") == 1) {
			int difficulty = PlayerPrefs.GetInt("actualdifficulty");
			// Example: difficulty 0 with stored progress 1 names bronze and Medium and stores 2;
			// difficulty must be 0 to 2 to index these arrays.
			if (PlayerPrefs.GetInt(PlayerPrefs.GetString("actuallevel")) == difficulty + 1) {
				PlayerPrefs.SetInt("lastposition", 4);
				string message = (((((((("Congratulations! You won in " + meddals[difficulty])) + " league.\n ") + difficulties[difficulty])) + " difficulty was unlocked.")));
				PlayerPrefs.SetInt(PlayerPrefs.GetString("actuallevel"), difficulty + 2);
				dialogue.info(message);
			}
		}
	}
}

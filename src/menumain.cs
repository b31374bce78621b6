/*
 * Runs the main menu. At start it looks up the dialogue and menu buttons, seeds a first-run
 * bankroll and tutorial, and destroys the ad object when a stored code matches a hash of this
 * device's identifier. Each frame it shows queued info messages, grants a one-time like bonus and
 * keeps points non-negative. It also refreshes the points label, handles exit and turns every
 * joystick off and on around the tutorial.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
[Serializable]
public class menumain : MonoBehaviour {
	private menudialogue dialogue;
	private Joystick play;
	private Joystick multiplayer;
	private Joystick garrage;
	private Joystick options;
	private Joystick about;
	private Joystick exit;
	public GameObject adMob;
	public GameObject fblikecheck;
	public GUIText points;
	public GameObject tutorial1;
	public GameObject tutoriallast;
	private bool tutorialshow;
	private bool tutorialstart;
	public virtual void Awake()
	{
	}
	public virtual void Start() {
		dialogue = (menudialogue)GameObject.Find("dialogue").GetComponent("menudialogue");
		Application.runInBackground = true;
		Application.targetFrameRate = 60;
		// -1 is SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		// The button lookups run only when /menubuttons exists; otherwise those fields stay null.
		if (GameObject.Find("/menubuttons")) {
			play = (Joystick)GameObject.Find("/menubuttons/play").GetComponent("Joystick");
			multiplayer = (Joystick)GameObject.Find("/menubuttons/multiplayer").GetComponent("Joystick");
			garrage = (Joystick)GameObject.Find("/menubuttons/garrage").GetComponent("Joystick");
			options = (Joystick)GameObject.Find("/menubuttons/options").GetComponent("Joystick");
			about = (Joystick)GameObject.Find("/menubuttons/about").GetComponent("Joystick");
			exit = (Joystick)GameObject.Find("/menubuttons/exit").GetComponent("Joystick");
		}
		// A zero arena1 marks a first launch. It is set to 1 so this runs once, points are seeded
		// to 800, and the tutorial is queued for the first Update.
		if (PlayerPrefs.GetInt("arena1") == 0) {
			PlayerPrefs.SetInt("arena1", 1);
			PlayerPrefs.SetInt("points", 800);
			tutorialstart = true;
		}
		if (PlayerPrefs.GetInt("fbwaitforcheck") == 1) {
			PlayerPrefs.SetInt("fbwaitforcheck", 0);
			fblikecheck.SetActive(true);
		}
		// The expected code is the md5 of the device identifier with a fixed suffix, so a stored
		// value matches only on the device whose identifier produced it.
		if (PlayerPrefs.GetString("removeads") == md5((SystemInfo.deviceUniqueIdentifier + "noad"))) {
			UnityEngine.Object.Destroy(adMob);
		}
	}
	public virtual void Update() {
		// Another scene can leave a message under the info key. It is shown once and cleared, and
		// the ad check runs again at that point.
		if (PlayerPrefs.GetString("info") != string.Empty) {
			dialogue.info(PlayerPrefs.GetString("info"));
			PlayerPrefs.SetString("info", string.Empty);
			if (PlayerPrefs.GetString("removeads") == md5((SystemInfo.deviceUniqueIdentifier + "noad"))) {
				UnityEngine.Object.Destroy(adMob);
			}
		}
		// fbbonusadded makes the 2000-point bonus a one-time grant, and Save writes it
		// immediately.
		if (PlayerPrefs.GetInt("fbpageliked") == 1 && PlayerPrefs.GetInt("fbbonusadded") != 1) {
			PlayerPrefs.SetInt("fbbonusadded", 1);
			PlayerPrefs.SetInt("points", (PlayerPrefs.GetInt("points") + 2000));
			PlayerPrefs.Save();
			dialogue.info("Thanks for Like! You earned $2,000 from us.");
		}
		if (PlayerPrefs.GetInt("points") < 0) {
			PlayerPrefs.SetInt("points", 0);
		}
		// Only a label that already has text is rewritten.
		if (!string.IsNullOrEmpty(points.text)) {
			points.text = (("$ " + PlayerPrefs.GetInt("points")));
		}
		if (exit.tapCount == 1) {
			Application.Quit();
		}
		// tutorialshow latches while the last tutorial page is active, so the joysticks are
		// re-enabled once, on the frame that page turns inactive.
		if (tutoriallast.active) {
			tutorialshow = true;
		}
		if (!tutoriallast.active && tutorialshow) {
			enablejoystick();
			tutorialshow = false;
		}
		// Runs on the first Update after a first launch: every joystick is disabled before the
		// first tutorial page appears.
		if (tutorialstart) {
			tutorialstart = false;
			disablejoystick();
			tutorial1.active = true;
		}
	}
	/// <summary>
	/// Resets each Joystick in the scene and then disables it; enablejoystick enables first and
	/// then resets.
	/// </summary>
	public virtual void disablejoystick() {
		Joystick[] joysticks = UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[];
		foreach (Joystick joystick in joysticks) {
			joystick.ResetJoystick();
			joystick.enabled = false;
		}
	}
	public virtual void enablejoystick() {
		Joystick[] joysticks = UnityEngine.Object.FindObjectsOfType(typeof(Joystick)) as Joystick[];
		foreach (Joystick joystick in joysticks) {
			joystick.enabled = true;
			joystick.ResetJoystick();
		}
	}
	/// <summary>
	/// Hashes the ASCII bytes of the input with MD5 and returns the 16-byte digest as 32 lowercase
	/// hex characters; under ASCII encoding, non-ASCII characters become '?' before hashing.
	/// </summary>
	public virtual string md5(string unhashed) {
		byte[] bytes = Encoding.ASCII.GetBytes(unhashed);
		MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
		byte[] hash = ((HashAlgorithm)(provider)).ComputeHash(bytes);
		StringBuilder builder = new StringBuilder();
		{
			var hashBytes = hash;
			int hashLength = hashBytes.Length;
			for (int j = 0; j < hashLength; j++) {
				builder.Append(hash[j].ToString(("x2")));
			}
		}
		return ((string)((builder.ToString())));
	}
}

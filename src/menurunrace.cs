/*
 * Works as a race-select button that either starts an unlocked race or offers to buy a locked one.
 * PlayerPrefs stores one integer per race, keyed by levelname: 0 means locked, and a value above 0
 * means unlocked and also picks the medal texture. When a locked race is bought, "points" is
 * reduced by price through a two-step exchange with the shared menudialogue.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class menurunrace : MonoBehaviour
{
	public string levelname;
	public string publicname;
	public GUITexture meddals;
	public int price;
	public Texture[] meddaltextures;
	private menudialogue dialogue;
	private Joystick joy;
	private mouseclicked mouseclicked;
	private GUITexture loading;
	private menudifficulty difficulty;

	public menurunrace ()
	{
		price = 1000;
	}

	public virtual void Start ()
	{
		joy = ((Joystick) (gameObject.GetComponent("Joystick")));
		mouseclicked = ((mouseclicked) (Camera.mainCamera.GetComponent("mouseclicked")));
		dialogue = ((menudialogue) (GameObject.Find("dialogue").GetComponent("menudialogue")));
		difficulty = ((menudifficulty) (GameObject.Find("difficulty").GetComponent("menudifficulty")));
		loading = ((GUITexture) (GameObject.Find("/loading").GetComponent(typeof(GUITexture))));
	}
	
	public virtual void Update ()
	{
		// The stored value is used directly as an array index, so meddaltextures needs one entry
		// for every value that can be stored.
		meddals.texture = meddaltextures[PlayerPrefs.GetInt(levelname)];
		if (PlayerPrefs.GetInt(levelname) > 0) {
			if (joy.tapCount == 1) {
				joy.tapCount = 0;
				Time.timeScale = 1;
				difficulty.setdifficulty(levelname);
			}
		}
		else {
			if (joy.tapCount == 1) {
				// With 1500 points and a price of 1000, 1500 - 1000 = 500 is not negative, so a
				// purchase is offered; with 900 points, the result is -100 and only an info
				// message is shown.
				if (PlayerPrefs.GetInt("points") - price >= 0) {
					// "buywait" records which race asked for confirmation, because every race
					// button watches the same dialogue.
					PlayerPrefs.SetString("buywait", levelname);
					dialogue.confirmbuy("Buy " + publicname + "?\nCost: $ " + price);
					print("volame");
				}
				else {
					dialogue.info("You do not have enough money. \n You need " + price + " $.");
				}
				joy.tapCount = 0;
			}
		}
		// The purchase is applied only by the button whose levelname matches "buywait". Setting
		// the status to "wait" and clearing "buywait" makes it run once.
		if (dialogue.status == "buy" && PlayerPrefs.GetString("buywait") == levelname) {
			PlayerPrefs.SetInt(levelname, 1);
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") - price);
			dialogue.status = "wait";
			PlayerPrefs.SetString("buywait", string.Empty);
		}
	}
	
	public virtual void Main ()
	{
	}

}

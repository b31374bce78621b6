/*
 * Drives a garage screen that shows one car at a time and lets the player cycle cars, pick a paint
 * color, buy the car, buy stat upgrades and mark a car as the one to drive. Each Update reads
 * Joystick taps and turns them into messages or confirmations on the shared menudialogue. It then
 * reacts to that dialogue's status string once the player answers. Ownership, upgrade levels,
 * color, the selected car and points all live in PlayerPrefs, keyed by the shown car's object name
 * plus a suffix. loadparameters runs at the end of every Update to re-read the car under /menucar
 * and resize the stat bars.
 */
using System;
using UnityEngine;
[Serializable]
public class menugarrage : MonoBehaviour {
	/// <summary>
	/// textures, upgradebutton, minvalues, maxvalues, values, indexes and names are parallel per
	/// stat: the loops index them all by textures.Length, so each needs at least that many entries.
	/// </summary>
	public GUITexture[] textures;
	public Joystick[] upgradebutton;
	public Joystick[] colors;
	public int[] minvalues;
	public int[] maxvalues;
	public int[] values;
	/// <summary>
	/// Current upgrade level per stat, read from PlayerPrefs: 0 motor, 1 speed, 2 damage, 3 brake.
	/// </summary>
	public int[] indexes;
	/// <summary>
	/// names[i] becomes dialoguetype, and an upgrade is saved only when it equals a key that
	/// acceptupgrade checks (power, speed, health, brake).
	/// </summary>
	public string[] names;
	public GUIText carnamegui;
	public Joystick nextcar;
	public Joystick previouscar;
	public Joystick selectcar;
	public GUITexture selected;
	public Joystick buy;
	/// <summary>
	/// Sum of the color, next and previous tapCounts from the previous frame; while it is nonzero
	/// those buttons are ignored, so a tap held over several frames acts once.
	/// </summary>
	private int prevtap;
	/// <summary>
	/// Bar width for a 1280-pixel-wide screen; loadparameters scales it to the actual width.
	/// </summary>
	public int pixelSize = 180;
	/// <summary>
	/// Base cost; raising a stat from level index to index+1 costs upgradeprice * (index + 1).
	/// </summary>
	public int upgradeprice = 800;
	private int colorindex;
	/// <summary>
	/// car and carname are set by loadparameters from the child of /menucar.
	/// </summary>
	private carcontrol car;
	private carsettings carset;
	private carlist cars;
	private string carname = string.Empty;
	private mouseclicked mouseclicked;
	private menudialogue dialogue;
	/// <summary>
	/// Pending purchase: a names entry or "car" while a confirmation is open, empty otherwise.
	/// </summary>
	private string dialoguetype = string.Empty;
	public virtual void Update() //Update is called once per frame
	{
		// car stays null until the first loadparameters call at the end of Update, so the first
		// frame skips this block.
		if (car) {
			carnamegui.text = car.nameofcar;
			// Opacity doubles as state: 0.3 marks a stat at its last array entry and 0.7 an
			// upgradable one. The 0.28 set below marks an unowned car, and the tap loop tests
			// these exact values.
			if (indexes[0] == (car.ParamMotor).GetLength(0) - 1) {
				upgradebutton[0].opacity = 0.3f;
			} else {
				upgradebutton[0].opacity = 0.7f;
			}
			if (indexes[1] == (car.ParamSpeed_max).GetLength(0) - 1) {
				upgradebutton[1].opacity = 0.3f;
			} else {
				upgradebutton[1].opacity = 0.7f;
			}
			if (indexes[2] == (car.ParamDamage_max).GetLength(0) - 1) {
				upgradebutton[2].opacity = 0.3f;
			} else {
				upgradebutton[2].opacity = 0.7f;
			}
			if (indexes[3] == (car.ParamBrake_max).GetLength(0) - 1) {
				upgradebutton[3].opacity = 0.3f;
			} else {
				upgradebutton[3].opacity = 0.7f;
			}
			// A zero or missing PlayerPrefs entry under the car's name means it is not owned, and
			// this overrides the max-level marks.
			if (PlayerPrefs.GetInt(carname) == 0) {
				upgradebutton[0].opacity = 0.28f;
				upgradebutton[1].opacity = 0.28f;
				upgradebutton[2].opacity = 0.28f;
				upgradebutton[3].opacity = 0.28f;
			}
		}
		{
			for (int i = 0; i < textures.Length; i++) {
				// Each branch clears tapCount, so one tap opens one dialogue.
				if (upgradebutton[i].tapCount == 1) {
					dialoguetype = names[i];
					if (upgradebutton[i].opacity == 0.3f) {
						upgradebutton[i].tapCount = 0;
						dialogue.info((("You have reached the maximum level of " + names[i])) + ".");
					} else {
						if (upgradebutton[i].opacity == 0.28f) {
							upgradebutton[i].tapCount = 0;
							dialogue.info("You can't upgrade car untill you buy it.");
						} else {
							// Example: indexes[i] = 2 gives a cost of 800 * 3 = 2400, and the
							// prompt offers level 4 because shown levels are one above the index.
							if ((((upgradeprice) * ((indexes[i]) + 1)) > PlayerPrefs.GetInt("points"))) {
								upgradebutton[i].tapCount = 0;
								dialogue.info(((("You do not have enough money. \n You need " + (((upgradeprice) * ((indexes[i]) + 1)))) + " $.")));
							} else {
								upgradebutton[i].tapCount = 0;
								dialogue.confirmbuy(((((((("Upgrade " + names[i]) + " to level ") + ((indexes[i]) + 2))) + "?\nCost: $ ") + (((upgradeprice) * ((indexes[i]) + 1))))));
							}
						}
					}
				}
			}
		}
		{
			for (int i = 0; i < colors.Length; i++) {
				if (PlayerPrefs.GetInt((carname + "color")) == i) {
					colors[i].opacity = 0.5f;
				} else {
					colors[i].opacity = 0.3f;
				}
				// Saving the color and then calling loadcar applies it to the shown car.
				if (prevtap == 0 && colors[i].tapCount == 1) {
					PlayerPrefs.SetInt((carname + "color"), i);
					colors[i].opacity = 0.3f;
					carset.loadcar();
				}
			}
		}
		if (prevtap == 0 && nextcar.tapCount == 1) {
			// Wraps around: with three cars, next from index 2 gives 0, and previous from 0 gives
			// 2.
			if ((cars.cars).GetLength(0) - 1 == carset.carindex) {
				carset.carindex = 0;
			} else {
				carset.carindex = carset.carindex + 1;
			}
			carset.loadcar();
		}
		if (prevtap == 0 && previouscar.tapCount == 1) {
			if (carset.carindex == 0) {
				carset.carindex = (cars.cars).GetLength(0) - 1;
			} else {
				carset.carindex = carset.carindex - 1;
			}
			carset.loadcar();
		}
		if (selectcar.tapCount == 1) {
			PlayerPrefs.SetInt("selectedcar", carset.carindex);
			selectcar.tapCount = 0;
		}
		// menudialogue reports the player's answer through status, and both branches reset it to
		// wait so each answer is handled once.
		if (dialogue.status == "buy" && dialoguetype != string.Empty) {
			acceptupgrade(dialoguetype);
		}
		if (dialogue.status == "cancel" && dialoguetype != string.Empty) {
			dialoguetype = string.Empty;
			dialogue.status = "wait";
		}
		// Three button states: an unowned car shows buy and hides select and the selected marker.
		// An owned car that is already selected shows only the marker, and any other owned car
		// shows only select.
		if (PlayerPrefs.GetInt(carname) == 0) {
			Color buyColor = ((GUITexture)(((Component)(buy)).GetComponent(typeof(GUITexture)))).color;
			buyColor.a = 0.7f;
			((GUITexture)(((Component)(buy)).GetComponent(typeof(GUITexture)))).color = buyColor;
			buy.enabled = true;
			Color selectedColor = selected.color;
			selectedColor.a = 0;
			selected.color = selectedColor;
			Color selectColor = ((GUITexture)(((Component)(selectcar)).GetComponent(typeof(GUITexture)))).color;
			selectColor.a = 0;
			((GUITexture)(((Component)(selectcar)).GetComponent(typeof(GUITexture)))).color = selectColor;
			selectcar.enabled = false;
		} else {
			if (carset.carindex == PlayerPrefs.GetInt("selectedcar")) {
				Color buyColor = ((GUITexture)(((Component)(buy)).GetComponent(typeof(GUITexture)))).color;
				buyColor.a = 0;
				((GUITexture)(((Component)(buy)).GetComponent(typeof(GUITexture)))).color = buyColor;
				buy.enabled = false;
				Color selectColor = ((GUITexture)(((Component)(selectcar)).GetComponent(typeof(GUITexture)))).color;
				selectColor.a = 0;
				((GUITexture)(((Component)(selectcar)).GetComponent(typeof(GUITexture)))).color = selectColor;
				selectcar.enabled = false;
				Color selectedColor = selected.color;
				selectedColor.a = 0.5f;
				selected.color = selectedColor;
			} else {
				Color buyColor = ((GUITexture)(((Component)(buy)).GetComponent(typeof(GUITexture)))).color;
				buyColor.a = 0;
				((GUITexture)(((Component)(buy)).GetComponent(typeof(GUITexture)))).color = buyColor;
				buy.enabled = false;
				Color selectColor = ((GUITexture)(((Component)(selectcar)).GetComponent(typeof(GUITexture)))).color;
				selectColor.a = 0.7f;
				((GUITexture)(((Component)(selectcar)).GetComponent(typeof(GUITexture)))).color = selectColor;
				selectcar.enabled = true;
				Color selectedColor = selected.color;
				selectedColor.a = 0;
				selected.color = selectedColor;
			}
		}
		// Buying a car reuses the confirmation flow with dialoguetype "car", which acceptupgrade
		// handles.
		if (buy.tapCount == 1) {
			dialoguetype = "car";
			if (car.price > PlayerPrefs.GetInt("points")) {
				buy.tapCount = 0;
				dialogue.info(((("You do not have enough money for this car. \n You need " + car.price)) + " $."));
			} else {
				buy.tapCount = 0;
				dialogue.confirmbuy((("Do you want do buy " + car.nameofcar + "?\nCost: $ ") + car.price));
			}
		}
		loadparameters();
		// Recomputed last so the next frame's checks see this frame's taps.
		prevtap = 0;
		{
			for (int i = 0; i < colors.Length; i++) {
				prevtap += colors[i].tapCount;
			}
		}
		prevtap += nextcar.tapCount + previouscar.tapCount;
	}
	public virtual void Start() {
		this.mouseclicked = (mouseclicked)GameObject.Find("Main Camera").GetComponent("mouseclicked");
		dialogue = (menudialogue)GameObject.Find("dialogue").GetComponent("menudialogue");
		cars = (carlist)GameObject.Find("/carlist").GetComponent(typeof(carlist));
		carset = (carsettings)GameObject.Find("/menucar").GetComponent(typeof(carsettings));
		// A nonzero PlayerPrefs entry under a car's object name is the ownership flag, so this
		// marks the object named dongy(Clone) as owned.
		PlayerPrefs.SetInt("dongy(Clone)", 1);
	}
	public virtual void loadparameters() {
		// Example: pixelSize 180 on a 1920-wide screen gives 180 / 1280 * 1920 = 270 pixels for a
		// full bar.
		float barWidth = pixelSize / 1280f * Screen.width;
		var menucar = GameObject.Find("/menucar").transform;
		// With several children, the last one enumerated wins.
		foreach (Transform child in menucar) {
			car = (carcontrol)child.GetComponent(typeof(carcontrol));
			carname = child.name;
		}
		indexes[0] = PlayerPrefs.GetInt((carname + "motor"));
		indexes[1] = PlayerPrefs.GetInt((carname + "speed"));
		indexes[2] = PlayerPrefs.GetInt((carname + "damage"));
		indexes[3] = PlayerPrefs.GetInt((carname + "brake"));
		colorindex = PlayerPrefs.GetInt((carname + "color"));
		// Each stored level indexes the car's parameter arrays, so it must stay below their
		// length; the max-level check in Update stops upgrades at the last entry.
		values[0] = car.ParamMotor[indexes[0]];
		values[1] = car.ParamSpeed_max[indexes[1]];
		values[2] = car.ParamDamage_max[indexes[2]];
		values[3] = car.ParamBrake_max[indexes[3]];
		{
			for (int i = 0; i < textures.Length; i++) {
				// InverseLerp clamps to 0..1, so a value halfway between min and max fills 135 of
				// the 270 pixels above.
				float width = Mathf.InverseLerp(minvalues[i], maxvalues[i], values[i]) * barWidth;
				Rect inset = textures[i].pixelInset;
				inset.width = width;
				textures[i].pixelInset = inset;
			}
		}
	}
	/// <summary>
	/// Saves the next level for the matching stat and deducts the same price the prompt showed. A
	/// type that matches no key changes no prefs but still clears the pending purchase and resets
	/// the dialogue.
	/// </summary>
	public virtual void acceptupgrade(object type) {
		if (object.Equals(type, "power")) {
			PlayerPrefs.SetInt((carname + "motor"), indexes[0] + 1);
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") - ((upgradeprice) * ((indexes[0]) + 1)));
		}
		if (object.Equals(type, "speed")) {
			PlayerPrefs.SetInt((carname + "speed"), indexes[1] + 1);
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") - ((upgradeprice) * ((indexes[1]) + 1)));
		}
		if (object.Equals(type, "health")) {
			PlayerPrefs.SetInt((carname + "damage"), indexes[2] + 1);
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") - ((upgradeprice) * ((indexes[2]) + 1)));
		}
		if (object.Equals(type, "brake")) {
			PlayerPrefs.SetInt((carname + "brake"), indexes[3] + 1);
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") - ((upgradeprice) * ((indexes[3]) + 1)));
		}
		if (object.Equals(type, "car")) {
			// Setting the car's name key to 1 marks it as owned.
			PlayerPrefs.SetInt(carname, 1);
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") - car.price);
		}
		dialoguetype = string.Empty;
		// Reloading here shows the new level in the bars and indexes before the next Update.
		loadparameters();
		dialogue.status = "wait";
	}
}

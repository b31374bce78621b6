// Stands in for the game's "arena1" scene, which is not here: its layout and values (rider names) are invented.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Index 0 is the player's rider; indexes 1 to 3 go to the three opponents in order.
	/// </summary>
	static readonly string[] riders = { "You", "Rusty", "Crusher", "Hammer" };

	static void Arena()
	{
		// With a null parent, Carlist makes "carlist" a root object.
		Carlist(null);
		GameObject player = Holder("player", riders[0], new Vector3(0, 0, 0), new Color(0, 1, 0, 1));
		GameObject[] oponents = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// x is 30*(i-1), so the opponents stand at x = -30, 0 and 30, all at z = 40, with red
			// map points.
			oponents[i] = Holder("opnt", riders[i + 1], new Vector3(30 * (i - 1), 0, 40), new Color(1, 0, 0, 1));
			// Opponents get carindex 1, 2 and 3; the player's holder keeps whatever carindex
			// carsettings starts with.
			oponents[i].GetComponent<carsettings>().carindex = i + 1;
		}

		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<mouseclicked>();
		// One damage-data component per car, in the same order as carnames in Cars.cs.
		foreach (System.Type data in new[] { typeof(dongydamagedata), typeof(caroldamagedata), typeof(calderadamagedata), typeof(haizlerdamagedata) })
			camera.AddComponent(data);
		mycamera follow = camera.AddComponent<mycamera>();
		follow.car = player;
		follow.posun = -90;
		camera.AddComponent<NetworkView>();
		general race = camera.AddComponent<general>();
		race.player = player;
		race.oponents = oponents;
		// Fills each slot of the mpplayers array that general holds, so that no slot stays null.
		for (int i = 0; i < race.mpplayers.Length; i++) race.mpplayers[i] = new PlayerInformation();

		GameObject controls = new GameObject("controls");
		Button(controls, "left", 0.08f, 0.12f);
		Button(controls, "right", 0.2f, 0.12f);
		Button(controls, "reverse", 0.68f, 0.12f);
		Button(controls, "brake", 0.8f, 0.12f);
		Button(controls, "accelerate", 0.92f, 0.12f);
		Button(controls, "pause", 0.95f, 0.92f);
		GameObject damage = Child(controls, "damage");
		damage.transform.position = new Vector3(0, 0.95f, 0);
		// The inset starts Screen.width pixels to the right of x = 0, which is the right edge of
		// the screen.
		damage.AddComponent<GUITexture>().pixelInset = new Rect(Screen.width, -10, 300, 20);

		GameObject gui = new GameObject("gui");
		Text(gui, "points", "$ 0");
		GameObject labels = Child(gui, "labels");
		Text(labels, "ranks");
		Text(labels, "names");

		GameObject finnish = new GameObject("finnish");
		Text(finnish, "finnishtext");
		Text(finnish, "finnishtextnames");
		Text(finnish, "finnishtitle", "FINISH");
		Button(finnish, "restart", 0.4f, 0.1f).AddComponent<restartlevel>();
		Button(finnish, "menu", 0.6f, 0.1f).AddComponent<menurunlevel>().levelname = "game";
		// Deactivates only the children of "finnish", so the panel starts hidden while its root
		// stays active.
		MenuHide(finnish);

		GameObject pause = new GameObject("pause");
		menupause menu = pause.AddComponent<menupause>();
		// The absolute path finds the pause button made under "controls" above; building this
		// block before "controls" would make Find return null.
		menu.pausebutton = GameObject.Find("/controls/pause").GetComponent<Joystick>();
		menu.resumebutton = Button(pause, "resume", 0.5f, 0.6f).GetComponent<Joystick>();
		Button(pause, "restart", 0.5f, 0.45f).AddComponent<restartlevel>();
		Button(pause, "menu", 0.5f, 0.3f).AddComponent<menurunlevel>().levelname = "game";
		MenuHide(pause);

		GameObject names = new GameObject("labels");
		// Four labels, one for the player and one for each opponent; each starts inactive with its
		// objectlabel disabled.
		for (int i = 0; i < 4; i++) {
			GUIText label = Text(names, "label" + i);
			label.gameObject.AddComponent<objectlabel>().enabled = false;
			label.gameObject.active = false;
		}

		GameObject loading = new GameObject("loading");
		loading.transform.position = new Vector3(0.5f, 0.5f, 0);
		loading.AddComponent<GUITexture>().enabled = false;

		// tutorial holds the "page" child, not the root; the ok button hides the root, which takes
		// the whole tutorial away.
		GameObject tutorial = Child(new GameObject("tutorial"), "page");
		Text(tutorial, "text", "Crash the other cars. The last car running wins.");
		Button(tutorial, "ok", 0.5f, 0.2f).AddComponent<menushowobject>().hide = tutorial.transform.parent.gameObject;
		tutorial.active = false;
		race.tutorial = tutorial;

		race.advert = new GameObject("advert");
		Button(race.advert, "banner", 0.5f, 0.5f).AddComponent<advertclickcheck>();
		race.adverttime = Text(race.advert, "time");
		MenuHide(race.advert);
	}

	/// <summary>
	/// Holder makes an empty object at the given position that carries only a carsettings with the
	/// rider name and map colour.
	/// </summary>
	static GameObject Holder(string name, string rider, Vector3 position, Color mappointcolor)
	{
		GameObject holder = new GameObject(name);
		holder.transform.position = position;
		carsettings settings = holder.AddComponent<carsettings>();
		settings.rider = rider;
		settings.mappointcolor = mappointcolor;
		return holder;
	}
}

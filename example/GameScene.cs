// Stands in for the game's "game" scene, which is not here: its layout and values (garage ranges, tutorial text) are invented.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the main-menu scene. Each panel is filled, then hidden with MenuHide, and only then
	/// is its opening button wired with MenuShow, so the button that opens a panel must be created
	/// first and wired after it.
	/// </summary>
	static void Game()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 4, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<mouseclicked>();
		foreach (System.Type data in new[] { typeof(dongydamagedata), typeof(caroldamagedata), typeof(calderadamagedata), typeof(haizlerdamagedata) }) {
			// The fields are set by name through reflection, so each of these four types must
			// declare public fields called range and crashedmesh.
			Component d = camera.AddComponent(data);
			data.GetField("range").SetValue(d, new UnityScript.Lang.Array());
			data.GetField("crashedmesh").SetValue(d, new UnityScript.Lang.Array());
		}
		menucamera view = camera.AddComponent<menucamera>();
		view.look = new GameObject("look").transform;
		// Three camera spots for the menu and two for the garage, each a separate root object.
		view.position = new Transform[] { MenuPoint("menuview1", -8, 3, -8), MenuPoint("menuview2", 8, 3, -8), MenuPoint("menuview3", 0, 4, -10) };
		view.garrageposition = new Transform[] { MenuPoint("garrageview1", -4, 2, -5), MenuPoint("garrageview2", 4, 2, -5) };
		// caronly starts inactive.
		Child(camera, "caronly").active = false;

		GameObject menubuttons = new GameObject("menubuttons");
		GameObject play = Button(menubuttons, "play", 0.1f, 0.5f);
		Button(menubuttons, "multiplayer", 0.2f, 0.5f).AddComponent<menurunlevel>().levelname = "multiplayer";
		GameObject garragebutton = Button(menubuttons, "garrage", 0.3f, 0.5f);
		GameObject optionsbutton = Button(menubuttons, "options", 0.4f, 0.5f);
		GameObject aboutbutton = Button(menubuttons, "about", 0.5f, 0.5f);
		Button(menubuttons, "exit", 0.6f, 0.5f);

		GameObject menu = new GameObject("menumain");
		menumain main = menu.AddComponent<menumain>();
		main.points = Text(menu, "points", "$ 0");
		GameObject tutorial = new GameObject("tutorial");
		GameObject firstpage = Child(tutorial, "firstpage"), lastpage = Child(tutorial, "lastpage");
		main.tutorial1 = Button(firstpage, "tutorial1", 0.7f, 0.3f);
		main.tutoriallast = Button(lastpage, "tutoriallast", 0.7f, 0.3f);
		// The first tutorial button shows lastpage and hides firstpage; the last button only hides
		// lastpage, because it has nothing to show.
		MenuShow(main.tutorial1, lastpage, firstpage);
		MenuShow(main.tutoriallast, null, lastpage);
		// Both tutorial buttons start inactive, while their pages stay active.
		main.tutorial1.active = main.tutoriallast.active = false;
		// A null parent makes adMob a root object.
		main.adMob = Button(null, "adMob", 0.5f, 0.04f);
		main.adMob.AddComponent<advertclickcheck>();
		main.fblikecheck = new GameObject("fblikecheck");
		main.fblikecheck.active = false;

		GameObject dialogueobject = new GameObject("dialogue");
		menudialogue dialogue = dialogueobject.AddComponent<menudialogue>();
		dialogue.ok = Button(dialogueobject, "ok", 0.5f, 0.3f);
		dialogue.buy = Button(dialogueobject, "buy", 0.4f, 0.3f);
		dialogue.cancel = Button(dialogueobject, "cancel", 0.6f, 0.3f);
		dialogue.guitext = Text(dialogueobject, "guitext").gameObject;
		dialogue.back = Child(dialogueobject, "back");
		dialogue.back.AddComponent<GUITexture>();
		MenuHide(dialogueobject);

		GUITexture loading = new GameObject("loading").AddComponent<GUITexture>();
		loading.enabled = false;

		Carlist(null);
		// menucar gets a carsettings with default values.
		new GameObject("menucar").AddComponent<carsettings>();

		GameObject garrage = new GameObject("garrage");
		menugarrage shop = garrage.AddComponent<menugarrage>();
		// names, minvalues, maxvalues, values and indexes share one index; power runs from 30 to
		// 75 and speed from 300 to 450, the range spanned by Levels in Cars.cs.
		shop.names = new string[] { "power", "speed", "health", "brake" };
		shop.minvalues = new int[] { 30, 300, 200, 80 };
		shop.maxvalues = new int[] { 75, 450, 500, 140 };
		shop.values = new int[4];
		shop.indexes = new int[4];
		shop.textures = new GUITexture[4];
		shop.upgradebutton = new Joystick[4];
		for (int i = 0; i < 4; i++) {
			shop.textures[i] = Child(garrage, shop.names[i] + "bar").AddComponent<GUITexture>();
			// The rows drop by 0.15: y is 0.7, 0.55, 0.4 and 0.25 for i = 0 to 3.
			shop.textures[i].transform.position = new Vector3(0.65f, 0.7f - 0.15f * i, 0);
			shop.textures[i].pixelInset = new Rect(-90, -10, 180, 20);
			shop.upgradebutton[i] = Button(garrage, shop.names[i], 0.9f, 0.7f - 0.15f * i).GetComponent<Joystick>();
		}
		shop.colors = new Joystick[4];
		for (int i = 0; i < 4; i++)
			shop.colors[i] = Button(garrage, "colour" + (i + 1), 0.2f + 0.1f * i, 0.15f).GetComponent<Joystick>();
		shop.carnamegui = Text(garrage, "carname");
		shop.nextcar = Button(garrage, "next", 0.7f, 0.5f).GetComponent<Joystick>();
		shop.previouscar = Button(garrage, "previous", 0.2f, 0.5f).GetComponent<Joystick>();
		shop.selectcar = Button(garrage, "select", 0.7f, 0.15f).GetComponent<Joystick>();
		shop.selected = Child(garrage, "selected").AddComponent<GUITexture>();
		shop.selected.transform.position = new Vector3(0.7f, 0.15f, 0);
		shop.buy = Button(garrage, "buy", 0.8f, 0.15f).GetComponent<Joystick>();
		// The back button is added before MenuHide, so it is hidden with the rest of the garage; a
		// child added after MenuHide would stay active.
		MenuShow(Button(garrage, "backfromgarrage", 0.1f, 0.85f), menubuttons, garrage);
		MenuHide(garrage);
		MenuShow(garragebutton, garrage, menubuttons);

		GameObject levels = new GameObject("levels");
		levels.AddComponent<menulevels>();
		GameObject arena = Button(levels, "arena1", 0.2f, 0.7f);
		menurunrace race = arena.AddComponent<menurunrace>();
		race.levelname = "arena1";
		race.publicname = "Arena 1";
		race.meddals = Child(arena, "medal").AddComponent<GUITexture>();
		// Five medal textures; which index is shown is decided by menurunrace.
		race.meddaltextures = new Texture[] { MenuTexture("locked"), MenuTexture("nomedal"), MenuTexture("bronze"), MenuTexture("silver"), MenuTexture("gold") };
		MenuShow(Button(levels, "back", 0.1f, 0.15f), menubuttons, levels);
		MenuHide(levels);
		MenuShow(play, levels, menubuttons);

		GameObject difficultyobject = new GameObject("difficulty");
		menudifficulty picker = difficultyobject.AddComponent<menudifficulty>();
		picker.easy = Button(difficultyobject, "easy", 0.3f, 0.5f).GetComponent<Joystick>();
		picker.medium = Button(difficultyobject, "medium", 0.4f, 0.5f).GetComponent<Joystick>();
		picker.hard = Button(difficultyobject, "hard", 0.5f, 0.5f).GetComponent<Joystick>();
		picker.back = Child(difficultyobject, "back");
		picker.back.AddComponent<GUITexture>();
		// The back button is handed over as an array of one.
		picker.backbutton = new Joystick[] { Button(difficultyobject, "backbutton", 0.1f, 0.3f).GetComponent<Joystick>() };
		MenuHide(difficultyobject);

		GameObject optionspanel = new GameObject("optionspanel");
		menuoptions settings = optionspanel.AddComponent<menuoptions>();
		settings.low = Button(optionspanel, "low", 0.3f, 0.7f).GetComponent<Joystick>();
		settings.medium = Button(optionspanel, "medium", 0.4f, 0.7f).GetComponent<Joystick>();
		settings.high = Button(optionspanel, "high", 0.5f, 0.7f).GetComponent<Joystick>();
		settings.effectOn = Button(optionspanel, "effecton", 0.3f, 0.55f).GetComponent<Joystick>();
		settings.effectOff = Button(optionspanel, "effectoff", 0.4f, 0.55f).GetComponent<Joystick>();
		settings.musicOn = Button(optionspanel, "musicon", 0.3f, 0.4f).GetComponent<Joystick>();
		settings.musicOff = Button(optionspanel, "musicoff", 0.4f, 0.4f).GetComponent<Joystick>();
		// Reuses the loading texture made at the top, so both the options panel and this scene
		// refer to the same object.
		settings.loading = loading;
		MenuShow(Button(optionspanel, "back", 0.1f, 0.85f), menubuttons, optionspanel);
		MenuHide(optionspanel);
		MenuShow(optionsbutton, optionspanel, menubuttons);
		GameObject music = new GameObject("music");
		music.AddComponent<AudioSource>();
		music.AddComponent<musicmute>();

		GameObject store = new GameObject("store");
		StoreBtns storebuttons = store.AddComponent<StoreBtns>();
		// The store group is never hidden here, so its buttons show on the main menu.
		storebuttons.removeAdsBtn = Button(store, "removeads", 0.8f, 0.85f).GetComponent<Joystick>();
		storebuttons.addCoinsBtn = Button(store, "addcoins", 0.9f, 0.85f).GetComponent<Joystick>();

		GameObject aboutpanel = new GameObject("aboutpanel");
		Button(aboutpanel, "donate", 0.3f, 0.7f).AddComponent<donate>();
		GameObject facebook = Button(aboutpanel, "facebook", 0.4f, 0.7f);
		loadfacebook like = facebook.AddComponent<loadfacebook>();
		like.button = facebook.GetComponent<Joystick>();
		// Shares menumain's fblikecheck object rather than making a new one.
		like.fblikecheck = main.fblikecheck;
		Button(aboutpanel, "removeads", 0.5f, 0.7f).AddComponent<removeadsbtn>();
		MenuShow(Button(aboutpanel, "back", 0.1f, 0.85f), menubuttons, aboutpanel);
		MenuHide(aboutpanel);
		MenuShow(aboutbutton, aboutpanel, menubuttons);
	}

	static Transform MenuPoint(string name, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g.transform;
	}

	/// <summary>
	/// show or hide may be null; menushowobject is given whatever is passed.
	/// </summary>
	static void MenuShow(GameObject button, GameObject show, GameObject hide)
	{
		menushowobject s = button.AddComponent<menushowobject>();
		s.show = show;
		s.hide = hide;
	}

	/// <summary>
	/// Iterating a Transform visits direct children only, so the group itself stays active and the
	/// active flags of deeper descendants are left unchanged.
	/// </summary>
	static void MenuHide(GameObject group)
	{
		foreach (Transform t in group.transform)
			t.gameObject.active = false;
	}

	static Texture MenuTexture(string name)
	{
		Texture t = new Texture();
		t.name = name;
		return t;
	}
}

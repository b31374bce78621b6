/*
 * Runs a car demolition match in one of two modes, chosen in Start by whether a network session is
 * active. In multiplayer, peers swap slot ids and car settings through RPCs, build every car, wait
 * until all are ready, and then broadcast the local car's state each frame. In single player,
 * three computer opponents are steered toward chosen target cars. Each frame the active mode works
 * out every car's damage ratio and sorts the parallel names, damages and cars arrays by it. It
 * then writes the ranking text and ends the match once, saving the score to PlayerPrefs, when the
 * local car or all rival cars are wrecked.
 */
using System.Security.Cryptography;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Text;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class general : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// In single player this becomes its last child, which carries carcontrol, while carsettings
	/// sits on its parent; in multiplayer carsettings is read from this object and carcontrol from
	/// its children.
	/// </summary>
	public GameObject player;
	/// <summary>
	/// In multiplayer, opponent i-1 hosts network slot i; single player calls carhandler on indices
	/// 0 to 2, so three entries are expected.
	/// </summary>
	public GameObject[] oponents;
	[System.NonSerialized]
	public static int skidcount = 1;
	/// <summary>
	/// names, damages and cars are parallel: index k of each describes the same car, and sort swaps
	/// all three together to keep that true.
	/// </summary>
	public string[] names = new string[4];
	public float[] damages = new float[4];
	public GameObject[] cars = new GameObject[4];
	public GameObject tutorial;
	public GameObject advert;
	public GUIText adverttime;
	GUIText ranks;
	GUIText ordering;
	bool finnished;
	bool tutorialshow;
	/// <summary>
	/// Countdown in seconds until opponents pick new targets; reset to 5 after each pick, or to 15
	/// after all are sent at the player.
	/// </summary>
	public float timetoload;
	/// <summary>
	/// Seconds since any opponent last targeted the player; past 20 it forces every opponent onto
	/// the player.
	/// </summary>
	public float timewithoutcrash;
	/// <summary>
	/// targets[i] is the car that opponent i chases.
	/// </summary>
	public GameObject[] targets = new GameObject[3];
	/// <summary>
	/// Any non-empty value ends a multiplayer match and becomes the finish screen title.
	/// </summary>
	public string closemessage = string.Empty;
	/// <summary>
	/// Seconds left on the advert; set to -2000 once the advert is removed, so the removal branch,
	/// which needs a value above -1000, runs at most once.
	/// </summary>
	float advertwait;
	float advertwaittotal = 10.0f;
	/// <summary>
	/// Real time at which the advert countdown began.
	/// </summary>
	float advertloadedtime;
	public virtual void Update()
	{
		if (multiplayer)
		{
			UpdateMultiplayer();
		}
		else
		{
			UpdateSingleplayer();
		}
	}

	public virtual void Start()
	{
		Application.runInBackground = true;
		Application.targetFrameRate = 60;
		// A peer type other than Disconnected means a network session is already open when this
		// scene loads.
		if (Network.peerType != NetworkPeerType.Disconnected)
		{
			multiplayer = true;
			StartMultiplayer();
		}
		else
		{
			StartSingleplayer();
		}
	}

	/// <summary>
	/// Until mpcarsloaded is set, this runs a loading phase every frame: it builds the cars whose
	/// settings have arrived, announces readiness, and starts the game once all checked slots are
	/// ready. After that it only broadcasts the local car state and scores.
	/// </summary>
	public virtual void UpdateMultiplayer()
	{
		if (!mpcarsloaded)
		{
			// Slot 0 drives the player object and slot i drives oponents[i-1]. carcontrol is
			// looked up only after loadcar has built the car, so the lookup has to come second.
			if (mpplayers[0].loaded && !mpplayers[0].carloaded)
			{
				((carsettings)player.GetComponent(typeof(carsettings))).motorindex = mpplayers[0].motorindex;
				((carsettings)player.GetComponent(typeof(carsettings))).speedindex = mpplayers[0].speedindex;
				((carsettings)player.GetComponent(typeof(carsettings))).damageindex = mpplayers[0].damageindex;
				((carsettings)player.GetComponent(typeof(carsettings))).brakeindex = mpplayers[0].brakeindex;
				((carsettings)player.GetComponent(typeof(carsettings))).colorindex = mpplayers[0].colorindex;
				((carsettings)player.GetComponent(typeof(carsettings))).carindex = mpplayers[0].car;
				((carsettings)player.GetComponent(typeof(carsettings))).rider = mpplayers[0].playerName;
				((carsettings)player.GetComponent(typeof(carsettings))).loadcar();
				mpplayers[0].carobject = ((carcontrol)player.transform.GetComponentInChildren(typeof(carcontrol))).gameObject;
				mpplayers[0].carcontrol = (carcontrol)player.transform.GetComponentInChildren(typeof(carcontrol));
				// Marks the slot as built so the car is not built again on the next frame.
				mpplayers[0].carloaded = true;
			}

			for (int i = 1; i < mpplayers.Length; i++)
			{
				if (mpplayers[i].loaded && !mpplayers[i].carloaded)
				{
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).motorindex = mpplayers[i].motorindex;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).speedindex = mpplayers[i].speedindex;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).damageindex = mpplayers[i].damageindex;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).brakeindex = mpplayers[i].brakeindex;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).colorindex = mpplayers[i].colorindex;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).carindex = mpplayers[i].car;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).rider = mpplayers[i].playerName;
					((carsettings)oponents[i - 1].GetComponent(typeof(carsettings))).loadcar();
					mpplayers[i].carobject = ((carcontrol)oponents[i - 1].transform.GetComponentInChildren(typeof(carcontrol))).gameObject;
					mpplayers[i].carcontrol = (carcontrol)oponents[i - 1].transform.GetComponentInChildren(typeof(carcontrol));
					mpplayers[i].carloaded = true;
				}
			}

			// Checks slots 0 through Network.connections.Length inclusive; for example, two
			// connections means slots 0, 1 and 2.
			mplocalcarsloaded = true;
			for (int i = 0; i <= Network.connections.Length; i++)
			{
				if (!mpplayers[i].carloaded)
				{
					mplocalcarsloaded = false;
				}
			}

			if (mplocalcarsloaded)
			{
				// Sent every frame once local cars are built; on every peer, readytostart sets the
				// ready flag for this peer's slot.
				networkView.RPC("readytostart", RPCMode.All, mpmyindex);
			}

			print(Network.peerType);
			// While loading, the server reassigns slots every frame: itself as 0 and connection i
			// as i+1. The peer whose NetworkPlayer matches takes that slot in setid.
			if (Network.peerType == NetworkPeerType.Server)
			{
				networkView.RPC("setid", RPCMode.All, 0, Network.player, false);
				for (int i = 0; i < Network.connections.Length; i++)
				{
					networkView.RPC("setid", RPCMode.All, i + 1, Network.connections[i], false);
				}
			}

			// The game starts only when every checked slot is both ready and built.
			mpcarsloaded = true;
			for (int i = 0; i <= Network.connections.Length; i++)
			{
				if (!mpplayers[i].ready || !mpplayers[i].carloaded)
				{
					mpcarsloaded = false;
				}
			}

			if (mpcarsloaded)
			{
				for (int i = 0; i < mpplayers.Length; i++)
				{
					if (mpplayers[i].carloaded)
					{
						// Settings are broadcast again so that all peers hold the same values
						// before the start. Name labels are shown only for the other players'
						// cars.
						networkView.RPC("loadcar", RPCMode.All, i, mpplayers[i].car, mpplayers[i].playerName, mpplayers[i].motorindex, mpplayers[i].speedindex, mpplayers[i].damageindex, mpplayers[i].brakeindex, mpplayers[i].colorindex);
						if (i != mpmyindex)
						{
							mplabels[i].gameObject.active = true;
							mplabels[i].target = mpplayers[i].carobject.transform;
							((GUIText)mplabels[i].gameObject.GetComponent(typeof(GUIText))).text = mpplayers[i].playerName;
						}
					}
				}

				// startgame attaches the camera and sets timeScale back to 1, which
				// StartMultiplayer set to 0.
				networkView.RPC("startgame", RPCMode.All);
			}
		}
		else
		{
			// With RPCMode.All the sender also receives this call; updatecar applies the pose and
			// inputs only to other players' slots.
			networkView.RPC("updatecar", RPCMode.All, mpmyindex, mpplayers[mpmyindex].carcontrol.damage, mpplayers[mpmyindex].carobject.transform.position, mpplayers[mpmyindex].carobject.transform.rotation, mpplayers[mpmyindex].carcontrol.motor, mpplayers[mpmyindex].carcontrol.steer, mpplayers[mpmyindex].carobject.rigidbody.velocity);
			mpscore();
		}
	}

	public virtual void StartMultiplayer()
	{
		Screen.sleepTimeout = 0;
		Network.isMessageQueueRunning = true;
		// Freezes the game clock until startgame runs.
		Time.timeScale = 0;
		int i = 0;
		// Fills mplabels in child order; the array holds four entries.
		foreach (Transform child in GameObject.Find("/labels").transform)
		{
			mplabels[i] = (objectlabel)child.GetComponent(typeof(objectlabel));
			mplabels[i].enabled = true;
			i++;
		}
	}

	/// <summary>
	/// Copies loaded slots, in order, into the ranking arrays and detonates any car at or past full
	/// damage. It then shrinks the arrays to the loaded count, j, so that sort and the text loop
	/// cover only those cars.
	/// </summary>
	public virtual void mpscore()
	{
		int f = 0;
		int j = 0;
		foreach (PlayerInformation x in mpplayers)
		{
			if (x.carloaded == true)
			{
				names[j] = x.playerName;
				cars[j] = x.carobject;
				damages[j] = x.carcontrol.damage / x.carcontrol.damage_max;
				if (!(damages[j] < 1))
				{
					f++;
					x.carcontrol.detonate();
				}

				j++;
			}
		}

		System.Array.Resize(ref names, j);
		System.Array.Resize(ref damages, j);
		System.Array.Resize(ref cars, j);
		// Read before sort, which reorders the arrays.
		float v = damages[mpmyindex];
		sort();
		// Ends on a wrecked local car, on all but one car wrecked (four cars with f = 3), or on a
		// disconnect message.
		if (v >= 1 || f == (j - 1) || closemessage != string.Empty)
		{
			mpfinnish();
		}

		j = 0;
		string l = string.Empty;
		string m = string.Empty;
		foreach (string o in names)
		{
			// Damage ratio as a truncated percent: 0.756 gives 75.
			int n = (int)(damages[j] * 100);
			l = l + n + "% \n";
			m = m + o + "\n";
			if (ranks)
			{
				ranks.text = l;
				ordering.text = m;
			}

			j++;
		}
	}

	/// <summary>
	/// Sorting puts the least damaged car first, so the index of the local car plus one is its
	/// place.
	/// </summary>
	public virtual void mpfinnish()
	{
		if (!finnished)
		{
			int position = 0;
			for (int i = 0; i < cars.Length; i++)
			{
				if (cars[i] == mpplayers[mpmyindex].carobject)
				{
					position = i + 1;
				}
			}

			foreach (Transform child in GameObject.Find("/finnish").transform)
			{
				child.gameObject.active = true;
			}

			((Joystick)GameObject.Find("/finnish/restart").GetComponent(typeof(Joystick))).opacity = 0.3f;
			((restartlevel)GameObject.Find("/finnish/restart").GetComponent(typeof(restartlevel))).enabled = false;
			foreach (Transform child in GameObject.Find("/controls").transform)
			{
				child.gameObject.active = false;
			}

			foreach (Transform child in GameObject.Find("/gui").transform)
			{
				child.gameObject.active = false;
			}

			int pointmp = mpplayers[mpmyindex].carcontrol.points;
			// Example: with 4 cars, first place and difficulty 0, the bonus is (4-1)*40*1 = 120;
			// last place gets 0.
			int posbonusmp = ((cars.Length - position) * 40) * (PlayerPrefs.GetInt("actualdifficulty") + 1);
			int totalmp = pointmp + posbonusmp;
			// 125 seconds formats as "2m 5s".
			string timefrommp = System.Convert.ToString(Mathf.Floor(Time.timeSinceLevelLoad / 60)) + "m " + Mathf.Floor(Time.timeSinceLevelLoad % 60) + "s";
			string finnishnamesmp = "Position:\n\nTime:\n\n\nDemolition score:\n\nPosition bonus:\n\n\nTotal:";
			String finnishtextmp = "                                            " + position + ". place\n\n" + timefrommp + "\n\n\n$" + pointmp + "\n\n+ $" + posbonusmp + "\n\n\n$" + totalmp + "\n";
			GUIText finnishtextobmp = (GUIText)GameObject.Find("/finnish/finnishtext").GetComponent(typeof(GUIText));
			finnishtextobmp.text = finnishtextmp;
			GUIText finnishnamesobmp = (GUIText)GameObject.Find("/finnish/finnishtextnames").GetComponent(typeof(GUIText));
			finnishnamesobmp.text = finnishnamesmp;
			if (closemessage != string.Empty)
			{
				GUIText closemessagetextmp = (GUIText)GameObject.Find("/finnish/finnishtitle").GetComponent(typeof(GUIText));
				closemessagetextmp.text = closemessage;
			}

			// totalplays, incremented below, is what single player reads to decide whether to show
			// the tutorial and the advert.
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") + totalmp);
			PlayerPrefs.SetString("actuallevel", Application.loadedLevelName);
			PlayerPrefs.SetInt("totaltime", (int)(PlayerPrefs.GetInt("totaltime") + Time.timeSinceLevelLoad));
			PlayerPrefs.SetInt("totalplays", PlayerPrefs.GetInt("totalplays") + 1);
			// Keeps this from running again, since mpscore calls it every frame.
			finnished = true;
		}
	}

	/// <summary>
	/// Binds a slot to a network player. The peer that recognises itself takes the slot, swaps
	/// object names so "player" names the object it drives, reads its car and upgrades from
	/// PlayerPrefs, and broadcasts them. The loaded check makes the server's repeated calls do
	/// nothing after the first.
	/// </summary>
	[RPC]
	public virtual void setid(int id, NetworkPlayer networkplayer, bool disabled)
	{
		if (!isplayerindex(id))
		{
			return;
		}

		mpplayers[id].player = networkplayer;
		mpplayers[id].disabled = disabled;
		print(System.Convert.ToString(id) + " mistni: " + Network.player + " prichozi:" + networkplayer);
		if (Network.player == networkplayer && !mpplayers[id].loaded)
		{
			carlist cars = (carlist)FindObjectOfType(typeof(carlist));
			mpmyindex = id;
			if (id != 0)
			{
				oponents[id - 1].name = "player";
				player.name = "opnt";
			}

			mpplayers[id].loaded = true;
			mpplayers[id].car = PlayerPrefs.GetInt("selectedcar");
			// Upgrade keys are prefixed with the car prefab's name plus "(Clone)".
			string carname = cars.cars[mpplayers[id].car].name + "(Clone)";
			mpplayers[id].playerName = PlayerPrefs.GetString("playerName");
			mpplayers[id].motorindex = PlayerPrefs.GetInt(carname + "motor");
			mpplayers[id].speedindex = PlayerPrefs.GetInt(carname + "speed");
			mpplayers[id].damageindex = PlayerPrefs.GetInt(carname + "damage");
			mpplayers[id].brakeindex = PlayerPrefs.GetInt(carname + "brake");
			mpplayers[id].colorindex = PlayerPrefs.GetInt(carname + "color");
			networkView.RPC("loadcar", RPCMode.All, id, mpplayers[id].car, mpplayers[id].playerName, mpplayers[id].motorindex, mpplayers[id].speedindex, mpplayers[id].damageindex, mpplayers[id].brakeindex, mpplayers[id].colorindex);
		}
	}

	/// <summary>
	/// Only stores the settings; UpdateMultiplayer builds the car on a later frame.
	/// </summary>
	[RPC]
	public virtual void loadcar(int id, int car, string playerName, int motorindex, int speedindex, int damageindex, int brakeindex, int colorindex)
	{
		if (!isplayerindex(id))
		{
			return;
		}

		print("loadcar - " + id + " - " + playerName);
		mpplayers[id].loaded = true;
		mpplayers[id].car = car;
		mpplayers[id].playerName = playerName;
		mpplayers[id].motorindex = motorindex;
		mpplayers[id].speedindex = speedindex;
		mpplayers[id].damageindex = damageindex;
		mpplayers[id].brakeindex = brakeindex;
		mpplayers[id].colorindex = colorindex;
	}

	[RPC]
	public virtual void updatecar(int id, float actualdamage, Vector3 position, Quaternion rotation, float motor, float steer, Vector3 velocity)
	{
		if (!isplayerindex(id))
		{
			return;
		}

		// Detonates a car once its damage exceeds the maximum.
		if (!(mpplayers[id].carcontrol.damage <= mpplayers[id].carcontrol.damage_max) && !mpplayers[id].carcontrol.detonated)
		{
			mpplayers[id].carcontrol.detonate();
		}

		if (id != mpmyindex)
		{
			mpplayers[id].carcontrol.damage = actualdamage;
			// The blend factor grows with distance from the local car: (d-3)/50 clamped to [0,
			// 0.3]. So d=13 gives 0.2, d≤3 gives no correction and d≥18 gives 0.3.
			float lerpvalue = Mathf.Clamp((Vector3.Distance(position, mpplayers[mpmyindex].carobject.transform.position) - 3) / 50, 0, 0.3f);
			mpplayers[id].carobject.transform.position = Vector3.Lerp(mpplayers[id].carobject.transform.position, position, lerpvalue);
			mpplayers[id].carobject.transform.rotation = Quaternion.Lerp(mpplayers[id].carobject.transform.rotation, rotation, lerpvalue);
			mpplayers[id].carcontrol.motor = motor;
			mpplayers[id].carcontrol.steer = steer;
			mpplayers[id].carobject.rigidbody.velocity = velocity;
		}
	}

	[RPC]
	public virtual void startgame()
	{
		((mycamera)transform.GetComponent(typeof(mycamera))).target = mpplayers[mpmyindex].carobject.transform.FindChild("camerapoint");
		((mycamera)transform.GetComponent(typeof(mycamera))).car = mpplayers[mpmyindex].carobject;
		Time.timeScale = 1;
	}

	[RPC]
	public virtual void readytostart(int id)
	{
		if (!isplayerindex(id))
		{
			return;
		}

		mpplayers[id].ready = true;
	}

	/// <summary>
	/// Guards every incoming RPC slot id against the bounds of mpplayers.
	/// </summary>
	private bool isplayerindex(int id)
	{
		return mpplayers != null && id >= 0 && id < mpplayers.Length;
	}

	/// <summary>
	/// The server is given an empty message, so this callback does not end its match; clients get
	/// text that makes mpscore call mpfinnish.
	/// </summary>
	public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if (Network.isServer)
		{
			closemessage = string.Empty;
		}
		else if (info == NetworkDisconnection.LostConnection)
		{
			closemessage = "LOST CONENCTION!";
		}
		else
		{
			closemessage = "SERVER WAS CLOSED!";
		}
	}

	/// <summary>
	/// The disconnected player's car is set to full damage and detonated, so it counts as wrecked;
	/// break stops at the first matching slot.
	/// </summary>
	public virtual void OnPlayerDisconnected(NetworkPlayer disconnectedplayer)
	{
		foreach (PlayerInformation x in mpplayers)
		{
			if (x.player == disconnectedplayer)
			{
				x.carcontrol.damage = x.carcontrol.damage_max;
				x.carcontrol.detonate();
				break;
			}
		}
	}

	public virtual void UpdateSingleplayer()
	{
		score();
		timetoload -= Time.deltaTime;
		timewithoutcrash += Time.deltaTime;
		if (!(timetoload > 0))
		{
			// For each opponent, an intact car replaces the current target if it is closer and is
			// not the opponent itself, or if the current target is the opponent itself.
			for (int i = 0; i < oponents.Length; i++)
			{
				for (int j = 0; j < cars.Length; j++)
				{
					if (j == 0)
					{
						// The target is seeded with cars[0], the least damaged car after sorting,
						// before that car's intact and distance tests.
						targets[i] = cars[j];
					}

					if (!(((carcontrol)cars[j].GetComponent(typeof(carcontrol))).damage >= ((carcontrol)cars[j].GetComponent(typeof(carcontrol))).damage_max))
						if (!(Vector3.Distance(oponents[i].transform.position, cars[j].transform.position) >= Vector3.Distance(oponents[i].transform.position, targets[i].transform.position)) && oponents[i] != cars[j] || oponents[i] == targets[i])
						{
							targets[i] = cars[j];
						}
				}
			}

			timetoload = 5;
		}

		// Any opponent chasing the player resets the no-crash counter.
		for (int i = 0; i < targets.Length; i++)
		{
			if (targets[i] == player)
			{
				timewithoutcrash = 0;
			}
		}

		// After more than 20 seconds with nobody chasing the player, all opponents chase the
		// player for 15 seconds before the next pick.
		if (!(timewithoutcrash <= 20))
		{
			for (int i = 0; i < targets.Length; i++)
			{
				targets[i] = player;
			}

			timewithoutcrash = 0;
			timetoload = 15;
		}

		// Opponents start steering only after 2 seconds of level time.
		if (!(Time.timeSinceLevelLoad <= 2))
		{
			carhandler(oponents[0], targets[0]);
			carhandler(oponents[1], targets[1]);
			carhandler(oponents[2], targets[2]);
		}

		if (!(advertwait <= 0))
		{
			// Uses real time, so the countdown runs while timeScale is 0. Example: total 10, shown
			// at 30 s, now 33.4 s gives 6.6, shown as "Wait only 7s...".
			advertwait = (advertwaittotal - Time.realtimeSinceStartup) + advertloadedtime;
			adverttime.text = "Wait only " + (Mathf.CeilToInt(advertwait)) + "s...";
		}
		else if (Time.timeScale != 1 && !(advertwait <= -1000) && PlayerPrefs.GetInt("totalplays") != 0)
		{
			foreach (Transform child in advert.transform)
			{
				Destroy(child.gameObject);
			}

			advertwait = -2000;
			Time.timeScale = 1;
		}

		// Tutorial pausing waits until the advert countdown is over; closing the tutorial resumes
		// time.
		if (tutorial && !(advertwait > 0))
		{
			if (tutorialshow && !tutorial.active)
			{
				tutorialshow = false;
				Time.timeScale = 1;
			}

			if (tutorialshow && tutorial.active)
			{
				Time.timeScale = 0;
			}
		}
	}

	public virtual void StartSingleplayer()
	{
		Screen.sleepTimeout = 0;
		// The loop leaves player set to the last child.
		foreach (Transform child in player.transform)
		{
			player = child.gameObject;
		}

		for (int i = 0; i < oponents.Length; i++)
		{
			foreach (Transform child in oponents[i].transform)
			{
				oponents[i] = child.gameObject;
			}
		}

		if (GameObject.Find("/gui/labels/ranks"))
		{
			ranks = (GUIText)GameObject.Find("/gui/labels/ranks").GetComponent("GUIText");
			ordering = (GUIText)GameObject.Find("/gui/labels/names").GetComponent("GUIText");
		}

		// On the first play (totalplays 0) the tutorial is shown with the game paused.
		if (tutorial && PlayerPrefs.GetInt("totalplays") == 0)
		{
			Time.timeScale = 0;
			tutorial.active = true;
			tutorialshow = true;
		}

		// The advert is skipped when the stored removeads value equals the md5 of the device id
		// plus "noad", in the Windows editor, on the first play, or when offline; otherwise it
		// pauses the game for advertwaittotal seconds.
		if (PlayerPrefs.GetString("removeads") != md5(SystemInfo.deviceUniqueIdentifier + "noad") && Application.platform != RuntimePlatform.WindowsEditor && PlayerPrefs.GetInt("totalplays") != 0 && Application.internetReachability != NetworkReachability.NotReachable)
		{
			print("ahoooj");
			Time.timeScale = 0;
			advertwaittotal = 10;
			advertwait = advertwaittotal;
			advertloadedtime = Time.realtimeSinceStartup;
			foreach (Transform child in advert.transform)
			{
				child.gameObject.SetActive(true);
			}
		}
		else
		{
			foreach (Transform child in advert.transform)
			{
				Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Fills index 0 with the player and the following indices with the opponents. So 1 +
	/// oponents.Length must fit in the arrays' length.
	/// </summary>
	public virtual void score()
	{
		names[0] = ((carsettings)player.transform.parent.gameObject.GetComponent(typeof(carsettings))).rider;
		damages[0] = ((carcontrol)player.GetComponent(typeof(carcontrol))).damage / ((carcontrol)player.GetComponent(typeof(carcontrol))).damage_max;
		cars[0] = player;
		float v = damages[0];
		int j = 1;
		int f = 0;
		foreach (GameObject x in oponents)
		{
			names[j] = ((carsettings)x.transform.parent.gameObject.GetComponent(typeof(carsettings))).rider;
			cars[j] = x;
			damages[j] = ((carcontrol)x.GetComponent(typeof(carcontrol))).damage / ((carcontrol)x.GetComponent(typeof(carcontrol))).damage_max;
			if (!(damages[j] < 1))
			{
				f++;
			}

			j++;
		}

		sort();
		// Ends when the player is wrecked or every opponent is wrecked; f counts only opponents
		// here, and j-1 is their number.
		if (v >= 1 || f == (j - 1))
		{
			finnish();
		}

		j = 0;
		string l = string.Empty;
		string m = string.Empty;
		foreach (string o in names)
		{
			int n = (int)(damages[j] * 100);
			l = l + n + "% \n";
			m = m + o + "\n";
			if (ranks)
			{
				ranks.text = l;
				ordering.text = m;
			}

			j++;
		}
	}

	/// <summary>
	/// Bubble sort by ascending damage that swaps all three arrays in step. Equal values are not
	/// swapped, so ties keep their order. Example: [0.5, 0.2] becomes [0.2, 0.5].
	/// </summary>
	public virtual void sort()
	{
		for (int i = 0; i < damages.Length; i++)
		{
			for (int j = 0; j < damages.Length - i - 1; j++)
			{
				if (!(damages[j] <= damages[j + 1]))
				{
					float tempdamage = damages[j];
					damages[j] = damages[j + 1];
					damages[j + 1] = tempdamage;
					string tempname = names[j];
					names[j] = names[j + 1];
					names[j + 1] = tempname;
					GameObject tempcar = cars[j];
					cars[j] = cars[j + 1];
					cars[j + 1] = tempcar;
				}
			}
		}
	}

	/// <summary>
	/// Steers a computer car toward its target while it is intact: it turns the direction to the
	/// target into an angle relative to the car's yaw minus 90, brakes on sharp turns, and reverses
	/// after being stuck.
	/// </summary>
	public virtual void carhandler(GameObject car, GameObject target)
	{
		carcontrol controlTarget = (carcontrol)car.GetComponent(typeof(carcontrol));
		int stermax = controlTarget.steer_max;
		int speed = controlTarget.speed;
		if (car && controlTarget.computer && !(controlTarget.damage >= controlTarget.damage_max))
		{
			Vector3 toOther = target.transform.position - car.transform.position;
			Debug.DrawLine(car.transform.position, car.transform.position + Quaternion.AngleAxis(target.transform.rotation.y, Vector3.up) * new Vector3(10f, 0, 0), Color.red);
			float angle = Mathf.Atan2(toOther.x, toOther.z) * Mathf.Rad2Deg;
			float offset = car.transform.eulerAngles.y - 90;
			angle -= offset;
			// Wraps the angle into [-180, 180]: 250 becomes -110.
			if (!(angle <= 180))
				angle -= 360;
			if (!(angle >= -180))
				angle += 360;
			int motormax = controlTarget.motor_max;
			// Brakes when the turn is more than 1.5 times the steering maximum and speed is over
			// 200; with steer_max 30, an angle of 50 exceeds 45.
			if (!(Mathf.Abs(angle) <= stermax * 1.5f) && speed > 200)
				controlTarget.isbrake = true;
			else
				controlTarget.isbrake = false;
			if (!(angle <= stermax))
				angle = stermax;
			else if (!(angle >= -stermax))
				angle = -stermax;
			// staytime builds up while the car is stopped and not reversing. Past 2 seconds the
			// car backs up at half power with the opposite steering, and it keeps reversing while
			// forward is negative and staytime is still positive.
			if (speed == 0 && !controlTarget.isreverse)
				controlTarget.staytime += Time.deltaTime;
			if (controlTarget.staytime > 2 || !(controlTarget.forward >= 0) && !(controlTarget.staytime <= 0))
			{
				controlTarget.isreverse = true;
				controlTarget.staytime -= Time.deltaTime;
				controlTarget.forward = -0.5f * motormax;
				controlTarget.steer = -angle;
			}
			else
			{
				controlTarget.isreverse = false;
				controlTarget.steer = angle;
				// With steer_max 30, motor_max 100 and an angle of 10, forward is 20*0.2 + 80 =
				// 84.
				controlTarget.forward = ((stermax - Mathf.Abs(angle)) * 0.2f) + (motormax * 0.8f);
			}
		}
	}

	/// <summary>
	/// Place is found by matching the player's rider name in the sorted names; if names repeat, the
	/// last match wins. The bonus uses a fixed count of 4 cars, so first place gives
	/// 120*(difficulty+1).
	/// </summary>
	public virtual void finnish()
	{
		if (!finnished)
		{
			int position = 0;
			for (int i = 0; i < names.Length; i++)
			{
				if (names[i] == ((carsettings)player.transform.parent.gameObject.GetComponent(typeof(carsettings))).rider)
				{
					position = i + 1;
				}
			}

			foreach (Transform child in GameObject.Find("/finnish").transform)
			{
				child.gameObject.active = true;
			}

			foreach (Transform child in GameObject.Find("/controls").transform)
			{
				child.gameObject.active = false;
			}

			foreach (Transform child in GameObject.Find("/gui").transform)
			{
				child.gameObject.active = false;
			}

			int point = ((carcontrol)player.GetComponent(typeof(carcontrol))).points;
			int posbonus = (4 - position) * 40 * (PlayerPrefs.GetInt("actualdifficulty") + 1);
			int total = point + posbonus;
			string timefrom = System.Convert.ToString(Mathf.Floor(Time.timeSinceLevelLoad / 60)) + "m " + Mathf.Floor(Time.timeSinceLevelLoad % 60) + "s";
			string finnishnames = "Position:\n\nTime:\n\n\nDemolition score:\n\nPosition bonus:\n\n\nTotal:";
			String finnishtext = "                                            " + position + ". place\n\n" + timefrom + "\n\n\n$" + point + "\n\n+ $" + posbonus + "\n\n\n$" + total + "\n";
			GUIText finnishtextob = (GUIText)GameObject.Find("/finnish/finnishtext").GetComponent(typeof(GUIText));
			finnishtextob.text = finnishtext;
			GUIText finnishnamesob = (GUIText)GameObject.Find("/finnish/finnishtextnames").GetComponent(typeof(GUIText));
			finnishnamesob.text = finnishnames;
			PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") + total);
			PlayerPrefs.SetString("actuallevel", Application.loadedLevelName);
			PlayerPrefs.SetInt("lastposition", position);
			PlayerPrefs.SetInt("totaltime", (int)(PlayerPrefs.GetInt("totaltime") + Time.timeSinceLevelLoad));
			PlayerPrefs.SetInt("totalplays", PlayerPrefs.GetInt("totalplays") + 1);
			finnished = true;
		}
	}

	/// <summary>
	/// Hashes the ASCII bytes with MD5 and writes each byte as two lowercase hex digits, so 0x0a
	/// gives "0a" and the result is 32 characters long.
	/// </summary>
	public virtual string md5(string unhashed)
	{
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes(unhashed);
		System.Security.Cryptography.MD5CryptoServiceProvider cryptoTransformSHA1 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hash = cryptoTransformSHA1.ComputeHash(bytes);
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			builder.Append(System.Convert.ToString(hash[i], 16).PadLeft(2, '0'));
		}

		return builder.ToString();
	}

	public virtual void OnGUI()
	{
	}

	public bool multiplayer;
	/// <summary>
	/// Indexed by network slot; the server assigns itself slot 0.
	/// </summary>
	public PlayerInformation[] mpplayers = new PlayerInformation[4];
	/// <summary>
	/// This peer's slot, set by setid.
	/// </summary>
	public int mpmyindex;
	/// <summary>
	/// Once true, UpdateMultiplayer switches from loading to broadcasting.
	/// </summary>
	public bool mpcarsloaded;
	public bool mplocalcarsloaded;
	public objectlabel[] mplabels = new objectlabel[4];
}

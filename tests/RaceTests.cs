/*
 * Tests that run the derby game through the Host harness, one scene at a time. Each test resets
 * the host, writes PlayerPrefs, registers the scenes and loads one. It then steps frames, injects
 * keys, taps, holds and collisions, and checks the text from Host.Describe, the saved prefs and
 * the car components. The helpers find cars through carsettings holders named "player" or "opnt",
 * and the tests rely on the order they are returned in. The static printed list collects the
 * game's output for whichever test loaded the scene last.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Replaced on every Arena call, and Host.output appends to it; only the crash test reads it,
	/// to look for "buum".
	/// </summary>
	static List<string> printed;

	/// <summary>
	/// Writes the prefs after Host.Reset and before Host.Load, the order every test here follows.
	/// totalplays 0 gives the tutorial; the default of 1 gives the advert wait.
	/// </summary>
	static void Arena(int totalplays = 1, int difficulty = 0)
	{
		Host.Reset();
		printed = new List<string>();
		Host.output = printed.Add;
		PlayerPrefs.SetInt("totalplays", totalplays);
		PlayerPrefs.SetInt("actualdifficulty", difficulty);
		Scenes.Register();
		Host.Load("arena1");
	}

	// Past the advert wait that every race but the first starts with.
	static void Started(int difficulty = 0)
	{
		Arena(1, difficulty);
		// The derby test shows the wait still running at frame 120 and gone by frame 660, so 602
		// frames reach a running race.
		Host.Frames(602);
	}

	/// <summary>
	/// Keeps only the holders whose GameObject name matches and returns their makecar. Tests index
	/// the result, so they depend on the order FindObjectsOfType returns.
	/// </summary>
	static GameObject[] Cars(string holder) =>
		Object.FindObjectsOfType(typeof(carsettings)).Cast<carsettings>().Where(s => s.name == holder).Select(s => s.makecar).ToArray();

	/// <summary>
	/// Throws when no holder matches.
	/// </summary>
	static GameObject Car(string holder) => Cars(holder)[0];
	static carcontrol Control(GameObject car) => (carcontrol)car.GetComponent(typeof(carcontrol));
	static WheelCollider Wheel(GameObject car, string name) => (WheelCollider)car.transform.Find("wheelscolliders/" + name).GetComponent(typeof(WheelCollider));
	/// <summary>
	/// Slot 0 carries the paint or burned texture and slot 1 the glass, as the crash test shows.
	/// </summary>
	static Material[] Body(GameObject car) => car.transform.Find("carosery").renderer.materials;

	/// <summary>
	/// The striker moves forward only while Host.Collide runs and is stopped afterwards, so later
	/// frames start with it at rest. The speed becomes the collision's relative velocity along z: a
	/// 30 hit gives 30 damage and 30 points.
	/// </summary>
	static void Hit(GameObject car, GameObject by, float speed)
	{
		by.rigidbody.velocity = new Vector3(0, 0, 20);
		Host.Collide(car, by, new Vector3(0, 0, speed), car.transform.position);
		by.rigidbody.velocity = Vector3.zero;
	}

	[Fact]
	public void DerbyEndsWhenAllOpponentsAreWreckedWithBonusTimesDifficulty()
	{
		Arena(1, 2);
		Host.Frames(120);
		// The advert freezes time with its countdown on screen.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("/advert/time: Wait only 9s...", Host.Describe());
		Host.Frames(540);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Wait only", Host.Describe());

		GameObject player = Car("player");
		// In the crash test one 400 hit wrecks a car and adds 450 points, so wrecking all three
		// opponents gives 3 × 450.
		foreach (GameObject car in Cars("opnt")) Hit(car, player, 400);
		Host.Frame();
		string screen = Host.Describe();
		int points = Control(player).points;
		Assert.Equal(3 * 450, points);
		Assert.Contains("1. place", screen);
		// The result screen shows points, the bonus ($360 at difficulty 2) and their sum.
		Assert.Contains("$" + points + "\n\n+ $360\n\n\n$" + (points + 360), screen);
		Assert.DoesNotContain("[/controls/accelerate]", screen);
		Assert.Equal(points + 360, PlayerPrefs.GetInt("points"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastposition"));
		Assert.Equal("arena1", PlayerPrefs.GetString("actuallevel"));
		// totalplays was 1 before the race and is counted up when it ends.
		Assert.Equal(2, PlayerPrefs.GetInt("totalplays"));
		// totaltime is the race length in whole seconds, truncated.
		Assert.Equal((int)Time.timeSinceLevelLoad, PlayerPrefs.GetInt("totaltime"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CarsLoadTheSelectionWithUpgradesAndOpponentsByDifficulty()
	{
		// Builds the scene by hand so car selection and upgrades are in place before loading.
		// Upgrade keys are the car's clone name plus "motor", "damage" or "color".
		Host.Reset();
		PlayerPrefs.SetInt("selectedcar", 2);
		PlayerPrefs.SetInt("caldera(Clone)motor", 1);
		PlayerPrefs.SetInt("caldera(Clone)damage", 3);
		PlayerPrefs.SetInt("caldera(Clone)color", 2);
		PlayerPrefs.SetInt("actualdifficulty", 1);
		Scenes.Register();
		Host.Load("arena1");
		Host.Frame();

		GameObject player = Car("player");
		carcontrol control = Control(player);
		Assert.Equal("caldera(Clone)", player.name);
		Assert.Equal(control.ParamMotor[1], control.motor_max);
		// The speed level was never set, so level 0 is used.
		Assert.Equal(control.ParamSpeed_max[0], control.speed_max);
		Assert.Equal(control.ParamDamage_max[3], control.damage_max);
		Assert.Same(control.ParamColors[2].GetTexture("_MainTex"), Body(player)[0].GetTexture("_MainTex"));
		// The player's map marker is green.
		Assert.Equal(new Color(0, 1, 0, 1), player.transform.Find("mappoint").renderer.material.GetColor("_Color"));
		Assert.Equal(new[] { "carol(Clone)", "caldera(Clone)", "haizler(Clone)" }, Cars("opnt").Select(c => c.name));
		foreach (carcontrol opponent in Cars("opnt").Select(Control)) {
			Assert.True(opponent.computer);
			Assert.Equal(opponent.ParamMotor[2], opponent.motor_max);
			// At difficulty 1 the opponents use motor level 2 and 70% of damage level 2, truncated
			// to int.
			Assert.Equal((int)(0.7f * opponent.ParamDamage_max[2]), opponent.damage_max);
		}
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FirstRacePausesForTheTutorialAndTheKeySkipsTheAdvert()
	{
		// On the first play the tutorial pauses time in place of the advert.
		Arena(0);
		Host.Frames(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("/tutorial/page/text", Host.Describe());
		Assert.DoesNotContain("/advert", Host.Describe());
		Host.Tap("/tutorial/page/ok");
		Host.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("/tutorial", Host.Describe());

		// removeads holds the md5 of the device id plus "noad". It is set after the load but
		// before any frame runs, and the advert never appears.
		Arena(3);
		general race = (general)Host.Find("/Main Camera").GetComponent(typeof(general));
		PlayerPrefs.SetString("removeads", race.md5(SystemInfo.deviceUniqueIdentifier + "noad"));
		Host.Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("/advert", Host.Describe());
		Assert.DoesNotContain("/tutorial/page", Host.Describe());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StandingsFollowDamageAndAWreckedPlayerFinishesLast()
	{
		Started();
		GameObject player = Car("player");
		GameObject[] opponents = Cars("opnt");
		Hit(opponents[0], player, 50);
		Host.Frame();
		// Standings list the cars by damage, least first; the 50 hit on opponents[0] puts that car
		// last at 28%.
		Assert.Contains("/gui/labels/ranks: 0% \n0% \n0% \n28% \n", Host.Describe());
		Assert.Contains("/gui/labels/names: You\nCrusher\nHammer\nRusty\n", Host.Describe());

		// The wrecked player drops to 4th place, keeps its 50 points and gets no bonus.
		Hit(player, opponents[1], 400);
		Host.Frame();
		Assert.True(Control(player).detonated);
		Assert.Contains("4. place", Host.Describe());
		Assert.Contains("$50\n\n+ $0\n\n\n$50\n", Host.Describe());
		Assert.Equal(4, PlayerPrefs.GetInt("lastposition"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AiCarsTargetTheNearestSoundCarSteerReverseAndChaseThePlayer()
	{
		Started();
		general race = (general)Host.Find("/Main Camera").GetComponent(typeof(general));
		GameObject player = Car("player");
		GameObject[] opponents = Cars("opnt");
		Host.Frames(130);
		// One target per opponent: opponents[0] and opponents[2] aim at opponents[1], and
		// opponents[1] aims at opponents[0].
		Assert.Equal(new[] { opponents[1], opponents[0], opponents[1] }, race.targets);
		carcontrol left = Control(opponents[0]);
		Assert.Equal(left.steer_max, left.steer);
		// Opponent 0 turns at full lock with 80% of its motor, then backs up with the lock
		// reversed and full negative torque.
		Assert.Equal(0.8f * left.motor_max, left.forward, 3);
		Assert.False(left.isreverse);
		Host.Frames(130);
		Assert.True(left.isreverse);
		Assert.Equal(-left.steer_max, left.steer);
		Assert.Equal(-left.motor_max, Wheel(opponents[0], "fl").motorTorque);

		// Sixteen more seconds at 60 frames each bring every opponent onto the player.
		Host.Frames(16 * 60);
		Assert.All(race.targets, t => Assert.Same(player, t));
		Hit(opponents[1], player, 400);
		Host.Frames(15 * 60);
		// After opponents[1] is wrecked, its entry points at opponents[0] while the other two keep
		// chasing the player.
		Assert.Equal(new[] { player, opponents[0], player }, race.targets);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WaypointRaceFollowsThePointsInTurnAndRanksTheCars()
	{
		Arena();
		GameObject camera = Host.Find("/Main Camera");
		((general)camera.GetComponent(typeof(general))).enabled = false;
		GameObject pack = new GameObject("pointspack");
		foreach (Vector3 at in new[] { new Vector3(-30, 0, 100), new Vector3(60, 0, 100), new Vector3(60, 0, 0) })
			Host.Child(pack, "point").transform.position = at;
		generalrace race = camera.AddComponent<generalrace>();
		race.player = Host.Find("/player");
		race.oponents = Cars("opnt").Select(c => c.transform.parent.gameObject).ToArray();
		race.pointspack = pack;
		// The empty array is filled from the pointspack children, which gives the three points
		// asserted below.
		race.points = new GameObject[0];
		for (int i = 0; i < 4; i++) {
			race.targets[i] = new GameObject("target");
			// Slot 0 belongs to the player; slots 1–3 start at the opponents' positions.
			race.targets[i].transform.position = i == 0 ? Vector3.zero : race.oponents[i - 1].transform.position;
		}
		Host.Frames(150);

		GameObject car = Cars("opnt")[0];
		Assert.Equal(3, race.points.Length);
		Assert.Equal(55f, race.targets[1].transform.position.z, 2);
		Assert.Equal(Control(car).steer_max, Control(car).steer);
		// Coming within 5 units of a point moves that car's nextstep on; after the last point it
		// wraps back to 0.
		car.transform.position = new Vector3(-30, 0, 95);
		Host.Frame();
		Assert.Equal(1, race.nextstep[1]);
		car.transform.position = new Vector3(60, 0, 95);
		Host.Frame();
		car.transform.position = new Vector3(60, 0, 5);
		Host.Frame();
		Assert.Equal(0, race.nextstep[1]);

		// A wrecked player again finishes 4th with no bonus.
		Hit(Car("player"), Cars("opnt")[1], 400);
		Host.Frame();
		Assert.Contains("4. place", Host.Describe());
		Assert.Contains("+ $0\n", Host.Describe());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void KeysAndHeldButtonsDriveAndTheGroundSetsGripSkidAndSteam()
	{
		Started();
		GameObject player = Car("player");
		carcontrol control = Control(player);
		Host.Press(KeyCode.W);
		Host.Press(KeyCode.D);
		Host.Frames(30);
		Assert.Equal(control.motor_max, Wheel(player, "fl").motorTorque);
		Assert.Equal(control.steer_max, Wheel(player, "fr").steerAngle);
		Assert.Equal(190f, player.transform.Find("wheels/fl").localEulerAngles.y, 2);
		Host.KeyUp(KeyCode.W);
		Host.KeyUp(KeyCode.D);
		// Hold returns an id that Release takes to end that touch.
		int brake = Host.Hold("/controls/brake");
		Host.Frames(2);
		Assert.Equal(control.brake_max, Wheel(player, "rr").brakeTorque);
		// Braking sets full brake torque and sideways stiffness 30 on the rear wheels.
		Assert.Equal(30f, Wheel(player, "rr").sidewaysFriction.stiffness);
		Host.Release(brake);
		int reverse = Host.Hold("/controls/reverse");
		Host.Frames(3);
		Assert.Equal(-control.motor_max, Wheel(player, "fr").motorTorque);
		Assert.Equal(0f, Wheel(player, "rl").brakeTorque);
		Host.Release(reverse);

		GameObject mud = new GameObject("mud");
		surface ground = mud.AddComponent<surface>();
		ground.surfacename = "mud";
		// stiff 0.5 halves forward grip on the grounded wheel, from the rear wheels' 3000 to 1500.
		ground.stiff = 0.5f;
		ground.effectlevel = 1;
		ground.skid = Host.Prefab(new GameObject("mudskid"));
		ground.steam = Host.Prefab(new GameObject("mudsteam"));
		ground.steam.AddComponent<ParticleEmitter>();
		ground.sound = new AudioClip();
		Collider collider = mud.AddComponent<Collider>();
		// The contact point is placed 0.4 below each wheel's visual.
		Vector3 under = new Vector3(0, 0.4f, 0);
		Host.Ground(Wheel(player, "fl"), collider, player.transform.Find("wheels/fl").position - under);
		Host.Frame();
		Assert.Equal(1500f, Wheel(player, "fl").forwardFriction.stiffness);
		Assert.Equal(75f, Wheel(player, "fl").sidewaysFriction.stiffness, 1);
		Assert.Equal(3000f, Wheel(player, "rl").forwardFriction.stiffness);
		Assert.Same(ground.sound, control.soundskid.clip);
		Assert.NotNull(player.transform.Find("steam/mudsteam(Clone)"));
		// Steam starts once a wheel touches the mud, but a skid mark waits for sideways slip.
		Assert.Null(Host.Find("mudskid(Clone)"));
		foreach (string wheel in new[] { "fr", "rl", "rr" })
			Host.Ground(Wheel(player, wheel), collider, player.transform.Find("wheels/" + wheel).position - under);
		// A slip of 3 on one wheel is enough for the skid mark and the steam emission.
		Wheel(player, "rr").sidewaysSlip = 3;
		Host.Frames(2);
		Assert.NotNull(Host.Find("mudskid(Clone)"));
		Assert.True(((ParticleEmitter)player.transform.Find("steam/mudsteam(Clone)").GetComponent(typeof(ParticleEmitter))).emit);
		Assert.Equal(1f, control.soundskid.pitch);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TouchPadSteersTheOtherCarAndRestartLoadsTheMenu()
	{
		Host.Reset();
		caroponent car = null;
		Host.AddScene("pad", () => {
			GameObject body = new GameObject("car");
			body.AddComponent<Rigidbody>();
			car = body.AddComponent<caroponent>();
			WheelCollider[] wheels = new WheelCollider[4];
			for (int i = 0; i < 4; i++) wheels[i] = Host.Child(body, "collider" + i).AddComponent<WheelCollider>();
			car.frontWheel1 = wheels[0];
			car.frontWheel2 = wheels[1];
			car.rearWheel1 = wheels[2];
			car.rearWheel2 = wheels[3];
			car.wheelFL = Host.Child(body, "fl").transform;
			car.wheelFR = Host.Child(body, "fr").transform;
			car.wheelRL = Host.Child(body, "rl").transform;
			car.wheelRR = Host.Child(body, "rr").transform;
			// The pad button's Joystick feeds the caroponent car's steering and throttle.
			car.joystick = Scenes.Button(null, "pad", 0.2f, 0.2f).GetComponent<Joystick>();
		});
		Host.AddScene("game", () => new GameObject("menu"));
		Host.Load("pad");
		Host.Frame();
		car.rigidbody.velocity = new Vector3(0, 0, 2);
		// Holding the pad at (25, 25) while the car moves forward at 2 produces the steering,
		// torque, grip and centre-of-mass values below.
		Host.Hold("/pad", new Vector2(25, 25));
		Host.Frames(2);
		Assert.Equal(-0.06f, car.rigidbody.centerOfMass.x, 4);
		Assert.Equal(1f, car.frontWheel2.steerAngle);
		Assert.Equal(28f, car.rearWheel2.motorTorque);
		Assert.Equal(300f, car.rearWheel1.sidewaysFriction.extremumValue);
		Assert.Equal(181f, car.wheelFL.localEulerAngles.y, 2);

		// Click reports whether a button named "Restart" was found; it loads the "game" scene.
		Assert.True(Host.Click("Restart"));
		Assert.Equal("game", Application.loadedLevelName);
		Assert.NotNull(Host.Find("/menu"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CrashesDamageScorePopUpShakeBreakGlassAndDetonate()
	{
		Started();
		GameObject player = Car("player");
		GameObject[] opponents = Cars("opnt");
		carcontrol control = Control(player);
		mycamera follow = (mycamera)Host.Find("/Main Camera").GetComponent(typeof(mycamera));
		Hit(opponents[0], player, 30);
		Assert.Equal(30f, Control(opponents[0]).damage);
		Assert.Equal(30, control.points);
		Assert.True(follow.shake);
		// The camera shake intensity equals the hit speed.
		Assert.Equal(30, follow.shakeintensity);
		Host.Frame();
		Assert.Contains("/pointsadd(Clone): + $30", Host.Describe());
		Assert.Contains("/gui/points: $ 30", Host.Describe());
		Host.Frames(40);
		// After 40 frames the "+ $30" popup has gone and the shake has stopped.
		Assert.DoesNotContain("+ $30", Host.Describe());
		Assert.False(follow.shake);

		Texture glass = control.glass.GetTexture("_MainTex");
		Hit(player, opponents[1], 30);
		// The first 30 hit leaves the glass whole; the second one breaks it.
		Assert.Same(glass, Body(player)[1].GetTexture("_MainTex"));
		Hit(player, opponents[1], 30);
		Assert.Same(control.glassbroken.GetTexture("_MainTex"), Body(player)[1].GetTexture("_MainTex"));
		Assert.Equal(1f, Body(player)[1].GetFloat("_Damage"));
		// The damage bar moves left from 1280 by 0.3 × 300 = 90 pixels.
		Assert.Equal(1280 - 0.3f * 300, Host.Find("/controls/damage").guiTexture.pixelInset.x, 2);
		// Being hit adds no points to the car that was hit.
		Assert.Equal(30, control.points);

		GameObject wreck = opponents[2];
		Hit(wreck, player, 400);
		Host.Frame();
		Assert.True(Control(wreck).detonated);
		// 30 from the first hit plus 450 for the wreck.
		Assert.Equal(480, control.points);
		Assert.NotNull(Host.Find("/detonation(Clone)"));
		Assert.NotNull(wreck.transform.Find("fire(Clone)"));
		// A wreck loses its wheels and wheel colliders, and four loose wheel rigidbodies are
		// spawned in their place.
		Assert.Null(wreck.transform.Find("wheels"));
		Assert.Null(wreck.transform.Find("wheelscolliders"));
		Rigidbody[] wheels = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(r => r.name == "wheel(Clone)").ToArray();
		Assert.Equal(4, wheels.Length);
		Assert.Equal(new Vector3(-7, 0, 4), wheels[0].velocity);
		Assert.Same(control.burnedmaterial.GetTexture("_MainTex"), Body(wreck)[0].GetTexture("_MainTex"));
		Assert.Equal(new Color(0, 0, 0, 1), wreck.transform.Find("mappoint").renderer.material.GetColor("_Color"));
		Assert.Contains("buum", printed);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ImpactPullsNearbyVerticesAndExtractionWritesCardata()
	{
		Arena(3);
		GameObject player = Car("player");
		// The carlist prefab's mesh, which the player's car is built from.
		MeshFilter shared = (MeshFilter)((carlist)Host.Find("/carlist").GetComponent(typeof(carlist))).cars[0].transform.Find("carosery").GetComponent(typeof(MeshFilter));
		shared.mesh.vertices = new[] { new Vector3(1, 0, 0), new Vector3(1.5f, 0, 0), new Vector3(0, 0, 2) };
		dongydamagedata data = (dongydamagedata)Host.Find("/Main Camera").GetComponent(typeof(dongydamagedata));
		data.range = new UnityScript.Lang.Array();
		data.range.Push(new UnityScript.Lang.Array(0, 1));
		data.crashedmesh = new UnityScript.Lang.Array(new Vector3(0, 0, 0), new Vector3(0.5f, 0, 0), new Vector3(0, 0, 1));
		((cardamage)player.GetComponent(typeof(cardamage))).extractdamage = true;
		((cardamage)player.GetComponent(typeof(cardamage))).optionalMeshList = new MeshFilter[0];
		// cardata.txt is written to the current directory, so the test moves into a temp folder
		// and restores the directory in finally, even when the frame throws.
		string folder = Directory.CreateTempSubdirectory().FullName, working = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try {
			Host.Frame();
		} finally {
			Directory.SetCurrentDirectory(working);
		}
		string[] lines = File.ReadAllLines(Path.Combine(folder, "cardata.txt"));
		Assert.Equal("var range = new Array(new Array(0,1));", lines[0]);
		Assert.StartsWith("var crashedmesh = new Array(Vector3(0.9, 0.0, ", lines[2]);
		Assert.Equal(3, lines[2].Split("Vector3(").Length - 1);

		// Vertices within range of the contact at (1.2, 0, 0) move 0.3 toward the car's centre,
		// and the far vertex stays put.
		Host.Collide(player, Cars("opnt")[0], new Vector3(0, 0, 5), new Vector3(1.2f, 0, 0));
		Vector3[] moved = player.transform.Find("carosery").GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(new[] { new Vector3(0.7f, 0, 0), new Vector3(1.2f, 0, 0), new Vector3(0, 0, 2) }, moved);
		// The prefab's mesh keeps its vertex, so the car deforms a copy of its own.
		Assert.Equal(new Vector3(1, 0, 0), shared.mesh.vertices[0]);
		Host.Collide(player, Cars("opnt")[0], new Vector3(0, 0, 5), new Vector3(0, 0, -2));
		// A contact far from vertex 0 leaves it at its dented value.
		Assert.Equal(new Vector3(0.7f, 0, 0), player.transform.Find("carosery").GetComponent<MeshFilter>().mesh.vertices[0]);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresIt()
	{
		Started();
		Host.Tap("/controls/pause");
		float time = Time.time;
		Host.Frames(30);
		Assert.Equal(0f, Time.timeScale);
		// Time.time does not advance while paused.
		Assert.Equal(time, Time.time);
		string screen = Host.Describe();
		// Pausing shows the resume button and hides the driving controls and the points.
		Assert.Contains("[/pause/resume]", screen);
		Assert.DoesNotContain("[/controls/accelerate]", screen);
		Assert.DoesNotContain("/gui/points", screen);
		Host.Tap("/pause/resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("[/pause/resume]", Host.Describe());
		Assert.Contains("[/controls/accelerate]", Host.Describe());
		Assert.Contains("/gui/points", Host.Describe());

		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		Host.Tap("/pause/resume");
		// Losing focus pauses the game again straight after a resume.
		Host.Focus(false);
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		Host.Tap("/pause/resume");

		// While a network server is running, pausing leaves time running and dims and disables
		// restart. The server is disconnected again at the end.
		Assert.Equal(NetworkConnectionError.NoError, Network.InitializeServer(3, MultiplayerTests.FreePort(), false));
		Host.Tap("/controls/pause");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[/pause/resume]", Host.Describe());
		Assert.Equal(0.3f, Host.Find("/pause/restart").GetComponent<Joystick>().opacity);
		Assert.False(Host.Find("/pause/restart").GetComponent<restartlevel>().enabled);
		Network.Disconnect();
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CameraFollowsTheCameraPointAndLooksBackWhenReversing()
	{
		Started();
		GameObject player = Car("player");
		Transform camera = Host.Find("/Main Camera").transform;
		Host.Frames(120);
		// The camera sits 10 units along x, level with the car in z and above it, looking at the
		// camerapoint.
		Assert.Equal(10f, camera.position.x, 1);
		Assert.Equal(0f, camera.position.z, 1);
		Assert.True(camera.position.y > 2);
		Vector3 look = player.transform.Find("camerapoint").position - camera.position;
		Assert.Equal(0f, Vector3.Angle(camera.rotation * Vector3.forward, look), 1);

		Host.Press(KeyCode.S);
		// S with a +x velocity counts as reversing, and the camera swings to the other side.
		player.rigidbody.velocity = new Vector3(5, 0, 0);
		Host.Frames(120);
		Assert.Equal(-10f, camera.position.x, 1);
		Assert.Equal(0f, camera.position.z, 1);
		Assert.Empty(Host.errors);
	}
}

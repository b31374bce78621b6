/*
 * Builds a small "arena" scene for each test around a car with a rigidbody and collider, adds one
 * game piece, then steps frames or fires triggers and collisions through Host. The scene builder
 * fills the static car field while the scene loads, so tests reach their objects through values
 * captured in the build callback. Frame counts in the tests come from the timing each piece is
 * expected to have. Every test ends by requiring Host.errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PiecesTests
{
	/// <summary>
	/// Set by the scene builder during Host.Load, so it refers only to the current test's car.
	/// </summary>
	static GameObject car;

	/// <summary>
	/// Resets the host, registers a scene that makes "player" with a child "car" before running
	/// build, then loads it and runs one frame so Start methods have run.
	/// </summary>
	static void Arena(System.Action build)
	{
		Host.Reset();
		Host.AddScene("arena", () => {
			car = Scenes.Child(new GameObject("player"), "car");
			car.AddComponent<Rigidbody>();
			car.AddComponent<Collider>();
			build();
		});
		Host.Load("arena");
		Host.Frame();
	}

	/// <summary>
	/// Pieces are triggers unless told otherwise, since most react to OnTrigger calls.
	/// </summary>
	static GameObject Piece(string name, bool trigger = true)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<Collider>().isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// Compares angles with DeltaAngle, so 359.8 and 0 count as equal within the 0.5 degree
	/// tolerance.
	/// </summary>
	static void Near(float expected, float actual) => Assert.True(Mathf.Abs(Mathf.DeltaAngle(expected, actual)) < 0.5f, expected + " != " + actual);

	/// <summary>
	/// Instantiated prefabs are named with a "(Clone)" suffix, which is how fired or loaded
	/// missiles are picked out.
	/// </summary>
	static Rigidbody[] Missiles() => Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(r => r.name == "missile(Clone)").ToArray();

	[Fact]
	public void CannonAimsFiresAndReloadsForEachTargetInTurn()
	{
		cannon gun = null;
		Arena(() => {
			// Target one lies along +x and target two along +z, so aiming shows as barrel yaw 90
			// and then 0.
			car.transform.position = new Vector3(20, 0, 0);
			GameObject other = Scenes.Child(new GameObject("opnt"), "car");
			other.transform.position = new Vector3(0, 0, 20);
			gun = Piece("cannon", false).AddComponent<cannon>();
			gun.rotatey = Scenes.Child(gun.gameObject, "base").transform;
			gun.rotatex = Scenes.Child(gun.gameObject, "barrel").transform;
			gun.missile = Host.Prefab(new GameObject("missile"));
			gun.missile.AddComponent<Rigidbody>().useGravity = false;
			gun.targets = new[] { car.transform.parent, other.transform.parent };
			gun.parentformissile = new[] { gun.collider };
		});
		Host.Frames(60);
		// After 60 frames the barrel aims at the first target and one missile is loaded but not
		// fired.
		Near(90, gun.rotatex.eulerAngles.y);
		Near(0, gun.rotatey.eulerAngles.y);
		Assert.Single(Missiles());
		Assert.True(gun.collider.enabled);

		// By this point the missile has been fired toward +x, and the cannon's collider is
		// disabled during the shot.
		Host.Frames(545);
		Rigidbody shot = Missiles().Single();
		Assert.True(shot.velocity.x > 10 && Mathf.Abs(shot.velocity.z) < 1);
		Assert.False(gun.collider.enabled);

		Host.Frames(120);
		Assert.Equal(2, Missiles().Length);
		// The fired missile falls under gravity once the next is loaded, and the barrel has turned
		// to the second target.
		Assert.True(shot.useGravity && gun.collider.enabled);
		Near(0, gun.rotatex.eulerAngles.y);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TurbineLiftsACarAndDeadzoneWrecksIt()
	{
		GameObject fan = null, zone = null;
		Arena(() => {
			// Disabled, so carcontrol's own updates do not run while the pieces change the car's
			// velocity and damage.
			car.AddComponent<carcontrol>().enabled = false;
			fan = Piece("turbine");
			fan.AddComponent<turbine>();
			zone = Piece("deadzone");
			zone.AddComponent<deadzone>();
		});
		carcontrol control = car.GetComponent<carcontrol>();
		Host.Trigger(fan, car, "Stay");
		Assert.True(car.rigidbody.velocity.y > 0);

		Host.Trigger(zone, car);
		// Both a trigger and a plain collision with the deadzone push damage to at least the
		// maximum.
		Assert.True(control.damage >= control.damage_max);
		control.damage = 0;
		Host.Collide(zone, car, new Vector3(5, 0, 0), Vector3.zero);
		Assert.True(control.damage >= control.damage_max);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TeleportMovesACarToItsExitAfterACooldownAndAnimates()
	{
		teleport gate = null;
		Arena(() => {
			gate = Piece("teleport").AddComponent<teleport>();
			gate.gameObject.AddComponent<Renderer>().sharedMaterials = new[] { new Material(), new Material() };
			gate.textures = new[] { new Texture2D(), new Texture2D() };
			gate.teleportto = new GameObject("exit").transform;
			gate.teleportto.position = new Vector3(50, 3, -20);
		});
		Host.Frames(3);
		// The gate's textures cycle on a frame timer, applied to every material, as seen at the
		// frames checked here.
		Assert.All(gate.renderer.materials, m => Assert.Same(gate.textures[0], m.mainTexture));
		Host.Frames(3);
		Assert.Same(gate.textures[1], gate.renderer.material.mainTexture);
		Host.Frames(3);
		Assert.Same(gate.textures[0], gate.renderer.material.mainTexture);

		car.transform.position = new Vector3(0, 1, 0);
		Host.Trigger(gate.gameObject, car);
		// The car is moved to the exit's x and z but keeps its own height, so y stays 1 and not 3.
		Assert.Equal(new Vector3(50, 1, -20), car.transform.position);
		car.transform.position = Vector3.zero;
		Host.Frames(175);
		Host.Trigger(gate.gameObject, car);
		// 175 frames after a jump the gate is still cooling down, so the car is not moved.
		Assert.Equal(Vector3.zero, car.transform.position);
		Host.Frames(10);
		Host.Trigger(gate.gameObject, car);
		// By 185 frames the cooldown has ended and the car teleports again.
		Assert.Equal(new Vector3(50, 0, -20), car.transform.position);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WaterSquirtsFromWheelsAndStopsWhenTheyLeave()
	{
		GameObject pool = null, wheel = null;
		Arena(() => {
			car.rigidbody.velocity = new Vector3(10, 0, 0);
			wheel = Scenes.Child(Scenes.Child(car, "wheelscolliders"), "fl");
			wheel.transform.localPosition = new Vector3(-1.4f, 0, 0.8f);
			wheel.AddComponent<WheelCollider>();
			pool = Piece("water");
			GameObject squirt = pool.AddComponent<water>().watersquirtprefab = Host.Prefab(new GameObject("watersquirt"));
			squirt.AddComponent<ParticleEmitter>().worldVelocity = new Vector3(0, 2, 0);
			squirt.AddComponent<watersquirt>();
		});
		// The wheel entering starts a squirt on that wheel; the car's trigger is fired as well.
		Host.Trigger(pool, wheel);
		Host.Trigger(pool, car);
		Host.Frame();
		ParticleEmitter spray = wheel.transform.Find("watersquirt(Clone)").particleEmitter;
		Assert.Equal(new Vector3(1, 0, 3), spray.localVelocity);
		// The spray's world upward speed comes out as 100/350 × 2.2, about 0.629.
		Assert.Equal(100f / 350 * 2.2f, spray.worldVelocity.y, 4);

		Host.Trigger(pool, wheel, "Exit");
		Host.Trigger(pool, car, "Exit");
		Assert.False(spray.emit);
		Host.Frames(301);
		// The squirt stops emitting on exit and is destroyed within 301 frames, while the wheel is
		// left in place.
		Assert.False(spray);
		Assert.True(wheel);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HardHitsSparkAndSoundAsTheOtherObjectSays()
	{
		GameObject wall = null, grass = null;
		AudioClip metal = new AudioClip();
		Arena(() => {
			car.rigidbody.velocity = new Vector3(6, 0, 0);
			car.AddComponent<effectSpark>().sparkprefab = Host.Prefab(new GameObject("spark"));
			GameObject sound = car.AddComponent<soundemiter>().soundprefab = Host.Prefab(new GameObject("sound"));
			sound.AddComponent<AudioSource>();
			sound.AddComponent<sounddestroy>();
			wall = Piece("wall", false);
			wall.AddComponent<soundclip>().clip = metal;
			grass = Piece("grass", false);
			grass.AddComponent<effectSettings>().spark = false;
		});
		Host.Collide(car, wall, new Vector3(3, 0, 0), new Vector3(1, 0, 0));
		// The spark is placed at the contact point, and the sound takes the clip that the struck
		// object's soundclip provides.
		Assert.Equal(new Vector3(1, 0, 0), car.transform.Find("spark(Clone)").position);
		Assert.Same(metal, GameObject.Find("sound(Clone)").audio.clip);
		Host.Frames(61);
		Assert.Null(GameObject.Find("spark(Clone)"));
		Assert.Null(GameObject.Find("sound(Clone)"));

		// A relative speed of 1 is too soft for any sound.
		Host.Collide(car, grass, new Vector3(1, 0, 0), Vector3.zero);
		Assert.Null(GameObject.Find("sound(Clone)"));
		Host.Collide(car, grass, new Vector3(12, 0, 0), Vector3.zero);
		Assert.Null(GameObject.Find("spark(Clone)"));
		// At speed 12 the volume is 12² / 1500 = 144/1500 = 0.096, and grass's effectSettings
		// suppresses the spark.
		Assert.Equal(144f / 1500, GameObject.Find("sound(Clone)").audio.volume, 4);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CarPartSwingsOnAHingeWhenHitAndGoesWhenItBreaks()
	{
		GameObject door = null, wall = null, zone = null;
		Mesh bent = new Mesh();
		Arena(() => {
			door = Scenes.Child(car, "door");
			door.AddComponent<Collider>().isTrigger = true;
			door.AddComponent<MeshFilter>().mesh = new Mesh();
			carcomponent part = door.AddComponent<carcomponent>();
			part.car = car.rigidbody;
			part.minlimit = -60;
			part.brokenmesh = bent;
			wall = Piece("wall", false);
			zone = Piece("zone");
		});
		// Touching a trigger leaves the part alone; only a hit against a solid collider detaches
		// it.
		Host.Trigger(door, zone);
		Assert.Null(door.rigidbody);
		Host.Trigger(door, wall);
		// Once hit, the part gets a 50-mass rigidbody on a hinge to the car, using its minlimit
		// and break force 700, becomes solid, and shows the broken mesh.
		Assert.Equal(50, door.rigidbody.mass);
		Assert.Same(car.rigidbody, door.hingeJoint.connectedBody);
		Assert.Equal(-60, door.hingeJoint.limits.min);
		Assert.Equal(700, door.hingeJoint.breakForce);
		Assert.False(door.collider.isTrigger);
		Assert.Same(bent, door.GetComponent<MeshFilter>().mesh);

		// A force of 800 exceeds the 700 break force; the freed part is destroyed within 901
		// frames while the car remains.
		Host.BreakJoint(door.hingeJoint, 800);
		Host.Frames(901);
		Assert.False(door);
		Assert.True(car);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AutoturnRightsOnlyAStillUpsideDownCar()
	{
		GameObject sensor = null;
		Arena(() => {
			car.transform.position = new Vector3(0, 1, 0);
			car.transform.rotation = Quaternion.Euler(0, 0, 180);
			sensor = Scenes.Child(car, "autoturn");
			sensor.AddComponent<Collider>().isTrigger = true;
			sensor.AddComponent<carautoturn>();
		});
		Host.Frames(100);
		// After 100 frames the car is still upside down; it is righted before 110 frames and
		// lifted by one unit to y 2.
		Assert.True(car.transform.up.y < -0.99f);
		Host.Frames(10);
		Assert.True(car.transform.up.y > 0.99f);
		Assert.Equal(2, car.transform.position.y);

		// With the sensor touching ground, the car is not turned or lifted again.
		Host.Trigger(sensor, Piece("ground", false));
		Host.Frames(120);
		Assert.Equal(2, car.transform.position.y);

		car.transform.rotation = Quaternion.Euler(0, 0, 180);
		car.rigidbody.velocity = new Vector3(5, 0, 0);
		Host.Frames(120);
		// A moving car is left upside down.
		Assert.True(car.transform.up.y < -0.99f);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ScreenHelpersFollowTheirTargets()
	{
		GameObject camera = null, grass = null, field = null, spin = null, smoke = null, label = null, gui = null;
		GUIText rate = null;
		Arena(() => {
			Screen.width = 640;
			Screen.height = 360;
			car.transform.position = new Vector3(5.9f, 0, -2.1f);
			car.transform.rotation = Quaternion.Euler(20, 90, 10);
			Scenes.Child(car, "shadow").AddComponent<shadow>();
			Scenes.Child(car, "mappoint").AddComponent<mappoint>();
			camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			camera.transform.position = new Vector3(0, 0, -10);
			grass = new GameObject("grass");
			grass.AddComponent<grass>().maincamera = camera.transform;
			field = new GameObject("grassmain");
			field.AddComponent<grassmain>().followobject = car;
			spin = new GameObject("spin");
			spin.AddComponent<rotation>();
			GameObject fire = new GameObject("fire");
			fire.AddComponent<ParticleEmitter>().emit = false;
			smoke = Scenes.Child(fire, "smoke");
			fire.AddComponent<multipleparticles>().particles = new[] { smoke.AddComponent<ParticleEmitter>() };
			label = new GameObject("label");
			label.AddComponent<objectlabel>().target = car.transform;
			gui = new GameObject("gui");
			gui.AddComponent<GUITexture>().pixelInset = new Rect(10, 20, 100, 50);
			gui.AddComponent<guiautosize>().reverseX = true;
			rate = new GameObject("fps").AddComponent<GUIText>();
			rate.gameObject.AddComponent<fps>();
		});
		// The screen size changes after load, so guiautosize has to rescale the inset it saw at
		// 640×360; with reverseX the result is (585, 10, 50, 25).
		Screen.width = 1280;
		Screen.height = 720;
		Assert.Equal(new Rect(585, 10, 50, 25), gui.guiTexture.pixelInset);
		Host.Frames(59);
		// The shadow sits one unit back on x and z from the car and 18 units up, facing straight
		// down.
		Assert.True(Vector3.Distance(new Vector3(4.9f, 18, -3.1f), GameObject.Find("shadow").transform.position) < 0.001f);
		Near(90, GameObject.Find("shadow").transform.eulerAngles.x);
		Assert.True(Vector3.Angle(Vector3.up, GameObject.Find("mappoint").transform.up) < 1);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(90, GameObject.Find("mappoint").transform.eulerAngles.y)) < 5);
		Near(180, grass.transform.eulerAngles.y);
		// The grass field's position from the car at (5.9, -2.1) is checked as (4, 0, -4).
		Assert.Equal(new Vector3(4, 0, -4), field.transform.position);
		Near(10, spin.transform.eulerAngles.y);
		Assert.False(smoke.particleEmitter.emit);
		Assert.Equal(0.86f, label.transform.position.x, 2);
		Assert.Equal(0.66f, label.transform.position.y, 2);
		// The frame counter shows 60.00 once the frames above have run.
		Assert.Equal("60.00", rate.text);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void IntroImagesHoldCarsThenGoAndTimedHelpersAct()
	{
		start intro = null;
		WheelCollider wheel = null;
		GameObject later = null;
		Arena(() => {
			intro = new GameObject("intro").AddComponent<start>();
			intro.transform.position = new Vector3(0.5f, 0.5f, 0);
			intro.gameObject.AddComponent<GUITexture>();
			intro.textures = new[] { new Texture2D(), new Texture2D() };
			wheel = Scenes.Child(car, "wheel").AddComponent<WheelCollider>();
			later = new GameObject("later");
			later.AddComponent<activatechildrenafter>();
			Scenes.Child(later, "bonus").active = false;
			new GameObject("smoke").AddComponent<destroy>().destroyTime = 2;
		});
		Assert.Same(intro.textures[0], intro.guiTexture.texture);
		wheel.motorTorque = 100;
		Host.Frames(50);
		// While the intro is showing, wheel motor torque is forced to 0.
		Assert.Equal(0, wheel.motorTorque);
		Assert.Same(intro.textures[1], intro.guiTexture.texture);
		Assert.True(intro.guiTexture.color.a > 0.3f);
		Host.Frames(65);
		// Within 115 frames the intro has faded through both images and been destroyed.
		Assert.False(intro);
		Assert.NotNull(GameObject.Find("smoke"));
		// GameObject.Find skips inactive objects, so bonus is hidden until activatechildrenafter
		// turns it on.
		Assert.Null(GameObject.Find("bonus"));
		Host.Frames(190);
		// By about 305 frames smoke's destroyTime of 2 has passed and the bonus child is active.
		Assert.Null(GameObject.Find("smoke"));
		Assert.NotNull(GameObject.Find("bonus"));
		Assert.Empty(Host.errors);
	}
}

// Stands in for the game's car prefabs, which are not here: their prices and stat levels are invented.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Parallel to carprices: index i gives a car's name and its price, so dongy costs 0.
	/// </summary>
	static readonly string[] carnames = { "dongy", "carol", "caldera", "haizler" };
	static readonly int[] carprices = { 0, 4000, 9000, 16000 };

	// The car prefabs in "carlist": dongy, carol, caldera, haizler.
	public static GameObject Carlist(GameObject parent)
	{
		GameObject list = Child(parent, "carlist");
		// A single Prefabsgroup, road surface and set of glass and burned materials is shared by
		// every car, so editing one of them changes all four.
		Prefabsgroup group = new Prefabsgroup();
		group.detonationprefab = Host.Prefab(new GameObject("detonation"));
		group.fireprefab = Host.Prefab(new GameObject("fire"));
		group.detwheelprefab = Host.Prefab(new GameObject("wheel"));
		group.detwheelprefab.AddComponent<Rigidbody>();
		group.addpoints = Host.Prefab(new GameObject("pointsadd"));
		group.addpoints.AddComponent<GUIText>();
		group.addpoints.AddComponent<pointsadd>();
		surfacewheel road = new surfacewheel();
		road.name = "default";
		road.skid = Host.Prefab(new GameObject("skid"));
		road.steam = Host.Prefab(new GameObject("steam"));
		road.steam.AddComponent<ParticleEmitter>();
		Material glass = Paint("glass"), glassbroken = Paint("glassbroken"), burned = Paint("burned");
		GameObject[] cars = new GameObject[carnames.Length];
		for (int i = 0; i < cars.Length; i++) {
			GameObject car = Host.Prefab(new GameObject(carnames[i]));
			car.AddComponent<Rigidbody>();
			car.AddComponent<Collider>();
			carcontrol control = car.AddComponent<carcontrol>();
			control.nameofcar = carnames[i];
			control.price = carprices[i];
			// Levels gives four steps. For i = 2 the motor levels are {40, 50, 60, 70}. Dongy's
			// first levels and haizler's last levels match the garage's minvalues and maxvalues in
			// GameScene.
			control.ParamMotor = Levels(30 + 5 * i, 10);
			control.ParamSpeed_max = Levels(300 + 25 * i, 25);
			control.ParamDamage_max = Levels(200 + 50 * i, 50);
			control.ParamBrake_max = Levels(80 + 10 * i, 10);
			// Four paints named from the car, such as "dongyred"; index 0 is copied for the body
			// at creation.
			control.ParamColors = new Material[] { Paint(carnames[i] + "red"), Paint(carnames[i] + "blue"), Paint(carnames[i] + "green"), Paint(carnames[i] + "black") };
			control.prefabs = group;
			control.defsurface = road;
			control.glass = glass;
			control.glassbroken = glassbroken;
			control.burnedmaterial = burned;
			control.soundengine = Child(car, "soundengine").AddComponent<AudioSource>();
			control.soundskid = Child(car, "soundskid").AddComponent<AudioSource>();
			GameObject colliders = Child(car, "wheelscolliders"), wheels = Child(car, "wheels");
			foreach (string wheel in new[] { "fl", "fr", "rl", "rr" }) {
				// The first letter sets x and the second sets z: "fr" gives (-1.4, 0, -0.8) and
				// "rl" gives (1.4, 0, 0.8). The wheel collider and the visible wheel share that
				// spot.
				Vector3 at = new Vector3(wheel[0] == 'f' ? -1.4f : 1.4f, 0, wheel[1] == 'l' ? 0.8f : -0.8f);
				GameObject collider = Child(colliders, wheel);
				collider.transform.localPosition = at;
				collider.AddComponent<WheelCollider>();
				Child(wheels, wheel).transform.localPosition = at;
			}
			Child(car, "steam");
			Child(car, "damagesteam").AddComponent<ParticleEmitter>();
			GameObject point = Child(car, "mappoint");
			point.AddComponent<Renderer>().sharedMaterials = new Material[] { new Material() };
			point.AddComponent<mappoint>();
			GameObject body = Child(car, "carosery");
			// new Material(source) copies the paint and the glass, so damage to one body's
			// materials leaves the shared ones untouched.
			body.AddComponent<Renderer>().sharedMaterials = new Material[] { new Material(control.ParamColors[0]), new Material(glass) };
			MeshFilter mesh = body.AddComponent<MeshFilter>();
			mesh.mesh = new Mesh();
			Child(car, "camerapoint").transform.localPosition = new Vector3(0, 2, 0);
			cardamage damage = car.AddComponent<cardamage>();
			// cardamage deforms the body's own mesh created just above.
			damage.optionalMeshList = new MeshFilter[] { mesh };
			cars[i] = car;
		}
		list.AddComponent<carlist>().cars = cars;
		return list;
	}

	/// <summary>
	/// For example, Levels(300, 25) gives {300, 325, 350, 375}.
	/// </summary>
	static int[] Levels(int first, int step) => new int[] { first, first + step, first + 2 * step, first + 3 * step };

	/// <summary>
	/// Paint returns a material with a texture of the same name set as _MainTex.
	/// </summary>
	static Material Paint(string name)
	{
		Material m = new Material();
		m.name = name;
		Texture t = new Texture();
		t.name = name;
		m.SetTexture("_MainTex", t);
		return m;
	}
}

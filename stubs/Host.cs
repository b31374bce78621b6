// Stand-in for the engine: the host's side (the stand-in's own API, not the engine's). The example and the tests
// register and load scenes, run frames, touch buttons, press keys, click IMGUI buttons, type text, report
// collisions, triggers and ground, and read the screen as text. The scripts never call it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<(string, Action)> scenes = new List<(string, Action)>();
		public static readonly List<Exception> errors = new List<Exception>();
		public static Action<string> output = Console.WriteLine;
		public static bool quit;
		static int nextFinger;

		public static void Print(string line) => output(line);

		public static void Reset(string prefsFile = null)
		{
			Scene.Reset();
			scenes.Clear();
			errors.Clear();
			quit = false;
			// Unity's Time.time and Time.realtimeSinceStartup can only be read, but here the host
			// sets them, so each reset restarts the clock at zero with time running at normal
			// speed.
			Time.time = Time.realtimeSinceStartup = Time.levelStart = 0f;
			Time.timeScale = 1f;
			Input.held.Clear();
			Input.down.Clear();
			Input.fingers.Clear();
			Input.releasing.Clear();
			GUI.clicks.Clear();
			GUI.typed.Clear();
			// Unity seeds Random with a different value on each run, while a reset here seeds it
			// with 1, so the draws after every reset start from the same seed.
			Random.InitState(1);
			PlayerPrefs.Open(prefsFile);
			Network.Reset();
		}

		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		public static void Load(string name) => Scene.Load(name);

		public static void Frame() => Scene.Frame();

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !quit; i++) Scene.Frame();
		}

		// Takes an object out of the scene so that it serves as a prefab: found by nothing, sent nothing, copied by Instantiate.
		public static GameObject Prefab(GameObject g)
		{
			Scene.Remove(g);
			return g;
		}

		public static GameObject Find(string path) => Scene.Find(path);

		public static GameObject Child(GameObject parent, string name)
		{
			var g = new GameObject(name);
			g.transform.SetParentLocal(parent.transform);
			return g;
		}

		static Vector2 Centre(string path)
		{
			GameObject g = Scene.Find(path) ?? throw new ArgumentException("no active object " + path);
			var texture = g.guiTexture ?? throw new ArgumentException(path + " has no GUITexture");
			Rect r = texture.GetScreenRect();
			return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		}

		public static int Hold(string path, Vector2 offset = default)
		{
			Vector2 c = Centre(path);
			Input.fingers.Add(new Touch { fingerId = nextFinger, position = new Vector2(c.x + offset.x, c.y + offset.y), phase = TouchPhase.Began });
			return nextFinger++;
		}

		public static void Release(int finger) => Input.releasing.Add(finger);

		public static void Release(string path)
		{
			Vector2 c = Centre(path);
			foreach (Touch t in Input.fingers.Where(t => t.position.x == c.x && t.position.y == c.y)) Input.releasing.Add(t.fingerId);
		}

		public static void Tap(string path)
		{
			Release(Hold(path));
			Frame();
			Frame();
		}

		public static void Press(KeyCode key)
		{
			Input.held.Add(key);
			Input.down.Add(key);
		}

		public static void KeyUp(KeyCode key) => Input.held.Remove(key);

		// A key by the engine's input name ("up", "down", "left", "right") or its KeyCode name.
		public static KeyCode Key(string name) => name switch {
			"up" => KeyCode.UpArrow, "down" => KeyCode.DownArrow, "left" => KeyCode.LeftArrow, "right" => KeyCode.RightArrow,
			_ => Enum.Parse<KeyCode>(name, true)
		};

		public static bool Click(string caption)
		{
			GUI.clicks.Add(caption);
			GUI.clicked = false;
			Frame();
			return GUI.clicked;
		}

		public static void Type(string text) => GUI.typed.Add(text);

		public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity, Vector3 point, string phase = "Enter")
		{
			var contacts = new[] { new ContactPoint(point, (a.transform.position - b.transform.position).normalized) };
			Scene.SendToObject(a, "OnCollision" + phase, new Collision(b, relativeVelocity, contacts));
			Scene.SendToObject(b, "OnCollision" + phase, new Collision(a, relativeVelocity, contacts));
		}

		public static void Trigger(GameObject trigger, GameObject other, string phase = "Enter")
		{
			Scene.SendToObject(trigger, "OnTrigger" + phase, other.collider);
			Scene.SendToObject(other, "OnTrigger" + phase, trigger.collider);
			Collider body = other.collider;
			if (body && body.attachedRigidbody && body.attachedRigidbody.gameObject != other)
				Scene.SendToObject(body.attachedRigidbody.gameObject, "OnTrigger" + phase, trigger.collider);
		}

		public static void BreakJoint(HingeJoint joint, float force)
		{
			Scene.SendToObject(joint.gameObject, "OnJointBreak", force);
			Object.Destroy(joint);
		}

		public static void Ground(WheelCollider wheel, Collider ground, Vector3 point)
		{
			wheel.ground = ground;
			wheel.groundPoint = point;
		}

		public static void Focus(bool focused) => Scene.Broadcast("OnApplicationFocus", focused);

		public static string Describe()
		{
			var lines = new List<string>();
			foreach (GameObject g in Scene.AllObjects().Where(g => g.activeInHierarchy)) {
				GUIText text = g.guiText;
				if (text && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add(Path(g) + ": " + text.text);
				GUITexture texture = g.guiTexture;
				var joystick = g.GetComponent("Joystick") as Behaviour;
				if (texture && texture.enabled && joystick) lines.Add("[" + Path(g) + "]" + (joystick.enabled ? "" : " (off)"));
			}
			if (GUI.last.Count > 0) lines.Add("gui: " + string.Join("  ", GUI.last));
			return string.Join("\n", lines);
		}

		public static string Path(GameObject g) => (g.transform.parent ? Path(g.transform.parent.gameObject) : "") + "/" + g.name;
	}
}

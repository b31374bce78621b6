using UnityEngine;

// The scenes in build order, built in code with the objects and values their scripts find or are handed.
public static partial class Scenes
{
	public static void Register()
	{
		Host.AddScene("game", Game);
		Host.AddScene("arena1", Arena);
		Host.AddScene("multiplayer", Multiplayer);
	}

	public static GameObject Child(GameObject parent, string name) => parent ? Host.Child(parent, name) : new GameObject(name);

	// A touch button: a GUITexture placed at (x, y) of the screen, 100 pixels square, with its Joystick.
	public static GameObject Button(GameObject parent, string name, float x, float y)
	{
		GameObject g = Child(parent, name);
		g.transform.position = new Vector3(x, y, 0);
		g.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
		g.AddComponent<Joystick>();
		return g;
	}

	public static GUIText Text(GameObject parent, string name, string text = "")
	{
		GUIText t = Child(parent, name).AddComponent<GUIText>();
		t.text = text;
		return t;
	}
}

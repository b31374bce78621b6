// Stands in for the game's "multiplayer" scene, which is not here: its layout is invented.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Puts MainMenu, MultiplayerMenu, a NetworkView and GameLobby on a single object sharing one
	/// skin. A MULTIPLAYER_PORT variable replaces MainMenu's port, and a value that is not a number
	/// makes int.Parse throw.
	/// </summary>
	static void Multiplayer()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<mouseclicked>();

		var skin = new GUISkin();
		GameObject menu = new GameObject("menu");
		MainMenu main = menu.AddComponent<MainMenu>();
		main.skin = skin;
		string port = System.Environment.GetEnvironmentVariable("MULTIPLAYER_PORT");
		if (port != null) main.port = int.Parse(port);
		MultiplayerMenu multiplayer = menu.AddComponent<MultiplayerMenu>();
		multiplayer.skin = multiplayer.skinname = skin;
		menu.AddComponent<NetworkView>();
		GameLobby lobby = menu.AddComponent<GameLobby>();
		lobby.skin = skin;

		lobby.levels = new GameObject("levels");
		Button(lobby.levels, "arena1", 0.5f, 0.5f).AddComponent<selectlevel>().levelname = "arena1";
		// The back button hides the levels group and is handed the menu object as codeobject.
		menubackfromlevelselect back = Button(lobby.levels, "back", 0.1f, 0.1f).AddComponent<menubackfromlevelselect>();
		back.hide = lobby.levels;
		back.codeobject = menu;
		MenuHide(lobby.levels);
	}
}

/*
 * Drives the multiplayer menus through the menu string, and OpenMenu carries out the work tied to
 * each menu. When no playerName is stored, a name prompt comes first. Hosting starts a server for
 * 3 connections; OnServerInitialized registers it with the master server and opens the lobby.
 * Joining requests the host list, and OnGUI polls that list and connects to the one picked.
 * OnConnectedToServer opens the lobby, and failures go back to "multiplayer" with a message. SP
 * holds the instance that last ran Awake, which GameLobby uses to return here.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public static MainMenu SP;
	public bool requirePlayerName;
	public GUISkin skin;
	public int port = 25000;
	public string gametype = "derby";
	private string menu = string.Empty;
	private string playername = string.Empty;
	private string message = string.Empty;
	private float k;
	private MultiplayerMenu multiplayerMenuScript;
	private GameLobby gameLobbyScript;

	public virtual void Awake()
	{
		SP = this;
		k = Screen.width / 1280f;
		// Both scripts must be present in the scene; MultiplayerScene puts all three on a single
		// object.
		multiplayerMenuScript = (MultiplayerMenu)FindObjectOfType(typeof(MultiplayerMenu));
		gameLobbyScript = (GameLobby)FindObjectOfType(typeof(GameLobby));
	}

	public virtual void Start()
	{
		playername = PlayerPrefs.GetString("playerName");
		if (playername == string.Empty)
			requirePlayerName = true;
		else
			OpenMenu("multiplayer");
	}

	public virtual void OpenMenu(string newmenu)
	{
		menu = newmenu;
		// Every OpenMenu clears the message, so failed sets its text only after reopening the
		// menu.
		message = string.Empty;
		if (menu == "multiplayer")
		{
			multiplayerMenuScript.EnableMenu();
		}
		else if (menu == "multiplayer-host")
		{
			NetworkConnectionError error = Network.InitializeServer(3, port, false);
			if (error != NetworkConnectionError.NoError)
				failed("Could not start the server: " + error);
		}
		else if (menu == "multiplayer-join")
		{
			MasterServer.RequestHostList(gametype);
		}
		else if (menu == "lobby")
		{
			gameLobbyScript.EnableLobby();
		}
	}

	private void failed(string text)
	{
		OpenMenu("multiplayer");
		message = text;
	}

	public virtual void OnServerInitialized()
	{
		MasterServer.RegisterHost(gametype, PlayerPrefs.GetString("playerName"));
		OpenMenu("lobby");
	}

	public virtual void OnConnectedToServer()
	{
		OpenMenu("lobby");
	}

	public virtual void OnFailedToConnect(NetworkConnectionError error)
	{
		failed("Could not connect: " + error);
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		if (requirePlayerName)
		{
			GUI.Label(new Rect(0.5f * Screen.width - k * 300, 0.35f * Screen.height - k * 40, k * 600, k * 81), "Enter your name:");
			playername = GUI.TextField(new Rect(0.5f * Screen.width - k * 300, 0.5f * Screen.height - k * 40, k * 600, k * 81), playername);
			// The name is trimmed, and a name made only of spaces is refused.
			if (GUI.Button(new Rect(0.5f * Screen.width - k * 103, 0.7f * Screen.height - k * 40, k * 206, k * 81), "OK") && playername.Trim() != string.Empty)
			{
				PlayerPrefs.SetString("playerName", playername.Trim());
				PlayerPrefs.Save();
				requirePlayerName = false;
				OpenMenu("multiplayer");
			}
			return;
		}

		if (message != string.Empty)
			GUI.Label(new Rect(0.5f * Screen.width - k * 400, 0.35f * Screen.height - k * 40, k * 800, k * 81), message);

		if (menu == "connecting")
			GUI.Label(new Rect(0.5f * Screen.width - k * 300, 0.5f * Screen.height - k * 40, k * 600, k * 81), "Connecting...");

		if (menu == "multiplayer-join")
		{
			// The list is polled on every GUI call, so hosts show up as replies arrive.
			HostData[] hosts = MasterServer.PollHostList();
			string title = "Games:";
			if (hosts.Length == 0)
				title = "No games found";
			GUI.Label(new Rect(0.5f * Screen.width - k * 300, 0.1f * Screen.height, k * 600, k * 81), title);
			for (int i = 0; i < hosts.Length; i++)
			{
				if (GUI.Button(new Rect(0.5f * Screen.width - k * 300, 0.1f * Screen.height + k * 90 * (i + 1), k * 600, k * 81), hosts[i].gameName + " (" + hosts[i].connectedPlayers + "/" + hosts[i].playerLimit + ")"))
				{
					// Switching to "connecting" first stops the host list from drawing; a
					// successful connection then opens the lobby through OnConnectedToServer.
					menu = "connecting";
					NetworkConnectionError error = Network.Connect(hosts[i]);
					if (error != NetworkConnectionError.NoError)
						failed("Could not connect: " + error);
				}
			}
			if (GUI.Button(new Rect(0.9f * Screen.width - k * 103, 0.9f * Screen.height - k * 40, k * 206, k * 81), "Refresh"))
				MasterServer.RequestHostList(gametype);
			if (GUI.Button(new Rect(0.1f * Screen.width - k * 103, 0.9f * Screen.height - k * 40, k * 206, k * 81), "Back"))
				OpenMenu("multiplayer");
		}
	}
}

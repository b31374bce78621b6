/*
 * Runs the multiplayer lobby. The server keeps the player list: a client asks the server to run
 * addplayer, and the server appends the player and resends the whole list with clearplayers, one
 * setplayer per player and then setlevel. On the server, Update pushes the level name to the
 * others whenever it differs from the last one sent. Chat lines go to everyone through addchat,
 * and Start has everyone run startlevel, which pauses the message queue and loads the level. OnGUI
 * draws only while showMenu is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameLobby : MonoBehaviour
{
	public bool showMenu;
	public string levelname = string.Empty;
	public GUISkin skin;
	public GameObject levels;
	private List<LobbyPlayerNode> players = new List<LobbyPlayerNode>();
	private List<LobbyChatEntry> chat = new List<LobbyChatEntry>();
	private string chatinput = string.Empty;
	private string sentlevelname = string.Empty;
	/// <summary>
	/// Scale against a 1280-pixel-wide layout, taken once in Awake: a 640-pixel screen gives 0.5.
	/// </summary>
	private float k;

	public virtual void Awake()
	{
		k = Screen.width / 1280f;
	}

	public virtual void EnableLobby()
	{
		showMenu = true;
		players.Clear();
		chat.Clear();
		levelname = string.Empty;
		sentlevelname = string.Empty;
		// The server adds itself directly; a client sends the request to the server, which then
		// sends the list back.
		if (Network.isServer)
			addplayer(Network.player, PlayerPrefs.GetString("playerName"));
		else
			networkView.RPC("addplayer", RPCMode.Server, Network.player, PlayerPrefs.GetString("playerName"));
	}

	public virtual void Update()
	{
		// A level name set on the server, for example by the level buttons, reaches the clients on
		// the next Update.
		if (Network.isServer && levelname != sentlevelname)
		{
			sentlevelname = levelname;
			networkView.RPC("setlevel", RPCMode.Others, levelname);
		}
	}

	private void sendplayers()
	{
		// setplayer appends, so the clients' lists are cleared first to avoid doubled entries.
		networkView.RPC("clearplayers", RPCMode.Others);
		foreach (LobbyPlayerNode node in players)
			networkView.RPC("setplayer", RPCMode.Others, node.networkPlayer, node.playerName);
		networkView.RPC("setlevel", RPCMode.Others, levelname);
	}

	[RPC]
	public virtual void addplayer(NetworkPlayer player, string playerName)
	{
		setplayer(player, playerName);
		sendplayers();
	}

	[RPC]
	public virtual void clearplayers()
	{
		players.Clear();
	}

	[RPC]
	public virtual void setplayer(NetworkPlayer player, string playerName)
	{
		LobbyPlayerNode node = new LobbyPlayerNode();
		node.networkPlayer = player;
		node.playerName = playerName;
		players.Add(node);
	}

	[RPC]
	public virtual void setlevel(string level)
	{
		levelname = level;
	}

	[RPC]
	public virtual void addchat(string name, string text)
	{
		LobbyChatEntry entry = new LobbyChatEntry();
		entry.name = name;
		entry.text = text;
		chat.Add(entry);
	}

	[RPC]
	public virtual void startlevel(string level)
	{
		showMenu = false;
		// Incoming messages are paused before the level loads, so none are handled during the
		// change.
		Network.isMessageQueueRunning = false;
		Application.LoadLevel(level);
	}

	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		// Walks backwards so that RemoveAt does not skip the entry after a removed one.
		for (int i = players.Count - 1; i >= 0; i--)
			if (players[i].networkPlayer == player)
				players.RemoveAt(i);
		sendplayers();
	}

	public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		closelobby();
	}

	private void closelobby()
	{
		showMenu = false;
		players.Clear();
		chat.Clear();
		levelname = string.Empty;
		MainMenu.SP.OpenMenu("multiplayer");
	}

	public virtual void OnGUI()
	{
		if (!showMenu)
			return;

		GUI.skin = skin;
		GUI.Label(new Rect(0.05f * Screen.width, 0.05f * Screen.height, k * 400, k * 81), "Players:");
		for (int i = 0; i < players.Count; i++)
			GUI.Label(new Rect(0.05f * Screen.width, 0.05f * Screen.height + k * 60 * (i + 1), k * 400, k * 81), players[i].playerName);

		// Shows at most the last six chat lines: with 10 entries, first is 4 and entries 4 to 9
		// fill rows 0 to 5.
		int first = Mathf.Max(0, chat.Count - 6);
		for (int i = first; i < chat.Count; i++)
			GUI.Label(new Rect(0.4f * Screen.width, 0.05f * Screen.height + k * 60 * (i - first), k * 700, k * 81), chat[i].name + ": " + chat[i].text);

		chatinput = GUI.TextField(new Rect(0.4f * Screen.width, 0.6f * Screen.height - k * 40, k * 500, k * 81), chatinput);
		// Empty input is not sent; RPCMode.All sends the line to the sender as well.
		if (GUI.Button(new Rect(0.4f * Screen.width + k * 520, 0.6f * Screen.height - k * 40, k * 206, k * 81), "Send") && chatinput != string.Empty)
		{
			networkView.RPC("addchat", RPCMode.All, PlayerPrefs.GetString("playerName"), chatinput);
			chatinput = string.Empty;
		}

		if (levelname != string.Empty)
			GUI.Label(new Rect(0.05f * Screen.width, 0.6f * Screen.height - k * 40, k * 400, k * 81), "Level: " + levelname);

		if (GUI.Button(new Rect(0.1f * Screen.width - k * 103, 0.9f * Screen.height - k * 40, k * 206, k * 81), "Leave"))
		{
			// The host is unregistered from the master server before disconnecting; the return
			// skips the rest of this frame's drawing.
			if (Network.isServer)
				MasterServer.UnregisterHost();
			Network.Disconnect();
			return;
		}

		if (Network.isServer)
		{
			if (GUI.Button(new Rect(0.5f * Screen.width - k * 150, 0.9f * Screen.height - k * 40, k * 300, k * 81), "Select level"))
			{
				// Hides the lobby and activates each child of levels, which the scene started
				// hidden.
				showMenu = false;
				foreach (Transform child in levels.transform)
					child.gameObject.active = true;
			}
			if (levelname != string.Empty && GUI.Button(new Rect(0.9f * Screen.width - k * 103, 0.9f * Screen.height - k * 40, k * 206, k * 81), "Start"))
				networkView.RPC("startlevel", RPCMode.All, levelname);
		}
	}
}

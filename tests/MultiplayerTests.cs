/*
 * Drives the multiplayer menu, lobby and race against a real TCP peer on the loopback interface,
 * using the test's own Peer to speak the game's framed protocol. Each test resets the host through
 * Start, lets the menu or Network open a listener or connection, then pumps host frames with Until
 * while the peer reads. Until also reads and parses what has arrived. Games for the join list come
 * from host files written by Listed. Screens are checked through Host.Describe text, and every
 * test ends by requiring Host.errors to be empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests share static host state (Host, Network, MasterServer, MainMenu.SP), so each one begins
/// with Start to reset it.
/// </summary>
public class MultiplayerTests
{
	// The other peer, speaking the stand-in's wire format: [length][kind: 0 welcome, 1 players, 2 rpc, 3 bye][body];
	// RPC values go through the stand-in's own Network.WriteValue and ReadValue.
	class Peer
	{
		public TcpClient tcp;
		/// <summary>
		/// Stays -1 until a kind-0 welcome frame carries the id the other side assigned; Join waits
		/// for it to become positive.
		/// </summary>
		public int id = -1;
		/// <summary>
		/// Each entry is the method name followed by its decoded arguments; the mode byte and
		/// target path are discarded.
		/// </summary>
		public readonly List<object[]> rpcs = new List<object[]>();
		/// <summary>
		/// Bytes read but not yet forming a complete frame; a frame can arrive split across several
		/// Read calls.
		/// </summary>
		readonly List<byte> received = new List<byte>();

		public object[] Last(string name) => rpcs.LastOrDefault(r => (string)r[0] == name);

		/// <summary>
		/// Frames the message as a 4-byte BitConverter length, then the kind byte and body, which
		/// the length covers.
		/// </summary>
		public void Send(byte kind, Action<BinaryWriter> body = null)
		{
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(kind);
			body?.Invoke(w);
			tcp.GetStream().Write(BitConverter.GetBytes((int)stream.Length).Concat(stream.ToArray()).ToArray());
		}

		public void Rpc(RPCMode mode, string name, params object[] args) => Send(2, w => {
			w.Write((byte)mode);
			// A name starting with "/" names an object path and method, so "/Main Camera/loadcar"
			// sends path "/Main Camera" and method "loadcar"; a bare name like "addplayer" goes to
			// "/menu".
			w.Write(name.StartsWith("/") ? name.Substring(0, name.LastIndexOf('/')) : "/menu");
			// With no slash LastIndexOf gives -1, so the whole name is kept as the method.
			w.Write(name.Substring(name.LastIndexOf('/') + 1));
			w.Write(args.Length);
			foreach (object a in args) Network.WriteValue(w, a);
		});

		public void Read()
		{
			// Available can be 0, and Receive may return fewer bytes than asked, so only the
			// received count is appended.
			var chunk = new byte[tcp.Available];
			if (chunk.Length > 0) received.AddRange(chunk.Take(tcp.Client.Receive(chunk)));
			// Loops while the buffer holds at least a whole frame. For example, 4 length bytes
			// saying 9 need 13 buffered bytes, so one Read can parse several frames.
			while (received.Count >= 4 && received.Count >= 4 + BitConverter.ToInt32(received.ToArray(), 0)) {
				// The reader sees the rest of the buffer, later frames included, but parsing stops
				// at this frame's fields.
				var r = new BinaryReader(new MemoryStream(received.Skip(4).ToArray()));
				received.RemoveRange(0, 4 + BitConverter.ToInt32(received.ToArray(), 0));
				byte kind = r.ReadByte();
				if (kind == 0) id = r.ReadInt32();
				// Only welcome (0) and rpc (2) frames carry anything recorded; players (1) and bye
				// (3) are skipped after their length is consumed.
				if (kind != 2) continue;
				r.ReadByte();
				r.ReadString();
				var rpc = new List<object> { r.ReadString() };
				for (int n = r.ReadInt32(); n > 0; n--) rpc.Add(Network.ReadValue(r));
				rpcs.Add(rpc.ToArray());
			}
		}
	}

	/// <summary>
	/// NetworkPlayer values with ids 0 and 1, compared by equality against decoded RPC arguments.
	/// </summary>
	static readonly NetworkPlayer player0 = new NetworkPlayer { id = 0 }, player1 = new NetworkPlayer { id = 1 };

	/// <summary>
	/// Binds port 0 so the OS picks a free port, then stops the listener and returns that number.
	/// </summary>
	internal static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// Polls up to 300 times, sleeping 2 ms and running one host frame each time, so asynchronous
	/// network work can progress; the final assert fails the test if done never held.
	/// </summary>
	static void Until(Func<bool> done, Peer peer = null)
	{
		for (int i = 0; i < 300 && !done(); i++) {
			Thread.Sleep(2);
			Host.Frame();
			// With no peer, only the host side advances; frames sent to the peer stay unread.
			peer?.Read();
		}
		Assert.True(done());
	}

	static string Screen() => Host.Describe();

	static void Start(string name)
	{
		Host.Reset();
		Host.output = line => { };
		Scenes.Register();
		// A null name leaves playerName unset, which makes the menu prompt for a name.
		if (name != null) PlayerPrefs.SetString("playerName", name);
		Host.Load("multiplayer");
		// Each test listens on its own fresh port.
		MainMenu.SP.port = FreePort();
		Host.Frame();
	}

	static Peer Join(int port)
	{
		var peer = new Peer { tcp = new TcpClient() };
		peer.tcp.Connect(IPAddress.Loopback, port);
		// Returns only after the welcome frame has assigned the peer an id.
		Until(() => peer.id > 0, peer);
		return peer;
	}

	// A game listed with the master server whose server is the test's own peer.
	static (TcpListener, string) Listed(string name)
	{
		// The listener is returned and never answered until a test accepts on it, so the client's
		// connect waits for the test to take over as server.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		string file = Path.Combine(Path.GetTempPath(), "masterserver", Environment.ProcessId + "-" + port + ".host");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// Lines are game type, name, port, two counts shown as "(1/4)" in the join list, and the
		// process id.
		File.WriteAllLines(file, new[] { "derby", name, port.ToString(), "1", "4", Environment.ProcessId.ToString() });
		return (listener, file);
	}

	[Fact]
	public void MenuAsksForNameFirstAndAgainOnChange()
	{
		Start(null);
		Assert.Contains("Enter your name:", Screen());
		Assert.DoesNotContain("[Create]", Screen());
		// Confirming an empty name keeps the prompt up.
		Host.Click("OK");
		Host.Frame();
		Assert.Contains("Enter your name:", Screen());

		Host.Type("Anna");
		Host.Click("OK");
		Host.Frame();
		Assert.Equal("Anna", PlayerPrefs.GetString("playerName"));
		Assert.Contains("Name: Anna", Screen());
		Assert.Contains("[Create]  [Join]", Screen());

		Host.Click("Change");
		Host.Frame();
		// The prompt is prefilled with the saved name in angle brackets.
		Assert.Contains("Enter your name:  <Anna>", Screen());
		Host.Type("Bob");
		Host.Click("OK");
		Host.Frame();
		Assert.Contains("Name: Bob", Screen());

		Host.Click("Back");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HostListsPlayersCarriesChatAndStartsTheChosenLevel()
	{
		Start("Anna");
		Assert.Contains("Name: Anna", Screen());
		Host.Click("Create");
		Host.Frame();
		Assert.True(Network.isServer);
		Assert.Contains("Players:  Anna", Screen());
		MasterServer.RequestHostList("derby");
		// Creating a game registers it with the master server under "derby", using the player's
		// name and the menu's port.
		Assert.Contains(MasterServer.PollHostList(), h => h.gameName == "Anna" && h.port == MainMenu.SP.port);

		Peer bob = Join(MainMenu.SP.port);
		bob.Rpc(RPCMode.Server, "addplayer", player1, "Bob");
		Until(() => Screen().Contains("Players:  Anna  Bob"), bob);
		Until(() => bob.Last("setplayer")?[2] as string == "Bob", bob);
		// The host's reply to addplayer puts Anna's setplayer third from the end of what Bob has
		// received, ahead of Bob's own entry.
		Assert.Equal(new object[] { "setplayer", player0, "Anna" }, bob.rpcs[bob.rpcs.Count - 3]);

		Host.Type("hi");
		Host.Click("Send");
		// Bob's message is sent as if Bob were the remote client posting to all.
		bob.Rpc(RPCMode.All, "addchat", "Bob", "hello");
		Until(() => Screen().Contains("Anna: hi  Bob: hello"), bob);
		Until(() => bob.Last("addchat") != null, bob);
		Assert.Equal(new object[] { "addchat", "Anna", "hi" }, bob.Last("addchat"));

		Host.Click("Select level");
		Host.Frame();
		// The level picker replaces the player list until back is tapped.
		Assert.DoesNotContain("Players:", Screen());
		Host.Tap("/levels/arena1");
		Host.Tap("/levels/back");
		Host.Frame();
		Assert.DoesNotContain("[/levels/", Screen());
		Assert.Contains("Level: arena1", Screen());
		Until(() => bob.Last("setlevel")?[1] as string == "arena1", bob);

		Host.Click("Start");
		Until(() => bob.Last("startlevel") != null, bob);
		Assert.Equal("arena1", Application.loadedLevelName);
		Host.Frame();
		// After the level loads, the message queue must be running again for race RPCs to flow.
		Assert.True(Network.isMessageQueueRunning);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayerWhoLeavesDropsOffAndLeaveUnregisters()
	{
		Start("Anna");
		Host.Click("Create");
		Host.Frame();
		Peer bob = Join(MainMenu.SP.port);
		bob.Rpc(RPCMode.Server, "addplayer", player1, "Bob");
		Until(() => Screen().Contains("Bob"), bob);
		// No start button is offered to the host at this point.
		Assert.DoesNotContain("[Start]", Screen());
		bob.tcp.Close();
		// Closing Bob's socket is enough for the host to drop him without any goodbye frame.
		Until(() => !Screen().Contains("Bob"));

		Host.Click("Leave");
		Host.Frame();
		Assert.False(Network.isServer);
		MasterServer.RequestHostList("derby");
		// Leaving removes the game from the master server list.
		Assert.DoesNotContain(MasterServer.PollHostList(), h => h.port == MainMenu.SP.port);
		Assert.Contains("[Create]", Screen());

		// Holds the menu's port so the next Create cannot bind it and must report a failure, not
		// throw.
		var busy = new TcpListener(IPAddress.Loopback, MainMenu.SP.port);
		busy.Start();
		Host.Click("Create");
		Host.Frame();
		busy.Stop();
		Assert.Contains("Could not start the server", Screen());
		Assert.Contains("[Create]", Screen());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void JoinListsGamesEntersTheLobbyAndReturnsWhenTheServerCloses()
	{
		Start("Anna");
		var (server, file) = Listed("Carl");
		try {
			Host.Click("Join");
			Host.Frame();
			Assert.Contains("[Carl (1/4)]", Screen());
			Host.Click("Carl (1/4)");
			var carl = new Peer { tcp = server.AcceptTcpClient() };
			// Welcome frame giving the joining client id 1.
			carl.Send(0, w => w.Write(1));
			// Players frame listing one existing connection, 0, which becomes the client's only
			// connection.
			carl.Send(1, w => { w.Write(1); w.Write(0); });
			Until(() => carl.Last("addplayer") != null, carl);
			// On connect, the client announces itself to the server as player1 with its saved
			// name.
			Assert.Equal(new object[] { "addplayer", player1, "Anna" }, carl.Last("addplayer"));
			Assert.Equal(NetworkPeerType.Client, Network.peerType);
			Assert.Equal(new[] { 0 }, Network.connections.Select(c => int.Parse(c.ToString())));

			carl.Rpc(RPCMode.Others, "clearplayers");
			carl.Rpc(RPCMode.Others, "setplayer", player0, "Carl");
			carl.Rpc(RPCMode.Others, "setplayer", player1, "Anna");
			carl.Rpc(RPCMode.Others, "setlevel", "arena1");
			Until(() => Screen().Contains("Players:  Carl  Anna") && Screen().Contains("Level: arena1"));
			Assert.DoesNotContain("[Start]", Screen());

			// A bye frame from the server returns the client to the main menu, disconnected.
			carl.Send(3);
			Until(() => Screen().Contains("[Create]"));
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			Assert.DoesNotContain("Players:", Screen());

			// With the listener stopped, joining the same listed game fails with ConnectionFailed
			// and leaves the menu usable.
			server.Stop();
			Host.Click("Join");
			Host.Click("Carl (1/4)");
			Until(() => Screen().Contains("Could not connect: ConnectionFailed"));
			Assert.Contains("[Create]", Screen());
			Assert.Empty(Host.errors);
		} finally {
			// Stop is repeated here so the listener and host file are released even if an assert
			// fails earlier.
			server.Stop();
			File.Delete(file);
		}
	}

	[Fact]
	public void RaceExchangesCarsStartsTogetherSyncsDamageAndWrecksALostPlayer()
	{
		Start("Anna");
		// Starts the server directly, skipping the lobby, so arena1 is loaded with Bob already
		// connected.
		Network.InitializeServer(3, MainMenu.SP.port, false);
		Peer bob = Join(MainMenu.SP.port);
		Host.Load("arena1");
		general race = (general)UnityEngine.Object.FindObjectOfType(typeof(general));
		Until(() => bob.rpcs.Any(r => (string)r[0] == "setid" && (int)r[1] == 1), bob);
		Assert.Equal(new object[] { "setid", 1, player1, false }, bob.rpcs.First(r => (string)r[0] == "setid" && (int)r[1] == 1));
		Assert.Equal(new object[] { "loadcar", 0, 0, "Anna", 0, 0, 0, 0, 0 }, bob.Last("loadcar"));
		// The race stays frozen at timeScale 0 until every player has sent readytostart.
		Assert.Equal(0f, Time.timeScale);
		bob.Rpc(RPCMode.All, "/Main Camera/loadcar", 1, 2, "Bob", 0, 0, 0, 0, 0);
		bob.Rpc(RPCMode.All, "/Main Camera/readytostart", 1);
		Until(() => bob.Last("startgame") != null, bob);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("/labels/label1: Bob", Screen());
		// Bob's car object is placed under the first opponent slot.
		Assert.Same(race.oponents[0].transform, race.mpplayers[1].carobject.transform.parent);

		// Arguments are the car id, damage 30, then position, rotation, two floats and velocity;
		// the host applies the damage to car 1.
		bob.Rpc(RPCMode.All, "/Main Camera/updatecar", 1, 30f, new Vector3(0, 0, 5), Quaternion.identity, 0f, 0f, new Vector3(0, 0, -20));
		Until(() => race.mpplayers[1].carcontrol.damage == 30f, bob);
		Host.Collide(race.mpplayers[0].carobject, race.mpplayers[1].carobject, new Vector3(0, 0, 30), Vector3.zero);
		// A hit on the host's car makes the host broadcast updatecar for car 0 with nonzero
		// damage.
		Until(() => (int)bob.Last("updatecar")[1] == 0 && (float)bob.Last("updatecar")[2] > 0, bob);

		bob.tcp.Close();
		// A peer that disconnects mid-race has its car detonated, leaving the host alone to take
		// first place and the $40 prize.
		Until(() => race.mpplayers[1].carcontrol.detonated);
		Until(() => Screen().Contains("1. place"));
		Assert.Contains("+ $40\n", Screen());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ClientHoldsMessagesWhileLoadingAndReportsAClosedServer()
	{
		Start("Anna");
		var server = new TcpListener(IPAddress.Loopback, MainMenu.SP.port);
		server.Start();
		try {
			Network.Connect("127.0.0.1", MainMenu.SP.port);
			var carl = new Peer { tcp = server.AcceptTcpClient() };
			carl.Send(0, w => w.Write(1));
			carl.Send(1, w => { w.Write(1); w.Write(0); });
			// Sent before the level exists; the setid calls that follow must be held while arena1
			// loads and delivered after it.
			carl.Rpc(RPCMode.All, "startlevel", "arena1");
			carl.Rpc(RPCMode.All, "/Main Camera/setid", 0, player0, false);
			carl.Rpc(RPCMode.All, "/Main Camera/setid", 1, player1, false);
			Until(() => carl.Last("loadcar") != null, carl);
			Assert.Equal("arena1", Application.loadedLevelName);
			// The client answers with its own car as id 1, matching the welcome id.
			Assert.Equal(new object[] { "loadcar", 1, 0, "Anna", 0, 0, 0, 0, 0 }, carl.Last("loadcar"));

			carl.Rpc(RPCMode.All, "/Main Camera/loadcar", 0, 1, "Carl", 0, 0, 0, 0, 0);
			carl.Rpc(RPCMode.All, "/Main Camera/readytostart", 0);
			carl.Rpc(RPCMode.All, "/Main Camera/startgame");
			Until(() => Time.timeScale == 1f && Screen().Contains("/labels/label0: Carl"), carl);

			carl.Send(3);
			// Losing the server mid-race ends it with a closed-server title and this player placed
			// second.
			Until(() => Screen().Contains("/finnish/finnishtitle: SERVER WAS CLOSED!"));
			Assert.Contains("2. place", Screen());
			Assert.Empty(Host.errors);
		} finally {
			server.Stop();
		}
	}
}

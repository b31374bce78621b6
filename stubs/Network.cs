// Stand-in for the engine: networking over TCP on 127.0.0.1, one peer a process. The server relays RPCs between
// its clients; an RPC reaches the object of the same path on the other peers. Received messages are dispatched
// at the start of a frame (Poll); while the message queue is off, received RPCs wait. The master server is a
// folder of host files in the system's temp folder, so processes on one machine see each other's games.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum RPCMode { Server, Others, All }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed, TooManyConnectedPlayers, AlreadyConnectedToAnotherServer }

	public struct NetworkPlayer
	{
		internal int id;
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.id == b.id;
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.id != b.id;
		public override bool Equals(object o) => o is NetworkPlayer p && p.id == id;
		public override int GetHashCode() => id;
		public override string ToString() => id.ToString();
	}

	public static class Network
	{
		enum Kind : byte { Welcome, Players, Rpc, Bye, Full }

		class Peer
		{
			public TcpClient tcp;
			public NetworkPlayer player;
			public readonly List<byte> received = new List<byte>();
		}

		public static NetworkPeerType peerType { get; internal set; }
		public static NetworkPlayer player { get; private set; }
		/// <summary>
		/// On a client this lists the server (id 0) and every other client, unlike Unity, where a
		/// client's connections hold only the server.
		/// </summary>
		public static NetworkPlayer[] connections => isServer ? peers.Select(p => p.player).ToArray() : others.ToArray();
		public static bool isServer => peerType == NetworkPeerType.Server;
		public static bool isMessageQueueRunning = true;

		internal static int port, maxConnections;
		static TcpListener listener;
		static int nextId;
		static readonly List<Peer> peers = new List<Peer>();
		static readonly List<NetworkPlayer> others = new List<NetworkPlayer>();
		static readonly List<(bool rpc, Action run)> inbox = new List<(bool, Action)>();

		/// <summary>
		/// useNat is ignored and the listener binds to loopback only, so only processes on the same
		/// machine can connect, unlike Unity, which uses NAT punch-through when useNat is true.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			try {
				listener = new TcpListener(IPAddress.Loopback, listenPort);
				listener.Start();
			} catch (SocketException) {
				listener = null;
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			peerType = NetworkPeerType.Server;
			player = new NetworkPlayer();
			port = listenPort;
			maxConnections = connections;
			nextId = 1;
			inbox.Add((false, () => Scene.Broadcast("OnServerInitialized")));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host) => Connect(host.ip[0], host.port);

		public static NetworkConnectionError Connect(string ip, int remotePort)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			var tcp = new TcpClient();
			try {
				tcp.Connect(IPAddress.Parse(ip), remotePort);
			} catch (SocketException) {
				tcp.Dispose();
				inbox.Add((false, () => Scene.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed)));
				return NetworkConnectionError.NoError;
			}
			tcp.NoDelay = true;
			peers.Add(new Peer { tcp = tcp });
			peerType = NetworkPeerType.Connecting;
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			if (isServer)
				foreach (Peer p in peers) Write(p, Kind.Bye);
			Scene.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			Close();
		}

		static void Close()
		{
			listener?.Stop();
			listener = null;
			foreach (Peer p in peers) p.tcp.Close();
			peers.Clear();
			others.Clear();
			peerType = NetworkPeerType.Disconnected;
			player = new NetworkPlayer();
		}

		internal static void Reset()
		{
			MasterServer.UnregisterHost();
			MasterServer.ClearHostList();
			Close();
			inbox.Clear();
			isMessageQueueRunning = true;
		}

		internal static void Poll()
		{
			while (listener != null && listener.Pending()) Accept(listener.AcceptTcpClient());
			foreach (Peer p in peers.ToList()) Read(p);
			foreach (var m in inbox.ToList())
				if (!m.rpc || isMessageQueueRunning) {
					inbox.Remove(m);
					m.run();
				}
		}

		static void Accept(TcpClient tcp)
		{
			tcp.NoDelay = true;
			var peer = new Peer { tcp = tcp };
			if (peers.Count >= maxConnections) {
				Write(peer, Kind.Full);
				tcp.Close();
				return;
			}
			peer.player = new NetworkPlayer { id = nextId++ };
			peers.Add(peer);
			Write(peer, Kind.Welcome, w => w.Write(peer.player.id));
			SendPlayers();
			inbox.Add((false, () => Scene.Broadcast("OnPlayerConnected", peer.player)));
		}

		static void SendPlayers()
		{
			foreach (Peer p in peers)
				Write(p, Kind.Players, w => {
					w.Write(peers.Count);
					w.Write(0);
					foreach (Peer q in peers.Where(q => q != p)) w.Write(q.player.id);
				});
			MasterServer.Update();
		}

		static void Read(Peer p)
		{
			bool closed;
			try {
				closed = p.tcp.Client.Poll(0, SelectMode.SelectRead) && p.tcp.Available == 0;
				var chunk = new byte[p.tcp.Available];
				if (chunk.Length > 0) p.received.AddRange(chunk.Take(p.tcp.Client.Receive(chunk)));
			} catch (Exception e) when (e is SocketException || e is ObjectDisposedException) {
				closed = true;
			}
			while (peers.Contains(p) && p.received.Count >= 4) {
				int length = BitConverter.ToInt32(p.received.ToArray(), 0);
				if (p.received.Count < 4 + length) break;
				byte[] message = p.received.Skip(4).Take(length).ToArray();
				p.received.RemoveRange(0, 4 + length);
				Receive(p, new BinaryReader(new MemoryStream(message)));
			}
			if (closed && peers.Contains(p)) Lost(p);
		}

		static void Lost(Peer p)
		{
			peers.Remove(p);
			p.tcp.Close();
			if (isServer) {
				SendPlayers();
				inbox.Add((false, () => Scene.Broadcast("OnPlayerDisconnected", p.player)));
			} else
				Closed(NetworkDisconnection.LostConnection);
		}

		static void Closed(NetworkDisconnection info)
		{
			Close();
			inbox.Add((false, () => Scene.Broadcast("OnDisconnectedFromServer", info)));
		}

		static void Receive(Peer from, BinaryReader r)
		{
			switch ((Kind)r.ReadByte()) {
			case Kind.Welcome:
				player = new NetworkPlayer { id = r.ReadInt32() };
				peerType = NetworkPeerType.Client;
				inbox.Add((false, () => Scene.Broadcast("OnConnectedToServer")));
				break;
			case Kind.Players:
				others.Clear();
				for (int n = r.ReadInt32(); n > 0; n--) others.Add(new NetworkPlayer { id = r.ReadInt32() });
				break;
			case Kind.Bye:
				Closed(NetworkDisconnection.Disconnected);
				break;
			case Kind.Full:
				Close();
				inbox.Add((false, () => Scene.Broadcast("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers)));
				break;
			case Kind.Rpc:
				var mode = (RPCMode)r.ReadByte();
				string path = r.ReadString(), name = r.ReadString();
				object[] args = new object[r.ReadInt32()];
				for (int i = 0; i < args.Length; i++) args[i] = ReadValue(r);
				if (isServer && mode != RPCMode.Server)
					foreach (Peer p in peers.Where(p => p != from)) WriteRpc(p, mode, path, name, args);
				inbox.Add((true, () => {
					GameObject g = Scene.Find(path);
					if (g) Invoke(g, name, args);
				}));
				break;
			}
		}

		internal static void Invoke(GameObject g, string name, object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == name && m.IsDefined(typeof(RPCAttribute))))
					Scene.Send(b, name, args);
		}

		internal static void SendRpc(RPCMode mode, string path, string name, object[] args)
		{
			if (isServer && mode == RPCMode.Server) return;
			foreach (Peer p in peers) WriteRpc(p, mode, path, name, args);
		}

		static void WriteRpc(Peer p, RPCMode mode, string path, string name, object[] args) =>
			Write(p, Kind.Rpc, w => {
				w.Write((byte)mode);
				w.Write(path);
				w.Write(name);
				w.Write(args.Length);
				foreach (object a in args) WriteValue(w, a);
			});

		static void Write(Peer p, Kind kind, Action<BinaryWriter> body = null)
		{
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(0);
			w.Write((byte)kind);
			body?.Invoke(w);
			w.Seek(0, SeekOrigin.Begin);
			w.Write((int)stream.Length - 4);
			try {
				p.tcp.GetStream().Write(stream.ToArray());
			} catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
			}
		}

		internal static void WriteValue(BinaryWriter w, object a)
		{
			switch (a) {
			case int i: w.Write('i'); w.Write(i); break;
			case float f: w.Write('f'); w.Write(f); break;
			case bool b: w.Write('b'); w.Write(b); break;
			case string s: w.Write('s'); w.Write(s); break;
			case Vector3 v: w.Write('v'); w.Write(v.x); w.Write(v.y); w.Write(v.z); break;
			case Quaternion q: w.Write('q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
			case NetworkPlayer p: w.Write('p'); w.Write(p.id); break;
			default: throw new ArgumentException("an RPC cannot carry " + (a == null ? "null" : a.GetType().Name));
			}
		}

		internal static object ReadValue(BinaryReader r)
		{
			switch (r.ReadChar()) {
			case 'i': return r.ReadInt32();
			case 'f': return r.ReadSingle();
			case 'b': return r.ReadBoolean();
			case 's': return r.ReadString();
			case 'v': return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			case 'q': return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
			default: return new NetworkPlayer { id = r.ReadInt32() };
			}
		}
	}

	/// <summary>
	/// Peers address RPCs by the object's hierarchy path instead of a view ID, so the receiving
	/// object must sit at the same path on the other peer; RPCMode also lacks Unity's buffered
	/// modes.
	/// </summary>
	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (Network.peerType == NetworkPeerType.Server || Network.peerType == NetworkPeerType.Client)
				Network.SendRpc(mode, Host.Path(gameObject), name, args);
			if (mode == RPCMode.All || mode == RPCMode.Server && Network.isServer)
				Network.Invoke(gameObject, name, args);
		}
	}

	public class HostData
	{
		public string[] ip;
		public int port;
		public string gameName;
		public int connectedPlayers, playerLimit;
	}

	public static class MasterServer
	{
		static readonly string folder = Path.Combine(Path.GetTempPath(), "masterserver");
		static string registered, gameType, gameName;
		static HostData[] hosts = new HostData[0];

		/// <summary>
		/// Registration raises no MasterServerEvent, unlike Unity, which reports
		/// RegistrationSucceeded through OnMasterServerEvent.
		/// </summary>
		public static void RegisterHost(string gameTypeName, string gameName)
		{
			if (!Network.isServer) return;
			gameType = gameTypeName;
			MasterServer.gameName = gameName;
			Directory.CreateDirectory(folder);
			registered = Path.Combine(folder, Environment.ProcessId + "-" + Network.port + ".host");
			Update();
		}

		internal static void Update()
		{
			if (registered == null || !Network.isServer) return;
			File.WriteAllLines(registered, new[] { gameType, gameName, Network.port.ToString(), (Network.connections.Length + 1).ToString(), (Network.maxConnections + 1).ToString(), Environment.ProcessId.ToString() });
		}

		public static void UnregisterHost()
		{
			if (registered != null) File.Delete(registered);
			registered = null;
		}

		/// <summary>
		/// The list is filled at once from host files in the temp folder and no HostListReceived
		/// event follows, unlike Unity, where the list arrives later from the master server and is
		/// announced through OnMasterServerEvent; every host's address is 127.0.0.1.
		/// </summary>
		public static void RequestHostList(string gameTypeName)
		{
			var list = new List<HostData>();
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, "*.host").OrderBy(f => File.GetCreationTimeUtc(f)))
					try {
						string[] l = File.ReadAllLines(file);
						if (l[0] != gameTypeName || !Running(int.Parse(l[5]))) continue;
						list.Add(new HostData { ip = new[] { "127.0.0.1" }, gameName = l[1], port = int.Parse(l[2]), connectedPlayers = int.Parse(l[3]), playerLimit = int.Parse(l[4]) });
					} catch (Exception e) when (e is IOException || e is IndexOutOfRangeException || e is FormatException) {
					}
			hosts = list.ToArray();
		}

		static bool Running(int pid)
		{
			try {
				using (Process p = Process.GetProcessById(pid)) return !p.HasExited;
			} catch (ArgumentException) {
				return false;
			}
		}

		public static HostData[] PollHostList() => hosts;

		public static void ClearHostList() => hosts = new HostData[0];
	}
}

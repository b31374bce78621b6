// Stand-in for the engine: networking. One peer on its own: RPCs sent to All run on this peer.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkDisconnection { LostConnection, Disconnected }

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
		public static NetworkPeerType peerType { get; internal set; }
		public static NetworkPlayer player => new NetworkPlayer();
		public static NetworkPlayer[] connections => new NetworkPlayer[0];
		public static bool isServer => peerType == NetworkPeerType.Server;
		public static bool isClient => peerType == NetworkPeerType.Client;
		public static bool isMessageQueueRunning = true;

		public static void Disconnect() => peerType = NetworkPeerType.Disconnected;
		internal static void Poll() { }
		internal static void Reset() => peerType = NetworkPeerType.Disconnected;
	}

	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && Network.isServer)
				foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList())
					if (b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == name && m.IsDefined(typeof(RPCAttribute))))
						Scene.Send(b, name, args);
		}
	}

	public static class MasterServer
	{
		public static void UnregisterHost() { }
	}
}

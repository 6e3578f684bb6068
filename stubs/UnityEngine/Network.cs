// Stand-in for Unity's legacy networking (Network, NetworkView, RPC): TO BE WRITTEN (LAN issue).
using System;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, InvalidPassword = 23, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2 }

    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

    public enum MasterServerEvent { RegistrationFailedGameName = 0, RegistrationFailedGameType = 1, RegistrationFailedNoServer = 2, RegistrationSucceeded = 3, HostListReceived = 4 }

    public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }

    public struct NetworkPlayer
    {
        internal int id;
        public string ipAddress { get { throw new NotImplementedException(); } }
        public int port { get { throw new NotImplementedException(); } }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
        public override bool Equals(object o) { return o is NetworkPlayer p && p.id == id; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return id.ToString(); }
    }

    public struct NetworkViewID
    {
        internal int id;
    }

    public class HostData
    {
        public string ip;
        public int port;
        public string guid;
    }

    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID;

        public void RPC(string name, RPCMode mode, params object[] args) { throw new NotImplementedException(); }

        public void RPC(string name, NetworkPlayer target, params object[] args) { throw new NotImplementedException(); }
    }

    public static class Network
    {
        public static string incomingPassword = "";
        public static NetworkPeerType peerType { get { throw new NotImplementedException(); } }
        public static bool isServer { get { throw new NotImplementedException(); } }
        public static bool isClient { get { throw new NotImplementedException(); } }
        public static NetworkPlayer player { get { throw new NotImplementedException(); } }
        public static NetworkPlayer[] connections { get { throw new NotImplementedException(); } }
        public static void InitializeSecurity() { throw new NotImplementedException(); }
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { throw new NotImplementedException(); }
        public static NetworkConnectionError Connect(string ip, int port, string password) { throw new NotImplementedException(); }
        public static NetworkConnectionError Connect(string guid, string password) { throw new NotImplementedException(); }
        public static NetworkConnectionError Connect(HostData host, string password) { throw new NotImplementedException(); }
        public static void Disconnect() { throw new NotImplementedException(); }
        public static void RemoveRPCs(NetworkPlayer player) { throw new NotImplementedException(); }
        public static NetworkViewID AllocateViewID() { throw new NotImplementedException(); }
    }
}

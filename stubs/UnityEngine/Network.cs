// Stand-in for Unity's legacy networking (Network, NetworkView, RPC, NetworkPlayer, ...): a server and
// its clients connected by TCP on this machine (127.0.0.1). Unity's wire format (RakNet) is not rebuilt;
// each message is one line of UTF-8 text, its fields separated by tabs:
//   client -> server   CONNECT <password>
//   server -> client   ACCEPT <the client's player id>  |  REFUSE <NetworkConnectionError>, then it closes
//   both ways          RPC <target> <view> <function> <argument>...
//                      BYE (leaving on purpose; a connection that closes without it is lost)
// target: S the server, A everyone but the sender, or a player id (the server relays); view: the
// NetworkView's viewID when one was allocated ("#7"), else the path of its GameObject ("Net/Lobby").
// Arguments: i<int> s<string> b<True|False> v<x,y,z> p<id,ip,port> n<viewID>; strings escape \ tab newline.
// The events go by message to every active MonoBehaviour (OnServerInitialized, OnPlayerConnected,
// OnPlayerDisconnected, OnConnectedToServer, OnDisconnectedFromServer, OnFailedToConnect), RPCs to the
// [RPC] functions of the scripts on the NetworkView's GameObject, all on the frame loop's thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, TooManyConnectedPlayers = 18, InvalidPassword = 23, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2 }

    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

    /// <summary>
    /// This stub declares no members, while Unity's MasterServerEvent lists master-server results
    /// such as RegistrationSucceeded and HostListReceived.
    /// </summary>
    public enum MasterServerEvent { }

    /// <summary>
    /// Only Server and All are declared here, while Unity's RPCMode also has Others, OthersBuffered
    /// and AllBuffered.
    /// </summary>
    public enum RPCMode { Server = 0, All = 2 }

    /// <summary>A peer of the session: the server is 0, clients are numbered from 1 as they join.</summary>
    public struct NetworkPlayer
    {
        internal int id;
        internal string ip;
        internal int portNumber;

        internal NetworkPlayer(int id, string ip, int port)
        {
            this.id = id;
            this.ip = ip;
            portNumber = port;
        }

        public string ipAddress { get { return ip; } }
        public int port { get { return portNumber; } }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
        public override bool Equals(object o) { return o is NetworkPlayer p && p.id == id; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return id.ToString(); }
    }

    public struct NetworkViewID
    {
        internal int id;

        public override string ToString() { return "ViewID " + id; }
    }

    public class HostData
    {
        /// <summary>
        /// This stub holds a single string, while Unity's HostData.ip is a string array and its
        /// HostData also carries guid, useNat, gameName and more.
        /// </summary>
        public string ip;
        public int port;
    }

    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID;

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.SendRPC(this, name, mode == RPCMode.Server ? "S" : "A", mode == RPCMode.All, args);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            Network.SendRPC(this, name, target.id.ToString(), false, args);
        }
    }

    public static class Network
    {
        public static string incomingPassword = "";

        static NetworkPeerType state = NetworkPeerType.Disconnected;
        static NetworkPlayer local = new NetworkPlayer(-1, "127.0.0.1", 0);
        static int session;                                  // links and messages of an older session are ignored
        static TcpListener listener;
        static readonly List<Link> clients = new List<Link>();   // on the server
        static Link server;                                  // on a client
        static int maxConnections, nextPlayerId, nextViewId;

        public static NetworkPeerType peerType { get { return state; } }
        public static bool isServer { get { return state == NetworkPeerType.Server; } }
        public static bool isClient { get { return state == NetworkPeerType.Client; } }
        public static NetworkPlayer player { get { return local; } }

        public static NetworkPlayer[] connections
        {
            get
            {
                if (isServer) return clients.Select(l => l.player).ToArray();
                return isClient ? new[] { server.player } : new NetworkPlayer[0];
            }
        }

        /// <summary>Traffic stays on this machine: there is nothing to encrypt.</summary>
        public static void InitializeSecurity() { }

        /// <summary>Listens on 127.0.0.1 (listenPort 0: a free port); OnServerInitialized follows next frame.</summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            // This stub never reads useNat, while in Unity it makes the server use NAT
            // punchthrough through the facilitator.
            var l = new TcpListener(IPAddress.Loopback, listenPort);
            try
            {
                l.Start();
            }
            catch (SocketException)
            {
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            int s = ++session;
            listener = l;
            state = NetworkPeerType.Server;
            maxConnections = connections;
            nextPlayerId = 1;
            local = new NetworkPlayer(0, "127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port);
            Background(() => AcceptLoop(l, s));
            Engine.Post(() => { if (s == session) Broadcast("OnServerInitialized", null); });
            return NetworkConnectionError.NoError;
        }

        /// <summary>Starts connecting; OnConnectedToServer or OnFailedToConnect follows.</summary>
        public static NetworkConnectionError Connect(string ip, int port, string password)
        {
            if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            int s = ++session;
            var link = new Link(new TcpClient(), s);
            server = link;
            state = NetworkPeerType.Connecting;
            Background(() =>
            {
                try
                {
                    link.tcp.Connect(ip, port);
                    link.player = new NetworkPlayer(0, ip, port);
                    link.Send("CONNECT\t" + Escape(password ?? ""));
                }
                catch (Exception)
                {
                    Engine.Post(() => ClientLost(link));
                    return;
                }
                ReadLoop(link, line => ClientReceive(link, line), () => ClientLost(link));
            });
            return NetworkConnectionError.NoError;
        }

        /// <summary>A GUID is reached through the master server's NAT facilitator, which this machine has not.</summary>
        public static NetworkConnectionError Connect(string guid, string password)
        {
            if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            int s = session;
            Engine.Post(() => { if (s == session) Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed); });
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData host, string password)
        {
            return Connect(host.ip, host.port, password);
        }

        /// <summary>Leaves the session (a server closes it for everyone); OnDisconnectedFromServer is sent at once.</summary>
        public static void Disconnect()
        {
            if (state == NetworkPeerType.Disconnected) return;
            bool connected = state != NetworkPeerType.Connecting;
            foreach (Link l in state == NetworkPeerType.Server ? clients.ToArray() : new[] { server })
            {
                l.Send("BYE");
                l.Close();
            }
            listener?.Stop();
            if (connected) Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
            Clear();
        }

        /// <summary>Nothing is buffered by this stand-in (buffered modes send like the plain ones), so nothing to remove.</summary>
        public static void RemoveRPCs(NetworkPlayer player) { }

        public static NetworkViewID AllocateViewID()
        {
            return new NetworkViewID { id = Math.Max(local.id, 0) * 1000000 + ++nextViewId };
        }

        static void Clear()
        {
            session++;
            state = NetworkPeerType.Disconnected;
            listener = null;
            server = null;
            clients.Clear();
            nextViewId = 0;
            local = new NetworkPlayer(-1, "127.0.0.1", 0);
        }

        // ---- the server's side ----

        static void AcceptLoop(TcpListener l, int s)
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = l.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var link = new Link(tcp, s);
                Background(() => ReadLoop(link, line => ServerReceive(link, line), () => ServerLost(link)));
            }
        }

        static void ServerReceive(Link link, string line)
        {
            string[] f = line.Split('\t');
            if (!clients.Contains(link))
            {
                if (f[0] != "CONNECT") link.Close();
                else if (Unescape(f.Length > 1 ? f[1] : "") != (incomingPassword ?? "")) Refuse(link, NetworkConnectionError.InvalidPassword);
                else if (clients.Count >= maxConnections) Refuse(link, NetworkConnectionError.TooManyConnectedPlayers);
                else
                {
                    var ep = (IPEndPoint)link.tcp.Client.RemoteEndPoint;
                    link.player = new NetworkPlayer(nextPlayerId++, ep.Address.ToString(), ep.Port);
                    clients.Add(link);
                    link.Send("ACCEPT\t" + link.player.id);
                    Broadcast("OnPlayerConnected", link.player);
                }
            }
            else if (f[0] == "BYE") ServerLost(link);
            else if (f[0] == "RPC") ServerRelay(link, f, line);
        }

        static void Refuse(Link link, NetworkConnectionError error)
        {
            link.Send("REFUSE\t" + error);
            link.Close();
        }

        static void ServerLost(Link link)
        {
            if (!clients.Contains(link)) return;
            link.Close();
            Broadcast("OnPlayerDisconnected", link.player);     // still among the connections, as in Unity
            clients.Remove(link);
        }

        static void ServerRelay(Link from, string[] f, string line)
        {
            if (f[1] == "S" || f[1] == "0") Deliver(f);
            else if (f[1] == "A")
            {
                Deliver(f);
                foreach (Link l in clients.ToArray())
                    if (l != from) l.Send(line);
            }
            else clients.FirstOrDefault(l => l.player.id.ToString() == f[1])?.Send(line);
        }

        // ---- a client's side ----

        static void ClientReceive(Link link, string line)
        {
            if (link != server) return;
            string[] f = line.Split('\t');
            if (f[0] == "ACCEPT")
            {
                var ep = (IPEndPoint)link.tcp.Client.LocalEndPoint;
                local = new NetworkPlayer(int.Parse(f[1]), ep.Address.ToString(), ep.Port);
                state = NetworkPeerType.Client;
                Broadcast("OnConnectedToServer", null);
            }
            else if (f[0] == "REFUSE")
            {
                link.Close();
                Clear();
                Broadcast("OnFailedToConnect", Enum.Parse(typeof(NetworkConnectionError), f[1]));
            }
            else if (f[0] == "BYE") link.bye = true;
            else if (f[0] == "RPC") Deliver(f);
        }

        static void ClientLost(Link link)
        {
            if (link != server) return;
            link.Close();
            if (state == NetworkPeerType.Connecting)
            {
                Clear();
                Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
                return;
            }
            int s = session;
            Broadcast("OnDisconnectedFromServer", link.bye ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
            if (s == session) Clear();
        }

        // ---- RPCs ----

        /// <summary>Sends an RPC to target (S, A or a player id); runHere: also runs it here (RPCMode.All).</summary>
        internal static void SendRPC(NetworkView view, string name, string target, bool runHere, object[] args)
        {
            if (state != NetworkPeerType.Server && state != NetworkPeerType.Client)
            {
                Debug.LogError("Can't send RPC function since no connection was started");
                return;
            }
            var sb = new StringBuilder("RPC\t" + target + "\t" + ViewKey(view) + "\t" + name);
            foreach (object a in args ?? new object[0]) sb.Append('\t').Append(Encode(a));
            string line = sb.ToString();
            string[] f = line.Split('\t');
            if (target == local.id.ToString() || (target == "S" && isServer))
            {
                Deliver(f);
                return;
            }
            if (runHere) Deliver(f);
            if (isClient) server.Send(line);
            else if (target == "A") foreach (Link l in clients.ToArray()) l.Send(line);
            else ServerRelay(null, f, line);
        }

        static string ViewKey(NetworkView view)
        {
            if (view.viewID.id != 0) return "#" + view.viewID.id;
            string path = view.gameObject.name;
            for (Transform t = view.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return Escape(path);
        }

        static void Deliver(string[] f)
        {
            string key = f[2];
            NetworkView view = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<NetworkView>())
                .FirstOrDefault(v => ViewKey(v) == key);
            if (view == null)
            {
                Debug.LogWarning("Couldn't invoke RPC function '" + f[3] + "' because the networkView '" + Unescape(key) + "' doesn't exist");
                return;
            }
            object[] args = f.Skip(4).Select(Decode).ToArray();
            bool found = false;
            foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
                for (Type t = mb.GetType(); t != null; t = t.BaseType)
                {
                    // Here the parameter count must equal the argument count, so an RPC function
                    // with Unity's extra trailing NetworkMessageInfo parameter is not found.
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == f[3] && x.IsDefined(typeof(RPC)) && x.GetParameters().Length == args.Length);
                    if (m == null) continue;
                    found = true;
                    Engine.Invoke(mb, m, args);
                    break;
                }
            if (!found) Debug.LogError("RPC call failed because the function '" + f[3] + "' does not exist in any script attached to '" + view.gameObject.name + "'");
        }

        internal static string Encode(object a)
        {
            switch (a)
            {
                case int i: return "i" + i.ToString(CultureInfo.InvariantCulture);
                case string s: return "s" + Escape(s);
                case null: return "s";
                case bool b: return "b" + b;
                case Vector3 v: return "v" + string.Join(",", new[] { v.x, v.y, v.z }.Select(x => x.ToString("R", CultureInfo.InvariantCulture)));
                case NetworkPlayer p: return "p" + p.id + "," + p.ip + "," + p.portNumber;
                case NetworkViewID n: return "n" + n.id;
                // Float and Quaternion arguments, which Unity's RPCs accept, reach this throw in
                // this stub.
                default: throw new ArgumentException("RPC parameter type " + a.GetType().Name + " is not supported");
            }
        }

        internal static object Decode(string field)
        {
            string v = field.Substring(1);
            string[] p = v.Split(',');
            switch (field[0])
            {
                case 'i': return int.Parse(v, CultureInfo.InvariantCulture);
                case 's': return Unescape(v);
                case 'b': return bool.Parse(v);
                case 'v': return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
                case 'p': return new NetworkPlayer(int.Parse(p[0]), p[1], int.Parse(p[2]));
                case 'n': return new NetworkViewID { id = int.Parse(v) };
                default: throw new FormatException("Unknown RPC argument " + field);
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        // ---- sockets and the frame loop ----

        /// <summary>Sends an event by message to every active MonoBehaviour, as Unity does.</summary>
        static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in Engine.SceneObjects().ToArray())
                if (go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static void Background(ThreadStart run)
        {
            new Thread(run) { IsBackground = true }.Start();
        }

        /// <summary>Reads the link's lines on this (background) thread and hands each to the frame loop.</summary>
        static void ReadLoop(Link link, Action<string> onLine, Action onEnd)
        {
            try
            {
                var reader = new StreamReader(link.tcp.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string l = line;
                    Engine.Post(() => { if (link.session == session) onLine(l); else link.Close(); });
                }
            }
            catch (Exception)
            {
            }
            Engine.Post(() => { if (link.session == session) onEnd(); });
        }

        sealed class Link
        {
            public readonly TcpClient tcp;
            public readonly int session;
            public NetworkPlayer player;
            public bool bye;

            public Link(TcpClient tcp, int session)
            {
                this.tcp = tcp;
                this.session = session;
            }

            public void Send(string line)
            {
                try
                {
                    byte[] b = Encoding.UTF8.GetBytes(line + "\n");
                    lock (this) tcp.GetStream().Write(b, 0, b.Length);
                }
                catch (Exception)
                {
                    // the reading side sees the loss
                }
            }

            public void Close()
            {
                tcp.Close();
            }
        }
    }
}

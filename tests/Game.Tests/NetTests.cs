/*
 * Runs a game instance against sockets the test opens itself, covering LAN hosting, room search,
 * joining and leaving, synced objects, and the TCP request and HTTP helpers. The constructor
 * records every game event as text so tests can assert on it. Until keeps frames running in real
 * time while a condition is polled, because socket replies arrive between frames. Peer sends and
 * reads tab-separated lines. EchoPeer and HttpPeer are background-thread servers on free ports
 * that stop listening after their first accepted connection. Field and Pack build and read the
 * length-prefixed frames that EchoPeer exchanges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// LAN play and network time: a game instance here; the other peer is the test's own socket,
    /// speaking the network stand-in's lines (stubs/UnityEngine/Network.cs).
    /// </summary>
    public class NetTests : GameTest
    {
        /// <summary>
        /// Each entry is the event type, a colon and the event's first datum as text, for example
        /// "LaunchServer:False" or "ConnectClient:1".
        /// </summary>
        readonly List<string> events = new List<string>();

        public NetTests()
        {
            // One listener per enum value; the foreach variable is fresh on each pass, so each
            // lambda records its own type.
            foreach (EventTypeEnum t in Enum.GetValues(typeof(EventTypeEnum)))
                EventManager.AddEventListener(t, (s, e) => events.Add(t + ":" + e.datas[0]));
        }

        /// <summary>Runs frames, in real time as the engine does while the network answers, until the condition holds (at most 10 s).</summary>
        static bool Until(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            // The loop gives up after 10000 ms of wall time, not after a frame count.
            while (!condition() && clock.ElapsedMilliseconds < 10000)
            {
                Engine.Step();
                // Sleeping one frame's deltaTime keeps game timers roughly in step with the real
                // time the sockets take.
                Thread.Sleep(TimeSpan.FromSeconds(Engine.deltaTime));
            }
            // The condition is checked again, so a condition that became true on the last frame
            // still passes.
            return condition();
        }

        static ConnectManager NewNet(ObjPreNode[] prefabs = null)
        {
            var cm = new GameObject("Net").AddComponent<ConnectManager>();
            // The prefabs are set before the first Engine.Step, so the SyncManager already has
            // them when frames start running.
            cm.GetComponent<SyncManager>().objPreArr = prefabs;
            Engine.Step();
            return cm;
        }

        ConnectManager Host(string password, int connections = 3, ObjPreNode[] prefabs = null)
        {
            ConnectManager cm = NewNet(prefabs);
            // A random room name lets a search match this host and no room left over from another
            // test.
            cm.SetGameRoomMsg("Room " + Guid.NewGuid().ToString("N"), "Bring potions");
            Assert.True(cm.InitializeServer(password, connections, false));
            // The server is only usable once the LaunchServer event has been raised with datum
            // False.
            Assert.True(Until(() => events.Contains("LaunchServer:False")));
            return cm;
        }

        static int[] PlayerIds(ConnectManager cm)
        {
            // nodesList is a private field, so it is read by reflection; each node's playerID is
            // then read the same way.
            var nodes = (System.Collections.IEnumerable)typeof(ConnectManager).GetField("nodesList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cm);
            return nodes.Cast<object>().Select(n => (int)n.GetType().GetProperty("playerID").GetValue(n)).ToArray();
        }

        /// <summary>The test's end of a connection: lines out, lines in.</summary>
        sealed class Peer : IDisposable
        {
            public readonly TcpClient tcp;
            readonly StreamReader reader;

            public Peer(TcpClient tcp)
            {
                this.tcp = tcp;
                // With a 10 s receive timeout, Read fails instead of hanging when the game never
                // answers.
                tcp.ReceiveTimeout = 10000;
                reader = new StreamReader(tcp.GetStream());
            }

            /// <summary>
            /// Connects to the port that the hosting game in this process has as its own player.
            /// </summary>
            public Peer(string password) : this(new TcpClient("127.0.0.1", Network.player.port))
            {
                // The first line a joining peer sends is CONNECT, a tab, then the password.
                Send("CONNECT\t" + password);
            }

            public void Send(string line)
            {
                // Each message is one UTF-8 line ending in "\n", which the StreamReader in Read
                // splits on.
                byte[] b = Encoding.UTF8.GetBytes(line + "\n");
                tcp.GetStream().Write(b, 0, b.Length);
            }

            public string Read() { return reader.ReadLine(); }

            /// <summary>
            /// Closing without sending BYE is how a peer vanishes without a goodbye.
            /// </summary>
            public void Dispose() { tcp.Close(); }
        }

        [Fact]
        public void HostedRoomIsFoundByASearchingGame()
        {
            ConnectManager host = Host("secret");
            // extraMsg is set after the server has started and still turns up in the search
            // result.
            host.GetComponent<UDPSearch>().extraMsg = "v2";
            var finder = new GameObject("Finder").AddComponent<UDPSearch>();
            Engine.Step();

            finder.SearchOfGame();
            SearchNode room = null;
            // The search can list other rooms, so the room is picked by this host's unique name.
            Assert.True(Until(() => (room = finder.searchNodeArr.FirstOrDefault(n => n.roomName == host.roomName)) != null));
            // maxNum 4 is the 3 allowed connections plus the host; currNum 1 is the host alone;
            // bUsePW is true because of the password "secret".
            Assert.Equal(("127.0.0.1", Network.player.port, "Bring potions", true, 4, 1, "v2"),
                (room.IP, room.port, room.roomDescribe, room.bUsePW, room.maxNum, room.currNum, room.extraMsg));
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void JoiningPlayerIsListedAndLeavingUpdatesTheHost()
        {
            ConnectManager host = Host("secret");
            using (var peer = new Peer("secret"))
            {
                // Two players means the host plus this peer.
                Assert.True(Until(() => host.currPlayerNum == 2));
                // The host keeps id 0 and the first joiner gets 1.
                Assert.Equal(new[] { 0, 1 }, PlayerIds(host));
                Assert.Contains("ConnectClient:1", events);
                // BYE is sent before the socket closes, so the leave is announced rather than
                // detected.
                peer.Send("BYE");
            }
            Assert.True(Until(() => host.currPlayerNum == 1));
            Assert.Equal(new[] { 0 }, PlayerIds(host));
            Assert.Contains("DisconnectClient:1", events);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void GameClientJoinsAHostAndNoticesItsLoss()
        {
            // Port 0 lets the OS pick a free port, which the listener then reports.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            ConnectManager client = NewNet();
            client.Connect("127.0.0.1", port, "secret");
            // AcceptTcpClient blocks until the game's Connect call above reaches the listener.
            using (var host = new Peer(listener.AcceptTcpClient()))
            {
                listener.Stop();
                Assert.Equal("CONNECT\tsecret", host.Read());
                // ACCEPT gives the game its player id, 2, checked below through Network.player.
                host.Send("ACCEPT\t2");
                // Each RPC argument carries a one-letter type prefix (i, s, b, v, p) before its
                // text. This line lists the host as player 0 on the listener's port.
                host.Send("RPC\t2\tNet\tAddPlayerToList\ti0\ti" + port + "\ts127.0.0.1");
                host.Send("RPC\tA\tNet\tAddPlayerToList\ti2\ti5000\ts127.0.0.1");
                // The C# escapes send a literal backslash-t and backslash-n; the game has to
                // decode them into a tab and a newline, and '#' has to pass through unchanged.
                host.Send("RPC\t2\tNet\tSyncSomeMsg\ti2\ti4\tbTrue\tsTab\\there\tsLine\\nand # mark");
                Assert.True(Until(() => client.currPlayerNum == 2));
                // The room name, description and max count come from the SyncSomeMsg line: i4
                // becomes maxPlayerNum 4.
                Assert.Equal(("2", "Tab\there", "Line\nand # mark", 4), (Network.player.ToString(), client.roomName, client.roomDescribe, client.maxPlayerNum));
                Assert.Equal(new[] { 0, 2 }, PlayerIds(client));
                Assert.Contains("ConnectServer:False", events);
            }
            // The host went away without a goodbye.
            Assert.True(Until(() => client.isLostConnection));
            // The loss is reported with the reason LostConnection, and the peer type falls back to
            // Disconnected.
            Assert.Contains("DisconnectServer:LostConnection", events);
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            Assert.Empty(Engine.errors);
        }

        ObjPreNode[] BallPrefab()
        {
            var ball = new GameObject("Ball").AddComponent<SyncObject>();
            var show = new GameObject("BallShow").AddComponent<ShowObject>();
            // One template whose sync and show objects are separate game objects. Index 0 in this
            // array is what SyncCreate and DistributeViewID refer to below.
            return new[] { new ObjPreNode { syncObject = ball.transform, showObject = show.transform, ctrlType = SyncCtrlType.CtrlByOwner, autoDelete = true, isItemize = true } };
        }

        [Fact]
        public void SyncedObjectIsCreatedOnceWhilePlayersJoin()
        {
            Host("", 3, BallPrefab());
            var shown = new List<ShowObject>();
            EventManager.AddEventListener(GameEvent.ItemSync, (s, e) => shown.Add((ShowObject)e.datas[0]));
            using (var early = new Peer(""))
            {
                Assert.True(Until(() => Network.connections.Length == 1));
                // Prefab index 0, identifier 7. The ShowObject is checked right after the call
                // with no frame in between, so creation happens inside the call.
                SyncManager.Instance.SyncCreate(0, 7, new Vector3(1.5f, 2f, -3f));

                Assert.Single(shown);
                // Two show objects sit under the container after creation.
                Assert.Equal(2, GameObject.Find("AllSyncObject/AllBallShow").transform.childCount);
                // The host created the object, so its show object is marked as its own.
                Assert.True(shown[0].isOwn);
                using (var late = new Peer(""))
                {
                    // A second player joining must not make the host create or show the object
                    // again.
                    Assert.True(Until(() => Network.connections.Length == 2));
                }
            }
            Assert.Single(shown);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void ClientsObjectIsOwnedByItAndGoesWhenItLeaves()
        {
            Host("", 3, BallPrefab());
            // The host's own object gets identifier 1, which is the one still checked at the end.
            SyncManager.Instance.SyncCreate(0, 1, Vector3.zero);
            using (var peer = new Peer(""))
            {
                Assert.True(Until(() => Network.connections.Length == 1));
                // The client announces an object: prefab 0, identifier 2, position zero, owner
                // player 1 at the given address.
                peer.Send("RPC\tS\tNet\tDistributeViewID\ti0\ti2\tv0,0,0\tp1,127.0.0.1,40000");
                // Three sync objects: the prefab template, the host's object and the client's.
                Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<SyncObject>().Length == 3));
                SyncObject theirs = UnityEngine.Object.FindObjectsOfType<SyncObject>().Single(o => o.identifer == 2);
                // The client's object belongs to player 1, so the host does not count it as its
                // own.
                Assert.Equal(("1", false), (theirs.owner.ToString(), theirs.isOwn));
            }
            // After the client leaves, its object is removed and the template and the host's
            // object remain.
            Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<SyncObject>().Length == 2));
            // Created objects get a parent and the template has none, so the one parented object
            // left is the host's, identifier 1.
            Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<SyncObject>().Single(o => o.transform.parent != null).identifer);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void UnreachableHostFailsTheConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener leaves a port on which the connection is refused.
            listener.Stop();
            ConnectManager client = NewNet();
            client.Connect("127.0.0.1", port, "");
            Assert.True(Until(() => events.Contains("FailedConnectServer:ConnectionFailed")));
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            Assert.Empty(Engine.errors);
        }

        /// <summary>
        /// A TCP peer answering "Echo" requests with [type][payload reversed]; "Later" requests are answered
        /// so too, but only with the next "Echo" reply, in the same write; other requests stay unanswered.
        /// </summary>
        static int EchoPeer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                // Only one connection is accepted; stopping the listener right away means later
                // connections are refused.
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    listener.Stop();
                    Stream s = c.GetStream();
                    var held = new List<byte>();
                    while (true)
                    {
                        byte[] type = Field(s), payload = Field(s);
                        // A null type means the stream ended or broke, so the thread exits.
                        if (type == null) return;
                        if (Encoding.UTF8.GetString(type) == "Later") held.AddRange(Pack(type, payload.Reverse().ToArray()));
                        if (Encoding.UTF8.GetString(type) != "Echo") continue;
                        // Held replies go first and in the same write, so the client gets two
                        // frames in one read and has to split them.
                        byte[] reply = held.Concat(Pack(type, payload.Reverse().ToArray())).ToArray();
                        held.Clear();
                        s.Write(reply, 0, reply.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static byte[] Field(Stream s)
        {
            var r = new BinaryReader(s);
            try
            {
                // Fewer than 4 bytes back means the stream ended before a full length.
                byte[] len = r.ReadBytes(4);
                // The length is big-endian: bytes 00 00 01 02 give 258.
                return len.Length < 4 ? null : r.ReadBytes(len[0] << 24 | len[1] << 16 | len[2] << 8 | len[3]);
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>The fields one after another, each a 4-byte big-endian length and its bytes.</summary>
        static byte[] Pack(params byte[][] fields)
        {
            // A 2-byte field becomes 00 00 00 02 followed by its 2 bytes.
            return fields.SelectMany(f => new[] { (byte)(f.Length >> 24), (byte)(f.Length >> 16), (byte)(f.Length >> 8), (byte)f.Length }.Concat(f)).ToArray();
        }

        static byte[] Request(string type, string payload)
        {
            // A request is two frames: the type, then the payload.
            return Pack(Encoding.UTF8.GetBytes(type), Encoding.UTF8.GetBytes(payload));
        }

        [Fact]
        public void TcpRequestsReplyReachesItsCallbackAndEvent()
        {
            var tcp = new GameObject("Tcp").AddComponent<TCPManager>();
            tcp.ConnectToServer("127.0.0.1", EchoPeer());
            string answer = null, evented = null;
            // The listener is keyed by the request type string, which is where replies sent with
            // the true flag are delivered.
            EventManager.AddEventListener("Echo", (s, e) => evented = Encoding.UTF8.GetString((byte[])e.datas[0]));

            // The callback gets only the reply's payload, reversed by the peer: "pikachu" comes
            // back as "uhcakip".
            tcp.SendMsg("Echo", Request("Echo", "pikachu"), data => answer = Encoding.UTF8.GetString(data));
            Assert.True(Until(() => answer != null));
            Assert.Equal("uhcakip", answer);

            // true instead of a callback sends the reply to the "Echo" event listener.
            tcp.SendMsg("Echo", Request("Echo", "eevee!"), true);
            Assert.True(Until(() => evented != null));
            Assert.Equal("!eevee", evented);

            // Two replies read in one chunk each reach their own callback.
            string later = null;
            answer = null;
            // The peer holds the "Later" reply until the next "Echo", so both replies arrive in
            // one chunk.
            tcp.SendMsg("Later", Request("Later", "onix"), data => later = Encoding.UTF8.GetString(data));
            tcp.SendMsg("Echo", Request("Echo", "abra"), data => answer = Encoding.UTF8.GetString(data));
            Assert.True(Until(() => later != null && answer != null));
            Assert.Equal(("xino", "arba"), (later, answer));
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void UnansweredTcpRequestTimesOut()
        {
            var tcp = new GameObject("Tcp").AddComponent<TCPManager>();
            tcp.ConnectToServer("127.0.0.1", EchoPeer());
            bool lostCalled = false;
            // lost starts non-null, so the Null check below proves the callback was handed null.
            byte[] lost = new byte[1];
            string echo = null;
            tcp.SendMsg("Lost", Request("Lost", "?"), data => { lostCalled = true; lost = data; });
            // The peer never answers "Lost". No call after 9 s of game time, but one by 11 s,
            // places the timeout between the two.
            Engine.RunSeconds(9f);
            Assert.False(lostCalled);
            Engine.RunSeconds(2f);
            Assert.True(lostCalled);
            Assert.Null(lost);

            // The connection still works after a timed-out request.
            tcp.SendMsg("Echo", Request("Echo", "ab"), data => echo = Encoding.UTF8.GetString(data));
            Assert.True(Until(() => echo != null));
            Assert.Equal("ba", echo);
            Assert.Empty(Engine.errors);
        }

        /// <summary>An HTTP peer: it reads one request's head, then answer writes to the connection.</summary>
        static string HttpPeer(Action<Socket> answer)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (Socket c = listener.AcceptSocket())
                {
                    listener.Stop();
                    var head = new StringBuilder();
                    var b = new byte[1];
                    while (!head.ToString().EndsWith("\r\n\r\n") && c.Receive(b) == 1) head.Append((char)b[0]);
                    answer(c);
                }
            }) { IsBackground = true }.Start();
            // The URL points at the root path on this server's free port.
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        }

        [Fact]
        public void HttpGetAnswersWithTheWholeBodyWhileTheGameRuns()
        {
            var http = new GameObject("Http").AddComponent<HttpManager>();
            var serve = new ManualResetEventSlim();
            // The body is 290 characters: ten 9-character lines for 0–9 and twenty 10-character
            // lines for 10–29.
            string body = string.Concat(Enumerable.Range(0, 30).Select(i => i + " pidgey\n"));
            string url = HttpPeer(c =>
            {
                // The server holds the response until the test releases it, so the game can be run
                // with no answer pending.
                serve.Wait(10000);
                c.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                // The body goes out in chunks of 100, 100 and 90 characters, 200 ms apart, so it
                // reaches the client across several reads.
                for (int i = 0; i < body.Length; i += 100)
                {
                    Thread.Sleep(200);
                    c.Send(Encoding.ASCII.GetBytes(body.Substring(i, Math.Min(100, body.Length - i))));
                }
            });
            bool answered = false;
            string got = null;
            http.SendRequest(url, 5000, (string s) => { answered = true; got = s; });
            Engine.Run(3);
            // While the server holds back, the game keeps running and the callback must not fire.
            Assert.False(answered);

            serve.Set();
            Assert.True(Until(() => answered));
            Assert.Equal(body, got);
        }

        [Fact]
        public void HttpGetBrokenOffInTheBodyAnswersNull()
        {
            var http = new GameObject("Http").AddComponent<HttpManager>();
            string url = HttpPeer(c =>
            {
                // The head promises 300 bytes but only 11 follow before the socket closes.
                c.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 300\r\nConnection: close\r\n\r\n"));
                Thread.Sleep(200);
                c.Send(Encoding.ASCII.GetBytes("only a part"));
            });
            bool answered = false;
            // got starts non-null, so the Null check proves the callback received null for the
            // cut-off body.
            string got = "";
            http.SendRequest(url, 5000, (string s) => { answered = true; got = s; });
            Assert.True(Until(() => answered));
            Assert.Null(got);
        }
    }
}

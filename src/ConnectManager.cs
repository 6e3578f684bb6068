/*
 * Wraps Unity's legacy Network API to host or join a game, track connection state and room info,
 * and keep a list of every peer's ID, port and IP. Each network callback updates contState and
 * re-raises an EventManager event. When a client joins, the server sends it the current peer list,
 * broadcasts the new peer to everyone with the AddPlayerToList RPC, and sends room info with
 * SyncSomeMsg. When a client unexpectedly loses the server, the peer list is sorted by ID. The
 * next successful connect or host start clears that list and flags the event as a reconnect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The NetworkView is the channel for the AddPlayerToList, RemovePlayerFromList and SyncSomeMsg
/// RPCs; UDPSearch and SyncManager are only required here, not used.
/// </summary>
[RequireComponent(typeof(UDPSearch))]
[RequireComponent(typeof(SyncManager))]
[RequireComponent(typeof(NetworkView))]     // 转发器上不需要此组件
public class ConnectManager : MonoBehaviour
{
    /// <summary>
    /// Passed as the NAT flag to every Network.InitializeServer call; Start sets it to false and
    /// nothing here changes it.
    /// </summary>
    bool bUseNat;
    bool bUseSecurity = false;
    /// <summary>
    /// Kept so HandleReConnect can reuse the same password when it re-hosts or reconnects.
    /// </summary>
    string mPassword;                           // 玩家1密码

    // 执行逻辑相关
    int rcID = 0;                               // 断线重连ID
    /// <summary>
    /// Moves Disconnected → Connecting (InitializeServer/Connect) → Connected
    /// (OnConnectedToServer/OnServerInitialized), or to LostConnection when a joined client loses
    /// the server without calling Disconnect.
    /// </summary>
    ConnectState contState;
    /// <summary>
    /// Peer list as (ID, port, IP); filled by AddPlayerToList RPCs on every peer, and by
    /// OnServerInitialized for the host itself with ID 0.
    /// </summary>
    List<ConnectNode> nodesList;

    public static ConnectManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // 数据持久化
        DontDestroyOnLoad(this.gameObject);
        bUseNat = false;
        mPassword = string.Empty;
        contState = ConnectState.Disconnected;
        nodesList = new List<ConnectNode>();
    }

    // 链接终止后自动断开链接
    void OnDestroy()
    {
        Instance = null;
        Disconnect();
    }

    // initialize server
    public bool InitializeServer(string password, int connections, bool useSecurity)
    {
        // Refuses to host while already a client or server.
        if (Network.peerType != NetworkPeerType.Disconnected)
        {
            return false;
        }
        // Set before the server starts, so it stays set even if initialization then fails.
        bUsePW = password != string.Empty;
        Network.incomingPassword = password;
        bUseSecurity = useSecurity;
        if (useSecurity)
        {
            Network.InitializeSecurity();
        }
        // Listen port 0 is passed here. Only HandleReConnect passes a real port.
        NetworkConnectionError error = Network.InitializeServer(connections, 0, bUseNat);
        if (error == NetworkConnectionError.NoError)
        {
            mPassword = password;
            // The host counts as a player: 3 allowed connections gives maxPlayerNum 4.
            maxPlayerNum = connections + 1;
            currPlayerNum = 1;
            // Becomes Connected only when OnServerInitialized fires.
            contState = ConnectState.Connecting;
            return true;
        }
        else
        {
            Debug.LogWarning("服务器初始化出错，错误是：" + error);
            return false;
        }
    }

    // connect to server
    public void Connect(string IP, int remotePort, string password)
    {
        mPassword = password;
        // Returns immediately; OnConnectedToServer or OnFailedToConnect settles contState later.
        // No peerType check is made here, unlike InitializeServer.
        Network.Connect(IP, remotePort, password);
        contState = ConnectState.Connecting;
    }

    public void Connect(string GUID, string password)
    {
        mPassword = password;
        Network.Connect(GUID, password);
        contState = ConnectState.Connecting;
    }

    public void Connect(HostData hostData, string password)
    {
        mPassword = password;
        Network.Connect(hostData, password);
        contState = ConnectState.Connecting;
    }

    // disconnected and clear listen server
    public void Disconnect()
    {
        roomName = string.Empty;
        roomDescribe = string.Empty;
        // Setting Disconnected before Network.Disconnect makes OnDisconnectedFromServer treat this
        // as intended and skip the LostConnection path.
        contState = ConnectState.Disconnected;
        Network.Disconnect();
    }

    public int maxPlayerNum { get; private set; }
    public int currPlayerNum { get; private set; }

    // 未连接时设置房间信息
    public void SetGameRoomMsg(string name, string describe)
    {
        if (contState == ConnectState.Disconnected)
        {
            roomName = name;
            roomDescribe = describe;
        }
    }

    public bool isLostConnection
    {
        get { return contState == ConnectState.LostConnection; }
    }

    public string roomName { get; private set; }

    public string roomDescribe { get; private set; }

    public bool bUsePW { get; private set; }

    void OnConnectedToServer()
    {
        // A NetworkPlayer prints as its numeric index, so the host's entry in every peer list is
        // 0.
        rcID = System.Convert.ToInt32(Network.player.ToString());

        bool isReconnect = false;
        // Coming back after a lost connection: the stale peer list is dropped, because the server
        // will resend the whole list through AddPlayerToList.
        if (isLostConnection)
        {
            nodesList.Clear();
            isReconnect = true;
        }
        contState = ConnectState.Connected;

        EventManager.TriggerEvent(EventTypeEnum.ConnectServer, this, isReconnect);
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        // Runs only for a client that did not call Disconnect itself. Sorting by ID gives
        // HandleReConnect a fixed order of peers to try.
        if (Network.isClient && contState != ConnectState.Disconnected)
        {    // only joined to a game
            contState = ConnectState.LostConnection;
            nodesList.Sort(ComparePlayer);
        }

        EventManager.TriggerEvent(EventTypeEnum.DisconnectServer, this, info);
    }

    void OnFailedToConnect(NetworkConnectionError error)
    {
        contState = ConnectState.Disconnected;
        EventManager.TriggerEvent(EventTypeEnum.FailedConnectServer, this, error);
    }

    /// <summary>
    /// Server side. The order matters: the newcomer first gets every existing entry, then the
    /// RPCMode.All broadcast adds the newcomer to everyone's list, including the server's own.
    /// </summary>
    void OnPlayerConnected(NetworkPlayer player)
    {
        // 将已连接的玩家信息告诉新玩家
        foreach (ConnectNode node in nodesList)
        {
            GetComponent<NetworkView>().RPC("AddPlayerToList", player, node.playerID, node.playerPort, node.playerIP);
        }

        // 告诉所有玩家新玩家的信息
        int ID = System.Convert.ToInt32(player.ToString());
        GetComponent<NetworkView>().RPC("AddPlayerToList", RPCMode.All, ID, player.port, player.ipAddress);

        // Connected clients plus the host: with 2 connections currPlayerNum is 3.
        currPlayerNum = Network.connections.Length + 1;
        // 同步当前信息
        GetComponent<NetworkView>().RPC("SyncSomeMsg", player, currPlayerNum, maxPlayerNum, bUseSecurity, roomName, roomDescribe);

        EventManager.TriggerEvent(EventTypeEnum.ConnectClient, this, player);
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
        // Server side: each peer drops the leaver's entry, and RemoveRPCs clears the buffered RPCs
        // that player sent.
        int ID = System.Convert.ToInt32(player.ToString());
        GetComponent<NetworkView>().RPC("RemovePlayerFromList", RPCMode.All, ID);
        Network.RemoveRPCs(player);
        currPlayerNum = Network.connections.Length;

        EventManager.TriggerEvent(EventTypeEnum.DisconnectClient, this, player);
    }

    void OnServerInitialized()
    {
        // Same ID parse as OnConnectedToServer; for the host this gives 0.
        rcID = System.Convert.ToInt32(Network.player.ToString());

        bool isReconnect = false;
        if (isLostConnection)
        {
            nodesList.Clear();
            isReconnect = true;
        }
        contState = ConnectState.Connected;
        // The host adds itself with ID 0, which matches what clients parse for the server player.
        nodesList.Add(new ConnectNode(0, Network.player.port, Network.player.ipAddress));

        EventManager.TriggerEvent(EventTypeEnum.LaunchServer, this, isReconnect);
    }

    void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        EventManager.TriggerEvent(EventTypeEnum.FailedConnectMS, this, info);
    }

    void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        EventManager.TriggerEvent(EventTypeEnum.MasterServerMsg, this, msEvent);
    }

    /// <summary>
    /// Walks the ID-sorted peer list from index 1, skipping entry 0. If the entry is this machine's
    /// old ID, it re-hosts on that peer's port with the old limit (maxPlayerNum - 1 connections).
    /// Otherwise it connects to that peer. It waits 10 seconds between attempts and stops after the
    /// last entry.
    /// </summary>
    IEnumerator HandleReConnect()
    {
        yield return null;                   // 等待一帧
        int count = 1;
        while (true)
        {
            ConnectNode node = nodesList[count];
            if (node.playerID == rcID)
            {
                Network.incomingPassword = mPassword;
                if (bUseSecurity)
                {
                    Network.InitializeSecurity();
                }
                Network.InitializeServer(maxPlayerNum - 1, node.playerPort, bUseNat);
            }
            else
            {
                Network.Connect(node.playerIP, node.playerPort, mPassword);
            }

            ++count;
            if (count >= nodesList.Count)
            {
                break;
            }

            yield return new WaitForSeconds(10.0f);
        }
    }

    [RPC]       // 执行逻辑相关
    void AddPlayerToList(int id, int port, string ip)
    {
        nodesList.Add(new ConnectNode(id, port, ip));
    }

    [RPC]
    void RemovePlayerFromList(int id)
    {
        foreach (ConnectNode node in nodesList)
        {
            if (node.playerID == id)
            {
                nodesList.Remove(node);
                break;
            }
        }
    }

    [RPC]
    void SyncSomeMsg(int currNum, int maxNum, bool useSecurity, string rName, string rDescribe)
    {
        currPlayerNum = currNum;
        maxPlayerNum = maxNum;
        bUseSecurity = useSecurity;
        roomName = rName;
        roomDescribe = rDescribe;
    }

    /// <summary>
    /// Orders nodes by ascending playerID for List.Sort.
    /// </summary>
    int ComparePlayer(ConnectNode node1, ConnectNode node2)
    {
        if (node1.playerID > node2.playerID)
        {
            return 1;
        }
        else if (node1.playerID == node2.playerID)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    enum ConnectState
    {
        Disconnected,
        Connecting,
        Connected,
        LostConnection,
    }
}

class ConnectNode
{
    public int playerID { get; private set; }
    public int playerPort { get; private set; }
    public string playerIP { get; private set; }

    public ConnectNode(int id, int port, string ip)
    {
        playerID = id;
        playerPort = port;
        playerIP = ip;
    }
}

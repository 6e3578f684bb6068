using UnityEngine;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 遊戲信息的 Model 封包
/// </summary>
public class SearchNode
{
	public string IP;
	public int port;
	public string roomName;
	public string roomDescribe;
	public bool bUsePW;
	public int maxNum;
	public int currNum;
	public string extraMsg;
}

/// <summary>
/// 用UDP方式在局域网搜索游戏。
/// </summary>
public class UDPSearch : MonoBehaviour
{
	/// <summary>
	/// The receive data thread.
	/// </summary>
	private Thread recThread;
	/// <summary>
	/// Instantiate UDP Client.
	/// </summary>
	private UdpClient cliClient;
	/// <summary>
	/// The UDP Server.
	/// </summary>
	private UdpClient serClient;
	/// <summary>
	/// The start port is 8001.
	/// </summary>
	private int stPort;
	/// <summary>
	/// Current using port.
	/// </summary>
	private int contPort;
	/// <summary>
	/// Current device ip.
	/// </summary>
	private string contIP;

	/// <summary>
	/// Broadcast IPAddress.
	/// </summary>
	private IPAddress searchIPAddress;

	/// <summary>
	/// Search up to three ports.
	/// </summary>
	private int maxServerNum;
	/// <summary>
	/// Also accessed by the receive thread, so every access locks it.
	/// </summary>
	private List<SearchNode> searchNodeList;

    /// <summary>
    /// 外部更新額外資訊用於搜尋服務
    /// </summary>
	public string extraMsg {
		private get;
		set;
    }

    public SearchNode[] searchNodeArr {
		// Returns a copy taken under the lock, so callers can iterate while the receive thread
		// keeps adding.
		get { lock (searchNodeList) { return searchNodeList.ToArray (); } }
	}

	public static UDPSearch Instance
	{
		get; private set;
	}

	void Awake()
	{
		Instance = this;

		// A server binds the first free port from 8001 to 8003, and a search broadcasts to all
		// three.
		stPort = 8001;
		maxServerNum = 3;
		extraMsg = string.Empty;
		searchNodeList = new List<SearchNode> ();
	}

	void Start()
	{
		EventManager.AddEventListener (GameEvent.ServerInited, HandleServerInited);
		searchIPAddress = IPAddress.Broadcast;
	}

	void OnDestroy()
	{
		Instance = null;
		ClearUDPClient ();
	}

	/// <summary>
	/// 搜索該局域網下的遊戲。
	/// </summary>
	public void SearchOfGame()
	{
		// Cleared so the list reflects only this search.
		lock (searchNodeList) {
			searchNodeList.Clear ();
		}
		StartCoroutine (HandleSearch ("SearchGame"));
	}

	/// <summary>
	/// Search the ports from start port to the max port,
	/// and send some data for search. 
	/// </summary>
	/// <param name="msg">Message.</param>
	/// <returns>The search.</returns>
	private IEnumerator HandleSearch (string msg)
	{
		if (cliClient == null) {
			// Waits until the client socket and its receive thread exist before sending.
			yield return StartCoroutine (CreateCliClient ());
		}

		int port = stPort;
		byte[] sendByte = Encoding.UTF8.GetBytes (msg);
		// One broadcast per candidate port, spread over frames. With the defaults it sends to
		// 8001, 8002 and 8003.
		for (int i = 0; i < maxServerNum; i++) {
			IPEndPoint iep = new IPEndPoint (searchIPAddress, port);
			cliClient.Send (sendByte, sendByte.Length, iep);
			port++;
			yield return null;
		}
	}

	/// <summary>
	/// Handles the server inited.
	/// </summary>
	private void HandleServerInited(object sender, InfoEventArgs info)
	{
		// The address and port sent back to searchers, used to join the game itself rather than
		// this UDP socket.
		contIP = Network.player.ipAddress;
		contPort = Network.player.port;
		if (serClient == null) {
			// The receive thread reads contIP and contPort, so they are set before it starts.
			StartCoroutine (CreateSerClient ());
		}
    }

    /// <summary>
    /// Create a thread.
    /// </summary>
    /// <param name="tStart">Thread start delegate.</param>
    private void CreateThread(ThreadStart tStart)
	{
		recThread = new Thread (tStart);
		// A background thread does not keep the process alive on exit.
		recThread.IsBackground = true;
		recThread.Start ();
	}

	/// <summary>
	/// Starts a coroutine to create UDP Client.
	/// In order to solve resource preemption, we close UDP Server,
	/// if the client and service object does not exist at the same time in a device,
	/// we destroy the included ClientLogic.
	/// </summary>
	/// <returns>UDP客戶端創建的協同.</returns>
	private IEnumerator CreateCliClient()
	{
		// A device never holds both sockets. ClearUDPClient closes both, and the old receive
		// thread ends when its Receive throws. The short wait gives it time to exit.
		if (serClient != null) {
			ClearUDPClient ();
			yield return new WaitForSeconds (0.1f);
		}

		// Port 0 picks any free local port, and servers reply to whatever port a broadcast came
		// from.
		cliClient = new UdpClient (0);
		cliClient.EnableBroadcast = true;
		CreateThread (ClientReceiveData);
	}

	/// <summary>
	/// Starts a coroutine to create UDP Server.
	/// If the client and service object does not exist at the same time in the device.
	/// Destroy the included ClientLogic.
	/// </summary>
	/// <returns>UDP服務端創建的協同.</returns>
	private IEnumerator CreateSerClient()
	{
		if (cliClient != null) {
			ClearUDPClient ();
			yield return new WaitForSeconds (0.1f);
		}

		if (HandleCreateSerClient ()) {
			CreateThread (ServerReceiveData);
		}
		else {
			Debug.LogWarning ("UdpClient对象创建失败，游戏不可能被搜索到。");
		}
	}

	/// <summary>
	/// Handles to create UDP Server.
	/// When there are multiple games running on this device.
	/// Traversal of a few ports are using for UDP connection
	/// </summary>
	/// <returns>true-成功;false-失败.</returns>
	private bool HandleCreateSerClient()
	{
		int port = stPort;
		for (int i = 0; i < maxServerNum; i++) {
			try {
                // Throws if another game on this device already holds the port, so the next port
                // is tried.
                serClient = new UdpClient (port);
			}
			catch {
				serClient = null;
				Debug.LogWarning ("端口" + port + "已被使用。");
			}
			port++;

			if (serClient != null) {
				serClient.Ttl = 50;
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// 客戶端接收到搜索返回的包。
    /// </summary>
    private void ClientReceiveData()
	{
		while(true) {
			try {
                IPEndPoint iep = null;
                byte[] recByte = cliClient.Receive(ref iep);
                string recStr = Encoding.UTF8.GetString(recByte, 0, recByte.Length);

				string[] msgStrs = recStr.Split('#');
				// A reply carries nine '#'-separated fields in the order written by
				// ServerReceiveData.
				if (msgStrs.Length >= 8) {
					if (msgStrs[0] == "SearchReturn") {
						string ip = msgStrs[1];
						int port = Convert.ToInt32(msgStrs[2]);

						// A server already in the list is not added again.
						if (ReceiveMsgCheck(ip, port)) {
							SearchNode node = new SearchNode();
							node.IP = ip;
							node.port = port;
							node.roomName = msgStrs[3];
							node.roomDescribe = msgStrs[4];
							// Matches the "True" that bool formatting produces on the server.
							node.bUsePW = msgStrs[5] == "True" ? true : false;
							node.maxNum = Convert.ToInt32(msgStrs[6]);
							node.currNum = Convert.ToInt32(msgStrs[7]);
                            node.extraMsg = msgStrs[8];
                            if (string.IsNullOrEmpty(node.extraMsg))
                            {
                                Debug.LogWarning("[Error] 客戶端接收房間信息失敗, extraMsg == string.Empty");
                            }
                            else
                            {
                                Debug.LogWarning("[Info] 客戶端接收到房間信息, extraMsg:[" + node.extraMsg + "]");
                            }
							lock (searchNodeList) {
								searchNodeList.Add(node);
							}
						}
					}
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException) {
				Debug.LogWarning ("[Error] 客戶端接收房間信息失敗：" + e);
			}
			catch {
				break;
			}
		}
	}

	/// <summary>
	/// 判斷是否有重複的收到遊戲訊息
	/// </summary>
	private bool ReceiveMsgCheck(string ip, int port)
	{
		lock (searchNodeList) {
			foreach (SearchNode node in searchNodeList) {
				if (node.IP == ip && node.port == port) {
					return false;
				}
			}
		}
		return true;
	}

    /// <summary>
    /// 服務器接收廣播的報文，
    /// 並返回信息給客戶端。只返回固定信息。顯示房間資訊
    /// </summary>
    private void ServerReceiveData()
	{
		while (true) {
			try {
				IPEndPoint iep = null;
				byte[] recByte = serClient.Receive (ref iep);
				string recStr = Encoding.UTF8.GetString (recByte, 0, recByte.Length);

				// Only the exact text sent by HandleSearch gets a reply.
				if (recStr == "SearchGame") {
                    ConnectManager connMgr = ConnectManager.Instance;

                    StringBuilder sb = new StringBuilder ();
					// The field order here must match the indices parsed in ClientReceiveData.
					sb.AppendFormat ("SearchReturn#{0}#{1}#{2}#{3}#{4}#{5}#{6}#{7}", contIP, contPort, 
                        connMgr.roomName, connMgr.roomDescribe,
                        connMgr.bUsePW, connMgr.maxPlayerNum, 
                        connMgr.currPlayerNum, extraMsg);

                    Debug.LogWarning("[Info] 服務器發送房間信息, extraMsg:[" + extraMsg + "]");

					byte[] sendByte = Encoding.UTF8.GetBytes (sb.ToString ());
					// A failed reply is logged without ending the receive loop.
					try {
						serClient.Send (sendByte, sendByte.Length, iep);
					}
					catch (SocketException e) {
						Debug.LogWarning ("UDP應答失敗：" + e);
					}
				}
			}
			catch {
				break;
			}
		}
	}

	/// <summary>
	/// 清除UDPClient。
	/// </summary>
	private void ClearUDPClient()
	{
		if (cliClient != null) {
			cliClient.Close ();
			cliClient = null;
		}
		if (serClient != null) {
			serClient.Close ();
			serClient = null;
		}
	}

	/// <summary>
	/// Closes the search.
	/// Close the network and clean up the resources.
	/// </summary>
	public void CloseSearch()
	{
		ClearUDPClient ();
		lock (searchNodeList) {
			searchNodeList.Clear ();
		}
		// Also stops any pending broadcast or socket-creation coroutine.
		StopAllCoroutines ();
	}
}

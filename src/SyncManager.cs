/*
 * Keeps objects created from configured templates consistent across peers using Unity's legacy
 * NetworkView RPCs. A create request reaches the server directly or by RPC, and the server
 * allocates a view ID and broadcasts SyncCreateObject to all peers. Each peer instantiates the
 * sync and show prefabs, links them, and records them in the SyncDataNode whose list index is the
 * type ID. A newly connected player is sent every recorded object, and a disconnect broadcasts
 * removal of everything that player owns. Because the objPreArr index is the type ID carried in
 * every RPC, the array order must match on all peers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SyncManager : MonoBehaviour 
{
    public ObjPreNode[] objPreArr;

    private List<SyncDataNode> syncDataList;
    private GameObject allSyncObj;

    public static SyncManager Instance { get; private set; }
    protected void Awake()
    {
        // A second SyncManager overwrites this pointer, and OnDestroy clears it whichever instance
        // is destroyed.
        Instance = this;
        syncDataList = new List<SyncDataNode>();
    }

    protected void Start()
    {
        EventManager.AddEventListener(GameEvent.PlayerConnected, HandlePlayerConnected);
        EventManager.AddEventListener(GameEvent.PlayerDisconnected, HandlePlayerDisconnected);

        allSyncObj = new GameObject("AllSyncObject");
        // The root survives scene loads, so itemized group parents and their children persist;
        // until Start runs, syncDataList is empty and SyncCreate drops every request.
        GameObject.DontDestroyOnLoad(allSyncObj);

        // With no templates configured, the listeners and root still exist, but every type ID
        // fails the range check.
        if (objPreArr == null) {
            return;
        }

        foreach (ObjPreNode node in objPreArr) {
            syncDataList.Add(new SyncDataNode(node, allSyncObj.transform));
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 由客户端调用。同步创建一个项（包括物理对象和渲染对象）。
    /// </summary>
    /// <param name="cType">类型ID。</param>
    /// <param name="identifer">对象ID。</param>
    /// <param name="position">出生位置。</param>
    public void SyncCreate(int cType, int identifer, Vector3 position)
    {
        // Out-of-range type IDs are ignored without feedback; with three templates, only 0, 1 and
        // 2 pass.
        if (cType >= 0 && cType < syncDataList.Count) {
            if (Network.isServer) {
                DistributeViewID(cType, identifer, position, Network.player);
            }
            else {
                // Only the server allocates view IDs, so a client forwards the request with itself
                // as the proposed owner.
                GetComponent<NetworkView>().RPC("DistributeViewID", RPCMode.Server, cType, identifer, position, Network.player);
            }
        }
    }

    /// <summary>
    /// 销毁指定的对象，由客户端调用。
    /// </summary>
    /// <param name="cType">类型ID。</param>
    /// <param name="identifer">对象ID。</param>
    public void SyncDestroy(int cType, int identifer)
    {
        if (cType >= 0 && cType < syncDataList.Count) {
            SyncDataNode node = syncDataList[cType];

            // The list is copied with ToArray because HandleRemoveObj removes entries from it
            // during the loop; every matching identifier is removed, not just the first, and only
            // on this peer.
            foreach (SyncObject so in node.syncObjList.ToArray()) {
                if (so.identifer == identifer) {
                    HandleRemoveObj(node, so);
                }
            }
        }
    }

    /// <summary>
    /// 服务器分发视图ID。
    /// </summary>
    /// <param name="cType">类型。（与ObjPreNode对应）</param>
    /// <param name="identifer">对象ID。</param>
    /// <param name="position">出生位置。</param>
    /// <param name="owner">拥有者。</param>
    [RPC]
    void DistributeViewID(int cType, int identifer, Vector3 position, NetworkPlayer owner)
    {
        if (Network.isServer) {
            // One view ID is allocated per created object; cType was range-checked in SyncCreate
            // and is not checked again here.
            NetworkViewID viewID = Network.AllocateViewID();
            SyncDataNode node = syncDataList[cType];

            // Server-controlled types are owned by the server player whoever asked; other types
            // keep the requesting player as owner.
            if (node.preNode.ctrlType == SyncCtrlType.CtrlByServer) {
                GetComponent<NetworkView>().RPC("SyncCreateObject", RPCMode.All, cType, 
                    identifer, position, Network.player, viewID);
            }
            else {
                GetComponent<NetworkView>().RPC("SyncCreateObject", RPCMode.All, cType,  
                    identifer, position, owner, viewID);
            }
        }    
    }

    /// <summary>
    /// 同步创建一个项目，实例化物理对象和渲染对象。
    /// </summary>
    /// <param name="cType">类型ID。</param>
    /// <param name="owner">拥有者。</param>
    /// <param name="viewID">视图ID。</param>
    [RPC]
    void SyncCreateObject(int cType, int identifer, Vector3 position, NetworkPlayer owner, NetworkViewID viewID)
    {
        // This runs on every peer, including the server, because RPCMode.All also delivers to the
        // sender.
        SyncDataNode node = syncDataList[cType];

        Transform t = Instantiate(node.preNode.syncObject);
        SyncObject so = t.GetComponent<SyncObject>();
        // Assigning the server-allocated view ID makes this instance's NetworkView match its
        // copies on the other peers.
        so.GetComponent<NetworkView>().viewID = viewID;

        // Both lists gain one entry per create, so matching indices hold the sync and show objects
        // of the same create.
        node.syncObjList.Add(so);

        t = Instantiate(node.preNode.showObject);
        ShowObject shobj = t.GetComponent<ShowObject>();

        node.showObjList.Add(shobj);

        if (node.preNode.isItemize) {
            so.transform.parent = node.objParent;
            shobj.transform.parent = node.objParent;
        }

        //初始化同步对象。
        so.Init(owner, shobj, node.preNode.autoDelete, identifer);
        //初始化显示对象。
        shobj.Init(so);

        // Listeners receive the show object as the only datum, raised after both Init calls, so
        // its link to the sync object is already set.
        EventManager.TriggerEvent(GameEvent.ItemSync, this, new object[] { shobj });
    }

    /// <summary>
    /// 一个新玩家连接进来，其他玩家将同步建立对象。
    /// </summary>
    /// <param name="sender">发送者。</param>
    /// <param name="info">消息。</param>
    private void HandlePlayerConnected(object sender, InfoEventArgs info)
    {
        // The connected player is read from the first event datum.
        NetworkPlayer player = (NetworkPlayer)info.datas[0];
        int len = syncDataList.Count;

        for (int i = 0; i < len; i++) {
            SyncDataNode node = syncDataList[i];

            foreach (SyncObject so in node.syncObjList) {
                ShowObject showObj = so.showObject;
                // Each object goes only to the new player, with the show object's current position
                // instead of its spawn point and with the original owner and view ID, so the
                // replica lines up with existing peers.
                GetComponent<NetworkView>().RPC("SyncCreateObject", player, i, so.identifer, showObj.transform.position,
                    so.owner, so.GetComponent<NetworkView>().viewID);
            }
        }
    }

    /// <summary>
    /// 有玩家断开连接。
    /// </summary>
    /// <param name="sender">发送者。</param>
    /// <param name="info">消息。</param>
    private void HandlePlayerDisconnected(object sender, InfoEventArgs info)
    {
        NetworkPlayer player = (NetworkPlayer)info.datas[0];
        // The RPC is broadcast, so every peer, this one included, drops the objects owned by the
        // departed player.
        GetComponent<NetworkView>().RPC("SyncDestroyObjectByPID", RPCMode.All, player);
    }

    /// <summary>
    /// 根据Player执行同步销毁对象操作。
    /// </summary>
    /// <param name="player"></param>
    [RPC]
    void SyncDestroyObjectByPID(NetworkPlayer player)
    {
        foreach (SyncDataNode node in syncDataList) {
            foreach (SyncObject so in node.syncObjList.ToArray()) {
                if (so.owner == player) {
                    HandleRemoveObj(node, so);
                }
            }
        }
    }

    /// <summary>
    /// 处理销毁对象。
    /// </summary>
    /// <param name="dn">数据节点。</param>
    /// <param name="so">销毁的目标对象。</param>
    private void HandleRemoveObj(SyncDataNode dn, SyncObject so)
    {
        // Both lists drop the pair first; with autoDelete, both GameObjects are destroyed, and
        // otherwise the HandleDestroy override decides, since the base method leaves them in the
        // scene.
        dn.syncObjList.Remove(so);
        dn.showObjList.Remove(so.showObject);
        if (so.autoDelete) {
            Destroy(so.showObject.gameObject);
            Destroy(so.gameObject);
        }
        else {
            so.HandleDestroy();
        }
    }
}

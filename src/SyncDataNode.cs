/*
 * Defines the per-type spawn template and the runtime record that SyncManager keeps for each
 * template. ObjPreNode is inspector-serializable configuration. SyncDataNode wraps one template,
 * starts with empty sync and show lists, and creates a grouping GameObject only for itemized
 * templates.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 同步的对象生成预置。
/// </summary>
[System.Serializable]
public class ObjPreNode
{
    public Transform syncObject;
    public Transform showObject;
    public SyncCtrlType ctrlType;
    public bool autoDelete;
    public bool isItemize;
}

/// <summary>
/// 同步对象数据节点。
/// </summary>
public class SyncDataNode
{
    public List<SyncObject> syncObjList {
        get; private set;
    }
    public List<ShowObject> showObjList {
        get; private set;
    }
    public ObjPreNode preNode {
        get; private set;
    }
    public Transform objParent {
        get; private set;
    }

    public SyncDataNode(ObjPreNode node, Transform parent)
    {
        preNode = node;
        syncObjList = new List<SyncObject>();
        showObjList = new List<ShowObject>();

        if (node.isItemize) {
            // The group name is "All" plus the show prefab's name, so a prefab named Coin gives
            // AllCoin; this reads showObject, so it must be set whenever isItemize is true.
            objParent = new GameObject("All" + preNode.showObject.name).transform;
            objParent.parent = parent;
        }
        else {
            objParent = null;
        }
    }
}

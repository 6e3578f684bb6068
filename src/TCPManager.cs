/*
 * Runs one client TCP connection, matching each reply to its request, with all work driven from
 * Update. Senders enqueue TCPSendNodes, and each frame Update writes at most one queued node or
 * else starts an asynchronous read when data is waiting. The read callback drains the stream into
 * one byte array and queues it under a lock. Update then splits that array into type and payload
 * pairs and completes the pending node whose type string matches, through an event or a callback.
 * Nodes still pending after deftimeout seconds are completed with null data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System;

/// <summary>
/// TCP传输节点。
/// </summary>
public class TCPSendNode
{
    /// <summary>
    /// The raw bytes to write; set to null once written.
    /// </summary>
    public byte[] mData;
    public bool useEvent = false;
    public string mType {
        get; private set;
    }
    /// <summary>
    /// Time.time when the node was queued; the timeout counts from this, not from the actual write.
    /// </summary>
    public float rcTime {
        get; private set;
    }
    /// <summary>
    /// Receives the reply payload, or null on timeout.
    /// </summary>
    public Action<byte[]> callback;

    public TCPSendNode(string type, byte[] dat, float time)
    {
        mData = dat;
        mType = type;
        rcTime = time;
    }

    /// <summary>
    /// Drops the payload and delegate once the node is completed or timed out.
    /// </summary>
    public void Clear()
    {
        mData = null;
        callback = null;
    }
}

public class TCPManager : MonoBehaviour 
{
    private TcpClient mClient;
    private NetworkStream rwStream;
    private Queue<TCPSendNode> sendQueue;
    /// <summary>
    /// Holds written nodes that expect a reply, in write order; a reply is matched by mType.
    /// </summary>
    private List<TCPSendNode> handleList;
    /// <summary>
    /// The read callback fills this on a pool thread and Update drains it on the main thread; both
    /// enqueue and dequeue lock it.
    /// </summary>
    private Queue<byte[]> resQueue;

    private byte[] bufData;
    private const int BUF_SIZE = 128;
    private bool bInit = false;
    /// <summary>
    /// This is volatile because the callback thread clears it while Update reads it; it keeps at
    /// most one read outstanding.
    /// </summary>
    private volatile bool isReading = false;
    private float deftimeout = 10;

    public static TCPManager Instance {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
        sendQueue = new Queue<TCPSendNode>();
        handleList = new List<TCPSendNode>();
        resQueue = new Queue<byte[]>();
    }

    private void OnDestroy()
    {
        Instance = null;

        if (rwStream != null) {
            rwStream.Close();
        }
        if (mClient != null) {
            mClient.Close();
        }
    }

    #region Client Method 初始化TCP连接及释放TCP连接。
    /// <summary>
    /// Client连接到Server。
    /// </summary>
    /// <param name="ip">目标IP地址。</param>
    /// <param name="port">目标端口。</param>
    public void ConnectToServer(string ip, int port)
    {
        // A repeat call while connected only logs a warning; after CloseClient, a new connection
        // is allowed.
        if (bInit) {
            Debug.LogWarning("请不要重复创建TCP连接。");
            return;
        }

        try {
            // The TcpClient constructor connects synchronously and blocks the calling frame; on
            // failure, bInit stays false.
            mClient = new TcpClient(ip, port);
            rwStream = mClient.GetStream();
            Debug.Log("TCP连接成功。");

            bInit = true;
        }
        catch (Exception e) {
            Debug.LogWarning("TCP创建错误：" + e);
        }
    }

    /// <summary>
    /// 关闭TCP连接。
    /// </summary>
    public void CloseClient()
    {
        rwStream.Close();
        mClient.Close();

        bInit = false;

        Debug.Log("关闭TCP连接。");
    }
    #endregion

    #region 更新发送和接收队列。
    private void Update()
    {
        if (mClient == null) {
            return;
        }

        // Writing takes priority, so a frame that sends does not start a read.
        if (rwStream.CanWrite && sendQueue.Count > 0) {
            try {
                TCPSendNode node = sendQueue.Dequeue();
                // Only nodes that want a reply are tracked, and they are tracked before the write,
                // so a failed write still ends in a null timeout result.
                if (node.useEvent || node.callback != null) {
                    handleList.Add(node);
                }

                rwStream.Write(node.mData, 0, node.mData.Length);
                node.mData = null;
            }
            catch (Exception e) {
                Debug.LogWarning("TCP写入错误：" + e);
            }
        }
        else if (rwStream.CanRead && rwStream.DataAvailable && !isReading) {
            // Each read gets a new buffer because the callback keeps using bufData after this
            // frame.
            bufData = new byte[BUF_SIZE];
            isReading = true;
            rwStream.BeginRead(bufData, 0, bufData.Length, ReceiveAsyncCB, null);
        }

        if (resQueue.Count > 0) {
            byte[] bytArr;
            // Only one received chunk is processed per frame; the rest wait in the queue.
            lock (resQueue) {
                bytArr = resQueue.Dequeue();
            }

            // 一次读取可能含有多条返回，逐条处理。
            int stIndex = 0;
            while (stIndex < bytArr.Length) {
                byte[] bytSdType;
                // The type string and payload are read in turn by ByteTool.PullBytesFromByteArr,
                // whose returned offset drives the loop.
                stIndex = ByteTool.PullBytesFromByteArr(bytArr, stIndex, out bytSdType);
                string szSdType = Encoding.UTF8.GetString(bytSdType);

                byte[] bytData;
                stIndex = ByteTool.PullBytesFromByteArr(bytArr, stIndex, out bytData);
                // Replies are matched by type string only, so with two pending requests of one
                // type, the earlier one gets the first reply; a reply with no pending node is
                // dropped.
                TCPSendNode node = GetAndRemoveSendNode(szSdType);
                if (node != null) {
                    if (node.useEvent) {
                        EventManager.TriggerEvent(szSdType, null, new object[] { bytData });
                    }
                    else if (node.callback != null){
                        node.callback(bytData);
                    }
                    node.Clear();
                }
            }
        }

        CheckTimeOut();
    }

    /// <summary>
    /// 检查超时。
    /// </summary>
    private void CheckTimeOut()
    {
        int len = handleList.Count;
        TCPSendNode node = null;

        for (int i = 0; i < len; i++) {
            node = handleList[i];

            // With deftimeout 10, a node queued at Time.time 3.0 expires on the first Update at or
            // after 13.0.
            if (Time.time - node.rcTime >= deftimeout) {
                // RemoveAt shifts the later elements down, so len and i step back to visit the
                // element that moved into slot i.
                handleList.RemoveAt(i);
                len--;
                i--;

                if (node.useEvent) {
                    // Event listeners receive null instead of a payload array, which marks the
                    // timeout.
                    EventManager.TriggerEvent(node.mType, null, null);
                }
                else if (node.callback != null) {
                    node.callback(null);
                }
                node.Clear();
            }
        }
    }

    /// <summary>
    /// 一旦返回有数据，执行异步读取回调函数。
    /// 如果一次性读取不完，会将残余传输数据放到读取队列中。
    /// </summary>
    /// <param name="ar">异步请求状态。</param>
    private void ReceiveAsyncCB(IAsyncResult ar)
    {
        try {
            List<byte> lsData = new List<byte>();
            // This runs on a thread-pool thread; EndRead returns the byte count, which is 0 at end
            // of stream.
            int size = rwStream.EndRead(ar);
            AddArrToList(bufData, lsData, size);

            // The loop keeps reading synchronously into bufData while data is buffered, so one
            // queued chunk may hold several messages or a partial one.
            while (rwStream.DataAvailable) {
                size = rwStream.Read(bufData, 0, BUF_SIZE);
                AddArrToList(bufData, lsData, size);
            }

            lock (resQueue) {
                resQueue.Enqueue(lsData.ToArray());
            }
            bufData = null;
        }
        catch (Exception e) {
            Debug.LogWarning("TCP读取错误：" + e);
        }

        // The flag is cleared even after an error, so Update can start another read.
        isReading = false;
    }

    /// <summary>
    /// 将字节数组拷贝至链表中。如果有可能则优化传输。
    /// </summary>
    /// <param name="src">输入字节数组。</param>
    /// <param name="dst">存储链表。</param>
    /// <param name="count">字节个数。</param>
    void AddArrToList(byte[] src, List<byte> dst, int count)
    {
        if (count <= 0) {
            return;
        }
        // A full read adds the whole buffer at once; a shorter read copies only its first count
        // bytes, so a 40-byte read adds bytes 0 to 39.
        if (count < BUF_SIZE) {
            ArrCpyToList(dst, src, count);
        }
        else {
            dst.AddRange(src);
        }
    }

    /// <summary>
    /// 将数组中的元素拷至链表。
    /// </summary>
    /// <param name="ls">目输入链表。</param>
    /// <param name="arr">输入数组。</param>
    /// <param name="size">拷贝长度。</param>
    void ArrCpyToList(List<byte> ls, byte[] arr, int size)
    {
        for (int i = 0; i < size; i++) {
            ls.Add(arr[i]);
        }
    }
    #endregion

    #region 发送数据接口。两种触发事件的方式，一种是触发字符串的事件，一种是触发回调。[mType = str "&" .bytes]
    /// <summary>
    /// 发送数据给Server。
    /// </summary>
    /// <param name="sdType">发送类型。[mType = str "&" .bytes]</param>
    /// <param name="sendData">发送数据。</param>
    /// <param name="cb">回调函数。</param>
    public void SendMsg(string sdType, byte[] sendData, Action<byte[]> cb)
    {
        // The timestamp is taken at enqueue, so time spent waiting in sendQueue counts toward the
        // timeout.
        TCPSendNode node = new TCPSendNode(sdType, sendData, Time.time);
        node.callback = cb;
        sendQueue.Enqueue(node);
    }

    /// <summary>
    /// 发送数据给Server。
    /// </summary>
    /// <param name="sdType">发送类型。[mType = str "&" .bytes]</param>
    /// <param name="sendData">发送数据。</param>
    /// <param name="useEvent">是否使用事件回调。</param>
    public void SendMsg(string sdType, byte[] sendData, bool useEvent = false)
    {
        TCPSendNode node = new TCPSendNode(sdType, sendData, Time.time);
        // On a reply, useEvent is checked before the callback, so with useEvent true this overload
        // reports through an event named after sdType.
        node.useEvent = useEvent;
        sendQueue.Enqueue(node);
    }

    /// <summary>
    /// 根据字符串值判断，并移除节点。
    /// </summary>
    /// <param name="type">发送数据类型。[mType = str "&" .bytes]</param>
    /// <returns></returns>
    private TCPSendNode GetAndRemoveSendNode(string type)
    {
        int len = handleList.Count;
        TCPSendNode node = null;

        for (int i = 0; i < len; i++) {
            // The first match wins, and breaking right after RemoveAt keeps the index loop valid.
            if (handleList[i].mType == type) {
                node = handleList[i];
                handleList.RemoveAt(i);
                break;
            }
        }

        return node;
    }
    #endregion
}

/*
 * Sends HTTP GET and POST requests with HttpWebRequest's async calls and delivers the body bytes,
 * or a UTF-8 string, to a callback on Unity's main thread. Async callbacks run off the main thread
 * and only set captured flags (reqing, isgoon) and variables. The coroutines poll those flags once
 * per frame and invoke the user callback from there. Both request coroutines hand the response to
 * SendReq_Read, which starts a read that ReceiveAsyncCB finishes by draining the stream. Any
 * failure ends with the callback getting null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;
using System.Net.Security;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;

public class HttpManager : MonoBehaviour
{
    /// <summary>
    /// Chunk size for each stream read; AddArrToList relies on it to tell full reads from partial
    /// ones.
    /// </summary>
    const int BUF_SIZE = 128;

    public static HttpManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        // A process-wide limit on concurrent connections per host, raised here so parallel
        // requests don't queue.
        ServicePointManager.DefaultConnectionLimit = 512;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SendRequest(string uri, int timeout, Action<string> callback)
    {
        StartCoroutine(SendRequest_Get(uri, timeout, (byte[] data) =>
        {
            if (null != callback)
            {
                // An empty or failed response gives the string callback null rather than an empty
                // string.
                callback(null != data ? Encoding.UTF8.GetString(data) : null);
            }
        }));
    }

    public void SendRequest(string uri, int timeout, Action<byte[]> callback)
    {
        StartCoroutine(SendRequest_Get(uri, timeout, callback));
    }

    IEnumerator SendRequest_Get(string uri, int timeout, Action<byte[]> callback)
    {
        HttpWebRequest request = null;
        HttpWebResponse response = null;
        // reqing stays true until the async callback runs; isgoon turns false on any error. Both
        // are written on a thread-pool thread and polled here once a frame.
        bool reqing = true;
        bool isgoon = true;

        try
        {
            request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "GET";
            // Any timeout under 5000 ms is raised to 5000; 3000 becomes 5000.
            if (timeout < 5000)
            {
                timeout = 5000;
            }
            request.Timeout = timeout;
            request.Proxy = null;
            request.KeepAlive = false;
            request.BeginGetResponse((IAsyncResult ar) =>
            {
                try
                {
                    response = request.EndGetResponse(ar) as HttpWebResponse;
                }
                catch (Exception cbError)
                {
                    Debug.LogWarning("Http请求错误：" + cbError);
                    isgoon = false;
                }
                reqing = false;
            }, null);
        }
        catch (Exception error)
        {
            Debug.LogWarning("Http请求错误：" + error);
            isgoon = false;
            reqing = false;
            if (null != request)
            {
                request.Abort();
            }
            if (null != response)
            {
                response.Close();
            }
        }

        // Skips waiting when the synchronous setup already failed.
        if (isgoon)
        {
            while (reqing)
            {
                yield return null;
            }

            // Checked again because the async callback may have cleared isgoon while the loop
            // waited.
            if(isgoon)
            {
                StartCoroutine(SendReq_Read(response, callback));
            }
            else
            {
                CallBakeValue(callback, null);
            }
        }
        else
        {
            CallBakeValue(callback, null);
        }
    }

    IEnumerator SendReq_Read(HttpWebResponse response, Action<byte[]> callback)
    {
        // Filled by rpsNode.callback from ReceiveAsyncCB's thread; it stays null for an empty body
        // or a read error.
        byte[] result = null;
        bool reqing = true;
        bool isgoon = true;

        try
        {
            Stream receiveStream = response.GetResponseStream();
            HttpRpsNode rpsNode = new HttpRpsNode();
            rpsNode.response = response;
            rpsNode.rpsStream = receiveStream;
            rpsNode.buf = new byte[BUF_SIZE];
            rpsNode.callback = (byte[] data) =>
            {
                result = data;
                reqing = false;
            };

            // Only the first chunk is read asynchronously; ReceiveAsyncCB reads the rest.
            receiveStream.BeginRead(rpsNode.buf, 0, BUF_SIZE, ReceiveAsyncCB, rpsNode);
        }
        catch (Exception error)
        {
            Debug.LogWarning("Http响应错误：" + error);
            isgoon = false;
            reqing = false;
            if (null != response)
            {
                response.Close();
            }
        }

        if(isgoon)
        {
            while (reqing)
            {
                yield return null;
            }

            CallBakeValue(callback, result);
        }
        else
        {
            // In the error path result is still null, so the caller gets null.
            CallBakeValue(callback, result);
        }
    }

    /// <summary>
    /// Runs off the main thread. After the first EndRead it keeps calling the blocking Read until
    /// it returns 0. On any exception the collected bytes are dropped, so partial data is never
    /// returned.
    /// </summary>
    void ReceiveAsyncCB(IAsyncResult ar)
    {
        HttpRpsNode rpsNode = (HttpRpsNode)ar.AsyncState;

        byte[] result = null;
        Stream receiveStream = rpsNode.rpsStream;
        List<byte> arrList = new List<byte>();

        try
        {
            int count = receiveStream.EndRead(ar);
            AddArrToList(rpsNode.buf, arrList, count);

            while (count > 0)
            {
                count = receiveStream.Read(rpsNode.buf, 0, BUF_SIZE);
                AddArrToList(rpsNode.buf, arrList, count);
            }
        }
        catch (Exception error)
        {
            Debug.LogWarning("Http响应错误：" + error);
            arrList.Clear();
        }

        // The stream and response are closed whether the read succeeded or not, before the result
        // is handed back.
        rpsNode.rpsStream.Close();
        rpsNode.response.Close();

        // Zero bytes collected produces null, not an empty array.
        if (arrList.Count > 0)
        {
            result = arrList.ToArray();
        }

        rpsNode.callback(result);
    }

    /// <summary>
    /// Accepts a server certificate only when there are no SSL policy errors.
    /// </summary>
    static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        return errors == SslPolicyErrors.None;
    }

    public void SendRequest(byte[] sendData, string uri, int timeout, Action<byte[]> callback)
    {
        StartCoroutine(SendRequest_Post(sendData, uri, timeout, callback));
    }

    IEnumerator SendRequest_Post(byte[] sendData, string uri, int timeout, Action<byte[]> callback)
    {
        // A null payload is sent as a zero-length body instead of failing on sendData.Length.
        if (null == sendData)   // 这句没有的话，则长度为0的空数组无法发送出去
        {
            sendData = new byte[0];
        }
        bool reqing = true;
        bool isgoon = true;

        HttpWebRequest request = null;
        HttpWebResponse response = null;

        try
        {
            if (uri.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // This sets a process-wide callback, so it affects every later HTTPS request in
                // the process, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                request = WebRequest.Create(uri) as HttpWebRequest;
            }
            else
            {
                request = WebRequest.Create(uri) as HttpWebRequest;
            }
            request.Credentials = CredentialCache.DefaultCredentials;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // The length must match the bytes written below.
            request.ContentLength = sendData.Length;
            if (timeout < 5000)
            {
                timeout = 5000;
            }
            request.Timeout = timeout;
            request.Proxy = null;

            // Opening the request stream blocks the main thread; only the write that follows is
            // async.
            Stream writeStream = request.GetRequestStream();

            HttpReqNode reqNode = new HttpReqNode();
            reqNode.request = request;
            reqNode.reqStream = writeStream;

            writeStream.BeginWrite(sendData, 0, sendData.Length,
                (IAsyncResult ar) =>
                {
                    try
                    {
                        HttpReqNode req = (HttpReqNode)ar.AsyncState;
                        req.reqStream.EndWrite(ar);
                        req.reqStream.Close();

                        // Runs on the write callback's thread, so waiting for the response blocks
                        // that thread rather than the game loop.
                        response = request.GetResponse() as HttpWebResponse;
                    }
                    catch (Exception cbError)
                    {
                        Debug.LogWarning("Http请求错误：" + cbError);
                        isgoon = false;
                    }
                    reqing = false;
                }, reqNode);
        }
        catch (Exception error)
        {
            Debug.LogWarning("Http请求错误：" + error);
            isgoon = false;
            reqing = false;
            if (null != request)
            {
                request.Abort();
            }
            if (null != response)
            {
                response.Close();
            }
        }

        if (isgoon)
        {
            while (reqing)
            {
                yield return null;
            }

            if (isgoon)
            {
                StartCoroutine(SendReq_Read(response, callback));
            }
            else
            {
                CallBakeValue(callback, null);
            }
        }
        else
        {
            CallBakeValue(callback, null);
        }
    }

    void CallBakeValue(Action<byte[]> cb, byte[] val)
    {
        if (null != cb)
        {
            cb(val);
        }
    }

    /// <summary>
    /// A partial read copies only its first count bytes; a full read (count equal to BUF_SIZE) adds
    /// the whole buffer. Counts of 0 or less add nothing.
    /// </summary>
    void AddArrToList(byte[] src, List<byte> dst, int count)
    {
        if (count <= 0)
        {
            return;
        }
        if (count < BUF_SIZE)
        {
            ArrCpyToList(dst, src, count);
        }
        else
        {
            dst.AddRange(src);
        }
    }

    void ArrCpyToList(List<byte> ls, byte[] arr, int size)
    {
        for (int i = 0; i < size; ++i)
        {
            ls.Add(arr[i]);
        }
    }

    /// <summary>
    /// State passed through BeginRead to ReceiveAsyncCB: the response and stream to close, the
    /// shared read buffer, and the callback that sets SendReq_Read's result.
    /// </summary>
    class HttpRpsNode
    {
        public HttpWebResponse response;
        public Stream rpsStream;
        public byte[] buf;
        public Action<byte[]> callback;
    }

    class HttpReqNode
    {
        public HttpWebRequest request;
        public Stream reqStream;
        public byte[] buf;
    }
}

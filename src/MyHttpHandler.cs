/*
 * Lazily created singleton component that fetches a URL with an asynchronous HttpWebRequest and
 * passes the response body, as a trimmed string, to the httpRecMsg delegate. HttpGetRequest starts
 * the request and RespCallback opens the response stream. ReadCallBack reads the stream in
 * 1024-byte chunks, decodes them as UTF-8 into a per-request StringBuilder, and chains further
 * reads until a read returns zero. An exception in any of these steps goes to ErrorHandler, which
 * aborts the request and reports an empty string. The callbacks run on whichever thread completes
 * the I/O, so subscribers may be called off Unity's main thread.
 */
using UnityEngine;
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;
using System.Net.Security;

public class MyHttpHandler : MonoBehaviour
{
    private static MyHttpHandler instance;

    /// <summary>
    /// Per-request state, passed as AsyncState through each Begin/End pair. It holds the raw read
    /// buffer, the text gathered so far and a single UTF-8 decoder.
    /// </summary>
    public class RequestState
    {
        private const int BUFFER_SIZE = 1024;
        public StringBuilder RequestData;
        public byte[] BufferRead;
        public HttpWebRequest Request;
        public Stream ResponseStream;
        /// <summary>
        /// A stateful Decoder carries a multi-byte UTF-8 sequence split across two chunks into the
        /// next GetChars call instead of garbling it.
        /// </summary>
        public Decoder StreamDecode = Encoding.UTF8.GetDecoder();

        public RequestState()
        {
            BufferRead = new byte[BUFFER_SIZE];
            RequestData = new StringBuilder(String.Empty);
            Request = null;
            ResponseStream = null;
        }
    }

    /// <summary>
    /// The first read creates a GameObject named MyHttpHandler with this component attached; later
    /// reads return the cached instance.
    /// </summary>
    public static MyHttpHandler GetInstance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "MyHttpHandler";

                instance = obj.AddComponent<MyHttpHandler>();
            }
            return instance;
        }
    }

    MyHttpHandler()
    {

    }
    public void init()
    {
    }

	private void Start()
	{
	}

	public void HttpGetRequest_fix()
    {
        // Issues a GET to a fixed time-service URL; the answer arrives later through httpRecMsg.
        HttpGetRequest("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
    }


    public delegate void HttpRevMsg(string result);
    /// <summary>
    /// Receives the trimmed response body, or an empty string when the request fails or the body is
    /// empty.
    /// </summary>
    public HttpRevMsg httpRecMsg;
   


    private int BUFFER_SIZE = 1024;
    private HttpWebRequest request;

    private string result = string.Empty;

    private void HttpGetRequest(string url)
    {
        try
        {
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.ContentType = "text/html;charset=UTF-8";
            RequestState reqState = new RequestState();
            reqState.Request = request;
            // BeginGetResponse returns at once; RespCallback continues the work when the response
            // becomes available.
            request.BeginGetResponse(new AsyncCallback(RespCallback), reqState);
        }
        catch (Exception ex)
        {
            ErrorHandler(ex);
        }
    }

    /// <summary>
    /// Logs the exception, aborts and clears the shared request field, then reports an empty result
    /// to subscribers.
    /// </summary>
    private void ErrorHandler(Exception ex)
    {
        Debug.LogWarning("Exception:" + ex.ToString());
        if (request != null)
        {
            request.Abort();
            request = null;
        }
        ResultHandler(string.Empty);
    }

    public void RespCallback(IAsyncResult ar)
    {
        HttpWebResponse webResponse = null;

        try
        {
            RequestState reqState = (RequestState)ar.AsyncState;
            HttpWebRequest webRequest = reqState.Request;

            webResponse = (HttpWebResponse)webRequest.EndGetResponse(ar);
            Stream responseStream = webResponse.GetResponseStream();
            reqState.ResponseStream = responseStream;
            // Reads at most BUFFER_SIZE bytes into BufferRead; ReadCallBack takes over when the
            // read completes.
            IAsyncResult readResult = responseStream.BeginRead(reqState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), reqState);
        }
        catch (Exception ex)
        {
            if (webResponse != null)
            {
                webResponse.Close();
                webResponse = null;
            }
            ErrorHandler(ex);
        }
    }

    public void ReadCallBack(IAsyncResult asyncResult)
    {
        Stream responseStream = null;
        try
        {
            RequestState reqState = (RequestState)(asyncResult.AsyncState);
            responseStream = reqState.ResponseStream;

            int read = responseStream.EndRead(asyncResult);
            if (read > 0)
            {
                Char[] charBuffer = new Char[BUFFER_SIZE];
                int len = reqState.StreamDecode.GetChars(reqState.BufferRead, 0, read, charBuffer, 0);
                String str = new String(charBuffer, 0, len);
                reqState.RequestData.Append(str);
                // Each callback starts the next read only after appending its chunk, so chunks are
                // appended in arrival order.
                IAsyncResult ar = responseStream.BeginRead(reqState.BufferRead, 0, BUFFER_SIZE, new AsyncCallback(ReadCallBack), reqState);
            }
            else
            {
                result = string.Empty;
                // A body of only one character is reported as an empty string, because its length
                // is not greater than 1.
                if (reqState.RequestData.Length > 1)
                {
                    result = reqState.RequestData.ToString();
                }
                responseStream.Close();
                ResultHandler(result);
            }
        }
        catch (Exception ex)
        {
            if (responseStream != null)
            {
                responseStream.Close();
                responseStream = null;
            }
            ErrorHandler(ex);
        }
    }

	/// <summary>
	/// 处理返回的值
	/// </summary>
	/// <param name="result"></param>
    private void ResultHandler(string result)
    {
		// Null or empty input becomes string.Empty, so subscribers never receive null.
		string strResult = string.Empty;

		if (!string.IsNullOrEmpty(result)) 
		{
			strResult = result.Trim();
		}

        if (httpRecMsg != null)
            httpRecMsg(strResult);
    }

    /// <summary>
    /// Accepts the certificate when there are no policy errors. Otherwise, for each chain status
    /// other than RevocationStatusUnknown, it rebuilds the chain with online revocation checks over
    /// the whole chain and a one-minute URL timeout, and rejects the certificate if that build
    /// fails. A chain whose only statuses are RevocationStatusUnknown is accepted.
    /// </summary>
    public bool MyRemoteCertificateValidationCallback(System.Object sender
                                                     , X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        bool result = true;
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            for (int j = 0; j < chain.ChainStatus.Length; j++)
            {
                if (chain.ChainStatus[j].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                    bool chainIsValid = chain.Build((X509Certificate2)certificate);
                    if (!chainIsValid)
                    {
                        result = false;
                    }
                }
            }
        }
        return result;
    }

}

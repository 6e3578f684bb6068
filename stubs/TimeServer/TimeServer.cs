// Stand-in for the network time host the game asks (http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1):
// a small HTTP server on 127.0.0.1 that answers any GET with "0=<this machine's unix ms>". The game's
// fixed URL reaches it through .NET's proxy setting: HTTP_PROXY set to the address Start returns,
// before the first request (see README.md, "Network time").
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeServer
{
    static TcpListener listener;

    /// <summary>Starts the server, once per process, on the given port (0: a free one); returns its address.</summary>
    public static string Start(int port = 0)
    {
        lock (typeof(TimeServer))
        {
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                new Thread(Accept) { IsBackground = true }.Start();
            }
            return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }

    static void Accept()
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            ThreadPool.QueueUserWorkItem(_ => Answer(client));
        }
    }

    static void Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string request = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                bool get = request.StartsWith("GET ");
                string body = get ? "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : "";
                string head = (get ? "HTTP/1.1 200 OK" : "HTTP/1.1 405 Method Not Allowed") + "\r\nContent-Type: text/plain\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] bytes = Encoding.ASCII.GetBytes(head + body);
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException)
            {
                // the asker went away
            }
        }
    }
}

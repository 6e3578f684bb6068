// Stand-in for UnityEngine.WWW: a real HTTP GET (file:// URLs read the file). .NET's HTTP client
// honours HTTP_PROXY, which is how the runs point the game's fixed URLs at local stand-ins.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly Task task;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url));
        }

        public string url { get; }

        /// <summary>Asked while the request is pending, it waits up to a frame's time: frames pass in real time then, as in the engine.</summary>
        public bool isDone { get { return task.IsCompleted || task.Wait(TimeSpan.FromSeconds(Engine.deltaTime)); } }

        public string error { get { return isDone ? failure : null; } }

        public byte[] bytes { get { return isDone ? data ?? new byte[0] : new byte[0]; } }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>The bundle the URL names (a blank placeholder bundle: the art is not on this machine).</summary>
        public AssetBundle assetBundle
        {
            get { return isDone && failure == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url).LocalPath) } : null; }
        }

        async Task Fetch(string address)
        {
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                using (HttpResponseMessage r = await client.GetAsync(uri))
                {
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public void Dispose() { }
    }
}

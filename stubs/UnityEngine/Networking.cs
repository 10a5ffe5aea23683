// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET through HttpClient that a
// coroutine waits on; it finishes on a later frame. Not Unity's code.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        // The frame that checks waits for the answer, so it comes on the frame after the send.
        internal UnityWebRequestAsyncOperation(Task task) { completed = () => task.Wait(TimeSpan.FromSeconds(15)); }
    }

    public class UnityWebRequest
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string url;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation(Task.Run(async () =>
            {
                try { downloadHandler.text = await client.GetStringAsync(url); }
                catch (Exception e) { error = e.Message; }
            }));
        }

        // The shared HttpClient holds nothing for one request.
        public void Dispose() { }
    }
}

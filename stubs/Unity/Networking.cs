// Stand-in for UnityEngine.Networking: real HTTP. GAME_SERVICE (for example http://127.0.0.1:5080)
// takes the place of the scheme and host of every address the scripts name; the path is kept.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Requests here give up after ten seconds, while Unity's UnityWebRequest has no timeout
        /// unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly HttpRequestMessage request;

        UnityWebRequest(HttpMethod method, string url, HttpContent content)
        {
            string service = Environment.GetEnvironmentVariable("GAME_SERVICE");
            request = new HttpRequestMessage(method, service == null ? url : service.TrimEnd('/') + new Uri(url).PathAndQuery) { Content = content };
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(HttpMethod.Post, uri, new FormUrlEncodedContent(formData.fields));

        public void SetRequestHeader(string name, string value) => request.Headers.TryAddWithoutValidation(name, value);

        /// <summary>Completes the request before it returns.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using HttpResponseMessage response = client.Send(request);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                error = isHttpError ? $"HTTP/1.1 {responseCode} {response.ReasonPhrase}" : null;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
        }

        public void Dispose() => request.Dispose();
    }
}

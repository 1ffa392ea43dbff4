// Stand-in for the Unity engine: UnityEngine.WWW, a real HTTP GET.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task request;

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public float progress
        {
            // Progress here jumps from 0 straight to 1, while Unity's rises through the download.
            get { return isDone ? 1f : 0f; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>
        /// Null when the bytes can't be loaded as a bundle, which here means there are none.
        /// </summary>
        public AssetBundle assetBundle
        {
            get { return bytes.Length == 0 ? null : new AssetBundle { name = "bundle of " + bytes.Length + " bytes" }; }
        }

        /// <summary>
        /// Does nothing here, so a request still running goes on; Unity's Dispose aborts the
        /// download.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

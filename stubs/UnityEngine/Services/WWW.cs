// Stand-in for Unity's (obsolete) WWW: a real HTTP GET through one shared HttpClient, waited on as a yield instruction.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>Host names the code names, mapped to "host:port" on this machine (requested over plain http).</summary>
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
        private readonly string requestUrl;
        private volatile bool done;
        private string failure;
        private byte[] body = new byte[0];

        public WWW(string url)
        {
            requestUrl = url;
            Uri target;
            try
            {
                target = MapUrl(url);
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
                return;
            }
            Task.Run(() => Fetch(target));
        }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? body : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public override bool keepWaiting { get { return !done; } }

        public void Dispose()
        {
            if (!done) cancellation.Cancel();
        }

        /// <summary>Clears HostMap (the host calls it between runs).</summary>
        internal static new void Reset()
        {
            lock (HostMap) HostMap.Clear();
        }

        private static Uri MapUrl(string url)
        {
            var uri = new Uri(url, UriKind.Absolute);
            string mapped;
            lock (HostMap)
            {
                if (!HostMap.TryGetValue(uri.Host, out mapped)) return uri;
            }
            // Mapped hosts are requested over plain http at the mapped address. Unity sends the
            // request to the URL as given.
            return new Uri("http://" + mapped + uri.PathAndQuery);
        }

        private async Task Fetch(Uri target)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(target, cancellation.Token).ConfigureAwait(false))
                {
                    byte[] data = await response.Content.ReadAsByteArrayAsync(cancellation.Token).ConfigureAwait(false);
                    string status = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    Finish(data, status);
                }
            }
            catch (Exception e)
            {
                Exception inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                Finish(null, inner.Message);
            }
        }

        private void Finish(byte[] data, string errorText)
        {
            body = data ?? new byte[0];
            failure = errorText;
            done = true;
        }
    }
}

// Part of the stand-in for the Unity engine: WWW and WWWForm, real HTTP requests; with GAME_SERVER_URL set every
// request goes to that server, keeping the script's path, query and form.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        // The url-encoded body, as Unity posts a form of plain fields.
        internal byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public sealed class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false, UseCookies = false })
        {
            Timeout = TimeSpan.FromSeconds(30)
        };

        private readonly Task request;
        private byte[] body = new byte[0];
        private string failure;

        public WWW(string url, WWWForm form)
        {
            string target = Redirect(url);
            byte[] post = form == null ? null : form.data;
            request = Task.Run(() => Send(target, post));
        }

        // The reply is waited for here, so a script sees the request done the first time it looks.
        internal bool isDone
        {
            get
            {
                request.Wait();
                return true;
            }
        }

        public override bool keepWaiting
        {
            // Because isDone only ever returns true, a coroutine that yields this WWW never waits
            // a frame, as it would in Unity.
            get { return !isDone; }
        }

        public string error
        {
            get
            {
                request.Wait();
                return failure;
            }
        }

        internal byte[] bytes
        {
            get
            {
                request.Wait();
                return body;
            }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        private void Send(string target, byte[] post)
        {
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (post != null)
                {
                    message.Content = new ByteArrayContent(post);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = client.SendAsync(message).GetAwaiter().GetResult())
                {
                    body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                Exception inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                failure = inner.Message;
                body = new byte[0];
            }
        }

        // GAME_SERVER_URL takes the place of the scheme and host the script wrote.
        internal static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server)) return url;
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            string rest = scheme >= 0 ? url.Substring(scheme + 3) : url;
            int cut = rest.IndexOfAny(new[] { '/', '?' });
            string pathAndQuery = cut < 0 ? "/" : rest.Substring(cut);
            if (pathAndQuery.StartsWith("?")) pathAndQuery = "/" + pathAndQuery;
            return server.TrimEnd('/') + pathAndQuery;
        }
    }
}

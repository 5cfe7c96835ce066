// Part of the plain stand-in of the Unity engine: UnityEngine.WWW, a real HTTP GET through
// System.Net.Http. The setting UNITY_WWW_HOSTS ("host=address:port,host2=address", read at each
// request) sends a URL whose host is listed to that address on this machine instead.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool done;
        byte[] data = new byte[0];
        string err;

        /// <summary>Starts the GET at once; a coroutine that yields it resumes when isDone.</summary>
        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        public bool isDone { get { return done; } }
        /// <summary>Null on success; "status reason" on an HTTP error status, else the failure.</summary>
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }

        async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(MapHost(new Uri(address))).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        err = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            done = true;
        }

        static Uri MapHost(Uri uri)
        {
            string setting = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS");
            if (string.IsNullOrEmpty(setting)) return uri;
            foreach (string pair in setting.Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0 || !string.Equals(pair.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    continue;
                var target = new UriBuilder(uri);
                string to = pair.Substring(eq + 1).Trim();
                int colon = to.LastIndexOf(':');
                if (colon < 0) target.Host = to;
                else { target.Host = to.Substring(0, colon); target.Port = int.Parse(to.Substring(colon + 1)); }
                return target.Uri;
            }
            return uri;
        }

        const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

        /// <summary>Unity's WWW.EscapeURL: UTF-8, space as '+', bytes outside 33-126 and the
        /// characters @&amp;;:&lt;&gt;=?"'/\!#%+$,{}|^[]` as %xx (lower-case hex).</summary>
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}

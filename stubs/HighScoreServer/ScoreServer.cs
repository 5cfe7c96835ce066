// Stand-in for the online high-score site "highscores.example" (addscore.php, display.php) that
// HSController posts to and Leaderboard_Standalone reads: a small HTTP server on 127.0.0.1 that
// keeps the scores in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace HighScoreServer
{
    public class ScoreServer
    {
        /// <summary>The key HSController signs with (HSController.secretKey).</summary>
        public const string DefaultSecret = "YOUR_SECRET_KEY";
        /// <summary>display.php answers the best 100 only: Leaderboard_Standalone puts a player
        /// outside them in place of the last row, as rank 100.</summary>
        public const int TableSize = 100;

        class Entry { public string Name; public int Score; public long Order; }

        readonly object gate = new object();
        readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        long order;
        HttpListener listener;
        string secret = DefaultSecret;

        public int Port { get; private set; }

        /// <summary>Starts serving on 127.0.0.1:port (port 0: a free port, see Port).</summary>
        public void Start(int port, string secret)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            this.secret = secret ?? DefaultSecret;
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var thread = new Thread(Serve) { IsBackground = true, Name = "ScoreServer" };
            thread.Start(listener);
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        void Serve(object state)
        {
            var l = (HttpListener)state;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; } // stopped
                try { Handle(ctx); }
                catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            int status = 200;
            string body;
            string path = ctx.Request.Url.AbsolutePath;
            if (path.EndsWith("/addscore.php"))
                body = AddScore(ParseQuery(ctx.Request.Url.Query), out status);
            else if (path.EndsWith("/display.php"))
                body = Display();
            else { status = 404; body = "Not found"; }

            byte[] data = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        // Query values as WWW.EscapeURL writes them: '+' is a space, %xx are UTF-8 bytes.
        static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (string part in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
                result[key] = WebUtility.UrlDecode(eq < 0 ? "" : part.Substring(eq + 1));
            }
            return result;
        }

        /// <summary>HSController.Md5Sum: MD5 of the UTF-8 text, lower-case hex.</summary>
        public static string Md5Sum(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }

        string AddScore(Dictionary<string, string> q, out int status)
        {
            string id, name, scoreText, hash;
            int score;
            if (!q.TryGetValue("uniqueID", out id) || !q.TryGetValue("name", out name)
                || !q.TryGetValue("score", out scoreText) || !q.TryGetValue("hash", out hash)
                || !int.TryParse(scoreText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out score))
            {
                status = 400;
                return "Error: uniqueID, name, score and hash are needed";
            }
            // HSController hashes name + score + secretKey, the name unescaped.
            if (!string.Equals(hash, Md5Sum(name + scoreText + secret), StringComparison.OrdinalIgnoreCase))
            {
                status = 403;
                return "Error: bad hash";
            }
            lock (gate)
            {
                // One row per uniqueID (the device); it keeps the player's best score, with the
                // name it was posted with.
                Entry e;
                if (!entries.TryGetValue(id, out e))
                    entries[id] = e = new Entry { Score = int.MinValue };
                if (score >= e.Score)
                {
                    // ';' separates the fields of display.php, so it cannot stay in a name.
                    e.Name = name.Replace(';', ',');
                    if (score > e.Score) e.Order = order++;
                    e.Score = score;
                }
            }
            status = 200;
            return "OK";
        }

        /// <summary>display.php: "name;score;name;score;...;", best first (earlier first on a tie),
        /// the best TableSize rows.</summary>
        public string Display()
        {
            var list = new List<Entry>();
            lock (gate) list.AddRange(entries.Values);
            list.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Order.CompareTo(b.Order));
            var sb = new StringBuilder();
            for (int i = 0; i < list.Count && i < TableSize; i++)
                sb.Append(list[i].Name).Append(';').Append(list[i].Score.ToString(CultureInfo.InvariantCulture)).Append(';');
            return sb.ToString();
        }
    }
}

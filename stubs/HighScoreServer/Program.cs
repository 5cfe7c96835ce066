// Start program of the stand-in for the online high-score site: runs ScoreServer on 127.0.0.1
// until killed. Settings: HIGHSCORE_PORT (default 5080), HIGHSCORE_SECRET (default HSController's key).
using System;
using System.Threading;

namespace HighScoreServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080;
            string p = Environment.GetEnvironmentVariable("HIGHSCORE_PORT");
            if (!string.IsNullOrEmpty(p)) port = int.Parse(p);
            string secret = Environment.GetEnvironmentVariable("HIGHSCORE_SECRET");
            if (string.IsNullOrEmpty(secret)) secret = ScoreServer.DefaultSecret;

            var server = new ScoreServer();
            server.Start(port, secret);
            Console.WriteLine("High-score server on http://127.0.0.1:" + server.Port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

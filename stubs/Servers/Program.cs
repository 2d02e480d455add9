// Stand-in for the game's servers: starts ServerHost on one local port and waits.
using System;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SERVERS_PORT");
            int port = string.IsNullOrEmpty(text) ? 18080 : int.Parse(text);
            ServerHost host = new ServerHost(port);
            host.Start();
            Console.WriteLine("Servers stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

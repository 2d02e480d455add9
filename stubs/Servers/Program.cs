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
            // Settings for a run by hand: SERVERS_VERCODE, SERVERS_ENABLEAPPSTORE, SERVERS_PAYVALIDATE.
            string value = Environment.GetEnvironmentVariable("SERVERS_VERCODE");
            if (!string.IsNullOrEmpty(value)) host.VerCode = int.Parse(value);
            value = Environment.GetEnvironmentVariable("SERVERS_ENABLEAPPSTORE");
            if (!string.IsNullOrEmpty(value)) host.EnableAppStore = int.Parse(value);
            value = Environment.GetEnvironmentVariable("SERVERS_PAYVALIDATE");
            if (!string.IsNullOrEmpty(value)) host.PayValidateState = int.Parse(value);
            host.Start();
            Console.WriteLine("Servers stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

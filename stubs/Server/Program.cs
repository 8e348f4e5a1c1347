// Stand-in for the publisher's servers, run as a program: loads the settings, serves until killed.
// Usage: Server.exe [settings.json] [port]
using System;
using System.Threading;

namespace LTServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string path = null;
            int port = -1;
            foreach (string a in args)
            {
                if (int.TryParse(a, out int number))
                {
                    port = number;
                }
                else
                {
                    path = a;
                }
            }
            ServerStandIn server = new ServerStandIn(ServerStandIn.LoadSettings(path, port));
            server.Output = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
            server.Start();
            Console.WriteLine("server stand-in listening on " + server.BaseUrl + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

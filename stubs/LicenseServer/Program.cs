// Stand-in for the licence server: starts StandInServer on 127.0.0.1 until the process is ended.
using System;
using System.Threading;

namespace LicenseServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: LicenseServer.exe <port> <distributors JSON file>");
                return 2;
            }

            var server = new StandInServer(port, args[1]);
            server.Start();
            Console.WriteLine("Licence-server stand-in listening on " + server.Url + " (Ctrl+C ends it)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

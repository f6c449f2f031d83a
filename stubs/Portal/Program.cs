// Stand-in for the management portal: serves managementsvc until stopped and prints each
// message it receives. Usage: Portal.exe [url], by default http://localhost:9093/managementsvc.
using System;
using System.Threading;

namespace PortalStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://localhost:9093/managementsvc";
            PortalServer server = new PortalServer(url);
            server.Print = line => { Console.WriteLine(line); Console.Out.Flush(); };
            Console.WriteLine("portal stand-in listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

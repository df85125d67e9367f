// Stand-in for the till's back office (the HTTP server BackInterface.cs talks to), which cannot be had here.
using System;
using System.IO;
using System.Threading;

namespace BackOffice
{
    public static class Program
    {
        /// <summary>Usage: BackOffice.exe [data.json] [prefix]; defaults: data.json beside the exe, http://127.0.0.1:8090/.</summary>
        public static int Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8090/";
            if (!prefix.EndsWith("/")) prefix += "/";
            var server = new Server();
            server.Start(prefix, data);
            Console.WriteLine("BackOffice listening on " + prefix + " with data " + Path.GetFullPath(data));
            Console.WriteLine("Configure.txt line 1 for the till: " + prefix.TrimEnd('/'));
            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}

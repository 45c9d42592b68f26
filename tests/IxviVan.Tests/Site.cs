using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IxviVan.Tests
{
    /// <summary>
    /// Starts the Arcade Database site stand-in (stubs/AdbSite, built with the tests) on a free 127.0.0.1 port
    /// with a fresh copy of its data, waits until it answers and writes IxviVan.ini beside the exe pointing
    /// at it, followed by the given lines; Dispose stops it. stubs/bin goes first in PATH, for the programs
    /// that the code starts by name. Requests holds the path and query of every request the site received.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public readonly string Url;
        public readonly List<string> Requests = new List<string>();
        private readonly Process process;
        private readonly string data = Path.GetTempFileName();

        public Site(string ini = "")
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Url = "http://127.0.0.1:" + port;

            string bin = Path.Combine(App.Stubs, "bin");
            string path = Environment.GetEnvironmentVariable("PATH");
            if (!path.StartsWith(bin + ":")) Environment.SetEnvironmentVariable("PATH", bin + ":" + path);

            File.Copy(Path.Combine(App.Stubs, "AdbSite", "site-data.xml"), data, true);
            string exe = Path.Combine(App.Stubs, "AdbSite", "bin", new DirectoryInfo(App.Folder).Parent.Name, "net48", "AdbSite.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + data + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (s, e) => { lock (Requests) if (e.Data != null) Requests.Add(e.Data); };
            process.BeginOutputReadLine();
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) when (i < 150 && !process.HasExited) { Thread.Sleep(100); }
            }
            App.WriteIni("[system]\nhome_page=" + Url + "\n" + ini);
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
            File.Delete(data);
        }
    }
}

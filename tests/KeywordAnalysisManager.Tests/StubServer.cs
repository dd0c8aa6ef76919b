/*
 * Lazily launches a local Python stub server and installs it as the process-wide default web
 * proxy; the Lazy runs Start only on the first Use call, and later calls reuse its address.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace KeywordAnalysisManager.Tests
{
    /// <summary>
    /// Starts stubs/server.py once for the test run (it ends with the test process) and routes
    /// every web request through it.
    /// </summary>
    public static class StubServer
    {
        private static readonly Lazy<string> ProxyAddress = new Lazy<string>(Start);

        public static void Use()
        {
            WebRequest.DefaultWebProxy = new WebProxy(ProxyAddress.Value);
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
        }

        private static string Start()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent folders from the test output directory until one contains
            // stubs/server.py.
            while (!File.Exists(Path.Combine(folder, "stubs", "server.py")))
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));

            Process server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(folder, "stubs", "server.py")}\" --port 0")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Expects the script's first stdout line to hold just the port; ReadLine blocks until
            // that line arrives.
            return "http://127.0.0.1:" + server.StandardOutput.ReadLine().Trim();
        }
    }
}

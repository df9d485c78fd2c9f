using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sitemaster.Network;

namespace Sitemaster.Tests
{
    /// <summary>
    /// Runs the server stand-in (stubs/Server) on a free loopback port with a copy of its data, and
    /// points the app at it (SITEMASTER_WEBAPI, read where APIInterface keeps its address).
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly string serverDll;
        private readonly string dataFolder;
        private Process process;

        public string WebApi { get; }

        public StandInServer()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test binaries' folder until it reaches the folder that holds
            // Sitemaster.sln.
            while (!File.Exists(Path.Combine(root, "Sitemaster.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            // Several builds of the server may sit under bin, so the most recently written
            // Server.dll is taken.
            serverDll = Directory.GetFiles(Path.Combine(root, "stubs", "Server", "bin"), "Server.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            // A GUID-named folder gives each instance its own copy, so changes made during one run
            // never reach the checked-in data.
            dataFolder = Path.Combine(Path.GetTempPath(), "sm-server-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(root, "stubs", "Server", "data"), dataFolder);

            // Binding to port 0 lets the OS choose a free port. The listener is stopped again so
            // that the server process can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            WebApi = "http://127.0.0.1:" + port + "/sitemasterwebapi/";
            Start(port);

            // Sets both the environment variable and the static field, so code reading either one
            // finds this server.
            Environment.SetEnvironmentVariable("SITEMASTER_WEBAPI", WebApi);
            APIInterface.webAPIServer = WebApi;
        }

        private void Start(int port)
        {
            var start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(serverDll);
            start.ArgumentList.Add("--data");
            start.ArgumentList.Add(dataFolder);
            start.Environment["SITEMASTER_WEBAPI"] = WebApi;
            var output = new System.Text.StringBuilder();
            process = Process.Start(start);
            // The output and error events can arrive on different threads, so both append under
            // the same lock.
            process.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.ErrorDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Polls at most 120 times, 250 ms apart (about 30 seconds), and stops early once the
            // process exits or the port answers.
            for (int i = 0; i < 120 && !process.HasExited && !Answers(port); i++)
            {
                Thread.Sleep(250);
            }
            if (process.HasExited)
            {
                throw new InvalidOperationException("The server stand-in did not start: " + output);
            }
        }

        private static bool Answers(int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>
        /// Stops the server, as a server going away in the middle of a sync.
        /// </summary>
        public void Stop()
        {
            if (!process.HasExited)
            {
                process.Kill();
                // Waiting for the exit means the port is free again before Restart starts a new
                // process on it.
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Stops the server and starts it again at the same address on the same data, as a server
        /// restarted between two syncs (what was uploaded to it is gone).
        /// </summary>
        public void Restart()
        {
            Stop();
            // Uses the same port so that the address already given to the app stays valid.
            Start(new Uri(WebApi).Port);
        }

        public void Dispose()
        {
            Stop();
            Directory.Delete(dataFolder, true);
        }
    }
}

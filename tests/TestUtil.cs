/*
 * Helps the tests locate their build folder and run helper executables under Mono. StartServer
 * uses FreePort to choose a loopback port and StartMono to launch a server from the stubs folder
 * with that port. It then polls until a connection succeeds and hands back the running process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace Tests
{
    internal static class TestUtil
    {
        public static string BinDir
        {
            // The folder of the test assembly; the tests resolve paths such as ../../../stubs
            // relative to it.
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        public static Process StartMono(string exe, params string[] args)
        {
            // The exe path is quoted so it may contain spaces, but the other arguments are joined
            // with plain spaces and are not quoted.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.WorkingDirectory = Path.GetDirectoryName(exe);
            return Process.Start(psi);
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the OS choose a free port, which is read back and released
            // before it is returned.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Starts a stand-in server from stubs/ on a free port and waits until it listens.</summary>
        public static Process StartServer(string stubFolder, string exeName, out int port)
        {
            port = FreePort();
            string exe = Path.GetFullPath(Path.Combine(BinDir, "../../../stubs", stubFolder, "bin/Debug", exeName));
            Process p = StartMono(exe, port.ToString());
            // Polls up to 100 times, 100 ms apart, so the server has about 10 seconds to start.
            // The first successful connection means it is listening.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (TcpClient c = new TcpClient("127.0.0.1", port)) return p;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // On timeout the process is killed before the exception is thrown, so no server is
            // left running.
            p.Kill();
            throw new Exception("stand-in server did not start: " + exe);
        }
    }
}

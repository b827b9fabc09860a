// Starts the servers' stand-in (stubs/Server) once for the run on free ports, points the app's
// settings at it, and starts the app on a fresh phone (stubs/Device) for each test.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using SELRIREN.Stubs.Device;

namespace SELRIREN.Tests
{
    public static class Harness
    {
        static readonly string Work = Path.Combine(Path.GetTempPath(), "selriren-tests-" + Environment.ProcessId);
        static readonly Lazy<string> Server = new Lazy<string>(StartServer);
        static Phone _phone;

        static Harness()
        {
            // A test runs on a thread of the pool and blocks it while the phone waits, as the test
            // host's message loop blocks another. On two cores the pool then kept no thread for the
            // app's timers and animation ticks until it added one, half a second or more later, and
            // the phone took the app for idle. Two threads more than its least keep them served.
            ThreadPool.GetMinThreads(out var workers, out var ports);
            ThreadPool.SetMinThreads(workers + 2, ports);
        }

        public static string MailDir => Path.Combine(Work, "mail");
        public static string StateDir => Path.Combine(Work, "state");
        public static string SiteUrl => Server.Value;

        /// <summary>The app started from its launcher on a new phone; the settings start empty unless kept.</summary>
        public static Phone StartPhone(bool keepSettings = false)
        {
            _ = Server.Value;
            _phone?.Dispose();
            var settings = Path.Combine(Work, "settings.txt");
            if (!keepSettings && File.Exists(settings)) File.Delete(settings);
            Environment.SetEnvironmentVariable("SELRIREN_SETTINGS", settings);
            Environment.SetEnvironmentVariable("SELRIREN_DOWNLOADS", Path.Combine(Work, "downloads"));
            return _phone = Phone.Start();
        }

        /// <summary>The app started and past its splash, on the home page.</summary>
        public static Phone StartAtHome(bool keepSettings = false)
        {
            var phone = StartPhone(keepSettings);
            phone.Run("wait 6");
            return phone;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string StartServer()
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "SELRIREN.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            var dll = Directory.GetFiles(Path.Combine(root, "stubs", "Server", "bin"), "SELRIREN.Stubs.Server.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            int http = FreePort(), smtp = FreePort();
            var url = $"http://127.0.0.1:{http}/";
            var server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { dll, "--urls", url.TrimEnd('/'), "--smtp-port", smtp.ToString(), "--mail-dir", MailDir,
                    "--state-dir", StateDir, "--cert-file", Path.Combine(Work, "mailbox.cer") },
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(true); } catch (Exception) { } };
            using (var client = new HttpClient())
                for (var tries = 0; ; tries++)
                {
                    try { client.GetAsync(url).Wait(); break; }
                    catch (Exception) when (tries < 100) { Thread.Sleep(200); }
                }
            Environment.SetEnvironmentVariable("SELRIREN_SITE", url);
            Environment.SetEnvironmentVariable("SELRIREN_API", url);
            Environment.SetEnvironmentVariable("SELRIREN_SMTP", "127.0.0.1:" + smtp);
            Environment.SetEnvironmentVariable("SELRIREN_SMTP_CERT", Path.Combine(Work, "mailbox.cer"));
            return url;
        }
    }
}

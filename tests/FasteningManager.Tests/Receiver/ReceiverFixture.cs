using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace FasteningManager.Tests.Receiver
{
    [CollectionDefinition(nameof(ReceiverFixture))]
    public class ReceiverCollection : ICollectionFixture<ReceiverFixture> { }

    /// <summary>
    /// Makes sure the stand-in receiver (stubs/Receiver, its example data file) listens on
    /// 127.0.0.1:45443: one already answering is used as it is; else it is started from its build
    /// output with the certificate folder named by RECEIVER_CERT_DIR and stopped when the last
    /// fixture using it ends (several collections may share it).
    /// </summary>
    public sealed class ReceiverFixture : IDisposable
    {
        public const int Port = 45443;

        /// <summary> The repository's root folder (the one holding stubs/). </summary>
        public static readonly string Root = FindRoot();

        /// <summary> The data file the stand-in serves. </summary>
        public static readonly string DataFile = Path.Combine(Root, "stubs", "Receiver", "receiver-data.json");

        /// <summary> Its content (account, model, serial, name, results, logs). </summary>
        public static readonly JsonNode Data = JsonNode.Parse(File.ReadAllText(DataFile));

        private static readonly object Gate = new object();
        private static Process process;
        private static int users;

        public ReceiverFixture()
        {
            lock (Gate)
            {
                if (process == null && !Answers("127.0.0.1")) process = Start("127.0.0.1", CertDir());
                users++;
            }
        }

        public void Dispose()
        {
            lock (Gate)
            {
                if (--users > 0 || process == null) return;
                process.Kill(true);
                process.WaitForExit();
                process.Dispose();
                process = null;
            }
        }

        private static string CertDir()
        {
            var certDir = Environment.GetEnvironmentVariable("RECEIVER_CERT_DIR");
            if (string.IsNullOrEmpty(certDir) || !File.Exists(Path.Combine(certDir, "server.crt")))
            {
                throw new InvalidOperationException("No stand-in receiver answers on 127.0.0.1:45443 and RECEIVER_CERT_DIR names no certificate: "
                    + "run `bash stubs/Receiver/make-cert.sh <dir>` (it trusts its CA on this machine) and set RECEIVER_CERT_DIR=<dir>.");
            }
            return certDir;
        }

        /// <summary>
        /// Starts the stand-in's built dll on <paramref name="address"/> with the given extra
        /// arguments and waits until that address answers on the receiver port.
        /// </summary>
        public static Process Start(string address, string certDir, params string[] extra)
        {
            var config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            var dll = Path.Combine(Root, "stubs", "Receiver", "bin", config, "net10.0", "Receiver.dll");
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in new[] { dll, DataFile, "--cert-dir", certDir, "--address", address }) psi.ArgumentList.Add(arg);
            foreach (var arg in extra) psi.ArgumentList.Add(arg);

            var output = new StringBuilder();
            var child = Process.Start(psi);
            child.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            child.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            child.BeginOutputReadLine();
            child.BeginErrorReadLine();
            for (var wait = Stopwatch.StartNew(); !Answers(address); Thread.Sleep(200))
            {
                if (child.HasExited || wait.Elapsed > TimeSpan.FromSeconds(60))
                {
                    if (!child.HasExited) child.Kill(true);
                    lock (output) throw new InvalidOperationException($"the stand-in receiver ({dll}) did not start on {address}:{Port}:\n{output}");
                }
            }
            return child;
        }

        private static bool Answers(string address)
        {
            try
            {
                using var tcp = new TcpClient();
                return tcp.ConnectAsync(address, Port).Wait(1000);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "Receiver", "Receiver.csproj"))) dir = dir.Parent;
            return dir.FullName;
        }
    }
}

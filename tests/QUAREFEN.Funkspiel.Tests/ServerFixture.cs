/*
 * Starts one external FunkspielServer process and shares it with every test class in the "Server"
 * collection. The constructor copies the server's data to a temp folder, starts the process on two
 * free ports and blocks until it prints "ready". It then routes the client's HTTP traffic and
 * server.config to that process. Output lines are collected from reader threads under a lock, and
 * WaitFor and Count query them. Dispose kills the process, saves its output and deletes the data
 * copy. DeclarationOrderer keeps tests within a class in source order, because they share
 * process-wide client state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using QUAREFEN.Funkspiel.Client.Services;
using QUAREFEN.Funkspiel.Common;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace QUAREFEN.Funkspiel.Tests
{
    /// <summary>
    /// Starts stubs/FunkspielServer with mono on free ports and a copy of its data, points the
    /// client's HTTP proxy and server.config at it, and ends it afterwards.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly Process server;
        /// <summary>
        /// Filled from the process's asynchronous reader threads, so every read and write locks on
        /// this list.
        /// </summary>
        private readonly List<string> output = new List<string>();

        public string DataFolder { get; }
        public int TcpPort { get; }
        public Guid FunkspielId { get; } = new Guid("6f1c2a3e-8d4b-4e5f-9a7b-1c2d3e4f5a6b");

        public ServerFixture()
        {
            string root = AppContext.BaseDirectory;
            // Climbs from the test binary folder to the folder holding the solution; trimming '/'
            // makes GetDirectoryName drop a whole segment rather than only a trailing slash.
            while (!File.Exists(Path.Combine(root, "QUAREFEN.Funkspiel.sln")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string stub = Path.Combine(root, "stubs", "FunkspielServer");
            // First throws if no built FunkspielServer.exe exists anywhere under bin.
            string exe = Directory.GetFiles(Path.Combine(stub, "bin"), "FunkspielServer.exe", SearchOption.AllDirectories).First();

            // A unique temp folder per fixture keeps the server's writes away from the data in the
            // source tree.
            DataFolder = Path.Combine(Path.GetTempPath(), "funkspiel-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(stub, "data"), "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the data folder, so subfolders are recreated
                // under DataFolder.
                string target = Path.Combine(DataFolder, Path.GetRelativePath(Path.Combine(stub, "data"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            TcpPort = FreePort();
            int httpPort = FreePort();
            server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --tcp-port {TcpPort} --http-port {httpPort} --data \"{DataFolder}\"")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            });
            // Handlers are attached before reading starts; a null Data marks the end of a stream
            // and is skipped.
            server.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            server.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.Add("stderr: " + e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // Fixture creation fails here if "ready" is not printed within 30 seconds.
            Assert.True(WaitFor(line => line == "ready", 30000), "the stand-in server did not start");

            // Sets the proxy process-wide, so every WebRequest the client makes goes to the
            // server's HTTP port.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + httpPort);
            // Overwrites any server.config already sitting beside the assembly that holds
            // ServiceFactory.
            File.Copy(Path.Combine(DataFolder, "server.config"), Path.GetDirectoryName(typeof(ServiceFactory).Assembly.Location) + @"\server.config", true);
        }

        /// <summary>Waits until the server printed a matching line.</summary>
        public bool WaitFor(Func<string, bool> match, int milliseconds = 10000)
        {
            // Each poll takes the lock only briefly, so the reader threads can keep appending
            // between checks.
            return Until(() => { lock (output) return output.Any(match); }, milliseconds);
        }

        /// <summary>Counts the lines the server printed that match.</summary>
        public int Count(Func<string, bool> match)
        {
            lock (output) return output.Count(match);
        }

        /// <summary>
        /// Returns true as soon as the condition holds, checking it before the first 50 ms sleep.
        /// Returns false once more than the given milliseconds have passed with the condition still
        /// false.
        /// </summary>
        public static bool Until(Func<bool> condition, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Logs in as a user of the stand-in's data.</summary>
        public ServiceError Login(string name = "anna")
        {
            return ServiceFactory.Get<AuthenticationService>().Login(new User { Name = name });
        }

        /// <summary>Logs in again where an earlier test left no successful login.</summary>
        public void EnsureLoggedIn()
        {
            // Authentication is null before any login, and the null-conditional then compares
            // unequal to Success, so a login runs.
            if (ServiceFactory.Get<AuthenticationService>().Authentication?.Type != AuthenticationResultType.Success)
                Assert.Equal(ServiceError.None, Login());
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port; the listener is stopped so the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (!server.HasExited)
                server.Kill();
            lock (output)
                File.WriteAllLines(Path.Combine(Path.GetTempPath(), "funkspiel-server.log"), output);
            Directory.Delete(DataFolder, true);
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Server")] get this single ServerFixture instance through
    /// ICollectionFixture.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// Runs a class's tests in the order they are written: ServiceFactory is one per process.
    /// </summary>
    public class DeclarationOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            // Sorts test cases by the metadata token of their test method.
            return testCases.OrderBy(testCase => ((IReflectionMethodInfo)testCase.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}

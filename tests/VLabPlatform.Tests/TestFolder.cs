/*
 * Builds throwaway resource folders for the platform tests: each one gets a copy of the shipped
 * ModuleServiceConfig.json with its loopback address swapped for a chosen host, and can build a
 * platform core over that folder. Online folders all point at one module service host, which
 * starts lazily on first use and is then shared. Codes and FreePort are small helpers for
 * assertions and port choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using VLabPlatform;
using WebRequestMRCore;

// The offline caches and the version strategies are process-wide: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VLabPlatform.Tests
{
    /// <summary>
    /// A fresh resource folder with a copy of the shipped service config pointed at the given host.
    /// </summary>
    internal sealed class TestFolder
    {
        public string ResourcePath { get; }

        public string ServiceCfgPath { get; }

        public TestFolder(string host)
        {
            // A GUID in "N" form gives each instance its own folder under the temp path, so tests
            // never share files.
            this.ResourcePath = Path.Combine(Path.GetTempPath(), "vlab-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(this.ResourcePath);
            this.ServiceCfgPath = this.WriteConfig("ModuleServiceConfig.json", host);
        }

        public string WriteConfig(string name, string host)
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ModuleServiceConfig.json"))
                .Replace("http://127.0.0.1:18080", host);
            string path = Path.Combine(this.ResourcePath, name);
            File.WriteAllText(path, text);
            return path;
        }

        public void WriteFile(string relativePath, string text)
        {
            string path = Path.Combine(this.ResourcePath, relativePath);
            // Missing parent folders are created first, so relativePath may name subfolders.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public IVLabPlatformCore CreateCore(ServicePlatform platform = ServicePlatform.SDP101, RunTimeMode mode = RunTimeMode.Online, string language = "zh_CN", string playerVersion = null, string engineVersion = null)
        {
            // The version strings stay null unless given. Without arguments the core uses SDP101,
            // online mode and zh_CN.
            PlatCoreConfig config = new PlatCoreConfig(this.ServiceCfgPath, this.ResourcePath, playerVersion, engineVersion, language, platform, mode);
            return VLabPlatformFactory.CreateCore(new WebRquestMrCore(), config);
        }

        /// <summary>
        /// A folder whose config points at the module service stand-in, started once for all tests
        /// on a free loopback port.
        /// </summary>
        public static TestFolder Online()
        {
            return new TestFolder(Service.Value.Url);
        }

        /// <summary>
        /// Lazy runs its factory once, so the port is picked and the host started only on the first
        /// Online or Host access.
        /// </summary>
        private static readonly Lazy<StartedService> Service = new Lazy<StartedService>(() => new StartedService());

        public static ModuleServiceStub.ModuleServiceHost Host
        {
            get { return Service.Value.Host; }
        }

        private sealed class StartedService
        {
            /// <summary>
            /// This initializer runs before the constructor body, so the TestFolder built there
            /// already sees the chosen port.
            /// </summary>
            public string Url { get; } = "http://127.0.0.1:" + FreePort();

            public ModuleServiceStub.ModuleServiceHost Host { get; }

            public StartedService()
            {
                // The host gets a config rewritten to its own Url, so the service and its clients
                // agree on the address.
                this.Host = new ModuleServiceStub.ModuleServiceHost(new TestFolder(this.Url).ServiceCfgPath);
            }
        }

        /// <summary>The codes of the items, sorted.</summary>
        public static List<string> Codes<T>(IEnumerable<T> items, Func<T, string> code)
        {
            // Sorting makes comparisons independent of the order the items arrive in.
            return items.Select(code).OrderBy(c => c).ToList();
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose an unused loopback port. The listener stops at once,
            // so the host can bind that number later.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Starts the game the way the host does: an in-process server stand-in, a fresh persistent data
    /// folder and the Boot scene. Tests then drive it with EngineHost.
    /// </summary>
    public static class GameFixture
    {
        private static string server;

        /// <summary>
        /// Base URL (ending in '/') of the in-process server stand-in; started once per test process.
        /// </summary>
        public static string StartServer()
        {
            if (server == null)
            {
                var url = FreeUrl();
                GameServer.ServerApp.Start(url);
                server = url + "/";
            }
            return server;
        }

        /// <summary>A loopback base URL (no trailing '/') on a port that is free now.</summary>
        public static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}";
        }

        /// <summary>
        /// Resets the engine and loads Boot with these options; a null server means the in-process one.
        /// </summary>
        public static void Boot(string server = null, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, bool mobileData = false)
        {
            EngineHost.Reset();
            HostOptions.Server = server ?? StartServer();
            HostOptions.Platform = platform;
            HostOptions.MobileData = mobileData;
            HostOptions.DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Program.Start();
        }

        /// <summary>
        /// Boot with the in-process server, then runs until the download is done and Map is loaded.
        /// </summary>
        public static void BootToMap()
        {
            Boot();
            if (!EngineHost.RunUntil(() => Scenes.Active == "Map", 30))
            {
                throw new TimeoutException($"Map was not reached; the scene is {Scenes.Active}");
            }
        }
    }
}

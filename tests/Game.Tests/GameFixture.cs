using System;
using System.IO;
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
                var url = $"http://127.0.0.1:{Net.FreePort()}";
                GameServer.ServerApp.Start(url);
                server = url + "/";
            }
            return server;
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

        /// <summary>Starts the game again, as a next run on the same data folder and server.</summary>
        public static void Restart()
        {
            var data = HostOptions.DataDir;
            EngineHost.Reset();
            HostOptions.DataDir = data;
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

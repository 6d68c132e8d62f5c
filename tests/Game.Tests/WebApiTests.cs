/*
 * Tests the game's web API client directly against its own server instance, outside the scenes.
 * The Net helpers pick a free loopback port and start and stop a server app there. They also run a
 * game coroutine to its end on a throwaway MonoBehaviour while the engine host steps. Each test
 * resets the host first. One test posts scores and reads the rankings back, one checks the null
 * and false results when nothing is listening, and one checks that the controller's connection
 * status and operator follow the server going up and down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DataAccessLayer;
using DataAccessLayer.WebAPI;
using Host;
using Microsoft.AspNetCore.Builder;
using Ranking;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Helpers of the web API and asset-bundle tests.</summary>
    internal static class Net
    {
        /// <summary>
        /// Empty component that exists only so StartCoroutine has a MonoBehaviour to run on.
        /// </summary>
        private class CoroutineRunner : MonoBehaviour
        {
        }

        /// <summary>
        /// Binding to port 0 makes the OS choose an unused port, which is read back and released
        /// before returning.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A server stand-in of its own (fresh scores, the given content) on a free loopback port.</summary>
        public static WebApplication OwnServer(out int port, string contentDir = null)
        {
            port = FreePort();
            return GameServer.ServerApp.Start($"http://127.0.0.1:{port}", contentDir);
        }

        public static void Stop(WebApplication app)
        {
            // Blocks on stopping and then on disposing, so the server is fully shut down before
            // the caller continues.
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>Runs a game coroutine on a fresh object until it ends; false on timeout.</summary>
        public static bool Drive(IEnumerator routine, float timeout = 10f)
        {
            bool done = false;
            // Each call uses a new object. Then wraps the routine so the flag is set only after
            // the routine ends.
            new GameObject("CoroutineRunner").AddComponent<CoroutineRunner>().StartCoroutine(Then(routine, () => done = true));
            return EngineHost.RunUntil(() => done, timeout);
        }

        private static IEnumerator Then(IEnumerator routine, Action end)
        {
            // Yielding an IEnumerator makes Unity run it as a nested coroutine and resume here
            // when it ends.
            yield return routine;
            end();
        }
    }

    /// <summary>J11-J13: the game's web API client against the server stand-in.</summary>
    public class WebApiTests
    {
        [Fact]
        public void PostedScoresComeBackRankedFromSkip()
        {
            EngineHost.Reset();
            var app = Net.OwnServer(out int port);
            try
            {
                var op = new WebAPIDBOperator(new Router("http://", "127.0.0.1", (uint)port));
                bool connected = false;
                Assert.True(Net.Drive(op.TestConnection(ok => connected = ok)));
                Assert.True(connected);

                var posted = new List<bool>();
                // One player posts twice; rankings keep only that player's best score, 120, so
                // three players appear.
                foreach (var (score, player, company) in new[] { (120, "ana", "Acme"), (90, "ana", "Acme"), (100, "bo", "Acme"), (150, "cy", "Globex") })
                {
                    Assert.True(Net.Drive(op.SetPlayerScore(score, player, company, posted.Add)));
                }
                Assert.Equal(new[] { true, true, true, true }, posted);

                List<PlayerRanking> players = null;
                Assert.True(Net.Drive(op.GetPlayersRanking(0, 10, r => players = r.ToList())));
                // Players are ranked by best score, highest first.
                Assert.Equal(new[] { "1 cy Globex 150", "2 ana Acme 120", "3 bo Acme 100" }, players.Select(p => $"{p.Rank} {p.Player} {p.Company} {p.Score}"));

                // Skip 1, take 1 returns only the second-ranked player.
                Assert.True(Net.Drive(op.GetPlayersRanking(1, 1, r => players = r.ToList())));
                Assert.Equal("2 ana", $"{players.Single().Rank} {players.Single().Player}");

                Assert.True(Net.Drive(op.GetPlayerBestScore("ana", r => players = r.ToList(), 0, 10)));
                Assert.Equal(120, players.Single().Score);

                List<CompanyRanking> companies = null;
                Assert.True(Net.Drive(op.GetCompaniesRanking(0, 10, r => companies = r.ToList())));
                // Company totals add up each member's best score: 120 + 100 = 220 for the first
                // company, and the 90 is not counted.
                Assert.Equal(new[] { "1 Acme 220", "2 Globex 150" }, companies.Select(c => $"{c.Rank} {c.Company} {c.Score}"));
            }
            finally
            {
                Net.Stop(app);
            }
        }

        [Fact]
        public void UnreachableServerGivesNullRankingAndFailedPost()
        {
            EngineHost.Reset();
            var op = new WebAPIDBOperator(new Router("http://", "127.0.0.1", (uint)Net.FreePort()));
            var rankings = new List<IEnumerable<PlayerRanking>>();
            bool? posted = null;
            // Neither call throws when nothing is listening: the ranking callback receives a
            // single null, and the post callback receives false.
            Assert.True(Net.Drive(op.GetPlayersRanking(0, 10, rankings.Add)));
            Assert.True(Net.Drive(op.SetPlayerScore(10, "ana", "Acme", ok => posted = ok)));
            Assert.Null(Assert.Single(rankings));
            Assert.False(posted);
        }

        [Fact]
        public void ControllerConnectionStatusFollowsTheServer()
        {
            EngineHost.Reset();
            var app = Net.OwnServer(out int port);
            var connection = new Connection();
            SceneKit.Set(connection, "http", HttpType.Http);
            SceneKit.Set(connection, "host", "127.0.0.1");
            SceneKit.Set(connection, "port", (uint)port);
            // Created inactive and activated only after the fields are set, so the controller
            // starts with its connections in place.
            var go = SceneKit.Obj("WebAPIController", active: false);
            // The debug and production slots share one connection, so the outcome does not depend
            // on which slot is used. The status is rechecked every second.
            var controller = SceneKit.Add<WebAPIController>(go, ("debugConnection", connection), ("prodConnection", connection), ("testConnectionSeconds", 1));
            go.SetActive(true);

            Assert.True(EngineHost.RunUntil(() => controller.ConnectionStatus, 10));
            Assert.NotNull(controller.GetDBOperator());

            // After the server stops, a later check sets the status to false, and the operator
            // becomes null.
            Net.Stop(app);
            Assert.True(EngineHost.RunUntil(() => !controller.ConnectionStatus, 10));
            Assert.Null(controller.GetDBOperator());
        }
    }
}

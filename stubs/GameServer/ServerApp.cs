// Stand-in for the game's web server (ranking web API and asset-bundle file hosting), written
// for this project from the game's client code; it is not the real server. Loopback only,
// scores are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public static class ServerApp
    {
        /// <summary>Platform folders the game asks for under /AssetsJuego/.</summary>
        private static readonly string[] Platforms = { "StandaloneWindows64", "Android" };

        /// <summary>Files a platform folder lacks are served from this folder of the content.</summary>
        public const string SharedFolder = "AnyPlatform";

        /// <summary>The sample content shipped beside the server.</summary>
        public static string DefaultContentDir => Path.Combine(AppContext.BaseDirectory, "Content", "AssetsJuego");

        /// <summary>
        /// Builds and starts the server on url (a loopback address). contentDir holds one folder per
        /// platform plus AnyPlatform; /AssetsJuego/&lt;platform&gt;/X serves &lt;platform&gt;/X, else AnyPlatform/X.
        /// </summary>
        public static WebApplication Start(string url, string contentDir = null)
        {
            var host = new Uri(url).Host;
            if (host != "localhost" && !(IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip)))
            {
                throw new ArgumentException($"The server stand-in listens on loopback only, not {host}", nameof(url));
            }
            contentDir = Path.GetFullPath(contentDir ?? DefaultContentDir);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            foreach (var platform in Platforms)
            {
                var providers = new List<IFileProvider>();
                foreach (var dir in new[] { Path.Combine(contentDir, platform), Path.Combine(contentDir, SharedFolder) })
                {
                    if (Directory.Exists(dir))
                    {
                        providers.Add(new PhysicalFileProvider(dir));
                    }
                }
                app.UseStaticFiles(new StaticFileOptions
                {
                    RequestPath = "/AssetsJuego/" + platform,
                    FileProvider = new CompositeFileProvider(providers),
                    ServeUnknownFileTypes = true,
                    DefaultContentType = "application/octet-stream"
                });
            }

            var scores = new ScoreBoard();
            app.MapGet("/", () => Results.Text("ok"));
            app.MapGet("/api/v1/scores/player/", (string player, int? skip, int? limit) =>
                Results.Json(scores.Players(player, skip ?? 0, limit ?? 10)));
            app.MapGet("/api/v1/scores/company/", (int? skip, int? limit) =>
                Results.Json(scores.Companies(skip ?? 0, limit ?? 10)));
            app.MapPost("/api/v1/scores/", (ScoreEntry entry) =>
            {
                if (entry == null || string.IsNullOrWhiteSpace(entry.player))
                {
                    return Results.BadRequest("player is required");
                }
                scores.Add(entry);
                return Results.Json(entry, statusCode: StatusCodes.Status201Created);
            });

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }
    }

    /// <summary>The JSON body the game posts.</summary>
    public class ScoreEntry
    {
        public string player { get; set; }
        public string company { get; set; }
        public int score { get; set; }
    }

    /// <summary>Every posted score, kept in memory for the server's life.</summary>
    internal class ScoreBoard
    {
        private readonly List<ScoreEntry> entries = new List<ScoreEntry>();

        public void Add(ScoreEntry entry)
        {
            lock (entries)
            {
                entries.Add(new ScoreEntry { player = entry.player, company = entry.company ?? "", score = entry.score });
            }
        }

        /// <summary>Each player's best score (with the company it was posted with), highest first.</summary>
        public List<ScoreEntry> Players(string player, int skip, int limit)
        {
            lock (entries)
            {
                return entries
                    .Where(e => string.IsNullOrEmpty(player) || e.player == player)
                    .GroupBy(e => e.player)
                    .Select(g => g.OrderByDescending(e => e.score).First())
                    .OrderByDescending(e => e.score)
                    .Skip(Math.Max(skip, 0)).Take(Math.Max(limit, 0))
                    .ToList();
            }
        }

        /// <summary>Per company, the sum of its players' best scores, highest first; blank companies are left out.</summary>
        public List<object> Companies(int skip, int limit)
        {
            lock (entries)
            {
                return entries
                    .Where(e => !string.IsNullOrWhiteSpace(e.company))
                    .GroupBy(e => e.company)
                    .Select(g => new { company = g.Key, score = g.GroupBy(e => e.player).Sum(p => p.Max(e => e.score)) })
                    .OrderByDescending(c => c.score)
                    .Skip(Math.Max(skip, 0)).Take(Math.Max(limit, 0))
                    .Cast<object>()
                    .ToList();
            }
        }
    }
}

// Stand-in for the game's web server: command-line start.
// dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:8000 [--content DIR]
using System;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:8000";
            string content = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls") url = args[++i];
                else if (args[i] == "--content") content = args[++i];
            }

            try
            {
                var app = ServerApp.Start(url, content);
                Console.WriteLine($"Game server stand-in listening on {url}");
                app.WaitForShutdown();
                return 0;
            }
            catch (Exception e) when (e is ArgumentException || e is UriFormatException)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
        }
    }
}

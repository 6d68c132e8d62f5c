/*
 * Builds the web API endpoint URIs from one base address.
 */
using System;

namespace DataAccessLayer.WebAPI
{
    public class Router : IRouter
    {
        private readonly Uri baseUri;
        private readonly Uri baseApiUri;

        public Router(string http, string host, UInt32 port)
        {
            baseUri = new Uri($"{http}{host}:{port}");
            baseApiUri = new Uri(baseUri, "/api/v1/");
        }

        public Uri GetTestConnectionUri() => new Uri(baseUri, "/");
        public Uri GetPlayersRankingUri() => new Uri(baseApiUri, "scores/player/");
        public Uri GetCompaniesRankingUri() => new Uri(baseApiUri, "scores/company/");

        public Uri SetPlayerScoreUri() => new Uri(baseApiUri, "scores/");
    }
}

/*
 * Declares the URIs for the connection test, both rankings and score submission.
 */
using System;

namespace DataAccessLayer.WebAPI
{
    public interface IRouter
    {
        Uri GetTestConnectionUri();
        Uri GetPlayersRankingUri();
        Uri GetCompaniesRankingUri();
        Uri SetPlayerScoreUri();
    }
}

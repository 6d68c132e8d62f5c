/*
 * Declares ranking database operations as IEnumerator methods, the form Unity runs as coroutines.
 * Each one reports its result through a callback rather than a return value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Ranking;

namespace DataAccessLayer.Operators
{
    public interface IUnityDBOperator
    {
        IEnumerator TestConnection(Action<bool> callback);

        IEnumerator GetPlayersRanking(int skip, int limit, Action<IEnumerable<PlayerRanking>> callback);
        IEnumerator GetCompaniesRanking(int skip, int limit, Action<IEnumerable<CompanyRanking>> callback);

        /// <summary>
        /// Unlike the two ranking methods, skip and limit come after the callback here.
        /// </summary>
        IEnumerator GetPlayerBestScore(string player, Action<IEnumerable<PlayerRanking>> callback, int skip,
            int limit);

        IEnumerator SetPlayerScore(int score, string player, string company = "",
            Action<bool> callback = null);
    }
}

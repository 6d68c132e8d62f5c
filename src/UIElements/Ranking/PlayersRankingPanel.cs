using DataAccessLayer.WebAPI;
using Ranking;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UIElements.Ranking
{
    /// <summary>
    /// A panel that shows the best players ranking table.
    /// </summary>
    public class PlayersRankingPanel : WebAPILoadingView<PlayerRankingPanel>
    {
        /// <summary>
        /// Without a DB operator it yields one frame and ends without calling the callback.
        /// </summary>
        protected override System.Collections.IEnumerator LoadItemsCoroutine(int skip, 
                                                                             int limit,
                                                                             Action<IEnumerable<PlayerRankingPanel>> onLoadedCallback)
        {
            if (DBOperator == null)
            {
                yield return null;
                yield break;
            }

            // The coroutine waits here until the request finishes and the callback has run.
            yield return DBOperator.GetPlayersRanking(skip, limit, (IEnumerable<PlayerRanking> items) => 
            {
                OnDBDataRetrieved(items, onLoadedCallback);
            });
        }

        /// <summary>
        /// Called when the DBController finishes retrieving data.
        /// </summary>
        /// <param name="data"> Data got from the DB. </param>
        private void OnDBDataRetrieved(IEnumerable<PlayerRanking> data, 
                                       Action<IEnumerable<PlayerRankingPanel>> onLoadedCallback)
        {
            // If there is no data or the enumerable is empty, it finishes the loading process.
            if (data == null || !data.Any()) return;

            // Each panel is created and filled before the whole batch is passed on.
            List<PlayerRankingPanel> addedPanels = new();
            foreach (var playerRanking in data)
            {
                var panel = InstantiateNewItem();
                panel.Data = playerRanking;
                addedPanels.Add(panel);
            }

            onLoadedCallback?.Invoke(addedPanels);
        }
    }
}

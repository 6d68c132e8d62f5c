using DataAccessLayer.WebAPI;
using Ranking;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UIElements.Ranking
{
    /// <summary>
    /// A view that shows the best companies ranking table.
    /// </summary>
    public class CompaniesRankingPanel : WebAPILoadingView<CompanyRankingPanel>
    {
        /// <summary>
        /// Without a DB operator it yields one frame and ends without calling the callback.
        /// </summary>
        protected override System.Collections.IEnumerator LoadItemsCoroutine(int skip, 
                                                                             int limit, 
                                                                             Action<IEnumerable<CompanyRankingPanel>> onLoadedCallback)
        {
            if (DBOperator == null)
            {
                yield return null;
                yield break;
            }

            // The coroutine waits here until the request finishes and the callback has run.
            yield return DBOperator.GetCompaniesRanking(skip, limit, (IEnumerable<CompanyRanking> items) => 
            {
                OnDBDataRetrieved(items, onLoadedCallback);
            });
        }

        /// <summary>
        /// Called when the DBController finishes retrieving data.
        /// </summary>
        /// <param name="data"> Data got from the DB. </param>
        private void OnDBDataRetrieved(IEnumerable<CompanyRanking> data,
                                       Action<IEnumerable<CompanyRankingPanel>> onLoadedCallback)
        {
            // If there is no data or the enumerable is empty, it finishes the loading process.
            if (data == null || !data.Any()) return;

            // Each panel is created and filled before the whole batch is passed on.
            List<CompanyRankingPanel> addedPanels = new();
            foreach (var companyRanking in data)
            {
                var panel = InstantiateNewItem();
                panel.Data = companyRanking;
                addedPanels.Add(panel);
            }

            onLoadedCallback?.Invoke(addedPanels);
        }
    }
}

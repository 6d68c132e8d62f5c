/*
 * Fetches a page of ranking entries as JSON, sending an optional escaped player filter plus skip
 * and limit as the query, and hands the list to the callback. The query replaces any query already
 * on the URI. A failed request gives the callback null. Each entry's Rank counts on from the
 * skipped ones, so with skip 20 the entries get ranks 21, 22 and so on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Ranking;

namespace Assets.Scripts.DataAccessLayer.WebAPI
{
    public static class RankingUtils
    {
        public static IEnumerator GetRankingData<T>(Uri uri, Action<IEnumerable<T>> callback,
            string player = "", int skip = 0, int limit = 10) where T : IRankeable
        {
            UriBuilder uriBuilder = new UriBuilder(uri);
            // Set once and without its '?': runtimes differ in whether the Query getter and
            // setter add one.
            string query = player != "" ? "player=" + Uri.EscapeDataString(player) + "&" : "";
            query += string.Format("skip={0}", skip);
            query += string.Format("&limit={0}", limit);
            uriBuilder.Query = query;

            using var www = UnityWebRequest.Get(uriBuilder.Uri);
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                callback?.Invoke(null);
                yield break;
            }

            var result = JsonConvert.DeserializeObject<List<T>>(www.downloadHandler.text);
            foreach (T rankeable in result)
                rankeable.Rank = ++skip;
            callback?.Invoke(result);
        }
    }
}

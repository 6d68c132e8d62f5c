/*
 * Implements the database operations over HTTP using UnityWebRequest. The operations are a
 * connection test, ranking reads and a score upload, with URIs taken from the injected router.
 * Each method is an IEnumerator that must be run as a coroutine, and it reports through its
 * callback once the request has finished. The ranking reads all go through
 * RankingUtils.GetRankingData with a player name, skip and limit.
 */
using Assets.Scripts.DataAccessLayer.WebAPI;
using DataAccessLayer.Operators;
using Ranking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace DataAccessLayer.WebAPI
{
    public class WebAPIDBOperator : IUnityDBOperator
    {
        private readonly IRouter router;

        public WebAPIDBOperator(IRouter router)
        {
            this.router = router;
        }

        public IEnumerator TestConnection(Action<bool> callback)
        {
            Uri uri = router.GetTestConnectionUri();
            using UnityWebRequest httpAction = UnityWebRequest.Get(uri);
            // Only Result.Success counts as connected. HTTP error statuses (ProtocolError) and
            // network failures both report false. The using declaration disposes the request when
            // the coroutine ends.
            yield return httpAction.SendWebRequest();
            bool successful = httpAction.result == UnityWebRequest.Result.Success;
            callback?.Invoke(successful);
        }

        public IEnumerator GetPlayersRanking(int skip, int limit,
            Action<IEnumerable<PlayerRanking>> callback)
        {
            Uri uri = router.GetPlayersRankingUri();
            // The player name is empty here. GetPlayerBestScore calls the same players endpoint
            // but passes a name.
            yield return RankingUtils.GetRankingData(uri,
                callback, "", skip, limit);
        }

        public IEnumerator GetCompaniesRanking(int skip, int limit,
            Action<IEnumerable<CompanyRanking>> callback)
        {
            Uri uri = router.GetCompaniesRankingUri();
            yield return RankingUtils.GetRankingData(uri,
                callback, "", skip, limit);
        }

        /// <summary>
        /// Here the callback comes before skip and limit, which is the reverse of the other ranking
        /// methods.
        /// </summary>
        public IEnumerator GetPlayerBestScore(string player,
            Action<IEnumerable<PlayerRanking>> callback,
            int skip, int limit)
        {
            Uri uri = router.GetPlayersRankingUri();
            yield return RankingUtils.GetRankingData(uri,
                callback, player, skip, limit);
        }

        public IEnumerator SetPlayerScore(int score, string player,
            string company = "", Action<bool> callback = null)
        {
            Uri uri = router.SetPlayerScoreUri();


            // JsonUtility writes public fields in the order they are declared, for example
            // {"score":120,"company":"","player":"p1"}. It needs the [Serializable] nested class
            // below.
            UploadScoreData data = new UploadScoreData
            {
                company = company,
                player = player,
                score = score
            };
            string jsonData = JsonUtility.ToJson(data);
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] bodyRaw = encoding.GetBytes(jsonData);
            
            using UnityWebRequest httpAction = new UnityWebRequest(uri, "POST");
            httpAction.uploadHandler = new UploadHandlerRaw(bodyRaw);
            // The buffer keeps the response body available after the request.
            httpAction.downloadHandler = new DownloadHandlerBuffer();
            httpAction.SetRequestHeader("Content-Type", "application/json");

            yield return httpAction.SendWebRequest();
            
            // A failure is logged but the callback still runs, with false.
            if (httpAction.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(httpAction.error);
            }
            callback?.Invoke(httpAction.result == UnityWebRequest.Result.Success);
        }

        [Serializable]
        private class UploadScoreData
        {
            public int score;
            public string company;
            public string player;
        }
    }
}

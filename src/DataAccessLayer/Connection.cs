/*
 * Connection settings that can be edited in the inspector: scheme, host and port, defaulting to
 * https, localhost and 8000. Also turns the scheme into the prefix that Router puts in front of
 * the host.
 */
using System;
using UnityEngine;

namespace DataAccessLayer
{
    [Serializable]
    public class Connection
    {
        [SerializeField] private HttpType http = HttpType.Https;
        public HttpType Http => http;

        [SerializeField] private string host = "localhost";
        public string Host => host;

        [SerializeField] private UInt32 port = 8000;
        public UInt32 Port => port;
    }

    public static class HttpTypeExtensions
    {
        /// <summary>
        /// Any HttpType value other than the two shown, such as an out-of-range cast, throws
        /// ArgumentException.
        /// </summary>
        public static string ConvertToString(this HttpType type) => type switch
        {
            HttpType.Http => "http://",
            HttpType.Https => "https://",
            _ => throw new ArgumentException($"No conversion for {type} into String")
        };
    }
}

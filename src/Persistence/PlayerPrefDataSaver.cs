/*
 * Stores one value under a fixed PlayerPrefs key as a string. Save writes the value's ToString
 * text, Load reads the string back and converts it to T, and Delete removes the key.
 */
using System;
using UnityEngine;

namespace Persistence
{
    public class PlayerPrefDataSaver<T> : IDataSaver<T>
    {
        private readonly string key;

        public PlayerPrefDataSaver(string key)
        {
            this.key = key;
        }

        public bool Load(out T data)
        {
            // A missing key gives default(T) and false, so callers can tell an unsaved value from
            // a saved one.
            if (!PlayerPrefs.HasKey(key))
            {
                data = default;
                return false;
            }

            try
            {
                string rawData = PlayerPrefs.GetString(key);
                // Change typeOf (Generic) <- (String from playerprefs)
                data = (T)Convert.ChangeType(rawData, typeof(T));
                return true;
            }
            catch
            {
                // A string that Convert.ChangeType cannot turn into T is reported like a missing
                // key instead of throwing.
                data = default;
                return false;
            }
        }

        public void Save(T data)
        {
            string rawData = data.ToString();
            PlayerPrefs.SetString(key, rawData);
        }

        public void Delete()
        {
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
    }
}

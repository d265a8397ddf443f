// Stands in for Xamarin.Essentials Preferences and SecureStorage on the headless phone: the
// values live in memory for as long as the phone's process runs.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool ContainsKey(string key)
        {
            lock (values)
                return values.ContainsKey(key);
        }

        public static void Remove(string key)
        {
            lock (values)
                values.Remove(key);
        }

        /// <summary>
        /// Forgets every value, as a fresh install of the app would.
        /// </summary>
        public static void Clear()
        {
            lock (values)
                values.Clear();
        }

        /// <summary>
        /// Only string, bool, int, long and DateTime overloads, with no shared-name variants, where
        /// Xamarin.Essentials also takes double and float.
        /// </summary>
        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);
        public static long Get(string key, long defaultValue) => Read(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value);
        public static void Set(string key, int value) => Write(key, value);
        public static void Set(string key, long value) => Write(key, value);
        public static void Set(string key, DateTime value) => Write(key, value);

        static T Read<T>(string key, T defaultValue)
        {
            lock (values)
                return values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        static void Write(string key, object value)
        {
            lock (values)
            {
                // Like the platform stores, a null string removes the key.
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
            }
        }
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values sit in a plain in-memory dictionary, unlike Xamarin.Essentials, which encrypts
        /// them with the Android keystore and keeps them across runs.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            lock (values)
                return Task.FromResult(values.TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            lock (values)
                values[key] = value;
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (values)
                return values.Remove(key);
        }

        public static void RemoveAll()
        {
            lock (values)
                values.Clear();
        }
    }
}

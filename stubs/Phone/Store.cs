// Stands in for the phone's storage: what the app stored through Xamarin.Essentials (preferences
// and secure storage) outlives the app's process, so it is there again when the user starts the
// app anew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Essentials;

namespace HeadlessPhone
{
    static class Store
    {
        /// <summary>A copy of both stores, in types that every load context shares.</summary>
        public static object Copy() => new object[] { Copy(typeof(Preferences)), Copy(typeof(SecureStorage)) };

        /// <summary>Puts back what Copy gave (nothing for null).</summary>
        public static void Restore(object stored)
        {
            if (!(stored is object[] stores))
                return;
            Restore(typeof(Preferences), (Dictionary<string, object>)stores[0]);
            Restore(typeof(SecureStorage), (Dictionary<string, object>)stores[1]);
        }

        // Each stand-in keeps its values in a dictionary of its own, and locks on it.
        static IDictionary Values(Type store) =>
            (IDictionary)store.GetField("values", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        static Dictionary<string, object> Copy(Type store)
        {
            var values = Values(store);
            lock (values)
                return values.Keys.Cast<string>().ToDictionary(key => key, key => values[key]);
        }

        static void Restore(Type store, Dictionary<string, object> copy)
        {
            var values = Values(store);
            lock (values)
                foreach (var pair in copy)
                    values[pair.Key] = pair.Value;
        }
    }
}

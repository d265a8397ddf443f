// Stand-in for Com.OneSignal: push notification registration. No push service is reached from
// this machine; the device gets a player id made once per process and a push token, and
// subscriptions and tags go nowhere.
using System;
using System.Collections.Generic;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public static class OneSignal
    {
        public static IOneSignal Current { get; } = new OneSignalDevice();
    }

    class OneSignalDevice : IOneSignal
    {
        readonly string playerId = Guid.NewGuid().ToString();
        readonly string pushToken = Guid.NewGuid().ToString("N");

        public void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
        {
        }

        public OneSignalBuilder StartInit(string appId)
        {
            return new OneSignalBuilder();
        }

        public void RegisterForPushNotifications()
        {
        }

        public void IdsAvailable(IdsAvailableCallback idsAvailableCallback)
        {
            idsAvailableCallback?.Invoke(playerId, pushToken);
        }

        public void SetSubscription(bool enable)
        {
        }
    }
}

namespace Com.OneSignal.Abstractions
{
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE
    }

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public interface IOneSignal
    {
        void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel);
        OneSignalBuilder StartInit(string appId);
        void RegisterForPushNotifications();
        void IdsAvailable(IdsAvailableCallback idsAvailableCallback);
        void SetSubscription(bool enable);
    }

    public class OneSignalBuilder
    {
        internal OneSignalBuilder()
        {
        }

        public OneSignalBuilder Settings(Dictionary<string, bool> settings)
        {
            return this;
        }

        public OneSignalBuilder InFocusDisplaying(OSInFocusDisplayOption displayOption)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }
}

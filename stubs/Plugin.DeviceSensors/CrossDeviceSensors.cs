// Stand-in for Plugin.DeviceSensors: the phone's step counter. Like a real step counter sensor it
// reports the device's cumulative step count (not the steps of one event): once soon after
// StartReading, and again each time the headless phone reports counted steps through
// ReportSteps while reading is on.
using System;
using Xamarin.Forms;

namespace Plugin.DeviceSensors
{
    public static class CrossDeviceSensors
    {
        public static DeviceSensorSet Current { get; } = new DeviceSensorSet();
    }

    public class DeviceSensorSet
    {
        public PedometerSensor Pedometer { get; } = new PedometerSensor();
    }

    public class PedometerReadingEventArgs : EventArgs
    {
        public PedometerReadingEventArgs(int reading)
        {
            Reading = reading;
        }

        public int Reading { get; }
    }

    public class PedometerSensor
    {
        int totalSteps;
        bool isReading;

        public bool IsSupported => true;

        public event EventHandler<PedometerReadingEventArgs> OnReadingChanged;

        public void StartReading(int readingRate)
        {
            isReading = true;
            // The sensor gives its current total shortly after it is started.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (isReading)
                    OnReadingChanged?.Invoke(this, new PedometerReadingEventArgs(totalSteps));
            });
        }

        public void StopReading()
        {
            isReading = false;
        }

        /// <summary>
        /// The device counted <paramref name="steps"/> more steps (the phone's "steps N"). The
        /// total grows even while nobody reads it; a reading is given only while reading is on.
        /// </summary>
        public void ReportSteps(int steps)
        {
            totalSteps += steps;
            if (isReading)
                OnReadingChanged?.Invoke(this, new PedometerReadingEventArgs(totalSteps));
        }
    }
}

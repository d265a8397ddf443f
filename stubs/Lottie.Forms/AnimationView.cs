// Stands in for the Lottie.Forms package: no animation is drawn here. A view that plays once
// (AutoPlay without Loop) "finishes" one second after it is added to a parent view, and then
// runs its PlaybackFinishedCommand, as it would when the animation ends on a phone.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(
            nameof(Animation), typeof(string), typeof(AnimationView), null);

        public static readonly BindableProperty PlaybackFinishedCommandProperty = BindableProperty.Create(
            nameof(PlaybackFinishedCommand), typeof(ICommand), typeof(AnimationView), null);

        private static readonly TimeSpan PlayTime = TimeSpan.FromSeconds(1);

        private bool started;

        /// <summary>The animation file, e.g. "success2.json".</summary>
        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public ICommand PlaybackFinishedCommand
        {
            get => (ICommand)GetValue(PlaybackFinishedCommandProperty);
            set => SetValue(PlaybackFinishedCommandProperty, value);
        }

        public bool AutoPlay { get; set; }

        public bool Loop { get; set; }

        public bool HardwareAcceleration { get; set; }

        public float Speed { get; set; } = 1;

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (started || Parent == null || !AutoPlay || Loop)
                return;

            started = true;
            Device.StartTimer(PlayTime, () =>
            {
                // A view taken off its page before the end stops playing and never finishes.
                if (Parent != null)
                {
                    var command = PlaybackFinishedCommand;
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                }
                return false;
            });
        }
    }
}

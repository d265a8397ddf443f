// Stand-in for Rg.Plugins.Popup: popup pages shown over the app. A popup is kept on the popup
// stack, outside the app's navigation (its pages neither disappear nor appear again), and the
// phone shows the top one over the current page; the activity hands it the back key. Animations
// are kept as settings only (the headless phone draws nothing).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]

namespace Rg.Plugins.Popup.Enums
{
    [Flags]
    public enum PaddingSide
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupAnimation
    {
    }

    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class FadeAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public bool HasSystemPadding { get; set; }
        public PaddingSide SystemPaddingSides { get; set; }
        public IPopupAnimation Animation { get; set; }

        /// <summary>
        /// Called when the area around the popup is tapped; true lets the tap close the popup.
        /// </summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        /// <summary>
        /// The device's back button closes the popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Services.PopupNavigation.Remove(this, true);
            return true;
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        static readonly PopupNavigation instance = new PopupNavigation();
        readonly List<PopupPage> popupStack = new List<PopupPage>();

        public static IPopupNavigation Instance => instance;

        public IReadOnlyList<PopupPage> PopupStack => popupStack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current.MainPage;
            popupStack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (popupStack.Count == 0)
                throw new InvalidOperationException("No popup is open.");
            return Remove(popupStack[popupStack.Count - 1], animate);
        }

        /// <summary>
        /// Closes the given popup when it is the top one (only that one can be tapped or get the
        /// back button).
        /// </summary>
        internal static Task Remove(PopupPage page, bool animate)
        {
            var stack = instance.popupStack;
            if (stack.Count == 0 || stack[stack.Count - 1] != page)
                return Task.CompletedTask;
            stack.RemoveAt(stack.Count - 1);
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // The popups need nothing of the activity on the headless phone: nothing to set up.
        public static void Init(Android.Content.Context context)
        {
        }

        /// <summary>
        /// The device's back key, which the activity hands here first: the popup on top gets it
        /// (true); with no popup open the given fallback runs (false).
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count > 0)
            {
                stack[stack.Count - 1].SendBackButtonPressed();
                return true;
            }
            backPressedHandler?.Invoke();
            return false;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // The app imports this namespace; nothing of it is used.
    static class NamespaceHolder
    {
    }
}

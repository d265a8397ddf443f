// Stands in for the Xamarin.CommunityToolkit package: only what the app uses, Touch.Command
// (run when the view is tapped) and the Expander's Command (run when the expander is tapped).
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>Attached Command, run each time the view it is set on is tapped.</summary>
    public static class Touch
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached(
            "Command", typeof(ICommand), typeof(Touch), null, propertyChanged: OnCommandChanged);

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);

        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);

        // The tap recognizer that Touch added to a view, so it is added only once.
        private static readonly BindableProperty RecognizerProperty = BindableProperty.CreateAttached(
            "Recognizer", typeof(TapGestureRecognizer), typeof(Touch), null);

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view) || view.GetValue(RecognizerProperty) != null)
                return;

            var recognizer = new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    var command = GetCommand(view);
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                })
            };
            view.SetValue(RecognizerProperty, recognizer);
            view.GestureRecognizers.Add(recognizer);
        }
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>Holds its Content; a tap on it runs Command.</summary>
    public class Expander : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(Expander), null);

        public Expander()
        {
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Xamarin.Forms.Command(() =>
                {
                    var command = Command;
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                })
            });
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}

// The app imports these namespaces too, but uses nothing from them.
namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceHolder
    {
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    internal static class NamespaceHolder
    {
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    internal static class NamespaceHolder
    {
    }
}

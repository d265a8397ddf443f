// Stands in for the Sharpnado.Shadows package (namespace Sharpnado.Shades). No renderer draws
// shadows here: Shadows is a plain ContentView that holds its Content and keeps its shades.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    /// <summary>
    /// Draws its shades around its Content on a phone; here it only lays out the Content.
    /// </summary>
    public class Shadows : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
            nameof(CornerRadius), typeof(int), typeof(Shadows), 0);

        public static readonly BindableProperty ShadesProperty = BindableProperty.Create(
            nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows), null);

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public IEnumerable<Shade> Shades
        {
            get => (IEnumerable<Shade>)GetValue(ShadesProperty);
            set => SetValue(ShadesProperty, value);
        }
    }

    /// <summary>
    /// One shadow. An Element, so its Color can follow a DynamicResource; also a markup extension
    /// that gives itself, for the attribute form <c>{sh:Shade Color=..., BlurRadius=...}</c>.
    /// </summary>
    public class Shade : Element, IMarkupExtension<Shade>
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(Shade), Color.Default);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double BlurRadius { get; set; }

        public double Opacity { get; set; }

        public Point Offset { get; set; }

        public Shade ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    /// <summary>
    /// <c>&lt;sh:ImmutableShades&gt;</c> with Shade children, or the attribute form
    /// <c>{sh:ImmutableShades Shade={sh:Shade ...}}</c>. Each ProvideValue gives a new read-only
    /// collection of the shades added so far.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class ImmutableShadesExtension : IMarkupExtension<IReadOnlyCollection<Shade>>
    {
        public List<Shade> Items { get; } = new List<Shade>();

        /// <summary>Setting it adds that shade to Items; reading it gives the last one added.</summary>
        public Shade Shade
        {
            get => Items.LastOrDefault();
            set => Items.Add(value);
        }

        public IReadOnlyCollection<Shade> ProvideValue(IServiceProvider serviceProvider)
        {
            return new ReadOnlyCollection<Shade>(Items.ToList());
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    /// <summary>A collection of shades written as an element with Shade children.</summary>
    public class ImmutableShadesCollection : ObservableCollection<Shade>
    {
    }

    public static class Initializer
    {
        /// <summary>Called once at start-up; with no renderer to register there is nothing to set up.</summary>
        public static void Initialize(bool loggerEnable)
        {
        }
    }
}

namespace Sharpnado.Shadows
{
    // The app imports this namespace too; the package keeps its types in Sharpnado.Shades.
    internal static class NamespaceHolder
    {
    }
}

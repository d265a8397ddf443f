// Stand-in for Syncfusion's SfChipGroup (Syncfusion.Buttons.XForms) and the event arguments of
// its SelectionChanged: a view holding the chips' ItemsSource and the SelectedItem; each change of
// SelectedItem raises SelectionChanged.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfChipGroup : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup), null);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfChipGroup)b).SelectionChanged?.Invoke(b, new Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs()));

        public event EventHandler<Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}

namespace Syncfusion.Buttons.XForms.SfChip
{
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}

// Stand-in for Syncfusion.SfPicker.XForms (namespace Syncfusion.SfPicker.XForms): a picker of items
// shown as a dialog. The control is visible only while it is open; open, it shows its header view,
// the items (a Xamarin.Forms Picker the user picks from) and its footer view.
using System;
using System.Collections;
using System.Linq;
using System.Resources;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode
    {
        Dialog
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }

    /// <summary>
    /// The resources the pickers take their own texts from (the app points it at its own).
    /// </summary>
    public static class PickerResourceManager
    {
        public static ResourceManager Manager { get; set; }

        internal static string GetText(string key, string fallback)
        {
            return Manager?.GetString(key) ?? fallback;
        }
    }

    public class SfPicker : ContentView
    {
        /// <summary>
        /// Every item becomes one entry of a single Xamarin.Forms Picker, so an ItemsSource made of
        /// collections gives one column listing those collections, not one column for each as in
        /// Syncfusion's SfPicker.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker), null,
                propertyChanged: (b, o, n) => ((SfPicker)b).items.ItemsSource = n as IList ?? (n as IEnumerable)?.Cast<object>().ToList());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).items.SelectedItem = n);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPicker), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).OnIsOpenChanged((bool)n));

        readonly Picker items = new Picker();

        public SfPicker()
        {
            IsVisible = false;
            items.SelectedIndexChanged += (s, e) => SelectedItem = items.SelectedItem;
        }

        public event EventHandler Opened;
        public event EventHandler Closed;

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>
        /// ShowHeader and ShowFooter only decide whether HeaderView and FooterView are placed, so
        /// with no view set nothing shows there, unlike Syncfusion, which draws its own header text
        /// and OK / Cancel footer.
        /// </summary>
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowColumnHeader { get; set; }
        public PickerMode PickerMode { get; set; }
        public string ColumnHeaderText { get; set; }
        public Color ColumnHeaderTextColor { get; set; } = Color.Default;
        public View HeaderView { get; set; }
        public View FooterView { get; set; }

        void OnIsOpenChanged(bool open)
        {
            if (open)
            {
                // The dialog is laid out afresh each time it opens, from the views set now.
                (Content as StackLayout)?.Children.Clear();
                var dialog = new StackLayout();
                if (ShowHeader && HeaderView != null)
                    dialog.Children.Add(HeaderView);
                items.Title = ShowColumnHeader ? ColumnHeaderText : null;
                items.TitleColor = ColumnHeaderTextColor;
                dialog.Children.Add(items);
                if (ShowFooter && FooterView != null)
                    dialog.Children.Add(FooterView);
                Content = dialog;
                IsVisible = true;
                Opened?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                IsVisible = false;
                Closed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

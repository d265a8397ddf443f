// Stand-in for Syncfusion.SfPicker.XForms (namespace Syncfusion.XForms.Pickers): a date picker
// shown as a dialog. The control is visible only while it is open; open, it shows the chosen date
// and OK / Cancel buttons. OK runs OkCommand with CommandParameter, or, when none is set, with a
// SelectionChangedEventArgs whose NewValue holds the date's parts in the order of Format. The
// headless phone picks a date with PickDate.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Pickers
{
    public enum PickerMode
    {
        Dialog
    }

    /// <summary>
    /// The order and form of the day, month and year columns.
    /// </summary>
    public enum DateFormat
    {
        /// <summary>
        /// Only two orders are defined here, and they also choose the label's pattern and the order
        /// of the parts in NewValue; Syncfusion's DateFormat offers more, such as year-first ones.
        /// </summary>
        dd_MM_yyyy,
        M_d_yyyy
    }

    public class SfDatePicker : ContentView
    {
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(SfDatePicker), DateTime.Today, BindingMode.TwoWay,
                coerceValue: (b, v) => ((SfDatePicker)b).Limit((DateTime)v),
                propertyChanged: (b, o, n) => ((SfDatePicker)b).ShowDate());

        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(SfDatePicker), new DateTime(1900, 1, 1),
                propertyChanged: (b, o, n) => ((SfDatePicker)b).OnLimitsChanged());

        public static readonly BindableProperty MaximumDateProperty =
            BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(SfDatePicker), new DateTime(2100, 12, 31),
                propertyChanged: (b, o, n) => ((SfDatePicker)b).OnLimitsChanged());

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfDatePicker), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfDatePicker)b).OnIsOpenChanged((bool)n));

        public static readonly BindableProperty OkCommandProperty =
            BindableProperty.Create(nameof(OkCommand), typeof(ICommand), typeof(SfDatePicker));

        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(SfDatePicker));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfDatePicker));

        /// <summary>
        /// The three header texts are kept but never drawn, since this stub has no columns;
        /// Syncfusion's date picker shows them above the day, month and year columns when column
        /// headers are on.
        /// </summary>
        public static readonly BindableProperty YearHeaderTextProperty =
            BindableProperty.Create(nameof(YearHeaderText), typeof(string), typeof(SfDatePicker), "Year");

        public static readonly BindableProperty MonthHeaderTextProperty =
            BindableProperty.Create(nameof(MonthHeaderText), typeof(string), typeof(SfDatePicker), "Month");

        public static readonly BindableProperty DayHeaderTextProperty =
            BindableProperty.Create(nameof(DayHeaderText), typeof(string), typeof(SfDatePicker), "Day");

        readonly StackLayout dialog = new StackLayout();
        readonly Label dateLabel = new Label();
        readonly StackLayout footer = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly Button okButton = new Button();
        readonly Button cancelButton = new Button();

        public SfDatePicker()
        {
            IsVisible = false;
            okButton.Clicked += (s, e) => Accept();
            cancelButton.Clicked += (s, e) => Cancel();
            footer.Children.Add(okButton);
            footer.Children.Add(cancelButton);
            dialog.Children.Add(dateLabel);
            dialog.Children.Add(footer);
            Content = dialog;
            ShowDate();
        }

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public DateTime MaximumDate
        {
            get => (DateTime)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public ICommand OkCommand
        {
            get => (ICommand)GetValue(OkCommandProperty);
            set => SetValue(OkCommandProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string YearHeaderText
        {
            get => (string)GetValue(YearHeaderTextProperty);
            set => SetValue(YearHeaderTextProperty, value);
        }

        public string MonthHeaderText
        {
            get => (string)GetValue(MonthHeaderTextProperty);
            set => SetValue(MonthHeaderTextProperty, value);
        }

        public string DayHeaderText
        {
            get => (string)GetValue(DayHeaderTextProperty);
            set => SetValue(DayHeaderTextProperty, value);
        }

        public DateFormat Format { get; set; }
        public double PickerWidth { get; set; } = -1;
        /// <summary>
        /// ShowHeader, PickerMode and the column-header and unselected-item looks are only stored:
        /// open, the dialog shows just the date label and, when ShowFooter is set, the OK / Cancel
        /// row, with no header, unlike Syncfusion, which draws a header when ShowHeader is set.
        /// </summary>
        public bool ShowHeader { get; set; }
        public bool ShowFooter { get; set; } = true;
        public PickerMode PickerMode { get; set; }
        public Color SelectedItemTextColor { get; set; } = Color.Default;
        public Color OKButtonTextColor { get; set; } = Color.Default;
        public Color CancelButtonTextColor { get; set; } = Color.Default;
        public Color ColumnHeaderTextColor { get; set; } = Color.Default;
        public string ColumnHeaderFontFamily { get; set; }
        public string SelectedItemFontFamily { get; set; }
        public string UnselectedItemFontFamily { get; set; }

        /// <summary>
        /// The user picks <paramref name="date"/> and presses OK (the phone's "type" on a date).
        /// A date outside MinimumDate..MaximumDate is not on the picker's wheels, so the nearest
        /// one offered is taken.
        /// </summary>
        public void PickDate(DateTime date)
        {
            Date = date;
            Accept();
        }

        void Accept()
        {
            var parameter = CommandParameter ?? new Syncfusion.SfPicker.XForms.SelectionChangedEventArgs(DateParts());
            if (OkCommand != null && OkCommand.CanExecute(parameter))
                OkCommand.Execute(parameter);
            IsOpen = false;
        }

        void Cancel()
        {
            if (CancelCommand != null && CancelCommand.CanExecute(CommandParameter))
                CancelCommand.Execute(CommandParameter);
            IsOpen = false;
        }

        Collection<object> DateParts()
        {
            var date = Date;
            if (Format == DateFormat.M_d_yyyy)
                return new Collection<object> { date.Month.ToString(), date.Day.ToString(), date.Year.ToString() };
            return new Collection<object> { date.Day.ToString("00"), date.Month.ToString("00"), date.Year.ToString() };
        }

        DateTime Limit(DateTime date)
        {
            if (date < MinimumDate)
                return MinimumDate;
            if (date > MaximumDate)
                return MaximumDate;
            return date;
        }

        void OnLimitsChanged()
        {
            var limited = Limit(Date);
            if (limited != Date)
                Date = limited;
        }

        void ShowDate()
        {
            var pattern = Format == DateFormat.M_d_yyyy ? "M/d/yyyy" : "dd/MM/yyyy";
            dateLabel.Text = Date.ToString(pattern, CultureInfo.InvariantCulture);
        }

        void OnIsOpenChanged(bool open)
        {
            if (open)
            {
                ShowDate();
                dialog.WidthRequest = PickerWidth;
                dateLabel.TextColor = SelectedItemTextColor;
                dateLabel.FontFamily = SelectedItemFontFamily;
                okButton.Text = Syncfusion.SfPicker.XForms.PickerResourceManager.GetText("Ok", "OK");
                okButton.TextColor = OKButtonTextColor;
                cancelButton.Text = Syncfusion.SfPicker.XForms.PickerResourceManager.GetText("Cancel", "Cancel");
                cancelButton.TextColor = CancelButtonTextColor;
                footer.IsVisible = ShowFooter;
            }
            IsVisible = open;
        }
    }
}

// Stand-in for Syncfusion.SfDataForm.XForms (namespace Syncfusion.XForms.DataForm): a form made
// from the public properties of its DataObject. Each property gets one item view: its name, an
// editor (chosen by RegisterEditor, else by the property's type) and a line for its error. An
// editor writes what the user enters into the property; Validate checks each property's
// validation attributes and raises Validating, whose handler may reject the value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syncfusion.XForms.DataForm.Editors;
using Xamarin.Forms;

namespace Syncfusion.XForms.DataForm
{
    public enum ValidationMode
    {
        Explicit
    }

    public enum LayoutType
    {
        TextInputLayout
    }

    public class SfDataForm : ContentView
    {
        public static readonly BindableProperty DataObjectProperty =
            BindableProperty.Create(nameof(DataObject), typeof(object), typeof(SfDataForm), null,
                propertyChanged: (b, o, n) => ((SfDataForm)b).Build());

        readonly StackLayout itemsLayout = new StackLayout();
        readonly Dictionary<string, DataFormEditorBase> editors = new Dictionary<string, DataFormEditorBase>();
        readonly Dictionary<string, string> propertyEditors = new Dictionary<string, string>();
        SourceProvider sourceProvider;
        DataFormLayoutManager layoutManager;

        public SfDataForm()
        {
            ItemManager = new DataFormItemManager(this);
            editors["Text"] = new DataFormTextEditor(this);
            editors["Picker"] = new DataFormPickerEditor(this);
            editors["DropDown"] = new DataFormDropDownEditor(this);
            editors["Date"] = new DataFormDateEditor(this);
            Content = itemsLayout;
        }

        public event EventHandler<ValidatingEventArgs> Validating;
        public event EventHandler<AutoGeneratingDataFormItemEventArgs> AutoGeneratingDataFormItem;

        public object DataObject
        {
            get => GetValue(DataObjectProperty);
            set => SetValue(DataObjectProperty, value);
        }

        public SourceProvider SourceProvider
        {
            get => sourceProvider;
            set { sourceProvider = value; Build(); }
        }

        public DataFormLayoutManager LayoutManager
        {
            get => layoutManager;
            set { layoutManager = value; Build(); }
        }

        public DataFormItemManager ItemManager { get; }

        public ValidationMode ValidationMode { get; set; }
        public LayoutType LayoutOptions { get; set; }
        public Color ContainerBackgroundColor { get; set; } = Color.Default;

        /// <summary>
        /// Adds (or replaces) the editor known by <paramref name="editorName"/>.
        /// </summary>
        public void RegisterEditor(string editorName, DataFormEditorBase editor)
        {
            editors[editorName] = editor;
            Build();
        }

        /// <summary>
        /// Edits <paramref name="propertyName"/> with the editor known by <paramref name="editorName"/>.
        /// </summary>
        public void RegisterEditor(string propertyName, string editorName)
        {
            propertyEditors[propertyName] = editorName;
            Build();
        }

        /// <summary>
        /// Writes the value shown by the property's editor into the DataObject.
        /// </summary>
        public void Commit(string propertyName)
        {
            var item = ItemManager.DataFormItems[propertyName];
            if (item?.View != null)
                item.Editor.Commit(item.View);
        }

        /// <summary>
        /// Checks every property and shows each one's error; true when all are valid.
        /// </summary>
        public bool Validate()
        {
            var allValid = true;
            foreach (var item in ItemManager.DataFormItems)
            {
                var value = item.PropertyInfo.GetValue(DataObject);
                var results = new List<ValidationResult>();
                var isValid = Validator.TryValidateProperty(value, new ValidationContext(DataObject) { MemberName = item.Name }, results);
                var e = new ValidatingEventArgs(item.Name, value, isValid, isValid ? null : results[0].ErrorMessage);
                Validating?.Invoke(this, e);
                ((DataFormItemView)item.View.Parent).ShowError(e.IsValid ? null : e.ErrorMessage);
                allValid &= e.IsValid;
            }
            return allValid;
        }

        /// <summary>
        /// Makes the items and their views again from the DataObject and the current editors.
        /// </summary>
        void Build()
        {
            foreach (var old in ItemManager.DataFormItems)
                old.Editor.UnWire(old.View);
            ItemManager.DataFormItems.Clear();
            itemsLayout.Children.Clear();
            if (DataObject == null)
                return;

            var properties = DataObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0);
            foreach (var property in properties)
            {
                var editorName = EditorNameOf(property);
                if (!editors.TryGetValue(editorName, out var editor))
                    editor = editors["Text"];
                var item = editorName == "DropDown"
                    ? new DataFormDropDownItem { ItemsSource = SourceProvider?.GetSource(property.Name) }
                    : new DataFormItem();
                item.Name = property.Name;
                item.PropertyInfo = property;
                item.Editor = editor;
                AutoGeneratingDataFormItem?.Invoke(this, new AutoGeneratingDataFormItemEventArgs(item));
                ItemManager.DataFormItems.Add(item);

                item.View = editor.CreateView(item);
                item.View.StyleId = item.Name;
                itemsLayout.Children.Add(new DataFormItemView(item, ContainerBackgroundColor));
                editor.Initialize(item, item.View);
                LayoutManager?.EditorCreated(item, item.View);
                editor.Wire(item.View);
            }
        }

        string EditorNameOf(PropertyInfo property)
        {
            if (propertyEditors.TryGetValue(property.Name, out var name))
                return name;
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type.IsEnum)
                return "Picker";
            if (type == typeof(DateTime))
                return "Date";
            return "Text";
        }

        /// <summary>
        /// The value of the property behind <paramref name="item"/>.
        /// </summary>
        internal object ValueOf(DataFormItem item)
        {
            return item.PropertyInfo.GetValue(DataObject);
        }
    }

    public class DataFormItem
    {
        public string Name { get; internal set; }
        public PropertyInfo PropertyInfo { get; internal set; }

        internal DataFormEditorBase Editor { get; set; }
        internal View View { get; set; }
    }

    /// <summary>
    /// An item picked from a list. Each entry of ItemsSource shows its DisplayMemberPath property
    /// and gives its SelectedValuePath property as the value (the entry itself when unset).
    /// </summary>
    public class DataFormDropDownItem : DataFormItem
    {
        IEnumerable itemsSource;

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                // A new list is shown straight away by the item's editor.
                if (View != null)
                {
                    Editor.UnWire(View);
                    Editor.Initialize(this, View);
                    Editor.Wire(View);
                }
            }
        }

        public string DisplayMemberPath { get; set; }
        public string SelectedValuePath { get; set; }

        internal object ValueOf(object entry)
        {
            if (entry == null || string.IsNullOrEmpty(SelectedValuePath))
                return entry;
            return entry.GetType().GetProperty(SelectedValuePath)?.GetValue(entry);
        }
    }

    public class DataFormItemCollection : List<DataFormItem>
    {
        public DataFormItem this[string name] => Find(item => item.Name == name);
    }

    public class DataFormItemManager
    {
        readonly SfDataForm dataForm;

        internal DataFormItemManager(SfDataForm dataForm)
        {
            this.dataForm = dataForm;
        }

        public DataFormItemCollection DataFormItems { get; } = new DataFormItemCollection();

        /// <summary>
        /// Sets the item's property of the DataObject, converted to the property's type. A value
        /// that does not convert (such as letters for a number) leaves the property as it is.
        /// </summary>
        public void SetValue(DataFormItem dataFormItem, object value)
        {
            if (TryConvert(value, dataFormItem.PropertyInfo.PropertyType, out var converted))
                dataFormItem.PropertyInfo.SetValue(dataForm.DataObject, converted);
        }

        static bool TryConvert(object value, Type propertyType, out object converted)
        {
            var type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            converted = null;
            if (value == null || (value is string text && string.IsNullOrWhiteSpace(text) && type != typeof(string)))
                return !propertyType.IsValueType || type != propertyType;
            if (type.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }
            try
            {
                converted = type.IsEnum
                    ? (value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, value))
                    : Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The view of one item: its name, its editor and its error line.
    /// </summary>
    public class DataFormItemView : StackLayout
    {
        readonly Label error = new Label { TextColor = Color.Red, IsVisible = false };

        internal DataFormItemView(DataFormItem dataFormItem, Color backgroundColor)
        {
            DataFormItem = dataFormItem;
            BackgroundColor = backgroundColor;
            Children.Add(new Label { Text = dataFormItem.Name });
            Children.Add(dataFormItem.View);
            Children.Add(error);
        }

        public DataFormItem DataFormItem { get; }

        internal void ShowError(string message)
        {
            error.Text = message;
            error.IsVisible = message != null;
        }
    }

    /// <summary>
    /// Hook for adjusting each editor view once it is made.
    /// </summary>
    public class DataFormLayoutManager
    {
        public DataFormLayoutManager(SfDataForm dataForm)
        {
        }

        protected virtual void OnEditorCreated(DataFormItem dataFormItem, View editor)
        {
        }

        internal void EditorCreated(DataFormItem dataFormItem, View editor)
        {
            OnEditorCreated(dataFormItem, editor);
        }
    }

    /// <summary>
    /// Gives the entries of the list a drop-down or picker property is chosen from.
    /// </summary>
    public abstract class SourceProvider
    {
        public abstract IList GetSource(string sourceName);
    }

    public class ValidatingEventArgs : EventArgs
    {
        internal ValidatingEventArgs(string propertyName, object value, bool isValid, string errorMessage)
        {
            PropertyName = propertyName;
            Value = value;
            IsValid = isValid;
            ErrorMessage = errorMessage;
        }

        public string PropertyName { get; }
        public object Value { get; }
        public bool IsValid { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AutoGeneratingDataFormItemEventArgs : EventArgs
    {
        internal AutoGeneratingDataFormItemEventArgs(DataFormItem dataFormItem)
        {
            DataFormItem = dataFormItem;
        }

        public DataFormItem DataFormItem { get; }
    }
}

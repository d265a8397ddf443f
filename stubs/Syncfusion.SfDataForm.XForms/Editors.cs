// Stand-in for Syncfusion.SfDataForm.XForms (namespace Syncfusion.XForms.DataForm.Editors): the
// editors of the data form's items. An editor makes its view, shows the property's value in it,
// and writes what the user enters back into the property (text as it is typed, a choice as it is
// picked). The app's own editors derive from DataFormEditor<T>.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.DataForm
{
    /// <summary>
    /// What the data form asks of any editor.
    /// </summary>
    public abstract class DataFormEditorBase
    {
        internal abstract View CreateView(DataFormItem dataFormItem);
        internal abstract void Initialize(DataFormItem dataFormItem, View view);
        internal abstract void Commit(View view);
        internal abstract void Wire(View view);
        internal abstract void UnWire(View view);
    }

    /// <summary>
    /// The picker view of the picker and drop-down editors.
    /// </summary>
    public class DataFormPicker : Picker
    {
    }
}

namespace Syncfusion.XForms.DataForm.Editors
{
    public abstract class DataFormEditor<T> : DataFormEditorBase where T : View, new()
    {
        protected DataFormEditor(SfDataForm dataForm)
        {
            DataForm = dataForm;
        }

        protected SfDataForm DataForm { get; }

        protected virtual T OnCreateEditorView(DataFormItem dataFormItem)
        {
            return new T();
        }

        protected virtual void OnInitializeView(DataFormItem dataFormItem, T view)
        {
        }

        protected virtual void OnCommitValue(T view)
        {
        }

        protected virtual void OnWireEvents(T view)
        {
        }

        protected virtual void OnUnWireEvents(T view)
        {
        }

        /// <summary>
        /// The item whose editor <paramref name="view"/> is.
        /// </summary>
        internal static DataFormItem ItemOf(View view)
        {
            return ((DataFormItemView)view.Parent).DataFormItem;
        }

        internal override View CreateView(DataFormItem dataFormItem) => OnCreateEditorView(dataFormItem);
        internal override void Initialize(DataFormItem dataFormItem, View view) => OnInitializeView(dataFormItem, (T)view);
        internal override void Commit(View view) => OnCommitValue((T)view);
        internal override void Wire(View view) => OnWireEvents((T)view);
        internal override void UnWire(View view) => OnUnWireEvents((T)view);
    }

    /// <summary>
    /// Text typed into an entry; each change is written to the property.
    /// </summary>
    public class DataFormTextEditor : DataFormEditor<Entry>
    {
        public DataFormTextEditor(SfDataForm dataForm) : base(dataForm)
        {
        }

        protected override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            view.Text = Convert.ToString(DataForm.ValueOf(dataFormItem));
        }

        protected override void OnCommitValue(Entry view)
        {
            DataForm.ItemManager.SetValue(ItemOf(view), view.Text);
        }

        protected override void OnWireEvents(Entry view)
        {
            view.TextChanged += OnTextChanged;
        }

        protected override void OnUnWireEvents(Entry view)
        {
            view.TextChanged -= OnTextChanged;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            OnCommitValue((Entry)sender);
        }
    }

    /// <summary>
    /// A choice among an enum's values (or, for other types, the source provider's list).
    /// </summary>
    public class DataFormPickerEditor : DataFormEditor<DataFormPicker>
    {
        public DataFormPickerEditor(SfDataForm dataForm) : base(dataForm)
        {
        }

        protected override void OnInitializeView(DataFormItem dataFormItem, DataFormPicker view)
        {
            var type = Nullable.GetUnderlyingType(dataFormItem.PropertyInfo.PropertyType) ?? dataFormItem.PropertyInfo.PropertyType;
            view.ItemsSource = type.IsEnum
                ? Enum.GetValues(type).Cast<object>().ToList()
                : DataForm.SourceProvider?.GetSource(dataFormItem.Name);
            view.SelectedItem = DataForm.ValueOf(dataFormItem);
        }

        protected override void OnCommitValue(DataFormPicker view)
        {
            DataForm.ItemManager.SetValue(ItemOf(view), view.SelectedItem);
        }

        protected override void OnWireEvents(DataFormPicker view)
        {
            view.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        protected override void OnUnWireEvents(DataFormPicker view)
        {
            view.SelectedIndexChanged -= OnSelectedIndexChanged;
        }

        void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            OnCommitValue((DataFormPicker)sender);
        }
    }

    /// <summary>
    /// A choice from a drop-down item's list; the chosen entry's value is written.
    /// </summary>
    class DataFormDropDownEditor : DataFormPickerEditor
    {
        public DataFormDropDownEditor(SfDataForm dataForm) : base(dataForm)
        {
        }

        protected override void OnInitializeView(DataFormItem dataFormItem, DataFormPicker view)
        {
            var item = (DataFormDropDownItem)dataFormItem;
            var entries = item.ItemsSource as IList ?? item.ItemsSource?.Cast<object>().ToList();
            view.ItemDisplayBinding = string.IsNullOrEmpty(item.DisplayMemberPath) ? null : new Binding(item.DisplayMemberPath);
            view.ItemsSource = entries;
            var value = DataForm.ValueOf(item);
            view.SelectedIndex = entries?.Cast<object>().ToList().FindIndex(entry => Equals(item.ValueOf(entry), value)) ?? -1;
        }

        protected override void OnCommitValue(DataFormPicker view)
        {
            var item = (DataFormDropDownItem)ItemOf(view);
            DataForm.ItemManager.SetValue(item, item.ValueOf(view.SelectedItem));
        }
    }

    /// <summary>
    /// A date chosen with a date picker.
    /// </summary>
    class DataFormDateEditor : DataFormEditor<DatePicker>
    {
        public DataFormDateEditor(SfDataForm dataForm) : base(dataForm)
        {
        }

        protected override void OnInitializeView(DataFormItem dataFormItem, DatePicker view)
        {
            view.Date = DataForm.ValueOf(dataFormItem) as DateTime? ?? DateTime.Today;
        }

        protected override void OnCommitValue(DatePicker view)
        {
            DataForm.ItemManager.SetValue(ItemOf(view), view.Date);
        }

        protected override void OnWireEvents(DatePicker view)
        {
            view.DateSelected += OnDateSelected;
        }

        protected override void OnUnWireEvents(DatePicker view)
        {
            view.DateSelected -= OnDateSelected;
        }

        void OnDateSelected(object sender, DateChangedEventArgs e)
        {
            OnCommitValue((DatePicker)sender);
        }
    }
}

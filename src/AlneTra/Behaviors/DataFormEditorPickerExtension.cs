/*
 * Edits a property through a text entry whose value is picked from a shared list picker. Its text
 * starts as the picker's first item. Focusing the entry opens the picker. While the picker is
 * open, the entry is red and read-only. On close, the colour saved at wiring is restored. On
 * commit, the picker's selected item becomes the entry text and the form item's value.
 */
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.DataForm;
using Syncfusion.XForms.DataForm.Editors;
using Xamarin.Forms;
using Syncfusion.SfPicker.XForms;

namespace AlneTra.Behaviors
{
    public class DataFormEditorPickerExtension : DataFormEditor<Entry>
    {
        public DataFormEditorPickerExtension(SfDataForm dataForm, SfPicker picker) : base(dataForm)
        {
            Picker = picker;
        }

        public SfPicker Picker { get; set; }

        private Color TextColor { get; set; }

        private Entry View { get; set; }

        private string Name { get; set; }

        protected override Entry OnCreateEditorView(DataFormItem dataFormItem)
        {
            var editor = new Entry();
            Name = dataFormItem.Name;
            return editor;
        }

        protected override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            View = view;
            // ItemsSource must be a non-empty IEnumerable<object>. A list of value types fails the
            // as-cast, and an empty list gives null from FirstOrDefault; either case throws.
            View.Text = (Picker.ItemsSource as IEnumerable<object>).Cast<object>().FirstOrDefault().ToString();
        }

        protected override void OnCommitValue(Entry view)
        {
            // SelectedItem must be set before commit, or ToString throws.
            view.Text = Picker.SelectedItem.ToString();
            // The item is found through the entry's parent view, not the stored name.
            var dataFormItemView = view.Parent as DataFormItemView;
            view.IsReadOnly = false;
            base.DataForm.ItemManager.SetValue(dataFormItemView.DataFormItem, view.Text);
        }

        protected override void OnWireEvents(Entry view)
        {
            base.OnWireEvents(view);
            view.Focused += View_Focused;
            // Saved here so Picker_Closed can undo the red set in Picker_Opened.
            TextColor = view.TextColor;
            Picker.Opened += Picker_Opened;
            Picker.Closed += Picker_Closed;

        }

        private void Picker_Closed(object sender, System.EventArgs e)
        {
            View.TextColor = TextColor;
            View.IsReadOnly = false;
        }

        private void Picker_Opened(object sender, System.EventArgs e)
        {
            View.TextColor = Color.Red;
            View.IsReadOnly = true;

        }

        private void View_Focused(object sender, FocusEventArgs e)
        {

            Picker.IsOpen = true;
        }

        protected override void OnUnWireEvents(Entry view)
        {
            view.Focused -= View_Focused;
            Picker.Opened -= Picker_Opened;
            Picker.Closed -= Picker_Closed;
        }
    }
}

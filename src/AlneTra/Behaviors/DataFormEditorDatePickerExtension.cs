/*
 * Edits a date property through a text entry that opens a shared date picker instead of the
 * keyboard. Focusing the entry opens the picker and drops focus. The picker's OK command commits
 * the field. That commit calls OnCommitValue, which formats the picked date into the entry and
 * writes the text to the form item. The item name and entry are stored when the view is created
 * and initialised, so one instance serves a single field. Cancel changes nothing.
 */
using System;
using Syncfusion.XForms.DataForm;
using Syncfusion.XForms.DataForm.Editors;
using Syncfusion.XForms.Pickers;
using Xamarin.Forms;
using Syncfusion.SfPicker.XForms;
using System.ComponentModel.DataAnnotations;


namespace AlneTra.Behaviors
{
    public class DataFormEditorDatePickerExtension : DataFormEditor<Entry>
    {
        public DataFormEditorDatePickerExtension(SfDataForm dataForm, SfDatePicker picker) : base(dataForm)
        {
            Picker = picker;
        }

        public SfDatePicker Picker { get; set; }

        private Entry View { get; set; }

        private string Name { get; set; }

        /// <summary>
        /// A new Command is built on every read, so each assignment in OnWireEvents gets a fresh
        /// instance.
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                return new Command(OkButton);

            }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return new Command(CancelButton);
            }
        }

        void OkButton(Object parameter)
        {
            // Commit on the stored name makes the form call OnCommitValue for this editor.
            base.DataForm.Commit(Name);
        }

        private void CancelButton(object parameter)
        {

        }

        protected override Entry OnCreateEditorView(DataFormItem dataFormItem)
        {
            var editor = new Entry();

            Name = dataFormItem.Name;

            return editor;
        }

        protected override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            View = view;
            View.Text = "";
        }

        protected override void OnCommitValue(Entry view)
        {
            var datt = Picker.Date;
            // If today's date is picked, the text becomes null and the field stays empty. Any
            // other date, such as a birth date, is formatted with the localized "DateFormatText"
            // pattern.
            View.Text = datt.Date != DateTime.Now.Date ? datt.ToString(NApp.Localization.L("DateFormatText")) : null;
            // The form item is looked up by the name stored in OnCreateEditorView.
            base.DataForm.ItemManager.SetValue(base.DataForm.ItemManager.DataFormItems[Name], View.Text);
        }

        protected override void OnWireEvents(Entry view)
        {
            base.OnWireEvents(view);
            view.Focused += View_Focused;
            Picker.OkCommand = OkCommand;
            Picker.CancelCommand = CancelCommand;
            Picker.CommandParameter = view;

        }

        private void View_Focused(object sender, FocusEventArgs e)
        {
            Picker.IsOpen = true;
            // Dropping focus lets a later tap raise Focused again and reopen the picker.
            View.Unfocus();
        }

        protected override void OnUnWireEvents(Entry view)
        {
            view.Focused -= View_Focused;
        }
    }
}

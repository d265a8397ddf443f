/*
 * Sets up the sign-up page's data form when attached to a page. It finds the form, the general
 * picker, the date picker and the footer button by name, then gives the form a source provider and
 * a fresh data model. It registers two editor instances under the keys "DateEditor" and "Entry"
 * and maps property names to those keys. The date picker must already be found when its editor is
 * built, because that editor keeps the reference. The footer button only closes the general
 * picker.
 */
using AlneTra.ViewModels.Forms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.DataForm;
using Syncfusion.XForms.Pickers;
using System.ComponentModel;
using Xamarin.Forms;
using static AlneTra.Views.Registration.SignupPage;

namespace AlneTra.Behaviors
{
    public class DataFormBehavior : Behavior<ContentPage>
    {
        private SfDataForm dataForm;
        public SfPicker picker;
        public SfDatePicker datePicker;

        protected override void OnAttachedTo(ContentPage bindable)
        {
            base.OnAttachedTo(bindable);

            dataForm = bindable.FindByName<SfDataForm>("dataForm");
            picker = bindable.FindByName<SfPicker>("picker");
            datePicker = bindable.FindByName<SfDatePicker>("datePicker");
            
            dataForm.SourceProvider = new SourceProviderExt();
            var signUpPage = new SignUpPageViewModel();

            dataForm.DataObject = new AlneTra.ViewModels.Login.DataFormModel();

            //footer close button
            var OkBtn = bindable.FindByName<Button>("footerView");
            OkBtn.Clicked += OnPickerClosed;

            //dataForm editor
            dataForm.RegisterEditor("DateEditor", new DataFormEditorDatePickerExtension(dataForm, datePicker));
            // Mapping a property to a key routes it to the editor registered under that key, so
            // the key must be registered first.
            dataForm.RegisterEditor("BirthDate", "DateEditor");
            // Gender uses the form's built-in "Picker" editor rather than one of the extensions in
            // this folder.
            dataForm.RegisterEditor("Gender", "Picker");
            dataForm.RegisterEditor("Entry", new CustomEntryEditor(dataForm));
            dataForm.RegisterEditor("Name", "Entry");
            dataForm.RegisterEditor("Surname", "Entry");
            dataForm.RegisterEditor("Password", "Entry");
            dataForm.RegisterEditor("ConfirmPassword", "Entry");
            dataForm.RegisterEditor("MobileNumber", "Entry");
        }

        /// <summary>
        /// Drops the control references so the detached page's form and pickers are not held by
        /// this behaviour.
        /// </summary>
        protected override void OnDetachingFrom(BindableObject bindable)
        {
            base.OnDetachingFrom(bindable);
            dataForm = null;
            picker = null;
            datePicker = null;
        }

        private void ContactInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        void OnPickerClosed(object sender, System.EventArgs e)
        {
            picker.IsOpen = false;
        }

        private void Picker_SelectionChanged(object sender, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e)
        {
            dataForm.Commit("Name");
        }
    }
}

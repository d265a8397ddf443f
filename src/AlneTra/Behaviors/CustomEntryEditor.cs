using System.ComponentModel.DataAnnotations;
using AlneTra.Resources;
using Syncfusion.XForms.DataForm;
using Syncfusion.XForms.DataForm.Editors;
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    /// <summary>
    /// Shared text editor for the name, password and mobile fields. It sets length, keyboard and
    /// mask from the property's attribute and name.
    /// </summary>
    public class CustomEntryEditor : DataFormTextEditor
    {

        public CustomEntryEditor(SfDataForm dataForm)
: base(dataForm)
        {

        }

        /// <summary>
        /// Create an entry view for this editor to display and edit data.
        /// </summary>
        /// <param name="dataFormItem"></param>
        /// <returns>The Entry view which provides ways to edit this editor's value.</returns>
        protected override Entry OnCreateEditorView(DataFormItem dataFormItem)
        {
            return new Entry(); ;
        }

        /// <summary>
        /// Initializes the DataForm item .
        /// </summary>
        /// <param name="dataFormItem">The data form item.</param>
        /// <param name="view">This os Entry view.</param>
        protected override void OnInitializeView(DataFormItem dataFormItem, Entry view)
        {
            base.OnInitializeView(dataFormItem, view);

            //Getting maximum length
            object[] attributes = dataFormItem.PropertyInfo.GetCustomAttributes(typeof(StringLengthAttribute), false);
            // Only the first StringLength attribute's MaximumLength is applied. Without one, the
            // entry keeps its default length.
            if (attributes != null && attributes.Length > 0)
                view.MaxLength = (attributes[0] as StringLengthAttribute).MaximumLength;

            // Matching is by substring, so "ConfirmPassword" also gets the hidden, numeric setup.
            if (dataFormItem.Name.Contains("Password"))
            {
                view.IsPassword = true;
                view.Keyboard = Keyboard.Numeric;
            }

            if (dataFormItem.Name.Contains("MobileNumber"))
            {
                view.Keyboard = Keyboard.Numeric;
                // A new mask behavior is added each time this view is initialized.
                view.Behaviors.Add(new MaskedBehavior() { Mask = AppResources.MobileMask });
            }
        }

    }


}

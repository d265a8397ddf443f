/*
 * Picker editor whose list and title are bound to a model instance it creates itself. Items come
 * from that model's Location property and the title from its SaveTo property. Each item's label is
 * bound to "SaveTo" through EnumToLocalizeConverted.
 */
using AlneTra.ViewModels.Login;
using Syncfusion.XForms.DataForm;
using Syncfusion.XForms.DataForm.Editors;
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    public class EnumPickerEditor : DataFormPickerEditor
    {
        public EnumPickerEditor(SfDataForm dataForm) : base(dataForm)
        {

        }

        /// <summary>
        /// This instance is separate from the data form's DataObject.
        /// </summary>
        readonly AlneTra.ViewModels.Login.DataFormModel dataFormViewModel = new DataFormModel();

        protected override void OnInitializeView(DataFormItem dataFormItem, DataFormPicker view)
        {
            base.OnInitializeView(dataFormItem, view);
            var helper = new EnumToLocalizeConverted();
            var toEnum = new Binding("SaveTo", BindingMode.Default, null, null, null, null);
            toEnum.Converter = helper;
            view.BindingContext = dataFormViewModel;

            view.SetBinding(Picker.ItemsSourceProperty, "Location");
            view.SetBinding(Picker.TitleProperty, "SaveTo");

            view.ItemDisplayBinding = toEnum;


        }
    }
}

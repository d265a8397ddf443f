/*
 * Supplies the signup data form's picker lists and tints its text entry editors. The source
 * provider picks a list by the source name it is given. The layout manager sets the text color of
 * Entry editors, then hands each created editor to the base class.
 */
using System.Collections.Generic;
using System.Collections;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Pickers;
using Syncfusion.XForms.DataForm;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;

namespace AlneTra.Views.Registration
{
    public partial class SignupPage : ContentPage
    {
        public partial class SourceProviderExt : SourceProvider
        {
            public override IList GetSource(string sourceName)
            {
                if (sourceName == "City")
                {
                    return Cities;
                }
                else if (sourceName == "County")
                {
                    // "County" gets a new, empty list on each call, so it offers no choices.
                    return new List<AddressCounty>();
                }
                else
                {
                    // Unknown source names get an empty list, not null.
                    return new List<string>();
                }
            }
        }

        public class DataFormLayoutManagerExt : DataFormLayoutManager
        {
            public DataFormLayoutManagerExt(SfDataForm dataForm) : base(dataForm)
            {

            }
            protected override void OnEditorCreated(DataFormItem dataFormItem, View editor)
            {
                // Other editor types keep their default colors, and base handling still runs for
                // them.
                if (editor is Entry)
                {
                    (editor as Entry).TextColor = Color.FromHex("#606a7b");
                }
                base.OnEditorCreated(dataFormItem, editor);
            }
        }
    }
}

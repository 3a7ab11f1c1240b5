using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    //The members of AddSpecializationDetails that its parts use and no part declares
    public partial class AddSpecializationDetails : ContentPage
    {
        private sealed partial class SpecializationItemTemplate
        {
            internal object[] parentValues;
            internal AddSpecializationDetails root;
        }
    }
}

using System;
using Xamarin.Forms;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    public partial class AddNewSchedulePage : ContentPage
    {
        public int UserID = 0;

        public AddNewSchedulePage(int userid)
        {
            InitializeComponent();
            UserID = userid;
            Title = AppResources.addmedicine;
        }

        void OnAddMedicineClicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new NavigationPage(new PatientMedicineDetails(0, 0, 0, 0, 0, "AddMedicine") { UserId = UserID }), false);
        }

        void OnCloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}

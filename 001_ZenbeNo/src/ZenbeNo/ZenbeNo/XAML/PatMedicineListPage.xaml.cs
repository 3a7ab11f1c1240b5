using System;
using Xamarin.Forms;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;

namespace ZenbeNo.XAML
{
    public partial class PatMedicineListPage : ContentPage
    {
        public int ScheduleID = 0, PrescID = 0, UserID = 0;

        public PatMedicineListPage(int scheduleid, int prescid, int userid)
        {
            InitializeComponent();
            ScheduleID = scheduleid;
            PrescID = prescid;
            UserID = userid;
            Title = AppResources.medicines;
            GetMedicineList();
        }

        public async void GetMedicineList()
        {
            lv_medicinelist.ItemsSource = await PatientsinfoDBServices.GetPatientLatesMedicines(UserID);
        }

        void OnCloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}

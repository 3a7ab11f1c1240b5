using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    //Members that the MasterPageDetail parts use and no part holds
    public partial class MasterPageDetail : ContentPage
    {
        public static List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        public static DoctorDetailsModel ObjDoctorDetails = new DoctorDetailsModel();
        public static string Count = "";                //Notifications count on the bell

        public Task<bool> GetPatientList()
        {
            return GetPatientListAPI();
        }

        public void InitializeLabels()
        {
            var tapsearch = new TapGestureRecognizer();
            tapsearch.Tapped += async (s, e) =>
            {
                //as DashboardPage.SearchPatientsMethod: 10 digits, then one's own patients with that number, else the server
                if (ent_search.Text == null || ent_search.Text.Length != 10)
                {
                    await DisplayAlert(AppResources.alert, AppResources.plstendignumalert, AppResources.ok);
                    return;
                }
                imv_search.IsVisible = false;
                imv_clear.IsVisible = true;
                PatientsListDB = (await PatientsinfoDBServices.GetPatientDetails(ApiConstants.LoginDoctorID)).Where(x => x.ContactNumber == ent_search.Text).ToList();
                if (PatientsListDB.Count > 0)
                    CheckPatientsfromDB(PatientsListDB);
                else
                    await GetSearchPatientByPhNo();
            };
            imv_search.GestureRecognizers.Add(tapsearch);

            var tapclear = new TapGestureRecognizer();
            tapclear.Tapped += (s, e) =>
            {
                ent_search.Text = "";
                imv_clear.IsVisible = false;
                imv_search.IsVisible = true;
                lv_searchpatiList.IsVisible = false;
                GetPatientListfromDB();
            };
            imv_clear.GestureRecognizers.Add(tapclear);

            var tappatients = new TapGestureRecognizer();
            tappatients.Tapped += async (s, e) =>
            {
                await GetPatientList();
            };
            imv_patientsrefresh.GestureRecognizers.Add(tappatients);

            var tapthreads = new TapGestureRecognizer();
            tapthreads.Tapped += (s, e) =>
            {
                RefreshThreadList();
            };
            imv_refresh.GestureRecognizers.Add(tapthreads);
        }

        //The toolbar's logout and home icons do what the side menu (MasterPageMaster) does
        public void OnLogout()
        {
            ((MasterPageMaster)((MasterDetailPage)Parent.Parent).Master).OnLogout();
        }

        public void GotoPatientDashboard()
        {
            ((MasterPageMaster)((MasterDetailPage)Parent.Parent).Master).GoToDashboard();
        }

        private sealed partial class SearchPatientItemTemplate
        {
            internal MasterPageDetail root;
        }

        private sealed partial class PatientItemTemplate
        {
            internal MasterPageDetail root;
        }
    }
}

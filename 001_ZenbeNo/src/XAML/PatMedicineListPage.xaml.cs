using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;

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

        //Doctors/GetPatientMedicines: the patient's medicines into the local table, as the dashboard loads them, then the list
        public async void GetMedicineList()
        {
            JObject jObject = new JObject();
            jObject.Add("UserId", UserID);
            jObject.Add("LanguageType", "English");
            jObject.Add("ActiveStatus", 1);
            jObject.Add("RefreshDateTime", "");
            var medicines = await PatientsinfoApiServices.GetUserMedicinesListAPI(jObject, ApiConstants.GetPatientMedicinesList);
            if (medicines?.ObjPatientsRxRegularRxSosList != null && medicines.ObjPatientsRxRegularRxSosList.Count > 0)
                await PatientsinfoDBServices.InsertPatientMedicines(medicines.ObjPatientsRxRegularRxSosList, await PCLImageFilePath.CreateThumbnailBytesImagesFolder("MedicinePhotos"));
            lv_medicinelist.ItemsSource = await PatientsinfoDBServices.GetPatientLatesMedicines(UserID);
        }

        void OnCloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    //The helpers and the save of AddFinanInvePage that no other part holds.
    public partial class AddFinanInvePage : ContentPage
    {
        public static List<patientmedicineslist> ActiveMedicines = new List<patientmedicineslist>();

        private sealed partial class MedicineItemTemplate
        {
            internal AddFinanInvePage root;
        }

        public void GetReportCheckedList()
        {
            lv_reporList.IsVisible = true;
            lv_reporList.ItemsSource = ApiConstants.FAIRepCheckList.ToList();
        }

        public void GetPrescCheckedList()
        {
            lv_prescrList.IsVisible = true;
            lv_prescrList.ItemsSource = ApiConstants.FAIPreCheckList.ToList();
        }

        public void GetMedChekedList()
        {
            ActiveMedicines = ApiConstants.FAIMedCheckList;
            lv_medicineList.IsVisible = true;
            lv_medicineList.ItemsSource = ApiConstants.FAIMedCheckList.ToList();
        }

        public async Task<bool> GetScheduleMedicineListAsync(int id)
        {
            MedicineDetails = await PatientsinfoDBServices.GetPatientMedicines(UserID);
            foreach (var item in MedicineDetails.Where(x => x.MyMedicineId == id))
            {
                if (!ApiConstants.FAIMedCheckList.Any(x => x.MyRxRegularId == item.MyRxRegularId && x.MyRxSosId == item.MyRxSosId))
                {
                    ApiConstants.FAIMedCheckList.Add(item);
                }
            }
            GetMedChekedList();
            return true;
        }

        void OnRepDelClicked(object sender, EventArgs e)
        {
            var cat = ((Image)sender).BindingContext as patientreportslist;
            if (cat != null)
            {
                ApiConstants.FAIRepCheckList.Remove(cat);
                GetReportCheckedList();
            }
        }

        void OnAddClicked(object sender, EventArgs e)
        {
            SaveFAIValidations();
        }

        public void SaveFAIValidations()
        {
            if (cent_addproname.Text != null && cent_addproname.Text != "")
            {
                if (CheckInternet.IsConnecttoNET())
                {
                    SaveFAIDetails();
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsgvprblmdetalert, AppResources.ok);
            }
        }

        public async void SaveFAIDetails()
        {
            JArrReports = new JArray();
            foreach (var item in ApiConstants.FAIRepCheckList)
            {
                JArrReports.Add(new JObject { { "ReportId", item.ReportId } });
            }
            JArrPrescription = new JArray();
            foreach (var item in ApiConstants.FAIPreCheckList)
            {
                JArrPrescription.Add(new JObject { { "MyMedicineId", item.MyMedicineId } });
            }
            JArrMedicines = new JArray();
            foreach (var item in ApiConstants.FAIMedCheckList)
            {
                JArrMedicines.Add(new JObject { { "MyMedicineId", item.MyMedicineId }, { "MyRxRegularId", item.MyRxRegularId }, { "MyRxSosId", item.MyRxSosId } });
            }
            JObject jObject = new JObject();
            jObject.Add("FAIID", ApiConstants.FIANINID);
            jObject.Add("UserId", UserID);
            jObject.Add("DoctorId", ApiConstants.LoginDoctorID);
            jObject.Add("ProblemDetails", cent_addproname.Text.TrimEnd(' '));
            jObject.Add("FAIDescription", cent_addfaidesc.Text ?? "");
            jObject.Add("DiagnosisDescription", cent_adddiadesc.Text ?? "");
            jObject.Add("FAIDate", dp_adddate.Date.ToString("yyyy-MM-dd"));
            jObject.Add("FAIStatusID", 1);
            jObject.Add("CreatedBy", ApiConstants.LoginDoctorID);
            jObject.Add("UpdatedBy", ApiConstants.LoginDoctorID);
            jObject.Add("ObjFaIReportList", JArrReports);
            jObject.Add("ObjFaIPrescriptionList", JArrPrescription);
            jObject.Add("ObjFaIMedicineList", JArrMedicines);
            try
            {
                cnt_actBackgd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_loader.IsRunning = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                lbl_loatext.Text = AppResources.savedatamsg;
                btn_add.IsEnabled = false;
                var Response = await DoctorinfoApiServices.SaveFAIDetails(jObject, ApiConstants.SaveFindingandInvestigation);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
                btn_add.IsEnabled = true;
                if (Response.IsSuccessful)
                {
                    GotoDashboardPage();
                }
                else
                {
                    await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
                btn_add.IsEnabled = true;
                await DisplayAlert(AppResources.error, AppResources.faiaddfailagnalert, AppResources.ok);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PCLStorage;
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
    //Members of the dashboard that its parts use and no part holds, written from their callers
    public partial class DashboardPage
    {
        bool isBusy;
        bool isBusy_d;
        public int ReportID = 0;
        public int PrescriptionID = 0;
        public int MedicineRxID = 0;
        public int MedicineSosID = 0;
        public int OldMedicineRxID = 0;
        public int OldMedicineSosID = 0;
        int Tthreadid = 0;
        int Tuserid = 0;
        Command loadTweetsCommand;
        Command loadTweetsCommand_v;

        #region ..Medicines..
        //Overview: the patient's current medicines, three at most
        public async void GetUserMedicinesFromDb(int id)
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");
                UserMedicineDetails = await PatientsinfoDBServices.GetPatientMedicines(id);
                List<patientmedicineslist> ObjLatest = UserMedicineDetails.OrderByDescending(x => x.Id).ToList();
                btn_medimore.IsVisible = ObjLatest.Count > 3;
                ObjLatest = ObjLatest.Take(3).ToList();
                lv_medicineList.IsVisible = true;
                lv_medicineList.HeightRequest = (ObjLatest.Count * 90) + (ObjLatest.Count * 10);
                lv_medicineList.ItemsSource = ObjLatest;
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }

        //Doctors/GetPatientMedicines: the medicines (ActiveStatus 1) or the old medicines (ActiveStatus 0) of the patient into the local tables
        public async Task<bool> GetUserLatestMedicinesAsync(int id, string RefreshDate, lastrefreshapi ObjLastRefresh, int ActiveStatus = 1)
        {
            bool insertresult = false;
            try
            {
                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("LanguageType", "English");
                jObject.Add("ActiveStatus", ActiveStatus);
                jObject.Add("RefreshDateTime", RefreshDate);
                string url = ActiveStatus == 1 ? ApiConstants.GetPatientMedicinesList : ApiConstants.GetPatientMedInActList;
                if (CheckInternet.IsConnecttoNET())
                {
                    MedicinesApi = await PatientsinfoApiServices.GetUserMedicinesListAPI(jObject, url);
                    if (MedicinesApi.ObjPatientsRxRegularRxSosList != null && MedicinesApi.ObjPatientsRxRegularRxSosList.Count > 0)
                    {
                        IFolder Folder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("MedicinePhotos");
                        if (ActiveStatus == 1)
                        {
                            patientlastrefreshapi objpatume = new patientlastrefreshapi();
                            objpatume.ID = ObjLastRefresh.ID;
                            objpatume.ApiName = ObjLastRefresh.ApiName;
                            objpatume.UserID = id;
                            objpatume.RefreshDateTime = MedicinesApi.ObjPatientsRxRegularRxSosList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatume);
                            insertresult = await PatientsinfoDBServices.InsertPatientMedicines(MedicinesApi.ObjPatientsRxRegularRxSosList, Folder);
                        }
                        else
                        {
                            insertresult = await PatientsinfoDBServices.InsertOldMedicine(MedicinesApi.ObjPatientsRxRegularRxSosList, Folder);
                        }
                        if (MedicinesApi.objPatientsRxTimingsList != null && MedicinesApi.objPatientsRxTimingsList.Count > 0)
                        {
                            await PatientsinfoDBServices.InsertPatientMedTimings(MedicinesApi.objPatientsRxTimingsList);
                        }
                        GetUserMedicinesFromDb(id);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                insertresult = false;
            }
            return insertresult;
        }

        public async Task<bool> GetUserMedicinesAsync(int id)
        {
            GetUserMedicinesFromDb(id);
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi);
            List<patientlastrefreshapi> PatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi, id);
            string RefreshDateTime = PatientLastRefresh.Count > 0 ? PatientLastRefresh[0].RefreshDateTime : ObjLastRefresh[0].RefreshDateTime;
            return await GetUserLatestMedicinesAsync(id, RefreshDateTime, ObjLastRefresh[0]);
        }

        public async Task<bool> GetUserMedicinesRefAsync(int id)
        {
            return await GetUserMedicinesAsync(id);
        }

        //Medicines tab: active medicines, first page
        public async Task<bool> GetMedicinesAsync(int id)
        {
            bool result = await GetUserMedicinesAsync(id);
            ApiConstants.AcInMedCount = 0;
            GotoActMedRight();
            return result;
        }

        public async Task<bool> GetMedicRefAsync(int id)
        {
            return await GetMedicinesAsync(id);
        }

        //Medicines tab: old medicines, first page
        public async Task<bool> GetInActMedicinesAsync(int id)
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi);
            bool result = await GetUserLatestMedicinesAsync(id, LastRefreshDBServices.DefaultRefreshDateTime, ObjLastRefresh[0], 0);
            ApiConstants.AcInMedCount = 0;
            GotoInActMedRight();
            return result;
        }

        public async Task<bool> GetInActMedRefAsync(int id)
        {
            return await GetInActMedicinesAsync(id);
        }

        void Medicine_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as patientmedicineslist;
            if (item != null)
            {
                MedicineRxID = item.MyRxRegularId;
                MedicineSosID = item.MyRxSosId;
                OldMedicineRxID = 0;
                OldMedicineSosID = 0;
                if (item.MyRxRegularId > 0)
                {
                    MedicineSosID = 0;
                    BindMedicineRegDetails(item.MyRxRegularId);
                }
                else
                {
                    BindMedicineSosDetails(item.MyRxSosId);
                }
            }
        }

        void InActMedicine_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as patientoldmedicineslist;
            if (item != null)
            {
                MedicineRxID = 0;
                MedicineSosID = 0;
                OldMedicineRxID = item.MyRxRegularId;
                OldMedicineSosID = item.MyRxSosId;
                if (item.MyRxRegularId > 0)
                {
                    OldMedicineSosID = 0;
                    BindOldMedicineRegDetails(item.MyRxRegularId);
                }
                else
                {
                    BindOldMedicineSosDetails(item.MyRxSosId);
                }
            }
        }
        #endregion

        #region ..Prescriptions..
        public async void BindPrescriptionDetails(int id)
        {
            ai_presviewloader.IsVisible = true;
            ai_presviewloader.IsEnabled = true;
            ai_presviewloader.IsRunning = true;
            PrescriptionsListByID = await PatientsinfoDBServices.GetPrescriptionById(id);
            if (PrescriptionsListByID.Count > 0)
            {
                PrescriptionID = PrescriptionsListByID[0].MyMedicineId;
                ApiConstants.PrescriptionID = PrescriptionsListByID[0].MyMedicineId;
                lbl_presctitle.Text = PrescriptionsListByID[0].ProblemDetails;
                lbl_presdocname.Text = PrescriptionsListByID[0].DoctorFullName;
                lbl_prescdate.Text = PrescriptionsListByID[0].DateOfPrescription;
                lbl_preschosName.Text = PrescriptionsListByID[0].HospitalName;
                lbl_presproblem.Text = PrescriptionsListByID[0].ProblemDetails;
                lbl_presstatus.Text = PrescriptionsListByID[0].PrescriptionStatusName;
                await GetPrescriptionPhotos(id);
            }
            ai_presviewloader.IsEnabled = false;
            ai_presviewloader.IsVisible = false;
            ai_presviewloader.IsRunning = false;
        }

        //Edit the shown prescription: opens PatientPrescriptionDetails in its "EditPrescription" mode, which no part opens
        private void OnpresEditClicked(object sender, EventArgs e)
        {
            ApiConstants.DateofPrescription = string.Empty;
            ApiConstants.HospitalNameID = 0;
            ApiConstants.HospitalName = string.Empty;
            ApiConstants.ProblemDetails = string.Empty;
            ApiConstants.AddPrescrptPhotos.Clear();
            ApiConstants.PatiDBRefName = string.Empty;
            ApiConstants.PatientDBRefresh = 4;
            Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(PrescriptionID, UserID, "EditPrescription")), false);
        }

        //Pharmacy/GetPrescriptionAttachments → patientprescriptionimages
        public async Task<bool> GetPrescriptionPhotos(int id)
        {
            bool insertresult = false;
            try
            {
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(139);
                List<prescriptionrefreshapi> ObjPrescRefesh = await LastRefreshDBServices.SelectPresPhotoWithApiID(139, id);
                string RefreshDateTime = ObjPrescRefesh.Count > 0 ? ObjPrescRefesh[0].RefreshDateTime : ObjLastRefresh[0].RefreshDateTime;
                JObject prescphotojsonobj = new JObject();
                prescphotojsonobj.Add("PrescriptionID", id);
                prescphotojsonobj.Add("RefreshDateTime", RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    PrescriptionPhotosApi = await PatientsinfoApiServices.GetPrescriptionsPhotosListAPI(prescphotojsonobj, ApiConstants.GetPrescriptionAttachments);
                    if (PrescriptionPhotosApi?.ObjMyPrescAttachmentsList != null && PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0)
                    {
                        prescriptionrefreshapi objupdateref = new prescriptionrefreshapi();
                        objupdateref.ID = ObjLastRefresh[0].ID;
                        objupdateref.ApiName = ObjLastRefresh[0].ApiName;
                        objupdateref.PrescID = id;
                        objupdateref.RefreshDateTime = PrescriptionPhotosApi.ObjMyPrescAttachmentsList[0].RefreshDateTime;
                        await LastRefreshDBServices.UpdatePresPhotoLastRefreshapi(objupdateref);
                        IFolder ObjFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PrescEWCPhoto");
                        insertresult = await PatientsinfoDBServices.InsertPrescriptionPhotos(PrescriptionPhotosApi.ObjMyPrescAttachmentsList, ObjFolder);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
                PrescriptionsPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(id);
                st_prescimages.IsVisible = PrescriptionsPhotos.Count > 0;
                lv_prescrimages.ItemsSource = PrescriptionsPhotos;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }

        public async void GotoArchPreleft()
        {
            InActivePrescriptions = await PatientsinfoDBServices.GetInActivePrescriptions(UserID);
            ApiConstants.PreCount = Math.Max(ApiConstants.PreCount - 5, 0);
            ShowInActivePrescPage();
        }

        public async void GotoArchPreRight()
        {
            InActivePrescriptions = await PatientsinfoDBServices.GetInActivePrescriptions(UserID);
            ApiConstants.PreCount = ApiConstants.AcInPreCount;
            ShowInActivePrescPage();
        }

        void ShowInActivePrescPage()
        {
            List<patientprescriptionlist> page = InActivePrescriptions.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null)).ThenByDescending(x => x.MyMedicineId).Skip(ApiConstants.PreCount).Take(5).ToList();
            ApiConstants.AcInPreCount = ApiConstants.PreCount + page.Count;
            lbl_arcprenumber.Text = (ApiConstants.PreCount + 1) + "-" + ApiConstants.AcInPreCount;
            imv_preachleft.IsVisible = ApiConstants.PreCount > 0;
            imv_prearcright.IsVisible = ApiConstants.AcInPreCount < InActivePrescriptions.Count;
            lv_inactivepres.ItemsSource = page;
            if (page.Count > 0)
            {
                lv_inactivepres.ItemSelected -= InActivePres_Selected;
                lv_inactivepres.SelectedItem = page[0];
                lv_inactivepres.ItemSelected += InActivePres_Selected;
                BindPrescriptionDetails(page[0].MyMedicineId);
            }
        }
        #endregion

        #region ..FAI..
        public async Task<bool> UpdateFAIList(IList<ObjFaIUpdateList> failist)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < failist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("update patientfinindetails set FAIStatusID = ?, FAIStatusName = ? where FAIID = ?", failist[i].FAIStatusID, failist[i].FAIStatusName, failist[i].FAIID);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;
            }
            return result;
        }

        public async Task<bool> DeleteFAIList(IList<ObjFaIDeleteList> failist)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < failist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("Delete from patientfinindetails where FAIID = ?", failist[i].FAIID);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;
            }
            return result;
        }

        //Archived FAI: status 4 (InActive), as the server keeps it
        public async void UpdateFAIActivetoInActive(int faiid)
        {
            await App.Database.DBConnection().ExecuteAsync("update patientfinindetails set FAIStatusID = ?, FAIStatusName = ? where FAIID = ?", 4, "InActive", faiid);
        }

        //Overview FAI list: open the FAI tab
        private void FAIList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                FindingInvestTabClick();
                ((ListView)sender).SelectedItem = null;
            }
        }
        #endregion

        #region ..Discussions..
        public async Task<bool> UpdateDiscList(IList<ObjThreadUpdateList> disculist)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < disculist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("update patientthreadslist set ActiveStatus = ?, ActiveStatusName = ?, Title = ? where ThreadID = ?", disculist[i].ActiveStatus, disculist[i].StatusName, disculist[i].Title, disculist[i].ThreadID);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;
            }
            return result;
        }

        //Overview: the top discussions (Doctors/GetPatientTopDiscussionList) since the patient's watermark
        public async Task<bool> GetUserDiscussionAsync(int id)
        {
            GetUserDiscussionfromDb(id);
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi);
            List<patientlastrefreshapi> PatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi, id);
            string RefreshDateTime = PatientLastRefresh.Count > 0 ? PatientLastRefresh[0].RefreshDateTime : ObjLastRefresh[0].RefreshDateTime;
            return await GetUserLatestDiscussionAsync(id, RefreshDateTime, ObjLastRefresh[0]);
        }

        public async Task<bool> GetUserDiscussionRefAsync(int id)
        {
            return await GetUserDiscussionAsync(id);
        }

        public async void GotoActDisLeft()
        {
            ActiveThreadList = await PatientsinfoDBServices.GetPatientThreadActiveDetails(UserID);
            ApiConstants.DisCount = Math.Max(ApiConstants.DisCount - 5, 0);
            ShowDiscussionPage(ActiveThreadList, lv_actdiscussionList, lbl_disnumber, imv_disleft, imv_disright);
        }

        public async void GotoActDisRight()
        {
            ActiveThreadList = await PatientsinfoDBServices.GetPatientThreadActiveDetails(UserID);
            ApiConstants.DisCount = ApiConstants.AcInDisCount;
            ShowDiscussionPage(ActiveThreadList, lv_actdiscussionList, lbl_disnumber, imv_disleft, imv_disright);
        }

        public async void GotoInActDisLeft()
        {
            InActiveThreadList = await PatientsinfoDBServices.GetPatientThreadInActiveDetails(UserID);
            ApiConstants.DisCount = Math.Max(ApiConstants.DisCount - 5, 0);
            ShowDiscussionPage(InActiveThreadList, lv_inactdiscussionList, lbl_disinacnumber, imv_disinacleft, imv_disinacright);
        }

        void ShowDiscussionPage(List<patientthreadslist> threads, ListView list, Label number, Image left, Image right)
        {
            List<patientthreadslist> page = threads.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None)).ThenByDescending(x => x.ThreadID).Skip(ApiConstants.DisCount).Take(5).ToList();
            foreach (var obj in page)
            {
                DateTime lastupdate = DateTime.ParseExact(obj.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                obj.LastUpdateDateTime = lastupdate.Date == DateTime.Today ? lastupdate.ToString("hh:mm tt", CultureInfo.InvariantCulture) : lastupdate.ToString("dd/MM/yyyy");
                if (obj.Title != "" && obj.Title != null)
                {
                    obj.TitleName = obj.Title;
                }
            }
            ApiConstants.AcInDisCount = ApiConstants.DisCount + page.Count;
            number.Text = (ApiConstants.DisCount + 1) + "-" + ApiConstants.AcInDisCount;
            left.IsVisible = ApiConstants.DisCount > 0;
            right.IsVisible = ApiConstants.AcInDisCount < threads.Count;
            list.ItemsSource = page;
        }
        #endregion

        //Pull to refresh: the patient's dashboard again
        public void RefreshView()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GetPatientLDB();
                IsRefreshing = false;
            });
        }

        private sealed partial class ReportItemTemplate
        {
            internal object[] parentValues;
            internal DashboardPage root;
        }

        private sealed partial class ActiveDiscussionItemTemplate
        {
            internal object[] parentValues;
            internal DashboardPage root;
        }

        private sealed partial class TestReportItemTemplate
        {
            internal object[] parentValues;
            internal DashboardPage root;
        }

        private sealed partial class AllergyItemTemplate
        {
            internal object[] parentValues;
            internal DashboardPage root;
        }

        private sealed partial class DiscussionItemTemplate
        {
            internal object[] parentValues;
            internal DashboardPage root;
        }
    }
}

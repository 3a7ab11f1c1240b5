using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZenbeNo.CustomRenders;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using PCLStorage; 

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MedicineScheduleList : ContentPage
    {
        public int UserID;
        public int MyRxRegularID;
        public MedicineScheduleList(int userid,string name)
        {
            InitializeComponent();
            BindingContext = this;
            string pagetitle = Resx.AppResources.medicines;
            try
            {
                this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pagetitle);
            }
            catch(Exception ex)
            {
                string message = ex.Message.ToString();
                this.Title = pagetitle;
            }
            UserID = userid;
            ViewName = name;
            Datetime = DateTime.Now.ToString("dd/MM/yyyy");
            Date.Text = Datetime;
            MedSchDateFormat = DateTime.Now.ToString("yyyy-MM-dd");
            ApiConstants.MedSchDateTime = Datetime;
            imv_back.Clicked += (s, e) => GoToPage();
            var LeftarrowClick = new TapGestureRecognizer();
            LeftarrowClick.Tapped +=(s,e)=>  RightarrowClick();
            imv_right.GestureRecognizers.Add(LeftarrowClick);
            GetSchedules();
		   imv_refresh.Clicked += (s, e) => GotoRefreshPage();   
            btn_close.Clicked += (sender, e) => GoToPage();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            btn_close.IsEnabled = true;
        }
        public async void GotoRefreshPage()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            Datetime = ApiConstants.MedSchDateTime;
            DateTime dt2 = DateTime.ParseExact(ApiConstants.MedSchDateTime, "dd/MM/yyyy", null);
            MedSchDateFormat = dt2.ToString("yyyy-MM-dd");
            var status = await GetScheduleMedicineList(UserID);
            if (!status)
            {
                GetScheduleMedicineDB();
            }
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
        public string ViewName = "";
        private void GoToPage()
        {
            ToolbarItems.Clear();
            btn_close.IsEnabled = false;
            ApiConstants.MedSchDateTime = "";
            Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                btn_close.IsEnabled = false;

                GoToPage();
            });
            return true;
        }

        public string Datetime = "";
        public string MedSchDateFormat = "";
        public async void GetSchedules()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            var status = await GetScheduleMedicineList(UserID);
            if (!status)
            {
                GetScheduleMedicineDB();
            }
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
        AllMasterDataModel MasterApi = new AllMasterDataModel();
        MedScheduleListModel ObjScheduleDetails = new MedScheduleListModel();
        MedScheduleListModel ObjScheduleDetails_Med = new MedScheduleListModel();
        MedScheduleListModel MyMedicinePrescriptionfromapi = new MedScheduleListModel();
        WebAPICommonResponse Response = new WebAPICommonResponse();
        WebAPICommonResponse SkipResponse = new WebAPICommonResponse();
        WebAPICommonResponse TakeResponse = new WebAPICommonResponse();
        public async Task<bool> GetScheduleMedicineList(int id)
        {
            bool resultone = false;
            string RefreshDateTime = "";
            try
            {
                GetSchMedicineDB();
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(177);
                var ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(177, id);


                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    var Objschelastrefreshapi = await LastRefreshDBServices.SelectMedScheWApiID(Datetime, id);
                    if (Objschelastrefreshapi.Count > 0 && Objschelastrefreshapi != null)
                    {
                        if (Objschelastrefreshapi[0].RefreshDateTime != ObjPatientLastRefresh[0].RefreshDateTime)
                        {
                            RefreshDateTime = Objschelastrefreshapi[0].RefreshDateTime;
                        }
                        else
                        {
                            RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                        }
                    }
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }


                string url = ApiConstants.GetMedicineSchedule;
                JObject json = new JObject();
                json.Add("UserId", id);
                json.Add("LanguageType", "English");
                json.Add("MedicineScheduleDate", MedSchDateFormat);
                json.Add("RefreshDateTime", RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        ObjScheduleDetails = await PatientsinfoApiServices.GetMedScheduleListAPI(json, url);
                    }
                    catch(Exception ex)
                    {
                        string message = ex.Message.ToString();
                    }
                    try
                    {
                        if (ObjScheduleDetails.objmedicineschedulelist.Count > 0 && ObjScheduleDetails.objmedicineschedulelist != null)
                        {
                            IFolder folder = await ZenbeNo.Utils.PCLImageFilePath.CreateThumbnailBytesImagesFolder("SchMedFolder");
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(new patientlastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, UserID = id, RefreshDateTime = ObjScheduleDetails.objmedicineschedulelist[0].RefreshDateTime });
                            await LastRefreshDBServices.UpdateMedScheLastRefreshApi(new schelastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, MedScheduleDate = Datetime, UserID = id, RefreshDateTime = ObjScheduleDetails.objmedicineschedulelist[0].RefreshDateTime });
                            resultone = await MedScheduleinfoDBServices.InsertMedScheduleListAsync(ObjScheduleDetails.objmedicineschedulelist, folder);
                            GetScheduleMedicineDB();
							ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
							ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        resultone = false;
						ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        string message = ex.Message.ToString();
                        await DisplayAlert(Resx.AppResources.error, Resx.AppResources.getdafaialert, Resx.AppResources.ok);
                    }
                }
                else
                {
                    resultone = false;
					ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
                GetScheduleMedicineDB();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            catch (Exception ex)
            {
                resultone = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                string message = ex.Message.ToString();
                await DisplayAlert(Resx.AppResources.error, Resx.AppResources.getdafaialert, Resx.AppResources.ok);
            }
            return resultone;
        }
        public async Task<bool> GetSchMedByDateListAPI(int id, string date)
        {
            bool resultone = false;
            string RefreshDateTime = "";
            try
            {
                ai_loader.IsEnabled = true;
                ai_loader.IsRunning = true;
                ai_loader.IsVisible = true;
                st_layer.IsVisible = true;
                cnt_actBackgnd.IsVisible = true;
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(177);
                var ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(177, id);


                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    var Objschelastrefreshapi = await LastRefreshDBServices.SelectMedScheWApiID(date, id);
                    if (Objschelastrefreshapi.Count > 0 && Objschelastrefreshapi != null)
                    {
                        if (Objschelastrefreshapi[0].RefreshDateTime != ObjPatientLastRefresh[0].RefreshDateTime)
                        {
                            RefreshDateTime = Objschelastrefreshapi[0].RefreshDateTime;
                        }
                        else
                        {
                            RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                        }
                    }
                    else
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }


                string url = ApiConstants.GetMedicineSchedule;
                JObject json = new JObject();
                json.Add("UserId", id);
                json.Add("LanguageType", "English");
                json.Add("MedicineScheduleDate", MedSchDateFormat);
                json.Add("RefreshDateTime", RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        ObjScheduleDetails = await PatientsinfoApiServices.GetMedScheduleListAPI(json, url);
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message.ToString();
                    }
                    try
                    {
                        if (ObjScheduleDetails.objmedicineschedulelist.Count > 0 && ObjScheduleDetails.objmedicineschedulelist != null)
                        {
                            IFolder folder = await ZenbeNo.Utils.PCLImageFilePath.CreateThumbnailBytesImagesFolder("SchMedFolder");

                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(new patientlastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, UserID = id, RefreshDateTime = ObjScheduleDetails.objmedicineschedulelist[0].RefreshDateTime });
                            await LastRefreshDBServices.UpdateMedScheLastRefreshApi(new schelastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, MedScheduleDate = Datetime, UserID = id, RefreshDateTime = ObjScheduleDetails.objmedicineschedulelist[0].RefreshDateTime });
                            resultone = await MedScheduleinfoDBServices.InsertMedScheduleListAsync(ObjScheduleDetails.objmedicineschedulelist, folder);
                            GetScheduleMedicineDB();
							ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
							ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        resultone = false;
						ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        string message = ex.Message.ToString();
                        await DisplayAlert(Resx.AppResources.error, Resx.AppResources.getdafaialert, Resx.AppResources.ok);
                    }
                }
                else
                {
                    resultone = false;
					ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
                GetScheduleMedicineDB();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            catch (Exception ex)
            {
                resultone = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                string message = ex.Message.ToString();
                await DisplayAlert(Resx.AppResources.error, Resx.AppResources.getdafaialert, Resx.AppResources.ok);
            }
            return resultone;
        }
        List<medicineschedule> objschdlistbydate = new List<medicineschedule>();
        List<medicineschedule> ScheduleMedicinelist = new List<medicineschedule>();
        List<medicineschedule> ScheduleMedicineTiminglist = new List<medicineschedule>();
        private async void GetScheduleMedicineDB()
        {
            try
            {
                objschdlistbydate = await MedScheduleinfoDBServices.GetSchedulemedicinedataListbydatetime(Datetime);
                var deletelist = objschdlistbydate.Where(x => x.StatusID != 1).ToList();
                for (int i = 0; i < deletelist.Count; i++)
                {
                    try
                    {
                        string deleteQuery = "Delete from medicineschedule where MyRxRegularId = ?";
                        await App.Database.DBConnection().ExecuteAsync(deleteQuery, deletelist[i].MyRxRegularId);
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message.ToString();
                    }
                }
                objschdlistbydate = await MedScheduleinfoDBServices.GetSchedulemedicinedataListbydatetime(Datetime);
                objschdlistbydate = objschdlistbydate.OrderBy(x => x.MedicineStatusDateTime).GroupBy(test => test.MyRxRegularId).Select(grp => grp.First()).ToList();
                if (objschdlistbydate.Count > 0)
                {
                    for (int i = 0; i < objschdlistbydate.Count; i++)
                    {
                        if (objschdlistbydate[i].MedicineImagename == "" || objschdlistbydate[i].MedicineImagename == null)
                        {
                            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                            {
                                string name = "medicine_image.png";
                                objschdlistbydate[i].LocalFilePath = name;
                            }
                            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                            {
                                string name = "Assets/medicine_image.png";
                                objschdlistbydate[i].LocalFilePath = name;
                            }
                        }

                        ScheduleMedicinelist = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(objschdlistbydate[i].MyRxRegularId);
                        string timings = "";
                        ScheduleMedicineTiminglist = ScheduleMedicinelist.Where(y => y.MedicineScheduleDate == objschdlistbydate[i].MedicineScheduleDate).ToList();
                        ScheduleMedicineTiminglist = ScheduleMedicineTiminglist.OrderBy(x => x.MedicineScheduleTime).ToList();
                        for (int j = 0; j < ScheduleMedicineTiminglist.Count; j++)
                        {
                            if (timings == "")
                            {
                                timings = ScheduleMedicineTiminglist[j].TimeFormat;
                            }
                            else
                            {
                                timings = timings + "," + ScheduleMedicineTiminglist[j].TimeFormat;
                            }
                        }
                        objschdlistbydate[i].Timings = timings;
                    }
                    nomed.IsVisible = false;
                    lv_medicinelist.IsVisible = true;
                    lv_medicinelist.ItemsSource = objschdlistbydate;
                    lv_medicinelist.ItemSelected -= medicinelist_ItemSelected;
                    lv_medicinelist.ItemSelected += medicinelist_ItemSelected;
                }
                else
                {
                    lv_medicinelist.IsVisible = true;
                    objschdlistbydate = new List<medicineschedule>();
                    lv_medicinelist.ItemsSource = objschdlistbydate;
                    nomed.IsVisible = true;
                    nomed.Text = "No Schdeuled Medicines";
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
            }
        }

        private async void GetSchMedicineDB()
        {
            try
            {
                objschdlistbydate = await MedScheduleinfoDBServices.GetSchedulemedicinedataListbydatetime(Datetime);
                objschdlistbydate = objschdlistbydate.OrderBy(x => x.MedicineStatusDateTime).GroupBy(test => test.MyRxRegularId).Select(grp => grp.First()).ToList();
                if (objschdlistbydate.Count > 0)
                {
                    for (int i = 0; i < objschdlistbydate.Count; i++)
                    {
                        if (objschdlistbydate[i].MedicineImagename == "" || objschdlistbydate[i].MedicineImagename == null)
                        {
                            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                            {
                                string name = "medicine_image.png";
                                objschdlistbydate[i].LocalFilePath = name;
                            }
                            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                            {
                                string name = "Assets/medicine_image.png";
                                objschdlistbydate[i].LocalFilePath = name;
                            }
                        }

                        ScheduleMedicinelist = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(objschdlistbydate[i].MyRxRegularId);
                        string timings = "";
                        ScheduleMedicineTiminglist = ScheduleMedicinelist.Where(y => y.MedicineScheduleDate == objschdlistbydate[i].MedicineScheduleDate).ToList();
                        ScheduleMedicineTiminglist = ScheduleMedicineTiminglist.OrderBy(x => x.MedicineScheduleTime).ToList();
                        for (int j = 0; j < ScheduleMedicineTiminglist.Count; j++)
                        {
                            if (timings == "")
                            {
                                timings = ScheduleMedicineTiminglist[j].TimeFormat;
                            }
                            else
                            {
                                timings = timings + "," + ScheduleMedicineTiminglist[j].TimeFormat;
                            }
                        }
                        objschdlistbydate[i].Timings = timings;
                    }
                    nomed.IsVisible = false;
                    lv_medicinelist.IsVisible = true;
                    lv_medicinelist.ItemsSource = objschdlistbydate;
                    lv_medicinelist.ItemSelected -= medicinelist_ItemSelected;
                    lv_medicinelist.ItemSelected += medicinelist_ItemSelected;
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
            }
        }


        void medicinelist_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ai_loader.FadeTo(1, 1000);
            var arg = e.SelectedItem as medicineschedule;
            if (e.SelectedItem != null)
            {
                string SchedulePickDateTime = Datetime;
                int medicinescheduleid = arg.MedicineScheduleId;
                int rxregularid = arg.MyRxRegularId;
                Navigation.PushModalAsync(new NavigationPage(new MedicineScheduleView(SchedulePickDateTime, medicinescheduleid, rxregularid)),false);
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    string message = ex.Message.ToString();
                }
            }
        }
        public async void SkipiconClick()
        {
            try
            {
                if (CheckInternet.IsConnecttoNET())
                {
                    DateTime dt2 = DateTime.ParseExact(Datetime, "dd/MM/yyyy", null);
                    MedSchDateFormat = dt2.ToString("yyyy-MM-dd");
                    JObject json = new JObject();
                    string url = ApiConstants.SkipScheduledMedicine;
                    json.Add("MyRxRegularId", MyRxRegularID);
                    json.Add("MedicineScheduleDate", dt2.ToString("yyyy-MM-dd"));
                    SkipResponse = await PatientsinfoApiServices.SaveCholesterolInfo(json, url);
                    if (SkipResponse != null)
                    {
                        if (SkipResponse.IsSuccessful)
                        {
                            string query = "Update medicineschedule set MedicineStatus='Skip', MedicineStatusname='Skipped',SkipView=? where MedicineScheduleDate=? and MyRxRegularId = ?";
                            await App.Database.DBConnection().ExecuteAsync(query, false.ToString(), Datetime, MyRxRegularID);
                            GetScheduleMedicineDB();
                        }
                        else
                        {
                            await DisplayAlert(Resx.AppResources.alert, SkipResponse.ErrorMessage, Resx.AppResources.ok);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter,Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.failed, Resx.AppResources.ok);
            }
        }

        public async void TakeiconClick()
        {
            try
            {
                if (CheckInternet.IsConnecttoNET())
                {
                    DateTime dt2 = DateTime.ParseExact(Datetime, "dd/MM/yyyy", null);
                    JObject json = new JObject();
                    MedSchDateFormat = dt2.ToString("yyyy-MM-dd");
                    json.Add("UserId", UserID);
                    json.Add("MedicineScheduleDate", dt2.ToString("yyyy-MM-dd"));
                    string url = ApiConstants.UpdateAllMedicineScheduleStatusAsTaken;
                    TakeResponse = await PatientsinfoApiServices.SaveCholesterolInfo(json, url);
                    if (TakeResponse != null)
                    {
                        if (TakeResponse.IsSuccessful)
                        {
                            await DisplayAlert(Resx.AppResources.alert, "Taken All", Resx.AppResources.ok);
                            await App.Database.DBConnection().ExecuteAsync("Update Schedulemedicinedata set MedicineStatus='Taken' where MedicineScheduleDate=?", Datetime);
                        }
                        else
                        {
                            await DisplayAlert(Resx.AppResources.alert, TakeResponse.ErrorMessage, Resx.AppResources.ok);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.failed, Resx.AppResources.ok);
            }
        }
        public async void RightarrowClick()
        {
            try
            {
                DateTime dt = DateTime.ParseExact(Datetime, "dd/MM/yyyy", null);
                DateTime checkdatetime = dt.AddDays(1);
                Datetime = checkdatetime.ToString("dd/MM/yyyy");
                Date.Text = Datetime;
                MedSchDateFormat = checkdatetime.ToString("yyyy-MM-dd");
                ApiConstants.MedSchDateTime = Datetime;
                var status = await GetSchMedByDateListAPI(UserID, Datetime);
                if (!status)
                {
                    objschdlistbydate = new List<medicineschedule>();
                    lv_medicinelist.ItemsSource = objschdlistbydate;
                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsVisible = true;
                    objschdlistbydate = await MedScheduleinfoDBServices.GetSchedulemedicinedataListbydatetime(Datetime);
                    objschdlistbydate = objschdlistbydate.OrderBy(x => x.MedicineStatusDateTime).GroupBy(test => test.MyRxRegularId).Select(grp => grp.First()).ToList();
                    if (objschdlistbydate.Count > 0)
                    {
                        for (int i = 0; i < objschdlistbydate.Count; i++)
                        {
                            nomed.IsVisible = false;
                            lv_medicinelist.IsVisible = true;
                            if (objschdlistbydate[i].MedicineImagename == "" || objschdlistbydate[i].MedicineImagename == null)
                            {
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string name = "medicine_image.png";
                                    objschdlistbydate[i].LocalFilePath = name;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string name = "Assets/medicine_image.png";
                                    objschdlistbydate[i].LocalFilePath = name;
                                }
                            }
                            ScheduleMedicinelist = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(objschdlistbydate[i].MyRxRegularId);
                            MyRxRegularID = objschdlistbydate[i].MyRxRegularId;
                            string timings = "";
                            ScheduleMedicineTiminglist = ScheduleMedicinelist.Where(y => y.MedicineScheduleDate == objschdlistbydate[i].MedicineScheduleDate).ToList();
                            ScheduleMedicineTiminglist = ScheduleMedicineTiminglist.OrderBy(x => x.MedicineScheduleTime).ToList();
                            for (int j = 0; j < ScheduleMedicineTiminglist.Count; j++)
                            {
                                if (timings == "")
                                {
                                    timings = ScheduleMedicineTiminglist[j].TimeFormat;
                                }
                                else
                                {
                                    timings = timings + "," + ScheduleMedicineTiminglist[j].TimeFormat;
                                }
                            }
                            objschdlistbydate[i].Timings = timings;
                        }
                        lv_medicinelist.ItemsSource = objschdlistbydate;
                        lv_medicinelist.ItemSelected -= medicinelist_ItemSelected;
                        lv_medicinelist.ItemSelected += medicinelist_ItemSelected;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                    else
                    {
                        lv_medicinelist.IsVisible = true;
                        objschdlistbydate = new List<medicineschedule>();
                        lv_medicinelist.ItemsSource = objschdlistbydate;
                        nomed.IsVisible = true;
                        nomed.Text = "No Schdeuled Medicines";
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                }
                else
                {
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }
        async void LeftarrowClick(object sender, EventArgs e)
        {
            try
            {
                DateTime dt = DateTime.ParseExact(Datetime, "dd/MM/yyyy", null);
                DateTime checkdatetime = dt.AddDays(-1);
                Datetime = checkdatetime.ToString("dd/MM/yyyy");
                Date.Text = Datetime;
                ApiConstants.MedSchDateTime = Datetime;
                MedSchDateFormat = checkdatetime.ToString("yyyy-MM-dd");
                var status = await GetSchMedByDateListAPI(UserID, Datetime);
                if (!status)
                {
                    objschdlistbydate = new List<medicineschedule>();
                    lv_medicinelist.ItemsSource = objschdlistbydate;
                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    ai_loader.IsVisible = true;
                    objschdlistbydate = await MedScheduleinfoDBServices.GetSchedulemedicinedataListbydatetime(Datetime);
                    objschdlistbydate = objschdlistbydate.OrderBy(x => x.MedicineStatusDateTime).GroupBy(test => test.MyRxRegularId).Select(grp => grp.First()).ToList();
                    if (objschdlistbydate.Count > 0)
                    {
                        nomed.IsVisible = false;
                        for (int i = 0; i < objschdlistbydate.Count; i++)
                        {
                            if (objschdlistbydate[i].MedicineImagename == "" || objschdlistbydate[i].MedicineImagename == null)
                            {
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string name = "medicine_image.png";
                                    objschdlistbydate[i].LocalFilePath = name;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string name = "Assets/medicine_image.png";
                                    objschdlistbydate[i].LocalFilePath = name;
                                }
                            }
                            ScheduleMedicinelist = await MedScheduleinfoDBServices.GetSchedulemedicinetimingsList(objschdlistbydate[i].MyRxRegularId);
                            MyRxRegularID = objschdlistbydate[i].MyRxRegularId;
                            string timings = "";
                            ScheduleMedicineTiminglist = ScheduleMedicinelist.Where(y => y.MedicineScheduleDate == objschdlistbydate[i].MedicineScheduleDate).ToList();
                            ScheduleMedicineTiminglist = ScheduleMedicineTiminglist.OrderBy(x => x.MedicineScheduleTime).ToList();
                            for (int j = 0; j < ScheduleMedicineTiminglist.Count; j++)
                            {
                                if (timings == "")
                                {
                                    timings = ScheduleMedicineTiminglist[j].TimeFormat;
                                }
                                else
                                {
                                    timings = timings + "," + ScheduleMedicineTiminglist[j].TimeFormat;
                                }
                            }
                            objschdlistbydate[i].Timings = timings;
                        }
                        lv_medicinelist.IsVisible = true;
                        lv_medicinelist.ItemsSource = objschdlistbydate;
                        lv_medicinelist.ItemSelected -= medicinelist_ItemSelected;
                        lv_medicinelist.ItemSelected += medicinelist_ItemSelected;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                    else
                    {
                        lv_medicinelist.IsVisible = true;
                        objschdlistbydate = new List<medicineschedule>();
                        lv_medicinelist.ItemsSource = objschdlistbydate;
                        nomed.IsVisible = true;
                        nomed.Text = "No Schdeuled Medicines";
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                }
                else
                {
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }
    }
}

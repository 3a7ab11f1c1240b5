using ImageCircle.Forms.Plugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenbeNo.Models;
using ZenbeNo.Utils;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using PCLStorage;
using Plugin.Media.Abstractions;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.Messaging;
using System.Threading.Tasks;
using ZenbeNo.Services.WebAPI.WebApiServices;

using ZenbeNo.Resx;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
#if __IOS__
using Foundation;
#else
#endif

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage
    {
        #region Getting the  Post Details in thread

        public async Task<bool> ThreadPostDetails(int ThreadID)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";

            try
            {
                GetThreadDetailsFromDb(ThreadID);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(148);
                List<patientthreadrefreshapi> ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientThreadWithApiID(148, ThreadID);

                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }

                }
                string url = ApiConstants.GetUserDoctorThreadPostList;
                JObject getpostjson = new JObject();
                getpostjson.Add("ThreadId", ThreadID);
                getpostjson.Add("UserID", UserID);
                getpostjson.Add("RefreshDateTime", RefreshDateTime);
                if (Utils.CheckInternet.IsConnecttoNET())
                {
                    ThreadDetails = await ThreadinfoApiServices.GetThreadDetailsAPI(getpostjson, url);

                    if (ThreadDetails.IsSuccessful && ThreadDetails.objReportNowPostList.Count > 0)
                    {
                        IFolder Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("Threadpatientphoto");

                        await LastRefreshDBServices.UpdatePatientThreadLastRefreshApi(new patientthreadrefreshapi()
                        {
                            ID =ObjLastRefresh[0].ID ,
                            ApiName = ObjLastRefresh[0].ApiName,
                            ThreadID = ThreadID,
                            RefreshDateTime = ThreadDetails.objReportNowPostList[0].RefreshDateTime
                        });


                        var folder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientThreadphoto");

                        InsertStatus = await PatientsinfoDBServices.InsertThreadDetailsDB(ThreadDetails,Ifolder);

                        if (ThreadDetails.objTextPostedList.Count > 0)
                
                        {

                            await PatientsinfoDBServices.InsertThreadTexttoDb(ThreadDetails.objTextPostedList);

                        }

                        if (ThreadDetails.objVideoPostedList.Count > 0)
                        {

                            await PatientsinfoDBServices.InsertThreadVideoDB(ThreadDetails.objVideoPostedList, folder);

                        }
                     
                     
                        if (ThreadDetails.objAudioPostedList.Count > 0)
                        {

                            await PatientsinfoDBServices.InsertThreadAudioDetailsDB(ThreadDetails.objAudioPostedList, folder);

                        }

                        if (ThreadDetails.objPhotoPostedList.Count > 0)
                        { 

                            await PatientsinfoDBServices.InsertPhotoThreadDB(ThreadDetails.objPhotoPostedList, folder);


                        }

                        if (ThreadDetails.ObjMyReportList.Count > 0)
                        {

                            await PatientsinfoDBServices.InsertReportThreadDB(ThreadDetails.ObjMyReportList);

                        }

                        if (ThreadDetails.ObjMyPrescriptionsList.Count > 0)
                        {

                            await PatientsinfoDBServices.InsertPrescriptionDB(ThreadDetails.ObjMyPrescriptionsList);

                        }

                       


                        GetThreadDetailsFromDb(ThreadID);

                    }
                }


            }
            catch (Exception ex)
            {

                ex.Message.ToString();


            }

            return InsertStatus;
        }

        public async void GetThreadDetailsFromDb(int id)
        {
        }

        private void Post_Itemselected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem;
            if (e.SelectedItem == null)
            {
                return;
            }

            try
            {
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {

                ex.Message.ToString();
            }

        }

        private void OnItem_selected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        private void OnItem_Tapped(object sender, ItemTappedEventArgs e)
        {
        }

        public async void ClosetheThread(int threadid, int userid)
        {
            try
            {

                if (await DisplayAlert(AppResources.alert, AppResources.clodisalert, AppResources.yes, AppResources.no))
                {
                    string url = ApiConstants.UpdateThreadasClose;
                    JObject getlogout = new JObject();
                    if (ApiConstants.LoginDoctorID > 0 && threadid > 0)
                    {
                       
                        getlogout.Add("ThreadID", threadid);
                        getlogout.Add("RoleID", ApiConstants.LoginDoctorRoleID);

                        if (CheckInternet.IsConnecttoNET())
                        {
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            lbl_loatext.Text = AppResources.updatamsg;

                            Response = await DoctorinfoApiServices.SaveDoctorDetails(getlogout, url);

                            if (Response.IsSuccessful)
                            {
                                NavigationName = "ThreadCloView";
                                ThreadID = threadid;
                                UpdateStatustoPendingClosure(threadid);
                                await GetInActiveDiscussionList(userid);
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;

                                await DisplayAlert(AppResources.success, AppResources.closdissucale, AppResources.ok);
                                GotoDashboardPage(userid, NavigationName);


                            }
                            else
                            {
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);

                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                       

                    }

                }
                else
                {
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }

                }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.closdisfaiale, AppResources.ok);
            }
        }

        public void GotoDashboardPage(int userid,string navigationname)
        {
            Navigation.PopModalAsync();

            Navigation.PushModalAsync(new NavigationPage(new DashboardPage(userid, navigationname)) { }, false);
        }

        #endregion Getting the  Post Details in thread

        #region Handling the close Thread Event Here

        private void OnCloseThread(object sender, EventArgs e)
        {
            var btnDelete = (Image)sender;

            int Threadid = Tthreadid;

            int userid = Tuserid;

            ClosetheThread(Threadid, userid);
        }

        public ObservableCollection<patientthreaddetails> PostDetailsList
        {
            get
            {
                return this.PostDetails;

            }
        }

        #endregion

        #region Closing The ThreadView When Closing The Thread From Chat 

        public bool UpdateStatustoPendingClosure(int threadid)
        {
            bool Isupdate = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update patientthreadslist set ActiveStatus = ?, ActiveStatusName = 'Pending Closure' where ThreadID = ? ", "4", threadid);

                Isupdate = true;
            }

            catch (Exception ex)
            {
                ex.Message.ToString();
                Isupdate = false;
            }
            return Isupdate;

        }

        private void OnCloseClicked_List(object sender, EventArgs e)
        {
            var btnDelete = (Image)sender;

            var Threadview = btnDelete.BindingContext as patientthreadslist;

            UpdateStatustoClose_List(Threadview);
        }

        public  async  void UpdateStatustoClose_List(patientthreadslist objthread)
        {
            try
            {
                
                if (await DisplayAlert(AppResources.alert, AppResources.clodisalert, AppResources.yes, AppResources.no))
                {

                    string url = ApiConstants.UpdateThreadasClose;
                    JObject getlogout = new JObject();
                    if (ApiConstants.LoginDoctorID > 0 && objthread.ThreadID > 0)
                    {

                        getlogout.Add("ThreadID", objthread.ThreadID);
                        getlogout.Add("RoleID", ApiConstants.LoginDoctorRoleID);

                        if (CheckInternet.IsConnecttoNET())
                        {
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            lbl_loatext.Text = AppResources.updatamsg;
                            Response = await DoctorinfoApiServices.SaveDoctorDetails(getlogout, url);

                            if (Response.IsSuccessful)
                            {
                                NavigationName = "ThreadView";
                                ApiConstants.ThreadID = objthread.ThreadID;
                                UpdateStatustoPendingClosure(objthread.ThreadID);
                                int userid = objthread.UserId;
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.success, AppResources.closdissucale, AppResources.ok);
                                GotoDashboardPage(userid, NavigationName);
                            }
                            else
                            {
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);

                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);

                        }
                    }

                }
                else
                {
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;

                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert(AppResources.failed, AppResources.closdisfaiale, AppResources.ok);

                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }

        }
        #endregion

        #region  Get User BMI Details

        public async Task<bool> GetUserBMIDetails(int id)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                GetBMIDetailsfromDB(id);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(117);
                List<patientlastrefreshapi> ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(117, id);

                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }

                }
                string url = ApiConstants.GetBMIInfo;
                JObject getbmijson = new JObject();
                getbmijson.Add("UserID", id);
                getbmijson.Add("LanguageType", "English");
                getbmijson.Add("RefreshDateTime", RefreshDateTime);
                if (Utils.CheckInternet.IsConnecttoNET())
                {
                    PatientBMIDetailsApi = await PatientsinfoApiServices.GetUserBMIDetailsAPI(getbmijson, url);

                    if (PatientBMIDetailsApi.objBMIINfoList.Count> 0 && PatientBMIDetailsApi.objBMIINfoList != null)
                    {
                        patientlastrefreshapi patient = new patientlastrefreshapi();
                        patient.ID = ObjLastRefresh[0].ID;
                        patient.ApiName = ObjLastRefresh[0].ApiName;
                        patient.UserID = id;
                        if (PatientBMIDetailsApi.objBMIINfoList.Count > 0 && PatientBMIDetailsApi.objBMIINfoList != null)
                        {

                            patient.RefreshDateTime = PatientBMIDetailsApi.objBMIINfoList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(patient);

                        }

                        if (PatientBMIDetailsApi.objBMIINfoList.Count > 0 && PatientBMIDetailsApi.objBMIINfoList != null)
                        {
                            UserBMIDetails = await PatientsinfoDBServices.GetBMIDetailsByID(id);

                            if (UserBMIDetails.Count > 0)
                            {
                                foreach (var bmi in UserBMIDetails)
                                {

                                    await App.Database.DBConnection().DeleteAsync(bmi);
                                }


                            }

                            InsertStatus = await PatientsinfoDBServices.InsertBMIDetailsAsync(PatientBMIDetailsApi.objBMIINfoList);

                            GetBMIDetailsfromDB(id);
                        }
                    }


                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                InsertStatus=false;

            }

            return InsertStatus;
        }

        public  async void GetBMIDetailsfromDB(int id)
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                UserBMIDetails = await PatientsinfoDBServices.GetBMIDetailsByID(id);

                if(UserBMIDetails.Count > 0)
                {
                  

                    st_isbmi.IsVisible = true;
                    st_nobmi.IsVisible = false;
                    lbl_bmiheight.Text = UserBMIDetails[0].Height + UserBMIDetails[0].HeightUomSymbol;
                    lbl_bmiweight.Text = UserBMIDetails[0].Weight + UserBMIDetails[0].WeightUomSymbol;
                    lbl_bmiobservedate.Text = UserBMIDetails[0].DateFormat;
                    lbl_bmiweightcate.Text = UserBMIDetails[0].WeightCategory;
                    lbl_bmihealthrisk.Text = UserBMIDetails[0].AssociatedHealthRisk;
                    try
                    {

                        if (UserBMIDetails[0].ColourCodes.ToString() != "" && UserBMIDetails[0].ColourCodes != null)
                        {
                            string BMIResultColor = UserBMIDetails[0].ColourCodes;
                            st_bmiresult.BackgroundColor = Color.FromHex(BMIResultColor.TrimEnd(' '));

                            
                        }
                      
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

                        st_bmiresult.BackgroundColor = Color.White;

                    }
                }
                else
                {
                  

                    st_isbmi.IsVisible = false;
                    st_nobmi.IsVisible = true;

                   
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }

        }

        #endregion

        #region  Get User BP Details

        public async Task<bool> GetUserBPDetails(int id)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                GetBPDetailsfromDB(id);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(118);
                List<patientlastrefreshapi> ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(118, id);

                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }

                }
                string url = ApiConstants.GetBPinfo;
                JObject getbpjson = new JObject();
                getbpjson.Add("UserID", id);
                getbpjson.Add("LanguageType", "English");
                getbpjson.Add("RefreshDateTime", RefreshDateTime);
                if (Utils.CheckInternet.IsConnecttoNET())
                {
                    PatientBPDetailsApi = await PatientsinfoApiServices.GetUserBPDetailsAPI(getbpjson, url);

                    if ( PatientBPDetailsApi.objBPinfoList.Count > 0 && PatientBPDetailsApi.objBPinfoList != null)
                    {

                        patientlastrefreshapi patient = new patientlastrefreshapi();
                        patient.ID = ObjLastRefresh[0].ID;
                        patient.ApiName = ObjLastRefresh[0].ApiName;
                        patient.UserID = id;
                        if (PatientBPDetailsApi.objBPinfoList.Count > 0 && PatientBPDetailsApi.objBPinfoList != null)
                        {

                            patient.RefreshDateTime = PatientBPDetailsApi.objBPinfoList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(patient);

                        }

                        if (PatientBPDetailsApi.objBPinfoList.Count > 0 && PatientBPDetailsApi.objBPinfoList != null)
                        {
                            UserBPDetails = await PatientsinfoDBServices.GetBPDetailsByID(id);

                            if (UserBPDetails.Count > 0)
                            {
                                foreach (var bp in UserBPDetails)
                                {

                                    await App.Database.DBConnection().DeleteAsync(bp);
                                }


                            }

                            InsertStatus = await PatientsinfoDBServices.InsertBPDetailsAsync(PatientBPDetailsApi.objBPinfoList);

                            GetBPDetailsfromDB(id);
                        }
                    }


                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                InsertStatus = false;

            }

            return InsertStatus;
        }

        #endregion
    }
}

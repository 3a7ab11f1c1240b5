using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Globalization;

using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.PCLUtils;
using Plugin.CrossPlacePicker;
using Plugin.CrossPlacePicker.Abstractions;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Resx;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        public async void CheckDays()
        {
           
            TimePickers();
            try
            {
                if (IsNavigation == "Edit")
                {
                    //Getting Selected Details
                    ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);
                    ObjPlcPracticeDaysbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(PoPracticeID);
                    if (ObjPlcPracticeDaysbyID.Count > 0)
                    {
                        for (int z = 0; z < ObjPlcPracticeDaysbyID.Count; z++)
                        {
                            if (ObjPlcPracticeDaysbyID[z].DayId == 2)
                            {

                                IsMonday = "2";

                                mondSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimemo.Time.Hours == 0 && tpic_frmtimemo.Time.Minutes == 0 && tpic_totimemo.Time.Hours == 0 && tpic_totimemo.Time.Minutes == 0)
                                {
                                    tpic_frmtimemo.Time = TimeSpan.Parse(value1);
                                    tpic_totimemo.Time = TimeSpan.Parse(value2);
                                    imv_plusiconmo.IsVisible = true;
                                }
                                else
                                {
                                    imv_plusiconmo.IsVisible = false;
                                    st_plusclkaddM.IsVisible = true;
                                    tpic_frmtimeAd_M.IsEnabled = true;
                                    tpic_totimeAd_M.IsEnabled = true;
                                    tpic_frmtimeAd_M.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_M.Time = TimeSpan.Parse(value2);
                                }
                            }
                            else if (ObjPlcPracticeDaysbyID[z].DayId == 3)
                            {
                                IsTuesday = "3";

                                tuesSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimetu.Time.Hours == 0 && tpic_frmtimetu.Time.Minutes == 0 && tpic_totimetu.Time.Hours == 0 && tpic_totimetu.Time.Minutes == 0)
                                {
                                    tpic_frmtimetu.Time = TimeSpan.Parse(value1);
                                    tpic_totimetu.Time = TimeSpan.Parse(value2);
                                    imv_eyeicontu.IsVisible = true;
                                }
                                else
                                {
                                    imv_eyeicontu.IsVisible = false;
                                    st_plusclkaddTu.IsVisible = true;
                                    tpic_frmtimeAd_Tu.IsEnabled = true;
                                    tpic_totimeAd_Tu.IsEnabled = true;
                                    tpic_frmtimeAd_Tu.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_Tu.Time = TimeSpan.Parse(value2);
                                }
                            }
                            else if (ObjPlcPracticeDaysbyID[z].DayId == 4)
                            {
                                Iswednesday = "4";

                                wedSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimewe.Time.Hours == 0 && tpic_frmtimewe.Time.Minutes == 0 && tpic_totimewe.Time.Hours == 0 && tpic_totimewe.Time.Minutes == 0)
                                {
                                    tpic_frmtimewe.Time = TimeSpan.Parse(value1);
                                    tpic_totimewe.Time = TimeSpan.Parse(value2);
                                    imv_eyeiconwe.IsVisible = true;
                                }
                                else
                                {
                                    imv_eyeiconwe.IsVisible = false;
                                    st_plusclkaddW.IsVisible = true;
                                    tpic_frmtimeAd_W.IsEnabled = true;
                                    tpic_totimeAd_W.IsEnabled = true;
                                    tpic_frmtimeAd_W.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_W.Time = TimeSpan.Parse(value2);
                                }
                            }
                            else if (ObjPlcPracticeDaysbyID[z].DayId == 5)
                            {
                                IsThursday = "5";

                                thruSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimethur.Time.Hours == 0 && tpic_frmtimethur.Time.Minutes == 0 && tpic_totimethur.Time.Hours == 0 && tpic_totimethur.Time.Minutes == 0)
                                {
                                    tpic_frmtimethur.Time = TimeSpan.Parse(value1);
                                    tpic_totimethur.Time = TimeSpan.Parse(value2);
                                    imv_eyeiconthru.IsVisible = true;
                                }
                                else
                                {
                                    imv_eyeiconthru.IsVisible = false;
                                    st_plusclkaddTh.IsVisible = true;
                                    tpic_frmtimeAd_Th.IsEnabled = true;
                                    tpic_totimeAd_Th.IsEnabled = true;
                                    tpic_frmtimeAd_Th.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_Th.Time = TimeSpan.Parse(value2);
                                }
                            }
                            else if (ObjPlcPracticeDaysbyID[z].DayId == 6)
                            {
                                IsFriday = "6";

                                fridSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimefri.Time.Hours == 0 && tpic_frmtimefri.Time.Minutes == 0 && tpic_totimefri.Time.Hours == 0 && tpic_totimefri.Time.Minutes == 0)
                                {
                                    tpic_frmtimefri.Time = TimeSpan.Parse(value1);
                                    tpic_totimefri.Time = TimeSpan.Parse(value2);
                                    imv_eyeiconfri.IsVisible = true;
                                }
                                else
                                {
                                    imv_eyeiconfri.IsVisible = false;
                                    st_plusclkaddF.IsVisible = true;
                                    tpic_frmtimeAd_Fr.IsEnabled = true;
                                    tpic_totimeAd_Fr.IsEnabled = true;
                                    tpic_frmtimeAd_Fr.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_Fr.Time = TimeSpan.Parse(value2);
                                }
                            }
                            if (ObjPlcPracticeDaysbyID[z].DayId == 7)
                            {
                                IsSaturday = "7";

                                satdSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimesat.Time.Hours == 0 && tpic_frmtimesat.Time.Minutes == 0 && tpic_totimesat.Time.Hours == 0 && tpic_totimesat.Time.Minutes == 0)
                                {
                                    tpic_frmtimesat.Time = TimeSpan.Parse(value1);
                                    tpic_totimesat.Time = TimeSpan.Parse(value2);
                                    imv_eyeiconsat.IsVisible = true;
                                }
                                else
                                {
                                    imv_eyeiconsat.IsVisible = false;
                                    st_plusclkaddSa.IsVisible = true;
                                    tpic_frmtimeAd_Sa.IsEnabled = true;
                                    tpic_totimeAd_Sa.IsEnabled = true;
                                    tpic_frmtimeAd_Sa.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_Sa.Time = TimeSpan.Parse(value2);
                                }
                            }
                            else if (ObjPlcPracticeDaysbyID[z].DayId == 1)
                            {
                                IsSunday = "1";

                                sundSwth.IsToggled = true;
                                DateTime fromtime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Fromtime);
                                DateTime totime = DateTime.Parse(ObjPlcPracticeDaysbyID[z].Totime);
                                string value1 = fromtime.ToString("HH:mm");
                                string value2 = totime.ToString("HH:mm");
                                if (tpic_frmtimesun.Time.Hours == 0 && tpic_frmtimesun.Time.Minutes == 0 && tpic_totimesun.Time.Hours == 0 && tpic_totimesun.Time.Minutes == 0)
                                {
                                    tpic_frmtimesun.Time = TimeSpan.Parse(value1);
                                    tpic_totimesun.Time = TimeSpan.Parse(value2);
                                    imv_eyeiconsun.IsVisible = true;
                                }
                                else
                                {
                                    imv_eyeiconsun.IsVisible = false;
                                    st_plusclkaddSu.IsVisible = true;
                                    tpic_frmtimeAd_Su.IsEnabled = true;
                                    tpic_totimeAd_Su.IsEnabled = true;
                                    tpic_frmtimeAd_Su.Time = TimeSpan.Parse(value1);
                                    tpic_totimeAd_Su.Time = TimeSpan.Parse(value2);
                                }
                            }

                        }
                    }
                }
            }
            catch(Exception e)
            {
                e.Message.ToString();
            }


        }

        public void GotoView()
        {
            IsNavigation = "View";
            st_addplctme.IsVisible = false;
            st_viewplctme.IsVisible = true;
            GetPlaceofPracticeDetailsfromDB();
            btn_delte.IsVisible = true;
            btn_edit.IsVisible = true;
            btn_close.IsVisible = true;
            lbl_cancel.IsVisible = false;
            btn_addnew.IsVisible = false;

        }

        public async void SavePracticeDetails()
        {


            try
            {
                
                string APIURL = ApiConstants.SaveDoctorPlaceOfPractice;

                JObject JObj = new JObject();

                ///insert
                int PlacePracticeID = 0;
                await SaveDays();
                if (ApiConstants.LoginDoctorID > 0)
                {


                    if (IsNavigation == "Edit")
                    {
                        PlacePracticeID = PoPracticeID;
                    }
                    else
                    {
                        PoPracticeID = 0;
                        PlacePracticeID = PoPracticeID;
                    }
                    if (cent_mobile.Text == null || cent_mobile.Text == "")
                    {
                        cent_mobile.Text = "";
                    }

                    JObj.Add("DocplaceOfPracticeId", PlacePracticeID);
                    JObj.Add("DocPracticeTypeId", SelectedPracticeTypeID);
                    JObj.Add("DoctorId", ApiConstants.LoginDoctorID);
                    JObj.Add("Location", clab_location.Text.TrimEnd(' '));
                    JObj.Add("GooglePlaceId", Result_GooglePlaceID);

                    JObj.Add("Fromtime", "");
                    JObj.Add("Totime", "");

                    JObj.Add("Latitude", Latitude);
                    JObj.Add("Longitude", Longitude);
                    JObj.Add("HosptialID", SelectedHospitalNameID);
                    JObj.Add("HospitalText", cent_hsptlname.Text);
                    JObj.Add("Createdby", ApiConstants.LoginDoctorID);
                    JObj.Add("Updatedby", ApiConstants.LoginDoctorID);
                    JObj.Add("CountryId", SelectedCountryCodeID);
                    JObj.Add("MobileNumber", cent_mobile.Text);
                    JObj.Add("objDoctorPlaceofPracticeDaysList", JarrObjDaysList);

                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            actIndview.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            lbl_loatext.Text = AppResources.savedatamsg;
                            btn_addnew.IsEnabled = false;
                            Response = await DoctorinfoApiServices.SaveDoctorDetails(JObj, APIURL);



                            if (Response.IsSuccessful == true)
                            {
                                deletetimeinDB();
                                await GetDoctorPracticeDetails();

                                actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_addnew.IsEnabled = true;
                                if (Response.NewID == 0)
                                {
                                    await DisplayAlert(AppResources.success, AppResources.plcprctupdsucalert, AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.success, AppResources.plcprctaddsucalert, AppResources.ok);
                                }
                                if (IsNavigation == "Edit")
                                {
                                    GotoView();
                                }
                                else
                                {
                                    IsNavigation = "";
                                    GotoDoctorProfile();
                                }
                            }
                            else
                            {
                                actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_addnew.IsEnabled = true;
                                await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                            }

                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();

                            actIndview.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_addnew.IsEnabled = true;
                        }
                    }
                    else
                    {
                        actIndview.IsVisible = false;
                        st_layer.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        btn_addnew.IsEnabled = true;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch(Exception e)
            {
                e.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.plpraddfaialert, AppResources.ok);


                actIndview.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                btn_addnew.IsEnabled = true;
            }
        }

        private void deletetimeinDB()
        {
            try
            {
                App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpracticedays where DocplaceOfPracticeId = ?", PoPracticeID);
            }
            catch(Exception e)
            {
                e.Message.ToString();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;
            actIndview.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true; 
            lbl_loatext.Text = AppResources.fetchdata;
            if (IsNavigation == "View")
            {
                string value = AppResources.placeofpractice;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(value);
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    Title = value;
                }
            }
            else if (IsNavigation == "Edit")
            {
                string value = AppResources.editplaeofpractice;
                try
                {
                  Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(value);
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    Title = value;
                }
                
            }
            else
            {
                string value = AppResources.addplaceofpractice;
                try
                {
                 Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(value);
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    Title = value;
                }
            }

            if (ApiConstants.LocNav == true)
            {
                Result_GooglePlaceID = ApiConstants.DGooglePlaceID;
                Latitude = ApiConstants.DLatitude;
                Longitude = ApiConstants.DLongitude;
                clab_location.Text = ApiConstants.DoctorLocation;
                ApiConstants.LocNav = false;

                if (ApiConstants.AddDetailList.Count>0)
                {
                    AddDetailsList = ApiConstants.AddDetailList;
                    AssignStoreTime();
                }




            }
            actIndview.IsVisible = false;
            st_layer.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
        }


        public async Task<bool> GetDoctorPracticeDetails()
        {
            bool InsertStatus = false;
            try
            {
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(135);

                ObjPlcPracticeList = await DoctorinfoDBServices.GetDoctorPlcPracticeDetails(ApiConstants.LoginDoctorID);
                string APIURL = ApiConstants.GetDoctorPlaceOfPracticeDetails;

                JObject JObj = new JObject();
                JObj.Add("DoctorID", ApiConstants.LoginDoctorID);
                JObj.Add("LanguageType", "English");
                JObj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    objDoctorPracDetails = await DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(JObj, APIURL);

                    
                    if (objDoctorPracDetails.objDoctorPlaceOfPracticeList.Count > 0 || objDoctorPracDetails.objDoctorPlaceOfPracticeDaysList.Count > 0 || objDoctorPracDetails.objPlaceofPracticeDeleteList.Count>0)
                    {
                        lastrefreshapi ObjLastRefreshT = new lastrefreshapi();
                        ObjLastRefreshT.ID = ObjLastRefresh[0].ID;
                        ObjLastRefreshT.ApiName = ObjLastRefresh[0].ApiName;
                        if (objDoctorPracDetails.objDoctorPlaceOfPracticeList.Count>0)
                        {
                            ObjLastRefreshT.RefreshDateTime = objDoctorPracDetails.objDoctorPlaceOfPracticeList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(ObjLastRefreshT);
                        }


                        if (objDoctorPracDetails.objDoctorPlaceOfPracticeList.Count > 0)
                        {
                            InsertStatus = await DoctorinfoDBServices.InsertDocPractDetailstoDB(objDoctorPracDetails.objDoctorPlaceOfPracticeList);
                        }



                        if (objDoctorPracDetails.objDoctorPlaceOfPracticeDaysList.Count > 0)
                        {
                            InsertStatus = await DoctorinfoDBServices.InsertDocPractDaystoDB(objDoctorPracDetails.objDoctorPlaceOfPracticeDaysList);
                        }

                        try
                        {
                            if (objDoctorPracDetails.objPlaceofPracticeDeleteList.Count > 0)
                            {
                                DeletePOPList(objDoctorPracDetails.objPlaceofPracticeDeleteList);
                            }


                        }
                        catch(Exception e)
                        {
                            e.Message.ToString();
                        }

                        ObjPlcPracticeList = await DoctorinfoDBServices.GetDoctorPlcPracticeDetails(ApiConstants.LoginDoctorID);
                        ObjPlcPracticeDaysList = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(ObjPlcPracticeList[0].DocplaceOfPracticeId);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
                

            }
            catch (Exception e)
            {
                e.Message.ToString();
            }



            return InsertStatus;
        }


        public bool DeletePOPList(IList<ObjPlaceofPracticeDeleteList> poplist)
        {
            bool retstatus = false;
            try
            {
                for(int i=0;i< poplist.Count;i++)
                {
                    
                        App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpractice where DocplaceOfPracticeId = ?", poplist[i].DocplaceOfPracticeId);
                        App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpracticedays where DocplaceOfPracticeId = ?", poplist[i].DocplaceOfPracticeId);
                        retstatus = true;
                    
                }
            }
            catch(Exception e)
            {
                e.Message.ToString();
            }
            return retstatus;
        }
    }


}

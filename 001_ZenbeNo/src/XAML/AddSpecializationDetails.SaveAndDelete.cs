using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WebApiServices = ZenbeNo.Services.WebAPI.WebApiServices;

namespace ZenbeNo.XAML
{
    public partial class AddSpecializationDetails : ContentPage
    {
        public async void GoToBackPage()
        {
            lbl_cancel.IsEnabled = false;
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);

            if (IsNavigation == "Edit")
            {
                if (SelectedSpecializationID != DoctorSpecialListByID[0].SpecializationID ||
                 SelectedFromYear != DoctorSpecialListByID[0].FromYear.ToString() || SelectedToYear != DoctorSpecialListByID[0].ToYear.ToString())
                {
                    if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                    {
                        IsNavigation = "View";
                        st_viewspeci.IsVisible = true;
                        st_addspeci.IsVisible = false;
                        cpic_special.Title = "";
                        cent_specialization.Text = "";
                        cpic_fromyear.Title = "";
                        SelectedFromYear = "";
                        cpic_toyear.Title = "";
                        SelectedToYear = "";
                        ViewToolbar();
                        OnAppearing();
                        st_main.VerticalOptions = LayoutOptions.FillAndExpand;
                        GetSpecializationDetailsfromDB();
                        btn_delte.IsVisible = true;
                        btn_edit.IsVisible = true;
                        btn_close.IsVisible = true;
                        lbl_cancel.IsVisible = false;
                        btn_addnew.IsVisible = false;
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {                   
                    IsNavigation = "View";
                    st_viewspeci.IsVisible = true;
                    st_addspeci.IsVisible = false;
                    cpic_special.Title = "";
                    cent_specialization.Text = "";
                    cpic_fromyear.Title = "";
                    SelectedFromYear = "";
                    cpic_toyear.Title = "";
                    SelectedToYear = "";
                    ViewToolbar();
                    OnAppearing();
                    st_main.VerticalOptions = LayoutOptions.FillAndExpand;
                    GetSpecializationDetailsfromDB();
                    btn_delte.IsVisible = true;
                    btn_edit.IsVisible = true;
                    btn_close.IsVisible = true;
                    lbl_cancel.IsVisible = false;
                    btn_addnew.IsVisible = false;
                }
            }
            else if (IsNavigation == "View")
            {
                GotoProfile();
            }
            else
            {
                if (SelectedSpecializationID > 0 || SelectedFromYear != "0" || SelectedToYear != "0")
                {
                    if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                    {
                        GotoProfile();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }                    
                }
                else
                {
                    GotoProfile();
                }
            }
        }       

        protected override bool OnBackButtonPressed() 
        {
            Device.BeginInvokeOnMainThread(
                   () => {
                       GoToBackPage();
                   });
            return true;
        }
        public void GotoProfile()
        {
            ToolbarItems.Clear();
            ApiConstants.DoctorProfileRefresh = 6;
            Navigation.PopModalAsync();
        }
        public void GotoDocProfile()
        {
            ToolbarItems.Clear();
            ApiConstants.DoctorProfileRefresh = 2;
            Navigation.PopModalAsync();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;
            btn_addnew.IsEnabled = true;
            if (IsNavigation == "View")
            {
                string firstname = AppResources.specialization;

                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(firstname);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = firstname;
                }
            }
            else if (IsNavigation == "Edit")
            {
                string firstname = AppResources.editspeciali;

                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(firstname);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = firstname;
                }
            }
            else
            {
                string firstname = AppResources.addspeciali;

                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(firstname);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = firstname;
                }
            }
        }
       
        void OnSaveClicked(object sender, EventArgs args)
        {
            SaveDetailsValidations();
        }
               
        public void SaveDetailsValidations()
        {
            if (SelectedSpecializationID != 0 && SelectedSpecializationName != "")
            {
                if (SelectedFromYear != "0" && ((!SelectedFromYear.Contains ("Select Year"))))
                {
                    if (SelectedToYear != "0" && (!SelectedToYear.Contains("Select Year")))
                    {
                        if (int.Parse(SelectedFromYear) < int.Parse(SelectedToYear))
                        {                            
                            if (SelectedSpecializationID == 7 || SelectedSpecializationName == "Others")
                            {
                                if (cent_specialization.Text != null && cent_specialization.Text != "" &&
                                  ( ((cent_specialization.Text.Trim(' '))).ToString() != "") && ((!string.IsNullOrWhiteSpace(cent_specialization.Text))) )
                                {
                                    if (cent_specialization.Text.Length > 0)
                                    {
                                        if (CheckInternet.IsConnecttoNET())
                                        {
                                            SaveSpecializationDetails();
                                        }
                                        else
                                        {
                                            btn_addnew.IsEnabled = true;
                                            DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                        }
                                    }
                                }
                                else
                                {
                                    DisplayAlert(AppResources.alert, AppResources.plssplzalert, AppResources.ok);
                                }
                            }
                            else
                            {
                                if (CheckInternet.IsConnecttoNET())
                                {
                                    SaveSpecializationDetails();
                                }
                                else
                                {
                                    btn_addnew.IsEnabled = true;
                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                }
                            }
                        }
                        else
                        {
                            DisplayAlert(AppResources.alert, AppResources.plstoyrlesfrmyralert, AppResources.ok);
                        }
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, AppResources.plsseltoyralert, AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plsselfrmyralert, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsselsplzalert, AppResources.ok);
            }
        }
        public  void GotoView()
        {
            IsNavigation = "View";
            st_viewspeci.IsVisible = true;
            st_addspeci.IsVisible = false;
            cpic_special.Title = "";
            cent_specialization.Text = "";
            cpic_fromyear.Title = "";
            SelectedFromYear = "";
            cpic_toyear.Title = "";
            SelectedToYear = "";
            st_main.VerticalOptions = LayoutOptions.FillAndExpand;
            GetSpecializationDetailsfromDB();
            btn_delte.IsVisible = true;
            btn_edit.IsVisible = true;
            btn_close.IsVisible = true;
            lbl_cancel.IsVisible = false;
            btn_addnew.IsVisible = false;
        }
        public async void SaveSpecializationDetails()
        {
            try
            {
                string SaveDoctorSpecialization = ApiConstants.SaveDoctorSpecialization;
                JObject SaveDoctorSpecializationPayload = new JObject();
                if (ApiConstants.LoginDoctorID > 0)
                {
                    int SpecializationID = 0;
                    if (cent_specialization.Text == null || cent_specialization.Text.TrimEnd(' ') == "")
                    {
                        cent_specialization.Text = "";
                    }
                    if (IsNavigation == "Edit")
                    {
                        SpecializationID = SpecID;
                    }
                    else
                    {
                        SpecID = 0;
                        SpecializationID = SpecID;
                    }
                   
                    SaveDoctorSpecializationPayload.Add("DoctorSpecializationID", SpecializationID);                   
                    SaveDoctorSpecializationPayload.Add("DoctorID", ApiConstants.LoginDoctorID);
                    SaveDoctorSpecializationPayload.Add("SpecializationID", SelectedSpecializationID);
                    SaveDoctorSpecializationPayload.Add("PrimarySpecialization", false);
                    SaveDoctorSpecializationPayload.Add("UpdatedBy", ApiConstants.LoginDoctorID);                    
                    SaveDoctorSpecializationPayload.Add("FromYear", SelectedFromYear);
                    SaveDoctorSpecializationPayload.Add("ToYear", SelectedToYear);
                    SaveDoctorSpecializationPayload.Add("SpecializationText", cent_specialization.Text.TrimEnd(' '));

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
                            Response = await WebApiServices.DoctorinfoApiServices.SaveDoctorDetailsApi(SaveDoctorSpecializationPayload, SaveDoctorSpecialization);
                            if (Response.IsSuccessful)
                            {
                                await GetDoctorSpeciDetails();
                                actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                if (Response.NewID == 0)
                                {
                                    await DisplayAlert(AppResources.success, AppResources.splzupdsucsalert, AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.success, AppResources.splzaddsucalert, AppResources.ok);
                                }
                                if (IsNavigation == "Edit")
                                {
                                    GotoView();
                                }
                                else
                                {
                                    GotoDocProfile();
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
                                await DisplayAlert(AppResources.failed, Response.ErrorMessage, AppResources.ok);
                            }

                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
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
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.splzaddfailalert, AppResources.ok);
                actIndview.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                btn_addnew.IsEnabled = true;
            }
        }
        public async Task<bool> GetDoctorSpeciDetails()
        {
            bool InsertStatus = false;
            try
            {                
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(111);

                DoctorSpecialList = await DoctorinfoDBServices.GetDocSpecialiDetails(ApiConstants.LoginDoctorID);
                string GetDoctorSpecialization = ApiConstants.GetDoctorSpecialization;
                JObject payload = new JObject();
                payload.Add("DoctorID", ApiConstants.LoginDoctorID);
                payload.Add("LanguageType", "English");
                payload.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    objDoctorDetails = await WebApiServices.DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(payload, GetDoctorSpecialization);

                    if (objDoctorDetails.objDoctorSpecializationList.Count > 0 || objDoctorDetails.objDocSpecializationDeleteList.Count > 0)
                    {                       
                        lastrefreshapi ObjLast = new lastrefreshapi();
                        ObjLast.ID = ObjLastRefresh[0].ID;
                        ObjLast.ApiName = ObjLastRefresh[0].ApiName;
                        if (objDoctorDetails.objDoctorSpecializationList.Count > 0)
                        {
                            ObjLast.RefreshDateTime = objDoctorDetails.objDoctorSpecializationList[0].RefreshDateTime;
                       
                            await LastRefreshDBServices.UpdateLastRefreshapi (ObjLast);
                        }
                        if (objDoctorDetails.objDoctorSpecializationList.Count > 0)
                        {
                            InsertStatus = await DoctorinfoDBServices.InsertDocSpeciDetailstoDB(objDoctorDetails.objDoctorSpecializationList);
                        }

                        try
                        {
                            if (objDoctorDetails.objDocSpecializationDeleteList.Count > 0)
                            {
                                await DeleteSpecList(objDoctorDetails.objDocSpecializationDeleteList);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }

                        DoctorSpecialList = await DoctorinfoDBServices.GetDocSpecialiDetails(ApiConstants.LoginDoctorID);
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
            }
            return InsertStatus;
        }       
        public async Task<bool> DeleteSpecList(IList<ObjDocSpecializationDeleteList> specilist)
        {
            bool InsertStatus = false;
            try
            {
                for (int i = 0; i < specilist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("delete from doctorspecializationdetails where DoctorSpecializationID = ?", specilist[i].DoctorSpecializationID);
                    InsertStatus = true;
                }
            }

            catch (Exception ex)
            {
                InsertStatus = false;
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        public bool UpdateDoctorSpecializationDetails(int id)
        {
            bool InsertStatus = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("delete from doctorspecializationdetails where DoctorSpecializationID = ?", id);
                InsertStatus = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
        async void OnDeleteClicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(AppResources.alert, AppResources.doydelsplzalert, AppResources.yes, AppResources.no))
            {
                try
                {
                    DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);

                    string DeleteDoctorSpecialization = ApiConstants.DeleteDoctorSpecialization;
                    JObject DeleteDoctorSpecializationPayload = new JObject();
                    if (DoctorSpecialListByID.Count > 0)
                    {
                        DeleteDoctorSpecializationPayload.Add("DoctorSpecializationID", DoctorSpecialListByID[0].DoctorSpecializationID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                actIndview.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_loader.IsRunning = true;
                                ai_loader.IsVisible = true;
                                ai_loader.IsEnabled = true;
                                lbl_loatext.Text = AppResources.deldatamsg;
                                btn_addnew.IsEnabled = false;
                                Response = await WebApiServices.DoctorinfoApiServices.SaveDoctorDetails(DeleteDoctorSpecializationPayload, DeleteDoctorSpecialization);
                                if (Response.IsSuccessful)
                                {
                                    //delete in local database
                                    UpdateDoctorSpecializationDetails(DoctorSpecialListByID[0].DoctorSpecializationID);

                                    actIndview.IsVisible = false;
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    btn_addnew.IsEnabled = true;
                                    IsNavigation = "View";
                                    await DisplayAlert(AppResources.success, AppResources.splzdelsucalert, AppResources.ok);
                                    GetSpecializationDetailsfromDB();
                                }
                                else
                                {
                                    actIndview.IsVisible = false;
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    btn_addnew.IsEnabled = true;
                                    await DisplayAlert(AppResources.failed, Response.ErrorMessage, AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                actIndview.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                btn_addnew.IsEnabled = true;
                            }
                        }
                        else
                        {
                            actIndview.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            btn_addnew.IsEnabled = true;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    await DisplayAlert(AppResources.error, AppResources.splzdelfailalert, AppResources.ok);
                    actIndview.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    btn_addnew.IsEnabled = true;
                }                
            }
        }
    }
}

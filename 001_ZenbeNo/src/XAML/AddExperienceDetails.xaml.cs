/*
 * Shows a modal page for adding, viewing or editing one work-experience entry (hospital, join year
 * and leaving year) of the logged-in doctor. The constructor stores the entry ID and a mode string
 * in static fields, and the loader methods read those fields to decide whether to prefill the
 * pickers from the locally stored record. Hospital names come from the local database, which is
 * refreshed from the web API when a connection exists. The year pickers list the years from the
 * current year down to 1930, and the picker handlers keep the Selected* fields in step with the
 * pickers. Saving validates those fields, posts them to the API, pulls the doctor's experience
 * list back into the local database and closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.CustomRenders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using ZenbeNo.Utils;
using ZenbeNo.Resx;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddExperienceDetails : ContentPage
    {
        /// <summary>
        /// Holds ID/Title pairs for the hospitals; the hospital picker handler searches it by the
        /// chosen title to recover the hospital ID, so it must be filled in the same order as the
        /// picker's Items.
        /// </summary>
        public ObservableCollection<MasterDataModel> HospitalNameMastersList { get; set; }
        /// <summary>
        /// Each entry's Title is the year as text and its ID is a running index, with 0 for the
        /// current year.
        /// </summary>
        public ObservableCollection<MasterDataModel> FromYearList { get; set; }
        public ObservableCollection<MasterDataModel> ToYearList { get; set; }
        AllMasterDataModel HospitalNameMastersApi = new AllMasterDataModel();
        public List<doctormasters> HospitalNamesFromDb = new List<doctormasters>();
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// Static, so it is shared by every instance of this page; SaveExperienceDetails sends 0
        /// for a new entry and this ID when editing.
        /// </summary>
        public static int ExperID = 0;
        /// <summary>
        /// Static mode string: "View" shows read-only labels, "Edit" prefills the form, and any
        /// other value means a new entry.
        /// </summary>
        public static string IsNavigation = "";
        public int SelectedHospitalID = 0;
        public string SelectedHospitalName = "";
        /// <summary>
        /// Year fields hold the picked year as text; "0" or "" means nothing is picked.
        /// </summary>
        public string SelectedFromYear = "";
        public string SelectedToYear = "";
        WebAPICommonResponse Response = new WebAPICommonResponse();
        List<doctorexperiencedetails> DoctorExperiList = new List<doctorexperiencedetails>();
        List<doctorexperiencedetails> DoctorExperiListByID = new List<doctorexperiencedetails>();
        DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();
        /// <summary>
        /// id selects the stored experience row, and name is the mode that is copied into
        /// IsNavigation.
        /// </summary>
        public AddExperienceDetails(int id, string name)
        {
            InitializeComponent();
            BindingContext = this;
            // The pickers stay disabled until a loader fills them and enables them.
            cpic_HospiTypeList.IsEnabled = false;
            cpic_fromyear.IsEnabled = false;
            ExperID = id;
            IsNavigation = name;
            HospitalNameMastersList = new ObservableCollection<MasterDataModel>();
            FromYearList = new ObservableCollection<MasterDataModel>();
            ToYearList = new ObservableCollection<MasterDataModel>();
            // GetHospitalNameMasters also loads the database copy first, so the picker is filled
            // in both branches.
            if (CheckInternet.IsConnecttoNET())
            {
                // These loaders are async void and are not awaited, so they finish after the
                // constructor has returned and in no fixed order.
                GetHospitalNameMasters();
            }
            else
            {
                GetHospitalNamesFromDB();
            }
            // Both year lists are built in every mode, so they are ready if View mode later
            // switches to Edit.
            GetFromYear();
            GetToYear();

            //navigation param validation
            if (IsNavigation == "View")
            {
                st_viewexperi.IsVisible = true;
                st_addexperi.IsVisible = false;
                // In View mode the hospital and years are shown in labels filled from the stored
                // row.
                GetDoctorExperDetailsDb();
                cnt_pagename.Text = AppResources.viewexperi;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;
                lbl_cancel.IsVisible = false;
                btn_save.IsVisible = false;
            }
            else
            {
                // Any mode other than "View" shows the editable form with Cancel and Save.
                st_viewexperi.IsVisible = false;
                st_addexperi.IsVisible = true;
                cnt_pagename.Text = AppResources.addexperi;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;
                lbl_cancel.IsVisible = true;
                btn_save.IsVisible = true;
            }
            // The picker's Items hold only titles, so the ID is found by matching the title; with
            // duplicate hospital names the first match wins.
            cpic_HospiTypeList.SelectedIndexChanged += async (c, e) =>
            {
                DoctorExperiListByID = await DoctorinfoDBServices.GetDocExperDetailsByID(ExperID);
                var index_hostype = cpic_HospiTypeList.SelectedIndex; //current selected index
                // SelectedIndex is -1 when the picker is cleared, and no item can be read then.
                if (index_hostype < 0) return;
                string selItem_hostype = cpic_HospiTypeList.Items[index_hostype]; //string value of item
                foreach (var hos in HospitalNameMastersList)
                {
                    if (hos.Title == selItem_hostype)
                    {
                        SelectedHospitalID = hos.ID;
                        SelectedHospitalName = hos.Title;
                        break;
                    }
                }
            };
            // Keeps the join year before the leaving year. Example: with SelectedToYear "2015",
            // picking 2018 keeps 2018 as the join year, resets the leaving year to "0", clears its
            // picker and shows an alert.
            cpic_fromyear.SelectedIndexChanged += (c, e) =>
            {
                var index_year = cpic_fromyear.SelectedIndex; //current selected index
                string selItem_year = cpic_fromyear.Items[index_year]; //string value of item
                foreach (var hos in FromYearList)
                {
                    if (hos.Title == selItem_year)
                    {
                        // An empty, "0" or null leaving year means none is set yet, so any join
                        // year is accepted.
                        if (SelectedToYear != "" && SelectedToYear!="0" && SelectedToYear != null)
                        {
                            // The comparison is strict, so equal years also clear the leaving
                            // year.
                            if (int.Parse(hos.Title) <int.Parse (SelectedToYear))
                            {
                                SelectedFromYear = hos.Title;
                            }
                            else
                            {
                                SelectedFromYear = hos.Title;
                                SelectedToYear = "0";
                                string sltYearItem = "Select Year";
                                // Setting -1 raises the leaving-year handler again, and that
                                // handler skips the -1 case.
                                cpic_toyear.SelectedIndex = -1;
                                cpic_toyear.Title = sltYearItem;
                                GotoAlert();
                            }
                        }
                        else
                        SelectedFromYear = hos.Title;
                        break;
                    }
                }
            };
            // Mirrors the join-year rule from the other side. Example: with join year "2010",
            // picking 2008 (or 2010) resets SelectedToYear to "0", clears the picker and warns.
            cpic_toyear.SelectedIndexChanged += (c, e) =>
            {
                if (cpic_toyear.SelectedIndex != -1)
                {
                    var index_year = cpic_toyear.SelectedIndex; //current selected index
                    string selItem_year = cpic_toyear.Items[index_year]; //string value of item
                    foreach (var hos in ToYearList)
                    {
                        if (hos.Title == selItem_year)
                        {
                            string s = hos.Title;
                            // When no join year is chosen yet, any leaving year is accepted.
                            if (string.IsNullOrEmpty(SelectedFromYear) || int.Parse(SelectedFromYear) < int.Parse(s))
                            {
                                SelectedToYear = hos.Title;
                            }
                            else
                            {
                                SelectedToYear = "0";                                
                                string sltYearItem = "Select Year";
                                cpic_toyear.SelectedIndex = -1;
                                cpic_toyear.Title = sltYearItem;
                                GotoMessage();
                            }
                            break;
                        }
                    }
                }
            };
            var backTapped = new TapGestureRecognizer();
            backTapped.Tapped += (s, e) =>
            {              
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(backTapped);
            imv_back.Clicked += (s, e) =>
            {
                GoToBackPage();
            };
        }
        /// <summary>
        /// DisplayAlert is not awaited here, so the handler returns as soon as the alert is shown.
        /// </summary>
        public void GotoMessage()
        {
            DisplayAlert(AppResources.alert, "Passout Year should be Greater than the Join Year", AppResources.ok);
        }

        public void GotoAlert()
        {
            DisplayAlert(AppResources.alert, "Join Year should be Less than the Passout Year", AppResources.ok);
        }
        /// <summary>
        /// Syncs the doctor's experience list after a save. It sends the stored refresh stamp for
        /// API ID 110, and when rows come back it saves the first row's RefreshDateTime as the new
        /// stamp, inserts the rows locally and reloads DoctorExperiList. It returns the insert
        /// result, which is false when nothing comes back, when offline or when an exception is
        /// caught.
        /// </summary>
        public async Task<bool> GetDoctorExperiDetails()
        {
            bool InsertStatus = false;
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(110);
                DoctorExperiList = await DoctorinfoDBServices.GetDocExperDetails(ApiConstants.LoginDoctorID);
                string url = ApiConstants.GetDoctorExperience;
                JObject jObject = new JObject();
                jObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                jObject.Add("LanguageType", "English");
                // ObjLastRefresh[0] needs a refresh row for ID 110; if it is missing, the
                // exception goes to the outer catch and false is returned.
                jObject.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    objDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsAPI(jObject, url);
                    try
                    {
                        if (objDoctorDetails.objDoctorExperienceList.Count > 0)
                        {
                            // The first returned row's RefreshDateTime becomes the stamp for the
                            // next incremental request.
                            var objlastref = new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = objDoctorDetails.objDoctorExperienceList[0].RefreshDateTime
                            };
                            await LastRefreshDBServices.UpdateLastRefreshapi(objlastref);
                        }
                        if (objDoctorDetails.objDoctorExperienceList.Count > 0)
                        {                            
                            InsertStatus = await DoctorinfoDBServices.InsertDocExpeDetailstoDB(objDoctorDetails.objDoctorExperienceList);
                            DoctorExperiList = await DoctorinfoDBServices.GetDocExperDetails(ApiConstants.LoginDoctorID);
                        }

                    }
                    catch (Exception ae)
                    {
                        var message = ae.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ae)
            {
                var message = ae.Message.ToString();
            }
            return InsertStatus;
        }

        /// <summary>
        /// Closes this modal page; the Cancel label and the back image button both call it.
        /// </summary>
        public async void GoToBackPage()
        {
            await Navigation.PopModalAsync();
        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Fills the View-mode labels from the first stored row with ExperID; nothing is shown when
        /// no row matches.
        /// </summary>
        public async void GetDoctorExperDetailsDb()
        {
            DoctorExperiListByID = await DoctorinfoDBServices.GetDocExperDetailsByID(ExperID);
            if (DoctorExperiListByID.Count > 0)
            {
                view_hospitalname.Text = DoctorExperiListByID[0].HospitalName;
                view_fromyearname.Text = DoctorExperiListByID[0].FromYear.ToString();
                view_toyearname.Text = DoctorExperiListByID[0].ToYear.ToString();
            }
        }
        private void OnCloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Switches the page from View to Edit in place. Setting IsNavigation first makes the
        /// reloaded pickers prefill from the stored row, and they are reloaded only when that row
        /// exists.
        /// </summary>
        private async void OnEditClicked(object sender, EventArgs e)
        {
            IsNavigation = "Edit";
            st_addexperi.IsVisible = true;
            st_viewexperi.IsVisible = false;
            btn_close.IsVisible = false;
            btn_edit.IsVisible = false;
            lbl_cancel.IsVisible = true;
            btn_save.IsVisible = true;
            cnt_pagename.Text = AppResources.editexperi;
            DoctorExperiListByID = await DoctorinfoDBServices.GetDocExperDetailsByID(ExperID);
            if (DoctorExperiListByID.Count > 0)
            {
                GetHospitalNamesFromDB();
                GetFromYear();
                GetToYear();
            }
        }
        /// <summary>
        /// In, for example, 2024 the loop makes 95 entries, from 2024 (ID 0) down to 1930 (ID 94).
        /// In Edit mode the stored year is shown as the picker title and preset in SelectedFromYear
        /// without setting SelectedIndex.
        /// </summary>
        public async void GetFromYear()
        {
            DoctorExperiListByID = await DoctorinfoDBServices.GetDocExperDetailsByID(ExperID);
            int startyear = DateTime.Now.Year;
            int i = 0;
            if (startyear > 0)
            {
                // Clearing first stops a second call, as from OnEditClicked, from doubling the
                // list.
                FromYearList.Clear();
                for (int year = startyear; year >= 1930; year--)
                {
                    cpic_fromyear.IsEnabled = true;
                    int Count = i++;
                    MasterDataModel m = new MasterDataModel();
                    m.ID = Count;
                    m.Title = year.ToString();
                    FromYearList.Add(m);
                }
                cpic_fromyear.ItemsSource = FromYearList;
            }
            if (IsNavigation == "Edit" && DoctorExperiListByID.Count > 0)
            {
                cpic_fromyear.IsEnabled = true;
                cpic_fromyear.Title = DoctorExperiListByID[0].FromYear.ToString();
                SelectedFromYear = DoctorExperiListByID[0].FromYear.ToString();
            }
        }
        /// <summary>
        /// Same list as GetFromYear, but it fills the leaving-year picker and presets
        /// SelectedToYear in Edit mode.
        /// </summary>
        public async void GetToYear()
        {
            DoctorExperiListByID = await DoctorinfoDBServices.GetDocExperDetailsByID(ExperID);
            int startyear = DateTime.Now.Year;
            int i = 0;
            if (startyear > 0)
            {
                ToYearList.Clear();
                for (int year = startyear; year >= 1930; year--)
                {
                    cpic_toyear.IsEnabled = true;
                    int Count = i++;
                    MasterDataModel m = new MasterDataModel();
                    m.ID = Count;
                    m.Title = year.ToString();
                    ToYearList.Add(m);
                }
                cpic_toyear.ItemsSource = ToYearList;
            }
            if (IsNavigation == "Edit" && DoctorExperiListByID.Count > 0)
            {
                cpic_toyear.IsEnabled = true;
                cpic_toyear.Title = DoctorExperiListByID[0].ToYear.ToString();
                SelectedToYear = DoctorExperiListByID[0].ToYear.ToString();
            }
        }
        
        /// <summary>
        /// Hides the activity indicator every time the page appears; SaveExperienceDetails turns it
        /// on only while it waits for the API.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
        }
        /// <summary>
        /// Reads the cached hospitals and the stored row. In Edit mode it only presets the picker
        /// title and the selected ID/name from the row and leaves the picker items as they are; in
        /// any other mode it rebuilds the picker items and HospitalNameMastersList.
        /// </summary>
        public async void GetHospitalNamesFromDB()
        {
            HospitalNamesFromDb = await MasterDBServices.GetHospitalNameMastersDb();
            DoctorExperiListByID = await DoctorinfoDBServices.GetDocExperDetailsByID(ExperID);
            if (IsNavigation == "Edit")
            {
                if (DoctorExperiListByID.Count > 0)
                {
                    cpic_HospiTypeList.IsEnabled = true;
                    cpic_HospiTypeList.Title = DoctorExperiListByID[0].HospitalName.ToString();
                    SelectedHospitalID = DoctorExperiListByID[0].HospitalID;
                    SelectedHospitalName = DoctorExperiListByID[0].HospitalName;
                }
            }
            else
            { 
                // Clearing both together keeps the picker's item positions aligned with
                // HospitalNameMastersList.
                cpic_HospiTypeList.Items.Clear();
                HospitalNameMastersList.Clear();
                foreach (var opts in HospitalNamesFromDb)
                {
                    cpic_HospiTypeList.IsEnabled = true;
                    MasterDataModel m = new MasterDataModel();
                    m.ID = opts.HospitalID;
                    m.Title = opts.HospitalName;
                    cpic_HospiTypeList.Items.Add(m.Title);
                    HospitalNameMastersList.Add(m);
                }
            }
        }
        /// <summary>
        /// Fills the picker from the database at once, then asks the API for the hospital names
        /// changed since the refresh stamp stored for API ID 107. When some are returned, it saves
        /// the first entry's stamp, stores the names and rebuilds the picker.
        /// </summary>
        public async void GetHospitalNameMasters()
        {
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(107);
            GetHospitalNamesFromDB();
            string strhospname= ApiConstants.GetHospitalNamesList;
            JObject jObject = new JObject();
            // HospitalID 0 is sent together with the stored refresh stamp.
            jObject.Add("HospitalID", 0);
            jObject.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
            // The connection is checked again because it can drop after the constructor's check.
            if (CheckInternet.IsConnecttoNET())
            {
                HospitalNameMastersApi = await MasterApiServices.GetAllMasterDataApiStatic(jObject, strhospname);
                try
                {
                    if (HospitalNameMastersApi.objHospitalNamesList.Count > 0)
                    {
                        var objlastref = new lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = HospitalNameMastersApi.objHospitalNamesList[0].RefreshDateTime
                        };
                        await LastRefreshDBServices.UpdateLastRefreshapi(objlastref);
                        await MasterDBServices.InsertHospitalNameMasterAsync(HospitalNameMastersApi.objHospitalNamesList);
                        GetHospitalNamesFromDB();
                    }
                }
                catch (Exception ae)
                {
                    var message = ae.Message.ToString();
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
            
        }
        private void OnSaveClicked(object sender, EventArgs args)
        {
            SaveDetailsValidations();
        }
        /// <summary>
        /// The checks run in order: hospital, join year, leaving year, range, connection. Only the
        /// first failure is reported. Example: from "2015" and to "2015" passes the presence checks
        /// but fails the strict range check.
        /// </summary>
        public void SaveDetailsValidations()
        {
            {
                if (SelectedHospitalID != 0 && SelectedHospitalName != "")
                {
                    // "Select Year" is the placeholder text that the handlers put back on a
                    // cleared picker.
                    if (SelectedFromYear != "" && !SelectedFromYear.Contains("Select Year"))
                    {
                        if (SelectedToYear != "" && !SelectedToYear.Contains("Select Year"))
                        {
                            // Both values are year strings taken from the picker lists or the
                            // stored row; "0" fails the strict check, since no listed join year is
                            // below 0.
                            if (int.Parse(SelectedFromYear) < int.Parse(SelectedToYear))
                            {
                                if (CheckInternet.IsConnecttoNET())
                                {
                                    SaveExperienceDetails();
                                }
                                else
                                {
                                    btn_save.IsEnabled = true;
                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                }
                            }
                            else
                            {
                                DisplayAlert(AppResources.alert, "To Year should be greater than the From Year", AppResources.ok);
                            }
                        }
                        else
                        {
                            DisplayAlert(AppResources.alert, "Please select To Year", AppResources.ok);
                        }
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, "Please select From Year", AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, "Please select hospital", AppResources.ok);
                }

            }
        }
        /// <summary>
        /// Builds the save request, then calls the API with the loader shown; nothing is sent
        /// unless a doctor is logged in (LoginDoctorID &gt; 0).
        /// </summary>
        public async void SaveExperienceDetails()
        {
            try
            {                
                string url = ApiConstants.SaveDoctorExperience;
                JObject jObject = new JObject();
                if (ApiConstants.LoginDoctorID > 0)
                {
                    int ExperienceID = 0;
                    // Edit sends the existing ID so that row is changed; otherwise ExperID is
                    // reset and 0 is sent.
                    if (IsNavigation == "Edit")
                    {
                        ExperienceID = ExperID;
                    }
                    else
                    {
                        ExperID = 0;
                        ExperienceID = ExperID;
                    }
                    jObject.Add("DoctorExperienceID", ExperienceID);
                    jObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                    jObject.Add("HospitalID", SelectedHospitalID);
                    // The years are sent as the strings held in the Selected* fields.
                    jObject.Add("FromYear", SelectedFromYear);
                    jObject.Add("ToYear", SelectedToYear);
                    jObject.Add("HospitalName", SelectedHospitalName);
                    jObject.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // Showing the loader and disabling Save stops repeated taps while the
                            // request is in flight.
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            btn_save.IsEnabled = false;
                            Response = await DoctorinfoApiServices.SaveDoctorDetailsApi(jObject, url);
                            if (Response.IsSuccessful)
                            {
                                // The local copy is refreshed before the page closes, so screens
                                // that read the experience list from the database see the saved
                                // entry.
                                await GetDoctorExperiDetails();
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_save.IsEnabled = true;
                                // The static mode and ID are reset so the next instance of this
                                // page does not inherit them.
                                ExperID = 0;
                                IsNavigation = "";
                                await DisplayAlert("Success", "Experience Added Successfully...", AppResources.ok);
                                await Navigation.PopModalAsync();
                            }
                            else
                            {
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_save.IsEnabled = true;
                                // On a failed save the page stays open with its values, and the
                                // server's error message is shown.
                                await DisplayAlert("Failed", Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception e)
                        {
                            // On an exception the controls are restored without any alert, so the
                            // user can try again.
                            var message = e.Message.ToString();
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_save.IsEnabled = true;
                        }
                    }
                    else
                    {
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        btn_save.IsEnabled = true;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }

            }
            catch(Exception e)
            {
                var message = e.Message.ToString();
                // Outer failures, such as an error while building the request, show a generic
                // error and re-enable Save.
                await DisplayAlert(AppResources.error, "Experience Adding Failed,try again...", AppResources.ok);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                btn_save.IsEnabled = true;
            }
        }
    }
}

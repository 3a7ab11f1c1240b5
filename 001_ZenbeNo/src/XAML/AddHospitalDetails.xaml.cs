/*
 * Lets a logged-in doctor view, add, edit or delete one hospital association on a modal page. The
 * page mode comes from the static IsNavigation: "View" shows the stored record read-only, "Edit"
 * loads it into the form, and any other value gives an empty add form. Hospital names for the
 * picker come from the local master table, and are refreshed from the web API when online. Saves
 * and deletes go to the server first; after a save the doctor's association list is pulled back
 * into the local database, and after a delete the local row is removed. The modal page then
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Utils;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.PCLUtils;

using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddHospitalDetails : ContentPage
    {

        /// <summary>
        /// Backing list for the picker, pairing each shown title with its hospital ID. The picker's
        /// SelectedIndexChanged handler searches it by title to find the ID.
        /// </summary>
        public ObservableCollection<MasterDataModel> HospitalMastersList { get; set; }
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        AllMasterDataModel HospitalMastersApi = new AllMasterDataModel();
        /// <summary>
        /// Hospital master rows read from the local database. GetHospitalNamesFromDB copies them
        /// into the picker and into HospitalMastersList.
        /// </summary>
        public List<doctormasters> HospitalNamesFromDb = new List<doctormasters>();
        /// <summary>
        /// SelectedHospitalID 0 together with SelectedHospitalName "" means nothing is chosen;
        /// SaveDetailsValidations rejects a save in that state.
        /// </summary>
        public int SelectedHospitalID = 0;
        public string SelectedHospitalName = "";
        /// <summary>
        /// These three fields are static, so every instance of this page shares them. The
        /// constructor overwrites all three each time a page is built.
        /// </summary>
        public static bool IsSelfClinic = false;
        /// <summary>
        /// The association ID of the record being viewed or edited. SaveHospitalDetails resets it
        /// to 0 when adding.
        /// </summary>
        public static int HospId = 0;
        /// <summary>
        /// Page mode: "View", "Edit" or anything else for add. It is set by the constructor, and
        /// later by OnEditClicked or a successful delete.
        /// </summary>
        public static string IsNavigation = "";
        /// <summary>
        /// Holds the result of the most recent save or delete call to the server.
        /// </summary>
        WebAPICommonResponse Response = new WebAPICommonResponse();
        /// <summary>
        /// The local rows for HospId, reloaded before each use so that the view, edit and delete
        /// code read current data.
        /// </summary>
        List<doctorhospassocdetails> DoctorHospiListByID = new List<doctorhospassocdetails>();
        List<doctorhospassocdetails> DoctorHospiList = new List<doctorhospassocdetails>();
        DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();
        /// <summary>
        /// id is the association to show or edit, and name is the page mode. The picker stays
        /// disabled until a data load enables it: a load turns it on when it adds hospital names,
        /// or in edit mode when it finds the record.
        /// </summary>
        public AddHospitalDetails(int id, string name)
        {
            InitializeComponent();
            this.BindingContext = this;
            HospId = id;
            IsNavigation = name;
            IsSelfClinic = false;
            // The cancel label and the back button both close this modal page without saving.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {

                GoToBackPage();

            };
            lbl_cancel.GestureRecognizers.Add(tapGestureRecognizer);

            imv_back.Clicked += (s, e) =>
            {
                GoToBackPage();
            };
            cpic_hospname.IsEnabled = false;
            // View mode shows the read-only panel with Delete, Edit and Close. Any other mode
            // shows the input form with Cancel and Add.
            if (IsNavigation == "View")
            {
                st_viewhospi.IsVisible = true;
                st_addhospi.IsVisible = false;
                GetDoctorHospDetailsDb();
                btn_delte.IsVisible = true;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;
                lbl_cancel.IsVisible = false;
                btn_addnew.IsVisible = false;

            }
            else
            {
                st_viewhospi.IsVisible = false;
                st_addhospi.IsVisible = true;
                btn_delte.IsVisible = false;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;
                lbl_cancel.IsVisible = true;
                btn_addnew.IsVisible = true;
            }
            // The list is created before the hospital names are loaded, because
            // GetHospitalNamesFromDB adds items to it.
            HospitalMastersList = new ObservableCollection<MasterDataModel>();
            // When online, the names are refreshed from the API, and the cached names are shown
            // first. When offline, only the local master table is used.
            if (CheckInternet.IsConnecttoNET())
            {
                GetHospitalNameMasters();
            }
            else
            {
                GetHospitalNamesFromDB();
            }
            // Maps the chosen picker title back to its hospital ID. The title "Others" shows and
            // enables the free-text hospital name entry. Any other title hides that entry and
            // clears its text, so a value typed earlier is not sent with a named hospital. The
            // loop stops at the first title that matches.
            cpic_hospname.SelectedIndexChanged += async (c, e) =>
             {
                 var selectedItemIndex = cpic_hospname.SelectedIndex;
                 var TitleName = cpic_hospname.Items[selectedItemIndex];
                 DoctorHospiListByID = await DoctorinfoDBServices.GetDocHosAssocDetailsByID(HospId);
                 foreach (var item in HospitalMastersList)
                 {
                     if (item.Title == TitleName)
                     {
                         if (item.Title == "Others")
                         {
                             cent_hospname.IsVisible = true;
                             cent_hospname.IsEnabled = true;
                             SelectedHospitalID = item.ID;
                             SelectedHospitalName = item.Title;
                         }
                         else
                         {
                             cent_hospname.IsVisible = false;
                             cent_hospname.IsEnabled = false;
                             cent_hospname.Text = "";
                             SelectedHospitalID = item.ID;
                             SelectedHospitalName = item.Title;
                         }
                         break;
                     }

                 }
             };
        }
        /// <summary>
        /// Fills the read-only view from the first local row for HospId. SelfClinic is a bool, so
        /// it is shown as "True" or "False". If no row exists, the labels are left unchanged.
        /// </summary>
        public async void GetDoctorHospDetailsDb()
        {
            DoctorHospiListByID = await DoctorinfoDBServices.GetDocHosAssocDetailsByID(HospId);
            if (DoctorHospiListByID.Count > 0)
            {
                view_hospitalname.Text = DoctorHospiListByID[0].DoctorDefineHospitalName;
                view_selfcliname.Text = DoctorHospiListByID[0].SelfClinic.ToString();
            }

        }
        /// <summary>
        /// In edit mode, fills the form from the stored record. The picker's Title is set to the
        /// stored hospital name and the stored ID and name are preselected. No picker items are
        /// added in this mode. In other modes, the picker is filled from the master table.
        /// </summary>
        public async void GetHospitalNamesFromDB()
        {
            HospitalNamesFromDb = await MasterDBServices.GetHospitalNameMastersDb();
            DoctorHospiListByID = await DoctorinfoDBServices.GetDocHosAssocDetailsByID(HospId);
            if (IsNavigation == "Edit")
            {
                if (DoctorHospiListByID.Count > 0)
                {
                    cpic_hospname.IsEnabled = true;
                    // Records whose hospital name contains "Others" show the doctor's own hospital
                    // name in the free-text entry.
                    if (DoctorHospiListByID[0].HospitalName.Contains("Others"))
                    {
                        cpic_hospname.Title = DoctorHospiListByID[0].HospitalName;
                        cent_hospname.IsVisible = true;
                       cent_hospname.IsEnabled = true;
                        cent_hospname.Text = DoctorHospiListByID[0].DoctorDefineHospitalName;
                    }
                    else
                    {
                       
                        cpic_hospname.Title = DoctorHospiListByID[0].HospitalName;
                        cent_hospname.IsVisible = false;
                        cent_hospname.IsEnabled = false;
                       
                    }
                    swt_toggle.IsToggled = DoctorHospiListByID[0].SelfClinic;
                    SelectedHospitalID = DoctorHospiListByID[0].HospitalID;
                    SelectedHospitalName = DoctorHospiListByID[0].HospitalName;
                }
            }
            else
            {
                // This method can run more than once, because GetHospitalNameMasters calls it
                // before and after the API refresh. A title already in the picker is skipped, so
                // names are not duplicated. With a duplicate title, the first ID seen is the one
                // kept.
                foreach (var item in HospitalNamesFromDb)
                {
                    cpic_hospname.IsEnabled = true;
                    MasterDataModel objHospitialMaster = new MasterDataModel();
                    objHospitialMaster.ID = item.HospitalID;
                    objHospitialMaster.Title = item.HospitalName;
                    if (cpic_hospname.Items.Contains(objHospitialMaster.Title))
                        continue;
                    cpic_hospname.Items.Add(objHospitialMaster.Title);
                    HospitalMastersList.Add(objHospitialMaster);
                }
            }
            
        }

        /// <summary>
        /// Handler for the Close button in view mode. It closes the page without changing data.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Switches the page from view to edit mode. OnAppearing is called by hand here so that the
        /// page title changes to the edit caption. The record is then reloaded, and the form is
        /// filled only if the record still exists locally.
        /// </summary>
        async void OnEditClicked(object sender, EventArgs e)
        {
            IsNavigation = "Edit";
            st_addhospi.IsVisible = true;
            st_viewhospi.IsVisible = false;
            btn_delte.IsVisible = false;
            btn_close.IsVisible = false;
            btn_edit.IsVisible = false;
            lbl_cancel.IsVisible = true;
            btn_addnew.IsVisible = true;
            OnAppearing();
            DoctorHospiListByID = await DoctorinfoDBServices.GetDocHosAssocDetailsByID(HospId);
            if (DoctorHospiListByID.Count > 0)
            {
                GetHospitalNamesFromDB();
            }
        }
        /// <summary>
        /// Performs an incremental refresh of the hospital master list. The cached names are loaded
        /// into the picker first. The stored refresh time (last-refresh row with API id 107) is
        /// then sent so that the server can return only changes. When the server returns at least
        /// one row, the first row's RefreshDateTime becomes the new stored refresh time, the rows
        /// are written to the local table, and the picker is reloaded. Title de-duplication in
        /// GetHospitalNamesFromDB keeps the reload from adding titles that are already listed.
        /// </summary>
        public async void GetHospitalNameMasters()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(107);
            GetHospitalNamesFromDB();

            string Url = ApiConstants.GetHospitalNamesList;

            JObject WebApiDATA = new JObject();
            WebApiDATA.Add("HospitalID", 0);
            // ObjLastRefresh[0] is read without a count check, so a last-refresh row for API id
            // 107 must already exist.
            WebApiDATA.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
            if (CheckInternet.IsConnecttoNET())
            {
               
                HospitalMastersApi = await MasterApiServices.GetAllMasterDataStatic(WebApiDATA, Url);
                try
                {
                    if (HospitalMastersApi.objHospitalNamesList.Count > 0)
                    {
                        var refreshstatus = await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = HospitalMastersApi.objHospitalNamesList[0].RefreshDateTime });
                        var HospitalMastersDb = await MasterDBServices.InsertHospitalNameMasterAsync(HospitalMastersApi.objHospitalNamesList);
                        GetHospitalNamesFromDB();
                    }
                }
                catch (Exception ex)
                {
                    // Errors in the refresh-and-insert step are swallowed, which leaves the picker
                    // with the cached names.
                    ex.Message.ToString();
                }
            }
            else
            {
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Keeps the static IsSelfClinic in step with the switch; SaveHospitalDetails reads that
        /// flag.
        /// </summary>
        void OnSwitchToggled(System.Object sender, ToggledEventArgs e)
        {
            // Switch Toggled Properties
            IsSelfClinic = e.Value;
        }
        public void GoToBackPage()
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Handler for the Add button. All checks and the save itself are done in
        /// SaveDetailsValidations.
        /// </summary>
        void OnSaveClicked(object sender, EventArgs args)
        {
            SaveDetailsValidations();
        }
        /// <summary>
        /// Checks the form before saving. Example: with no picker choice (ID 0), the user sees
        /// "Please select hospital". If hospital ID 6 or the title "Others" is chosen, the
        /// free-text name must hold at least one non-blank character; a name of only spaces fails
        /// the IsNullOrWhiteSpace test. A named hospital needs no text. Either valid path saves
        /// only when online.
        /// </summary>
        public void SaveDetailsValidations()
        {

            if (SelectedHospitalID != 0 && SelectedHospitalName != "")
            {
                if (SelectedHospitalID == 6 || SelectedHospitalName == "Others")
                {
                    if (cent_hospname.Text != "" && cent_hospname.Text != null && !String.IsNullOrWhiteSpace(cent_hospname.Text))
                    {
                        try
                        {
                            if (cent_hospname.Text.Length > 0)
                            {
                                if (CheckInternet.IsConnecttoNET())
                                {
                                    SaveHospitalDetails();
                                }
                                else
                                {
                                    // Re-enables Add when offline, so the user can retry after the
                                    // connection returns.
                                    btn_addnew.IsEnabled = true;
                                    DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                                }
                            }
                            else
                            {
                                DisplayAlert(Resx.AppResources.alert, "Please enter hospital name", Resx.AppResources.ok);
                            }
                        }
                        catch(Exception e)
                        {
                            e.Message.ToString();
                            DisplayAlert(Resx.AppResources.alert, "Please enter hospital name", Resx.AppResources.ok);
                        }



                    }
                    else
                    {
                        DisplayAlert(Resx.AppResources.alert, "Please enter hospital name", Resx.AppResources.ok);

                        return;
                    }
                }
                else
                {
                    if (CheckInternet.IsConnecttoNET())
                    {
                        SaveHospitalDetails();
                    }
                    else
                    {
                        btn_addnew.IsEnabled = true;
                        DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                    }
                }
            }
            else
            {
                DisplayAlert(Resx.AppResources.alert, "Please select hospital", Resx.AppResources.ok);

            }
        }

        /// <summary>
        /// Posts the association to the server. It only runs when ApiConstants.LoginDoctorID is
        /// above 0. Example: editing HospId 42 sends HospitalAssociationID 42. Adding first resets
        /// HospId to 0, then sends 0. The free-text name is sent with its trailing spaces removed,
        /// so "City Care  " becomes "City Care". A null entry is sent as "".
        /// </summary>
        public async void SaveHospitalDetails()
        {

            try
            {
                string Url = ApiConstants.SaveDoctorHospitalAssociation;
                JObject WebApiDATA = new JObject();
                if (ApiConstants.LoginDoctorID > 0)
                {
                    int hospitalAssociationId = 0;
                    if (IsNavigation == "Edit")
                    {
                        hospitalAssociationId = HospId;
                    }
                    else
                    {
                        HospId = 0;
                        hospitalAssociationId = HospId;
                    }
                    // Null text is turned into "" here, so the TrimEnd call in the request
                    // building cannot fail on null.
                    if (cent_hospname.Text == null || cent_hospname.Text.TrimEnd(' ') == "")
                    {
                        cent_hospname.Text = "";
                    }
                    WebApiDATA.Add("HospitalAssociationID", hospitalAssociationId);
                    WebApiDATA.Add("DoctorID", ApiConstants.LoginDoctorID);
                    WebApiDATA.Add("HospitalID", SelectedHospitalID);
                    WebApiDATA.Add("SelfClinic", IsSelfClinic);
                    WebApiDATA.Add("HospitalText", cent_hospname.Text.TrimEnd(' '));
                    WebApiDATA.Add("UpdatedBy", ApiConstants.LoginDoctorID);

                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // The loader is shown and Add is disabled while the request runs, so
                            // the form cannot be submitted twice.
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            btn_addnew.IsEnabled = false;
                            Response = await DoctorinfoApiServices.SaveDoctorDetailsApi(WebApiDATA, Url);
                            // After a successful save, the doctor's association list is pulled
                            // from the server into the local table before the page closes. This
                            // lets the calling page read the new record locally. The same success
                            // message is shown for both adds and edits.
                            if (Response.IsSuccessful)
                            {
                                
                                await GetDoctorHosAssDetails();
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                await DisplayAlert("Success", "Hospital Added Successfully...", Resx.AppResources.ok);
                                await Navigation.PopModalAsync();
                            }
                            else
                            {
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_addnew.IsEnabled = true;
                                // On a failed save the page stays open with Add re-enabled and
                                // shows the server's error text.
                                await DisplayAlert("Failed", Response.ErrorMessage.ToString(), Resx.AppResources.ok);
                            }
                            
                           
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_addnew.IsEnabled = true;
                        }
                    }
                    else
                    {
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        btn_addnew.IsEnabled = true;
                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);


                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert(Resx.AppResources.error, "Hospital Adding Failed,try again...", Resx.AppResources.ok);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                btn_addnew.IsEnabled = true;
            }
        }
        /// <summary>
        /// Hides the loader every time the page appears. It also sets the page title from the mode;
        /// OnEditClicked calls this method to switch the title to the edit caption.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            if (IsNavigation == "View")
            {
                Title = Resx.AppResources.viewhospi;
            }
            else if (IsNavigation == "Edit")
            {
                Title = Resx.AppResources.edithospi;
            }
            else
            {
                Title = Resx.AppResources.addhospi;
            }

        }
        /// <summary>
        /// Syncs the logged-in doctor's hospital associations from the server into the local
        /// database. It uses the stored refresh time of the last-refresh row with API id 107's
        /// sibling row, id 112, and requests English-language data. It returns true only when the
        /// server sent at least one row and the local insert reported success. It returns false
        /// when the result is empty, when the device is offline, or when an exception is caught.
        /// </summary>
        public async Task<bool> GetDoctorHosAssDetails()
        {
            bool InsertStatus = false;
            try
            {
                // ObjLastRefresh[0] is read without a count check. Any exception here, including a
                // missing row, is caught below and gives false.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(112);
                DoctorHospiList = await DoctorinfoDBServices.GetDocHosAssocDetails(ApiConstants.LoginDoctorID);
                string Url = ApiConstants.GetDoctorHospitalAssociation;
                JObject WebApiDATA = new JObject();


                WebApiDATA.Add("DoctorID", ApiConstants.LoginDoctorID);
                WebApiDATA.Add("LanguageType", "English");
                WebApiDATA.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    
                    objDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsAPI(WebApiDATA, Url);
                    // The newest refresh time is taken from the first returned row and saved
                    // before the rows are inserted.
                    if (objDoctorDetails.objDoctorHospitalAssociationList.Count > 0)
                    {
                        var refreshstatus = await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = objDoctorDetails.objDoctorHospitalAssociationList[0].RefreshDateTime });

                    }
                    if (objDoctorDetails.objDoctorHospitalAssociationList.Count > 0)
                    {
                        InsertStatus = await DoctorinfoDBServices.InsertDocHospitalDetailstoDB(objDoctorDetails.objDoctorHospitalAssociationList);
                        // The list is read again after the insert, so DoctorHospiList holds the
                        // merged local data.
                        DoctorHospiList = await DoctorinfoDBServices.GetDocHosAssocDetails(ApiConstants.LoginDoctorID);
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

            }
            return InsertStatus;
        }
        /// <summary>
        /// Removes the local association row with the given ID. ExecuteAsync's task is stored in
        /// ctask1 and not awaited. Status therefore becomes true as soon as the call returns its
        /// task, and the catch only sees exceptions thrown while starting the call.
        /// </summary>
        public bool UpdateDoctorHospitalDetails(int id)
        {
            bool Status = false;
            try
            {
                var ctask1 = App.Database.DBConnection().ExecuteAsync("delete from doctorhospassocdetails where DoctorHospitalAssociationID = ?", id);
                Status = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Status = false;
            }
            return Status;
        }
        /// <summary>
        /// Deletes the association after the user confirms. The server is called first with the
        /// association ID taken from the local row. The local row is removed only after the server
        /// reports success. If no local row exists for HospId, nothing is sent and no message is
        /// shown.
        /// </summary>
        async void OnDeleteClicked(object sender, EventArgs e)
        {
            var confirm = await DisplayAlert(Resx.AppResources.alert, "Do you want to delete this Hospital Details?", Resx.AppResources.yes, Resx.AppResources.no);
            if (confirm)
            {
                try
                {
                    DoctorHospiListByID = await DoctorinfoDBServices.GetDocHosAssocDetailsByID(HospId);
                    string Url = ApiConstants.DeleteDoctorHospitalAssociation;
                    JObject WebApiDATA = new JObject();
                    if (DoctorHospiListByID.Count > 0)
                    {
                        WebApiDATA.Add("DoctorHospitalAssociationID", DoctorHospiListByID[0].DoctorHospitalAssociationID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_loader.IsRunning = true;
                                ai_loader.IsVisible = true;
                                ai_loader.IsEnabled = true;
                                btn_delte.IsEnabled = false;
                                Response = await DoctorinfoApiServices.SaveDoctorDetails(WebApiDATA, Url);
                                if (Response.IsSuccessful)
                                {
                                    UpdateDoctorHospitalDetails(DoctorHospiListByID[0].DoctorHospitalAssociationID);
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    btn_delte.IsEnabled = true;
                                    // The mode is cleared before the page closes, because
                                    // IsNavigation is static and would otherwise still read "View"
                                    // for other code that checks it.
                                    IsNavigation = "";
                                    await DisplayAlert("Success", "Hospital Deleted Successfully ...", Resx.AppResources.ok);
                                    await Navigation.PopModalAsync();

                                }
                                else
                                {
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    btn_delte.IsEnabled = true;
                                    // On a server failure the page stays open with Delete
                                    // re-enabled, so the user can try again.
                                    await DisplayAlert("Failed", Response.ErrorMessage.ToString(), Resx.AppResources.ok);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_delte.IsEnabled = true;
                            }
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_delte.IsEnabled = true;
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);


                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    await DisplayAlert(Resx.AppResources.error, "Hospital Deleting Failed,try again...", Resx.AppResources.ok);
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                }
            }



        }
    }
}

/*
 * Runs a modal page where the logged-in doctor adds, views, edits or deletes one contact number.
 * The constructor stores a contact ID and a mode string in static fields, and the later methods
 * read both. In "View" mode the page shows a read-only summary loaded from the local database; in
 * any other mode it shows the entry form. The contact-type and country-code pickers are filled
 * from local master tables, and when the device is online the master data is first refreshed from
 * the web API from the last-refresh time stored per API ID, then reloaded from the database. Save
 * and delete go through the web API; afterwards the local contact table is resynced or the deleted
 * row is removed, and the page pops itself.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.WebAPI.WebApiServices;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models;
using System.Collections.ObjectModel;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.DataBase.MasterTables;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddContactDetails : ContentPage
    {
        /// <summary>
        /// Static, so it is shared by every instance: it holds the ID passed to the latest
        /// constructor, and SaveContactDetails resets it to 0 when posting a new contact.
        /// </summary>
        public static int ContId = 0;
        /// <summary>
        /// Mode string read across the page: "View" shows the read-only panel, "Edit" makes the
        /// list loaders prefill from the stored contact and makes save send the existing ID, and
        /// any other value, including the empty string set after a successful save or delete,
        /// counts as add mode.
        /// </summary>
        public static string IsNavigation = "";
        /// <summary>
        /// IDs of the current picker choices; 0 means nothing is chosen, and SaveDetailsValidations
        /// refuses to save in that case.
        /// </summary>
        public int SelectedContTypeID = 0, SelectedCountryCodeID = 0;

		/// <summary>
		/// Picker rows as ID and title pairs; the selection handlers map the picked title text back
		/// to an ID through these collections, so they must hold the same titles, in the same
		/// order, as the picker items.
		/// </summary>
		public ObservableCollection<ZenbeNo.Models.MasterDataModel> ContactTypeMastersList { get; set; }
        public ObservableCollection<ZenbeNo.Models.MasterDataModel> CountryCodeMastersList { get; set; }
        /// <summary>
        /// Result of the last country-code master API call; its objCountryCodeList feeds the local
        /// country-code table.
        /// </summary>
        AllMasterDataModel CountryCodeMastersApi = new AllMasterDataModel();
        /// <summary>
        /// Result of the last contact-type master API call; its objContactTypeList feeds the local
        /// contact-type table.
        /// </summary>
        AllMasterDataModel ContactTypeMastersApi = new AllMasterDataModel();
        /// <summary>
        /// Rows read from the local master tables, which are then copied into the pickers and the
        /// observable lists.
        /// </summary>
        public List<contacttypemasters> ContactTypeListDb = new List<contacttypemasters>();
        public List<countrycodemasters> CountryCodeListDb = new List<countrycodemasters>();
        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// Country code text sent as CountryCode in the save request, next to
        /// SelectedCountryCodeID.
        /// </summary>
        public string SelectedCountryCode = "";

        /// <summary>
        /// Response of the latest save or delete call; its IsSuccessful flag decides whether the
        /// page closes or shows the server's error message.
        /// </summary>
        WebAPICommonResponse Response = new WebAPICommonResponse();
        /// <summary>
        /// Local rows for ContId, read again from the database by most methods just before they use
        /// it.
        /// </summary>
        List<doctorcontactdetails> DoctorContactListByID = new List<doctorcontactdetails>();
        /// <summary>
        /// The logged-in doctor's full local contact list, read before and after the sync in
        /// GetDoctorContactDetails.
        /// </summary>
        List<doctorcontactdetails> DoctorContactList = new List<doctorcontactdetails>();
        /// <summary>
        /// Contact details returned by the sync API call in GetDoctorContactDetails.
        /// </summary>
        DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();

        /// <summary>
        /// Builds the page for contact id in the mode given by name. The page is its own binding
        /// context, so the XAML can bind to its public collections. The contact-type picker starts
        /// disabled and is enabled once a loader adds items or takes its edit branch.
        /// </summary>
        public AddContactDetails(int id, string name)
		{           
			InitializeComponent();
            this.BindingContext = this;
            cpic_ContTypeList.IsEnabled = false;
            AddContactDetails.ContId = id;
            AddContactDetails.IsNavigation = name;
            CountryCodeMastersList = new ObservableCollection<ZenbeNo.Models.MasterDataModel>();
            ContactTypeMastersList = new ObservableCollection<ZenbeNo.Models.MasterDataModel>();
            // Online, the two master-data methods each fill the pickers from the database first
            // and then refresh from the API; offline, only the local tables are read. These are
            // async void calls that are not awaited, so the constructor sets up visibility and
            // handlers while they run.
            if (CheckInternet.IsConnecttoNET())
            {
                GetContactTypeMasterData();
                GetCountryCodeMasterData();
            }
            else
            {
                GetContactTypeListFromDB();
                GetCountryCodeListFromDB();
            }
            // View mode shows the summary panel with its delete, edit and close buttons, and loads
            // the summary text from the database; the other modes show the form with its cancel
            // and save controls.
            if (AddContactDetails.IsNavigation == "View")
            {
                this.st_viewcontact.IsVisible = true;
                this.st_addcontact.IsVisible = false;
                GetDoctorContactDetailsDb();
                this.btn_delte.IsVisible = true;
                this.btn_edit.IsVisible = true;
                this.btn_close.IsVisible = true;
                this.lbl_cancel.IsVisible = false;
                this.btn_addnew.IsVisible = false;
            }
            else
            {
                this.st_viewcontact.IsVisible = false;
                this.st_addcontact.IsVisible = true;
                this.btn_delte.IsVisible = false;
                this.btn_edit.IsVisible = false;
                this.btn_close.IsVisible = false;
                this.lbl_cancel.IsVisible = true;
                this.btn_addnew.IsVisible = true;
            }
            // Maps the chosen contact-type title back to its master ID by matching on Title, so if
            // two entries share a title the first one wins. A negative index, as seen when the
            // picker items are cleared, is ignored.
            this.cpic_ContTypeList.SelectedIndexChanged += async (object c, EventArgs e) =>
             {           
                     int Catselectedindex =this.cpic_ContTypeList.SelectedIndex;
                     if (Catselectedindex < 0) return;
                     var Catselectedtitle = this.cpic_ContTypeList.Items[Catselectedindex];
                     DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
                     var result = ContactTypeMastersList.ToList().FirstOrDefault(x => x.Title == Catselectedtitle);
                     if (result != null)
                     {
                         this.SelectedContTypeID = result.ID;
                     }
               
             };
            // Same title-to-ID mapping for country codes. It keeps both the ID and the title text,
            // and save sends both.
            this.cpic_countrycode.SelectedIndexChanged += async (object c, EventArgs e) =>
            {
                int Catselectedindex = this.cpic_countrycode.SelectedIndex;
                if (Catselectedindex < 0) return;
                var Catselectedtitle = this.cpic_countrycode.Items[Catselectedindex];
                DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
                var result = CountryCodeMastersList.ToList().FirstOrDefault(x => x.Title == Catselectedtitle);
                if (result != null)
                {
                    this.SelectedCountryCodeID = result.ID;
                    this.SelectedCountryCode = result.Title;
                }

            };

            // The cancel label and the back image button both close the modal page without saving.
            TapGestureRecognizer cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += (s, e) =>
            {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(cancelTap);
            imv_back.Clicked += (s, e) => { GoToBackPage(); };

            // Caps the mobile entry at 10 characters. Below 10, the text is written back
            // unchanged. At exactly 10 the entry loses focus. At 11 the last character is dropped
            // and focus is released; for example, "55512345678" becomes "5551234567". Longer text,
            // such as pasted input, only loses focus. The TextChanged handler is attached inside
            // the Focused handler, each time the entry gains focus.
            this.cent_mobile.Focused += (object sender, FocusEventArgs e) =>
            {
                cent_mobile.TextChanged += (sendr, xe) =>
                {
                    int cntNumber = 10;
                    if (this.cent_mobile.Text.Length < cntNumber)
                    {
                        string Nber10 = this.cent_mobile.Text;
                        this.cent_mobile.Text = Nber10;
                    }
                    else
                    {
                        if (this.cent_mobile.Text.Length == 11)
                        {
                            string Nber11 = this.cent_mobile.Text;
                            int i = Nber11.Length;
                            this.cent_mobile.Text = Nber11.Remove(i - 1);
                            this.cent_mobile.Unfocus();
                        }
                        else
                        {
                            this.cent_mobile.Unfocus();
                        }
                    }
                };
          } ;
        }
		/// <summary>
		/// Closes the modal page without saving anything.
		/// </summary>
		private void OnCancelClicked(object sender, EventArgs e)
		{
            this.Navigation.PopModalAsync();
        }
        public void GoToBackPage()
        {
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Loads country codes from the local table. In edit mode the picker items are not rebuilt:
        /// the picker Title shows the stored code, and the selected ID, code and mobile number are
        /// prefilled from the first local row for ContId, so save can proceed without touching the
        /// picker. Otherwise the picker items and CountryCodeMastersList are rebuilt together in
        /// the same order, so a picker index and a list position point to the same entry.
        /// </summary>
        public async void GetCountryCodeListFromDB()
        {
            CountryCodeListDb = await MasterDBServices.GetCountryCodeDetails();
            DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
            if (AddContactDetails.IsNavigation == "Edit")
            {
                cpic_countrycode.IsEnabled = true;
                cpic_countrycode.Title = DoctorContactListByID[0].CountryCode.ToString();
                this.cent_mobile.Text = DoctorContactListByID[0].ContactNumber;
                this.SelectedCountryCodeID = DoctorContactListByID[0].CountryID;
                this.SelectedCountryCode = DoctorContactListByID[0].CountryCode;

            }
            else
            {
                // Both lists are cleared before the rebuild, because this method runs again after
                // the API refresh and would otherwise duplicate every entry.
                cpic_countrycode.Items.Clear();
                CountryCodeMastersList.Clear();
                foreach (var item in CountryCodeListDb)
                {
                    cpic_countrycode.IsEnabled = true;
                    MasterDataModel objCountryCodeMasters = new MasterDataModel();
                    objCountryCodeMasters.ID = item.CountryID;
                    objCountryCodeMasters.Title = item.CountryCodes;
                    cpic_countrycode.Items.Add(objCountryCodeMasters.Title);
                    CountryCodeMastersList.Add(objCountryCodeMasters);
                }
            }
            
        }
        /// <summary>
        /// Loads contact types from the local table. In edit mode the picker Title shows the stored
        /// type name and SelectedContTypeID is prefilled from the first local row for ContId.
        /// Otherwise the picker items and ContactTypeMastersList are rebuilt side by side, as the
        /// country-code loader does, and the picker is enabled only when at least one row exists.
        /// </summary>
        public async void GetContactTypeListFromDB()
        {
            ContactTypeListDb = await MasterDBServices.GetContactTypeDetailsDB();
            DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
            if (AddContactDetails.IsNavigation == "Edit")
            {
                cpic_ContTypeList.IsEnabled = true;
                cpic_ContTypeList.Title = DoctorContactListByID[0].UserContactTypeName.ToString();
                this.SelectedContTypeID = DoctorContactListByID[0].UserContactTypeID;
            }
            else
            {
                cpic_ContTypeList.Items.Clear();
                ContactTypeMastersList.Clear();
                foreach (var item in ContactTypeListDb)
                {
                    cpic_ContTypeList.IsEnabled = true;
                    MasterDataModel objContactTypeMaster = new MasterDataModel();
                    objContactTypeMaster.ID = item.ContactTypeID;
                    objContactTypeMaster.Title = item.ContactTypeName;
                    cpic_ContTypeList.Items.Add(objContactTypeMaster.Title);
                    ContactTypeMastersList.Add(objContactTypeMaster);
                }
            }
        }
        /// <summary>
        /// Reads the last-refresh row for this API's ID and fills the picker from the database
        /// straight away. It then asks the API for contact types changed since that time. If any
        /// rows come back, the stored refresh time moves to the first row's RefreshDateTime, the
        /// rows are written to the local table, and the picker is reloaded. Exceptions are caught
        /// and only their message is read, so a failure leaves the picker as the database left it.
        /// </summary>
        public async void GetContactTypeMasterData()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(104);
            GetContactTypeListFromDB();
            try
            {
                string MethodName = ApiConstants.GetContactTypeMasterList;
                dynamic inputParams = new JObject();
                // ContactTypeID 0 and LanguageType "English" are sent as fixed values;
                // RefreshDateTime limits the reply to changes since the last sync.
                inputParams.Add("ContactTypeID", 0);
                inputParams.Add("LanguageType", "English");
                inputParams.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                // Connectivity is checked again here; when offline, the check-internet alert is
                // shown instead of the API call.
                if (CheckInternet.IsConnecttoNET())
                {
                    ContactTypeMastersApi = await MasterApiServices.GetAllMasterDataApiStatic(inputParams, MethodName);
                    try
                    {
                        // The refresh time is saved before the insert, so if the insert throws,
                        // the next sync still starts from the new time.
                        if (ContactTypeMastersApi.objContactTypeList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = ContactTypeMastersApi.objContactTypeList[0].RefreshDateTime });
                            await MasterDBServices.InsertContactDetailsAsync(ContactTypeMastersApi.objContactTypeList);
                            GetContactTypeListFromDB();
                        }
                    }
                    catch (Exception ex)
                    {
                        string s = ex.Message;
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }
        /// <summary>
        /// Same refresh pattern for country codes, with its own last-refresh API ID and through
        /// GetAllMasterDataAsync: load from the database, query the API with the stored refresh
        /// time, then on non-empty results advance the time, insert the rows and reload the picker.
        /// </summary>
        public async void GetCountryCodeMasterData()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(102);
            GetCountryCodeListFromDB();
            try
            {
                string MethodName = ApiConstants.GetCountryCodeMaster;
                dynamic inputParams = new JObject();
                inputParams.Add("CountryID", 0);
                inputParams.Add("LanguageType", "English");
                inputParams.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    CountryCodeMastersApi = await MasterApiServices.GetAllMasterDataAsync(inputParams, MethodName);
                    try
                    {
                        if (CountryCodeMastersApi.objCountryCodeList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = CountryCodeMastersApi.objCountryCodeList[0].RefreshDateTime });
                            await MasterDBServices.InsertCountryCodeAsync(CountryCodeMastersApi.objCountryCodeList);
                            GetCountryCodeListFromDB();
                        }
                    }
                    catch (Exception ex)
                    {
                        string s = ex.Message;
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Fills the view panel from the first local row for ContId. The phone text is the country
        /// code followed directly by the number, so "+1" and "5551234567" show as "+15551234567".
        /// If no row exists, nothing is set.
        /// </summary>
        public async void GetDoctorContactDetailsDb()
        {
            DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
            if (DoctorContactListByID.Count > 0)
            {
                this.view_contypename.Text = DoctorContactListByID[0].UserContactTypeName;
                this.view_conphno.Text = DoctorContactListByID[0].CountryCode + DoctorContactListByID[0].ContactNumber;
            }
        }
        private  void OnCloseClicked(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }
        /// <summary>
        /// Switches from view to edit in place. It sets the static mode to "Edit", swaps the panel
        /// and button visibility, and calls OnAppearing to retitle the page and hide the loader. It
        /// then reloads both pickers, which now take their edit branches and prefill from the
        /// stored row.
        /// </summary>
        private async void OnEditClicked(object sender, EventArgs e)
        {
            AddContactDetails.IsNavigation = "Edit";
            this.st_addcontact.IsVisible = true;
            this.btn_addnew.IsVisible = true;
            this.lbl_cancel.IsVisible = true;
            this.btn_edit.IsVisible = false;
            this.btn_close.IsVisible = false;
            this.btn_delte.IsVisible = false;
            this.st_viewcontact.IsVisible = false;
            OnAppearing();
            DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
            if (DoctorContactListByID.Count > 0)
            {
                GetContactTypeListFromDB();
                GetCountryCodeListFromDB();
            }
        }
        /// <summary>
        /// Save only starts validation; SaveDetailsValidations decides whether the request is sent.
        /// </summary>
        private void OnSaveClicked(object sender, System.EventArgs args)
        {
            SaveDetailsValidations();
        }
        /// <summary>
        /// Runs the checks in this order: contact type chosen, mobile text not blank, mobile text
        /// exactly 10 characters, country code chosen, device online. The first check that fails
        /// shows its alert and stops. The length check counts the raw text, while
        /// SaveContactDetails trims trailing spaces before sending.
        /// </summary>
        public void SaveDetailsValidations()
        {
            if (this.SelectedContTypeID != 0)
            {
                // Rejects null, empty or whitespace-only text before the length check reads
                // Text.Length.
                if (this.cent_mobile.Text != null && cent_mobile.Text != "" && !string.IsNullOrWhiteSpace(this.cent_mobile.Text))
                {
                    if (this.cent_mobile.Text.Length == 10)
                    {
                        if (this.SelectedCountryCodeID != 0)
                        {
                            if (CheckInternet.IsConnecttoNET())
                            {
                                this.SaveContactDetails();
                            }
                            else
                            {
                                // The offline case re-enables the save button in addition to
                                // showing the alert.
                                this.btn_addnew.IsEnabled = true;
                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            }
                        }
                        else
                        {
                            DisplayAlert(AppResources.alert, "Please select country code", AppResources.ok);
                        }
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, "Please enter 10 digit mobile number", AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, "Please enter mobile number", AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, "Please select contact type", AppResources.ok);
            }
        }
        /// <summary>
        /// Posts the contact to the save API, but only when a doctor is logged in (LoginDoctorID
        /// above 0). DoctorContactDetailsID is ContId in edit mode and 0 otherwise. On success the
        /// doctor's contacts are resynced into the local table, the mode is cleared, a confirmation
        /// is shown and the page closes. On failure the server's error message is shown. The loader
        /// is visible and the save button disabled during the call, and both are restored on each
        /// exit path that follows.
        /// </summary>
        public async void SaveContactDetails()
        {

            try
            {
                string MethodName = ApiConstants.SaveDoctorContactDetails;
                dynamic inputParams = new JObject();
                int i = 0;
                if (ApiConstants.LoginDoctorID > 0)
                {
                    if (AddContactDetails.IsNavigation == "Edit")
                    {
                        i = AddContactDetails.ContId;                       
                    }
                    else
                    {
                        // In add mode the shared ContId is set to 0 as well as the request ID.
                        AddContactDetails.ContId = 0;
                        i = AddContactDetails.ContId;
                    }
                    inputParams.Add("DoctorContactDetailsID", i);
                    inputParams.Add("DoctorID", ApiConstants.LoginDoctorID);
                    // Privacy "None" and IsPrimary false are fixed values for contacts saved from
                    // this page.
                    inputParams.Add("Privacy", "None");
                    inputParams.Add("IsPrimary", false);
                    inputParams.Add("UserContactTypeID", this.SelectedContTypeID);
                    // Only trailing spaces are trimmed from the number; leading spaces are sent as
                    // entered.
                    inputParams.Add("ContactNumber", (this.cent_mobile.Text).TrimEnd(' '));
                    inputParams.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    inputParams.Add("CountryID", this.SelectedCountryCodeID);
                    inputParams.Add("CountryCode", this.SelectedCountryCode);

                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            this.ai_loader.IsRunning = true;
                            this.ai_loader.IsVisible = true;
                            this.ai_loader.IsEnabled = true;
                            this.btn_addnew.IsEnabled = false;

                            Response = await DoctorinfoApiServices.SaveDoctorDetails(inputParams, MethodName);
                            if (Response.IsSuccessful)
                            {
                                // Pulls the doctor's contact list from the server into the local
                                // table, so the local data matches what was just saved.
                                var status = await GetDoctorContactDetails();
                                this.ai_loader.IsRunning = false;
                                this.ai_loader.IsVisible = false;
                                this.ai_loader.IsEnabled = false;
                                this.btn_addnew.IsEnabled = true;
                                AddContactDetails.IsNavigation = "";
                                await DisplayAlert("Success", "Contact Added Successfully...", AppResources.ok);
                                await this.Navigation.PopModalAsync();
                            }
                            else
                            {
                                this.ai_loader.IsRunning = false;
                                this.ai_loader.IsVisible = false;
                                this.ai_loader.IsEnabled = false;
                                this.btn_addnew.IsEnabled = true;
                                await DisplayAlert("Failed", Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                          
                            string s = ex.Message;
                            this.ai_loader.IsRunning = false;
                            this.ai_loader.IsVisible = false;
                            this.ai_loader.IsEnabled = false;
                            this.btn_addnew.IsEnabled = true;
                        }
                    }
                    else
                    {
                        this.ai_loader.IsRunning = false;
                        this.ai_loader.IsVisible = false;
                        this.ai_loader.IsEnabled = false;
                        this.btn_addnew.IsEnabled = true;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                await DisplayAlert(AppResources.error, "Adding Failed,try again...", AppResources.ok);
                this.ai_loader.IsRunning = false;
                this.ai_loader.IsVisible = false;
                this.ai_loader.IsEnabled = false;
                this.btn_addnew.IsEnabled = true;

            }
        }

        /// <summary>
        /// Sets the page title from the mode and hides the loader each time the page appears;
        /// OnEditClicked also calls it directly to retitle the page after switching to edit.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.ai_loader.IsEnabled = false;
            this.ai_loader.IsVisible = false;
            this.ai_loader.IsRunning = false;
            if (AddContactDetails.IsNavigation == "View")
            {
                this.Title = AppResources.viewaltercont;
            }
            else if (AddContactDetails.IsNavigation == "Edit")
            {
                this.Title = AppResources.editaltercont;
            }
            else
            {
                this.Title = AppResources.addaltercont;
            }       
        }
        /// <summary>
        /// Incrementally syncs all contacts of the logged-in doctor. It reads this API's
        /// last-refresh row and requests the contacts changed since then. If any come back, it
        /// advances the stored refresh time to the first returned row's time and inserts the rows
        /// locally. Returns the insert result, and false when nothing came back, the device was
        /// offline, or an exception was caught.
        /// </summary>
        public async Task<bool> GetDoctorContactDetails()
        {
            bool InsertStatus = false;
            try
            {
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(108);
                // Reads the local list before the sync; it is read again after a successful insert
                // so it includes the new rows.
                DoctorContactList = await DoctorinfoDBServices.GetDoctorContactDetails(ApiConstants.LoginDoctorID);
                string MethodName = ApiConstants.GetDoctorContactDetails;
                dynamic input = new JObject();
                input.Add("DoctorID", ApiConstants.LoginDoctorID);
                input.Add("LanguageType", "English");
                input.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    objDoctorDetails= await DoctorinfoApiServices.GetDoctorDetailsAPI(input, MethodName);

                    if (objDoctorDetails.objDoctorContactDetialsList.Count > 0)
                    {
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = objDoctorDetails.objDoctorContactDetialsList[0].RefreshDateTime });
                        // Repeats the outer count check; the insert runs only for a non-empty
                        // result.
                        if (objDoctorDetails.objDoctorContactDetialsList.Count > 0)
                        {
                            InsertStatus = await DoctorinfoDBServices.InsertDocContDetailstoDB(objDoctorDetails.objDoctorContactDetialsList);
                            DoctorContactList = await DoctorinfoDBServices.GetDoctorContactDetails(ApiConstants.LoginDoctorID);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
            return InsertStatus;
        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Deletes the local contact row with the given DoctorContactDetailsID through a
        /// parameterised SQL statement, where the ? placeholder carries the id. Returns true unless
        /// starting the ExecuteAsync call throws.
        /// </summary>
        public bool UpdateDoctorContactDetails(int id)
        {
            bool status = false;
            try
            {
                var delResult = App.Database.DBConnection().ExecuteAsync("delete from doctorcontactdetails where DoctorContactDetailsID = ?", id);
                status = true;
            }
            catch(Exception ex)
            {
                string s = ex.Message;
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Asks for confirmation, reads the local row for ContId and sends its
        /// DoctorContactDetailsID to the delete API. On success it removes the local row, clears
        /// the mode, confirms and closes the page. If no local row exists, nothing is sent. The
        /// loader is shown and the delete button disabled while the call runs.
        /// </summary>
        private async void OnDeleteClicked(object sender, EventArgs e)
        {
            bool del = await this.DisplayAlert(AppResources.alert, "Do you want to delete this Contact Details?", AppResources.yes, AppResources.no);
            if (del)
            {
                try
                {
                    DoctorContactListByID = await DoctorinfoDBServices.GetDoctorContactDetailsByID(AddContactDetails.ContId);
                    string MethodName = ApiConstants.DeleteDoctorContactDetails;
                    dynamic inputParams = new JObject();
                    // The request carries the ID from the local row rather than ContId itself, so
                    // a contact missing from the local table is never sent for deletion.
                    if (DoctorContactListByID.Count > 0)
                    {
                        inputParams.Add("DoctorContactDetailsID", DoctorContactListByID[0].DoctorContactDetailsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                this.ai_loader.IsRunning = true;
                                this.ai_loader.IsVisible = true;
                                this.ai_loader.IsEnabled = true;
                                this.btn_delte.IsEnabled = false;
                                Response = await DoctorinfoApiServices.SaveDetails(inputParams, MethodName);
                                if (Response.IsSuccessful)
                                {
                                    this.UpdateDoctorContactDetails(DoctorContactListByID[0].DoctorContactDetailsID);
                                    this.ai_loader.IsRunning = false;
                                    this.ai_loader.IsVisible = false;
                                    this.ai_loader.IsEnabled = false;
                                    this.btn_delte.IsEnabled = true;
                                    AddContactDetails.IsNavigation = "";
                                    await DisplayAlert("Success", "Contact Deleted Successfully...", AppResources.ok);
                                    await this.Navigation.PopModalAsync();

                                }
                                else
                                {
                                    this.ai_loader.IsRunning = false;
                                    this.ai_loader.IsVisible = false;
                                    this.ai_loader.IsEnabled = false;
                                    this.btn_delte.IsEnabled = true;
                                    await DisplayAlert("Failed", Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                string s = ex.Message;
                                this.ai_loader.IsRunning = false;
                                this.ai_loader.IsVisible = false;
                                this.ai_loader.IsEnabled = false;
                                this.btn_delte.IsEnabled = true;
                            
                            }
                        }
                        else
                        {
                            this.ai_loader.IsRunning = false;
                            this.ai_loader.IsVisible = false;
                            this.ai_loader.IsEnabled = false;
                            this.btn_delte.IsEnabled = true;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }

                    }

                }
                catch (Exception ex)
                {
                    // An exception outside the inner try shows a generic delete-failure alert and
                    // hides the loader.
                    string s = ex.Message;
                    await DisplayAlert(AppResources.error, "Contact Deleting Failed,try again...", AppResources.ok);
                    this.ai_loader.IsRunning = false;
                    this.ai_loader.IsVisible = false;
                    this.ai_loader.IsEnabled = false;
                }

            }
        }
	}
}

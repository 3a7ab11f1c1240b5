/*
 * Runs a form page for adding, viewing or editing a doctor's place of practice. The constructor
 * fills the practice-type, hospital and country-code pickers. When online, each list is read from
 * the local database at once, then refreshed from a web API and read again; offline, only the
 * database is used. Each picker has a collection of ID/title pairs beside it, and its selection
 * handler maps the chosen title back to an ID. PoPracticeID and IsNavigation ("View", "Edit" or
 * other) must be set before the loaders run, because every loader reads them to decide whether to
 * list choices or show the stored record.
 */
using System;
using System.Collections.Generic;


using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.CustomRenders;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Resx;
using Newtonsoft.Json.Linq;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        /// <summary>
        /// Each picker's Items holds only display titles, so these collections keep the matching
        /// IDs. The selection handlers search them by title to recover the ID.
        /// </summary>
        public ObservableCollection<MasterDataModel> PracticeTypeMasterList { get; set; }
        public ObservableCollection<MasterDataModel> HospitalNameMastersList { get; set; }
        public ObservableCollection<MasterDataModel> CountryCodeMastersList { get; set; }

        /// <summary>
        /// The DB lists below hold raw local rows, and the API models hold the last web response
        /// for each master list.
        /// </summary>
        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        WebAPICommonResponse Response = new WebAPICommonResponse();
        AllMasterDataModel PlacofPracticeMastersApi = new AllMasterDataModel();
        AllMasterDataModel HospitalNamesApi = new AllMasterDataModel();
        readonly AllMasterDataModel DaysMasterapi = new AllMasterDataModel();
        AllMasterDataModel CountryCodeMastersApi = new AllMasterDataModel();
        public List<countrycodemasters> CountryCodeListDb = new List<countrycodemasters>();
        List<doctorcontactdetails> DoctorContactListByID = new List<doctorcontactdetails>();
        public List<doctorpraticetypemasters> PracticeListDB = new List<doctorpraticetypemasters>();
        public List<doctormasters> HospitalNamesFromDB = new List<doctormasters>();
        public List<AddDetails> AddDetailsList = new List<AddDetails>();
        public AddDetails ObjAddDetails = new AddDetails();
        /// <summary>
        /// Set by the picker handlers and by Edit-mode loading; they start empty until a choice is
        /// made or a record is loaded.
        /// </summary>
        public string SelectedHospitalName = "";
        public string SelectedHospitalNameText = "";
        public string SelectedCountryCode = "";

        
        public string IsMonday = "";
        public string IsTuesday = "";
        public string Iswednesday = "";
        public string IsThursday = "";
        public string IsFriday = "";
        public string IsSaturday = "";
        public string IsSunday = "";

        /// <summary>
        /// ObjPlcPracticeListbyID holds the stored place-of-practice rows for PoPracticeID.
        /// Edit-mode loading reads its first element.
        /// </summary>
        JArray JarrObjDaysList = new JArray();
        DoctorDetailsModel objDoctorPracDetails = new DoctorDetailsModel();
        List<doctorplaceofpractice> ObjPlcPracticeListbyID = new List<doctorplaceofpractice>();
        List<doctorplaceofpractice> ObjPlcPracticeList = new List<doctorplaceofpractice>();
        List<doctorplaceofpracticedays> ObjPlcPracticeDaysList = new List<doctorplaceofpracticedays>();
        List<doctorplaceofpracticedays> ObjPlcPracticeDaysbyID = new List<doctorplaceofpracticedays>();
        /// <summary>
        /// Holds the title of the last chosen practice type, set in
        /// Cpic_docprctype_SelectedIndexChanged.
        /// </summary>
        public string TypeTitle = "";
        public List<doctorplaceofpractice> PracticeDetails = new List<doctorplaceofpractice>();
        public List<doctorplaceofpracticedays> PracticeDaysDetails = new List<doctorplaceofpracticedays>();
        /// <summary>
        /// id selects the stored place of practice, and name sets the mode: "View" shows the
        /// read-only panel, and "Edit" makes the loaders show the stored values.
        /// </summary>
        public AddPlaceofPracticeDetails(int id,string name)
        {
            InitializeComponent();
            

            // Binding to the page itself lets the XAML reach the public collections and fields.
            BindingContext=this;
            ShowExTimings();
            // These must be set before the loaders below start, since they read PoPracticeID and
            // IsNavigation.
            PoPracticeID = id;
            IsNavigation = name;
      
            PracticeTypeMasterList = new ObservableCollection<MasterDataModel>();
            HospitalNameMastersList = new ObservableCollection<MasterDataModel>();
            CountryCodeMastersList = new ObservableCollection<MasterDataModel>();
            // The API loaders are async void and not awaited, so all three run at once and the
            // constructor continues while they work.
            if (CheckInternet.IsConnecttoNET())
            {
                GetPracticeMasters();
              

              
                GetHospitalNamesApiList();
                    

                GetCountryCodeMasterData();

                
            }
            else
            {
                // Offline, the pickers are filled only from whatever the local database already
                // holds.
                GetPracticeDetailsFrmDB();
             
                GetHospitalNameFrmDB();
              

                
                GetCountryCodeListFromDB();
            }
            //for view page
            if (IsNavigation == "View")
            {
                // View mode swaps the back toolbar in, shows the view panel and delete/edit/close
                // buttons, and hides cancel and add-new.
                ViewToolbar();
                st_addplctme.IsVisible = false;
                st_viewplctme.IsVisible = true;
                GetPlaceofPracticeDetailsfromDB();
                btn_delte.IsVisible = true;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;
                lbl_cancel.IsVisible = false;
                btn_addnew.IsVisible = false;

            }
            else
            {
                st_viewplctme.IsVisible = false;
                st_addplctme.IsVisible = true;

                btn_delte.IsVisible = false;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;
                lbl_cancel.IsVisible = true;
                btn_addnew.IsVisible = true;
            }
            // Selection handlers are attached after loading has started; loaders that clear and
            // refill Items may still be running.
            cpic_docprctype.SelectedIndexChanged += Cpic_docprctype_SelectedIndexChanged;
            cpic_hsptlmst.SelectedIndexChanged += Cpic_hsptlmst_SelectedIndexChanged;
            cpic_countrycode.SelectedIndexChanged += Cpic_countrycode_SelectedIndexChanged;
            // Taken once when the page is built, so it holds the time of opening, not of saving.
            CurrentTime = DateTime.Now.TimeOfDay;
            // Tapping the location label opens the place picker; the other taps go to back
            // navigation, delete and edit.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {

                GetGeoLocation();
            };
            clab_location.GestureRecognizers.Add(tapGestureRecognizer);
            //Tapcancel
            TapGestureRecognizer tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (s, e) => {

                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(tapGestureRecognizer1);


            //TapGestueDelte
            TapGestureRecognizer Deletepop = new TapGestureRecognizer();
            Deletepop.Tapped += (s, e) => {

            DeletePracticeetails();
            };
            btn_delte.GestureRecognizers.Add(Deletepop);



            //edit
            TapGestureRecognizer editpop = new TapGestureRecognizer();
            editpop.Tapped += (s, e) => {

                EditClik();
            };
            btn_edit.GestureRecognizers.Add(editpop);

            //edit end
            //show individual days details by default 
            st_IndiviDays.IsVisible = true;
            st_ForAllDays.IsVisible = false;


            // The TextChanged handler is attached inside Focused, so a new copy is added each time
            // the entry gains focus.
            cent_mobile.Focused += (object sender, FocusEventArgs e) => {
                cent_mobile.TextChanged += (object sendr, TextChangedEventArgs xe) => {

                    // Once exactly 10 characters are typed the keyboard is dismissed; shorter or
                    // longer text leaves focus alone.
                    if (cent_mobile.Text != null && cent_mobile.Text!="" && cent_mobile.Text.Length==10) { 
                    cent_mobile.Unfocus();
                    }
                };
            };
        }
        #region Toolbar
      /// <summary>
      /// Replaces all toolbar items with a single Back item that returns to the previous page.
      /// </summary>
      public void ViewToolbar()
        {
            this.ToolbarItems.Clear();
            

            ToolbarItem backItem = new ToolbarItem
            {

                Text = "Back",

                Priority = 2,

                Order = ToolbarItemOrder.Primary,

            };
            // Mobile platforms load the icon by bare file name, while WPF/UWP need the Assets
            // folder prefix; on any other platform the item has text only.
            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                backItem.Icon = "back_icon.png";
            }

            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
            {
                backItem.Icon = "Assets/back_icon.png";
            }

            backItem.Clicked += (s, e) =>
            {
                GoToBackPage();

            };

            this.ToolbarItems.Add(backItem);
        }
        #endregion
        /// <summary>
        /// Maps the chosen title back to its country ID. With duplicate titles, the first match in
        /// CountryCodeMastersList wins. Index -1, meaning no selection, is ignored.
        /// </summary>
        void Cpic_countrycode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cpic_countrycode.SelectedIndex != -1)
            {
                int idx = cpic_countrycode.SelectedIndex;
                string val = cpic_countrycode.Items[idx];
                foreach (var itemdt in CountryCodeMastersList)
                {
                    if (itemdt.Title == val)
                    {
                        SelectedCountryCodeID = itemdt.ID;
                        SelectedCountryCode = itemdt.Title;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// The "Others" entry reveals a free-text field for a name not in the list. Any other entry
        /// hides that field and clears its text, so stale typed text is not kept.
        /// </summary>
        void Cpic_hsptlmst_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cpic_hsptlmst.SelectedIndex != -1)
            {
                int idx = cpic_hsptlmst.SelectedIndex;
                string val = cpic_hsptlmst.Items[idx];

                foreach (var itemdt in HospitalNameMastersList)
                {
                    // "Others" is tested first because the general title match below would also
                    // accept it.
                    if (itemdt.Title == val && itemdt.Title == "Others")
                    {
                        cent_hsptlname.IsVisible = true;
                        cent_hsptlname.IsEnabled = true;
                        SelectedHospitalNameID = itemdt.ID;
                        SelectedHospitalName = itemdt.Title;
                        break;
                    }
                    else if (itemdt.Title == val)
                    {
                        cent_hsptlname.IsVisible = false;
                        cent_hsptlname.Text = "";
                        SelectedHospitalNameID = itemdt.ID;
                        SelectedHospitalName = itemdt.Title;
                        break;
                    }



                }
            }
        }

        /// <summary>
        /// Records the chosen practice type and changes the hospital picker's title and entry
        /// placeholder to suit it. For example, choosing the item whose ID is 2 sets the clinic
        /// wording. IDs outside 1–4 leave the previous wording.
        /// </summary>
        void Cpic_docprctype_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cpic_docprctype.SelectedIndex != -1)
            {
                int idx = cpic_docprctype.SelectedIndex;
                string val = cpic_docprctype.Items[idx];
                TypeTitle = val;

                foreach (var itemdt in PracticeTypeMasterList)
                {
                    if (itemdt.Title == val)
                    {
                        // Reloads the hospital list. Outside Edit mode this clears and refills
                        // cpic_hsptlmst, so any earlier hospital choice in the picker is dropped.
                        GetHospitalNameFrmDB();

                        SelectedPracticeTypeID = itemdt.ID;
                        if (SelectedPracticeTypeID == 1)
                        {
                            cent_hsptlname.Placeholder = AppResources.enthspname;
                            cpic_hsptlmst.Title = AppResources.selecthospital;
                        }
                        else if (SelectedPracticeTypeID == 2)
                        {
                            cent_hsptlname.Placeholder = AppResources.entclininame;
                            cpic_hsptlmst.Title = AppResources.selclinic;
                        }
                        else if (SelectedPracticeTypeID == 3)
                        {
                            cent_hsptlname.Placeholder = AppResources.entmediname;
                            cpic_hsptlmst.Title = AppResources.selmediname;
                        }
                        else if (SelectedPracticeTypeID == 4)
                        {
                            cent_hsptlname.Placeholder = AppResources.entername;
                            cpic_hsptlmst.Title = AppResources.selname;
                        }
                        break;
                    }
                }


            }
        }
        #region DocPracType api
        /// <summary>
        /// Reads the DB copy first so the picker fills at once, then asks the API only for changes
        /// since the stored refresh time. The stored refresh record's first row must exist, or
        /// indexing it throws before the try block.
        /// </summary>
        public async void GetPracticeMasters()
        {
            List<lastrefreshapi> LastRefresh = await LastRefreshDBServices.SelectWithApiID(133);
            GetPracticeDetailsFrmDB();
            try
            {
                string url = ApiConstants.GetDoctorPraticeMasters;
                JObject objData = new JObject
                {
                    {"DoctorPraticeTypeID",0 },
                    {"LanguageType","English" },
                    {"RefreshDateTime",LastRefresh[0].RefreshDateTime }
                };

                // Connectivity is checked again here because it may have changed since the
                // constructor's check.
                if (CheckInternet.IsConnecttoNET())
                {

                    PlacofPracticeMastersApi = await  MasterApiServices.GetAllMasterDataApiStatic(objData, url);
                    
                    try
                    {
                        // An empty reply means nothing changed, so neither the refresh time nor
                        // the DB is touched. Otherwise the first returned row's RefreshDateTime
                        // becomes the new stored stamp, the rows are inserted, and the picker is
                        // rebuilt.
                        if (PlacofPracticeMastersApi.objDoctorPraticeTypeList.Count > 0)
                        {
                            lastrefreshapi obj = new lastrefreshapi
                            {
                                ID = LastRefresh[0].ID,

                                ApiName = LastRefresh[0].ApiName,

                                RefreshDateTime = PlacofPracticeMastersApi.objDoctorPraticeTypeList[0].RefreshDateTime
                            };
                            await LastRefreshDBServices.UpdateLastRefreshapi(obj);
                            await MasterDBServices.InsertPracticeMasterAsync(PlacofPracticeMastersApi.objDoctorPraticeTypeList);
                            GetPracticeDetailsFrmDB();

                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are discarded; the picker keeps whatever the DB read produced.
                        ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Loads the practice-type master rows and this record's stored rows. Outside Edit mode it
        /// rebuilds the picker and its ID list from the master rows, and an empty master list
        /// leaves the picker untouched. In Edit mode it only shows the stored type as the picker
        /// title, so the record must have at least one row; an empty one throws and is swallowed by
        /// the catch.
        /// </summary>
        public async void GetPracticeDetailsFrmDB()
        {
            try
            {
                PracticeListDB = await MasterDBServices.GetPracticeMastersDb();

                ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);
                // Edit mode does not fill Items; the title alone displays the saved choice, and
                // SelectedPracticeTypeID is preset so saving works without reselecting.
                if (IsNavigation == "Edit")
                {
                    cpic_docprctype.IsEnabled = true;
                    cpic_docprctype.Title = ObjPlcPracticeListbyID[0].DocPracticeTypeName.ToString();
                    SelectedPracticeTypeID = ObjPlcPracticeListbyID[0].DocPracticeTypeId;
                    cent_mobile.Text = ObjPlcPracticeListbyID[0].MobileNumber;
                }
                else
                {
                    if (PracticeListDB.Count > 0)
                    {
                        // Clearing both lists before refilling keeps Items and
                        // PracticeTypeMasterList index-aligned when this runs twice, once before
                        // and once after the API refresh.
                        cpic_docprctype.Items.Clear();
                        PracticeTypeMasterList.Clear();
                        foreach (var itemdt in PracticeListDB)
                        {
                            cpic_docprctype.IsEnabled = true;
                            MasterDataModel objmg = new MasterDataModel
                            {
                                ID = itemdt.DoctorPraticeTypeID,
                                Title = itemdt.DoctorPraticeTypeName
                            };
                            cpic_docprctype.Items.Add(objmg.Title);
                            PracticeTypeMasterList.Add(objmg);

                        }
                    }
                   
                }
                
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }
        #endregion

        #region GetHospital name
        /// <summary>
        /// Same refresh pattern as GetPracticeMasters, applied to hospital names with its own
        /// stored refresh record.
        /// </summary>
        public async void GetHospitalNamesApiList()
        {
            List<lastrefreshapi> LastRefresh = await LastRefreshDBServices.SelectWithApiID(107);
            GetHospitalNameFrmDB();
            try
            {
                string url = ApiConstants.GetHospitalNamesList;
                JObject objData = new JObject
                {
                    {"HospitalID",0 },
                    {"RefreshDateTime",LastRefresh[0].RefreshDateTime }
                };

                if (CheckInternet.IsConnecttoNET())
                {
                    HospitalNamesApi = await MasterApiServices.GetAllMasterDataApiStatic(objData, url);
                    
                    try
                    {
                        if (HospitalNamesApi.objHospitalNamesList.Count > 0)
                        {
                            lastrefreshapi obj = new lastrefreshapi
                            {
                                ID = LastRefresh[0].ID,

                                ApiName = LastRefresh[0].ApiName,

                                RefreshDateTime = HospitalNamesApi.objHospitalNamesList[0].RefreshDateTime
                            };
                            await LastRefreshDBServices.UpdateLastRefreshapi(obj);
                            await MasterDBServices.InsertHospitalNameMasterAsync(HospitalNamesApi.objHospitalNamesList);
                            GetHospitalNameFrmDB();

                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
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
        }

        /// <summary>
        /// Loads hospital masters. In Edit mode it presets the picker and hidden-entry state from
        /// ObjPlcPracticeListbyID, which this method does not load itself. It depends on
        /// GetPracticeDetailsFrmDB or GetCountryCodeListFromDB having filled that list first.
        /// Edit-mode fields are set only when the master table has rows.
        /// </summary>
        public async void GetHospitalNameFrmDB()
        {
            try
            {
                HospitalNamesFromDB = await MasterDBServices.GetHospitalNameMastersDb();
                if (IsNavigation == "Edit")
                {
                    if (HospitalNamesFromDB.Count > 0)
                    {
                        cpic_hsptlmst.IsEnabled = true;
                        SelectedHospitalNameID = ObjPlcPracticeListbyID[0].HosptialID;
                        // Hospital ID 6 is treated here like the "Others" choice: the stored free
                        // text is shown in an editable entry and HospitalName is used as the
                        // title. Other IDs use DoctorHospitalName and hide the entry.
                        if (ObjPlcPracticeListbyID[0].HosptialID == 6)
                        {
                            cpic_hsptlmst.Title = ObjPlcPracticeListbyID[0].HospitalName.ToString();
                            cent_hsptlname.IsVisible = true;
                            cent_hsptlname.IsEnabled = true;
                            cent_hsptlname.Text = ObjPlcPracticeListbyID[0].HospitalText;
                            SelectedHospitalName = ObjPlcPracticeListbyID[0].HospitalName.ToString();
                        }
                        else
                        {
                            cent_hsptlname.IsVisible = false;
                            cent_hsptlname.IsEnabled = false;
                            cpic_hsptlmst.Title = ObjPlcPracticeListbyID[0].DoctorHospitalName.ToString();
                            cent_hsptlname.Text = ObjPlcPracticeListbyID[0].HospitalText;
                            SelectedHospitalName = ObjPlcPracticeListbyID[0].DoctorHospitalName.ToString();
                        }
                      
                    }
            
                }
                else {
                   
                        // Clears and refills the picker and ID list together so their indexes stay
                        // aligned across repeated calls.
                        if (HospitalNamesFromDB.Count > 0)
                        {
                         cpic_hsptlmst.Items.Clear();
                         HospitalNameMastersList.Clear();
                            foreach (var itemdt in HospitalNamesFromDB)
                            {
                                cpic_hsptlmst.IsEnabled = true;
                                MasterDataModel objmg = new MasterDataModel
                                {
                                    ID = itemdt.HospitalID,
                                    Title = itemdt.HospitalName
                                };
                                cpic_hsptlmst.Items.Add(objmg.Title);
                                HospitalNameMastersList.Add(objmg);

                            }
                        }
                    
                        
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        
        #endregion

        #region geolocationpicker
        /// <summary>
        /// Opens the native place picker and passes the chosen place's name and address to a modal
        /// LocationPopup. A cancelled pick (null) does nothing, and picker errors are shown in an
        /// alert instead of being thrown.
        /// </summary>
        public async void GetGeoLocation()
        {
            if (CheckInternet.IsConnecttoNET())
            {
                try
                {
                   var places = await Plugin.CrossPlacePicker.CrossPlacePicker.Current.Display(null);

                    if (places != null)
                    {
                        // Name and Address are joined with no separator; for example "Clinic" and
                        // "Main St" give "ClinicMain St".
                        string name = places.Name + places.Address;
                        string PopUpType = "POP";



                        // StoreTime runs before the modal is pushed, so it sees the page's timing
                        // inputs as they were when the location was tapped.
                        StoreTime();

                        await Navigation.PushModalAsync(new NavigationPage(new LocationPopup(name,PopUpType)), false);
                    }
                }
                catch (Exception ex)
                {

                    await DisplayAlert(AppResources.error, ex.Message.ToString(), AppResources.ok);
                }


            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }

        }
        #endregion

        #region Get Country Code
        /// <summary>
        /// Same refresh pattern as the other masters, using GetAllMasterDataAsync and the
        /// country-code refresh record.
        /// </summary>
        public async void GetCountryCodeMasterData()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(102);

            GetCountryCodeListFromDB();

            try
            {
                string url = ApiConstants.GetCountryCodeMaster;
                JObject jsondata = new JObject
                {
                { "CountryID", 0 },
                {"LanguageType","English" },
                {"RefreshDateTime",ObjLastRefresh[0].RefreshDateTime }
                };

                if (CheckInternet.IsConnecttoNET())
                {
                  
                  
                    CountryCodeMastersApi = await MasterApiServices.GetAllMasterDataAsync(
                     jsondata, url);
                    try
                    {
                        // If the reply has no rows, the stored stamp and DB are left as they are
                        // and the picker keeps the local list.
                        if (CountryCodeMastersApi.objCountryCodeList.Count > 0)
                        {
                            lastrefreshapi obj = new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,

                                ApiName = ObjLastRefresh[0].ApiName,

                                RefreshDateTime = CountryCodeMastersApi.objCountryCodeList[0].RefreshDateTime
                            };
                            await LastRefreshDBServices.UpdateLastRefreshapi(obj);
                            await MasterDBServices.InsertCountryCodeAsync(CountryCodeMastersApi.objCountryCodeList);
                            GetCountryCodeListFromDB();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();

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

        }




        /// <summary>
        /// Has no try/catch, so an exception from the DB calls, or from indexing in Edit mode,
        /// escapes this async void method instead of being swallowed.
        /// </summary>
        public async void GetCountryCodeListFromDB()
        {

                
                    CountryCodeListDb = await MasterDBServices.GetCountryCodeDetails();
            // Also reloads ObjPlcPracticeListbyID, which GetHospitalNameFrmDB relies on in Edit
            // mode.
            ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);

            // In Edit mode the saved country code and mobile number are shown, and the selected ID
            // is preset without filling Items. The stored record must have at least one row.
            if (IsNavigation == "Edit")
            {
                
                cpic_countrycode.IsEnabled = true;
                cpic_countrycode.Title = ObjPlcPracticeListbyID[0].CountryCode.ToString();
                cent_mobile.Text = ObjPlcPracticeListbyID[0].MobileNumber;
                SelectedCountryCodeID = ObjPlcPracticeListbyID[0].CountryID;
                SelectedCountryCode = ObjPlcPracticeListbyID[0].CountryCode;

            }
            else
            {
                cpic_countrycode.Items.Clear();
                CountryCodeMastersList.Clear();
                // Outside Edit mode the first country row becomes the default selection and picker
                // title, so a user who never opens the picker still has a code. An empty table
                // leaves the selection unchanged.
                for (int i = 0; i < CountryCodeListDb.Count; i++)
                {
                    cpic_countrycode.IsEnabled = true;
                    MasterDataModel objmg = new MasterDataModel
                    {
                        ID = CountryCodeListDb[i].CountryID,
                        Title = CountryCodeListDb[i].CountryCodes
                    };
                    if (i == 0)
                    {
                        SelectedCountryCodeID = CountryCodeListDb[0].CountryID;
                        SelectedCountryCode = CountryCodeListDb[0].CountryCodes;
                        cpic_countrycode.Title = CountryCodeListDb[0].CountryCodes;
                    }
                    cpic_countrycode.Items.Add(objmg.Title);
                    CountryCodeMastersList.Add(objmg);

                }
            }
        }

        #endregion
    }
}

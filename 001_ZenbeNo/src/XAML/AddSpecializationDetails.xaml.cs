/*
 * Lets a doctor add, view or edit one specialization record: a specialization chosen from a master
 * list (or free text when "Others" is chosen), plus a from year and a to year. The constructor
 * fills the specialization picker from the local master table, and refreshes that table from the
 * web API first when a connection exists. It also builds both year pickers and shows either a
 * read-only view or an entry form, depending on the name argument. Picker handlers copy each
 * choice into SelectedSpecializationID/Name and SelectedFromYear/SelectedToYear and require the
 * from year to be strictly earlier than the to year. In "Edit" mode the loaders fetch the stored
 * record by SpecID and pre-fill the picker titles and the selected fields. The loaders are async
 * void and are never awaited, so they finish in no fixed order relative to each other and to the
 * constructor.
 */
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Models.WebAPIModelsAsync;

namespace ZenbeNo.XAML
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddSpecializationDetails : ContentPage
	{
        /// <summary>
        /// Gets or sets the specialization masters list.
        /// </summary>
        /// <value>
        /// The specialization masters list.
        /// </value>
        public ObservableCollection<MasterDataModel> SpecializationMastersList { get; set; }

        /// <summary>
        /// Gets or sets from year list.
        /// </summary>
        /// <value>
        /// From year list.
        /// </value>
        public ObservableCollection<MasterDataModel> FromYearList { get; set; }

        /// <summary>
        /// Gets or sets to year list.
        /// </summary>
        /// <value>
        /// To year list.
        /// </value>
        public ObservableCollection<MasterDataModel> ToYearList { get; set; }

        /// <summary>
        /// The login details
        /// </summary>
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();

        /// <summary>
        /// The specialization masters API
        /// </summary>
        AllMasterDataModel SpecializationMastersApi = new AllMasterDataModel();

        /// <summary>
        /// The specialization from database
        /// </summary>
        public List<specializationmasters> SpecializationFromDb = new List<specializationmasters>();

        /// <summary>
        /// The selected specialization identifier
        /// </summary>
        public int SelectedSpecializationID;

        /// <summary>
        /// The selected specialization name
        /// </summary>
        public string SelectedSpecializationName = "";

        /// <summary>
        /// The selected from year
        /// </summary>
        public string SelectedFromYear = "0";

        /// <summary>
        /// The selected to year
        /// </summary>
        public string SelectedToYear = "0";

        /// <summary>
        /// The response
        /// </summary>
        WebAPICommonResponse Response = new WebAPICommonResponse();

        /// <summary>
        /// The doctor special list
        /// </summary>
        List<doctorspecializationdetails> DoctorSpecialList = new List<doctorspecializationdetails>();

        /// <summary>
        /// The doctor list by identifier
        /// </summary>
        List<doctorspecializationdetails> DoctorSpecialListByID = new List<doctorspecializationdetails>();

        /// <summary>
        /// The object doctor details
        /// </summary>
        DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();

        /// <summary>
        /// The specialization details
        /// </summary>
        List<doctorspecializationdetails> SpecializationDetails = new List<doctorspecializationdetails>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSpecializationDetails"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        public AddSpecializationDetails(int id, string name)
        {

            // InitializeComponent must run first, because every later line touches controls that
            // the XAML creates.
            InitializeComponent();
            // The page binds to itself, so XAML bindings resolve against the public collections
            // and fields declared above.
            this.BindingContext = this;
            SpecID = id;
            IsNavigation = name;
            var TapGestureRecognizertoday = new TapGestureRecognizer();
            TapGestureRecognizertoday.Tapped += (s, e) =>
            {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(TapGestureRecognizertoday);
            // The specialization picker stays disabled until a loader adds an item to it or edit
            // mode enables it.
            cpic_special.IsEnabled = false;
            SpecializationMastersList = new ObservableCollection<MasterDataModel>();
            FromYearList = new ObservableCollection<MasterDataModel>();
            ToYearList = new ObservableCollection<MasterDataModel>();
            // When online, GetSpecializationMasters shows the local table at once and then
            // refreshes it from the API; when offline, only the local table is read. Neither path
            // is awaited, so the constructor carries on before the picker is filled.
            if (CheckInternet.IsConnecttoNET())
            {
                GetSpecializationMasters();
            }
            else
            {
                GetSpecializationListFromDB();
            }



            // Each year loader also fetches the stored record for SpecID on its own, so in edit
            // mode it can pre-fill its picker.
            GetFromYear();
            GetToYear();

            // "View" shows the read-only panel with delete, edit and close buttons. Any other
            // value shows the entry form with cancel and add, and "Edit" differs only in how the
            // loaders pre-fill it.
            if (IsNavigation == "View")
            {
                ViewToolbar();
                st_viewspeci.IsVisible = true;
                st_addspeci.IsVisible = false;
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
                st_viewspeci.IsVisible = false;
                st_addspeci.IsVisible = true;
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
                btn_delte.IsVisible = false;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;

                lbl_cancel.IsVisible = true;
                btn_addnew.IsVisible = true;
            }

            // An index of -1 means no selection, so the handler ignores it. Otherwise the picked
            // text is matched by title against SpecializationMastersList, and the first item with
            // that title supplies the ID and name.
            cpic_special.SelectedIndexChanged += async (c, e) =>
            {

                if (cpic_special.SelectedIndex != -1)
                {
                    DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);
                    int selectedIndex = cpic_special.SelectedIndex;
                    string title = cpic_special.Items[selectedIndex];
                    foreach (MasterDataModel item in SpecializationMastersList)
                    {
                        if (item.Title == title)
                        {
                            // Only the exact title "Others" opens the free-text entry, where the
                            // doctor types a custom specialization.
                            if (item.Title == "Others")
                            {
                                cent_specialization.IsVisible = true;
                                cent_specialization.IsEnabled = true;
                                SelectedSpecializationID = item.ID;
                                SelectedSpecializationName = item.Title;
                            }
                            else
                            {
                                cent_specialization.IsVisible = false;
                                cent_specialization.IsEnabled = false;
                                // Clearing the text stops a custom name typed under "Others" from
                                // being kept after the doctor switches to a listed specialization.
                                cent_specialization.Text = "";
                                SelectedSpecializationID = item.ID;
                                SelectedSpecializationName = item.Title;
                            }
                            break;
                        }
                    }
                }
            };

            // The from year is compared with the to year only when a to year is set; "", "0" and
            // null mean none. Example: with the to year 2015, picking 2010 keeps both. Picking
            // 2015 or 2018 keeps the new from year, resets the to year to "0", clears its picker
            // and shows an alert.
            cpic_fromyear.SelectedIndexChanged += (c, e) =>
            {

                if (cpic_fromyear.SelectedIndex != -1)
                {
                    int selectedIndex = cpic_fromyear.SelectedIndex;
                    string title = cpic_fromyear.Items[selectedIndex];
                    foreach (MasterDataModel item in FromYearList)
                    {
                        if (item.Title == title)
                        {
                            if (SelectedToYear != "" && SelectedToYear != "0" && SelectedToYear != null)
                            {

                                // Int32.Parse works here because every title is a year number
                                // produced by GetFromYear.
                                if (Int32.Parse(item.Title) < Int32.Parse(SelectedToYear))
                                {
                                    SelectedFromYear = item.Title;
                                }
                                else
                                {
                                    SelectedFromYear = item.Title;
                                    SelectedToYear = "0";
                                    string fyr = "Select Year";
                                    // If this raises the to-year handler, its -1 check makes it do
                                    // nothing, and SelectedToYear is already "0".
                                    cpic_toyear.SelectedIndex = -1;
                                    cpic_toyear.Title = fyr;

                                    GotoAlert();
                                }

                            }
                            else
                            {
                                SelectedFromYear = item.Title;
                            }
                            break;
                        }
                    }
                }
            };

            // A to year is accepted only if it is strictly later than SelectedFromYear. While the
            // from year is still "0", any year passes because 0 is less than every listed year.
            // Example: with the from year 2010, picking 2012 is kept, but picking 2010 is reset
            // and GotoMessage runs.
            cpic_toyear.SelectedIndexChanged += (c, e) =>
            {
                if (cpic_toyear.SelectedIndex != -1)
                {
                    int selectedIndex = cpic_toyear.SelectedIndex;
                    string title = cpic_toyear.Items[selectedIndex];
                    foreach (MasterDataModel item in ToYearList)
                    {
                        if (item.Title == title)
                        {
                            string toyr = item.Title;
                            if (Int32.Parse(SelectedFromYear) < Int32.Parse(toyr))
                            {
                                SelectedToYear = item.Title;
                            }
                            else
                            {
                                SelectedToYear = "0";
                                string toyr1 = "Select Year";
                                // Resetting SelectedIndex inside its own handler calls this
                                // handler again with -1, and the check at the top skips that call.
                                cpic_toyear.SelectedIndex = -1;
                                cpic_toyear.Title = toyr1;
                                GotoMessage();
                            }
                            break;
                        }
                    }
                }


            };

            // Edit and delete respond to taps through gesture recognizers, which call
            // OnEditClicked and OnDeleteClicked.
            var imgedit = new TapGestureRecognizer();
            imgedit.Tapped += OnEditClicked;
            btn_edit.GestureRecognizers.Add(imgedit);
            var imgdelt = new TapGestureRecognizer();
            imgdelt.Tapped += OnDeleteClicked;
            btn_delte.GestureRecognizers.Add(imgdelt);


        }
        /// <summary>
        /// Views the toolbar.
        /// </summary>
        public void ViewToolbar()
        {
            // The toolbar is cleared first, so calling this more than once still leaves a single
            // Back item.
            ToolbarItems.Clear();
            ToolbarItem gotoBack = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Secondary
            };

            // Android and iOS load the icon by bare file name, while WPF and UWP load it from the
            // Assets folder; any other platform gets no icon.
            if (Device.RuntimePlatform == "Android"||Device.RuntimePlatform=="iOS")
            {
                gotoBack.Icon = (FileImageSource)"back_icon.png";
            }
            if (Device.RuntimePlatform == "WPF"|| Device.RuntimePlatform=="UWP")
            {
                gotoBack.Icon = (FileImageSource)"Assets/back_icon.png";
            }

            gotoBack.Clicked += (s, e) =>
            {
                GoToBackPage();
            };

            ToolbarItems.Add(gotoBack);
        }
        /// <summary>
        /// Gotoes the message.
        /// </summary>
        public void GotoMessage()
        {
            // The alert is not awaited, so the calling handler finishes without waiting for the
            // user to dismiss it.
            DisplayAlert(AppResources.alert, AppResources.toyrlesfrmyralert, AppResources.ok);
        }
        /// <summary>
        /// Gotoes the alert.
        /// </summary>
        public void GotoAlert()
        {
            // Shown by the from-year handler when the chosen from year is not earlier than the
            // current to year.
            DisplayAlert(AppResources.alert, AppResources.frmyrlestoyralert, AppResources.ok);
        }
        /// <summary>
        /// Gets from year.
        /// </summary>
        public async void GetFromYear()
        {
            // Rebuilds the from-year picker and FromYearList together, so the picker entry at each
            // index and the list item at that index share a title. Entries run from the current
            // year Y down to 1930, giving Y - 1930 + 1 items, with ID 0 for Y.
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);
            int year = DateTime.Now.Year;
            int key = 0;

            if (year > 0)
            {
                cpic_fromyear.Items.Clear();
                // Items are removed from a ToList copy, because removing from the
                // ObservableCollection while enumerating it directly would throw.
                foreach (MasterDataModel item in FromYearList.ToList())
                {
                    FromYearList.Remove(item);
                }
                for (int i = year; i >= 1930; i--)
                {
                    cpic_fromyear.IsEnabled = true;
                    int id = key++;
                    MasterDataModel objQulified = new MasterDataModel();
                    objQulified.ID = id;
                    objQulified.Title = i.ToString();
                    cpic_fromyear.Items.Add(objQulified.Title);
                    FromYearList.Add(objQulified);
                }
            }
            // In edit mode the stored year appears only as the picker title, not as a selected
            // index. SelectedFromYear already holds the stored value, so the year checks use it
            // even if the doctor never opens this picker.
            if (IsNavigation == "Edit")
            {
                if (DoctorSpecialListByID.Count > 0)
                {
                    cpic_fromyear.IsEnabled = true;
                    cpic_fromyear.Title = DoctorSpecialListByID[0].FromYear.ToString();
                    SelectedFromYear = DoctorSpecialListByID[0].FromYear.ToString();
                }
            }
        }

        /// <summary>
        /// Gets to year.
        /// </summary>
        public async void GetToYear()
        {
            // Mirrors GetFromYear for the to-year picker and ToYearList, using the same year range
            // and IDs.
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);
            int year = DateTime.Now.Year;
            int key = 0;

            if (year > 0)
            {
                cpic_toyear.Items.Clear();

                foreach (MasterDataModel item in ToYearList.ToList())
                {
                    ToYearList.Remove(item);
                }
                for (int i = year; i >= 1930; i--)
                {

                    cpic_toyear.IsEnabled = true;
                    int id = key++;
                    MasterDataModel objModel = new MasterDataModel();
                    objModel.ID = id;
                    objModel.Title = i.ToString();
                    cpic_toyear.Items.Add(objModel.Title);
                    ToYearList.Add(objModel);
                }
            }
            if (IsNavigation == "Edit")
            {
                // The stored to year goes into the title and SelectedToYear, matching how
                // GetFromYear pre-fills the from year, so the ordering check in the handlers
                // compares the stored values.
                if (DoctorSpecialListByID.Count > 0)
                {
                    cpic_toyear.IsEnabled = true;
                    cpic_toyear.Title = DoctorSpecialListByID[0].ToYear.ToString();
                    SelectedToYear = DoctorSpecialListByID[0].ToYear.ToString();
                }
            }
        }

        /// <summary>
        /// Called when [close clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void OnCloseClicked(object sender, EventArgs e)
        {
            // Disabling close stops a second tap from starting another pop while the first is
            // running; the shared DoctorProfileRefresh flag is set to 6 before the modal page
            // closes.
            btn_close.IsEnabled = false;
            ApiConstants.DoctorProfileRefresh = 6;

            // PopModalAsync is not awaited, so the method returns before the page has closed.
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Called when [edit clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        async void OnEditClicked(object sender, EventArgs e)
        {
            // Setting "Edit" makes the loaders pre-fill from the stored record instead of
            // rebuilding the specialization list, and OnAppearing is called directly to rerun its
            // appearance logic.
            IsNavigation = "Edit";

            OnAppearing();
            // The loaders rerun only if the last fetch of DoctorSpecialListByID found a stored
            // record; without one, the form opens with the pickers as they stand.
            if (DoctorSpecialListByID.Count > 0)
            {

                GetSpecializationListFromDB();

                GetFromYear();

                GetToYear();
            }

            st_addspeci.IsVisible = true;
            st_viewspeci.IsVisible = false;
           
            st_main.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
            btn_delte.IsVisible = false;
            btn_close.IsVisible = false;
            btn_edit.IsVisible = false;
            
            lbl_cancel.IsVisible = true;
            lbl_cancel.IsEnabled = true;
            btn_addnew.IsVisible = true;
            // The record is fetched again after the form switch, while the loaders above each
            // fetch it on their own and may finish later.
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);

        }
        /// <summary>
        /// Gets the doctor speci details database.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public async void GetDoctorSpeciDetailsDb(int id)
        {
            // Fills the view-mode labels from the first stored record for the given ID and leaves
            // them unchanged when none exists. The shown name is DoctorSpeialization, which holds
            // the custom text when the specialization is "Others".
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(id);

            if (DoctorSpecialListByID.Count > 0)
            {
                view_specialname.Text = DoctorSpecialListByID[0].DoctorSpeialization;
                view_fromyename.Text = DoctorSpecialListByID[0].FromYear.ToString();
                view_toyearname.Text = DoctorSpecialListByID[0].ToYear.ToString();

            }
        }
        /// <summary>
        /// Gets the specialization list from database.
        /// </summary>
        public async void GetSpecializationListFromDB()
        {
            // Loads the master table and the stored record. In edit mode the picker items are not
            // rebuilt. Instead the title and selection fields are set from the stored record, so
            // saving without picking again keeps the stored specialization.
            SpecializationFromDb = await MasterDBServices.GetSpecializationMastersDb();
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);
            if (IsNavigation == "Edit")
            {
                if (DoctorSpecialListByID.Count > 0)
                {
                    cpic_special.IsEnabled = true;

                    // Contains is used here, so any stored name that includes "Others" opens the
                    // free-text entry, whereas the picker handler requires the exact title.
                    if (DoctorSpecialListByID[0].SpecilizationName.Contains("Others"))
                    {
                        cpic_special.Title = DoctorSpecialListByID[0].SpecilizationName;
                        cent_specialization.IsVisible = true;
                        cent_specialization.IsEnabled = true;
                        cent_specialization.Text = DoctorSpecialListByID[0].DoctorSpeialization;
                    }
                    else
                    {
                        cpic_special.Title = DoctorSpecialListByID[0].SpecilizationName;
                        cent_specialization.IsVisible = false;
                        cent_specialization.IsEnabled = false;
                    }
                    SelectedSpecializationID = DoctorSpecialListByID[0].SpecializationID;
                    SelectedSpecializationName = DoctorSpecialListByID[0].SpecilizationName;
                }
            }
            else
            {
                // The picker items and SpecializationMastersList are rebuilt in the same order, so
                // the title lookup in the picker handler finds the matching ID.
                cpic_special.Items.Clear();
                foreach (MasterDataModel item in SpecializationMastersList.ToList())
                {
                    SpecializationMastersList.Remove(item);
                }
                foreach (specializationmasters item in SpecializationFromDb)
                {
                    cpic_special.IsEnabled = true;
                    MasterDataModel qual = new MasterDataModel();
                    qual.ID = item.SpecilizationID;
                    qual.Title = item.SpecilizationName;
                    cpic_special.Items.Add(qual.Title);
                    SpecializationMastersList.Add(qual);
                }
            }
        }



        /// <summary>
        /// Gets the specialization masters.
        /// </summary>
        public async void GetSpecializationMasters()
        {
            // Reads the last-refresh row for API ID 105, whose RefreshDateTime is sent with the
            // request. The method expects at least one such row, since indexing [0] on an empty
            // list throws.
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(105);
            // Local data is shown at once; this call is not awaited, so it runs alongside the API
            // request below.
            GetSpecializationListFromDB();
            string Url = ApiConstants.GetSpcializationMaster;
            JObject data = new JObject();
            // The specialization ID 0 and the "English" language type are fixed request values.
            data.Add("SpecilizationID", 0);
            data.Add("LanguageType", "English");
            data.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
            // Connectivity is checked again, since it may have changed after the constructor's
            // check.
            if (CheckInternet.IsConnecttoNET())
            {
                SpecializationMastersApi = await MasterApiServices.GetAllMasterDataStatic(data, Url);

                try
                {
                    // Only a non-empty API result changes anything: the first row's
                    // RefreshDateTime becomes the new refresh marker, all rows are inserted into
                    // the local master table, and the picker is reloaded from that table. An empty
                    // result leaves the marker and the picker as they were.
                    if (SpecializationMastersApi.objSpecializationMasterList.Count > 0)
                    {
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = SpecializationMastersApi.objSpecializationMasterList[0].RefreshDateTime
                        });
                        await MasterDBServices.InsertSpecializationMasterAsync(SpecializationMastersApi.objSpecializationMasterList);
                        GetSpecializationListFromDB();
                    }
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                }
            }
            else
            {

                // Offline, the local table is reloaded and the alert is awaited, so the method
                // ends only after the user dismisses it.
                GetSpecializationListFromDB();
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
        }
    }
}

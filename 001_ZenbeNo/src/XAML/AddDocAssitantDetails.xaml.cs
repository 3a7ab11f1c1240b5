/*
 * Code-behind for a page that shows, adds or edits a doctor's assistant with a name, a country
 * code and a ten-digit phone number. The constructor stores a mode string: "View" shows the stored
 * assistants in a list with a detail pane, and any other value shows the entry form. Country codes
 * always come from the local database. When online, they are also refreshed from the web API using
 * a stored refresh timestamp, saved, and reloaded into the picker. The selected country ID and
 * code text are shared fields: the picker handler and the database loaders set them, and
 * validation and back navigation read them.
 */
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using MvvmHelpers;
using Newtonsoft.Json.Linq;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.Messaging;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDocAssitantDetails : ContentPage
    {
        /// <summary>
        /// Static, so every instance of the page shares one value. The constructor overwrites it,
        /// and view-mode loading and list selection keep it pointing at the assistant shown in the
        /// detail pane.
        /// </summary>
        public static int AssId;
        /// <summary>
        /// Mode string compared only against "View" and "Edit". Any other value, such as the one
        /// passed when adding, makes GoToBackPage take its add-form path.
        /// </summary>
        public static string IsNavigation;
        /// <summary>
        /// Picker backing list. Each entry pairs a country ID with the code text shown in
        /// cpic_countrycode, because the picker itself holds only the text.
        /// </summary>
        public ObservableCollection<MasterDataModel> CountryCodeMastersList { get; set; }
        private AllMasterDataModel CountryCodeMastersApi = new AllMasterDataModel();
        public List<countrycodemasters> CountryCodeListDb = new List<countrycodemasters>();
        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// SelectedCountryCodeID of zero means no country chosen, and SaveDetailsValidations
        /// refuses to save in that case.
        /// </summary>
        public int SelectedContTypeID, SelectedCountryCodeID;
        public string SelectedCountryCode = "";
        WebAPICommonResponse Response = new WebAPICommonResponse();
        List<doctorassitantdetails> DoctorAssitantListByID = new List<doctorassitantdetails>();
        List<doctorassitantdetails> DoctorAssitantList = new List<doctorassitantdetails>();
        DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();
        public List<doctorassitantdetails> AssitantDetails = new List<doctorassitantdetails>();
        /// <summary>
        /// id picks the assistant to highlight in view mode; zero or an id not in the list falls
        /// back to the first row. name sets the mode.
        /// </summary>
        public AddDocAssitantDetails(int id, string name)
        {
            InitializeComponent();
            BindingContext = this;
            AssId = id;
            IsNavigation = name;
            CountryCodeMastersList = new ObservableCollection<MasterDataModel>();
            // Online, GetCountryCodeMasterData fills the picker from the database first and then
            // refreshes it. Offline, only the database copy is read.
            if (CheckInternet.IsConnecttoNET())
            {
                GetCountryCodeMasterData();
            }
            else {
                GetCountryCodeListFromDB();
            }
            // View mode shows the list and detail pane with Delete and Close. The form layout
            // instead shows the entry fields with Cancel and Add.
            if (IsNavigation == "View")
            {
                ViewToolbar();
                st_viewassit.IsVisible = true;
                st_addassit.IsVisible = false;
                st_main.VerticalOptions = LayoutOptions.FillAndExpand;
                GetAssitantDetailsfromDB();
                btn_delte.IsVisible = true;
                btn_close.IsVisible = true;
                lbl_cancel.IsVisible = false;
                btn_addnew.IsVisible = false;
            }
            else
            {
                st_viewassit.IsVisible = false;
                st_addassit.IsVisible = true;
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
                btn_delte.IsVisible = false;
                btn_close.IsVisible = false;
                lbl_cancel.IsVisible = true;
                btn_addnew.IsVisible = true;
            }
            var cancel_TGR = new TapGestureRecognizer();
            cancel_TGR.Tapped += (s, e) =>
            {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(cancel_TGR);

            var delete_TGR = new TapGestureRecognizer();
            delete_TGR.Tapped += (s, e) =>
            {
                DeleteClicked();
            };
            btn_delte.GestureRecognizers.Add(delete_TGR);
            // Drops focus as soon as ten characters are entered, the same length that
            // SaveDetailsValidations requires.
            cent_mobile.Focused += (sender, e) =>
            {
                cent_mobile.TextChanged += (sendr, xe) =>
                {
                    if (cent_mobile.Text != null && cent_mobile.Text != "" && cent_mobile.Text.Length == 10)
                    {
                        cent_mobile.Unfocus();
                    }
                };
            };
            // The ID is recovered by matching the chosen text against CountryCodeMastersList. The
            // first match wins, so duplicate code texts resolve to the earliest entry. An index of
            // -1 (cleared selection) keeps the previous ID.
            cpic_countrycode.SelectedIndexChanged += (c, e) =>
            {
                int index = cpic_countrycode.SelectedIndex;
                if (cpic_countrycode.SelectedIndex != -1)
                {
                    string selectedItem = cpic_countrycode.Items[index];
                    foreach (MasterDataModel item in CountryCodeMastersList)
                    {
                        if (item.Title == selectedItem)
                        {
                            SelectedCountryCodeID = item.ID;
                            SelectedCountryCode = item.Title;
                            break;
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Replaces every toolbar item with a single Back item that runs the same logic as the
        /// Cancel label. The icon path is inside the Assets folder on WPF and UWP, and a bare file
        /// name on Android and iOS.
        /// </summary>
        public void ViewToolbar()
        {
            ToolbarItems.Clear();
            var morenoti_toolbaritem = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                morenoti_toolbaritem.Icon = "back_icon.png";
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                morenoti_toolbaritem.Icon = "Assets/back_icon.png";
            }
            morenoti_toolbaritem.Clicked += (s, e) =>
            {
                GoToBackPage();
            };
            ToolbarItems.Add(morenoti_toolbaritem);
        }
        public async void GetAssitantDetailsfromDB()
        {
            try
            {
                // Nothing is loaded unless a doctor ID above zero is set.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    AssitantDetails = await DoctorinfoDBServices.GetDoctorAssitantDetails(ApiConstants.LoginDoctorID);
                    if (AssitantDetails.Count > 0)
                    {
                        // Sorted by AssistantID descending, so the highest ID is first and becomes
                        // the default selection.
                        AssitantDetails = AssitantDetails.OrderByDescending(x => x.AssistantID).ToList();
                        lv_assitantList.ItemsSource = AssitantDetails;
                        // Example: with rows 9, 7 and 3, AssId 7 selects row 7, while AssId 5 (not
                        // present) or 0 selects row 9 and resets AssId to 9.
                        if (AssId > 0)
                        {
                            List<doctorassitantdetails> filterdata = AssitantDetails.Where(x => x.AssistantID == AssId).ToList();
                            if (filterdata.Count > 0)
                            {
                                AssId = filterdata[0].AssistantID;
                                lv_assitantList.SelectedItem = filterdata.FirstOrDefault();
                            }
                            else
                            {
                                AssId = AssitantDetails[0].AssistantID;
                                lv_assitantList.SelectedItem = AssitantDetails.FirstOrDefault();
                            }
                        }
                        else
                        {
                            if (AssitantDetails.Count > 0)
                            {
                                AssId = AssitantDetails[0].AssistantID;
                                lv_assitantList.SelectedItem = AssitantDetails.FirstOrDefault();
                            }
                        }
                        GetDoctorAssitantDetailsDb(AssId);
                        // Removing the handler before adding it keeps exactly one subscription,
                        // even though this method runs again each time the page returns from edit
                        // mode.
                        lv_assitantList.ItemSelected -= AssitantList_ItemSelected;
                        lv_assitantList.ItemSelected += AssitantList_ItemSelected;
                    }
                    else
                    {
                        // With no assistants the list is emptied and the mode is forced to "View"
                        // before GotoProfile, so a later back action takes the view path.
                        AssitantDetails = new List<doctorassitantdetails>();
                        lv_assitantList.ItemsSource = AssitantDetails;
                        IsNavigation = "View";
                        GotoProfile();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// SelectedItem is null when the selection is cleared, and that case is ignored.
        /// </summary>
        private void AssitantList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as doctorassitantdetails;
            if (e.SelectedItem != null)
            {
                int id = item.AssistantID;
                AssId = item.AssistantID;
                GetDoctorAssitantDetailsDb(id);
            }
        }
        /// <summary>
        /// Cancel is disabled at once to block repeated taps. It is re-enabled only when the user
        /// declines to leave, or after a plain return to view mode.
        /// </summary>
        public async void GoToBackPage()
        {
            lbl_cancel.IsEnabled = false;
            DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
            if (IsNavigation == "Edit")
            {
                // Only the country ID and the name are compared with the stored record. A
                // phone-only change returns to view mode without a prompt.
                if (SelectedCountryCodeID != DoctorAssitantListByID[0].CountryID || cent_assitname.Text != DoctorAssitantListByID[0].AssistantName.ToString())
                {
                    var answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer)
                    {
                        // On confirmation the form edits are dropped: the page switches back to
                        // view mode and reloads both the list and the detail pane from the
                        // database.
                        IsNavigation = "View";
                        st_viewassit.IsVisible = true;
                        st_addassit.IsVisible = false;
                        ViewToolbar();
                        OnAppearing();
                        GetAssitantDetailsfromDB();
                        btn_delte.IsVisible = true;
                        btn_close.IsVisible = true;
                        lbl_cancel.IsVisible = false;
                        btn_addnew.IsVisible = false;
                        GetDoctorAssitantDetailsDb(AssId);
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    ViewToolbar();
                    IsNavigation = "View";
                    OnAppearing();
                    st_viewassit.IsVisible = true;
                    st_addassit.IsVisible = false;
                    GetAssitantDetailsfromDB();
                    btn_delte.IsVisible = true;
                    btn_close.IsVisible = true;
                    lbl_cancel.IsEnabled = true;
                    btn_addnew.IsVisible = false;
                    GetDoctorAssitantDetailsDb(AssId);
                }
            }
            else if (IsNavigation == "View")
            {
                GotoProfile();
            }
            else if (cent_assitname.Text != null && cent_assitname.Text != "")
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                if (answer)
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
        /// <summary>
        /// Disabling the button stops a second pop. The shared refresh flag is set to 6 before the
        /// modal page closes.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            btn_close.IsEnabled = false;
            ApiConstants.DoctorProfileRefresh = 6;
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// In "Edit" mode the form is filled from the stored assistant, and the picker shows the
        /// stored code as its title without rebuilding its items. In every other mode the picker
        /// and CountryCodeMastersList are rebuilt from the database.
        /// </summary>
        public async void GetCountryCodeListFromDB() {
            CountryCodeListDb = await MasterDBServices.GetCountryCodeDetails();
            DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
            if (IsNavigation=="Edit")
            {
                cpic_countrycode.IsEnabled = true;
                cent_assitname.Text = DoctorAssitantListByID[0].AssistantName;
                cpic_countrycode.Title = DoctorAssitantListByID[0].CountryCode.ToString();
                cent_mobile.Text = DoctorAssitantListByID[0].PhoneNumber;
                SelectedCountryCodeID = DoctorAssitantListByID[0].CountryID;
                SelectedCountryCode = DoctorAssitantListByID[0].CountryCode;
            }
            else
            {
                // Both collections are cleared first, so repeated calls do not duplicate entries.
                // When online, this method runs once before the API request and again after new
                // rows are saved.
                cpic_countrycode.Items.Clear();
                CountryCodeMastersList.Clear();
                for (int i = 0; i < CountryCodeListDb.Count; i++)
                {
                    cpic_countrycode.IsEnabled = true;
                    MasterDataModel md = new MasterDataModel();
                    md.ID = CountryCodeListDb[i].CountryID;
                    md.Title = CountryCodeListDb[i].CountryCodes;
                    // The first database row becomes the default. Example: rows (4, c1) and (9,
                    // c2) give SelectedCountryCodeID 4 and a picker title of c1 before the user
                    // picks anything.
                    if (i == 0)
                    {
                        SelectedCountryCodeID = CountryCodeListDb[0].CountryID;
                        SelectedCountryCode = CountryCodeListDb[0].CountryCodes;
                        cpic_countrycode.Title = CountryCodeListDb[0].CountryCodes;
                    }
                    cpic_countrycode.Items.Add(md.Title);
                    CountryCodeMastersList.Add(md);
                }

            }

        }
        /// <summary>
        /// Reads the stored refresh entry for API ID 102 and shows the database codes at once. It
        /// then sends that entry's timestamp with the request. Returned rows are saved and the
        /// picker is rebuilt. An empty result leaves both the database and the timestamp unchanged.
        /// </summary>
        public async void GetCountryCodeMasterData()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(102);
            GetCountryCodeListFromDB();
            try
            {
                string URLS = ApiConstants.GetCountryCodeMaster;
                JObject jObject = new JObject();
                jObject.Add("CountryID", 0);
                jObject.Add("LanguageType", "English");
                // If no refresh entry exists, indexing [0] throws. The outer catch handles it and
                // the request is skipped, leaving the picker as already loaded from the database.
                jObject.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    CountryCodeMastersApi = await MasterApiServices.GetAllMasterDataAsync(jObject, URLS);
                    try
                    {
                        if (CountryCodeMastersApi.objCountryCodeList.Count > 0)
                        {
                            // The first returned row's RefreshDateTime becomes the stored
                            // timestamp for the next request.
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = CountryCodeMastersApi.objCountryCodeList[0].RefreshDateTime
                            });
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
        /// The parameter hides the static AssId. The label shows the code and phone number
        /// separated by a tab. The selected country fields are also reset to the stored values,
        /// which GoToBackPage later compares against. When no row matches, the labels keep their
        /// previous text.
        /// </summary>
        public async void GetDoctorAssitantDetailsDb(int AssId)
        {
            DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
            if (DoctorAssitantListByID.Count > 0)
            {
                view_assitname.Text = DoctorAssitantListByID[0].AssistantName;
                view_conphno.Text = DoctorAssitantListByID[0].CountryCode + "\t" + DoctorAssitantListByID[0].PhoneNumber;
                SelectedCountryCodeID = DoctorAssitantListByID[0].CountryID;
                SelectedCountryCode = DoctorAssitantListByID[0].CountryCode;
            }
        }
        /// <summary>
        /// Switches the layout to the form and reruns OnAppearing. The form is filled only when the
        /// stored record for AssId is found.
        /// </summary>
        private async void OnEditClicked(object sender, EventArgs e)
        {
            IsNavigation = "Edit";
            st_addassit.IsVisible = true;
            btn_addnew.IsVisible = true;
            lbl_cancel.IsVisible = true;
            lbl_cancel.IsEnabled = true;
            st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
            btn_delte.IsVisible = false;
            btn_close.IsVisible = false;
            st_viewassit.IsVisible = false;
            OnAppearing();
            DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
            if (DoctorAssitantListByID.Count > 0)
            {
                GetCountryCodeListFromDB();
            }
        }
        private void OnSaveClicked(object sender, EventArgs args)
        {
            SaveDetailsValidations();
        }
        /// <summary>
        /// Checks run in order: name, phone present, phone exactly ten characters, country chosen,
        /// connectivity. The first failure shows its own alert and stops. A phone of null or a
        /// single space gets the blank-number alert. An empty string or "12345" fails the length
        /// check and gets the ten-digit alert instead. Length counts characters, not digits.
        /// </summary>
        public void SaveDetailsValidations()
        {
            if (!string.IsNullOrWhiteSpace(cent_assitname.Text))
            {
                if (cent_mobile.Text != null && cent_mobile.Text != " ")
                {
                    if (cent_mobile.Text.Length == 10)
                    {
                        if (SelectedCountryCodeID != 0)
                        {
                            if (CheckInternet.IsConnecttoNET())
                            {
                                SaveAssitantDetails();
                            }
                            else
                            {
                                // The Add button is re-enabled when offline, so the user can try
                                // again once connected.
                                btn_addnew.IsEnabled = true;
                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            }
                        }
                        else
                        {
                            DisplayAlert(AppResources.alert, AppResources.plscntrycodalert, AppResources.ok);
                        }
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, AppResources.plstendignumalert, AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plsentblnumalert, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsassitnamalert, AppResources.ok);
            }
        }
    }
}

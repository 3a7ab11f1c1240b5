/*
 * Screen for adding, viewing and editing one doctor qualification. The constructor stores the
 * record id and a mode string in static fields. It loads the qualification choices from the web
 * API when online, or from the local database when offline, fills the year picker, and shows
 * either the read-only view panel or the entry form. Edit turns the same page into the form in
 * "Edit" mode. Saving runs OnSaveClicked, then SaveDetailsValidations, then
 * SaveQualificationDetails, which posts a JSON body to the API, refreshes the data and navigates
 * back to the view or the profile. Several loaders are async void, so they finish after the caller
 * has moved on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddQualificationDetails : ContentPage
    {
        /// <summary>
        /// Written by the qualification picker handler. A value of 0 means no choice has been made,
        /// which SaveDetailsValidations rejects.
        /// </summary>
        public int SelectedQualificationID;
        public List<qualificationmaster> QualificationListDb = new List<qualificationmaster>();
        AllMasterDataModel QualificationMastersApi = new AllMasterDataModel();
        public string SelectedQualificationName = "";
        /// <summary>
        /// Year as text. "0" means unset and is what the year check in SaveDetailsValidations looks
        /// for. The year picker, or the stored year in Edit mode, replaces it.
        /// </summary>
        public string SelectedYear = "0";
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        WebAPICommonResponse Response = new WebAPICommonResponse();
        List<doctorqualificationdetails> DoctorQualifiList = new List<doctorqualificationdetails>();
        List<doctorqualificationdetails> DoctorQualifiListByID = new List<doctorqualificationdetails>();
        DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();
        List<doctorqualificationdetails> QualificationDetails = new List<doctorqualificationdetails>();
        /// <summary>
        /// Entries are matched to picker text by Title to recover their ID. The page binds to
        /// itself, so these collections are visible to XAML bindings.
        /// </summary>
        public ObservableCollection<MasterDataModel> QualificationMastersList { get; set; }
        public ObservableCollection<MasterDataModel> YearList { get; set; }

        /// <summary>
        /// Static, so every instance shares one id and mode, and each new page overwrites them. In
        /// add mode, SaveQualificationDetails resets QualID to 0.
        /// </summary>
        public static int QualID;
        /// <summary>
        /// "View", "Edit", or any other value, which is treated as adding. OnAppearing, GetYears
        /// and SaveQualificationDetails all branch on this value.
        /// </summary>
        public static string IsNavigation;

        //Constructor
        public AddQualificationDetails(int id, string name)
        {
            InitializeComponent();
            // Lets XAML bind to QualificationMastersList and YearList on this page.
            this.BindingContext = this;
            QualID = id;
            IsNavigation = name;
            // Both pickers start disabled. GetYears enables the year picker once it fills it.
            cpic_year.IsEnabled = false;
            cpic_qualifiList.IsEnabled = false;
            // Both collections are created before the loaders below run, because those loaders
            // fill them.
            QualificationMastersList = new ObservableCollection<MasterDataModel>();
            YearList = new ObservableCollection<MasterDataModel>();
     
            if (CheckInternet.IsConnecttoNET())
            {
                GetQualificationMaster();
            }
            else
            {
                GetQualificationListfromDb();
            }
            // GetYears is async void, so it returns at its first await and the mode setup below
            // runs before the years are in place.
            GetYears();

            // View mode shows the read-only panel with Delete, Edit and Close. Any other mode
            // shows the entry form with Cancel and Save.
            if(IsNavigation == "View")
            {
                ViewToolbar();
                st_viewquali.IsVisible = true;
                st_addquali.IsVisible = false;
                st_main.VerticalOptions = LayoutOptions.FillAndExpand;
                GetQualificationDetailsfromDB();
                btn_delte.IsVisible = true;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;
                btn_delte.IsEnabled = true;
                btn_edit.IsEnabled = true;
                btn_close.IsEnabled = true;
                lbl_cancel.IsVisible = false;
                btn_save.IsVisible = false;
            }
            else
            {              
                st_viewquali.IsVisible = false;
                st_addquali.IsVisible = true;
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
                btn_delte.IsVisible = false;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;
                lbl_cancel.IsVisible = true;
                btn_save.IsVisible = true;
                lbl_cancel.IsEnabled = true;
                btn_save.IsEnabled = true;
            }
            lbl_cancel.IsEnabled = true;

            TapGestureRecognizer goBack = new TapGestureRecognizer();
            // The Cancel label goes through the same path as the hardware back button, so both end
            // in GoToBackPage on the main thread.
            goBack.Tapped += (s, e) => {
                OnBackButtonPressed();
            };
            lbl_cancel.GestureRecognizers.Add(goBack);

            //Event for Edit Button
            TapGestureRecognizer onEditClick = new TapGestureRecognizer();
            onEditClick.Tapped += OnEditClicked;
            btn_edit.GestureRecognizers.Add(onEditClick);

            //Event for DeleteClick
            TapGestureRecognizer onDeleteclick = new TapGestureRecognizer();
            onDeleteclick.Tapped += (s, e) => {
                DeleteClick();
            };
            btn_delte.GestureRecognizers.Add(onDeleteclick);

            // Maps the picked text back to its master entry by Title, and the first match wins.
            // Picking "Others" shows the free-text name entry; any other choice hides it. Both
            // branches clear the entry so stale text is not saved with the new choice.
            cpic_qualifiList.SelectedIndexChanged += (c, e) => {
                if (cpic_qualifiList.SelectedIndex != -1)
                {
                    var qualiIndex = cpic_qualifiList.SelectedIndex;
                    var TitleName = cpic_qualifiList.Items[qualiIndex];
                    foreach (var item in QualificationMastersList)
                    {
                        if (item.Title == TitleName)
                        {                           
                            if(item.Title == "Others")
                            {
                                cent_qualiname.IsVisible = true;
                                cent_qualiname.IsEnabled = true;
                                cent_qualiname.Text = "";
                                SelectedQualificationID = item.ID;
                                SelectedQualificationName = item.Title;
                            }
                            else
                            {
                                cent_qualiname.IsVisible = false;
                                cent_qualiname.IsEnabled = false;
                                cent_qualiname.Text = "";
                                SelectedQualificationID = item.ID;
                                SelectedQualificationName = item.Title;
                            }                       
                           break;
                        }

                    }

                }
            };

            // The YearList titles are the year strings themselves, so SelectedYear ends up equal
            // to the picked text, e.g. "1998". The record is also reloaded from the database on
            // every change.
            cpic_year.SelectedIndexChanged += async(c, e) => {
                if (cpic_year.SelectedIndex != -1)
                {
                    var yearIndex = cpic_year.SelectedIndex;
                    var TitleName = cpic_year.Items[yearIndex];                   
                    DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(QualID);
                    foreach (var item in YearList)
                    {
                        if (item.Title == TitleName)
                        {
                            SelectedYear = item.Title;
                            break;
                        }

                    }

                }
            };
        }
      
        //Toolbar for View / Edit PAge
        public void ViewToolbar()
        {
            // Replaces any existing toolbar items with a single Back item. Android and iOS use a
            // bare file name for its icon, while WPF and UWP use a path under Assets.
            ToolbarItems.Clear();
            ToolbarItem pagetype = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };

            if (Device.RuntimePlatform == Device.Android)
            {
                pagetype.Icon = "back_icon.png";
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                pagetype.Icon = "back_icon.png";
            }

            if (Device.RuntimePlatform == Device.WPF)
            {
                pagetype.Icon = "Assets/back_icon.png";
            }

            if (Device.RuntimePlatform == Device.UWP)
            {
                pagetype.Icon = "Assets/back_icon.png";
            }

            pagetype.Clicked += (s, e) =>
            {
                GoToBackPage();
            };
            ToolbarItems.Add(pagetype);
        }

        /// <summary>
        /// Fills the read-only labels from the first record returned for id. An empty result leaves
        /// the labels as they were.
        /// </summary>
        public async void GetDoctorQualiDetailsDb(int id)
        {
            DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(id);

            if (DoctorQualifiListByID.Count > 0)
            {
                view_qualiname.Text = DoctorQualifiListByID[0].DoctorQualification;
                view_collename.Text = DoctorQualifiListByID[0].College;
                view_yearname.Text = DoctorQualifiListByID[0].Year.ToString();
            }
        }

        /// <summary>
        /// Hardware back button in Page
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the platform's default back handling. Navigation is instead
            // posted to the main thread through GoToBackPage.
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToBackPage();
            });
            return true;
        }

        /// <summary>
        /// Close Modal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            // Disabled at once so repeated taps do not start more pops; OnAppearing re-enables it.
            // ApiConstants.DoctorProfileRefresh is set to 6 before the modal is popped.
            btn_close.IsEnabled = false;
            ApiConstants.DoctorProfileRefresh = 6;
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Switch to Edit qualification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnEditClicked(object sender, EventArgs e)
        {

            // Turns the current page into the form in Edit mode without navigating. It then calls
            // OnAppearing directly so the title switches to the edit caption.
            IsNavigation = "Edit";
            st_addquali.IsVisible = true;
            st_viewquali.IsVisible = false;
            st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
            btn_delte.IsVisible = false;
            btn_close.IsVisible = false;
            btn_edit.IsVisible = false;
            lbl_cancel.IsVisible = true;
            lbl_cancel.IsEnabled = true;
            btn_save.IsVisible = true;
            this.OnAppearing();
            // The pickers are reloaded from the local database only if the record still exists.
            // GetYears then preselects that record's year.
            DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(QualID);

            if (DoctorQualifiListByID.Count > 0)
            {
                GetQualificationListfromDb();
                GetYears();
            }
        }

        /// <summary>
        /// Get Years Ddl
        /// </summary>
        /// <returns></returns>
        public async void GetYears()
        {
            // The record is loaded first, so that in Edit mode its year can be preselected after
            // the list is rebuilt.
            DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(QualID);

            var curyear = DateTime.Now.Year;
            var val = 0;
            cpic_year.Items.Clear();
            // Iterates over a copy, because removing items from the collection being enumerated
            // would throw.
            foreach (var item in YearList.ToList())
            {
                YearList.Remove(item);
            }

            // Years run from the current year Y down to 1930 inclusive, with IDs counting up from
            // 0. That gives Y − 1929 entries: Y gets ID 0 and 1930 gets ID Y − 1930. The picker is
            // enabled inside the loop, so it stays disabled only if there are no entries.
            for (int i = curyear; i >= 1930; i--)
            {
                cpic_year.IsEnabled = true;
                int id = val++;
                MasterDataModel model = new MasterDataModel();
                model.ID = id;
                model.Title = i.ToString();
                cpic_year.Items.Add(model.Title);
                YearList.Add(model);
            }

            // In Edit mode the stored year is shown through the picker's Title rather than
            // SelectedIndex, so the selection handler does not fire. SelectedYear is set directly
            // so that saving without touching the picker still passes the year check.
            if (IsNavigation == "Edit" && DoctorQualifiListByID.Count > 0)
            {
                cpic_year.IsEnabled = true;
                cpic_year.Title = DoctorQualifiListByID[0].Year.ToString();
                SelectedYear = DoctorQualifiListByID[0].Year.ToString();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;

            // Chooses the caption by mode and upper-cases it with the current culture's casing
            // rules. If that throws, the caption is used as it is.
            if (IsNavigation == "View")
            {
                var title = AppResources.qualification;
                try
                {
                    Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = title;
                }
            }
            else if (IsNavigation == "Edit")
            {
                var title = AppResources.editquali;
                try
                {
                    Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = title;
                }
            }
            else
            {
                var title = AppResources.addquali;
                try
                {
                    Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = title;
                }
            }
        }

        /// <summary>
        /// Saved button Clicked for Add / Edit Qualification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnSaveClicked(object sender, EventArgs args)
        {
            SaveDetailsValidations();
        }

        public void SaveDetailsValidations()
        {
            // Checks run in a fixed order: qualification chosen, college entered, year chosen,
            // then the custom name when ID 6 or "Others" is picked, then connectivity. The first
            // failure shows its alert and skips the remaining checks. Every failure path
            // re-enables Save.
            if (SelectedQualificationID != 0 &&  SelectedQualificationName != "")
            {                              
                if (cent_collname.Text != null && cent_collname.Text != "" )
                {
                    if (SelectedYear != "0")
                    {
                        if (SelectedQualificationID == 6 || SelectedQualificationName == "Others")
                        {
                            // Together these checks reject null, empty and whitespace-only names,
                            // so the length check below always passes once it is reached.
                            if (cent_qualiname.Text != "" &&  cent_qualiname.Text != null && !(string.IsNullOrWhiteSpace(cent_qualiname.Text)) && (cent_qualiname.Text.Trim(' ').ToString() != ""))
                            {
                                if (cent_qualiname.Text.Length > 0)
                                {
                                    if (CheckInternet.IsConnecttoNET())
                                    {
                                        SaveQualificationDetails();
                                    }
                                    else
                                    {
                                        btn_save.IsEnabled = true;
                                        DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);                                        
                                    }
                                }
                                else
                                {
                                    btn_save.IsEnabled = true;
                                    DisplayAlert(AppResources.alert, AppResources.plsqualfialert, AppResources.ok);
                                }
                            }
                            else
                            {
                                btn_save.IsEnabled = true;
                                DisplayAlert(AppResources.alert, AppResources.plsqualfialert, AppResources.ok);
                            }
                        }
                        else
                        {
                            if (CheckInternet.IsConnecttoNET())
                            {
                                // Save is re-enabled before the call; SaveQualificationDetails
                                // disables it again while the request is in flight.
                                btn_save.IsEnabled = true;
                                SaveQualificationDetails();
                            }
                            else
                            {
                                btn_save.IsEnabled = true;
                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            }
                        }
                    }
                    else
                    {
                        btn_save.IsEnabled = true;
                        DisplayAlert(AppResources.alert, AppResources.plsselcyearalert, AppResources.ok);
                    }
                }
                else
                {
                    btn_save.IsEnabled = true;
                    DisplayAlert(AppResources.alert, AppResources.plsclgnamealert, AppResources.ok);
                }
            }
            else
            {
                btn_save.IsEnabled = true;
                DisplayAlert(AppResources.alert, AppResources.plsqualiftypealert, AppResources.ok);
            }
        }

        /// <summary>
        /// Add / Edit Qualification Details in WepAPi
        /// </summary>
        public async void SaveQualificationDetails()
        {
            try
            {
                var url = ApiConstants.SaveDoctorQualification;
                JObject resultJson = new JObject();
                // Nothing is sent, and no alert is shown, unless a doctor id greater than 0 is
                // set.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    int Id = 0;
                    // Edit sends the existing QualID so the server updates that record. Add sends
                    // 0, and the static QualID is also reset to 0.
                    if (IsNavigation == "Edit")
                    {
                        Id = QualID;
                    }

                    else
                    {
                        QualID = 0;
                        Id = QualID;
                    }


                    // Turns a null or blank custom name into an empty string so that the TrimEnd
                    // call below cannot fail on null.
                    if (cent_qualiname.Text == null || cent_qualiname.Text.TrimEnd(' ') == "")
                    {
                        cent_qualiname.Text = "";
                    }
                    // DoctorID and UpdatedBy both take the logged-in doctor's id. Year is sent as
                    // the selected string, and QualificationText is sent without trailing spaces.
                    resultJson.Add("DoctorQualificationID", Id);
                    resultJson.Add("DoctorID", ApiConstants.LoginDoctorID);
                    resultJson.Add("QualificationID", SelectedQualificationID);
                    resultJson.Add("College", cent_collname.Text);
                    resultJson.Add("Year", SelectedYear);
                    resultJson.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    resultJson.Add("QualificationText", cent_qualiname.Text.TrimEnd(' '));

                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // A loading overlay with the save message covers the form, and Save
                            // stays disabled until the request finishes or fails.
                            actIndview.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            lbl_loatext.Text = AppResources.savedatamsg;
                            btn_save.IsEnabled = false;
                            Response = await DoctorinfoApiServices.SaveDoctorDetails(resultJson, url);

                            if (Response.IsSuccessful)
                            {
                                // The data is refreshed before the overlay is hidden, so the user
                                // cannot act on stale data in between.
                                await GetDoctorQualiDetails();

                                actIndview.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                btn_save.IsEnabled = true;

                                // A non-zero NewID is taken to mean a new record was inserted, and
                                // zero to mean an update. This only decides which success message
                                // appears.
                                if (Response.NewID != 0)
                                {
                                    await DisplayAlert(AppResources.success, AppResources.plsquafaddsucalert, AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.success, AppResources.plsquafupdtsucalert, AppResources.ok);
                                }
                                // Navigation waits for the alert to be dismissed. Edit returns to
                                // the view, while add returns to the doctor profile.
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
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                btn_save.IsEnabled = true;

                                // The server's error text is shown as it is, and the form stays
                                // open for another attempt.
                                await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure during the request only hides the overlay and re-enables
                            // Save; no message is shown.
                            ex.Message.ToString();
                            actIndview.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            btn_save.IsEnabled = true;
                        }
                    }
                    else
                    {
                        actIndview.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        btn_save.IsEnabled = true;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any other failure shows the generic add-failed alert, then hides the overlay and
                // re-enables Save.
                ex.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.plsquafaddfailalert, AppResources.ok);
                actIndview.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                btn_save.IsEnabled = true;
            }
        }
    }
}

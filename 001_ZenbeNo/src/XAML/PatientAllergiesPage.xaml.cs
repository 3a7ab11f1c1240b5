/*
 * Shows a patient's allergy records in a read-only view, or a form for adding an allergy,
 * depending on the name passed to the constructor. In view mode, BindDetailsView loads the user's
 * records into the list and selects one. GetpatientAllergyDetailsDB then fills the detail labels,
 * again whenever the user picks another row. In both modes, GetAllergyMaster and GetSeverityMaster
 * first fill the pickers from the local database, then ask the web API for newer master rows,
 * store them and refill the pickers. The picker handlers map each chosen title back to its master
 * ID, and the date picker is swapped in for a text field when tapped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ZenbeNo.CustomRenders;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    using ZenbeNo.CustomRenders;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientAllergiesPage : ContentPage
    {
        /// <summary>
        /// Patient whose allergy records are loaded; BindDetailsView does nothing unless this is
        /// above zero.
        /// </summary>
        public int UserID = 0;

        /// <summary>
        /// Allergy record to select first in view mode; it is replaced by the record actually
        /// shown, and by the user's later list selections.
        /// </summary>
        public int AllergyID = 0;

        public int AllergySelectID = 0; //for addallergy

        public int SeveritySelectID = 0;//for add allergy

        /// <summary>
        /// Kept in the same order as the allergy picker's Items; the selection handler matches
        /// picker text against Title here to find the ID.
        /// </summary>
        public ObservableCollection<MasterDataModel> AllergyMasterList { get; set; }

        public ObservableCollection<MasterDataModel> SeverityMasterList { get; set; }

        AllMasterDataModel AllergiesMasterApi = new AllMasterDataModel();

        AllMasterDataModel SeverityMasterApi = new AllMasterDataModel();

        /// <summary>
        /// Cached allergy master rows read from the local database; each row becomes one
        /// MasterDataModel and one picker item.
        /// </summary>
        List<allergymaster> AllergiesListfrmDB = new List<allergymaster>();

        List<severitymaster> SeverityListfrmDB = new List<severitymaster>();

        /// <summary>
        /// Holds the user's full record list after BindDetailsView, but GetpatientAllergyDetailsDB
        /// overwrites it with the single-record lookup, while the list view keeps its earlier list.
        /// </summary>
        List<userallergiesdetails> PatientAllergiesDetails = new List<userallergiesdetails>();

        PatientHealthDetailModel ObjAllergiesDetails = new PatientHealthDetailModel();

        WebAPICommonResponse Response = new WebAPICommonResponse();

        public string ViewName = "";

        public string AllergySelectName = "";

        public string SeveritySelectName = "";

        /// <summary>
        /// The id is the record to preselect, the userid is the patient, and a name equal to
        /// "ViewAllergies" selects view mode; any other value shows the add form.
        /// </summary>
        public PatientAllergiesPage(int id, int userid, string name)
        {
            InitializeComponent();

            BindingContext = this;

            ViewName = name;

            AllergyID = id;

            UserID = userid;

            if (ViewName == "ViewAllergies")
            {
                st_addAllergies.IsVisible = false;

                gd_viewallergies.IsVisible = true;

                st_main.VerticalOptions = LayoutOptions.StartAndExpand;

                ViewToolbar();

                BindDetailsView();
            }
            else
            {
                st_addAllergies.IsVisible = true;

                gd_viewallergies.IsVisible = false;
            }

            // Both collections must exist before the master loaders start, because
            // GetAllergyMasterListFromDB reads and clears them.
            AllergyMasterList = new ObservableCollection<MasterDataModel>();

            SeverityMasterList = new ObservableCollection<MasterDataModel>();

            // Both loaders are async void and are not awaited, so the constructor returns while
            // they run and they may finish in either order.
            GetAllergyMaster();

            GetSeverityMaster();

            TapGestureRecognizer tap_Cancel = new TapGestureRecognizer();
            tap_Cancel.Tapped += (s, e) =>
            {
                GoToClose();
            };
            lbl_cancel.GestureRecognizers.Add(tap_Cancel);

            TapGestureRecognizer tap_observedate = new TapGestureRecognizer();
            tap_observedate.Tapped += (s, e) =>
            {
                OnCreateDialog();
            };
            cent_addobservedate.GestureRecognizers.Add(tap_observedate);

            cpic_allergic_to.SelectedIndexChanged += Cpic_allergic_to_SelectedIndexChanged;

            cpic_severity.SelectedIndexChanged += Cpic_severity_SelectedIndexChanged;
               
            // The real picker stays hidden and disabled until the text field is tapped; the text
            // field shows the chosen date or the prompt.
            dp_addobservedate.IsEnabled = false;

            dp_addobservedate.IsVisible = false;

            cent_addobservedate.Text = "Select Date";

                // After a pick, the text field comes back in place of the picker. A date later
                // than now resets the prompt and shows an alert. Any other date is written as
                // two-digit day, two-digit month and four-digit year, separated by dashes.
                dp_addobservedate.DateSelected += (sender, e) =>
                {
                    dp_addobservedate.IsVisible = false;

                    dp_addobservedate.IsEnabled = false;

                    cent_addobservedate.IsVisible = true;

                    cent_addobservedate.IsEnabled = true;

                    if (e.NewDate > DateTime.Now)
                    {
                        cent_addobservedate.Text = "Select Date";

                        DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
                    }
                    else
                    {
                        cent_addobservedate.Text = e.NewDate.ToString("dd-MM-yyyy");
                    }
                };
            // When the picker gains focus, the text field already shows the picker's current date,
            // even before the user confirms a choice.
            dp_addobservedate.Focused += (s, ex) =>
            {
                cent_addobservedate.Text = dp_addobservedate.Date.ToString("dd-MM-yyyy");
            };
        }

        public void ViewToolbar()
        {
            // Clearing first keeps a second call from adding a duplicate Back item.
            ToolbarItems.Clear();

            var back_btn = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };
            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                back_btn.Icon = "back_icon.png";
            }
            // Platforms other than these four get a text-only Back item with no icon.
            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
            {
                back_btn.Icon = "Assets/back_icon.png";
            }

            back_btn.Clicked += (s, e) =>
            {
                GoToClose();
            };
            ToolbarItems.Add(back_btn);
        }

        /// <summary>
        /// Loads the user's records newest-id-first, picks the record to show, fills its details
        /// and only then hooks the selection handler. Exceptions are caught and dropped, so a
        /// failed load leaves the list as it was.
        /// </summary>
        private async void BindDetailsView()
        {
            try
            {
                if (UserID > 0)
                {
                    PatientAllergiesDetails = await PatientsinfoDBServices.GetAllergiesDetailsByID(UserID);

                    if (PatientAllergiesDetails.Count > 0)
                    {
                        // Sorting by descending id puts the highest id first, which is the
                        // fallback selection. For ids 3, 9 and 7 the order becomes 9, 7, 3.
                        PatientAllergiesDetails = PatientAllergiesDetails.OrderByDescending(x => x.AllergiesInfoId).ToList();

                        lv_allergieslist.ItemsSource = PatientAllergiesDetails;

                        // A requested id that is not in the list falls back to the first row. For
                        // example, with rows 9, 7, 3 and AllergyID 5, the id becomes 9 and row 9
                        // is selected.
                        if (AllergyID > 0)
                        {
                            var selectedlist = PatientAllergiesDetails.Where(x => x.AllergiesInfoId == AllergyID).ToList();

                            if (selectedlist.Count > 0)
                            {
                                AllergyID = selectedlist[0].AllergiesInfoId;

                                lv_allergieslist.SelectedItem = selectedlist?.FirstOrDefault();
                            }
                            else
                            {
                                AllergyID = PatientAllergiesDetails[0].AllergiesInfoId;

                                lv_allergieslist.SelectedItem = PatientAllergiesDetails?.FirstOrDefault();
                            }
                        }
                        else
                        {

                            if (PatientAllergiesDetails.Count > 0)
                            {
                                AllergyID = PatientAllergiesDetails[0].AllergiesInfoId;

                                lv_allergieslist.SelectedItem = PatientAllergiesDetails?.FirstOrDefault();
                            }
                        }

                        // Not awaited; the labels are filled once the lookup completes.
                        GetpatientAllergyDetailsDB(AllergyID);

                        // Removing before adding keeps a single subscription when this method runs
                        // again. Because the handler is attached after SelectedItem was set, that
                        // preselection does not trigger a second detail load.
                        lv_allergieslist.ItemSelected -= AllergyList_ItemSelected;

                        lv_allergieslist.ItemSelected += AllergyList_ItemSelected;
                    }
                    else
                    {
                        PatientAllergiesDetails = new List<userallergiesdetails>();

                        lv_allergieslist.ItemsSource = PatientAllergiesDetails;
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Remembers the tapped record's id and loads its details into the labels.
        /// </summary>
        private void AllergyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as userallergiesdetails;

            var id = item.AllergiesInfoId;

            AllergyID = item.AllergiesInfoId;

            GetpatientAllergyDetailsDB(id);
        }

        /// <summary>
        /// Looks up the record by its allergy info id and shows the first result's name,
        /// first-observed date text and severity. The remarks row is shown only when the remarks
        /// are neither null nor empty. If the lookup returns nothing, the labels keep their
        /// previous values.
        /// </summary>
        public async void GetpatientAllergyDetailsDB(int id)
        {
            PatientAllergiesDetails = await PatientsinfoDBServices.GetAllergiesDetailsByAlgID(id);

            if (PatientAllergiesDetails.Count > 0)
            {
                view_allergicname.Text = PatientAllergiesDetails[0].AllergyName;

                view_frstobserve.Text = PatientAllergiesDetails[0].DateFormat.ToString();

                view_severity.Text = PatientAllergiesDetails[0].SeverityName;

                if (PatientAllergiesDetails[0].Remarks != "" && PatientAllergiesDetails[0].Remarks != null)
                {
                    gd_remarks.IsVisible = true;

                    view_remarks.Text = PatientAllergiesDetails[0].Remarks;
                }
                else
                {
                    gd_remarks.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// On Android and iOS, the text field is swapped for the date picker, and Focus opens the
        /// picker so the user can choose. On every other platform the picker stays hidden and the
        /// text field keeps its prompt.
        /// </summary>
        public void OnCreateDialog()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                dp_addobservedate.IsVisible = true;

                dp_addobservedate.IsEnabled = true;

                cent_addobservedate.IsVisible = false;

                cent_addobservedate.IsEnabled = false;

                dp_addobservedate.Focus();
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                dp_addobservedate.IsEnabled = true;

                dp_addobservedate.IsVisible = true;

                cent_addobservedate.IsVisible = false;

                cent_addobservedate.IsEnabled = false;

                dp_addobservedate.Focus();
            }
            else
            {
                //used for wpf where datepicker is not functional
                dp_addobservedate.IsVisible = false;

                dp_addobservedate.IsEnabled = false;
            }
        }

        /// <summary>
        /// Finds the master entry whose Title equals the chosen picker text and stores its ID and
        /// title. If titles repeat, the last match in the list wins. An index of -1 (nothing
        /// selected) leaves the earlier choice in place.
        /// </summary>
        private void Cpic_allergic_to_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = cpic_allergic_to.SelectedIndex;

            if (cpic_allergic_to.SelectedIndex != -1)
            {
                var item = cpic_allergic_to.Items[selectedIndex];

                foreach(var i in AllergyMasterList)
                {
                    if(i.Title == item)
                    {
                        AllergySelectID = i.ID;

                        AllergySelectName = i.Title;
                    }
                }

            }

        }

        /// <summary>
        /// Same title-to-ID lookup as the allergy picker, against the severity master list.
        /// </summary>
        private void Cpic_severity_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedIndex = cpic_severity.SelectedIndex;

            if (cpic_severity.SelectedIndex != -1)
            {
                var item = cpic_severity.Items[selectedIndex];

                foreach(var i in SeverityMasterList)
                {
                    if(i.Title == item)
                    {
                        SeveritySelectID = i.ID;

                        SeveritySelectName = i.Title;
                    }
                }

            }
        }


        /// <summary>
        /// Returning true stops the platform's default back navigation; GoToClose runs on the main
        /// thread instead. Both close controls are disabled first so repeated presses cannot
        /// trigger it again.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                lbl_cancel.IsEnabled = false;

                btn_close.IsEnabled = false;

                GoToClose();

            });
            return true;

        }

        protected override void OnAppearing()
        {
            // Each appearance re-enables the close controls that back or close disabled, and hides
            // the loading overlay.
            base.OnAppearing();

            btn_close.IsEnabled = true;

            lbl_cancel.IsEnabled = true;

            cnt_actBackgnd.IsVisible = false;

            st_layer.IsVisible = false;

            ai_loader.IsVisible = false;

            ai_loader.IsRunning = false;

            ai_loader.IsEnabled = false;

            if (ViewName == "ViewAllergies")
            {
                var titlename = AppResources.viewallergy;

                // Upper-cases the title with the current culture's rules; if that throws, the
                // resource text is used unchanged.
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titlename);
                }
                catch (Exception e)
                {
                    var message = e.Message.ToString();

                    Title = titlename;
                }
            }
            else
            {
                var titlename = AppResources.addallergy;

                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titlename);
                }
                catch (Exception e)
                {
                    var message = e.Message.ToString();

                    Title = titlename;
                }
            }

            // Capping the picker at today keeps future dates out of the picker itself; the
            // DateSelected handler also rejects them.
            dp_addobservedate.MaximumDate = DateTime.Today;
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            // Disabled before GoToCancel so a second tap cannot start it twice.
            btn_close.IsEnabled = false;

            GoToCancel();
        }

        //Allergies Master//161

        public async void GetAllergyMaster()
        {
            // The last-refresh row for this master is read outside any try block, and index 0 is
            // used below. The table must therefore hold a row for this id, or the exception
            // escapes this async void method.
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(161);

            //bind from db
            GetAllergyMasterListFromDB();

            try
            {
                var MasterAPI = ApiConstants.GetAllergyMasterList;

                // Sends the stored RefreshDateTime, so the API can return only rows changed since
                // then; an empty reply changes nothing.
                var obj = new JObject
                {
                    {"AllergyId", 0},

                    {"LanguageType", "English"},

                    {"RefreshDateTime", ObjLastRefresh[0].RefreshDateTime}
                };

                var isConnected = CheckInternet.IsConnecttoNET();

                if (isConnected == true)
                {
                    AllergiesMasterApi = await MasterApiServices.GetAllMasterDataAsync(obj, MasterAPI);

                    try
                    {
                        // On a non-empty reply, the first returned row's RefreshDateTime becomes
                        // the stored refresh time. The rows are then saved locally and the picker
                        // is rebuilt from the database, not from the reply.
                        if (AllergiesMasterApi.objAllergyMasterList.Count > 0)
                        {
                            ////insert into lastRefreshDb
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {

                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = AllergiesMasterApi.objAllergyMasterList[0].RefreshDateTime
                            });

                            //insert to masterdb and bind in list

                            await MasterDBServices.InsertAllergiesMasterAsync(AllergiesMasterApi.objAllergyMasterList);

                            //bind from db
                            GetAllergyMasterListFromDB();
                        }
                    }
                    catch (Exception e)
                    {
                        var message = e.Message.ToString();
                    }
                }
                else
                {
                    // Without a connection the cached list stays in the picker and only this alert
                    // is shown.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
                var message = e.Message.ToString();
            }
        }

        //allergy master details from db
        private async void GetAllergyMasterListFromDB()
        {
            try
            {
                AllergiesListfrmDB = await MasterDBServices.GetAllergiesMastersDb();

                cpic_allergic_to.Items.Clear();

                if (AllergyMasterList.Count > 0)
                {
                    // Iterating over a ToList copy allows removing items from the observable
                    // collection during the loop.
                    foreach (var i in AllergyMasterList.ToList())
                    {
                        AllergyMasterList.Remove(i);
                    }
                }

                foreach (var i in AllergiesListfrmDB)
                {
                    // The picker is enabled only if at least one cached row exists; with none it
                    // keeps its current enabled state.
                    cpic_allergic_to.IsEnabled = true;

                    var Obj = new MasterDataModel();

                    Obj.ID = i.AllergyId;

                    Obj.Title = i.AllergyName;

                    cpic_allergic_to.Items.Add(Obj.Title);

                    //bind from db
                    AllergyMasterList.Add(Obj);
                }
            }
            catch (Exception ex)
            {
                var exce = ex.Message.ToString();
            }
        }

        //severity master details

        public async void GetSeverityMaster()
        {
            // Same refresh flow as GetAllergyMaster, but for the severity master, using its own
            // last-refresh row, which must also exist.
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(162);

            //bind from db
            GetSeverityListFromDB();

            try
            {
                var MasterAPI = ApiConstants.GetSeverityMasterList;

                // Sends the severity master's last refresh time, so only newer severity rows are
                // returned.
                var obj = new JObject
                {
                    {"SeverityId", 0},

                    {"LanguageType", "English"},

                    {"RefreshDateTime", ObjLastRefresh[0].RefreshDateTime}
                };

                var isConnected = CheckInternet.IsConnecttoNET();

                if (isConnected == true)
                {
                    SeverityMasterApi = await MasterApiServices.GetAllMasterDataAsync(obj, MasterAPI);

                    try
                    {
                        // A non-empty reply updates the stored refresh time from its first row,
                        // saves the rows and rebuilds the severity picker from the database.
                        if (SeverityMasterApi.objSeverityMasterList.Count > 0)
                        {
                            ////insert into lastRefreshDb
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {

                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = SeverityMasterApi.objSeverityMasterList[0].RefreshDateTime
                            });

                            //insert to masterdb and bind in list

                            await MasterDBServices.InsertSeverityMasterAsync(SeverityMasterApi.objSeverityMasterList);

                            //bind from db
                            GetSeverityListFromDB();
                        }
                    }
                    catch (Exception e)
                    {
                        var message = e.Message.ToString();
                    }
                }
                else
                {
                    // Offline, the severity picker keeps the rows already bound from the local
                    // cache.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
                var message = e.Message.ToString();
            }
        }
    }
}

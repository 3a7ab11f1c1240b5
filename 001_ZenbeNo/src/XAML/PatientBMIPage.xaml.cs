/*
 * Second part of the page: a constructor taking a user id and a navigation name picks the view,
 * starts loading data and wires handlers onto the controls from InitializeComponent. "AddBMI"
 * shows the add form and loads unit-of-measure masters. "BMIHistory" shows the history list with a
 * Back toolbar item. Loaders read the local database first and, when online, post the stored
 * refresh time to the web API. They store any returned rows and re-read the database so the UI
 * shows them. Shared state includes the unit master lists used to map picker titles to IDs, the
 * sorted history list, and the page range kept in ApiConstants.bmiCount and LObmiCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using ZenbeNo.Models;
using ZenbeNo.Resx;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Utils;
using ZenbeNo.Services.DataBase.MasterTables;


namespace ZenbeNo.XAML
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PatientBMIPage : ContentPage
    {
        /// <summary>
        /// Picker titles are matched against the Title of these entries to find the HeightUOMID and
        /// WeightUOMID sent with a measurement.
        /// </summary>
        public ObservableCollection<MasterDataModel> HeightUOMMasterList { get; set; }
        public ObservableCollection<MasterDataModel> WeightUOMMasterList { get; set; }
        public ObservableCollection<MasterDataModel> GroupUOMMaster { get; set; }
        /// <summary>
        /// Compared with "AddBMI" and "BMIHistory" in the constructor; any other value keeps
        /// InitializeComponent's defaults of a visible add form and a hidden history view.
        /// </summary>
        public string NavigationName = "";
        public int UserID = 0;
        /// <summary>
        /// Stay 0 and "" until a picker selection matches a master title.
        /// </summary>
        public int HeightUOMID = 0, WeightUOMID = 0;
        public string HeightUOMName = "", WeightUOMName = "";
        public List<uommasters> UOMListDb = new List<uommasters>();
        /// <summary>
        /// Full history for the user, sorted newest first; only its first 25 rows are bound to the
        /// list.
        /// </summary>
        List<bmihistory> UserBMIHistoryListDB = new List<bmihistory>();


        /// <summary>
        /// InitializeComponent must run first, because every later line reads control fields it
        /// creates.
        /// </summary>
        public PatientBMIPage(int userid, string name)
        {
            InitializeComponent();
            // Bindings on the page resolve against the page's own properties.
            this.BindingContext = this;

            // Created before either branch loads data, so the picker handlers below never iterate
            // a null collection.
            HeightUOMMasterList = new ObservableCollection<MasterDataModel>();
            GroupUOMMaster = new ObservableCollection<MasterDataModel>();
            WeightUOMMasterList = new ObservableCollection<MasterDataModel>();

            UserID = userid;
            NavigationName = name;
            if (NavigationName == "AddBMI")
            {
                st_addbmi.IsVisible = true;
                st_bmihis.IsVisible = false;
                st_bmilayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                GetBMIMasters();
            }
            else if (NavigationName == "BMIHistory")
            {
                st_addbmi.IsVisible = false;
                st_bmihis.IsVisible = true;
                st_bmilayout.VerticalOptions = LayoutOptions.FillAndExpand;
                // GetBMIHistory is async void, so the constructor carries on wiring handlers
                // without waiting for the history to arrive.
                HistoryViewToolbar();
                GetBMIHistory(UserID);
            }
            // The date picker starts hidden and disabled, and the label shows a placeholder in its
            // place; tapping the label calls OnCreateDialog to swap them.
            this.dp_adddate.IsEnabled = false;
            this.dp_adddate.IsVisible = false;
            this.cent_adddate.Text = "Select Date";

                // After a pick, the picker is hidden again and the label is restored. A date later
                // than DateTime.Now resets the placeholder and shows an alert that is not awaited.
                // Otherwise the label gets day-month-year with hyphens, which is the first format
                // GetBMIDetailsfromDB tries when sorting.
                dp_adddate.DateSelected += (sender, e) =>
                {
                    this.dp_adddate.IsVisible = false;
                    this.dp_adddate.IsEnabled = false;
                    this.cent_adddate.IsVisible = true;
                    this.cent_adddate.IsEnabled = true;
                    // Picked dates have a midnight time part, so today's date is never later than
                    // DateTime.Now and is accepted.
                    if (e.NewDate > DateTime.Now)
                    {
                        cent_adddate.Text = "Select Date";
                        DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
                    }
                    else
                    {
                        cent_adddate.Text = e.NewDate.ToString("dd-MM-yyyy");
                    }
                };
            // On focus, the label is filled from the picker's current date before any choice is
            // made.
            this.dp_adddate.Focused += (s, ex) =>
            {
                this.cent_adddate.Text = this.dp_adddate.Date.ToString("dd-MM-yyyy");
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                OnCreateDialog();
            };
            cent_adddate.GestureRecognizers.Add(tapGestureRecognizer);

            // Each focus attaches a TextChanged handler that drops focus once the text is 4
            // characters long, matching the height entry's MaxLength of 4.
            ent_heivalue.Focused += (sendr, xe) =>
            {
                ent_heivalue.TextChanged += (sender, e) =>
                {
                    if (ent_heivalue.Text != null && ent_heivalue.Text != "" && ent_heivalue.Text.Length == 4)
                    {
                        ent_heivalue.Unfocus();
                    }

                };
            };
            // Same as for height, but focus is dropped at 3 characters, matching the weight
            // entry's MaxLength of 3.
            ent_weigvalu.Focused += (sendr, xe) =>
            {
                ent_weigvalu.TextChanged += (sender, e) =>
                {
                    if (ent_weigvalu.Text != null && ent_weigvalu.Text != "" && ent_weigvalu.Text.Length == 3)
                    {
                        ent_weigvalu.Unfocus();
                    }

                };
            };
            // SelectedIndex -1 means no selection and is skipped; if no master title matches, the
            // previous ID and name are kept.
            cpicheigunit.SelectedIndexChanged += (c, e) =>
            {
                int pickercid = cpicheigunit.SelectedIndex;
                if (cpicheigunit.SelectedIndex != -1)
                {
                    var pickervalue = cpicheigunit.Items[pickercid];
                    foreach (MasterDataModel data in HeightUOMMasterList)
                    {
                        if (data.Title == pickervalue)
                        {
                            HeightUOMID = data.ID;
                            HeightUOMName = data.Title;
                            break;
                        }
                    }
                }
            };
            cpic_weightunit.SelectedIndexChanged += (c, e) =>
            {
                int pickercid = cpic_weightunit.SelectedIndex;
                if (cpic_weightunit.SelectedIndex != -1)
                {
                    var pickervalue = cpic_weightunit.Items[pickercid];
                    foreach (MasterDataModel data in WeightUOMMasterList)
                    {
                        if (data.Title == pickervalue)
                        {
                            WeightUOMID = data.ID;
                            WeightUOMName = data.Title;
                            break;
                        }
                    }
                }
            };
            // Tapping the Cancel label calls GoToClose.
            var cancelgestu = new TapGestureRecognizer();
            cancelgestu.Tapped += (s, e) =>
            {
                GoToClose();
            };
            lbl_cancel.GestureRecognizers.Add(cancelgestu);


            // The arrows page through the history; the right arrow is shown only when more than 25
            // records exist.
            var bmilestgesture = new TapGestureRecognizer();
            bmilestgesture.Tapped += (s, e) =>
            {
                GotoLastbmileft();
            };
            imv_bmileft.GestureRecognizers.Add(bmilestgesture);

            var bmirightgesture = new TapGestureRecognizer();
            bmirightgesture.Tapped += (s, e) =>
            {
                GotoLastbmiRight();
            };
            imv_bmiright.GestureRecognizers.Add(bmirightgesture);
        }
      
        /// <summary>
        /// Shows the overlay and picks the source: online calls the group and unit loaders, offline
        /// reads both unit lists from the database. The loaders are async void, so this method does
        /// not wait for them, and the hide lines at its end run as soon as each loader returns
        /// control.
        /// </summary>
        public void GetBMIMasters()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            if (CheckInternet.IsConnecttoNET())
            {
                this.GetGroupUOMMasters();
                this.GetUOMMasters();
            }
            else
            {
                GetHeightUOMListfromDB();
                GetWeightUOMListfromDB();
            }
            ai_indicator.IsEnabled = false;
            ai_indicator.IsVisible = false;
            ai_indicator.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
        /// <summary>
        /// Loads the unit lists from the database first, then reads the refresh row for API id 163.
        /// It posts GroupOfUOMID 0, LanguageType "English" and that refresh time. If no refresh row
        /// exists, indexing [0] throws, and the outer catch ends the method with only the database
        /// lists loaded.
        /// </summary>
        public async void GetUOMMasters()
        {
            try
            {
                this.GetHeightUOMListfromDB();
                this.GetWeightUOMListfromDB();
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(163);
                string Url = ApiConstants.GetUOMMaster;
                JObject ObjInformation = new JObject();
                ObjInformation.Add("GroupOfUOMID", 0);
                ObjInformation.Add("LanguageType", "English");
                ObjInformation.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        AllMasterDataModel UomListapi = await MasterApiServices.GetUOMMastersAsync(ObjInformation, Url);
                        // An empty response leaves the stored refresh time and the unit tables
                        // unchanged. A non-empty one saves the first row's RefreshDateTime,
                        // inserts the rows and re-reads both lists.
                        if (UomListapi.objUOMMasterList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi() { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = UomListapi.objUOMMasterList[0].RefreshDateTime });
                            await MasterDBServices.InsertUOMMasters(UomListapi.objUOMMasterList);
                            GetHeightUOMListfromDB();
                            GetWeightUOMListfromDB();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any API or database error is absorbed here, and the method ends with
                        // whatever lists were already loaded.
                        e.Message.ToString();
                    }
                }
                else
                {
                    // Reached only if the connection is lost between GetBMIMasters' check and this
                    // one.
                    await this.DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Unlike GetBMIMasters, this awaits the whole Task, so the overlay stays up until the
        /// history call has finished.
        /// </summary>
        public async void GetBMIHistory(int userid)
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetUserBMIHistoryDetails(userid);
            ai_indicator.IsEnabled = false;
            ai_indicator.IsVisible = false;
            ai_indicator.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
        /// <summary>
        /// Shows database rows at once, then asks the API for rows newer than a refresh time. The
        /// per-patient time for API id 168 is used first, then the global time, else "". It returns
        /// true only when the API returned rows and the insert reported success; it returns false
        /// when offline, when no rows come back or on any error.
        /// </summary>
        public async Task<bool> GetUserBMIHistoryDetails(int id)
        {
            bool InsertStatus = false; string RefreshDateTime = "";
            try
            {
                GetBMIDetailsfromDB(id);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(168);
                List<patientlastrefreshapi> ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(168, id);
                // A per-patient refresh time wins, so each user's history is fetched from that
                // user's own last sync.
                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                string Url = ApiConstants.GetBMIHistroyInfo;
                JObject ObjInformation = new JObject();
                ObjInformation.Add("UserId", id);
                ObjInformation.Add("LanguageType", "English");
                ObjInformation.Add("RefreshDateTime", RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientHealthDetailModel PatientBMIDetailsApi = await PatientsinfoApiServices.GetUserBMIDetailsAPI(ObjInformation, Url);
                        if (PatientBMIDetailsApi.ObjBMIHistoryInfoList.Count > 0)
                        {
                            patientlastrefreshapi objpatlastrefresh = new patientlastrefreshapi();
                            // ID and ApiName come from the global refresh row; if that list is
                            // empty, this throws and the inner catch returns false.
                            objpatlastrefresh.ID = ObjLastRefresh[0].ID;
                            objpatlastrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            objpatlastrefresh.UserID = id;
                            if (PatientBMIDetailsApi.ObjBMIHistoryInfoList.Count > 0)
                            {
                                objpatlastrefresh.RefreshDateTime = PatientBMIDetailsApi.ObjBMIHistoryInfoList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatlastrefresh);
                            }
                            if (PatientBMIDetailsApi.ObjBMIHistoryInfoList.Count > 0)
                            {
                                // The insert status becomes the return value, and the database is
                                // re-read so the list includes the new rows.
                                InsertStatus = await PatientsinfoDBServices.InsertBMIHistDetailsAsync(PatientBMIDetailsApi.ObjBMIHistoryInfoList);
                                GetBMIDetailsfromDB(id);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        InsertStatus = false;
                    }
                }
                else
                {
                    // Offline users still see the database rows loaded at the start; only the
                    // alert is added.
                    await this.DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
        /// <summary>
        /// Async void, so callers continue before the list is bound. It decorates, sorts and pages
        /// the stored history, then binds the first page.
        /// </summary>
        public async void GetBMIDetailsfromDB(int id)
        {
            try
            {
                UserBMIHistoryListDB = await PatientsinfoDBServices.GetBMIHistDetailsByID(id);
                if (UserBMIHistoryListDB.Count > 0)
                {
                    gri_bminav.IsVisible = true;
                    foreach (var item in UserBMIHistoryListDB)
                    {
                        // Display strings join the number and unit symbol with no space, for
                        // example Height 170 and symbol "cm" give "170cm".
                        item.HeightValue = item.Height.ToString() + item.HeightUomSymbol;
                        item.WeightValue = item.Weight.ToString() + item.WeightUomSymbol;

                    }
                    try
                    {
                        // Sorts newest date first and breaks ties by higher BMIInfoID. ParseExact
                        // with a null provider uses the current culture. If any row fails this
                        // format, the whole sort is retried with slashes, and if that also fails
                        // the list is ordered by BMIInfoID alone. A list mixing both formats ends
                        // up sorted by ID only.
                        UserBMIHistoryListDB = UserBMIHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfMeasurement, "dd-MM-yyyy", null)).ThenByDescending(x => x.BMIInfoID).ToList();
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        try
                        {
                            UserBMIHistoryListDB = UserBMIHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfMeasurement, "dd/MM/yyyy", null)).ThenByDescending(x => x.BMIInfoID).ToList();
                        }
                        catch (Exception er)
                        {
                            er.Message.ToString();
                            UserBMIHistoryListDB = UserBMIHistoryListDB.OrderByDescending(x => x.BMIInfoID).ToList();
                        }
                    }
                    // For example, 30 records show the right arrow and 10 records show neither;
                    // the left arrow is hidden because the first page is always shown here.
                    if (UserBMIHistoryListDB.Count > 25)
                    {
                        imv_bmileft.IsVisible = false;
                        imv_bmiright.IsVisible = true;
                    }
                    else
                    {
                        imv_bmileft.IsVisible = false;
                        imv_bmiright.IsVisible = false;
                    }
                    List<bmihistory> templist = new List<bmihistory>();
                    try
                    {
                        // Take(25) returns all rows when there are fewer, so 10 records give a
                        // 10-row list.
                        templist = UserBMIHistoryListDB.Take(25).ToList();
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        templist = UserBMIHistoryListDB;
                    }
                    // Records the shown range as first and last position; with 30 records the
                    // label reads "1-25".
                    ApiConstants.bmiCount = 1;
                    ApiConstants.LObmiCount = templist.Count;
                    lbl_number.Text = "1-" + ApiConstants.LObmiCount;
                    lv_bmiList.ItemsSource = templist;
                    lv_bmiList.IsVisible = true;
                }
                else
                {
                    // With no records, the navigation bar is hidden and an empty list is bound so
                    // the list shows nothing.
                    gri_bminav.IsVisible = false;
                    lv_bmiList.IsVisible = true;
                    UserBMIHistoryListDB = new List<bmihistory>();
                    lv_bmiList.ItemsSource = UserBMIHistoryListDB;
                }

            }
            catch (Exception e)
            {
                e.Message.ToString();

            }

        }
        /// <summary>
        /// Replaces all toolbar items with one "Back" item. Android and iOS use the bare icon file
        /// name, WPF and UWP load it from "Assets/", and other platforms get no icon. Clicking it
        /// calls GoToClosePage.
        /// </summary>
        public void HistoryViewToolbar()
        {
            this.ToolbarItems.Clear();
            var toolbarItem = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };

            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                string iconName = "back_icon.png";
                toolbarItem.Icon = iconName;
            }
            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
            {
                string iconName = "Assets/back_icon.png";
                toolbarItem.Icon = iconName;
            }
            this.ToolbarItems.Add(toolbarItem);

            toolbarItem.Clicked += (s,e)=> {
                GoToClosePage();
            };
        }
        /// <summary>
        /// On Android and iOS, swaps the label for the date picker and focuses it so the native
        /// date dialog opens; the DateSelected handler swaps them back. Other platforms keep the
        /// picker hidden and the label in place.
        /// </summary>
        public void OnCreateDialog()
        {
            if (Device.RuntimePlatform == "Android")
            {
                this.dp_adddate.IsVisible = true;
                this.dp_adddate.IsEnabled = true;
                this.cent_adddate.IsVisible = false;
                this.cent_adddate.IsEnabled = false;
                this.dp_adddate.Focus();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                this.dp_adddate.IsEnabled = true;
                this.dp_adddate.IsVisible = true;
                this.cent_adddate.IsVisible = false;
                this.cent_adddate.IsEnabled = false;
                this.dp_adddate.Focus();
            }
            else
            {
                this.dp_adddate.IsVisible = false;
                this.dp_adddate.IsEnabled = false;
            }
        }
    }
}

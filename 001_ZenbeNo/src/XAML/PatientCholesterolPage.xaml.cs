/*
 * Shows a patient's cholesterol screen in one of two modes chosen by the name passed to the
 * constructor: an entry form for adding a reading, or a history list. In history mode the page
 * first fills the list from the local database. When online, it then asks the web API for rows
 * changed since the last stored refresh time, saves those rows and the new refresh time locally,
 * and redraws from the database. The full sorted history is kept in a private field, while the
 * list view shows at most the first 20 rows. The page range is written to static ApiConstants
 * counters and to a label. Taps on the date label, cancel label and arrow images are routed to
 * OnCreateDialog, GoToClose, GotoCholLeft and GotoCholRight.
 */
using ZenbeNo.CustomRenders;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientCholesterolPage : ContentPage
    {
        /// <summary>
        /// Patient whose readings are loaded; the history mode passes it to HistoryDetails.
        /// </summary>
        public int UserID;
        public ObservableCollection<MasterDataModel> CommentMasterList { get; set; }
        /// <summary>
        /// Mode selector compared case-sensitively in the constructor: "AddCholestrol" shows the
        /// entry form and "CholestrolHistory" shows the history list. Any other value leaves both
        /// panels as the XAML declares them.
        /// </summary>
        public String NavigationName = "";
        public List<healthcommentmasters> HealCommentListDB = new List<healthcommentmasters>();
        public string CommentName = "";
        public int CommentID;
        /// <summary>
        /// Complete history for the user after sorting, newest first; the list view is bound to at
        /// most its first 20 rows, not to this list itself.
        /// </summary>
        private List<cholesterolhistory> UserCholesterolDetails = new List<cholesterolhistory>();
        public PatientCholesterolPage(int userid, string name)
        {
            InitializeComponent();
            // The page is its own binding source, so XAML bindings resolve against public members
            // such as CommentMasterList.
            BindingContext = this;
            CommentMasterList = new ObservableCollection<MasterDataModel>();
            UserID = userid;
            NavigationName = name;
            UserID = userid;
            NavigationName = name;
            if (NavigationName == "AddCholestrol")
            {
                st_addcholes.IsVisible = true;
                st_cholhistory.IsVisible = false;
            }
            else if (NavigationName == "CholestrolHistory")
            {
                st_addcholes.IsVisible = false;
                st_cholhistory.IsVisible = true;
                // History mode swaps the toolbar for a Back item and starts loading without
                // awaiting, since a constructor cannot await; HistoryDetails shows a spinner
                // overlay for the wait.
                HistoryViewToolbar();
                HistoryDetails(UserID);
            }

            //-----------Date Picker -----------------//

            dp_adddate.IsEnabled = false;
            dp_adddate.IsVisible = false;
            cent_adddate.Text = "Select Date";
                dp_adddate.DateSelected += (sender, e) =>
                {
                    dp_adddate.IsVisible = false;
                    dp_adddate.IsEnabled = false;
                    cent_adddate.IsVisible = true;
                    cent_adddate.IsEnabled = true;
                    // NewDate carries no time of day, so today's date at midnight is not after Now
                    // and is accepted. Tomorrow is rejected: the label goes back to "Select Date"
                    // and an alert is shown.
                    if (e.NewDate > System.DateTime.Now)
                    {
                        cent_adddate.Text = "Select Date";
                        DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
                        return;
                    }
                    cent_adddate.Text = e.NewDate.ToString("dd-MM-yyyy");
                };
            // While the picker has focus, the label previews its current date in the same
            // dd-MM-yyyy format used on selection.
            dp_adddate.Focused += (s, ex) =>
            {
                cent_adddate.Text = dp_adddate.Date.ToString("dd-MM-yyyy");
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                OnCreateDialog();
            };
            cent_adddate.GestureRecognizers.Add(tapGestureRecognizer);

            // Each of the four reading entries drops focus once its text is exactly three
            // characters long, e.g. after typing "1", "2", "0" the entry unfocuses at "120". The
            // TextChanged handler is attached from inside the Focused handler.
            ent_ldlvalue.Focused += (sendr, xe) =>
            {
                ent_ldlvalue.TextChanged += (sender, e) =>
                {
                    if (ent_ldlvalue.Text != null && ent_ldlvalue.Text != "" && ent_ldlvalue.Text.Length == 3)
                    {
                        ent_ldlvalue.Unfocus();
                    }
                };

            };
            ent_hdlvalu.Focused += (sendr, xe) =>
            {
                ent_hdlvalu.TextChanged += (sender, e) =>
                {
                    if (ent_hdlvalu.Text != null && ent_hdlvalu.Text != "" && ent_hdlvalu.Text.Length == 3)
                    {
                        ent_hdlvalu.Unfocus();
                    }
                };
            };
            ent_trigvalu.Focused += (sendr, xe) =>
            {
                ent_trigvalu.TextChanged += (sender, e) =>
                {
                    if (ent_trigvalu.Text != null && ent_trigvalu.Text != "" && ent_trigvalu.Text.Length == 3)
                    {
                        ent_trigvalu.Unfocus();
                    }
                };
            };
            ent_totcholevalu.Focused += (sendr, xe) =>
            {
                ent_totcholevalu.TextChanged += (sender, e) =>
                {
                    if (ent_totcholevalu.Text != null && ent_totcholevalu.Text != "" && ent_totcholevalu.Text.Length == 3)
                    {
                        ent_totcholevalu.Unfocus();
                    }
                };
            };

            // The cancel label and the left and right history arrows each get their own tap
            // recognizer.
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (s, e) =>
            {
                GoToClose();
            };
            lbl_cancel.GestureRecognizers.Add(tapGestureRecognizer1);


            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (s, e) =>
            {
                GotoCholLeft();
            };
            imv_cholleft.GestureRecognizers.Add(tapGestureRecognizer2);

            var tapGestureRecognizer3 = new TapGestureRecognizer();
            tapGestureRecognizer3.Tapped += (s, e) =>
            {
                GotoCholRight();
            };
            imv_cholright.GestureRecognizers.Add(tapGestureRecognizer3);
        }

        /// <summary>
        /// Replaces every existing toolbar item with a single Back item whose click calls
        /// GoToClosePage.
        /// </summary>
        public void HistoryViewToolbar()
        {
            this.ToolbarItems.Clear();
            ToolbarItem close = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Primary};
            // The icon path depends on platform: Android and iOS use the bare file name, WPF and
            // UWP use the Assets folder, and other platforms get a text-only item.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                close.Icon = (FileImageSource)"back_icon.png";
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                close.Icon = (FileImageSource)"Assets/back_icon.png";
            this.ToolbarItems.Add(close);
            close.Clicked += (s, e) =>
            {
                GoToClosePage();
            };

        }
        /// <summary>
        /// async void, so callers cannot await it. It shows the loading overlay and spinner with
        /// the fetch text, runs the full refresh, then hides everything again in reverse order.
        /// </summary>
        public async void HistoryDetails(int userid)
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            // The overlay stays up until the network and save steps finish. The database redraws
            // inside run on their own and may complete after this returns.
            await GetUserCholHistoryDetails(userid);
            ai_indicator.IsEnabled = false;
            ai_indicator.IsVisible = false;
            ai_indicator.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Returns true only when new rows came back from the API and the local insert reported
        /// success. Offline, empty responses and any exception all give false, and exceptions never
        /// propagate to the caller.
        /// </summary>
        public async Task<bool> GetUserCholHistoryDetails(int id)
        {
            Boolean InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                // Cached rows are drawn first so the list is filled even if the network step fails
                // or is skipped.
                GetCholesterolDetailsfromDB(id);

                // Two refresh records for API id 167 are read: a global one and one for this
                // patient.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(167);
                List<patientlastrefreshapi> ObjPatientLastReferesh = await LastRefreshDBServices.SelectPatientWithApiID(167, id);
                // The patient's own refresh time takes precedence over the global one. If neither
                // exists, RefreshDateTime stays empty in the request.
                if (ObjPatientLastReferesh.Count > 0 && ObjPatientLastReferesh != null)
                {
                    RefreshDateTime = ObjPatientLastReferesh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                String get_url = ApiConstants.GetCholesterolHistoryInfo;
                JObject request = new JObject();
                request.Add("UserId", id);
                request.Add("LanguageType", "English");
                // The request body is a JSON object with the user id, a fixed language and the
                // refresh time the server uses to decide which rows to return.
                request.Add("RefreshDateTime", RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PatientHealthDetailModel PatientCholesterolDetailsApi = await PatientsinfoApiServices.GetUserCholesterolDetailsAPI(request, get_url);

                        // An empty result leaves the stored refresh time and the local table
                        // untouched, and the method returns false.
                        if (PatientCholesterolDetailsApi.ObjCholesterolHistoryInfoList.Count > 0)
                        {
                            patientlastrefreshapi objapilastrefresh = new patientlastrefreshapi();
                            // ID and ApiName are copied from the global record, so this path needs
                            // at least one global row for API 167. Without one, indexing throws,
                            // the inner catch runs and false is returned.
                            objapilastrefresh.ID = ObjLastRefresh[0].ID;
                            objapilastrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            objapilastrefresh.UserID = id;
                            if (PatientCholesterolDetailsApi.ObjCholesterolHistoryInfoList.Count > 0)
                            {
                                // The new per-patient refresh time is taken from the first
                                // returned row, so the next call asks only for rows after it.
                                objapilastrefresh.RefreshDateTime = PatientCholesterolDetailsApi.ObjCholesterolHistoryInfoList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objapilastrefresh);
                            }

                            if (PatientCholesterolDetailsApi.ObjCholesterolHistoryInfoList.Count > 0)
                            {
                                InsertStatus = await PatientsinfoDBServices.InsertCholHistoryListAsync(PatientCholesterolDetailsApi.ObjCholesterolHistoryInfoList);
                                // After saving, the list is rebuilt from the database so API rows
                                // and cached rows are sorted and paged together.
                                GetCholesterolDetailsfromDB(id);
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // Network and parse errors are swallowed here; the rows already drawn from
                        // the database stay on screen.
                        e.Message.ToString();
                        InsertStatus = false;
                    }
                }
                else
                {
                    // Offline, the user is alerted, but the cached rows drawn earlier remain
                    // visible.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;
                }

            }
            catch (Exception wx)
            {
                wx.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }
        /// <summary>
        /// async void, so callers continue before it finishes. It loads the user's rows, prepares
        /// zero readings for display, sorts them, and binds the first page to the list view.
        /// </summary>
        public async void GetCholesterolDetailsfromDB(int id)
        {
            try
            {
                UserCholesterolDetails = await PatientsinfoDBServices.GetCholesHistoryByID(id);
                if (UserCholesterolDetails.Count > 0)
                {
                    lv_cholesList.IsVisible = true;
                    gri_cholbut.IsVisible = true;
                    foreach (var a in UserCholesterolDetails)
                    {
                        //HDL
                        try
                        {
                            // A zero reading is treated as not recorded: it gets a white colour
                            // code and "-" as its range. The same pattern repeats below for LDL,
                            // triglycerides and total cholesterol.
                            if (a.HDLCholesterol == 0)
                            {
                                string colors = "#ffffff                                ";
                                // TrimEnd strips the trailing spaces, leaving "#ffffff".
                                a.HDLColorCodes = colors.TrimEnd(' ');
                                a.HDLRange = "-";
                            }
                        }
                        catch (Exception ae)
                        {
                            // If reading the value throws, the row gets the same white, "-"
                            // fallback so one bad row does not stop the loop.
                            ae.Message.ToString();
                            string colors = "#ffffff                                ";
                            a.HDLColorCodes = colors.TrimEnd(' ');
                            a.HDLRange = "-";
                        }

                        //LDL
                        try
                        {
                            if (a.LDlCholesterol == 0)
                            {
                                string colors = "#ffffff                                ";
                                a.LDLColorCodes = colors.TrimEnd(' ');
                                a.LDLRange = "-";
                            }
                        }
                        catch (Exception ae)
                        {
                            ae.Message.ToString();
                            string colors = "#ffffff                                ";
                            a.LDLColorCodes = colors.TrimEnd(' ');
                            a.LDLRange = "-";
                        }

                        //TG
                        try
                        {
                            if (a.TriglycerIdes == 0)
                            {
                                string colors = "#ffffff                                ";
                                a.TGColorCodes = colors.TrimEnd(' ');
                                a.TGRange = "-";
                            }
                        }
                        catch (Exception ae)
                        {
                            ae.Message.ToString();
                            string colors = "#ffffff                                ";
                            a.TGColorCodes = colors.TrimEnd(' ');
                            a.TGRange = "-";
                        }

                        //Tot Cho
                        try
                        {
                            if (a.TotaCholesterol == 0)
                            {
                                string colors = "#ffffff                                ";
                                a.ColorCodes = colors.TrimEnd(' ');
                                a.Range = "-";
                            }
                        }
                        catch (Exception ae)
                        {
                            ae.Message.ToString();
                            string colors = "#ffffff                                ";
                            a.ColorCodes = colors.TrimEnd(' ');
                            a.Range = "-";
                        }

                    }

                    try
                    {
                        // Sort is newest observation date first, with a higher CholesterolInfoId
                        // breaking ties on the same day. ToList forces the sort here, so a date
                        // that fails to parse throws inside this try.
                        UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.CholesterolInfoId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            // Second attempt with slash-separated dates. With a null provider
                            // ParseExact uses the current culture, whose date separator replaces
                            // '/' in the format.
                            UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.CholesterolInfoId).ToList();
                        }
                        catch (Exception ere)
                        {
                            ere.Message.ToString();
                            // If dates still fail to parse, order falls back to CholesterolInfoId
                            // alone, newest id first.
                            UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => x.CholesterolInfoId).ToList();
                        }
                    }

                    // The right arrow appears only when rows exceed one 20-row page. For example,
                    // 35 rows show the right arrow and rows 1 to 20, while 8 rows hide both
                    // arrows. The left arrow always starts hidden on the first page.
                    if (UserCholesterolDetails.Count > 20)
                    {
                        imv_cholleft.IsVisible = false;
                        imv_cholright.IsVisible = true;
                    }
                    else
                    {
                        imv_cholleft.IsVisible = false;
                        imv_cholright.IsVisible = false;
                    }
                    List<cholesterolhistory> ObjCholesterolList = new List<cholesterolhistory>();
                    try
                    {
                        // Take returns fewer items when the list is short, so a 8-row history
                        // binds all 8.
                        ObjCholesterolList = UserCholesterolDetails.Take(20).ToList();
                    }
                    catch (Exception er)
                    {
                        er.Message.ToString();
                        ObjCholesterolList = UserCholesterolDetails;
                    }
                    // Static counters record the first page: CholCount is set to 1 and LOCholCount
                    // to the page size. The label shows the same range, e.g. "1-20" for 35 rows or
                    // "1-8" for 8 rows.
                    ApiConstants.CholCount = 1;
                    ApiConstants.LOCholCount = ObjCholesterolList.Count();
                    lbl_cholnumber.Text = "1-" + ApiConstants.LOCholCount;
                    lv_cholesList.ItemsSource = ObjCholesterolList;
                }
                else
                {
                    // With no rows, the list view stays visible but bound to an empty list, the
                    // arrow grid is hidden, and the field is reset to an empty list.
                    lv_cholesList.IsVisible = true;
                    gri_cholbut.IsVisible = false;
                    UserCholesterolDetails = new List<cholesterolhistory>();
                    lv_cholesList.ItemsSource = UserCholesterolDetails;
                }
            }
            catch (Exception ex)
            {
                // Any database or binding error is swallowed, leaving the list as it was before
                // the call.
                ex.Message.ToString();
            }
        }
    }
}

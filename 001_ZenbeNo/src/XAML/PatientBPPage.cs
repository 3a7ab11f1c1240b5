/*
 * Shows either a form for entering a new blood pressure reading or a patient's blood pressure
 * history, depending on the name string passed to the constructor. In history mode the page first
 * fills its list from the local database, then asks the web API for records newer than a stored
 * refresh stamp. It saves those records, moves the stamp forward and reloads the list from the
 * database. The sorted history is kept in a field, and only its first 20 rows are bound to the
 * list, with range counters held in ApiConstants. The date picker, reading entries, comment picker
 * and arrow images are all wired in the constructor through lambdas.
 */
using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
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
    public partial class PatientBPPage : ContentPage
    {
        /// <summary>
        /// Patient whose readings are loaded and passed to both the local database query and the
        /// API request.
        /// </summary>
        public int UserID = 0;
        /// <summary>
        /// Set by the comment picker handler from the matching master entry, together with
        /// CommentName.
        /// </summary>
        public int CommentID = 0;
        public ObservableCollection<MasterDataModel> CommentMasterList { get; set; }
        public string NavigationName = "";
        public List<healthcommentmasters> HealCommentListDB = new List<healthcommentmasters>();
        public string CommentName = "";
        /// <summary>
        /// Full sorted history for the patient from the local database; the list view is given only
        /// a slice of it.
        /// </summary>
        List<bphistory> UserBPHistoryListDB = new List<bphistory>();

        public PatientBPPage(int userid, string name)
        {
            InitializeComponent();
            // Makes the page's own public properties, such as CommentMasterList, the source for
            // bindings in its markup.
            BindingContext = this;
            CommentMasterList = new ObservableCollection<MasterDataModel>();
            UserID = userid;
            NavigationName = name;

            UserID = userid;
            NavigationName = name;

            // Only "AddBP" and "BPHistory" are handled; any other name loads no data and leaves
            // both sections at their markup visibility.
            if (NavigationName == "AddBP")
            {
                st_addbp.IsVisible = true;
                st_bphistory.IsVisible = false;
                // GetMasters is async void, so the constructor carries on without waiting for the
                // comment masters to arrive.
                GetMasters();
                st_bplayout.VerticalOptions = LayoutOptions.CenterAndExpand;
            }
            else if (NavigationName == "BPHistory")
            {
                st_addbp.IsVisible = false;
                st_bphistory.IsVisible = true;
                st_bplayout.VerticalOptions = LayoutOptions.FillAndExpand;
                // The history view gets a Back toolbar item, and the load starts without being
                // awaited.
                HistoryViewToolbar();
                GetHistoryDetails(UserID);
            }

            // The real picker stays hidden and disabled; the label stands in for it and opens the
            // dialog when tapped.
            dp_adddate.IsEnabled = false;
            dp_adddate.IsVisible = false;
            cent_adddate.Text = "Select Date";

                dp_adddate.DateSelected += (sender, e) =>
                {
                    dp_adddate.IsVisible = false;
                    dp_adddate.IsEnabled = false;

                    cent_adddate.IsVisible = true;
                    cent_adddate.IsEnabled = true;

                    // NewDate carries a midnight time, so today's date is never later than
                    // DateTime.Now and is accepted, while any later day resets the label and shows
                    // an alert.
                    if (e.NewDate > DateTime.Now)
                    {
                        cent_adddate.Text = "Select Date";
                        DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsselctdatealert, Resx.AppResources.ok);
                        return;
                    }
                    // Day, month and four-digit year joined by dashes, the same pattern the
                    // history sort tries first when parsing DateOfObservation.
                    cent_adddate.Text = e.NewDate.ToString("dd-MM-yyyy");
                };

            // Shows the picker's current date in the label as soon as the picker gains focus,
            // before any date is chosen.
            dp_adddate.Focused += (s, ex) =>
            {
                cent_adddate.Text = dp_adddate.Date.ToString("dd-MM-yyyy");
            };

            TapGestureRecognizer adddatetap = new TapGestureRecognizer();
            adddatetap.Tapped += (s, e) =>
             {
                 OnCreateDialog();
             };
            cent_adddate.GestureRecognizers.Add(adddatetap);

            // A three-character value, such as 120, drops focus from the entry, so a three-digit
            // reading ends input without a tap elsewhere.
            ent_diasvalu.Focused += (sendr, xe) =>
             {
                 ent_diasvalu.TextChanged += (sender, e) =>
                 {
                     if (ent_diasvalu.Text != null && ent_diasvalu.Text != "" && ent_diasvalu.Text.Length == 3)
                     {
                         ent_diasvalu.Unfocus();
                     }
                 };
             };

            ent_systvalue.Focused += (sendr, xe) =>
            {
                ent_systvalue.TextChanged += (sender, e) =>
                {
                    if (ent_systvalue.Text != null && ent_systvalue.Text != "" && ent_systvalue.Text.Length == 3)
                    {
                        ent_systvalue.Unfocus();
                    }
                };
            };

            TapGestureRecognizer lbl_canceltap = new TapGestureRecognizer();
            lbl_canceltap.Tapped += (s, e) =>
            {
                GoToClose();
            };
            lbl_cancel.GestureRecognizers.Add(lbl_canceltap);

            TapGestureRecognizer iv_left = new TapGestureRecognizer();
            iv_left.Tapped += (s, e) =>
            {
                GotoBPLeft();
            };
            imv_bpleft.GestureRecognizers.Add(iv_left);

            TapGestureRecognizer iv_right = new TapGestureRecognizer();
            iv_right.Tapped += (s, e) =>
            {
                GotoBPRight();
            };
            imv_bpright.GestureRecognizers.Add(iv_right);

            // The picker yields only display text, so the ID is recovered by matching Title in
            // CommentMasterList. The first match wins, and an index of -1 leaves CommentID and
            // CommentName unchanged.
            cpic_comment.SelectedIndexChanged += (c, e) =>
            {
                int bpsearch = cpic_comment.SelectedIndex;
                if (cpic_comment.SelectedIndex != -1)
                {
                    var pickdata = cpic_comment.Items[bpsearch];

                    foreach (var commentitem in CommentMasterList)
                    {
                        if (commentitem.Title == pickdata)
                        {
                            CommentID = commentitem.ID;
                            CommentName = commentitem.Title;
                            break;
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Clearing first keeps repeated calls from stacking Back buttons. The icon path depends on
        /// the platform, and platforms not listed show the text only.
        /// </summary>
        public void HistoryViewToolbar()
        {
            ToolbarItems.Clear();
            var favornav = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary,
            };
            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                favornav.Icon = "back_icon.png";
            }
            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
            {
                favornav.Icon = "Assets/back_icon.png";
            }
            ToolbarItems.Add(favornav);

            favornav.Clicked += (s, e) =>
            {
                GoToClosePage();
            };
        }

        #region ---------------- Get Masters ---------------
        /// <summary>
        /// Shows the busy overlay while the comment masters load, then hides it after the await
        /// returns.
        /// </summary>
        public async void GetMasters()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsRunning = true;
            lbl_loatext.Text = Resx.AppResources.fetchdata;

            await GetHealthCommentMaster();

            ai_indicator.IsEnabled = false;
            ai_indicator.IsVisible = false;
            ai_indicator.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
        #endregion

        #region ---------------- Get Details ---------------
        /// <summary>
        /// Same overlay pattern as GetMasters, wrapped around the history load for one patient.
        /// </summary>
        public async void GetHistoryDetails(int userid)
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsEnabled = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsRunning = true;
            lbl_loatext.Text = Resx.AppResources.fetchdata;

            await GetUserBPHistoryDetails(userid);

            ai_indicator.IsEnabled = false;
            ai_indicator.IsVisible = false;
            ai_indicator.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Returns true only when the API returned records and the insert reported success. No
        /// connection, an empty result or an exception all give false.
        /// </summary>
        public async Task<bool> GetUserBPHistoryDetails(int id)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                // Cached rows are shown right away; this call is not awaited, so it runs alongside
                // the refresh lookup and the network request.
                GetBPDetailsfromDB(id);

                // The refresh stamp is taken from this patient's own entry when one exists,
                // otherwise from the API-wide entry, otherwise it stays an empty string.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)Enums.ApiTypeEnum.PatientBPDetails);
                var patientlist = await LastRefreshDBServices.SelectPatientWithApiID((int)Enums.ApiTypeEnum.PatientBPDetails, id);

                if (patientlist.Count > 0 && patientlist != null)
                {
                    RefreshDateTime = patientlist[0].RefreshDateTime;

                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                string apiurlstring = ApiConstants.GetBPHistoryInfo;

                var serviceparameters = new JObject();
                serviceparameters.Add("UserId", id);
                serviceparameters.Add("LanguageType", "English");
                serviceparameters.Add("RefreshDateTime", RefreshDateTime);

                // When offline, an alert is shown and the rows already loaded from the database
                // stay on screen.
                if (Utils.CheckInternet.IsConnecttoNET())
                {

                    try
                    {
                        var PatientBPDetailsApi = await PatientsinfoApiServices.GetUserBPDetailsAPI(serviceparameters, apiurlstring);

                        if (PatientBPDetailsApi.ObjBPHistoryInfoList.Count > 0)
                        {
                            // The patient's refresh record reuses the ID and ApiName of the
                            // API-wide entry and takes its stamp from the first returned record.
                            patientlastrefreshapi patientlastapi = new patientlastrefreshapi();

                            patientlastapi.ID = ObjLastRefresh[0].ID;
                            patientlastapi.ApiName = ObjLastRefresh[0].ApiName;
                            patientlastapi.UserID = id;
                            if (PatientBPDetailsApi.ObjBPHistoryInfoList.Count > 0)
                            {
                                patientlastapi.RefreshDateTime = PatientBPDetailsApi.ObjBPHistoryInfoList[0].RefreshDateTime;

                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(patientlastapi);
                            }

                            if (PatientBPDetailsApi.ObjBPHistoryInfoList.Count > 0)
                            {

                                InsertStatus = await PatientsinfoDBServices.InsertBPHistoryListAsync(PatientBPDetailsApi.ObjBPHistoryInfoList);

                                // Reloads from the database so the list shows the stored rows
                                // merged with the newly inserted ones.
                                GetBPDetailsfromDB(id);
                            }
                        }
                    }
                    catch (Exception aex)
                    {
                        var val = aex.Message.ToString();
                        InsertStatus = false;
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                    InsertStatus = false;
                }
            }
            catch (Exception ex)
            {
                var value = ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }

        /// <summary>
        /// Reads every stored reading for the patient, blanks the category of zero readings, sorts
        /// newest first and binds the first 20 rows.
        /// </summary>
        public async void GetBPDetailsfromDB(int id)
        {
            try
            {
                UserBPHistoryListDB = await PatientsinfoDBServices.GetBPHistoryListByID(id);
                if (UserBPHistoryListDB.Count > 0)
                {
                    lv_bpList.IsVisible = true;
                    gri_bpbut.IsVisible = true;

                    foreach (var item in UserBPHistoryListDB)
                    {
                        try
                        {
                            // A systolic value of zero counts as not recorded, so the row gets
                            // white colouring and a "-" category instead of a classification.
                            if (item.Systolic == 0.0M)
                            {
                                string colourcodes = "#ffffff";
                                item.ColourCodes = colourcodes.TrimEnd();
                                item.Category = "-";
                            }
                        }
                        catch (Exception cex)
                        {
                            var value = cex.Message.ToString();

                            string colourcodes = "#ffffff";
                            item.ColourCodes = colourcodes.TrimEnd();
                            item.Category = "-";
                        }

                        try
                        {
                            // Diastolic values follow the same rule, setting their own colour and
                            // category fields.
                            if (item.Diastolic == 0.0M)
                            {
                                string colourcodes = "#ffffff";
                                item.DiastolicColourCodes = colourcodes.TrimEnd();
                                item.DiastolicCategory = "-";
                            }
                        }
                        catch (Exception cex)
                        {
                            var value = cex.Message.ToString();

                            string colourcodes = "#ffffff";
                            item.DiastolicColourCodes = colourcodes.TrimEnd();
                            item.DiastolicCategory = "-";
                        }
                    }

                    try
                    {
                        // Sorts by observation date, newest first, with ties broken by
                        // BloodPressureInfoID. ToList runs the parse inside this try, so one row
                        // in another format sends the whole list to the slash pattern. If that
                        // also fails, the order falls back to the ID alone.
                        UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.BloodPressureInfoID).ToList();
                    }
                    catch (Exception aex)
                    {
                        var value = aex.Message.ToString();

                        try
                        {
                            UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.BloodPressureInfoID).ToList();
                        }
                        catch (Exception bex)
                        {
                            var message = bex.Message.ToString();

                            UserBPHistoryListDB = UserBPHistoryListDB.OrderByDescending(x => x.BloodPressureInfoID).ToList();
                        }
                    }

                    int bpcount = UserBPHistoryListDB.Count;

                    // More than 20 rows shows only the right arrow, since the first page has
                    // nothing before it; 20 or fewer hides both arrows.
                    if (UserBPHistoryListDB.Count > 20)
                    {
                        imv_bpleft.IsVisible = false;
                        imv_bpright.IsVisible = true;
                    }
                    else
                    {
                        imv_bpleft.IsVisible = false;
                        imv_bpright.IsVisible = false;
                    }

                    List<bphistory> histories = new List<bphistory>();

                    try
                    {
                        // Take returns at most 20 rows: 35 stored rows give 20, and 7 give all 7.
                        histories = UserBPHistoryListDB.Take(20).ToList();
                    }
                    catch (Exception gex)
                    {
                        var label = gex.Message.ToString();
                        histories = UserBPHistoryListDB;
                    }

                    // These counters are static on ApiConstants, so the range they describe
                    // outlives this method call. For 35 rows the label reads "1-20", and for 7
                    // rows it reads "1-7".
                    ApiConstants.bpCount = 1;
                    ApiConstants.LObpCount = histories.Count;
                    lbl_bpnumber.Text = "1-" + ApiConstants.LObpCount;

                    lv_bpList.ItemsSource = histories;
                }
                else
                {
                    // With no rows, the list stays visible but bound to an empty list, and the
                    // paging row is hidden.
                    lv_bpList.IsVisible = true;
                    gri_bpbut.IsVisible = false;
                    UserBPHistoryListDB = new List<bphistory>();
                    lv_bpList.ItemsSource = UserBPHistoryListDB;
                }
            }
            catch (Exception aex)
            {
                // Exceptions are swallowed here, so the list keeps whatever it showed before the
                // call.
                var value = aex.Message.ToString();
            }
        }
        #endregion
    }
}

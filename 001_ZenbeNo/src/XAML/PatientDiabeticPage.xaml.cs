/*
 * Drives a page that runs in one of two modes chosen by the constructor's view name: recording a
 * new diabetic reading, or showing the diabetic history. In add mode, the comment picker is filled
 * from the local database and then refreshed from the web API. Each refresh is keyed on a stored
 * last-refresh time. A save first passes SaveValidations, then posts the readings, reloads the
 * patient's diabetic rows into the local database and navigates on with the new record ID. The
 * fields CommentSelectID and CommentSelectName carry the picker choice from the selection handler
 * to validation and saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientDiabeticPage : ContentPage
    {
        /// <summary>
        /// Mode selector compared against "AddDiabetic" and "DiabHistory" in the constructor and
        /// OnAppearing; any other value leaves both sections at their XAML defaults and sets no
        /// title.
        /// </summary>
        public string ViewName = "";
        public int UserID = 0;

        // For Master List
        public ObservableCollection<MasterDataModel> CommentsMasterList { get; set; }
        AllMasterDataModel CommentsMasterApi = new AllMasterDataModel();
        List<healthcommentmasters> CommentMaterListfrmDB = new List<healthcommentmasters>();
        /// <summary>
        /// Zero here, with an empty CommentSelectName, means no comment is chosen yet;
        /// SaveValidations blocks saving until the selection handler sets both.
        /// </summary>
        public int CommentSelectID = 0;
        public string CommentSelectName = "";

        List<userdiabeticdetails> PatientDiabeticDetails = new List<userdiabeticdetails>();
        PatientHealthDetailModel ObjDiabeticDetails = new PatientHealthDetailModel();

        List<diabeticshistory> DiabeticHistoryDetails = new List<diabeticshistory>();
        WebAPICommonResponse Response = new WebAPICommonResponse();
        public int FastingSugar = 0;

        /// <summary>
        /// Binding to the page itself lets the XAML bind to CommentsMasterList, so that collection
        /// is created before any loader can add to it.
        /// </summary>
        public PatientDiabeticPage(int userid, string name)
        {
            InitializeComponent();
            BindingContext = this;

            UserID = userid;
            ViewName = name;
            CommentsMasterList = new ObservableCollection<MasterDataModel>();

            if (ViewName == "DiabHistory")
            {
                st_addDiabetes.IsVisible = false;
                st_Diabhistory.IsVisible = true;
                HistoryViewToolbar();
                HistoryDetails(UserID);
            }
            else if (ViewName == "AddDiabetic")
            {
                st_addDiabetes.IsVisible = true;
                st_Diabhistory.IsVisible = false;
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
                // Both loaders are async void and are not awaited, so the constructor returns at
                // once. GetHealthCommentMaster also reloads the picker from the database itself,
                // and the picker fills in as the database and API calls complete.
                GetHealthCommentMaster();
                GetCommentListMasterDB();
            }
            // Subscribed after the initial loads are started; the picker only fills once those
            // calls complete, so this handler is already attached when its items appear.
            cpic_comments.SelectedIndexChanged += Cpic_comments_SelectedIndexChanged;
            // Close
            TapGestureRecognizer btn_cancel_tap = new TapGestureRecognizer();
            btn_cancel_tap.Tapped += (s, e) =>
            {
                GoToClose();
            };
            lbl_cancel.GestureRecognizers.Add(btn_cancel_tap);

            TapGestureRecognizer dp_date_Tap = new TapGestureRecognizer();
            dp_date_Tap.Tapped += (s, e) =>
            {
                OnCreateDialog();
            };
            cent_adddate.GestureRecognizers.Add(dp_date_Tap);

            // Add Diabeties Date
            TapGestureRecognizer dialeft_tap = new TapGestureRecognizer();
            dialeft_tap.Tapped += (s, e) =>
            {
                GoToDiaLeft();
            };
            imv_dialeft.GestureRecognizers.Add(dialeft_tap);

            TapGestureRecognizer diaright_tap = new TapGestureRecognizer();
            diaright_tap.Tapped += (s, e) =>
            {
                GoToDiaRight();
            };
            imv_diaright.GestureRecognizers.Add(diaright_tap);
            // The date picker stays hidden behind the cent_adddate label until OnCreateDialog
            // swaps them. The label's "Select Date" text is the placeholder that SaveValidations
            // treats as no date chosen.
            dp_adddate.IsEnabled = false;
            dp_adddate.IsVisible = false;
            cent_adddate.Text = "Select Date";
                dp_adddate.DateSelected += (sender, e) =>
                {
                    dp_adddate.IsVisible = false;
                    dp_adddate.IsEnabled = false;
                    cent_adddate.IsVisible = true;
                    cent_adddate.IsEnabled = true;
                    // MaximumDate already limits the picker in add mode; this check also resets
                    // the label to the placeholder. A future date therefore cannot pass validation
                    // even if the picker returns one.
                    if (e.NewDate > DateTime.Now)
                    {
                        cent_adddate.Text = "Select Date";
                        this.DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
                    }
                    else
                    {
                        cent_adddate.Text = e.NewDate.ToString("dd-MM-yyyy");
                    }
                };
            // Fills the label from the picker's current value as soon as it gains focus, so a date
            // shows even before the user confirms one.
            dp_adddate.Focused += (s, ex) =>
            {
                cent_adddate.Text = dp_adddate.Date.ToString("dd-MM-yyyy");
            };
            cent_fastbloodsugar.Focused += (sendr, xe) =>
            {
                // A new TextChanged handler is attached on each focus. Once the text is exactly
                // three characters, for example "126", the entry loses focus and the keyboard
                // closes; a two-character value such as "95" stays focused.
                cent_fastbloodsugar.TextChanged += (sender, e) =>
                {
                    if (cent_fastbloodsugar.Text != null && cent_fastbloodsugar.Text != "" && cent_fastbloodsugar.Text.Length == 3)
                    {
                        cent_fastbloodsugar.Unfocus();
                    }
                };
            };
            cent_postprandialbloodsugar.Focused += (sendr, xe) =>
            {
                cent_postprandialbloodsugar.TextChanged += (sender, e) =>
                {
                    if (cent_postprandialbloodsugar.Text != null && cent_postprandialbloodsugar.Text != "" && cent_postprandialbloodsugar.Text.Length == 3)
                    {
                        cent_postprandialbloodsugar.Unfocus();
                    }
                };
            };
        }

        // Calender
        public void OnCreateDialog()
        {
            // On Android and iOS the label is hidden and the picker is focused so its native
            // dialog opens. On any other platform the picker stays hidden and the label remains as
            // it was.
            if (Device.RuntimePlatform == "Android")
            {
                dp_adddate.IsVisible = true;
                dp_adddate.IsEnabled = true;
                cent_adddate.IsVisible = false;
                cent_adddate.IsEnabled = false;
                dp_adddate.Focus();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                dp_adddate.IsEnabled = true;
                dp_adddate.IsVisible = true;
                cent_adddate.IsVisible = false;
                cent_adddate.IsEnabled = false;
                dp_adddate.Focus();
            }
            else
            {
                dp_adddate.IsVisible = false;
                dp_adddate.IsEnabled = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-enables the close controls each time the page appears, so they work again when
            // the page is returned to.
            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;
            if (ViewName == "AddDiabetic")
            {
                string title = AppResources.adddiabetic;
                try
                {
                    // Upper-cases with the current culture's casing rules; if that throws, the
                    // untransformed resource text is used so the page always gets a title.
                    Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    Title = title;
                }

                // Stops the picker from offering dates after today.
                dp_adddate.MaximumDate = DateTime.Today;
            }
            else if (ViewName == "DiabHistory")
            {
                string title = AppResources.diabethistory;
                try
                {
                    Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                    Title = title;
                }
            }
        }

        public void HistoryViewToolbar()
        {
            // Clearing first keeps a repeated call from adding a second back button.
            ToolbarItems.Clear();
            var btn_back = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary,
            };
            // Icon paths differ by platform: a bare file name on Android and iOS, and an Assets
            // folder path on WPF and UWP. Other platforms get a text-only button.
            if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
            {
                btn_back.Icon = "back_icon.png";
            }
            if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
            {
                btn_back.Icon = "Assets/back_icon.png";
            }
            ToolbarItems.Add(btn_back);
            btn_back.Clicked += (s, e) => GoToClosePage();
        }

        //Back Page
        public void GoToClosePage()
        {
            btn_close.IsEnabled = true;
            // The pop is not awaited, so this returns before the modal page is removed.
            Navigation.PopModalAsync();
        }

        // Cpic_comments_SelectIndexChange
        void Cpic_comments_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = cpic_comments.SelectedIndex;
            // An index of -1 (no selection, or items just cleared) leaves the previous ID and name
            // untouched. The loop matches on title text, so if two comments share a title the
            // later one's ID wins.
            if (cpic_comments.SelectedIndex != -1)
            {
                var Comment = cpic_comments.Items[index];
                foreach (var item in CommentsMasterList)
                {
                    if (item.Title == Comment)
                    {
                        CommentSelectID = item.ID;
                        CommentSelectName = item.Title;
                    }
                }
            }
        }
        public async void GetHealthCommentMaster()
        {
            // Row 121 of the last-refresh table holds this master list's watermark. Its first
            // entry is read directly, so the table must already contain that row.
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(121);
            // Shows the locally cached comments at once, before the network call.
            GetCommentListMasterDB();
            try
            {
                var Url = ApiConstants.GetHealthCommentMaster;

                JObject all = new JObject();
                all.Add("HealthCommentMasterId", 0);
                all.Add("LanguageType", "English");
                // Sends the stored watermark so the server can return only entries changed since
                // the last refresh.
                all.Add("RefreshDatetime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    CommentsMasterApi = await MasterApiServices.GetAllMasterDataAsync(all, Url);
                    try
                    {
                        // Only a non-empty reply moves the watermark forward, taking the first
                        // returned item's refresh time. An empty reply keeps the old watermark, so
                        // the same window is asked for again next time.
                        if (CommentsMasterApi.objHealthCommentMasterList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = CommentsMasterApi.objHealthCommentMasterList[0].RefreshDatetime });
                            await MasterDBServices.InsertHealthCommentMasters(CommentsMasterApi.objHealthCommentMasterList);
                            // Rebuilds the picker from the database after the insert, so the
                            // picker shows the updated table.
                            GetCommentListMasterDB();
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private async void GetCommentListMasterDB()
        {
            try
            {
                CommentMaterListfrmDB = await MasterDBServices.GetHealthCommentMasterDB();
                // The picker items and CommentsMasterList are cleared together and refilled in the
                // same order, so a picker index and a list position always name the same comment.
                // The list is copied with ToList before removal to avoid changing the collection
                // while it is being enumerated.
                cpic_comments.Items.Clear();
                foreach (MasterDataModel item in CommentsMasterList.ToList())
                {
                    CommentsMasterList.Remove(item);
                }
                foreach (healthcommentmasters city in CommentMaterListfrmDB)
                {
                    // The picker is enabled only when at least one database row exists; with an
                    // empty table it keeps whatever enabled state it had.
                    cpic_comments.IsEnabled = true;
                    MasterDataModel ObjMaster = new MasterDataModel();
                    ObjMaster.ID = city.HealthCommentMasterId;
                    ObjMaster.Title = city.HealthCommentName;
                    cpic_comments.Items.Add(ObjMaster.Title);
                    CommentsMasterList.Add(ObjMaster);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }
        // Save
        public void OnSaveClicked(object sender, EventArgs args)
        {
            SaveValidations();
        }

        // Save Validations
        void SaveValidations()
        {
            // Checks run in a fixed order: a reading, then the date, then the comment, and only
            // the first failure is reported. For example, a fasting value of "110" with no
            // post-prandial value passes the first check, since either reading is enough.
            if ((cent_fastbloodsugar.Text != "" && cent_fastbloodsugar.Text != null) || (cent_postprandialbloodsugar.Text != "" && cent_postprandialbloodsugar.Text != null))
            {
                if (cent_adddate.Text != "Select Date")
                {
                    if (CommentSelectID != 0 && CommentSelectName != "")
                    {
                        SaveDiabeticDetails();
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, AppResources.plsselcomtalert, AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
                }
            }
            else
            {
                this.DisplayAlert(AppResources.alert, AppResources.plsentbldsugalert, AppResources.ok);
            }
        }

        // Save Actions
        async void SaveDiabeticDetails()
        {
            try
            {
                var Url = ApiConstants.SaveDiabeticInfo;
                JObject SaveBPInfo = new JObject();
                SaveBPInfo.Add("DiabeticInfoId", 0);
                SaveBPInfo.Add("UserId", UserID);
                // Null entries are turned into empty strings so both readings are sent as strings.
                // This also writes back into the entries on screen.
                if (cent_fastbloodsugar.Text == null)
                {
                    cent_fastbloodsugar.Text = "";
                }
                if (cent_postprandialbloodsugar.Text == null)
                {
                    cent_postprandialbloodsugar.Text = "";
                }
                SaveBPInfo.Add("FastingReading", cent_fastbloodsugar.Text);
                SaveBPInfo.Add("PPReading", cent_postprandialbloodsugar.Text);
                // These fields are sent with fixed values on every save.
                SaveBPInfo.Add("DiabeticTypeId", 1);
                SaveBPInfo.Add("ProcedureId", 1);
                SaveBPInfo.Add("RandomReading", "");
                SaveBPInfo.Add("Range", 0);
                // Replaces the label's dd-MM-yyyy display with the picker's date in yyyy-MM-dd
                // form, which is the form sent to the API. The value comes from dp_adddate, not
                // from parsing the label.
                cent_adddate.Text = dp_adddate.Date.ToString("yyyy-MM-dd");
                SaveBPInfo.Add("DateofObservation", cent_adddate.Text);
                SaveBPInfo.Add("CreatedBy", ApiConstants.LoginDoctorID);
                SaveBPInfo.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                SaveBPInfo.Add("CommentID", CommentSelectID);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // The loading overlay covers the page and the save button is disabled
                        // while the request runs, so a second tap cannot post twice. Each exit
                        // path below hides the overlay and re-enables the button.
                        cnt_actBackgnd.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_loader.IsRunning = true;
                        ai_loader.IsVisible = true;
                        ai_loader.IsEnabled = true;
                        lbl_loatext.Text = AppResources.savedatamsg;
                        btn_save.IsEnabled = false;

                        Response = await PatientsinfoApiServices.SaveBPInfo(SaveBPInfo, Url);

                        if (Response.IsSuccessful == true)
                        {
                            // The local diabetic table is refreshed before leaving the page, so
                            // the next screen reads the saved reading from the database. Its
                            // return value is not used.
                            await GetPatientDiabeticDetails();
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            btn_save.IsEnabled = true;
                            // Passes the server-assigned ID of the new record to the next page.
                            GoToDashboardPage(Response.NewID);
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            btn_save.IsEnabled = true;
                            await DisplayAlert(AppResources.error, (Response.ErrorMessage).ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        btn_save.IsEnabled = true;
                        await DisplayAlert(AppResources.failed, AppResources.dibsaddfailtryagnalsalert, AppResources.ok);
                    }
                }
                else
                {
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    btn_save.IsEnabled = true;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.dibsaddfailtryagnalsalert, AppResources.ok);
                btn_save.IsEnabled = true;
            }
        }

        // GetPatientDetails
        public async Task<bool> GetPatientDiabeticDetails()
        {
            // Stays false when offline, when the server returns no rows, or when any step throws;
            // it is true only if the insert itself reports success.
            bool InsertStatus = false;
            try
            {
                // Row 119 of the last-refresh table holds the watermark for diabetic details, read
                // in the same way as the comment master watermark.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(119);
                // Loads the cached rows first, so PatientDiabeticDetails holds local data even
                // when the device is offline or the call fails.
                PatientDiabeticDetails = await PatientsinfoDBServices.GetDiabeticDetailsByID(UserID);
                var Url = ApiConstants.GetDiabeticInfo;
                JObject all = new JObject();
                all.Add("UserID", UserID);
                all.Add("LanguageType", "English");
                all.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    ObjDiabeticDetails = await PatientsinfoApiServices.GetUserDiabeticListAPI(all, Url);
                    if (ObjDiabeticDetails.objDiabeticInfoList.Count > 0)
                    {
                        // The watermark advances to the first returned row's refresh time before
                        // the rows are inserted. If the insert then fails, the next call will not
                        // ask for those rows again.
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = ObjDiabeticDetails.objDiabeticInfoList[0].RefreshDateTime });
                        if (ObjDiabeticDetails.objDiabeticInfoList.Count > 0)
                        {
                            InsertStatus = await PatientsinfoDBServices.InsertDiabeticsDetailsAsync(ObjDiabeticDetails.objDiabeticInfoList);
                            // Re-reads from the database after the insert, so the field holds the
                            // merged local set rather than only the API reply.
                            PatientDiabeticDetails = await PatientsinfoDBServices.GetDiabeticDetailsByID(UserID);
                        }
                    }
                }
                else
                {
                    // Offline, the caller still gets false, and the alert is awaited before
                    // returning.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }
    }
}

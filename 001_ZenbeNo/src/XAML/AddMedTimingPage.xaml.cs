/*
 * Lets a user add a new custom medicine timing (a name plus a time of day) or change an existing
 * master or user timing, shown as a modal page. The navigation name passed to the constructor
 * picks one of six modes. The mode sets the title, shows either the add or the update button and,
 * in edit modes, prefills the name and time from the local master tables. Adding checks the local
 * tables for a duplicate time and name, then posts one timing to the save endpoint. Updating first
 * asks the schedule-check endpoint about the timing, then either updates schedules or only saves
 * the timing, depending on the user's answer. The list fields and the JSON array are shared
 * scratch state that each lookup or request overwrites.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Resx;
using ZenbeNo.PCLUtils;
using ZenbeNo.Utils;
using ZenbeNo.CustomRenders;
using Plugin.Connectivity;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMedTimingPage : ContentPage
    {
        /// <summary>
        /// Mode string from the caller, compared by exact text in the constructor, the save methods
        /// and the navigation choices. A value outside the six recognised names sets no title or
        /// button visibility here. Such a value also sends successful saves down the final else
        /// branches and leaves the request arrays empty in the update methods.
        /// </summary>
        public string NavigationName = "";
        /// <summary>
        /// UserID goes into every payload. RxTimeID keys the master timing row and UserRxTimeID the
        /// user timing row; the edit methods look the rows up again by these IDs each time rather
        /// than keeping them.
        /// </summary>
        public int UserID, RxTimeID, UserRxTimeID;
       /// <summary>
       /// Request body list. Each save or check method replaces it with a new array holding a
       /// single timing object before wrapping it under the key objUpdateMedicineSchedulesList.
       /// </summary>
       public JArray JaddCustomTime = new JArray();
        /// <summary>
        /// Result of the most recent master-table lookup. Any lookup by ID, name or time overwrites
        /// it, so its content only means something right after the call that filled it.
        /// </summary>
        public List<rxtimingmasters> RxTimingsListDB = new List<rxtimingmasters>();
        /// <summary>
        /// Result of the most recent user-table lookup, overwritten the same way as RxTimingsListDB
        /// by every ID, name or time query.
        /// </summary>
        public List<userrxtimingmasters> UserRxTimingsListDB = new List<userrxtimingmasters>();
        /// <summary>
        /// The fields are assigned before the mode branches because the edit loaders read RxTimeID
        /// and UserRxTimeID. Those loaders are async void and not awaited, so the constructor
        /// returns before the name and time are filled in.
        /// </summary>
        public AddMedTimingPage(int userid,int rxtimingid,int usertimingid,string name)
        {
            InitializeComponent();
            BindingContext = this;
            UserID = userid;
            NavigationName = name;
            RxTimeID = rxtimingid;
            UserRxTimeID = usertimingid;

            // Zero is the "nothing picked yet" value. OnAddClicked and OnUpdateClicked reject a
            // time whose hours and minutes are both 0, so midnight itself can never be saved.
            tipic_timing.Time = TimeSpan.Parse("0");
            // Twelve-hour display with AM/PM, for example 14:05 shows as 02:05 PM; the value held
            // in Time stays a 24-hour TimeSpan.
            tipic_timing.Format = "hh:mm tt";
            // The picker starts hidden and disabled. The empty label clab_time stands in for it
            // until the user taps the label (see OnCreateDialog) or an edit loader reveals the
            // picker.
            tipic_timing.IsEnabled = false;
            tipic_timing.IsVisible = false;
            clab_time.Text = "";

            // The two add modes show only the add button. The four edit modes show only the update
            // button and prefill from the master table (EditMaster names) or the user table
            // (EditCustom names).
            if (NavigationName == "AddCustomTiming")
            {
                string pageTitle = AppResources.addcustime;
                try
                {
                    // Upper-cases the localised title with the current culture's casing rules; if
                    // that throws, the catch keeps the title in its original case.
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pageTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    this.Title = pageTitle;
                }
                btn_add.IsVisible = true;
                btn_update.IsVisible = false;
            }
            else if (NavigationName == "AddCustomTimingEdit")
            {
                // Set up exactly like AddCustomTiming; the only difference is which navigation
                // helper SaveAddTimings calls after a successful save.
                string pageTitle = AppResources.addcustime;
                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pageTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    this.Title = pageTitle;
                }
                btn_add.IsVisible = true;
                btn_update.IsVisible = false;
            }
            else if (NavigationName == "EditMasterTiming")
            {
                // Both update modes for master and user timings reuse the same title resource.
                string pageTitle = AppResources.updatecustime;
                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pageTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    this.Title = pageTitle;
                }
                btn_add.IsVisible = false;
                btn_update.IsVisible = true;

                // Fire-and-forget load: the name and picker appear once the database read
                // completes, possibly after the page is already on screen.
                EditMasterTimingDetails();
            }
            else if (NavigationName == "EditCustomTiming")
            {
                string pageTitle = AppResources.updatecustime;
                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pageTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    this.Title = pageTitle;
                }
                btn_add.IsVisible = false;
                btn_update.IsVisible = true;

                // Loads the user timing; unlike master timings, its name stays editable.
                EditCustomTimingDetails();
            }
            else if (NavigationName == "EditMasterTimeEdit")
            {

                // Set up like EditMasterTiming; the two differ only in which navigation helper
                // runs after a successful update.
                string pageTitle = AppResources.updatecustime;
                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pageTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    this.Title = pageTitle;
                }

                btn_add.IsVisible = false;
                btn_update.IsVisible = true;

                EditMasterTimingDetails();
            }
            else if (NavigationName == "EditCustomTimeEdit")
            {
                // Set up like EditCustomTiming; the two differ only in which navigation helper
                // runs after a successful update.
                string pageTitle = AppResources.updatecustime;
                try
                {
                    this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(pageTitle);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    this.Title = pageTitle;
                }
                btn_add.IsVisible = false;
                btn_update.IsVisible = true;

                EditCustomTimingDetails();
            }

            // Tapping the placeholder time label swaps it for the time picker.
            var createTap = new TapGestureRecognizer();
            createTap.Tapped += (s, e) =>
            {
                OnCreateDialog();
            };
            clab_time.GestureRecognizers.Add(createTap);

            // The cancel label closes the page through GoToclose, the same path the hardware back
            // button takes.
            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += (s, e) =>
            {
                GoToclose();
            };
            lbl_cancel.GestureRecognizers.Add(cancelTap);
        }

        #region DatePickers  

        /// <summary>
        /// Replaces the placeholder label with the time picker and gives the picker focus so a time
        /// can be chosen. The Android and iOS branches perform the same steps. On any other
        /// platform the picker stays hidden and the label is left untouched, so no time can be
        /// picked there.
        /// </summary>
        public void OnCreateDialog()
        {
            if (Device.RuntimePlatform == "Android")
            {
                tipic_timing.IsVisible = true;
                tipic_timing.IsEnabled = true;
                clab_time.IsVisible = false;
                clab_time.IsEnabled = false;
                tipic_timing.Focus();
            }
            else if (Device.RuntimePlatform == "iOS")
            {

                tipic_timing.IsEnabled = true;
                tipic_timing.IsVisible = true;
                clab_time.IsVisible = false;
                clab_time.IsEnabled = false;
                tipic_timing.Focus();
            }
            else
            {
                tipic_timing.IsVisible = false;
                tipic_timing.IsEnabled = false;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Loads the master timing by RxTimeID. If it is found, shows its name read-only and its
        /// time in the picker. An empty result leaves the page in its initial state with the
        /// placeholder label.
        /// </summary>
        public async void  EditMasterTimingDetails()
        {
            RxTimingsListDB = await MasterDBServices.GetRxTimingsByID(RxTimeID);
            if(RxTimingsListDB.Count > 0)
            {
                cent_ename.IsEnabled = false;
                cent_ename.Text = RxTimingsListDB[0].RxTimingName;
                clab_time.IsVisible = false;
                tipic_timing.IsVisible = true;
                tipic_timing.IsEnabled = true;
                // The stored time must be exactly 24-hour HH:mm, such as "08:30"; ParseExact
                // throws on anything else, such as "8:30". Formatting back to HH:mm and parsing
                // yields a TimeSpan of 8 h 30 min.
                var date = DateTime.ParseExact(RxTimingsListDB[0].RxMasterTime, "HH:mm",null);
                tipic_timing.Time = TimeSpan.Parse(date.ToString("HH:mm"));
            }
        }

        /// <summary>
        /// Same steps as EditMasterTimingDetails, but for the user timing keyed by UserRxTimeID,
        /// and the name entry stays enabled so the custom name can be changed.
        /// </summary>
        public async void EditCustomTimingDetails()
        {
            UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByID(UserRxTimeID);

            if (UserRxTimingsListDB.Count > 0)
            {
                cent_ename.IsEnabled = true;
                clab_time.IsVisible = false;
                tipic_timing.IsVisible = true;
                tipic_timing.IsEnabled = true;
                cent_ename.Text = UserRxTimingsListDB[0].UserRxTimingName;
                // UserTiming is read with the same strict HH:mm format as the master table's time.
                var date = DateTime.ParseExact(UserRxTimingsListDB[0].UserTiming, "HH:mm", null);
                tipic_timing.Time = TimeSpan.Parse(date.ToString("HH:mm"));
            }
        }

        /// <summary>
        /// Disables the cancel label first so repeated taps do not queue several pops; OnAppearing
        /// re-enables it. All three branches pop the modal the same way, and the pop is not
        /// awaited.
        /// </summary>
        public void GoToclose()
        {
            lbl_cancel.IsEnabled = false;
            if (NavigationName == "EditMasterTimeEdit")
            {
                this.Navigation.PopModalAsync();
            }
            else if (NavigationName == "EditCustomTimeEdit")
            {
                this.Navigation.PopModalAsync();
            }
            else
            {
                this.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Adds a new custom timing. It shows the loading overlay, posts one timing object to the
        /// save endpoint and, on success, closes the page with ISTimingAdded set. It relies on
        /// OnAddClicked having validated the input and disabled btn_add and lbl_cancel. Every exit
        /// path turns them back on except success in AddCustomTimingEdit mode, which leaves the
        /// page.
        /// </summary>
        public async void SaveAddTimings()
        {
            try
            {
                // A fresh array per call, so a retry after a failure never sends the earlier
                // object twice.
                JaddCustomTime = new JArray();
                // Offline, nothing is sent; the overlay, not yet shown at that point, is simply
                // kept hidden.
                if (CheckInternet.IsConnecttoNET())
                {
                    string url = ApiConstants.SaveUserMultiRxTimings;
                    JObject objUpdateMedicineSchedulesList = new JObject();

                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsVisible = true;
                    ai_loader.IsEnabled = true;
                    ai_loader.IsRunning = true;
                    lbl_loatext.Text = AppResources.savedatamsg;

                    // The ID fields are fixed values here (UserRxTimingsID 0, RxTimingID 8),
                    // unlike the update payloads, which take them from the page's IDs or stored
                    // rows. Json.NET writes the TimeSpan time in its default form, for example
                    // "14:05:00".
                    objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                    objUpdateMedicineSchedulesList.Add("UserID", UserID);
                    objUpdateMedicineSchedulesList.Add("RxTimingID", 8);
                    objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                    objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                    objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    JaddCustomTime.Add(objUpdateMedicineSchedulesList);

                    // The array is wrapped under objUpdateMedicineSchedulesList, the same envelope
                    // every request on this page builds.
                    JObject jobj = new JObject();
                    jobj.Add("objUpdateMedicineSchedulesList", JaddCustomTime);
                    // check records that the service call threw, so the shared failure cleanup and
                    // alert run once, after the catch block.
                    bool check = false;
                    try
                    {
                        // Awaiting the post keeps the overlay up until the service answers; only
                        // exceptions from this call and the alerts in its branches set check.
                        var resultCTime = await PatientsinfoApiServices.SaveNewMedicineTiming(jobj, url);
                        // The overlay is hidden before awaiting the success alert, and the page
                        // closes once the alert is dismissed.
                        if (resultCTime.IsSuccessful)
                        {
                            btn_add.IsEnabled = true;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.success, AppResources.timeadsucale, AppResources.ok);
                            // After success the page always closes. The branches only choose which
                            // helper does it, and every helper sets ISTimingAdded and pops the
                            // modal.
                            if (NavigationName == "EditMasterTimeEdit")
                            {
                                btn_add.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                GotoEditMedicinePage();
                            }
                            else if (NavigationName == "EditCustomTimeEdit")
                            {
                                btn_add.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                GotoEditMedicinePage();
                            }
                            else if (NavigationName == "AddCustomTimingEdit")
                            {
                                GotoEditAddMedicinePage();
                            }
                            else
                            {
                                btn_add.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                GotoAddMedicinePage();
                            }
                        }
                        else
                        {
                            btn_add.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // Shows the service's own error text. A null ErrorMessage makes
                            // ToString throw, and the inner catch then turns it into the generic
                            // failure alert.
                            await DisplayAlert(AppResources.error, resultCTime.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        check = true;
                    }

                    if (check)
                    {
                        btn_add.IsEnabled = true;
                        lbl_cancel.IsEnabled = true;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.failed, AppResources.timeadfaiale, AppResources.ok);
                    }
                }
                else
                {
                    btn_add.IsEnabled = true;
                    lbl_cancel.IsEnabled = true;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the inner try, such as while building the
                // payload, and returns the page to an editable state with a failure alert.
                ex.Message.ToString();
                btn_add.IsEnabled = true;
                lbl_cancel.IsEnabled = true;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.timeadfaiale, AppResources.ok);
            }
        }

        /// <summary>
        /// Sets the shared static flag ApiConstants.ISTimingAdded and pops this modal without
        /// awaiting. The three Goto helpers have identical bodies and differ only in which mode
        /// calls them.
        /// </summary>
        public void GotoAddMedicinePage()
        {
            ApiConstants.ISTimingAdded = true;
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Used after success in AddCustomTimingEdit mode.
        /// </summary>
        public void GotoEditAddMedicinePage()
        {
            ApiConstants.ISTimingAdded = true;
            this.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Used after success in the EditMasterTimeEdit and EditCustomTimeEdit modes.
        /// </summary>
        public void GotoEditMedicinePage()
        {
            ApiConstants.ISTimingAdded = true;
            this.Navigation.PopModalAsync();
        }
        #endregion

        #region OverridedMethods
        /// <summary>
        /// Each time the page appears, cancel is enabled and the loading overlay hidden, so the
        /// page starts interactive.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_cancel.IsEnabled = true;
            cnt_actBackgnd.IsVisible = false;
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
        }

        /// <summary>
        /// Returning true stops the platform's default back handling. The close runs through
        /// GoToclose on the main thread instead, so back and cancel behave alike.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToclose();
            });
            return true;
        }
        #endregion
        #region Events
        /// <summary>
        /// Validates in a fixed order: a non-empty name, a non-midnight time, a time not already
        /// used, then a name not already used. Only the first failing check's alert is shown. When
        /// all pass, it locks btn_add and lbl_cancel and starts SaveAddTimings without awaiting it.
        /// </summary>
        async void OnAddClicked(object sender, EventArgs e)
        {
            if (cent_ename.Text != null && cent_ename.Text != "")
            {
                // Only hours and minutes are tested, so 00:00 is refused as unpicked while 00:15
                // passes.
                if (tipic_timing.Time.Hours != 0 || tipic_timing.Time.Minutes != 0)
                {
                    // The time check runs before the name check. A time clash also hides the
                    // picker, so the user must tap the label and pick the time again.
                    var CheckMedTimeData = await CheckMedTimeInDB();
                    if (CheckMedTimeData)
                    {
                        // A name clash has already cleared the name entry inside CheckMedNameInDB,
                        // so the user retypes it after this alert.
                        var CheckMedNameData = await CheckMedNameInDB();
                        if (CheckMedNameData)
                        {
                            btn_add.IsEnabled = false;
                            lbl_cancel.IsEnabled = false;
                            SaveAddTimings();
                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert, AppResources.namealexale, AppResources.ok);
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.timnaalexale, AppResources.ok);
                    }

                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.timeselalert, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.nameenalert, AppResources.ok);
            }
        }

        /// <summary>
        /// First step of an update: reloads both stored rows, builds one timing with IsEdit true
        /// and asks the schedule-check endpoint about it. "Schedules Exist" hands over to
        /// AlertForUpdateSchedules. "Time has changed" ends the flow with a success alert and
        /// closes the page. Any other answer, an unsuccessful result or a thrown call shows the
        /// update-failed alert.
        /// </summary>
        public async void CheckMedicineSchedulesForUser()
        {
            try
            {
                // Both lookups run whatever the mode. Only the list matching the mode is indexed
                // below, and indexing an empty list throws, which the outer catch reports as a
                // failed update.
                RxTimingsListDB = await MasterDBServices.GetRxTimingsByID(RxTimeID);
                UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByID(UserRxTimeID);
                string url = ApiConstants.CheckMedicineSchedulesForUser;

                JaddCustomTime = new JArray();
                JObject objUpdateMedicineSchedulesList = new JObject();
                // Custom modes send the page's UserRxTimeID with the stored user row's RxTimingID.
                // Master modes send UserRxTimingsID 0 with the master row's RxTimingId. An
                // add-mode name matches no branch and leaves the array empty.
                if (NavigationName == "EditCustomTiming")
                {
                    objUpdateMedicineSchedulesList.Add("UserRxTimingsID", UserRxTimeID);
                    objUpdateMedicineSchedulesList.Add("UserID", UserID);
                    objUpdateMedicineSchedulesList.Add("RxTimingID", UserRxTimingsListDB[0].RxTimingID);
                    objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                    objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                    objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("IsEdit", true);
                    JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                }
                else if (NavigationName == "EditMasterTimeEdit")
                {
                    objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                    objUpdateMedicineSchedulesList.Add("UserID", UserID);
                    objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimingsListDB[0].RxTimingId);
                    objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                    objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                    objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("IsEdit", true);
                    JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                }
                else if (NavigationName == "EditCustomTimeEdit")
                {
                    objUpdateMedicineSchedulesList.Add("UserRxTimingsID", UserRxTimeID);
                    objUpdateMedicineSchedulesList.Add("UserID", UserID);
                    objUpdateMedicineSchedulesList.Add("RxTimingID", UserRxTimingsListDB[0].RxTimingID);
                    objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                    objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                    objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("IsEdit", true);
                    JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                }
                else if (NavigationName == "EditMasterTiming")
                {
                    objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                    objUpdateMedicineSchedulesList.Add("UserID", UserID);
                    objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimingsListDB[0].RxTimingId);
                    objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                    objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                    objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                    objUpdateMedicineSchedulesList.Add("IsEdit", true);
                    JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                }

                JObject jobj_UpdateMedicineSchedules = new JObject();
                jobj_UpdateMedicineSchedules.Add("objUpdateMedicineSchedulesList", JaddCustomTime);
                // Offline, the alert is awaited before the buttons are re-enabled, the reverse of
                // the order used on the other error paths.
                if (CheckInternet.IsConnecttoNET())
                {
                    bool check = false;
                    try
                    {
                        // A thrown call lands in the catch below and sets check.
                        var resultCM = await PatientsinfoApiServices.CheckScheduleMedicine(jobj_UpdateMedicineSchedules, url);

                        if (resultCM.IsSuccessful)
                        {
                            // The outcome is chosen by exact comparison of SuccessMessage with
                            // these two strings. Any other text, even with IsSuccessful set, falls
                            // through to the failure path.
                            if(resultCM.SuccessMessage == "Schedules Exist")
                            {
                                // Not awaited, and the buttons stay disabled here; whichever
                                // follow-up method AlertForUpdateSchedules picks re-enables them
                                // when its request ends.
                                AlertForUpdateSchedules();
                            }
                            else if (resultCM.SuccessMessage == "Time has changed")
                            {
                                btn_update.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // The check response alone completes this case: no further save
                                // request is made before the page closes.
                                await DisplayAlert(AppResources.success, AppResources.chatimesuale, AppResources.ok);
                                if (NavigationName == "EditMasterTimeEdit")
                                {
                                    GotoEditMedicinePage();
                                }
                                else if (NavigationName == "EditCustomTimeEdit")
                                {
                                    GotoEditMedicinePage();
                                }
                                else if (NavigationName == "AddCustomTimingEdit")
                                {
                                    GotoEditAddMedicinePage();
                                }
                                else
                                {
                                    GotoAddMedicinePage();
                                }
                            }
                            else
                            {
                                check = true;
                            }
                        }
                        else
                        {
                            // An unsuccessful result goes to the generic update-failed alert; the
                            // service's ErrorMessage is not shown on this path.
                            check = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        check = true;
                    }
                    if (check)
                    {
                        btn_update.IsEnabled = true;
                        lbl_cancel.IsEnabled = true;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.failed, AppResources.timeupfaale, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    btn_update.IsEnabled = true;
                    lbl_cancel.IsEnabled = true;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                btn_update.IsEnabled = true;
                lbl_cancel.IsEnabled = true;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.timeupfaale, AppResources.ok);
            }
        }

        /// <summary>
        /// Saves the edited timing through the same save endpoint SaveAddTimings uses, and runs
        /// when the user answers no in AlertForUpdateSchedules. Unlike the check and update
        /// requests, it takes RxTimingID from the constructor's RxTimeID rather than from a stored
        /// row, and it sends no IsEdit flag.
        /// </summary>
        public async void NewSaveAddTimings()
        {
            try
            {
                JaddCustomTime = new JArray();

                if (CheckInternet.IsConnecttoNET())
                {
                    string url = ApiConstants.SaveUserMultiRxTimings;
                    JObject objUpdateMedicineSchedulesList = new JObject();

                    // The four edit modes build the same object apart from the ID fields. An
                    // add-mode name matches no branch here, so the posted array would be empty.
                    if (NavigationName == "EditCustomTiming")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", UserRxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }
                    else if (NavigationName == "EditMasterTiming")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }
                    else if (NavigationName == "EditMasterTimeEdit")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }
                    else if (NavigationName == "EditCustomTimeEdit")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", UserRxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }

                    JObject jobj_UpdateMedicineSchedules = new JObject();
                    jobj_UpdateMedicineSchedules.Add("objUpdateMedicineSchedulesList", JaddCustomTime);
                    bool check = false;
                    try
                    {
                        // Connectivity is checked a second time right before the call; this inner
                        // offline branch shows the same alert as the outer one.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            var resultCTime = await PatientsinfoApiServices.SaveNewMedicineTiming(jobj_UpdateMedicineSchedules, url);
                            if (resultCTime.IsSuccessful)
                            {
                                btn_update.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;

                                // The four edit modes get the "updated" text; any other mode gets
                                // the "added" text.
                                if (NavigationName == "EditCustomTiming" || NavigationName == "EditMasterTimeEdit" || NavigationName == "EditCustomTimeEdit" || NavigationName == "EditMasterTiming")
                                {
                                    await DisplayAlert(AppResources.success, AppResources.timeupsucale, AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.success, AppResources.timeadsucale, AppResources.ok);
                                }

                                if (NavigationName == "EditMasterTimeEdit")
                                {
                                    GotoEditMedicinePage();
                                }
                                else if (NavigationName == "EditCustomTimeEdit")
                                {
                                    GotoEditMedicinePage();
                                }
                                else if (NavigationName == "AddCustomTimingEdit")
                                {
                                    GotoEditAddMedicinePage();
                                }
                                else
                                {
                                    GotoAddMedicinePage();
                                }
                            }
                            else
                            {
                                btn_update.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // Shows the service's error text directly; a null ErrorMessage
                                // throws and ends in the generic failure alert instead.
                                await DisplayAlert(AppResources.error, resultCTime.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        else
                        {
                            btn_update.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        check = true;
                    }
                    if (check)
                    {
                        btn_update.IsEnabled = true;
                        lbl_cancel.IsEnabled = true;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.failed, AppResources.timeadfaiale, AppResources.ok);
                    }
                }
                else
                {
                    btn_update.IsEnabled = true;
                    lbl_cancel.IsEnabled = true;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                btn_update.IsEnabled = true;
                lbl_cancel.IsEnabled = true;

                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.timeadfaiale, AppResources.ok);
            }
        }

        /// <summary>
        /// Asks a yes/no question. Yes sends the edited timing to the schedule-update endpoint; no
        /// only saves the timing through the save endpoint. Neither call is awaited, so this method
        /// returns as soon as the choice is made.
        /// </summary>
        public async void AlertForUpdateSchedules()
        {
            if (await DisplayAlert(AppResources.alert, AppResources.schtimalert, AppResources.yes, AppResources.no))
            {
                UpdateCustomTimingScheduleList();
            }
            else
            {
                NewSaveAddTimings();
            }
        }

        /// <summary>
        /// Sends the edited timing to the UpdateMedicineSchedule endpoint after reloading both
        /// stored rows by ID. All exit paths re-enable btn_update and lbl_cancel, and success
        /// closes the page through the same helpers as the other methods.
        /// </summary>
        public async void UpdateCustomTimingScheduleList()
        {
            
            RxTimingsListDB = await MasterDBServices.GetRxTimingsByID(RxTimeID);
            UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByID(UserRxTimeID);
            try
            {
                if (CheckInternet.IsConnecttoNET())
                {
                    string url = ApiConstants.UpdateMedicineSchedule;
                    JaddCustomTime = new JArray();

                    JObject objUpdateMedicineSchedulesList = new JObject();

                    // Same payload as CheckMedicineSchedulesForUser except in EditCustomTimeEdit
                    // mode, where RxTimingID comes from the constructor's RxTimeID instead of the
                    // stored user row.
                    if (NavigationName == "EditCustomTiming")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", UserRxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", UserRxTimingsListDB[0].RxTimingID);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("IsEdit", true);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }
                    else if (NavigationName == "EditMasterTimeEdit")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimingsListDB[0].RxTimingId);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("IsEdit", true);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }
                    else if (NavigationName == "EditCustomTimeEdit")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", UserRxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimeID);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("IsEdit", true);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }
                    else if (NavigationName == "EditMasterTiming")
                    {
                        objUpdateMedicineSchedulesList.Add("UserRxTimingsID", 0);
                        objUpdateMedicineSchedulesList.Add("UserID", UserID);
                        objUpdateMedicineSchedulesList.Add("RxTimingID", RxTimingsListDB[0].RxTimingId);
                        objUpdateMedicineSchedulesList.Add("UserRxTiming", tipic_timing.Time);
                        objUpdateMedicineSchedulesList.Add("UserRxTimingName", cent_ename.Text);
                        objUpdateMedicineSchedulesList.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        objUpdateMedicineSchedulesList.Add("IsEdit", true);
                        JaddCustomTime.Add(objUpdateMedicineSchedulesList);
                    }

                    JObject jobj_UpdateMedicineSchedules = new JObject();
                    jobj_UpdateMedicineSchedules.Add("objUpdateMedicineSchedulesList", JaddCustomTime);
                    bool check = false;
                    try
                    {
                        if (CheckInternet.IsConnecttoNET())
                        {
                            // Sent through GetCheckMedicineListAPI with the update URL; only
                            // IsSuccessful is read from the result.
                            var result = await PatientsinfoApiServices.GetCheckMedicineListAPI(jobj_UpdateMedicineSchedules, url);

                            if (result.IsSuccessful)
                            {
                                btn_update.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                               
                                if (NavigationName == "EditCustomTiming" || NavigationName == "EditMasterTimeEdit" || NavigationName == "EditCustomTimeEdit" || NavigationName == "EditMasterTiming")
                                {
                                    await DisplayAlert(AppResources.success, AppResources.timeupsucale, AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.success, AppResources.timeadsucale, AppResources.ok);
                                }

                                if (NavigationName == "EditMasterTimeEdit")
                                {
                                    GotoEditMedicinePage();
                                }
                                else if (NavigationName == "EditCustomTimeEdit")
                                {
                                    GotoEditMedicinePage();
                                }
                                else if (NavigationName == "AddCustomTimingEdit")
                                {
                                    GotoEditAddMedicinePage();
                                }
                                else
                                {
                                    GotoAddMedicinePage();
                                }
                            }
                            else
                            {
                                // An unsuccessful result shows the same connection alert as the
                                // offline branch, not a service error text.
                                btn_update.IsEnabled = true;
                                lbl_cancel.IsEnabled = true;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            }

                        }
                        else
                        {
                            btn_update.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        check = true;
                    }
                    // Reached only when the call or an alert in its branches threw.
                    if (check)
                    {
                        btn_update.IsEnabled = true;
                        lbl_cancel.IsEnabled = true;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.failed, AppResources.timeadfaiale, AppResources.ok);
                    }
                }
                else
                {
                    btn_update.IsEnabled = true;
                    lbl_cancel.IsEnabled = true;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                btn_update.IsEnabled = true;
                lbl_cancel.IsEnabled = true;

                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.timeadfaiale, AppResources.ok);
            }
        }

        /// <summary>
        /// Returns true when no master or user timing already has this exact name. On a clash it
        /// also clears the name entry, so the name must be retyped. Both list fields are left
        /// holding the name lookups.
        /// </summary>
        public async Task<bool> CheckMedNameInDB()
        {
            bool result = false;
            RxTimingsListDB = await MasterDBServices.GetRxTimingsByName(cent_ename.Text);
            UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByName(cent_ename.Text);

            // A match in either table counts, so a custom timing cannot share a name with any
            // master timing.
            if (RxTimingsListDB.Count > 0 || UserRxTimingsListDB.Count > 0)
            {
                result = false;
                cent_ename.Text = "";
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Despite its name, this checks by time, like CheckMedTimeInDBForEdit, and returns true
        /// when the picked time is free. On a clash it puts the stored name of the row being edited
        /// back into the entry. It reads the master row when the master lookup matched the time,
        /// otherwise the user row.
        /// </summary>
        public async Task<bool> CheckMedNameInDBForEdit()
        {
            bool result = false;
            // The time is passed as TimeSpan.ToString(), so 14:05 is looked up as "14:05:00".
            RxTimingsListDB = await MasterDBServices.GetRxTimingsByTime(tipic_timing.Time.ToString());
            UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByTime(tipic_timing.Time.ToString());

            if (RxTimingsListDB.Count > 0 || UserRxTimingsListDB.Count > 0)
            {
                result = false;
                if (RxTimingsListDB.Count > 0)
                {
                    var RxMasterDataList = await MasterDBServices.GetRxTimingsByID(RxTimeID);
                    if (RxMasterDataList.Count > 0)
                    {
                        cent_ename.Text = RxMasterDataList[0].RxTimingName;
                    }
                }
                else if (UserRxTimingsListDB.Count > 0)
                {
                    var RxMasterDataList = await MasterDBServices.GetUserRxTimingsByID(UserRxTimeID);
                    if (RxMasterDataList.Count > 0)
                    {
                        cent_ename.Text = RxMasterDataList[0].UserRxTimingName;

                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns true when neither table has a timing at the picked time. On a clash it swaps the
        /// picker back for the empty placeholder label, so the time has to be chosen again; the
        /// picker's Time value itself is not reset.
        /// </summary>
        public async Task<bool> CheckMedTimeInDB()
        {
            bool result = false;
            // The lookup key is TimeSpan.ToString(), for example "08:30:00" for half past eight.
            RxTimingsListDB = await MasterDBServices.GetRxTimingsByTime(tipic_timing.Time.ToString());
            UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByTime(tipic_timing.Time.ToString());

            // A time used by any master or user timing is rejected, so custom timings cannot share
            // a time with master timings either.
            if (RxTimingsListDB.Count > 0 || UserRxTimingsListDB.Count > 0)
            {
                result = false;
                tipic_timing.IsEnabled = false;
                tipic_timing.IsVisible = false;
                clab_time.IsEnabled = true;
                clab_time.IsVisible = true;
                clab_time.Text = "";
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Edit variant that returns true only when the picked time is free. On a clash it restores
        /// the picker to the stored time of the row being edited. That time comes from the master
        /// row by RxTimeID when the master lookup matched, otherwise from the user row by
        /// UserRxTimeID.
        /// </summary>
        public async Task<bool> CheckMedTimeInDBForEdit()
        {
            bool result = false;
            RxTimingsListDB = await MasterDBServices.GetRxTimingsByTime(tipic_timing.Time.ToString());
            UserRxTimingsListDB = await MasterDBServices.GetUserRxTimingsByTime(tipic_timing.Time.ToString());

            if (RxTimingsListDB.Count > 0 || UserRxTimingsListDB.Count > 0)
            {
                result = false;
                if (RxTimingsListDB.Count > 0)
                {
                    var RxMasterDataList = await MasterDBServices.GetRxTimingsByID(RxTimeID);
                    if (RxMasterDataList.Count > 0)
                    {
                        // The stored value must be strict HH:mm, as in the edit loaders; for
                        // example "19:45" becomes a TimeSpan of 19 h 45 min.
                        var date = DateTime.ParseExact(RxMasterDataList[0].RxMasterTime, "HH:mm", null);
                        tipic_timing.Time = TimeSpan.Parse(date.ToString("HH:mm"));

                    }
                }
                else if (UserRxTimingsListDB.Count > 0)
                {
                    var UserRxMasterDataList = await MasterDBServices.GetUserRxTimingsByID(UserRxTimeID);
                    if (UserRxMasterDataList.Count > 0)
                    {
                        var date = DateTime.ParseExact(UserRxMasterDataList[0].UserTiming, "HH:mm", null);
                        tipic_timing.Time = TimeSpan.Parse(date.ToString("HH:mm"));
                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Runs only the name and non-midnight checks; no duplicate lookups are done here, and the
        /// server's schedule check decides what happens next. The buttons are locked before that
        /// check starts and stay locked until one of the update paths finishes.
        /// </summary>
        async void OnUpdateClicked(object sender, EventArgs e)
        {
            if (cent_ename.Text != null && cent_ename.Text != "")
            {
                // Same rule as OnAddClicked: 00:00 counts as no time picked.
                if (tipic_timing.Time.Hours != 0 || tipic_timing.Time.Minutes != 0)
                {
                    btn_update.IsEnabled = false;
                    lbl_cancel.IsEnabled = false;
                    CheckMedicineSchedulesForUser();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.timeselalert, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.nameenalert, AppResources.ok);
            }
        }
        #endregion
    }
}

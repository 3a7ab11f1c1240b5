/*
 * Backs a modal page that records a new BMI reading or pages through a patient's stored BMI
 * history, depending on NavigationName. Two loaders fill the height and weight unit pickers from
 * the local master tables and pick a default unit, storing its ID and name in shared fields.
 * OnSaveClicked reads those fields, checks each entry against a unit-specific lower bound, then
 * hands off to SaveBMIDetails, which posts the reading and closes the page on success. The history
 * view keeps its paging offset in the shared ApiConstants.LObmiCount and bmiCount, so each
 * GotoLastbmiRight call continues from where the previous one stopped. Every close path ends in
 * Navigation.PopModalAsync.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.CustomRenders;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Utils;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Models.WebAPIModelsAsync;

namespace ZenbeNo.XAML
{
    public partial class PatientBMIPage : ContentPage
    {
        /// <summary>
        /// Rebuilds the height picker and HeightUOMMasterList side by side from unit group 6, so
        /// picker index i and list index i describe the same unit. The row with ID 13 becomes the
        /// default: its ID, name and picker title are stored. If no row has that ID, the earlier
        /// HeightUOMID and HeightUOMName stay as they were. Being async void, callers cannot await
        /// it, so the picker fills only after the database read completes.
        /// </summary>
        public async void GetHeightUOMListfromDB()
        {
            UOMListDb = await MasterDBServices.GetUomMasterDBByID(6);
            cpicheigunit.Items.Clear();

            // Enumerating a ToList snapshot lets each item be removed from the live list without
            // changing the collection being looped over.
            foreach (var item in HeightUOMMasterList.ToList())
            {
                HeightUOMMasterList.Remove(item);
            }

            for (int i = 0; i < UOMListDb.Count; i++)
            {
                // Only enabled inside the loop, so an empty result leaves the picker's enabled
                // state unchanged.
                cpicheigunit.IsEnabled = true;

                MasterDataModel item = new MasterDataModel();
                item.ID = UOMListDb[i].UnitsOfMeasurementID;
                item.Title = UOMListDb[i].UnitsOfMeasurementName;

                if (UOMListDb[i].UnitsOfMeasurementID == 13)
                {
                    HeightUOMID = UOMListDb[i].UnitsOfMeasurementID;
                    HeightUOMName = UOMListDb[i].UnitsOfMeasurementName;
                    cpicheigunit.Title = UOMListDb[i].UnitsOfMeasurementName;
                }

                cpicheigunit.Items.Add(item.Title);
                HeightUOMMasterList.Add(item);
            }
        }

        /// <summary>
        /// Same rebuild as the height loader, but for unit group 1, the weight picker and
        /// WeightUOMMasterList, with the row whose ID is 3 as the default.
        /// </summary>
        public async void GetWeightUOMListfromDB()
        {
            UOMListDb = await MasterDBServices.GetUomMasterDBByID(1);
            cpic_weightunit.Items.Clear();

            foreach (var item in WeightUOMMasterList.ToList())
            {
                WeightUOMMasterList.Remove(item);
            }

            for (int i = 0; i < UOMListDb.Count; i++)
            {
                cpic_weightunit.IsEnabled = true;

                MasterDataModel item = new MasterDataModel();
                item.ID = UOMListDb[i].UnitsOfMeasurementID;
                item.Title = UOMListDb[i].UnitsOfMeasurementName;

                if (UOMListDb[i].UnitsOfMeasurementID == 3)
                {
                    WeightUOMID = UOMListDb[i].UnitsOfMeasurementID;
                    WeightUOMName = UOMListDb[i].UnitsOfMeasurementName;
                    cpic_weightunit.Title = UOMListDb[i].UnitsOfMeasurementName;
                }

                cpic_weightunit.Items.Add(item.Title);
                WeightUOMMasterList.Add(item);
            }
        }

        /// <summary>
        /// Refreshes the cached group-of-units master data from the web API. It reads the
        /// last-refresh record for API ID 164 and sends its timestamp, so only rows newer than that
        /// come back. When rows arrive, the first row's RefreshDateTime becomes the new stored
        /// timestamp and the rows are inserted locally. API and database failures are caught and
        /// dropped without any alert.
        /// </summary>
        public async void GetGroupUOMMasters()
        {
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(164);

            string url = ApiConstants.GetGroupOfUOMMaster;
            JObject json = new JObject();
            json.Add("GroupOfUOMID", 0);
            json.Add("LanguageType", "English");
            // Expects the lookup to return at least one record; its first entry supplies this
            // timestamp and later the ID and ApiName for the update.
            json.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);


            if (CheckInternet.IsConnecttoNET())
            {
                try
                {
                    var GUomListapi = await MasterApiServices.GetGroupUOMMastersAPI(json, url);

                    // An empty list means nothing changed since the last refresh, so the stored
                    // timestamp is left alone.
                    if (GUomListapi.objGroupUOMMasterList.Count > 0)
                    {
                        var lastRefreshObj = new lastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = GUomListapi.objGroupUOMMasterList[0].RefreshDateTime
                        };
                        await LastRefreshDBServices.UpdateLastRefreshapi(lastRefreshObj);
                        await MasterDBServices.InsertGroupUOMMasters(GUomListapi.objGroupUOMMasterList);
                    }
                }
                catch (Exception ex)
                {
                    string message = ex.Message.ToString();
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
        }

        /// <summary>
        /// In AddBMI mode, asks the user to confirm before discarding a started entry. The cancel
        /// label is disabled first so repeated taps cannot open a second prompt. It is re-enabled
        /// only if the user answers no, because a yes closes the page.
        /// </summary>
        public async void GoToClose()
        {
            lbl_cancel.IsEnabled = false;
            if (NavigationName == "AddBMI")
            {
                // "Select Date" is the date label's initial text, so any other text means a date
                // was picked. Typing either value also counts as a started entry.
                if (cent_adddate.Text != "Select Date" || (ent_heivalue.Text != null && ent_heivalue.Text != "") || (ent_weigvalu.Text != null && ent_weigvalu.Text != ""))
                {
                    var action = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (action == true)
                    {
                        GoToCancel();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    GoToCancel();
                }
            }
            else
            {
                GoToCancel();
            }
        }

        /// <summary>
        /// When PatientDBRefresh is 10, writes "HealTabCancel" to the shared PatiDBRefName before
        /// popping, leaving a marker that other code can read after this modal closes. Otherwise it
        /// only pops.
        /// </summary>
        public void GoToCancel()
        {
            if (ApiConstants.PatientDBRefresh == 10)
            {
                PCLUtils.ApiConstants.PatiDBRefName = "HealTabCancel";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// An id of 0 shows the update message and any other id shows the added message.
        /// SaveBMIDetails calls this only with NewID &gt; 0, so that path always shows the added
        /// message. The alert is not awaited, so the pop starts right after the alert is requested.
        /// When PatientDBRefresh is 10, the marker written is "HealTabAdd".
        /// </summary>
        public void GoToDashboardPage(int id)
        {
            if (id == 0)
            {
                DisplayAlert(AppResources.success, AppResources.bmiupdtesucessalert, AppResources.ok);
            }
            else
            {
                DisplayAlert(AppResources.success, AppResources.bmiAddsucessalert, AppResources.ok);
            }
            if (ApiConstants.PatientDBRefresh == 10)
            {
                ApiConstants.PatiDBRefName = "HealTabAdd";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Close path for the history view; disabling the button before the pop blocks a second tap
        /// from popping twice.
        /// </summary>
        public void GoToClosePage()
        {
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }

        #region-------- CONSTRUCTOR METHODS ---------

        /// <summary>
        /// Re-enables both close controls on every appearance, since each is disabled when tapped.
        /// It also sets the upper-cased title for the current mode.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;
            if (NavigationName == "AddBMI")
            {
                var strname = AppResources.addbmi;
                try
                {
                    // Upper-cases using the current culture's casing rules; if that throws, the
                    // unchanged resource text is used instead.
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(strname);
                }
                catch (Exception ex)
                {
                    String message = ex.Message.ToString();
                    Title = strname;
                }


                // Caps the date picker at today so a measurement cannot be dated in the future.
                dp_adddate.MaximumDate = DateTime.Today;
            }
            else if (NavigationName == "BMIHistory")
            {
                var strname = AppResources.bmihistory;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(strname);
                }
                catch (Exception ex)
                {
                    String message = ex.Message.ToString();
                    Title = strname;
                }
            }
        }
        #endregion------ CONSTRUCTOR METHODS END ---------
        #region -------OverRide Methods----------

        /// <summary>
        /// Returning true consumes the hardware back press, so the platform does not pop the page
        /// itself. Closing goes through the same paths as the on-screen controls and is queued on
        /// the main thread, because GoToClose awaits an alert. For any other NavigationName the
        /// press is swallowed and nothing happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (NavigationName == "AddBMI")
                {
                    GoToClose();
                }
                else if (NavigationName == "BMIHistory")
                {
                    GoToClosePage();
                }
            });

            return true;
        }
        #endregion

        #region -------Validation Methods----------

        /// <summary>
        /// Runs the checks in order, and the first one that fails shows its alert and stops the
        /// save. Height must exceed 46 for Centimeter, 18 for Inch or 1.5 for Foot, and any other
        /// unit name fails. Weight must exceed 2.7 for Kilogram or 2700 for Gram. For example, 170
        /// Centimeter passes (170 &gt; 46), and 2000 Gram fails (2000 ≤ 2700). Only lower bounds
        /// are checked.
        /// </summary>
        async void OnSaveClicked(object sender, EventArgs e)
        {
            if (ent_heivalue.Text == null || ent_heivalue.Text == "")
            {
                await DisplayAlert(AppResources.alert, AppResources.plsenthegtvalalert, AppResources.ok);
            }
            else if (ent_weigvalu.Text == null || ent_weigvalu.Text == "")
            {
                await DisplayAlert(AppResources.alert, AppResources.plsentwegtvalalert, AppResources.ok);
            }
            else if (cent_adddate.Text == "Select Date")
            {
                await DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);

            }
            else if (HeightUOMID == 0)
            {
                await DisplayAlert(AppResources.alert, AppResources.plsselcthegtalert, AppResources.ok);
            }
            else if (WeightUOMID == 0)
            {
                await DisplayAlert(AppResources.alert, AppResources.plsselctweigtalert, AppResources.ok);
            }
            else if (!((ParseEntryValue(ent_heivalue.Text) > double.Parse("46") && HeightUOMName == "Centimeter") || (ParseEntryValue(ent_heivalue.Text) > double.Parse("18") && HeightUOMName == "Inch") || (ParseEntryValue(ent_heivalue.Text) > double.Parse("1.5") && HeightUOMName == "Foot")))
            {
                await DisplayAlert(AppResources.alert, AppResources.plsentercorhegtvalalert, AppResources.ok);
            }
            else if (!((ParseEntryValue(ent_weigvalu.Text) > double.Parse("2.7") && WeightUOMName == "Kilogram") || (ParseEntryValue(ent_weigvalu.Text) > double.Parse("2700") && WeightUOMName == "Gram")))
            {
                await DisplayAlert(AppResources.alert, AppResources.plsentcorweghvalalert, AppResources.ok);
            }
            else
            {
                // Disabling both controls before posting keeps repeated taps from sending the
                // reading twice. SaveBMIDetails re-enables them on every path.
                btn_save.IsEnabled = false;
                lbl_cancel.IsEnabled = false;
                await SaveBMIDetails();
            }
        }

        /// <summary>
        /// Parses with the current culture. Empty or unparsable text yields 0, which is below every
        /// lower bound, so the range checks in OnSaveClicked reject it.
        /// </summary>
        private static double ParseEntryValue(string text)
        {
            double value;
            return double.TryParse(text, out value) ? value : 0;
        }
        #endregion

        #region -------Webservice Methods----------
        /// <summary>
        /// Shows the loading overlay and builds the request with BMIInfoID and BMIValue set to 0.
        /// Height and weight are sent as the raw entry text, alongside the unit IDs chosen by the
        /// loaders or the pickers. A save counts as successful only when the response has both
        /// NewID &gt; 0 and IsSuccessful. Every other outcome (a refusal, an exception, or being
        /// offline) hides the overlay, re-enables the controls and shows an alert.
        /// </summary>
        public async Task<bool> SaveBMIDetails()
        {
            bool respose = false;
            try
            {
                string url = ApiConstants.SaveBMIInfo;
                JObject json = new JObject();

                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsEnabled = true;
                ai_indicator.IsRunning = true;
                lbl_loatext.Text = AppResources.savedatamsg;

                String dateofmea = "";
                try
                {
                    // If formatting the date throws, DateOfMeasurement is sent as an empty string.
                    dateofmea = dp_adddate.Date.ToString("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    String message = ex.Message.ToString();
                }
                json.Add("BMIInfoID", 0);
                json.Add("UserID", UserID);
                json.Add("Height", ent_heivalue.Text);
                json.Add("Weight", ent_weigvalu.Text);
                json.Add("HeightUomId", HeightUOMID);
                json.Add("WeightUomId", WeightUOMID);
                json.Add("BMIValue", 0);
                json.Add("DateOfMeasurement", dateofmea);
                json.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                json.Add("Comments", "");

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        var objresponse = await PatientsinfoApiServices.SaveBMIInfo(json, url);

                        // Both conditions are required, so a positive ID with IsSuccessful false
                        // is still treated as a failure.
                        if (objresponse.NewID > 0 && objresponse.IsSuccessful == true)
                        {
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
                            btn_save.IsEnabled = true; lbl_cancel.IsEnabled = true;
                            int i = objresponse.NewID;
                            // Passes the new ID on, so GoToDashboardPage shows the added message
                            // and pops the page.
                            GoToDashboardPage(i);
                        }
                        else
                        {
                            btn_save.IsEnabled = true; lbl_cancel.IsEnabled = true;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
                            // If ErrorMessage is null, this ToString throws, and the inner catch
                            // shows the generic failure alert instead.
                            await DisplayAlert(AppResources.error, objresponse.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        respose = false;
                        String message = ex.Message.ToString();
                        btn_save.IsEnabled = true; lbl_cancel.IsEnabled = true;
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsRunning = false;
                        st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.failed, AppResources.bmiaddfailtryagnalert, AppResources.ok);
                    }
                }
                else
                {
                    btn_save.IsEnabled = true; lbl_cancel.IsEnabled = true;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsRunning = false;
                    st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                btn_save.IsEnabled = true; lbl_cancel.IsEnabled = true;
                respose = false;
                String message = ex.Message.ToString();
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.bmiaddfailtryagnalert, AppResources.ok);
            }
            return respose;
        }
        #endregion

        #region -------Cicked Events Methods----------
        /// <summary>
        /// Same as GoToClosePage, wired directly to the close button.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }
        #endregion

        /// <summary>
        /// Clearing the selection keeps no row highlighted after a tap.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            lv_bmiList.SelectedItem = null;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            lv_bmiList.SelectedItem = null;
        }

        /// <summary>
        /// Loads every BMI record for UserID from the local database and shows the next page of 25,
        /// starting at the shared offset ApiConstants.LObmiCount. For example, with 60 records and
        /// an offset of 25, bmiCount becomes 25, rows 26 to 50 are shown with the label "26-50",
        /// and LObmiCount becomes 50. The next call shows 51 to 60, and because LObmiCount then
        /// equals the count of 60, the right arrow is hidden.
        /// </summary>
        public async void GotoLastbmiRight()
        {

            try
            {
                UserBMIHistoryListDB = await PatientsinfoDBServices.GetBMIHistDetailsByID(UserID);
                var dcount = UserBMIHistoryListDB.Count;
                if (UserBMIHistoryListDB.Count > 0)
                {

                    gri_bminav.IsVisible = true;



                    foreach (var item in UserBMIHistoryListDB)
                    {
                        // Builds display strings by appending each unit symbol directly to its
                        // number, with no space.
                        item.HeightValue = item.Height.ToString() + item.HeightUomSymbol;
                        item.WeightValue = item.Weight.ToString() + item.WeightUomSymbol;
                    }
                    
                    try
                    {
                        // Sorts newest date first, breaking ties by higher BMIInfoID. ToList
                        // forces the sort inside the try, so a date that does not match dd-MM-yyyy
                        // throws here. The whole list is then retried as dd/MM/yyyy, and if that
                        // also fails, it is ordered by BMIInfoID alone.
                        UserBMIHistoryListDB = UserBMIHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfMeasurement, "dd-MM-yyyy", null)).ThenByDescending(x => x.BMIInfoID).ToList();
                    }
                    catch (Exception headExc)
                    {
                        string head = headExc.Message.ToString();

                        try
                        {
                            UserBMIHistoryListDB = UserBMIHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfMeasurement, "dd/MM/yyyy", null)).ThenByDescending(x => x.BMIInfoID).ToList();
                        }
                        catch (Exception yytEx)
                        {
                            string message =  yytEx.Message.ToString();
                            UserBMIHistoryListDB = UserBMIHistoryListDB.OrderByDescending(x => x.BMIInfoID).ToList();
                        }
                    }
    
                    // Saves the page's starting offset before LObmiCount is advanced; it feeds
                    // both the label and the new offset.
                    ApiConstants.bmiCount = ApiConstants.LObmiCount;

                    var itemsSourceList = new List<bmihistory>();


                    try
                    {
                        itemsSourceList = UserBMIHistoryListDB.Skip(ApiConstants.LObmiCount).Take(25).ToList();
                    }
                    catch (Exception EX)
                    {
                        string Ss = EX.Message.ToString();
                        itemsSourceList = UserBMIHistoryListDB;
                    }

                    ApiConstants.LObmiCount = (ApiConstants.bmiCount + itemsSourceList.Count);
                    lbl_number.Text = (ApiConstants.bmiCount + 1) + "-" + ApiConstants.LObmiCount;


                    // When the offset reaches the total, no later page exists, so only the left
                    // arrow stays visible. On this path the left arrow is shown in both branches.
                    if (ApiConstants.LObmiCount == UserBMIHistoryListDB.Count)
                    {
                        imv_bmileft.IsVisible = true;
                        imv_bmiright.IsVisible = false;
                    }
                    else
                    {
                        imv_bmileft.IsVisible = true;
                        imv_bmiright.IsVisible = true;
                    }
                    lv_bmiList.ItemsSource = itemsSourceList;
                }
                else
                {
                    // Binds an empty list so no stale rows remain. The navigation grid, arrows and
                    // label are left as they were.
                    UserBMIHistoryListDB = new List<bmihistory>();
                    lv_bmiList.ItemsSource = UserBMIHistoryListDB;
                }               
            }
            catch (Exception ex)
            {

                // Any failure is swallowed, and the list keeps whatever it showed before the call.
                String message = ex.Message.ToString();
            }

        }
    }
}

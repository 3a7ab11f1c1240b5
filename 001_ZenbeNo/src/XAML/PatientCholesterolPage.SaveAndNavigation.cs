/*
 * Code-behind for the cholesterol page, covering two modes picked by NavigationName:
 * "AddCholestrol" (enter and save a new reading) and "CholestrolHistory" (browse saved readings).
 * GotoCholLeft and GotoCholRight reload the whole history from the local database on each call,
 * sort it newest first and show one window of up to 20 rows. The window position is kept in the
 * static ApiConstants.CholCount (first index) and ApiConstants.LOCholCount (index just past the
 * last shown row), so the two methods depend on each other's last values. The save path validates
 * input in OnSaveClicked, sends a JSON record to the web API in SaveCholesterolDetails, and closes
 * the modal on success through GoToDashboardPage. The close paths disable their button before
 * popping, and OnAppearing enables the buttons again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class PatientCholesterolPage : ContentPage
    {
        /// <summary>
        /// Fetches records based upon Previous connotation
        /// </summary>
        public async void GotoCholLeft()
        {
            try
            {
                // The full history is fetched again here rather than reused, so paging always
                // works on the current database contents.
                UserCholesterolDetails = await PatientsinfoDBServices.GetCholesHistoryByID(UserID);

                if (UserCholesterolDetails.Count > 0)
                {
                    lv_cholesList.IsVisible = true;
                    gri_cholbut.IsVisible = true;
                    foreach (var item in UserCholesterolDetails)
                    {
                        // A zero reading is treated as not entered: its colour is set to white and
                        // its range to "-". Nonzero readings keep the colour and range already
                        // stored on the record.
                        if (item.HDLCholesterol != 0) { }
                        else
                        {
                            var colorCode = "#ffffff";
                            item.HDLColorCodes = colorCode.TrimEnd(' ');
                            item.HDLRange = "-";
                        }

                        if (item.LDlCholesterol != 0) { }
                        else
                        {
                            var colorCode = "#ffffff";
                            item.LDLColorCodes = colorCode.TrimEnd(' ');
                            item.LDLRange = "-";
                        }

                        if (item.TriglycerIdes != 0) { }
                        else
                        {
                            var colorCode = "#ffffff";
                            item.TGColorCodes = colorCode.TrimEnd(' ');
                            item.TGRange = "-";
                        }

                        // Total cholesterol uses a direct equality test, but it gets the same
                        // treatment as the three readings above.
                        if (item.TotaCholesterol == 0)
                        {
                            var colorCode = "#ffffff";
                            item.ColorCodes = colorCode.TrimEnd(' ');
                            item.Range = "-";
                        }
                    }

                    try
                    {
                        // Sorting is tried with dashed dates first. If any one record fails to
                        // parse, the whole sort is retried with slashed dates. If that also fails,
                        // the rows are ordered by id alone. Ties on the same date put the higher
                        // id first.
                        UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.CholesterolInfoId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.CholesterolInfoId).ToList();
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => x.CholesterolInfoId).ToList();
                        }
                    }

                    // Moves the window back one page. For example, with 45 records shown as 21-40
                    // (CholCount 20, LOCholCount 40), CholCount becomes 0, rows 0-19 are taken and
                    // the label reads "1-20".
                    ApiConstants.CholCount -= 20;
                    var itemsSourceList = new List<cholesterolhistory>();
                    try
                    {
                        // If the skip or take throws, the whole sorted list is shown instead of
                        // one page.
                        itemsSourceList = UserCholesterolDetails.Skip(ApiConstants.CholCount).Take(20).ToList();
                    }
                    catch (Exception exe3)
                    {
                        exe3.Message.ToString();
                        itemsSourceList = UserCholesterolDetails;
                    }
                    // LOCholCount is set from the rows actually taken, so a short last page still
                    // ends the window at the right index.
                    ApiConstants.LOCholCount = ApiConstants.CholCount + itemsSourceList.Count;
                    lbl_cholnumber.Text = (ApiConstants.CholCount + 1) + "-" + ApiConstants.LOCholCount;
                    // On the first page there is nothing further back, so only the right arrow
                    // stays visible.
                    if (ApiConstants.CholCount == 0)
                    {
                        imv_cholleft.IsVisible = false;
                        imv_cholright.IsVisible = true;
                    }
                    else
                    {
                        imv_cholleft.IsVisible = true;
                        imv_cholright.IsVisible = true;
                    }

                    lv_cholesList.ItemsSource = itemsSourceList;
                }
                else
                {
                    // With no history, the paging controls are hidden and an empty list is still
                    // bound so the list shows no stale rows.
                    gri_cholbut.IsVisible = false;
                    lv_cholesList.IsVisible = true;
                    UserCholesterolDetails = new List<cholesterolhistory>();
                    lv_cholesList.ItemsSource = UserCholesterolDetails;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Moves forward one page, using the same reload, blanking and sorting steps as
        /// GotoCholLeft.
        /// </summary>
        public async void GotoCholRight()
        {
            try
            {
                UserCholesterolDetails = await PatientsinfoDBServices.GetCholesHistoryByID(UserID);

                if (UserCholesterolDetails.Count > 0)
                {
                    lv_cholesList.IsVisible = true;
                    gri_cholbut.IsVisible = true;
                    foreach (var item in UserCholesterolDetails)
                    {
                        if (item.HDLCholesterol != 0) { }
                        else
                        {
                            var colorCode = "#ffffff";
                            item.HDLColorCodes = colorCode.TrimEnd(' ');
                            item.HDLRange = "-";
                        }

                        if (item.LDlCholesterol != 0) { }
                        else
                        {
                            var colorCode = "#ffffff";
                            item.LDLColorCodes = colorCode.TrimEnd(' ');
                            item.LDLRange = "-";
                        }

                        if (item.TriglycerIdes != 0) { }
                        else
                        {
                            var colorCode = "#ffffff";
                            item.TGColorCodes = colorCode.TrimEnd(' ');
                            item.TGRange = "-";
                        }

                        if (item.TotaCholesterol == 0)
                        {
                            var colorCode = "#ffffff";
                            item.ColorCodes = colorCode.TrimEnd(' ');
                            item.Range = "-";
                        }
                    }

                    try
                    {
                        UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd-MM-yyyy", null)).ThenByDescending(x => x.CholesterolInfoId).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => DateTime.ParseExact(x.DateofObservation, "dd/MM/yyyy", null)).ThenByDescending(x => x.CholesterolInfoId).ToList();
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            UserCholesterolDetails = UserCholesterolDetails.OrderByDescending(x => x.CholesterolInfoId).ToList();
                        }
                    }

                    // The new window starts where the previous one ended. For example, from
                    // "21-40" over 45 records, CholCount becomes 40, 5 rows are taken, LOCholCount
                    // becomes 45 and the label reads "41-45".
                    ApiConstants.CholCount = ApiConstants.LOCholCount;
                    var itemsSourceList = new List<cholesterolhistory>();
                    try
                    {
                        itemsSourceList = UserCholesterolDetails.Skip(ApiConstants.LOCholCount).Take(20).ToList();
                    }
                    catch (Exception exe3)
                    {
                        exe3.Message.ToString();
                        itemsSourceList = UserCholesterolDetails;
                    }
                    ApiConstants.LOCholCount = ApiConstants.CholCount + itemsSourceList.Count;
                    lbl_cholnumber.Text = (ApiConstants.CholCount + 1) + "-" + ApiConstants.LOCholCount;
                    // When the window reaches the end of the list the right arrow is hidden. The
                    // left arrow is shown in both branches because any page reached by moving
                    // right has one before it.
                    if (ApiConstants.LOCholCount == UserCholesterolDetails.Count)
                    {
                        imv_cholleft.IsVisible = true;
                        imv_cholright.IsVisible = false;
                    }
                    else
                    {
                        imv_cholleft.IsVisible = true;
                        imv_cholright.IsVisible = true;
                    }

                    lv_cholesList.ItemsSource = itemsSourceList;
                }
                else
                {
                    gri_cholbut.IsVisible = false;
                    lv_cholesList.IsVisible = true;
                    UserCholesterolDetails = new List<cholesterolhistory>();
                    lv_cholesList.ItemsSource = UserCholesterolDetails;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Determines whether this instance Create dialog.
        /// </summary>
        public void OnCreateDialog()
        {
            // On Android and iOS the native date picker is shown, enabled and focused, and
            // cent_adddate is hidden and disabled. On any other platform only the picker is
            // hidden.
            if (Device.RuntimePlatform == Device.Android)
            {
                dp_adddate.IsVisible = true;
                dp_adddate.IsEnabled = true;
                cent_adddate.IsVisible = false;
                cent_adddate.IsEnabled = false;
                dp_adddate.Focus();
            }
            else if (Device.RuntimePlatform == Device.iOS)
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

        /// <summary>
        /// Handles the GoTo close event of the GoTo control.
        /// </summary>
        public async void GoToClose()
        {
            // The cancel label is disabled at once so repeated taps cannot start a second close
            // while the confirmation is open. It is enabled again only if the user answers no.
            lbl_cancel.IsEnabled = false;
            if (NavigationName == "AddCholestrol")
            {
                // In add mode the page counts as edited when a date other than the "Select Date"
                // text has been chosen, any of the four value entries is non-empty, or CommentID
                // is nonzero. Only an edited page asks for confirmation before discarding.
                if (cent_adddate.Text != "Select Date" || (ent_hdlvalu.Text != null && ent_hdlvalu.Text != "") || (ent_ldlvalue.Text != null && ent_ldlvalue.Text != "") || (ent_totcholevalu.Text != null && ent_totcholevalu.Text != "") || (ent_trigvalu.Text != null && ent_trigvalu.Text != "") || CommentID != 0)
                {
                    var answer = await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.donyouclosealert, Resx.AppResources.yes, Resx.AppResources.no);
                    if (answer)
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
        /// Goes to cancel.
        /// </summary>
        public void GoToCancel()
        {
            // When PatientDBRefresh is 13, "HealTabCancel" is written to the shared
            // ApiConstants.PatiDBRefName before the modal is popped. Both branches pop.
            if (ApiConstants.PatientDBRefresh == 13)
            {
                ApiConstants.PatiDBRefName = "HealTabCancel";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Goes to dashboard page.
        /// </summary>
        public void GoToDashboardPage()
        {
            // The success alert is not awaited, so the modal is popped straight away instead of
            // after the user dismisses it.
            DisplayAlert(Resx.AppResources.success, Resx.AppResources.cholstrladdsucsalert, Resx.AppResources.ok);

            if (ApiConstants.PatientDBRefresh == 13)
            {
                // Mirrors GoToCancel, but records "HealTabAdd" so the shared value tells a save
                // apart from a cancel.
                ApiConstants.PatiDBRefName = "HealTabAdd";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Ons appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both close controls are enabled again here because every close path disables its
            // control before popping.
            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;

            if (NavigationName == "AddCholestrol")
            {
                var title = ZenbeNo.Resx.AppResources.addcholesterol;
                try
                {
                    // The title is upper-cased with the current culture's rules. If that throws,
                    // the resource text is used unchanged.
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = title;
                }

                // Keeps the picker from offering dates after today.
                dp_adddate.MaximumDate = DateTime.Today;
            }
            else if (NavigationName == "CholestrolHistory")
            {
                var title = ZenbeNo.Resx.AppResources.cholesthistory;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    Title = title;
                }
            }
        }

        public void GoToClosePage()
        {
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Handles the <see cref="E:BackButtonPressed" /> event.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The close logic runs on the main thread because it changes controls and may show an
            // alert. NavigationName picks the path: add mode may ask for confirmation, history
            // mode closes at once.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (NavigationName == "AddCholestrol")
                {
                    GoToClose();
                }
                else if (NavigationName == "CholestrolHistory")
                {
                    GoToClosePage();
                }
            });
            // Returning true stops the platform's own back handling, so closing happens only
            // through the code above.
            return true;
        }

        /// <summary>
        ///  Save the Cholestral
        /// </summary>
        public async Task<bool> SaveCholesterolDetails()
        {
            var success = false;
            try
            {
                // A busy overlay covers the page for the whole save. Every outcome below hides it
                // again and enables save and cancel once more.
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsEnabled = true;
                ai_indicator.IsRunning = true;
                lbl_loatext.Text = ZenbeNo.Resx.AppResources.savedatamsg;

                var _strDate = "";
                // A null entry text is replaced with an empty string, so the JSON below carries ""
                // rather than null for a missing value.
                if (ent_hdlvalu.Text == "" || ent_hdlvalu.Text == null)
                {
                    ent_hdlvalu.Text = "";
                }
                if (ent_ldlvalue.Text == "" || ent_ldlvalue.Text == null)
                {
                    ent_ldlvalue.Text = "";
                }
                if (ent_totcholevalu.Text == "" || ent_totcholevalu.Text == null)
                {
                    ent_totcholevalu.Text = "";
                }
                if (ent_trigvalu.Text == "" || ent_trigvalu.Text == null)
                {
                    ent_trigvalu.Text = "";
                }
                try
                {
                // The date is sent as year-month-day, unlike the day-first formats parsed when the
                // history is sorted.
                _strDate = dp_adddate.Date.ToString("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
                var url = ApiConstants.SaveCholesterolInfo;

                JObject _JObject = new JObject();
                // CholesterolInfoId is sent as 0 and CholesterolId as 1. The four readings are
                // sent as the raw entry text, not as numbers, and the logged-in doctor's id fills
                // both CreatedBy and UpdatedBy.
                _JObject.Add("UserID", this.UserID);
                _JObject.Add("CholesterolInfoId", 0);
                _JObject.Add("HDLCholesterol", ent_hdlvalu.Text);
                _JObject.Add("LDlCholesterol", ent_ldlvalue.Text);
                _JObject.Add("TriglycerIdes", ent_trigvalu.Text);
                _JObject.Add("TotaCholesterol", ent_totcholevalu.Text);
                _JObject.Add("CholesterolId", 1);
                _JObject.Add("DateofObservation", _strDate);
                _JObject.Add("CreatedBy", ApiConstants.LoginDoctorID);
                _JObject.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                _JObject.Add("Comments", ent_comment.Text);


                // Without a connection nothing is sent and an alert asks the user to check the
                // internet.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        var response = await PatientsinfoApiServices.SaveCholesterolInfo(_JObject, url);
                        // On success the overlay is cleared before GoToDashboardPage closes the
                        // page. On failure the server's error message is shown and the page stays
                        // open with its input kept.
                        if (response.IsSuccessful)
                        {

                            btn_save.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            success = true;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;

                            GoToDashboardPage();
                        }
                        else
                        {

                            btn_save.IsEnabled = true;
                            lbl_cancel.IsEnabled = true;
                            success = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(Resx.AppResources.error, response.ErrorMessage.ToString(), Resx.AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {

                        btn_save.IsEnabled = true;
                        lbl_cancel.IsEnabled = true;
                        success = false;
                        ex.Message.ToString();
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.chlstrladdfailagnalert, Resx.AppResources.ok);
                    }
                }
                else
                {
                    btn_save.IsEnabled = true;
                    lbl_cancel.IsEnabled = true;
                    success = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(Resx.AppResources.error, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                btn_save.IsEnabled = true;
                lbl_cancel.IsEnabled = true;
                success = false;
                ex.Message.ToString();
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.chlstrladdfailagnalert, Resx.AppResources.ok);
            }
            // Returns true only when the server reported success. The caller awaits it but does
            // not read the value.
            return success;
            
        }

        /// <summary>
        /// Called when [save clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        async void OnSaveClicked(object sender, EventArgs e)
        {
            // At least one of the four readings must be entered. The comment alone does not count.
            if ((ent_hdlvalu.Text != null && ent_hdlvalu.Text != "") || (ent_ldlvalue.Text != null && ent_ldlvalue.Text != "") || (ent_trigvalu.Text != null && ent_trigvalu.Text != "") || (ent_totcholevalu.Text != null && ent_totcholevalu.Text != ""))
            {
                // "Select Date" is the placeholder text of cent_adddate, so this test means no
                // date has been picked yet.
                if (cent_adddate.Text != "Select Date")
                {
                    // Save and cancel are disabled while the request is in flight to block a
                    // second submit. SaveCholesterolDetails enables them again in every outcome.
                    btn_save.IsEnabled = false;
                    lbl_cancel.IsEnabled = false;
                    await SaveCholesterolDetails();
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsselctdatealert, Resx.AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsselonevalalert, Resx.AppResources.ok);

            }
        }

        /// <summary>
        /// Called when [close clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        void OnCloseClicked(object sender, EventArgs e)
        {
            // Disabled before popping so a second tap cannot pop another page. OnAppearing enables
            // it again if the page is shown later.
            btn_close.IsEnabled = false;
            Navigation.PopModalAsync();
        }


        /// <summary>
        /// Called when [item tapped].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ItemTappedEventArgs" /> instance containing the event data.</param>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection leaves no row highlighted, and the same row can raise the tap
            // event again.
            lv_cholesList.SelectedItem = null;
        }

        /// <summary>
        /// Called when [item selected].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectedItemChangedEventArgs" /> instance containing the event data.</param>
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing here raises SelectedItemChanged again with a null item, and this handler
            // simply sets null once more.
            lv_cholesList.SelectedItem = null;
        }
    }
}

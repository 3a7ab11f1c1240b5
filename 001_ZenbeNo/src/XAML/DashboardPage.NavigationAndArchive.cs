/*
 * Handles the dashboard's navigation into a patient's health-record pages, the per-section refresh
 * spinners and the archive, reject and delete actions on the doctor's patient list. Each
 * navigation method clears NavigationName and sets shared static flags on ApiConstants:
 * PatiDBRefName is cleared and PatientDBRefresh gets a per-action code, and history views also set
 * BackNavigation. It then pushes a modal NavigationPage built from the current UserID and a mode
 * string. OnArchiveClicked sends a tapped patient row into one of three flows by its
 * ConnectionStatusID. Each flow asks for confirmation, checks connectivity, calls the web API, and
 * on success updates the local SQLite patientslist table, sets PatientListRefresh to 1 and reloads
 * the list through GetPatientListfromDB. A full-screen overlay made of cnt_actBackgnd, st_layer
 * and ai_indicator is shown while the request runs and hidden again before each result alert.
 */
using System;
using System.Linq;
using ZenbeNo.PCLUtils;
using Xamarin.Forms;
using ZenbeNo.Resx;
using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms.Xaml;
using SQLite;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Resets the search box to empty and swaps the clear icon back for the search icon,
        /// re-enabling it so a new query can be started.
        /// </summary>
        public void ClearSearchValue()
        {
            ent_search.Text = "";
            imv_clear.IsVisible = false;
            imv_search.IsVisible = true;
            imv_search.IsEnabled = true;
        }

        public void GotoMedicineCalendar()
        {

            // The schedule list receives the current UserID and the fixed mode "AllSchedules". The
            // push is not awaited, so the method returns while the modal opens without animation.
            string localName = "AllSchedules";
            var selVal = UserID;
            NavigationName = "";
            Navigation.PushModalAsync(new NavigationPage(new MedicineScheduleList(selVal, localName)), false);
        }

        public async void GoToAddBMI()
        {
            // Both BMI icons stay disabled across the awaited profile lookup and push, so taps
            // made during the await cannot start a second lookup. Both icons are re-enabled at the
            // end whichever branch ran.
            imv_addbmi.IsEnabled = false;
            imv_editbmi.IsEnabled = false;
            string LocalName = "AddBMI";
            var userid = UserID;
            // The profile is re-read from the local database on each tap and stored in the shared
            // PatientProfile field, so other members that read that field see this fresh copy.
            PatientProfile = await Services.DataBase.DBServices.PatientsinfoDBServices.GetPatientProfile(UserID);
            // When no profile row exists, no page opens and no alert is shown; the icons are
            // simply re-enabled.
            if (PatientProfile.Count > 0)
            {
                // BMI needs a date of birth and a gender. DOB counts as missing when it is null,
                // empty or the literal text "null", and GenderID 0 counts as unset. For example,
                // DOB "null" with GenderID 1 shows the complete-profile alert instead of
                // navigating.
                if (PatientProfile[0].DOB != null && PatientProfile[0].DOB != "" && PatientProfile[0].DOB != "null" && PatientProfile[0].GenderID != 0)
                {
                    ApiConstants.PatiDBRefName = "";
                    // Add actions in this class set distinct PatientDBRefresh codes: 10 for BMI,
                    // 11 for BP, 12 for diabetic, 13 for cholesterol, 14 for habits and 15 for
                    // allergy. The history views set 0.
                    ApiConstants.PatientDBRefresh = 10;
                    NavigationName = "";
                    // In Xamarin.Forms the awaited push completes once the modal is presented, not
                    // when it is closed, so the icons below are re-enabled right after navigation.
                    await Navigation.PushModalAsync(new NavigationPage(new PatientBMIPage(userid, LocalName)), false);
                }
                else
                {
                    await DisplayAlert(AppResources.alert, "Please complete the patient profile and then Add BMI", AppResources.ok);
                }
            }
            imv_addbmi.IsEnabled = true;
            imv_editbmi.IsEnabled = true;
        }
        /// <summary>
        /// History views set refresh code 0 and BackNavigation true. The add views in this class
        /// leave BackNavigation unchanged.
        /// </summary>
        public void GotoBMIHistory()
        {
            string localName = "BMIHistory";
            var selVal = UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 0;
            NavigationName = "";
            ApiConstants.BackNavigation = true;
            Navigation.PushModalAsync(new NavigationPage(new PatientBMIPage(selVal, localName)), false);
        }

        /// <summary>
        /// Same pattern as the BMI history view, opening PatientBPPage in "BPHistory" mode for the
        /// current user.
        /// </summary>
        public void GoToBPHistory()
        {
            string LocalName = "BPHistory";
            var userid = this.UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 0;
            NavigationName = "";
            ApiConstants.BackNavigation = true;
            Navigation.PushModalAsync(new NavigationPage(new PatientBPPage(userid, LocalName)), false);
        }

        public void GoToAddBP()
        {
            // Unlike GoToAddBMI, this method does not turn the BP icons back on, so they stay
            // disabled after it returns. It also performs no profile check before navigating.
            this.imv_addbp.IsEnabled = false;
            this.imv_editbp.IsEnabled = false;
            string LocalName = "AddBP";
            var userid = this.UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 11;
            NavigationName = "";
            Navigation.PushModalAsync(new NavigationPage(new PatientBPPage(userid, LocalName)), false);
        }

        /// <summary>
        /// Diabetic add follows the BP add pattern: both icons are disabled, refresh code 12 is
        /// set, and the push is not awaited.
        /// </summary>
        public void GoToAddDiabetic()
        {
            this.imv_adddiabet.IsEnabled = false;
            this.imv_editdiabet.IsEnabled = false;
            string LocalName = "AddDiabetic";
            var userid = this.UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 12;
            NavigationName = "";
            Navigation.PushModalAsync(new NavigationPage(new PatientDiabeticPage(userid, LocalName)), false);
        }

        /// <summary>
        /// Opens the diabetic page in "DiabHistory" mode with refresh code 0 and BackNavigation
        /// set.
        /// </summary>
        public void GoToDiabeticHistory()
        {
            string LocalName = "DiabHistory";
            var userid = this.UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 0;
            NavigationName = "";
            ApiConstants.BackNavigation = true;
            Navigation.PushModalAsync(new NavigationPage(new PatientDiabeticPage(userid, LocalName)), false);
        }

        /// <summary>
        /// Cholesterol add disables both cholesterol icons and sets refresh code 13 before the
        /// unawaited push.
        /// </summary>
        public void GoToAddCholesterol()
        {
            this.imv_addchole.IsEnabled = false;
            this.imv_editchole.IsEnabled = false;
            string LocalName = "AddCholestrol";
            var userid = this.UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 13;
            NavigationName = "";
            Navigation.PushModalAsync(new NavigationPage(new PatientCholesterolPage(userid, LocalName)), false);
        }

        /// <summary>
        /// Cholesterol history uses the same page class as the add action, separated only by the
        /// mode string.
        /// </summary>
        public void GotoCholeHistory()
        {
            string LocalName = "CholestrolHistory";
            var userid = this.UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 0;
            NavigationName = "";
            ApiConstants.BackNavigation = true;
            Navigation.PushModalAsync(new NavigationPage(new PatientCholesterolPage(userid, LocalName)), false);
        }

        #region Smoking & Alcohal
        public void GoToAddHabits()
        {
            imv_addhabits.IsEnabled = false;
            imv_edithabits.IsEnabled = false;
            var userid = UserID;
            string LocalName = "";
            // The mode is picked from the current UI state. While the st_nohabits empty-state
            // panel is visible the page opens as "AddHabits"; otherwise it opens as "EditHabits".
            // One button therefore serves both cases.
            if (this.st_nohabits.IsVisible == true)
            {
                LocalName = "AddHabits";
            }
            else
            {
                LocalName = "EditHabits";
            }
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 14;
            NavigationName = "";
            Navigation.PushModalAsync(new NavigationPage(new PatientHabitsPage(userid, LocalName)), false);
        }

        #endregion

        public void GoToAddAllergy()
        {
            imv_addalergy.IsEnabled = false;
            imv_admorealegy.IsEnabled = false;
            // A selection id of 0 is passed as the first constructor argument, together with the
            // user id and the "AddAllergy" mode.
            var selid = 0;
            var LocalName = "AddAllergy";
            var userid = UserID;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 15;
            NavigationName = "";
            Navigation.PushModalAsync(new NavigationPage(new PatientAllergiesPage(selid, userid, LocalName)), false);
        }

        /// <summary>
        /// The main refresh handlers share one shape: show a section spinner, reload only when a
        /// patient is selected (UserID &gt; 0), then hide the spinner. With UserID 0 the spinner is
        /// shown and hidden without any load. Being async void, these handlers cannot be awaited by
        /// callers.
        /// </summary>
        public async void GoMainRepRefresh()
        {
            ai_mainreport.IsVisible = true;
            ai_mainreport.IsRunning = true;
            ai_mainreport.IsEnabled = true;
            if (UserID > 0)
            {
                await GetUserReportsRefrList(UserID);
            }
            ai_mainreport.IsRunning = false;
            ai_mainreport.IsEnabled = false;
            ai_mainreport.IsVisible = false;
        }

        /// <summary>
        /// Same spinner pattern around GetUserFIAINRefrAPI, using ai_mainfiandin.
        /// </summary>
        public async void GoMainFiandInRefresh()
        {
            ai_mainfiandin.IsVisible = true;
            ai_mainfiandin.IsRunning = true;
            ai_mainfiandin.IsEnabled = true;
            if (UserID > 0)
            {
                await GetUserFIAINRefrAPI(UserID);
            }
            ai_mainfiandin.IsRunning = false;
            ai_mainfiandin.IsEnabled = false;
            ai_mainfiandin.IsVisible = false;
        }

        /// <summary>
        /// Same spinner pattern around the prescription reload, using ai_mainpres.
        /// </summary>
        public async void GoMainPresRefresh()
        {
            ai_mainpres.IsVisible = true;
            ai_mainpres.IsRunning = true;
            ai_mainpres.IsEnabled = true;
            if (UserID > 0)
            {
                await GetUserPrescRefrAsync(UserID);
            }
            ai_mainpres.IsRunning = false;
            ai_mainpres.IsEnabled = false;
            ai_mainpres.IsVisible = false;
        }

        /// <summary>
        /// Same spinner pattern around the medicines reload, using ai_mainmed.
        /// </summary>
        public async void GoMainMedRefresh()
        {
            ai_mainmed.IsVisible = true;
            ai_mainmed.IsRunning = true;
            ai_mainmed.IsEnabled = true;
            if (UserID > 0)
            {
                await GetUserMedicinesRefAsync(UserID);
            }
            ai_mainmed.IsRunning = false;
            ai_mainmed.IsEnabled = false;
            ai_mainmed.IsVisible = false;
        }

        /// <summary>
        /// Same spinner pattern around the discussion reload, using ai_maindis.
        /// </summary>
        public async void GoMainDiscRefresh()
        {
            ai_maindis.IsVisible = true;
            ai_maindis.IsRunning = true;
            ai_maindis.IsEnabled = true;
            if (UserID > 0)
            {
                await GetUserDiscussionRefAsync(UserID);
            }
            ai_maindis.IsRunning = false;
            ai_maindis.IsEnabled = false;
            ai_maindis.IsVisible = false;
        }

        /// <summary>
        /// Same spinner pattern around GetPatientProfileByID, using ai_mainheloa.
        /// </summary>
        public async void GoMainHealthRefresh()
        {
            ai_mainheloa.IsVisible = true;
            ai_mainheloa.IsRunning = true;
            ai_mainheloa.IsEnabled = true;
            if (UserID > 0)
            {
                await GetPatientProfileByID(UserID);
            }
            ai_mainheloa.IsRunning = false;
            ai_mainheloa.IsEnabled = false;
            ai_mainheloa.IsVisible = false;
        }

        /// <summary>
        /// The patient row is taken from the tapped image's BindingContext. ConnectionStatusID 2
        /// goes to the reject flow, 8 goes to the delete flow, and any other value goes to archive.
        /// For example, a row with status 8 is offered for removal rather than archiving.
        /// </summary>
        void OnArchiveClicked(System.Object sender, System.EventArgs e)
        {
            var image = (Image)sender;
            var objarchiveData = image.BindingContext as patientslist;
            if (objarchiveData.ConnectionStatusID ==2)
            {
                UpdateConnectionStatustoRejected(objarchiveData);
            }
            else if (objarchiveData.ConnectionStatusID == 8)
            {
                DeletePatientRecord(objarchiveData);
            }
            else
            {
                UpdatePatientStatustoArchive(objarchiveData);
            }
        }

        /// <summary>
        /// Marks the local row as archived by writing the text "False" (from false.ToString()) into
        /// PatientStatus. ExecuteAsync is started but not awaited, so the returned flag only shows
        /// that starting the statement did not throw synchronously.
        /// </summary>
        public bool UpdateStatustoArchive(int mydoctorsid)
        {
            var success = false;
            try
            {
                // The two arguments bind in order to the two ? placeholders: status first, then
                // MyDoctorsID.
                App.Database.DBConnection().ExecuteAsync("update patientslist set PatientStatus = ? where MyDoctorsID = ? ", false.ToString(), mydoctorsid);
                success = true;
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Archive flow for rows whose status is neither 2 nor 8. The server receives MyDoctorsID,
        /// UserID and DoctorID, and the local table is changed only after the server reports
        /// success.
        /// </summary>
        public async void UpdatePatientStatustoArchive(patientslist objdetails)
        {

            try
            {
                // On "no" the overlay flags are cleared and nothing else happens.
                var answer = await DisplayAlert(AppResources.alert, AppResources.arcpatalert, AppResources.yes, AppResources.no);
                if (answer)
                {
                    var apiPath = ApiConstants.UpdatePatientStatus;
                    JObject saveObject = new JObject();
                    // A row without a positive MyDoctorsID is skipped without a request or a
                    // message.
                    if (objdetails.MyDoctorsID > 0)
                    {
                        saveObject.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        saveObject.Add("UserID", objdetails.UserID);
                        saveObject.Add("DoctorID", objdetails.DoctorID);
                        // When offline, no request is made and a check-internet alert is shown.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_indicator.IsRunning = true;
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                lbl_loatext.Text = AppResources.updpatmsg;
                                // The reply is kept in the shared Response field; success or
                                // failure is decided by its IsSuccessful flag.
                                Response = await Services.WebAPI.WebApiServices.DoctorinfoApiServices.SaveDoctorDetails(saveObject, apiPath);
                                if (Response.IsSuccessful)
                                {
                                    // Order on success: the local row is updated first, then
                                    // UserID is reset to 0 so no patient stays selected (the
                                    // refresh handlers above skip loading when it is 0).
                                    // PatientListRefresh is set to 1 before GetPatientListfromDB
                                    // reloads the list.
                                    UpdateStatustoArchive(objdetails.MyDoctorsID);
                                    UserID = 0;
                                    ApiConstants.PatientListRefresh = 1;
                                    GetPatientListfromDB();
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.success, AppResources.arcpatsucale, AppResources.ok);
                                }
                                else
                                {
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    // On a failed reply the server's own error message is shown
                                    // instead of a fixed text.
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                // This inner catch covers the API call and the local update after
                                // it, and shows the archive-failure text.
                                var mess = ex.Message.ToString();
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.failed, AppResources.arcpatfaialer, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            cnt_actBackgnd.IsVisible = false;
                            st_layer.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers the confirmation dialog and the JSON setup, hiding the
                // overlay and showing the same failure text.
                var message = ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.arcpatfaialer, AppResources.ok);
            }
        }

        /// <summary>
        /// Removes the local row for the given MyDoctorsID. It returns the same kind of flag as
        /// UpdateStatustoArchive, since the statement is started without being awaited.
        /// </summary>
        public bool DeletePatientRecordinDB(int mydoctorsid)
        {
            var success = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("Delete from patientslist where MyDoctorsID = ? ", mydoctorsid);
                success = true;
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Delete flow for rows with status 8. Only MyDoctorsID is sent, through SaveDetails with
        /// the DeletePatientByDoctorID path. Unlike archive, UserID is left as it was.
        /// </summary>
        public async void DeletePatientRecord(patientslist objdetails)
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.patremoalert, AppResources.yes, AppResources.no);
                if (answer)
                {
                    var apiPath = ApiConstants.DeletePatientByDoctorID;
                    JObject saveObject = new JObject();
                    if (objdetails.MyDoctorsID > 0)
                    {
                        saveObject.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_indicator.IsRunning = true;
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                // The overlay shows the delete-specific loading text while the
                                // request runs.
                                lbl_loatext.Text = AppResources.delpatmsg;
                                Response = await Services.WebAPI.WebApiServices.DoctorinfoApiServices.SaveDetails(saveObject, apiPath);
                                if (Response.IsSuccessful)
                                {
                                    // The local row is deleted only after the server confirms, and
                                    // PatientListRefresh is then set to 1 so GetPatientListfromDB
                                    // reloads the list without it.
                                    DeletePatientRecordinDB(objdetails.MyDoctorsID);
                                    ApiConstants.PatientListRefresh = 1;
                                    GetPatientListfromDB();
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.success, AppResources.repatsualer, AppResources.ok);
                                }
                                else
                                {
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                var mess = ex.Message.ToString();
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // Both catch blocks in this method show the removal-failure text
                                // rather than the exception message.
                                await DisplayAlert(AppResources.failed, AppResources.repatfaler, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                
                var message = ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.repatfaler, AppResources.ok);
            }
        }

        /// <summary>
        /// Local reject update: one statement sets PatientStatus to "False" and ConnectionStatusID
        /// to the integer value of Rejectedbydoctor for the given MyDoctorsID.
        /// </summary>
        public bool UpdatePatientRecordinDB(int mydoctorsid)
        {
            var success = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update patientslist set PatientStatus = ? , ConnectionStatusID = ? where MyDoctorsID = ? ", false.ToString(), (int)Utils.ConnectionStatusEnum.Rejectedbydoctor, mydoctorsid);
                success = true;
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Reject flow for rows with status 2. Only MyDoctorsID is sent, to
        /// UpdatePatientStatusToRejected, and on success the local row is changed both in status
        /// and in connection status.
        /// </summary>
        public async void UpdateConnectionStatustoRejected(patientslist objdetails)
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.rejpatalert, AppResources.yes, AppResources.no);
                if (answer)
                {
                    var apiPath = ApiConstants.UpdatePatientStatusToRejected;
                    JObject saveObject = new JObject();
                    if (objdetails.MyDoctorsID > 0)
                    {
                        saveObject.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_indicator.IsRunning = true;
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                // The loading text reuses the same updating message as the archive
                                // flow.
                                lbl_loatext.Text = AppResources.updpatmsg;
                                Response = await Services.WebAPI.WebApiServices.DoctorinfoApiServices.SaveDetails(saveObject, apiPath);
                                if (Response.IsSuccessful)
                                {
                                    // After success the list is reloaded with PatientListRefresh
                                    // set to 1, so the rejected row shows its new connection
                                    // status.
                                    UpdatePatientRecordinDB(objdetails.MyDoctorsID);
                                    ApiConstants.PatientListRefresh = 1;
                                    GetPatientListfromDB();
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.success, AppResources.rejpatsualert, AppResources.ok);
                                }
                                else
                                {
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                var mess = ex.Message.ToString();
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.failed, AppResources.rejpatfaalert, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                else
                {
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.rejpatfaalert, AppResources.ok);
            }
        }

        /// <summary>
        /// Reloads whichever report tab is active. bv_latestre is checked before bv_pastre, so if
        /// both were visible only the latest list would load. If neither is visible, only the
        /// spinner is shown and hidden.
        /// </summary>
        public async void GoReportsRefresh()
        {
            ai_retabloa.IsVisible = true;
            ai_retabloa.IsRunning = true;
            ai_retabloa.IsEnabled = true;
            if (bv_latestre.IsVisible)
            {
                lv_pastreports.IsVisible = false;
                lv_latestreports.IsVisible = true;
                if (UserID > 0)
                {
                    // ReportID is reset to 0 before each reload, so no earlier report selection
                    // carries over into the refreshed list.
                    ReportID = 0;
                    await GetLatestReportsRefList(UserID);
                }
            }
           else if (bv_pastre.IsVisible)
            {
                lv_latestreports.IsVisible = false;
                lv_pastreports.IsVisible = true;
                if (UserID > 0)
                {
                    ReportID = 0;
                    await GetPastReportsRefList(UserID);
                }
            }
            ai_retabloa.IsRunning = false;
            ai_retabloa.IsEnabled = false;
            ai_retabloa.IsVisible = false;
        }
    }
}

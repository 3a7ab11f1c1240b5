/*
 * Drives several parts of a patient dashboard: the habits panel, deleting reports and
 * prescriptions, thread photo and video previews, calling the patient, and reloading the home tab.
 * Habits are shown from the local database first, then synced: the server is asked for data using
 * a stored refresh time, and any returned rows replace the local ones before the panel is redrawn.
 * Deletes go server-first: the record is looked up locally, a delete request is sent, and only
 * after success is the local row removed and the visible list reloaded. The loading overlay
 * (cnt_actBackgnd, st_layer, ai_indicator, lbl_loatext) is shared UI state that long steps show
 * and then hide again.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using ZenbeNo.Models;
using PCLStorage;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.Media.Abstractions;
using Plugin.Media;
using ZenbeNo.Resx;
using ZenbeNo.Utils;
using WebApiServices = ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.PCLUtils;
using  ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using Plugin.Messaging;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Shows cached habits for user id, then syncs them with the server. Returns true only when
        /// the server returned at least one habit and the local insert reported success. Being
        /// offline, getting an empty list, or any exception all return false.
        /// </summary>
        public async Task<bool> GetUserHabitsDetailsAsync(int id)
        {
            // Only the insert result at the end can set this to true.
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                // This call is not awaited (async void), so cached habits start rendering while
                // the sync below runs. It is called again after new rows are stored.
                GetHabitsDetailsfromDB(id);
                // Refresh times for API ID 147 come from two places: a global row and a
                // per-patient row. The per-patient time is used first and the global one is the
                // fallback. With neither, RefreshDateTime goes out as an empty string.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(147);
                List<patientlastrefreshapi> objPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(147, id);
                if (objPatientLastRefresh.Count > 0 && objPatientLastRefresh != null)
                {
                    RefreshDateTime = objPatientLastRefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                        
                    }
                }
                // Builds the request body, for example {UserId: 12, LanguageType: "English",
                // RefreshDateTime: <stored time or "">}. The language is fixed, not taken from the
                // device.
                var MyUri = ApiConstants.GetUserHabits;
                var MyContent = new JObject();
                MyContent.Add("UserId", id);
                MyContent.Add("LanguageType", "English");
                MyContent.Add("RefreshDateTime", RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    // The response is kept in the page field PatientHabitsDetailsApi, not a local
                    // variable.
                    PatientHabitsDetailsApi = await WebApiServices.PatientsinfoApiServices.GetUserHabitsDetailsAPI(MyContent, MyUri);
                    // If the list is empty, nothing local changes: the cached display stays and
                    // InsertStatus remains false.
                    if (PatientHabitsDetailsApi.objUserHabitsList.Count > 0 && PatientHabitsDetailsApi.objUserHabitsList!=null)
                    {
                        // The new per-patient refresh row copies ID and ApiName from the first
                        // global row. ObjLastRefresh must therefore hold at least one row here; if
                        // it is empty, the indexer throws and the catch returns false.
                        var objUserPatientLastRefresh = new patientlastrefreshapi();
                        objUserPatientLastRefresh.ID = ObjLastRefresh[0].ID;
                        objUserPatientLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                        objUserPatientLastRefresh.UserID = id;
                        if (PatientHabitsDetailsApi.objUserHabitsList.Count > 0 && PatientHabitsDetailsApi.objUserHabitsList != null)
                        {
                            // The first returned habit's RefreshDateTime becomes the patient's
                            // stored time. That time is what the next call sends.
                            objUserPatientLastRefresh.RefreshDateTime = PatientHabitsDetailsApi.objUserHabitsList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(objUserPatientLastRefresh);
                        }
                        if (PatientHabitsDetailsApi.objUserHabitsList.Count > 0 && PatientHabitsDetailsApi.objUserHabitsList != null)
                        {
                            // Every local habit row for this user is deleted before the insert, so
                            // the stored set ends up as exactly the server list. This reassigns
                            // the shared UserHabitsDetails field, which GetHabitsDetailsfromDB
                            // also writes.
                            UserHabitsDetails = await PatientsinfoDBServices.GetHabitsDetailsByID(id);
                            if (UserHabitsDetails.Count > 0)
                            {
                                foreach (var obj in UserHabitsDetails)
                                {
                                    await App.Database.DBConnection().DeleteAsync(obj);
                                }
                            }
                        }
                        if (PatientHabitsDetailsApi.objUserHabitsList.Count > 0 && PatientHabitsDetailsApi.objUserHabitsList != null)
                        {
                            // The insert result becomes the return value. The redraw that follows
                            // reads the freshly inserted rows.
                            InsertStatus = await PatientsinfoDBServices.InsertUserHabitsDetailsAsync(PatientHabitsDetailsApi.objUserHabitsList);
                            GetHabitsDetailsfromDB(id);
                        }
                    }
                }
                else
                {
                    // When offline, only the alert is shown; the cached view from the first call
                    // stays on screen.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;
                }
            }
            catch (Exception e)
            {
                // Failures in the refresh lookups, the API call or the database steps are all
                // absorbed here and reported as false.
                e.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }

        /// <summary>
        /// Fills the habits panel for a user from the local database. As async void it cannot be
        /// awaited, and its exceptions stay inside its own catch. Only the first row supplies the
        /// smoker, alcohol and consumption values. With no rows, the no-habits stack replaces the
        /// habits stack.
        /// </summary>
        public async void GetHabitsDetailsfromDB(int id)
        {
            try
            {
                // The busy flag is raised under the name IsBusy_v so bindings to that property
                // update. It is cleared on both the normal path and the exception path.
                isBusy_v= true;
                OnPropertyChanged("IsBusy_v");
                UserHabitsDetails = await PatientsinfoDBServices.GetHabitsDetailsByID(id);
                if (UserHabitsDetails.Count > 0)
                {
                    st_ishabits.IsVisible = true;
                    st_nohabits.IsVisible = false;
                    lbl_issmokervalue.Text = UserHabitsDetails[0].Smoker;
                    lbl_isdrinker.Text = UserHabitsDetails[0].Alcohol;
                    // The consumption row is shown only when the name is non-empty; a null or ""
                    // name hides it.
                    if (UserHabitsDetails[0].ConsumptionName != null && UserHabitsDetails[0].ConsumptionName != "")
                    {
                        gri_consumption.IsVisible = true;
                        lbl_consumptionname.Text = UserHabitsDetails[0].ConsumptionName;
                    }
                    else
                    {
                        gri_consumption.IsVisible = false;
                    }

                }
                else
                {
                    st_ishabits.IsVisible = false;
                    st_nohabits.IsVisible = true;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception e)
            {
                e.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Sets the orientation of eight stacks from the device idiom and the aspect ratio. Tablets
        /// get Horizontal for all eight in either orientation. A phone in landscape (e.g. 800x400)
        /// gets Vertical for all eight. A phone in portrait (e.g. 400x800) gets Vertical for the
        /// three outer stacks and Horizontal for the five section stacks.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A square size (width equal to height) takes the portrait branch.
            if (width > height)
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    st_outerone.Orientation = StackOrientation.Horizontal;
                    st_outertwo.Orientation = StackOrientation.Horizontal;
                    st_outerthree.Orientation = StackOrientation.Horizontal;
                    st_fiandinv.Orientation = StackOrientation.Horizontal;
                    st_reports.Orientation = StackOrientation.Horizontal;
                    st_prescri.Orientation = StackOrientation.Horizontal;
                    st_discussion.Orientation = StackOrientation.Horizontal;
                    st_medicines.Orientation = StackOrientation.Horizontal;
                }
                else
                {
                    st_outerone.Orientation = StackOrientation.Vertical;
                    st_outertwo.Orientation = StackOrientation.Vertical;
                    st_outerthree.Orientation = StackOrientation.Vertical;
                    st_fiandinv.Orientation = StackOrientation.Vertical;
                    st_reports.Orientation = StackOrientation.Vertical;
                    st_prescri.Orientation = StackOrientation.Vertical;
                    st_discussion.Orientation = StackOrientation.Vertical;
                    st_medicines.Orientation = StackOrientation.Vertical;
                }
            }
            else
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    st_outerone.Orientation = StackOrientation.Horizontal;
                    st_outertwo.Orientation = StackOrientation.Horizontal;
                    st_outerthree.Orientation = StackOrientation.Horizontal;
                    st_fiandinv.Orientation = StackOrientation.Horizontal;
                    st_reports.Orientation = StackOrientation.Horizontal;
                    st_prescri.Orientation = StackOrientation.Horizontal;
                    st_discussion.Orientation = StackOrientation.Horizontal;
                    st_medicines.Orientation = StackOrientation.Horizontal;
                }
                else
                {
                    st_outerone.Orientation = StackOrientation.Vertical;
                    st_outertwo.Orientation = StackOrientation.Vertical;
                    st_outerthree.Orientation = StackOrientation.Vertical;
                    st_fiandinv.Orientation = StackOrientation.Horizontal;
                    st_reports.Orientation = StackOrientation.Horizontal;
                    st_prescri.Orientation = StackOrientation.Horizontal;
                    st_discussion.Orientation = StackOrientation.Horizontal;
                    st_medicines.Orientation = StackOrientation.Horizontal;
                }
            }
        }

        private void OnSearchClicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After confirmation, deletes the report whose ID is in the ReportID field. The order is:
        /// local lookup, server delete request, local row removal, list reload. If no local record
        /// is found, the method ends silently with no request and no message. A server failure
        /// shows its error text and leaves local data as it was.
        /// </summary>
        private async void OnRepDeleteClicked(object sender, EventArgs e)
        {
            int aId = ReportID;
            // With two buttons, DisplayAlert returns true for the first (yes) and false for the
            // second, so Ans holds the user's confirmation.
            var Ans = await DisplayAlert(AppResources.alert, AppResources.repdelalert, AppResources.yes, AppResources.ok);
            if (Ans)
            {
                try
                {
                    ReportListByID = await PatientsinfoDBServices.GetReportsBYID(aId);
                    var MyUri = ApiConstants.DeleteMyReportBasedOnReportID;
                    var MyContent = new JObject();
                    if (ReportListByID.Count > 0)
                    {
                        // The server key is ReportId read from the stored record, not the ReportID
                        // field itself.
                        MyContent.Add("ReportID", ReportListByID[0].ReportId);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;

                                ai_indicator.IsRunning = true;
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                lbl_loatext.Text = AppResources.deldatamsg;
                                // The delete request is sent through SaveDoctorDetails with the
                                // delete URI and a body holding only ReportID. The result is kept
                                // in the page field Response.
                                Response = await DoctorinfoApiServices.SaveDoctorDetails(MyContent, MyUri);
                                if (Response.IsSuccessful)
                                {
                                    // The local row is removed only after the server reports
                                    // success. This method's boolean result is not checked.
                                    DeleteReportsDetails(ReportListByID[0].ReportId);
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    // The overlay is hidden just before DeleteReport runs, because
                                    // DeleteReport shows it again while the list reloads.
                                    // DeleteReport is not awaited, so the success alert below can
                                    // appear during that reload.
                                    DeleteReport();
                                    await DisplayAlert(AppResources.success, AppResources.repdelsualert, AppResources.ok);
                                }
                                else
                                {
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    // The server's ErrorMessage is shown to the user as-is.
                                    await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.failed, AppResources.repdelfaialert, AppResources.ok);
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
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    // This catch covers the local lookup and the request setup; the inner catch
                    // covers the request itself. Both show the same failure message.
                    await DisplayAlert(AppResources.failed, AppResources.repdelfaialert, AppResources.ok);
                }
            }
            else
            {
                // When the user declines, the overlay is hidden as well.
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }

        /// <summary>
        /// Reloads whichever report list is currently selected. If btn_latestre has the highlight
        /// colour (68, 100, 163), the latest list is fetched; any other colour fetches the past
        /// list. A UserID of 0 or less skips the fetch but still shows and hides the overlay.
        /// </summary>
        private async void DeleteReport()
        {
            if (btn_latestre.BackgroundColor == Color.FromRgb(68, 100, 163))
            {
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lbl_loatext.Text = AppResources.deldatamsg;
                if (UserID > 0)
                {
                    await GetLatestReportsList(UserID);
                }
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else
            {
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lbl_loatext.Text = AppResources.deldatamsg;
                if (UserID > 0)
                {
                    await GetPastReportsList(UserID);
                }
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }

        /// <summary>
        /// Removes the local report row with the given ReportId. The task from ExecuteAsync is not
        /// awaited, so the return value reflects only whether starting the delete threw.
        /// </summary>
        public bool DeleteReportsDetails(int id)
        {
            bool reportdeleted = false;
            try
            {
                // id is bound to the ? placeholder as a parameter, not written into the SQL text.
                App.Database.DBConnection().ExecuteAsync("Delete from patientreportslist where ReportId = ?", id);
                reportdeleted = true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
                reportdeleted = false;
            }
            return reportdeleted;
        }

        /// <summary>
        /// Does the same server-first delete as the report handler, but for the prescription in the
        /// PrescriptionID field. A missing local record ends silently. A server failure shows the
        /// error and keeps local data.
        /// </summary>
        private async void OnpresDeleteClicked(object sender, EventArgs e)
        {
            int aId = PrescriptionID;
            var Ans = await DisplayAlert(AppResources.alert, AppResources.predelalert, AppResources.yes, AppResources.ok);
            if (Ans)
            {
                try
                {
                    PrescriptionsListByID = await PatientsinfoDBServices.GetPrescriptionById(aId);
                    var MyUri = ApiConstants.DeletePrescription;
                    var MyContent = new JObject();
                    if (PrescriptionsListByID.Count > 0)
                    {
                        // The server key is MyMedicineId read from the stored prescription record.
                        MyContent.Add("MyMedicineID", PrescriptionsListByID[0].MyMedicineId);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;

                                ai_indicator.IsRunning = true;
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;
                                lbl_loatext.Text = AppResources.deldatamsg;
                                Response = await DoctorinfoApiServices.SaveDoctorDetails(MyContent, MyUri);
                                if (Response.IsSuccessful)
                                {
                                    // The local row is removed only after the server reports
                                    // success. The overlay is then hidden, and DeletePrescriptions
                                    // reloads the list under its own overlay.
                                    DeleteprescriptionDetails(PrescriptionsListByID[0].MyMedicineId);
                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    DeletePrescriptions();
                                    await DisplayAlert(AppResources.success, AppResources.predelsucalert, AppResources.ok);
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
                                ex.Message.ToString();
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.failed, AppResources.predelfaialert, AppResources.ok);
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
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.failed, AppResources.predelfaialert, AppResources.ok);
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

        /// <summary>
        /// Reloads the prescription list that matches the selected tab. If btn_active has the
        /// highlight colour (68, 100, 163), active prescriptions are fetched; otherwise inactive
        /// ones are. A UserID of 0 or less skips the fetch, but the overlay still shows and hides.
        /// </summary>
        private async void DeletePrescriptions()
        {
            if (btn_active.BackgroundColor == Color.FromRgb(68, 100, 163))
            {
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lbl_loatext.Text = AppResources.fetchdata;
                if (UserID > 0)
                {
                    await GetActivePrescriptionsList(UserID);
                }
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else
            {
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;
                lbl_loatext.Text = AppResources.fetchdata;
                if (UserID > 0)
                {
                    await GetInActivePrescriptionsList(UserID);
                }
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }

        /// <summary>
        /// Removes the local prescription row with the given MyMedicineId. The ExecuteAsync task is
        /// not awaited, so true means only that starting the delete did not throw.
        /// </summary>
        public bool DeleteprescriptionDetails(int id)
        {
            bool prescriptiondeleted = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("Delete from patientprescriptionlist where MyMedicineId = ?", id);
                prescriptiondeleted = true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
                prescriptiondeleted = false;
            }
            return prescriptiondeleted;
        }

        /// <summary>
        /// Opens the large photo preview for the tapped thread image. The image's BindingContext
        /// must be a patientthreaddetails. Anything else makes ActivityList null, the property read
        /// throws into the catch, and nothing opens.
        /// </summary>
        private void OnPhotoImageClick(object sender, EventArgs e)
        {
            try
            {
                var ActivityList = ((Image)sender).BindingContext as patientthreaddetails;
                var PhotoAttachmentID = ActivityList.PhotoPostId;
                var ThreadID = ActivityList.ThreadID;
                // The thread ID is also written to the static ApiConstants.ThreadID, so other code
                // can read it after navigation.
                ApiConstants.ThreadID = ActivityList.ThreadID;
                var PostID = ActivityList.PostId;
                var medicinePos = ActivityList.PhotoPosition;
                var UserId = ActivityList.UserId;
                string pagename = "PatientThreadPhoto";
                // Neither navigation call is awaited: the current modal is popped and the preview
                // is pushed, without animation, right away. PhotoPosition is passed as the
                // preview's starting position.
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new ThreadLargeImagePreview(medicinePos, UserId, ThreadID, PostID, pagename)), false);

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }


        /// <summary>
        /// Opens the video preview for the tapped thread image, with the same BindingContext
        /// requirement as the photo handler. Unlike the photo handler, it does not set
        /// ApiConstants.ThreadID.
        /// </summary>
        private void OnVideoImageClick(object sender, EventArgs e)
        {
            try
            {
                var ActivityList = ((Image)sender).BindingContext as patientthreaddetails;
                var PhotoAttachmentID = ActivityList.VideoPostId;
                var ThreadID = ActivityList.ThreadID;
                var PostID = ActivityList.PostId;
                var medicinePos = ActivityList.VideoPosition;
                var UserId = ActivityList.UserId;
                string pagename = "PatientThreadVideo";
                // Pop and push are not awaited, and the push uses no animation. VideoPosition is
                // passed as the starting position.
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new VideoPreview(medicinePos, UserId, ThreadID, PostID, pagename)), false);

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }

        /// <summary>
        /// Dials the MobileNumber from the first local patient record for UserID. Nothing happens
        /// if there is no record or the device reports it cannot make calls.
        /// </summary>
        private async void OnPhoneiconClick(object sender, EventArgs e)
        {
            PatientsListByUser = await PatientsinfoDBServices.GetPatientsByID(UserID);
            try
            {
                if (PatientsListByUser.Count > 0)
                {
                        var phoneDialer = CrossMessaging.Current.PhoneDialer;
                        if (phoneDialer.CanMakePhoneCall)
                        {
                            // The second argument, the optional display name, is passed as null.
                            phoneDialer.MakePhoneCall(PatientsListByUser[0].MobileNumber, null);
                        }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }

        private void OnAudioImageClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns the dashboard to its overview. It shows the six summary frames, hides the six
        /// detail stacks, then reloads data with the overlay up. Only the profile fetch is awaited;
        /// the five local loaders after it are called without await.
        /// </summary>
        public async void HomeTabClick()
        {
            fra_healthp.IsVisible = true;
            fra_prescr.IsVisible = true;
            fra_reports.IsVisible = true;
            fra_medicines.IsVisible = true;
            fra_discus.IsVisible = true;
            fra_fiandinv.IsVisible = true;
            st_reports.IsVisible = false;
            st_prescri.IsVisible = false;
            st_medicines.IsVisible = false;
            st_discussion.IsVisible = false;
            st_health.IsVisible = false;
            st_fiandinv.IsVisible = false;
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_indicator.IsVisible = true;
            ai_indicator.IsRunning = true;
            ai_indicator.IsEnabled = true;
            lbl_loatext.Text = AppResources.fetchdata;
            // A UserID of 0 or less skips every load, but the overlay is still shown and then
            // hidden.
            if (UserID > 0)
            {
                 await GetPatientProfileByID(UserID);
                GetUserReportsfromDb(UserID);
                GetUserPrescriptionsFromDb(UserID);
                GetUserMedicinesFromDb(UserID);
                GetUserDiscussionfromDb(UserID);
                GetUserFAIfromDb(UserID);
            }

            ai_indicator.IsRunning = false;
            ai_indicator.IsEnabled = false;
            ai_indicator.IsVisible = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }
    }
}

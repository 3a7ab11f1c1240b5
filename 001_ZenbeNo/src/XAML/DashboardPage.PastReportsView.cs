/*
 * Shows a patient's past reports in the dashboard's report view. Reports come from the local
 * database, are sorted newest first, and the first five are bound and one is selected; its details
 * are then filled in. The selected report's photos are synced from the web API into the local
 * database and shown from there. Photos and active prescriptions sync the same way: choose a
 * last-refresh timestamp, post it with the id, store returned rows, apply the delete and update
 * lists, then reload local data. Page fields such as ReportID and ReImages, plus static
 * ApiConstants values, carry state between these methods, the handlers and other screens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;
using Image = Xamarin.Forms.Image;
using patientreportslist = ZenbeNo.Services.DataBase.Tables.patientreportslist;
using patientreportphotos = ZenbeNo.Services.DataBase.Tables.patientreportphotos;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {

        #region ReportView

        /// <summary>
        /// Being async void, callers cannot await it, so every error is caught here and the busy
        /// flag is always cleared; callers only see the UI change.
        /// </summary>
        public async void GetPastReportsfromDb(int id)
        {
            try
            {
                // The notification name must match the bound property name "IsBusy_v", or bindings
                // never see the busy state change.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                PastReportsDetails = await ZenbeNo.Services.DataBase.DBServices.
                    PatientsinfoDBServices.GetPastReports(id);
                if (PastReportsDetails.Count > 0)
                {
                    lv_latestreports.IsVisible = false;
                    lv_pastreports.IsVisible = true;
                    lv_pastreports.IsEnabled = true;
                    gri_report.IsVisible = false;
                    // Both lists are emptied before rebinding, which drops items and selection
                    // left from an earlier patient or call.
                    List<patientreportslist> emptyReports = new List<patientreportslist>();
                    lv_pastreports.ItemsSource = emptyReports;
                    lv_latestreports.ItemsSource = emptyReports;
                    gri_pasreport.IsVisible = true;
                    try
                    {
                        // The dates are parsed as "dd-MM-yyyy" first; one unparsable date throws
                        // inside ToList and abandons the whole sort, so the next format is tried
                        // on all rows. Ties on the same date put the higher ReportId first.
                        PastReportsDetails = PastReportsDetails.OrderByDescending(x =>
                    DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch(Exception e)
                    {
                        e.Message.ToString();
                        try
                        {
                            // Second attempt with "dd/MM/yyyy"; if this also fails, the reports
                            // are ordered by ReportId alone, highest first.
                            PastReportsDetails = PastReportsDetails.OrderByDescending(x =>
                        DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                            PastReportsDetails = PastReportsDetails.OrderByDescending(x =>x.ReportId).ToList();
                        }
                       
                    }
                    int ifselect = 0;
                    fr_reportview.IsVisible = true;
                    int ListReportsCount = PastReportsDetails.Count;
                    // Only the first page is shown at first, so the left arrow is hidden and the
                    // right arrow appears just when there are more than five reports, e.g. 12
                    // reports show the right arrow only.
                    if (PastReportsDetails.Count>5)
                    {
                        imv_reppasleft.IsVisible = false;
                        imv_reppasright.IsVisible = true;
                    }
                    else
                    {
                        imv_reppasleft.IsVisible = false;
                        imv_reppasright.IsVisible = false;
                    }
                    List<patientreportslist> Top10reports = new List<Services.DataBase.Tables.patientreportslist>();
                    try
                    {
                        // Take returns up to five items, so three reports give a list of three.
                        Top10reports = PastReportsDetails.Take(5).ToList();
                    }
                    catch(Exception e)
                    {
                        e.Message.ToString();
                        Top10reports = PastReportsDetails;
                    }
                   
                    // The visible range is kept globally as first and last position, so 12 reports
                    // give RepCount 1, LORepCount 5 and the label "1-5".
                    ApiConstants.RepCount = 1;
                    ApiConstants.LORepCount = Top10reports.Count;
                    lbl_pasnumber.Text = "1-" + ApiConstants.LORepCount;

                    // Each row is given 90 units plus 10 of spacing, so five reports make a list
                    // 500 units tall and three make 300.
                    lv_pastreports.HeightRequest = Top10reports.Count * 90 + (Top10reports.Count * (10));
                    lv_pastreports.ItemsSource = Top10reports;
                    // A report chosen earlier (ReportID set by BindReportDetails) is re-selected
                    // if it is among the first five; otherwise the newest report is chosen.
                    // Top10reports cannot be empty here because PastReportsDetails has at least
                    // one row.
                    if (ReportID > 0)
                    {
                        var SelectreportId = Top10reports.Where(x => x.ReportId == ReportID).ToList();
                        if (SelectreportId.Count > 0)
                        {
                            ifselect = SelectreportId[0].ReportId;
                            ApiConstants.ReportID = SelectreportId[0].ReportId;
                            lv_pastreports.SelectedItem = SelectreportId?.FirstOrDefault();
                        }
                        else
                        {
                            ifselect = Top10reports[0].ReportId;
                            lv_pastreports.SelectedItem = Top10reports?.FirstOrDefault();
                        }
                    }
                    else if (ApiConstants.PatientDBRefresh == 2) {
                        ifselect = Top10reports[0].ReportId;
                        lv_pastreports.SelectedItem = Top10reports?.FirstOrDefault();
                    }
                    else
                    {
                        ifselect = Top10reports[0].ReportId;
                        lv_pastreports.SelectedItem = Top10reports?.FirstOrDefault();
                    }
                    // Details are loaded directly; on the first call the selection above is set
                    // before the handler is attached, so it does not trigger a second load.
                    BindReportDetails(ifselect);
                    // Removing before adding keeps at most one subscription of this handler
                    // however often the method runs, so one tap loads details once.
                    lv_pastreports.ItemSelected -= PastReports_Selected;
                    lv_pastreports.ItemSelected += PastReports_Selected;
                }
                else
                {
                    // With no reports, the report panels are hidden while an empty, enabled list
                    // stays visible, and PastReportsDetails is reset so no earlier patient's
                    // reports remain.
                    gri_report.IsVisible = false;
                    gri_pasreport.IsVisible = false;
                    lv_latestreports.IsVisible = false;
                    fr_reportview.IsVisible = false;
                    lv_pastreports.IsVisible = true;
                    lv_pastreports.IsEnabled = true;
                    PastReportsDetails = new List<Services.DataBase.Tables.patientreportslist>();
                    lv_pastreports.ItemsSource = PastReportsDetails;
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
        /// Runs when the user picks a row; SelectedItem is null when the selection is cleared, and
        /// nothing is loaded then.
        /// </summary>
        private void PastReports_Selected(object sender,
            SelectedItemChangedEventArgs e)
        {
            patientreportslist objitem =
                e.SelectedItem as patientreportslist;
            if (e.SelectedItem != null)
            {
                int ReportId = objitem.ReportId;
                var UserId = objitem.UserId;
                // The choice is stored globally as well as passed on, so other screens and a later
                // GetPastReportsfromDb see which report is open.
                ApiConstants.ReportID = objitem.ReportId;
                BindReportDetails(ReportId);
            }
        }

        /// <summary>
        /// Loads one report's header labels, then awaits the photo sync before hiding the loader.
        /// Photos are still requested when the database returns no row for the id.
        /// </summary>
        public async void BindReportDetails(int id)
        {
            ai_repviewloader.IsVisible = true;
            ai_repviewloader.IsEnabled = true;
            ai_repviewloader.IsRunning = true;
            ReportListByID = await ZenbeNo.Services.DataBase.DBServices.PatientsinfoDBServices.GetReportsBYID(id);
            if (ReportListByID.Count>0)
            {
                lbl_reptitle.Text = ReportListByID[0].UserDefinedReportName;
                lbl_repName.Text = ReportListByID[0].UserDefinedReportName;
                // Stored on the page so GetPastReportsfromDb can reselect this report next time.
                ReportID = ReportListByID[0].ReportId;
                ApiConstants.ReportID = ReportListByID[0].ReportId;
                lbl_repdate.Text = ReportListByID[0].DateOfReport;
                lbl_docname.Text = ReportListByID[0].DoctorFullName;
                // The diagnostic centre row is shown only when a non-empty name exists; null and
                // "" both hide it.
                if (ReportListByID[0].DiagnosticUserDefinedName!=null && ReportListByID[0].DiagnosticUserDefinedName != "")
                {
                    gri_rediag.IsVisible = true;
                    lbl_diacenter.Text = ReportListByID[0].DiagnosticUserDefinedName;
                }
                else
                {
                    gri_rediag.IsVisible = false;
                }
            }
            await GetReportPhotos(id);
            ai_repviewloader.IsEnabled = false;
            ai_repviewloader.IsVisible = false;
            ai_repviewloader.IsRunning = false;
        }

        /// <summary>
        /// Deletes each listed photo row by id with a parameterised query. Returns true once at
        /// least one delete has run; an empty list returns false. An exception stops the loop and
        /// returns false, and rows already deleted stay deleted.
        /// </summary>
        public async Task<bool> DeleteRepPhotosList(IList<ObjReportPhotoDeleteList> myreports)
        {
            var result = false;
            string dbquery = "";
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    dbquery = "Delete from patientreportphotos where ReportPhotoId = ?";
                    await App.Database.DBConnection().ExecuteAsync(dbquery, myreports[i].ReportPhotoId);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the result of inserting new photos, which stays false when nothing new arrives,
        /// when offline or when any step throws.
        /// </summary>
        public async Task<bool> GetReportPhotos(int id)
        {
            var insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // The refresh timestamp for API id 127 comes from this report's own entry if one
                // exists, else from the general entry for the API, else stays an empty string.
                var ObjLastRefresh = await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectWithApiID(127);
                var getrefreshdatetime = await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectPhotoWithApiID(127, id);
                if (getrefreshdatetime.Count > 0 && getrefreshdatetime != null)
                {
                    RefreshDateTime = getrefreshdatetime[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                }
                // Request body: the report id, the language and the timestamp, so the server can
                // return only photos changed since then.
                JObject jObject = new JObject();
                jObject.Add("ReportId", id);
                jObject.Add("languagetype", "English");
                jObject.Add("RefreshDateTime", RefreshDateTime);
                var urls = ApiConstants.GetPatientReportPhotos;
                var netAvailable = CheckInternet.IsConnecttoNET();
                if (netAvailable)
                {
                    try
                    {
                        ReportPhotosApi = await PatientsinfoApiServices.GetReportsPhotosListAPI(jObject, urls);
                        // Work is done only if the server sent new photos or photo ids to delete;
                        // otherwise the local copy is reused as it is.
                        if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0 || ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                        {
                            reportrefreshapi reportrefresh = new reportrefreshapi();
                            reportrefresh.ID = ObjLastRefresh[0].ID;
                            reportrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            reportrefresh.ReportID = id;

                            // The stored refresh time moves forward only when photos arrive,
                            // taking the first returned photo's RefreshDateTime; a response
                            // holding only deletions leaves it unchanged.
                            if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0)
                            {
                                reportrefresh.RefreshDateTime = ReportPhotosApi.ObjPatientReportPhotosList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePhotoLastRefreshapi(reportrefresh);
                            }


                            // Returned photos are written into the "ReportPhoto" thumbnail folder
                            // before their rows are inserted.
                            var folder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ReportPhoto");
                            insertresult = await PatientsinfoDBServices.
                                InsertPatientReportsPhotos(ReportPhotosApi.ObjPatientReportPhotosList, folder);

                            try
                            {
                                // Deletions run in their own try, so a failed delete still lets
                                // the photos be reloaded from the database below.
                                if (ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                                {
                                    await DeleteRepPhotosList(ReportPhotosApi.objReportPhotoDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            // GetReportPhotosFromDb is async void and is not awaited, so the
                            // loader is hidden as soon as that method reaches its first await.
                            GetReportPhotosFromDb(id);
                            ai_repviewloader.IsEnabled = false;
                            ai_repviewloader.IsVisible = false;
                            ai_repviewloader.IsRunning = false;
                        }
                        else
                        {
                            GetReportPhotosFromDb(id);
                            ai_repviewloader.IsEnabled = false;
                            ai_repviewloader.IsVisible = false;
                            ai_repviewloader.IsRunning = false;
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        // After an API failure, the locally stored photos are still bound.
                        GetReportPhotosFromDb(id);
                    }
                }
                else
                {
                    // Offline, only an alert is shown; the photo list is not reloaded here.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch(Exception e)
            {
                e.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Rebuilds the bound photo collection from local rows for the report. The collection is
        /// changed in place so the list view, bound to ReImages, updates from its change events.
        /// </summary>
        public async void GetReportPhotosFromDb(int id)
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ReportPhotos = await ZenbeNo.Services.DataBase.DBServices.
                    PatientsinfoDBServices.GetPatientReportsPhotos(id);
                lv_repoimages.ItemsSource = ReImages;
                if (ReportPhotos.Count > 0)
                {
                    
                    lv_repoimages.IsVisible = true;
                    try
                    {
                        // A ToList snapshot is enumerated because removing from the collection
                        // being enumerated would throw. The ReportImages getter returns ReImages,
                        // so both Remove calls act on one collection.
                        foreach (var shift in ReImages.ToList())
                        {
                            ReportImages.Remove(shift);
                            ReImages.Remove(shift);
                        }
                    }
                    catch(Exception e)
                    {
                        e.Message.ToString();
                    }

                    foreach (var data in ReportPhotos)
                    {
                        var Reportid = data.ReportId;
                        var bitmap = data.LocalFilePath;
                        var reportphotoid = data.ReportPhotoId;
                        var imgposition = data.ImagePosition;
                        var userid = data.UserId;
                        // A photo is added only if its ReportPhotoId is not already present, so
                        // duplicate rows from the database show once.
                        if (!ReImages.Any(x => x.ReportPhotoId == reportphotoid))
                        {
                            ReImages.Add(new Services.DataBase.Tables.patientreportphotos
                            {
                                ReportPhotoId = reportphotoid,
                                LocalFilePath = bitmap,
                                ReportId = Reportid,
                                ImagePosition = imgposition,
                                UserId = userid
                            });
                        }
                    }
                    ai_repviewloader.IsEnabled = false;
                    ai_repviewloader.IsVisible = false;
                    ai_repviewloader.IsRunning = false;
                }
                else
                {
                    try
                    {
                        foreach (var shift in ReImages.ToList())
                        {
                            ReportImages.Remove(shift);
                            ReImages.Remove(shift);
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                    // With no photos, the emptied list stays visible.
                    lv_repoimages.IsVisible = true;
                    ai_repviewloader.IsEnabled = false;
                    ai_repviewloader.IsVisible = false;
                    ai_repviewloader.IsRunning = false;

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
        /// Wraps ReImages; assigning a new collection raises "ReportImages", and lv_repoimages is
        /// pointed at the current ReImages on the next GetReportPhotosFromDb.
        /// </summary>
        public ObservableCollection<patientreportphotos> ReportImages
        {
            get
            {
                return this.ReImages;
            }
            set
            {
                this.ReImages = value; OnPropertyChanged("ReportImages");
            }
        }

        /// <summary>
        /// Opens the tapped photo full screen; the photo comes from the image's BindingContext.
        /// </summary>
        void OnImageClick(object sender, EventArgs e)
        {
            try
            {
                var notice = ((Image)sender).BindingContext as patientreportphotos;
                Int32 reportphotoid = notice.ReportPhotoId;
                Int32 ReportId = notice.ReportId;
                int ImagePosition = notice.ImagePosition;
                // These global flags tell the dashboard, on return, to come back to the report
                // tab; PatientDBRefresh 2 is the value GetPastReportsfromDb checks.
                ApiConstants.BackNavigation = true;
                ApiConstants.PatientDBRefresh = 2;
                ApiConstants.PatiDBRefName = "RepTabView";
                string fromvalue = "ReportView";
                NavigationName = "";
                // A UserId that is not numeric makes Parse throw; the catch below then skips
                // navigation.
                var patientuserid = Int32.Parse(notice.UserId);
                ApiConstants.ReportID = notice.ReportId;
                // The viewer opens at the tapped photo's ImagePosition without animation; the push
                // is not awaited.
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderPreview(ImagePosition, patientuserid, ReportId, fromvalue)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Same sync pattern as GetReportPhotos, for active prescriptions keyed by user instead of
        /// report. Returns the insert result, false when nothing changed, offline or on error.
        /// </summary>
        public async Task<bool> GetActivePrescriptionsList(int id)
        {
            var insertresult = false;
            string RefreshDateTime = "";
            try
            {
                    // GetActivePrescfromDb is called with the same id before the request and again
                    // after changes are stored.
                    GetActivePrescfromDb(id);
                var ObjLastRefresh = await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectWithApiID(138);
                // The timestamp for API id 138 comes from this user's own entry first, then the
                // general API entry, else an empty string.
                var getrefreshdatetime = await ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectPatientWithApiID(138, id);
                if (getrefreshdatetime.Count > 0 && getrefreshdatetime != null)
                {
                    RefreshDateTime = getrefreshdatetime[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                }
                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("languagetype", "English");
                jObject.Add("RefreshDateTime", RefreshDateTime);
                var urls = ApiConstants.GetPatientPrescriptionDetails_Active;
                var netAvailable = CheckInternet.IsConnecttoNET();
                if (netAvailable)
                {
                    try
                    {
                        PatientPrescriptionDetailsApi = await PatientsinfoApiServices.GetUserPrescriptionsListAPI(jObject, urls);
                        // Any new, deleted or updated prescription triggers storing; an empty
                        // response only hides the loaders.
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi patientlastrefresh = new patientlastrefreshapi();
                            patientlastrefresh.ID = ObjLastRefresh[0].ID;
                            patientlastrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            patientlastrefresh.UserID = id;

                            // The refresh time moves forward only when active prescriptions are
                            // returned, taking the first one's RefreshDateTime.
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0)
                            {
                                patientlastrefresh.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(patientlastrefresh);
                            }

                            insertresult = await PatientsinfoDBServices.InsertActivePrescriptionsAsync(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList);
                            // Updates and deletions run in separate tries, so a failed update does
                            // not stop the deletions.
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            GetActivePrescfromDb(id);
                            // Both spinners and the overlay layers are hidden once the reload has
                            // started.
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {
                            ai_pretabloa.IsRunning = false;
                            ai_pretabloa.IsEnabled = false;
                            ai_pretabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }                        
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return insertresult;
        }
        #endregion

    }
}

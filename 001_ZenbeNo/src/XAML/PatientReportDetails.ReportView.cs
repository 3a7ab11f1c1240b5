/*
 * Loads a report thread from the local database, sorts its entries newest first, binds the chosen
 * entry's details to labels, and syncs that report's photos with a web API. GetThreadReportsFromDB
 * hands the newest entry to BindReportDetails, which shows a loading overlay while GetReportPhotos
 * runs. GetReportPhotos shows stored photos through GetReportPhotosFromDb, asks the server only
 * for changes since a saved refresh timestamp, applies inserts and DeleteRepPhotosList deletions,
 * then reloads. GotoDashboard asks before discarding unsaved edits and clears the form state held
 * in static ApiConstants fields. The last two methods fill the report type and diagnostic center
 * pickers from cached master tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class PatientReportDetails : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Reads every thread entry for ReportID, adds a display date to each, sorts them, binds
        /// the list, selects the first entry and shows its details. If the query returns no rows,
        /// nothing here changes, so the list keeps its earlier visibility and contents.
        /// </summary>
        public async void GetThreadReportsFromDB()
        {
            ThreadReportsListDB = await ThreadinfoDBServices.GetThreadReportBYID(ReportID);
            if (ThreadReportsListDB.Count > 0)
            {
                lv_reporList.IsVisible = true;
                // Holds the TodayReportsAndPrescID of the newest entry after sorting, which is the
                // key BindReportDetails uses to load the detail rows.
                var TodaysRepPresno = 0;
                foreach (var item in ThreadReportsListDB)
                {
                    try
                    {
                        // Accepts both the slash and the dash layout of the stored timestamp and
                        // keeps only the day part, so "dd-MM-yyyy HH:mm:ss" input is shown as
                        // "dd/MM/yyyy". A null format provider means the current culture is used.
                        item.DateOfReportFormat = DateTime.ParseExact(item.DateOfReport, new[] { "dd/MM/yyyy HH:mm:ss", "dd-MM-yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None).ToString("dd/MM/yyyy");
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        // A value that matches neither layout is shown unchanged, so one bad row
                        // does not stop the rest of the list from being formatted.
                        item.DateOfReportFormat = item.DateOfReport;
                    }
                }
                try
                {
                    // Sorts newest first by the parsed timestamp, with ReportID descending as the
                    // tie-break for equal timestamps. ParseExact throws on the first row that is
                    // not in the slash layout, so the whole sort is redone with the dash layout.
                    // If the rows mix both layouts, both attempts throw and the order falls back
                    // to TodayReportsAndPrescID descending.
                    ThreadReportsListDB = ThreadReportsListDB.OrderByDescending((x) => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ReportID).ToList();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    try
                    {
                        ThreadReportsListDB = ThreadReportsListDB.OrderByDescending((x) => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ReportID).ToList();
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                        ThreadReportsListDB = ThreadReportsListDB.OrderByDescending(x => x.TodayReportsAndPrescID).ToList();
                    }
                }

                if (ThreadReportsListDB.Count > 0)
                {
                    // After sorting, index 0 is the newest entry, so its id decides which report's
                    // details are shown first.
                    TodaysRepPresno = ThreadReportsListDB[0].TodayReportsAndPrescID;
                    // On the first call no ItemSelected handler is attached yet, so this selection
                    // does not bind details by itself; the explicit BindReportDetails call below
                    // does that.
                    lv_reporList.SelectedItem = ThreadReportsListDB?.FirstOrDefault();
                }
                lv_reporList.ItemsSource = ThreadReportsListDB;
                BindReportDetails(TodaysRepPresno);

                // Removing the handler before adding it keeps exactly one subscription when this
                // method runs more than once, so one selection binds its details only once.
                lv_reporList.ItemSelected -= ReportList_ItemSelected;
                lv_reporList.ItemSelected += ReportList_ItemSelected;
            }
        }

        void ReportList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Each selection passes the tapped entry's TodayReportsAndPrescID on, the same key
            // used for the initial binding.
            var TodatReps = (e.SelectedItem as threadreportlist).TodayReportsAndPrescID;
            BindReportDetails(TodatReps);
        }

        /// <summary>
        /// Loads the detail rows for one thread entry and copies the first row into the header
        /// labels. It also stores ThreadID and PostID on the page for other handlers. It then keeps
        /// the overlay up while that report's photos sync.
        /// </summary>
        public async void BindReportDetails(int id)
        {
            ThreadRepListById = await ThreadinfoDBServices.GetThreadRepBYID(id);
            if (ThreadRepListById.Count > 0)
            {
                ThreadID = ThreadRepListById[0].ThreadID;
                PostID = ThreadRepListById[0].PostID;
                lbl_repName.Text = ThreadRepListById[0].UserDefinedReportName;
                lbl_reporttitle.Text = ThreadRepListById[0].UserDefinedReportName;
                // Only the slash layout is tried here, so a dash-layout timestamp is shown raw
                // instead of being trimmed to the date.
                try
                {
                    var rrDate = DateTime.ParseExact(ThreadRepListById[0].DateOfReport, "dd/MM/yyyy HH:mm:ss", null);
                    lbl_repdate.Text = rrDate.ToString("dd/MM/yyyy");
                }
                catch (Exception ex1)
                {
                    ex1.Message.ToString();
                    lbl_repdate.Text = ThreadRepListById[0].DateOfReport;
                }

                lbl_docname.Text = ThreadRepListById[0].DoctorFullName;
                lbl_diacenter.Text = ThreadRepListById[0].DiagnosticUserDefinedName;
            }

            // The overlay, backdrop and spinner are shown before the photo sync is awaited and
            // hidden after it. GetReportPhotos catches its own exceptions, so the hide steps still
            // run when the sync fails.
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetReportPhotos(ThreadRepListById[0].ReportID);
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Shows stored photos first, then fetches only the photos changed since the last saved
        /// refresh timestamp. Returns true only when the photo insert reports success. It returns
        /// false when offline, when the server sends nothing new, or on any caught failure.
        /// </summary>
        public async Task<bool> GetReportPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // GetReportPhotosFromDb is async void, so the stored photos load alongside the
                // network request instead of before it.
                GetReportPhotosFromDb(id);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(127);
                List<reportrefreshapi> ObjImgeLastRefresh = await LastRefreshDBServices.SelectPhotoWithApiID(127, id);
                // A timestamp saved for this particular report takes precedence over the general
                // one for API id 127. For example, if only the general row exists, its time is
                // sent. If neither exists, an empty string is sent.
                if (ObjImgeLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjImgeLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                // The request body carries the report id, a fixed language value and the refresh
                // timestamp, which lets the server return only newer photos and deletions.
                JObject addPost = new JObject();
                addPost.Add("ReportId", id);
                addPost.Add("languagetype", "English");
                addPost.Add("RefreshDateTime", RefreshDateTime);
                string PostURL = ApiConstants.GetPatientReportPhotos;
                // Without a connection the user is warned and only the stored photos remain on
                // screen.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        ReportPhotosApi = await PatientsinfoApiServices.GetUserReportsListAPI(addPost, PostURL);
                        // Either new or changed photos or deletions are enough to update the local
                        // table. When both lists are empty, nothing is written and nothing is
                        // reloaded.
                        if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0 || ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                        {
                            reportrefreshapi reportrefreshapi = new reportrefreshapi();
                            // The per-report refresh row reuses the ID and ApiName of the general
                            // API 127 row and adds this ReportID, which ties the saved timestamp
                            // to one report.
                            reportrefreshapi.ID = ObjLastRefresh[0].ID;
                            reportrefreshapi.ApiName = ObjLastRefresh[0].ApiName;
                            reportrefreshapi.ReportID = id;
                            // The saved timestamp moves forward only when photos arrive, taking
                            // the value from the first photo in the list. A response with only
                            // deletions leaves it unchanged.
                            if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0)
                            {
                                reportrefreshapi.RefreshDateTime = ReportPhotosApi.ObjPatientReportPhotosList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePhotoLastRefreshapi(reportrefreshapi);
                            }
                            // Photos are stored under a "ReportPhoto" folder, whose handle is
                            // passed to the insert so image files can be written there.
                            IFolder rootFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ReportPhoto");
                            insertresult = await PatientsinfoDBServices.InsertPatientReportsPhotos(ReportPhotosApi.ObjPatientReportPhotosList, rootFolder);
                            // A failure while deleting is swallowed here so the reload below still
                            // runs and shows whatever the table now holds.
                            try
                            {
                                if (ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                                {
                                    await DeleteRepPhotosList(ReportPhotosApi.objReportPhotoDeleteList);
                                }
                            }
                            catch (Exception ex1)
                            {
                                ex1.Message.ToString();
                            }
                            // Reloads from the table so the screen reflects both the inserted and
                            // the deleted photos.
                            GetReportPhotosFromDb(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Deletes each listed photo row by ReportPhotoId with a parameterized statement, one call
        /// per item. An empty list returns false. A failure part way returns false, while the rows
        /// deleted before it stay deleted.
        /// </summary>
        public async Task<bool> DeleteRepPhotosList(IList<ObjReportPhotoDeleteList> myreports)
        {
            var resultdlt = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string checkstr = "Delete from patientreportphotos where ReportPhotoId = ?";
                    await App.Database.DBConnection().ExecuteAsync(checkstr, myreports[i].ReportPhotoId);
                    resultdlt = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                resultdlt = false;
            }
            return resultdlt;
        }

        /// <summary>
        /// Rebuilds the bound Images collection from the stored photo rows for one report and
        /// raises IsBusy around the work. Matching items are also removed from ReportImages, so
        /// both collections are cleared together.
        /// </summary>
        public async void GetReportPhotosFromDb(int id)
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");
                ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(id);
                if (ReportPhotos.Count > 0)
                {
                    try
                    {
                        // Iterates over a ToList snapshot because removing from a collection while
                        // enumerating it directly would throw.
                        foreach (var item in Images.ToList())
                        {
                            ReportImages.Remove(item);
                            Images.Remove(item);
                        }
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                    }
                    // Each stored row is copied into a new patientreportphotos holding only the
                    // id, file path, user, report and position fields used for display.
                    foreach (patientreportphotos report in ReportPhotos)
                    {
                        int reportid = report.ReportId;
                        string imagename = report.LocalFilePath;
                        int reportphotoid = report.ReportPhotoId;
                        int position = report.ImagePosition;
                        string userid = report.UserId;
                        try
                        {
                            var imgBytes = await PCLImageFilePath.GetBytesFromImagePath(report.LocalFilePath);
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                        }

                        // Skips any ReportPhotoId that Images already holds, so each photo id
                        // appears once even if the rows repeat one.
                        if (!Images.Any(x => x.ReportPhotoId == reportphotoid))
                        {
                            Images.Add(new patientreportphotos
                            {
                                ReportPhotoId = reportphotoid,
                                LocalFilePath = imagename,
                                UserId = userid,
                                ReportId = reportid,
                                ImagePosition = position,
                            });
                        }
                    }
                    // The overlay is hidden here as soon as photos are found. When there are none,
                    // hiding it is left to BindReportDetails.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else
                {
                    // With no stored photos, the previously shown images are cleared so another
                    // report's photos do not stay on screen.
                    try
                    {
                        foreach (var item in Images.ToList())
                        {
                            ReportImages.Remove(item);
                            Images.Remove(item);
                        }
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                    }
                }
                // IsBusy is reset on both the normal path and the exception path, so the busy
                // indicator never stays on after this method ends.
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Handles cancel. The cancel label is disabled at once so repeated taps cannot open
        /// several prompts. In Edit mode the form is compared with the loaded report. Otherwise it
        /// is compared with empty defaults. Changed input needs confirmation. Confirmed or
        /// unchanged input clears the shared form state and navigates back. A "no" answer turns the
        /// cancel label back on.
        /// </summary>
        public async void GotoDashboard()
        {
            lbl_cancel.IsEnabled = false;
            if (IsNavigation == "Edit")
            {
                // Any difference in type, center, date or photo count counts as an edit. For
                // example, three displayed images against two stored photos triggers the prompt
                // even when every other field matches.
                if (ReportTypeID != ReportListByID[0].ReportTypeId || DiagonsticCenterID != ReportListByID[0].DiagnosticCenterId || cent_addrepdate.Text != ReportListByID[0].DateOfReport || Images.Count != ReportPhotos.Count)
                {
                    var answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer == true)
                    {
                        // These static fields carry the form between pages. They are cleared
                        // before leaving so the next add or edit starts empty.
                        ApiConstants.DateofReport = "";
                        ApiConstants.ReportTypeID = 0;
                        ApiConstants.ReportType = "";
                        ApiConstants.UserReportType = "";
                        ApiConstants.ReDiagonsticType = "";
                        ApiConstants.UserReDiagonsticType = "";
                        ApiConstants.ReDiagonsticTypeID = 0;
                        // Removes from a snapshot because changing the list while enumerating it
                        // directly would throw.
                        foreach (var item in ApiConstants.AddReportPhotos.ToList())
                        {
                            ApiConstants.AddReportPhotos.Remove(item);
                        }
                        try
                        {
                            // Each item is removed from both AddPhotos and AddReportsPhotos so the
                            // two lists stay in step. A failure is swallowed so navigation still
                            // happens.
                            foreach (var item in AddPhotos.ToList())
                            {
                                AddPhotos.Remove(item);
                                AddReportsPhotos.Remove(item);
                            }
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                        }
                        GotoBackPage();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    ApiConstants.DateofReport = "";
                    ApiConstants.ReportTypeID = 0;
                    ApiConstants.ReportType = "";
                    ApiConstants.UserReportType = "";
                    ApiConstants.ReDiagonsticType = "";
                    ApiConstants.UserReDiagonsticType = "";
                    ApiConstants.ReDiagonsticTypeID = 0;
                    foreach (var item in ApiConstants.AddReportPhotos.ToList())
                    {
                        ApiConstants.AddReportPhotos.Remove(item);
                    }
                    try
                    {
                        foreach (var item in AddPhotos.ToList())
                        {
                            AddPhotos.Remove(item);
                            AddReportsPhotos.Remove(item);
                        }
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                    }
                    GotoBackPage();
                }
            }
            else
            {
                // In add mode, "unchanged" means no type, no center, the "Select Date" placeholder
                // still in the date field and no added photos. Any one of these differing asks for
                // confirmation.
                if (ReportTypeID != 0 || DiagonsticCenterID != 0 || cent_addrepdate.Text != "Select Date" || AddPhotos.Count > 0)
                {
                    var answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer == true)
                    {
                        ApiConstants.DateofReport = "";
                        ApiConstants.ReportTypeID = 0;
                        ApiConstants.ReportType = "";
                        ApiConstants.UserReportType = "";
                        ApiConstants.ReDiagonsticType = "";
                        ApiConstants.UserReDiagonsticType = "";
                        ApiConstants.ReDiagonsticTypeID = 0;
                        foreach (var item in ApiConstants.AddReportPhotos.ToList())
                        {
                            ApiConstants.AddReportPhotos.Remove(item);
                        }
                        try
                        {
                            foreach (var item in AddPhotos.ToList())
                            {
                                AddPhotos.Remove(item);
                                AddReportsPhotos.Remove(item);
                            }
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                        }
                        GotoBackPage();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    ApiConstants.DateofReport = "";
                    ApiConstants.ReportTypeID = 0;
                    ApiConstants.ReportType = "";
                    ApiConstants.UserReportType = "";
                    ApiConstants.ReDiagonsticType = "";
                    ApiConstants.UserReDiagonsticType = "";
                    ApiConstants.ReDiagonsticTypeID = 0;
                    foreach (var item in ApiConstants.AddReportPhotos.ToList())
                    {
                        ApiConstants.AddReportPhotos.Remove(item);
                    }
                    try
                    {
                        foreach (var item in AddPhotos.ToList())
                        {
                            AddPhotos.Remove(item);
                            AddReportsPhotos.Remove(item);
                        }
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                    }
                    GotoBackPage();
                }
            }
        }

        //Report type
        public async Task<bool> GetReportTestMasters()
        {
            // Fills the report type picker from the cache, then fetches test master changes since
            // the timestamp saved for API id 149. If new items arrive, it saves the timestamp of
            // the first item, stores them and refills the picker. Returns the insert result: false
            // when offline, when nothing is new, or when any step throws, including a missing
            // saved row for id 149.
            var result = false;
            try
            {
                GetReportTypeListFromDB();
                string PostURL = ApiConstants.GetTestMaster;
                List<lastrefreshapi> ObjLastRefreshapi = await LastRefreshDBServices.SelectWithApiID(149);
                JObject addPost = new JObject();
                addPost.Add("TestID", 0);
                addPost.Add("LanguageType", "English");
                addPost.Add("RefreshDateTime", ObjLastRefreshapi[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        ReportTypeMasterApi = await MasterApiServices.GetAllMasterDataStatic(addPost, PostURL);
                        if (ReportTypeMasterApi.objTestMasterList.Count > 0)
                        {
                            // The new timestamp is written before the insert, so it has already
                            // moved forward if the insert then throws.
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefreshapi[0].ID, ApiName = ObjLastRefreshapi[0].ApiName, RefreshDateTime = ReportTypeMasterApi.objTestMasterList[0].RefreshDateTime });
                            result = await MasterDBServices.InsertReportTypeMasterAsync(ReportTypeMasterApi.objTestMasterList);
                            GetReportTypeListFromDB();

                        }
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return result;
        }


        /// <summary>
        /// Fills the report type picker with titles and keeps ReportTypeMasters in the same order.
        /// A picker index therefore finds the matching TestID at the same index in
        /// ReportTypeMasters. An empty table leaves the picker and the list as they were.
        /// </summary>
        public async void GetReportTypeListFromDB()
        {
            try
            {
                ReportTypeListDB = await MasterDBServices.GetReportTypeMaster();
                if (ReportTypeListDB.Count > 0)
                {
                    // The picker items and the master list are both cleared before refilling, so
                    // repeated calls do not add duplicate entries.
                    cpic_addreptypename.Items.Clear();
                    foreach (var item in ReportTypeMasters.ToList())
                    {
                        ReportTypeMasters.Remove(item);
                    }
                    foreach (reporttypetestmasters reporttestmaster in ReportTypeListDB)
                    {
                        // The picker is enabled only once at least one type exists.
                        cpic_addreptypename.IsEnabled = true;
                        MasterDataModel masters = new MasterDataModel();
                        masters.ID = reporttestmaster.TestID;
                        masters.Title = reporttestmaster.TestName;
                        cpic_addreptypename.Items.Add(masters.Title);
                        ReportTypeMasters.Add(masters);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        //Diagnostic
        public async void GetDiagonsticTypeListDB()
        {
            // Does the same for diagnostic centers. Picker titles and DiagonsticTypeMasters
            // entries are added in the same order so a picker index maps to a DiagnosticCenterID.
            // An empty table leaves both as they were.
            try
            {
                DiagonsticTypeListDB = await MasterDBServices.GetDiagonsticTypeMaster();
                if (DiagonsticTypeListDB.Count > 0)
                {
                    cpic_adddiagon.Items.Clear();
                    foreach (var item in DiagonsticTypeMasters.ToList())
                    {
                        DiagonsticTypeMasters.Remove(item);
                    }
                    foreach (diagnosticcentermasters diags in DiagonsticTypeListDB)
                    {
                        // Enabling the picker inside the loop means it becomes usable only when at
                        // least one center is loaded.
                        cpic_adddiagon.IsEnabled = true;
                        MasterDataModel masters = new MasterDataModel();
                        masters.ID = diags.DiagnosticCenterID;
                        masters.Title = diags.DiagnosticCenterName;
                        cpic_adddiagon.Items.Add(masters.Title);
                        DiagonsticTypeMasters.Add(masters);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
    }
}

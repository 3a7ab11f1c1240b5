/*
 * Synchronises the inactive thread list with the server and rebuilds the active thread list from
 * the local database. The two sync methods follow the same path. They read the stored refresh
 * record for API ID 129 and post a request carrying its time. They write any returned threads and
 * thumbnails to the local database and advance the stored time. They then apply archive, delete
 * and status changes through DeleteDiscList and UpdateDiscList, reload the list with
 * GetThreadListfromDbInA, and hide the loading indicators. GetThreadInAcRefListAPI picks a
 * phone-specific insert on phones, while GetThreadInActiveListAPI does not.
 * GetActiveThreadListfromDb formats each active row's time and display flags, sorts newest first
 * and binds the rows to lv_ActiveList while the busy state is raised.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        #region New ReportNow API

        /// <summary>
        /// Returns the result of the new-thread insert. It returns false when no new threads
        /// arrive, when the device is offline, or when an exception reaches the outer catch.
        /// Failures in the delete and update steps are caught inside and do not change the returned
        /// value.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetThreadInAcRefListAPI()
        {
            // Stays false unless the insert step runs and reports success.
            Boolean InsertStatus = false;

            try
            {
                // Sets shared static state in ApiConstants before the request. It is not reset
                // anywhere in this method.
                ApiConstants.IsFromInActiveTab = true;

                // Only element [0] of the result is used. An empty result throws here, and the
                // outer catch then returns false with the indicators hidden.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(129);

                string api = ApiConstants.GetReportNowThreadsInActive;

                // The request asks for ActiveStatus 0 and LastThreadId 0 with ForwardStatus true.
                // It also sends the stored refresh time under the key spelled "RefershDateTime";
                // the key text is part of the payload, so keep its spelling as is.
                JObject input = new JObject();
                input.Add("UserId", ApiConstants.LoginDoctorID);
                input.Add("ActiveStatus", 0);
                input.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                input.Add("LastThreadId", 0);
                input.Add("ForwardStatus", true);
                input.Add("RefershDateTime", ObjLastRefresh[0].RefreshDateTime);

                // When offline, an alert is shown and the local list is not reloaded on that path.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // The response is kept in the page's ThreadDetails field, where other
                        // members of the class can read it.
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(input, api);

                        // Since && binds tighter than ||, each line is a null-and-count check. The
                        // block runs when any one of the three lists has at least one item. For
                        // example, a response with 0 new threads, 0 deletes and 2 updates still
                        // enters.
                        if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0 ||
                            ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0 ||
                            ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0)
                        {
                            // Copies the ID and ApiName of the stored record so the update below
                            // overwrites that same row. Only RefreshDateTime changes.
                            lastrefreshapi LastRefresh = new lastrefreshapi();
                            LastRefresh.ID = ObjLastRefresh[0].ID;
                            LastRefresh.ApiName = ObjLastRefresh[0].ApiName;

                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                // Returns the folder the insert methods use for thumbnail image
                                // bytes.
                                IFolder folderBitMap = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadIAPhotos");

                                // On phones the _Ph insert variant is used; every other idiom uses
                                // the standard insert.
                                if (Device.Idiom == TargetIdiom.Phone)
                                {
                                    InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB_Ph(ThreadDetails.objReportNowThreadDetailsList, folderBitMap);
                                }
                                else
                                {
                                    InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, folderBitMap);
                                }

                                // Stores the last-thread numbers from the same response, but only
                                // after new thread rows were inserted.
                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);
                            }
                            // The stored time advances only when new threads arrived, taking the
                            // value from the first returned thread. A response holding only
                            // deletes or updates leaves the stored refresh time unchanged.
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                LastRefresh.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(LastRefresh);
                            }

                            #region Delete
                            // The delete and update steps each have their own try, so a failure in
                            // one skips neither the other nor the reload below. Their bool results
                            // are ignored.
                            try
                            {
                                if (ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0)
                                {
                                    await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            #endregion

                            #region Update
                            try
                            {
                                if (ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0)
                                {
                                    await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            #endregion

                            // Runs after all database writes, so the reloaded list reflects the
                            // inserted, archived, deleted and updated rows.
                            GetThreadListfromDbInA();

                            // Hides both indicator sets. The same block is repeated on each exit
                            // path so the loading overlay is cleared whichever branch runs.
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;

                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                        else
                        {
                            // With no changes returned, the list is still reloaded so the current
                            // local data is shown.
                            GetThreadListfromDbInA();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // A request or processing failure hides the indicators but does not reload
                        // the list. If the insert succeeded before a later step threw, the method
                        // still returns true.
                        e.Message.ToString();
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }
                }
                else
                {
                    // The alert is awaited, so the indicators stay visible until the user
                    // dismisses it.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                // Catches failures before the connectivity check, such as an empty refresh record.
                // Sets the result back to false.
                ex.Message.ToString();

                InsertStatus = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
            }

            return InsertStatus;
        }

        #endregion

        #region New ReportNow API

        /// <summary>
        /// Same flow as GetThreadInAcRefListAPI, except that it uses the standard insert on every
        /// device idiom.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetThreadInActiveListAPI()
        {
            Boolean InsertStatus = false;

            try
            {
                ApiConstants.IsFromInActiveTab = true;

                // An empty refresh record makes this index throw, which ends in the outer catch
                // and a false result.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(129);

                string api = ApiConstants.GetReportNowThreadsInActive;

                JObject input = new JObject();
                input.Add("UserId", ApiConstants.LoginDoctorID);
                input.Add("ActiveStatus", 0);
                input.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                input.Add("LastThreadId", 0);
                input.Add("ForwardStatus", true);
                input.Add("RefershDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // Overwrites the shared ThreadDetails field with this response.
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(input, api);

                        // Each null-and-count pair is checked separately; any single non-empty
                        // list enters the block.
                        if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0 ||
                            ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0 ||
                            ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0)
                        {
                            lastrefreshapi LastRefresh = new lastrefreshapi();
                            LastRefresh.ID = ObjLastRefresh[0].ID;
                            LastRefresh.ApiName = ObjLastRefresh[0].ApiName;

                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                IFolder folderBitMap = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadIAPhotos");

                                // No idiom check here: phones also go through
                                // InsertThreadDetailstoDB.
                                InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, folderBitMap);

                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);
                            }
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                // The stored time advances only when new threads were returned,
                                // taking the first thread's value.
                                LastRefresh.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(LastRefresh);
                            }

                            #region Delete
                            // Delete and update failures are swallowed so the reload and the
                            // indicator reset still run.
                            try
                            {
                                if (ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0)
                                {
                                    await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            #endregion

                            #region Update
                            try
                            {
                                if (ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0)
                                {
                                    await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            #endregion

                            // Reloads from the database after all writes so the display matches
                            // the synced data.
                            GetThreadListfromDbInA();

                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;

                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                        else
                        {
                            GetThreadListfromDbInA();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Indicators are hidden but the list is not reloaded after a failure here.
                        e.Message.ToString();
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }
                }
                else
                {
                    // The alert is awaited before the indicators are hidden.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;
                    actIndBackground.IsVisible = false;
                    st_layer.IsVisible = false;
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                InsertStatus = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
            }

            return InsertStatus;
        }

        #endregion

        #region Delete
        /// <summary>
        /// Handles each entry by ThreadID. If IsDeleted is false, only the threadslist row is
        /// archived. If it is true, rows are removed from threadslist and seven related tables.
        /// Each delete has its own try, so one failing table does not stop the others. The result
        /// is true whenever the loop finishes with at least one entry, and false for an empty list
        /// or for an exception that leaves the loop, such as a failing archive update.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DeleteDiscList(IList<ObjReportNowThreadDelete> disculist)
        {
            bool status = false; ;
            try
            {
                for (int i = 0; i < disculist.Count; i++)
                {
                    if (!disculist[i].IsDeleted)
                    {
                        // The value 2 is concatenated into the SQL text as '2', while ThreadID is
                        // bound as a parameter.
                        await App.Database.DBConnection().ExecuteAsync("update threadslist set ActiveStatus ='" + 2 + "', ActiveStatusName = 'Archive' where ThreadID = ?", disculist[i].ThreadID);
                        status = true;
                    }
                    else
                    {
                        try
                        {
                            // Wait blocks until each delete finishes, so the table deletes run one
                            // after another. A failure surfaces from Wait and is caught just
                            // below.
                            App.Database.DBConnection().ExecuteAsync("delete from threadslist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #region threaddetails
                        try
                        {
                            // Removes the thread's detail rows by the same ThreadID.
                            App.Database.DBConnection().ExecuteAsync("delete from threaddetails where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion

                        #region textpost
                        try
                        {
                            // Removes the thread's text posts.
                            App.Database.DBConnection().ExecuteAsync("delete from threadtextpostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion

                        #region audio
                        try
                        {
                            // Removes the thread's audio post rows. Only database rows are deleted
                            // here; no files are touched in this method.
                            App.Database.DBConnection().ExecuteAsync("delete from threadaudiopostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion

                        #region video
                        try
                        {
                            // Removes the thread's video post rows.
                            App.Database.DBConnection().ExecuteAsync("delete from threadvideopostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion

                        #region photo
                        try
                        {
                            // Removes the thread's photo post rows.
                            App.Database.DBConnection().ExecuteAsync("delete from threadphotopostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion

                        #region reports
                        try
                        {
                            // Removes the thread's report rows.
                            App.Database.DBConnection().ExecuteAsync("delete from threadreportlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion

                        #region prescription
                        try
                        {
                            // Removes the thread's prescription rows, the last of the eight tables
                            // cleared for a deleted thread.
                            App.Database.DBConnection().ExecuteAsync("delete from threadprescriptionslist where ThreadID = ?", disculist[i].ThreadID).Wait();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            status = false;
                        }

                        #endregion
                    }
                    // Set after every entry, so it replaces any false left by a failed inner
                    // delete in that same iteration.
                    status = true;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                status = false;
            }

            return status;
        }

        #endregion

        #region update
        /// <summary>
        /// Copies each entry's ActiveStatus and StatusName onto the matching threadslist row. The
        /// first failure ends the loop and returns false, but rows updated before it keep their new
        /// values. An empty list returns false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UpdateDiscList(IList<ObjThreadUpdateList> disculist)
        {
            bool status = false; ;
            try
            {
                for (int i = 0; i < disculist.Count; i++)
                {
                    // Wait blocks until the update completes, so a failure is raised here and ends
                    // the loop.
                    App.Database.DBConnection().ExecuteAsync("update threadslist set ActiveStatus = ?, ActiveStatusName = ? where ThreadID = ?", disculist[i].ActiveStatus, disculist[i].StatusName, disculist[i].ThreadID).Wait();
                    status = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                status = false;
            }

            return status;
        }

        #endregion

        /// <summary>
        /// Callers cannot await this method, because it is async void. The list is bound only when
        /// the database read completes, and all exceptions are handled inside.
        /// </summary>
        public async void GetActiveThreadListfromDb()
        {
            try
            {
                // Both isBusy and isStatus are set, and a change notification is raised under the
                // name "IsBusy" after each.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                isStatus = true;
                OnPropertyChanged("IsBusy");

                // The result is kept in the ThreadList field, which is then reassigned after
                // sorting below.
                ThreadList = await ThreadinfoDBServices.GetThreadActiveDetails();

                // An empty result leaves the list views, the empty label and the item source
                // exactly as they were.
                if (ThreadList.Count > 0)
                {
                    lv_ActiveList.IsVisible = true;
                    lbl_nodiscu.IsVisible = false;
                    lv_InActiveList.IsVisible = false;

                    foreach (threadslist item in ThreadList)
                    {
                        // LastUpdated must match "dd-MM-yyyy HH:mm:ss". Any other text throws
                        // here, the catch below clears the busy state, and the list stays unbound.
                        DateTime myDateTime1 = DateTime.ParseExact(item.LastUpdated, "dd-MM-yyyy HH:mm:ss", null);
                        string sqlFormattedDate1 = myDateTime1.ToString("dd/MM/yyyy");

                        // Reads hours and minutes back through an "HH:mm" string to get 24-hour
                        // values.
                        TimeSpan ts = TimeSpan.Parse(myDateTime1.ToString("HH:mm"));

                        int hours = ts.Hours;
                        int minutes = ts.Minutes;
                        string ampm = "AM";

                        // Converts to a 12-hour clock. For example, 00:05 becomes 12:05 AM, 12:30
                        // becomes 12:30 PM, and 17:05 becomes 05:05 PM.
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if (hours == 12)
                        {
                            ampm = "PM";
                        }
                        else if (hours > 12)
                        {
                            hours -= 12;
                            ampm = "PM";
                        }

                        // Pads both parts to two digits, so 9 hours and 5 minutes give "09:05".
                        string formattedTime = String.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), ampm);

                        // Rows from today show the formatted time. Older rows show the date as
                        // "dd/MM/yyyy", for example "03/04/2024".
                        if (DateTime.ParseExact(sqlFormattedDate1, "dd/MM/yyyy", null) == DateTime.Today)
                        {
                            item.Time = formattedTime;
                        }
                        else
                        {
                            item.Time = sqlFormattedDate1;
                        }

                        // TitleName is replaced only when Title is non-empty; otherwise it keeps
                        // the value it already has.
                        if (item.Title != "" && item.Title != null)
                        {
                            item.TitleName = item.Title;
                        }

                        // The content type label appears only for rows that have a local file
                        // path.
                        if (item.ContentLocalFilePath == "" || item.ContentLocalFilePath == null)
                        {
                            item.IsVisibleContentType = false;
                            item.ContentTypeTitleName = "";
                        }
                        else if (item.ContentLocalFilePath != "" && item.ContentLocalFilePath != null)
                        {
                            item.IsVisibleContentType = true;
                            item.ContentTypeTitleName = item.ContentType;
                        }

                        // Only Readstatus 1 shows the new marker; any other value hides it.
                        if (item.Readstatus == 1)
                        {
                            item.NewButtonVisible = true;
                        }
                        else
                        {
                            item.NewButtonVisible = false;
                        }

                        // The close control is shown for any AssignToDoctor value other than 0.
                        if (item.AssignToDoctor == 0)
                        {
                            item.IsCloseVisible = false;
                        }
                        else
                        {
                            item.IsCloseVisible = true;
                        }
                    }

                    // Sorts newest first by parsing LastUpdated again, after the per-row
                    // formatting above.
                    ThreadList = ThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ToList();

                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // On phones the list height is the item count times 127, that is a 117 row
                        // plus 10 spacing. For example, 3 threads give 381.
                        lv_ActiveList.HeightRequest = ThreadList.Count * 117 + ThreadList.Count * 10;
                    }

                    lv_ActiveList.ItemsSource = ThreadList;
                    // Scrolls to the first item, which is the newest one after the sort.
                    lv_ActiveList.ScrollTo(ThreadList?.FirstOrDefault(), ScrollToPosition.End, false);
                    // Removing the handler before adding it keeps repeated calls from attaching
                    // ActiveList_ItemSelected more than once.
                    lv_ActiveList.ItemSelected -= ActiveList_ItemSelected;
                    lv_ActiveList.ItemSelected += ActiveList_ItemSelected;
                }

                // Clears the busy state on the success path, including when the list was empty.
                isBusy = false;
                OnPropertyChanged("IsBusy");
                isStatus = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {

                // Any failure clears the busy state so bound busy indicators do not stay on.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
                isStatus = false;
                OnPropertyChanged("IsBusy");
            }
        }
    }
}

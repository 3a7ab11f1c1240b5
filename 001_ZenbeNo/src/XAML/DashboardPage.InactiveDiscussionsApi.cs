/*
 * Pages and syncs a patient's inactive discussion threads on the dashboard.
 * GetInActiveDiscussionList and GetInActiveDisRefList send the stored refresh time to the web API.
 * They store any new threads in the local database, apply server deletions through DeleteDiscList
 * and server updates, then reload the list and hide the loading indicators. GotoInActDisRight
 * reads the stored inactive threads, formats their last-update stamps and sorts them. It then
 * shows the next page of up to five, keeping the page window in the shared ApiConstants.DisCount
 * and ApiConstants.AcInDisCount counters.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using ZenbeNo.PCLUtils;
using System.Collections.Generic;
using System.ComponentModel;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.DBServices;
using System.Linq;
using ZenbeNo.PCLUtils.AppEnums;
using ZenbeNo.Utils;
using System.Threading.Tasks;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using Plugin.Messaging;
using ZenbeNo.XAML;
using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.Services.DataBase;
using PCLStorage;
using SQLite;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML       
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Shows the next page of up to five inactive threads. Each call moves the window forward
        /// from ApiConstants.AcInDisCount, so that counter must be zero for the first page to be
        /// shown. The busy flag is raised for the whole load and lowered on both success and
        /// failure.
        /// </summary>
        public async void GotoInActDisRight()
        {
            try
            {
                // Sets the backing field and then raises a change for the IsBusy_v property so
                // that bound views read the new value.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // Replaces the shared InActiveThreadList with the database rows for UserID; every
                // later step in this method works on that field.
                InActiveThreadList = await PatientsinfoDBServices.GetPatientThreadInActiveDetails(UserID);

                if (InActiveThreadList.Count > 0)
                {
                    lv_actdiscussionList.IsVisible = false;
                    // Binds both lists to one empty list before the inactive list is filled, so
                    // the hidden active list holds nothing.
                    List<patientthreadslist> objpatientthreadslist0 = new List<patientthreadslist>();
                    lv_inactdiscussionList.ItemsSource = objpatientthreadslist0;
                    lv_actdiscussionList.ItemsSource = objpatientthreadslist0;
                    lbl_noacdiscu.IsVisible = false;
                    lbl_noinadiscu.IsVisible = false;
                    gri_actdis.IsVisible = false;
                    gri_inactdis.IsVisible = true;
                    lv_inactdiscussionList.IsVisible = true;
                    lv_inactdiscussionList.IsEnabled = true;

                    foreach (var obj in InActiveThreadList)
                    {
                        // LastUpdated may use dashes or slashes as the date separator, and
                        // ParseExact accepts either pattern. A value that matches neither throws
                        // into the outer catch, which leaves the list bound to the empty source
                        // set above.
                        var lastupdate = DateTime.ParseExact(obj.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                        string lastdate = lastupdate.ToString("dd/MM/yyyy");
                        string strTime = lastupdate.ToString("HH:mm");
                        // Round-trips the time through an HH:mm string into a TimeSpan only to
                        // split out the hours and minutes.
                        var parts = TimeSpan.Parse(strTime);
                        int hours = parts.Hours;
                        int minutes = parts.Minutes;
                        string AM_PM = "AM";
                        // Converts to a 12-hour clock: 00:05 becomes 12:05 AM, 12:15 keeps 12 and
                        // becomes PM, and 13:30 becomes 01:30 PM.
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if (hours == 12)
                        {
                            AM_PM = "PM";
                        }
                        else if (hours > 12)
                        {
                            hours -= 12;
                            AM_PM = "PM";
                        }

                        // Pads both fields to two digits, so a stamp of 09:05 prints as 09:05 AM.
                        string myTime = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), AM_PM);

                        // Reparsing the dd/MM/yyyy text drops the time of day, so the comparison
                        // with DateTime.Today matches any moment of the current day. Threads from
                        // today show the time; older ones show the date.
                        var lastDate = DateTime.ParseExact(lastdate, "dd/MM/yyyy", null);
                        if (lastDate == DateTime.Today)
                        {
                            obj.LastUpdateDateTime = myTime;
                        }
                        else
                        {
                            obj.LastUpdateDateTime = lastdate;
                        }
                        // When Title is null or empty, TitleName keeps whatever it already held.
                        if (obj.Title != "" && obj.Title != null)
                        {
                            obj.TitleName = obj.Title;
                        }
                    }
                    // Sorts newest first using the dash format. Among equal timestamps, the thread
                    // whose ID equals the current ThreadID comes first, because true sorts above
                    // false in descending order. The sort runs inside ToList, so a parse failure
                    // surfaces here.
                    try { 
                        InActiveThreadList = InActiveThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                    }
                    catch (Exception exs) 
                    {
                        exs.Message.ToString();
                        // If any stamp is not in the dash form, the whole sort is retried with the
                        // slash form.
                        try {
                            InActiveThreadList = InActiveThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                        }
                        catch (Exception exc)
                        {
                            exc.Message.ToString();
                            // When the stamps mix both forms, neither parse succeeds for every
                            // item. Only the current-thread ordering is then applied, and the rest
                            // keep their order from the database result.
                            InActiveThreadList = InActiveThreadList.OrderByDescending(x => x.ThreadID == ThreadID).ToList();
                        }
                    }

                    // DisCount becomes the start offset of the page about to be shown, taken from
                    // the end offset of the previous page.
                    ApiConstants.DisCount = ApiConstants.AcInDisCount;
                    List<patientthreadslist> disList = new List<patientthreadslist>();
                    
                    try
                    {
                        // Skip and Take clamp to the list length, so an offset at or past the end
                        // yields an empty page rather than an error. The catch falls back to the
                        // whole list.
                        disList = InActiveThreadList.Skip(ApiConstants.AcInDisCount).Take(5).ToList();
                    }
                    catch (Exception ec)
                    {
                        ec.Message.ToString();
                        disList = InActiveThreadList;
                    }
                    
                    // Example: with 8 threads and a previous end of 5, the page holds 3 items,
                    // AcInDisCount becomes 8 and the label reads 6-8.
                    ApiConstants.AcInDisCount = ApiConstants.DisCount + disList.Count;
                    lbl_disinacnumber.Text = (ApiConstants.DisCount + 1) + "-" + ApiConstants.AcInDisCount;
                    // On the last page only the left arrow stays visible; on any other page both
                    // arrows show, including the first.
                    if (ApiConstants.AcInDisCount == InActiveThreadList.Count)
                    {
                        imv_disinacleft.IsVisible = true;
                        imv_disinacright.IsVisible = false;
                    }
                    else
                    {
                        imv_disinacleft.IsVisible = true;
                        imv_disinacright.IsVisible = true;
                    }
                    // Gives each row 130 units plus 10 of spacing, so a full page of five requests
                    // a height of 700.
                    lv_inactdiscussionList.HeightRequest = (disList.Count * 130) + (disList.Count * 10);
                    lv_inactdiscussionList.ItemsSource = disList;
                    // Removing the handler before adding it keeps repeated page turns from
                    // stacking duplicate subscriptions.
                    lv_inactdiscussionList.ItemSelected -= InActiveThread_Selected;
                    lv_inactdiscussionList.ItemSelected += InActiveThread_Selected;
                }
                else
                {
                    // With no stored inactive threads, the empty-state label shows and the report
                    // view and both grids are hidden. The list and the shared InActiveThreadList
                    // are set to a fresh empty list.
                    lbl_noacdiscu.IsVisible = false;
                    lbl_noinadiscu.IsVisible = true;
                    gri_inactdis.IsVisible = false;
                    gri_actdis.IsVisible = false;
                    lv_actdiscussionList.IsVisible = false;
                    fr_reportview.IsVisible = false;
                    lv_inactdiscussionList.IsVisible = true;
                    lv_inactdiscussionList.IsEnabled = true;
                    InActiveThreadList = new List<patientthreadslist>();
                    lv_inactdiscussionList.ItemsSource = InActiveThreadList;
                }

                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch(Exception ex)
            {
                // Any failure, including a bad date string, ends the load with the busy flag
                // cleared so the indicator does not stay on.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Syncs inactive threads for patient id with the server. Returns true only when new thread
        /// details arrived and the database insert reported success. Nothing runs, and false is
        /// returned, unless both the logged-in doctor ID and id are positive.
        /// </summary>
        public async Task<bool> GetInActiveDiscussionList( int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            if (ApiConstants.LoginDoctorID > 0 && id > 0)
            {
                try
                {
                    // Runs GetInActiveDiscussfromDb for this patient before the refresh records
                    // are read or the server is called; the call is not awaited.
                    GetInActiveDiscussfromDb(id);
                    // Reads both the API-wide refresh record and this patient's record. The
                    // patient's timestamp is preferred, the API-wide one is the fallback, and the
                    // value stays empty if neither exists.
                    List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)eApi.GetPatientDiscussionListInActive);
                    List<patientlastrefreshapi> ObjLastRefreshPatients = await LastRefreshDBServices.SelectPatientWithApiID((int)eApi.GetPatientDiscussionListInActive, id);
                    if (ObjLastRefreshPatients.Count > 0 && ObjLastRefreshPatients != null)
                    {
                        RefreshDateTime = ObjLastRefreshPatients[0].RefreshDateTime;
                    }
                    else if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }

                    // The request body keeps ActiveStatus 0, LastThreadId 0 and ForwardStatus true
                    // fixed; only the patient, doctor and refresh time vary between calls.
                    JObject Jobj = new JObject();
                    Jobj.Add("UserId", id);
                    Jobj.Add("ActiveStatus", 0);
                    Jobj.Add("DoctorId", ApiConstants.LoginDoctorID);
                    Jobj.Add("LastThreadId", 0);
                    Jobj.Add("ForwardStatus", true);
                    Jobj.Add("RefershDateTime", RefreshDateTime);

                    string patientlsturl = ApiConstants.GetPatientDiscussionListInActive;

                    // Without a connection the server is not called and an alert is shown instead;
                    // the loading indicators are left as they are.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            PatientDiscussionDetailsApi = await PatientsinfoApiServices.GetUserDiscussionListStatic(Jobj, patientlsturl);
                            // Stores, deletes or updates only when the response carries new
                            // details, deletions or updates. Otherwise the list is just reloaded
                            // and the loaders hidden.
                            if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0 || PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 || PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0)
                            {

                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // Stores new thread details with a thumbnail folder named
                                    // ThreadAPhotos, and saves the last-thread numbers returned
                                    // with them.
                                    var folder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                    insertresult = await PatientsinfoDBServices.InsertThreadDetailstoDB(PatientDiscussionDetailsApi.objReportNowThreadDetailsList, folder);
                                    await PatientsinfoDBServices.InsertLastThreadstoDb(PatientDiscussionDetailsApi.objLastThreadNumberList);
                                }
                                 {
                                    // Builds the per-patient refresh record from the API-wide
                                    // record's ID and ApiName, so ObjLastRefresh must hold a row
                                    // here. An empty list makes the indexer throw, and the catch
                                    // below then skips the deletions, updates, reload and hiding
                                    // of the loaders.
                                    patientlastrefreshapi objLastRefresh = new patientlastrefreshapi();
                                    objLastRefresh.ID = ObjLastRefresh[0].ID;
                                    objLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                                    objLastRefresh.UserID = id;

                                    // Moves the stored refresh time forward only when new details
                                    // arrived, taking RefershDateTime from the first detail
                                    // returned. A response with only deletions or updates keeps
                                    // the old time.
                                    if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                    {
                                        objLastRefresh.RefreshDateTime = PatientDiscussionDetailsApi.objReportNowThreadDetailsList[0].RefershDateTime;
                                        await LastRefreshDBServices.UpdatePatientLastRefreshApi(objLastRefresh);
                                    }
                                }

                                try
                                {
                                    // Deletions and updates each sit in their own try, so a
                                    // failure in one does not stop the other or the reload that
                                    // follows.
                                    if (PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 && PatientDiscussionDetailsApi.objReportNowThreadDelete != null)
                                    {
                                        await DeleteDiscList(PatientDiscussionDetailsApi.objReportNowThreadDelete);
                                    }
                                }
                                catch (Exception exs)
                                {
                                    exs.Message.ToString();
                                }
                 
                                try
                                {
                                    if (PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 && PatientDiscussionDetailsApi.objThreadUpdateList != null)
                                    {
                                        await UpdateDiscList(PatientDiscussionDetailsApi.objThreadUpdateList);
                                    }
                                }
                                catch (Exception exn)
                                {
                                    exn.Message.ToString();
                                }
                             
                                // Runs GetInActiveDiscussionfromDb for the patient after the local
                                // tables change. It then stops and hides ai_distabloa and
                                // ai_indicator and hides st_layer and cnt_actBackgnd.
                                GetInActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                            else
                            {
                                // With nothing new from the server, the same reload and hiding
                                // run, so the loaders clear in both branches.
                                GetInActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }catch (Exception exok)
                        {
                            // Swallows any exception from the request or from handling its result.
                            // The loaders stay visible and the method returns whatever
                            // insertresult held by then.
                            exok.Message.ToString();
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
            }
            return insertresult;
        }

        /// <summary>
        /// Runs the same server sync as GetInActiveDiscussionList, with the same request and return
        /// value. It does not call GetInActiveDiscussfromDb first, so the list is only reloaded
        /// after the server responds.
        /// </summary>
        public async Task<bool> GetInActiveDisRefList(int id)
        {
             bool insertresult = false;
            string RefreshDateTime = "";
            if (ApiConstants.LoginDoctorID > 0 && id > 0)
            {
                try
                {
                    // Chooses the refresh time the same way: the patient record first, the
                    // API-wide record second, and an empty string if neither exists.
                    List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)eApi.GetPatientDiscussionListInActive);
                    List<patientlastrefreshapi> ObjLastRefreshPatients = await LastRefreshDBServices.SelectPatientWithApiID((int)eApi.GetPatientDiscussionListInActive, id);
                    if (ObjLastRefreshPatients.Count > 0 && ObjLastRefreshPatients != null)
                    {
                        RefreshDateTime = ObjLastRefreshPatients[0].RefreshDateTime;
                    }
                    else if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }

                    JObject Jobj = new JObject();
                    Jobj.Add("UserId", id);
                    Jobj.Add("ActiveStatus", 0);
                    Jobj.Add("DoctorId", ApiConstants.LoginDoctorID);
                    Jobj.Add("LastThreadId", 0);
                    Jobj.Add("ForwardStatus", true);
                    Jobj.Add("RefershDateTime", RefreshDateTime);

                    string patientlsturl = ApiConstants.GetPatientDiscussionListInActive;

                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            PatientDiscussionDetailsApi = await PatientsinfoApiServices.GetUserDiscussionListStatic(Jobj, patientlsturl);
                            // Stores, deletes or updates only when at least one of the three
                            // response lists has entries.
                            if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0 || PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 || PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0)
                            {

                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    var folder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                    insertresult = await PatientsinfoDBServices.InsertThreadDetailstoDB(PatientDiscussionDetailsApi.objReportNowThreadDetailsList, folder);
                                    await PatientsinfoDBServices.InsertLastThreadstoDb(PatientDiscussionDetailsApi.objLastThreadNumberList);
                                }
                                {
                                    patientlastrefreshapi objLastRefresh = new patientlastrefreshapi();
                                    // As in the other sync method, an empty API-wide refresh list
                                    // makes this indexer throw, which skips the rest of the sync
                                    // and leaves the loaders on.
                                    objLastRefresh.ID = ObjLastRefresh[0].ID;
                                    objLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                                    objLastRefresh.UserID = id;

                                    if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                    {
                                        // Only a response with new details advances the patient's
                                        // stored refresh time.
                                        objLastRefresh.RefreshDateTime = PatientDiscussionDetailsApi.objReportNowThreadDetailsList[0].RefershDateTime;
                                        await LastRefreshDBServices.UpdatePatientLastRefreshApi(objLastRefresh);
                                    }
                                }

                                try
                                {
                                    // Applies server-side deletions in their own try so that a
                                    // failure still lets the updates and the reload run.
                                    if (PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 && PatientDiscussionDetailsApi.objReportNowThreadDelete != null)
                                    {
                                        await DeleteDiscList(PatientDiscussionDetailsApi.objReportNowThreadDelete);
                                    }
                                }
                                catch (Exception exs)
                                {
                                    exs.Message.ToString();
                                }

                                try
                                {
                                    if (PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 && PatientDiscussionDetailsApi.objThreadUpdateList != null)
                                    {
                                        await UpdateDiscList(PatientDiscussionDetailsApi.objThreadUpdateList);
                                    }
                                }
                                catch (Exception exn)
                                {
                                    exn.Message.ToString();
                                }

                                // Reloads from the database and hides the loaders after the server
                                // changes have been applied.
                                GetInActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                            else
                            {
                                GetInActiveDiscussionfromDb(id);
                                ai_distabloa.IsRunning = false;
                                ai_distabloa.IsEnabled = false;
                                ai_distabloa.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsRunning = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                        }catch (Exception exok)
                        {
                            exok.Message.ToString();
                        }
                    }
                    else
                    {
                        // When offline, an alert replaces the request and false is returned.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
            return insertresult;
            
        }

        /// <summary>
        /// Removes every local row for each listed thread ID from nine thread tables, covering the
        /// thread lists, details, reports, prescriptions and each kind of post. Returns false for
        /// an empty list or when any statement fails. Rows deleted before a failure stay deleted.
        /// </summary>
        public async Task<Boolean> DeleteDiscList(IList<ObjReportNowThreadDelete> disculist)
        {
            Boolean deleted = false;
            try
            {
                for (int i = 0; i < disculist.Count; i++)
                {
                    // Blocks on each delete with Wait, so the statements run one at a time in this
                    // order and a failure surfaces as an exception that jumps to the catch.
                    // ThreadID is passed as a ? parameter and not joined into the SQL text.
                    App.Database.DBConnection().ExecuteAsync("Delete from patientthreadslist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadslist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threaddetails where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadtextpostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadaudiopostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadvideopostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadphotopostlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadreportlist where ThreadID = ?", disculist[i].ThreadID).Wait();
                    App.Database.DBConnection().ExecuteAsync("Delete from threadprescriptionslist where ThreadID = ?", disculist[i].ThreadID).Wait();
                   
                    // Set once per thread, so it is true only when the loop ran at least once
                    // without error.
                    deleted = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                deleted = false;
            }
            return deleted;
        }
    }
}

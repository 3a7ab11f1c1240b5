/*
 * Loads a patient's discussion threads for the doctor dashboard, refreshes them from the web API,
 * and handles opening and closing a thread. GetUserLatestDiscussionAsync fetches changes newer
 * than a refresh stamp and writes inserts, deletes and updates to the local database. It then
 * redraws the list through GetUserDiscussionfromDb, which reads threads back from the database and
 * formats their times. It also sorts them, shows at most three rows and sizes the list and frame
 * to fit. Selecting a row opens the thread view, and the close icon runs a confirm, API call and
 * dashboard reload sequence that shares the page's ThreadID and NavigationName fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using ZenbeNo.Utils;
using Plugin.Media.Abstractions;
using MvvmHelpers;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using PCLStorage;
using ZenbeNo.Resx;
using ZenbeNo.Models.WebAPIModelsAsync;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {

        /// <summary>
        /// Asks the server for the user's threads changed since RefreshDate, stores them locally
        /// and redraws the list. Returns true only when new thread details were inserted and the
        /// insert reported success. It returns false when no doctor is logged in, the device is
        /// offline, nothing changed, or any step throws. It also returns false when only deletions
        /// or updates arrived, because insertresult is set by the insert alone.
        /// </summary>
        public async Task<bool> GetUserLatestDiscussionAsync(int id, string RefreshDate, lastrefreshapi ObjLastRefresh)
        {
            bool insertresult = false;
            // Without a logged-in doctor id the whole sync is skipped and false is returned.
            if (ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID > 0)
            {
                try
                {
                    // The request body filters to the given user and logged-in doctor, with
                    // ActiveStatus 1 and ForwardStatus true, and passes the refresh stamp under
                    // the key spelled "RefershDateTime".
                    var objParam = new JObject();
                    objParam.Add("UserId", id);
                    objParam.Add("DoctorId", ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID);
                    objParam.Add("ActiveStatus", 1);
                    objParam.Add("ForwardStatus", true);
                    objParam.Add("RefershDateTime", RefreshDate);


                    var listurl = ApiConstants.GetPatientTopDiscussionList;

                    // When offline, no request is made and an alert is shown instead; insertresult
                    // stays false.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // The response is kept in the page field PatientDiscussionDetailsApi,
                            // so other code on the page sees the latest payload.
                            PatientDiscussionDetailsApi = await PatientsinfoApiServices.GetUserDiscussionListAPI(objParam, listurl);

                                // Nothing is written and the list is not reloaded unless at least
                                // one of the three lists (new details, deletions, updates) has
                                // entries.
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0 || PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 || PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0)
                            {
                                    // The refresh record reuses the caller's ID and ApiName but is
                                    // keyed to this user, so the stored stamp is per patient.
                                    var objApi = new patientlastrefreshapi() { ID = ObjLastRefresh.ID, ApiName = ObjLastRefresh.ApiName, UserID = id};
                                

                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // Thumbnail images for inserted threads are written into the
                                    // "ThreadAPhotos" folder, which is created or opened before
                                    // the insert.
                                    var myfolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                        insertresult = await PatientsinfoDBServices.InsertPatientThreadDetailstoDB(PatientDiscussionDetailsApi.objReportNowThreadDetailsList, myfolder);
                                }
                                if (PatientDiscussionDetailsApi.objReportNowThreadDetailsList.Count > 0)
                                {
                                    // The stamp saved is the RefershDateTime of the first returned
                                    // detail, so the order the server returns items in decides
                                    // which stamp is recorded.
                                    objApi.RefreshDateTime = PatientDiscussionDetailsApi.objReportNowThreadDetailsList[0].RefershDateTime;
                                    await LastRefreshDBServices.UpdatePatientLastRefreshApi(objApi);
                                }

                                    // Deletions and updates each have their own try block, so a
                                    // failure in one still lets the other run and the list reload
                                    // below still happen.
                                    try
                                    {
                                        if (PatientDiscussionDetailsApi.objReportNowThreadDelete.Count > 0 && PatientDiscussionDetailsApi.objReportNowThreadDelete != null)
                                        {
                                            await DeleteDiscList(PatientDiscussionDetailsApi.objReportNowThreadDelete);
                                        }
                                    }
                                    catch (Exception ex1)
                                    {
                                        ex1.Message.ToString();
                                    }

                                    try
                                    {
                                        if (PatientDiscussionDetailsApi.objThreadUpdateList.Count > 0 && PatientDiscussionDetailsApi.objThreadUpdateList != null)
                                        {
                                            await UpdateDiscList(PatientDiscussionDetailsApi.objThreadUpdateList);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ex.Message.ToString();
                                    }


                                    // GetUserDiscussionfromDb is async void and is not awaited, so
                                    // this method can return before the list has finished
                                    // redrawing.
                                    GetUserDiscussionfromDb(id);
                                
                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            insertresult = false;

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
                    insertresult = false;
                }
            }
            return insertresult;
        }

        /// <summary>
        /// Reads the user's threads from the local database and binds up to three of them to the
        /// discussion list, setting IsBusy around the work. It parses LastUpdated only in the
        /// "dd-MM-yyyy HH:mm:ss" form, so an entry stored with slashes throws and drops to the
        /// outer catch. In that case the list is left unbound. When there are no threads, the
        /// no-discussion label is hidden rather than shown. Being async void, callers cannot await
        /// it and any exception is swallowed here.
        /// </summary>
        public async void GetUserDiscusfromDb(int id)
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");

                ThreadList = await PatientsinfoDBServices.GetPatientThreadDetails(id);

                if (ThreadList.Count > 0)
                {

                    lbl_nodiscu.IsVisible = false;
                    lv_discusList.IsVisible = true;
                    foreach (var item in ThreadList)
                    {
                        // Each thread gets a display time: today's threads show a 12-hour clock
                        // time, older ones show only the date as dd/MM/yyyy.
                        DateTime datetime1 = DateTime.ParseExact(item.LastUpdated, "dd-MM-yyyy HH:mm:ss", null);
                        var odate1 = datetime1.ToString("dd/MM/yyyy");
                        var dd =  TimeSpan.Parse(datetime1.ToString("HH:mm"));
                        int hour = dd.Hours;
                        int min = dd.Minutes;
                        String extn = "AM";
                        // Converts the 24-hour hour to 12-hour form: 0 becomes 12 AM, 12 stays 12
                        // PM, and 14 becomes 2 PM, so 14:07 is shown as "02:07 PM".
                        if (hour == 0)
                            hour = 12;
                        else if (hour == 12)
                            extn = "PM";
                        else if (hour > 12)
                        { hour = hour - 12; extn = "PM"; }
                        var ai = string.Format("{0}:{1} {2}", hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), extn);

                        // The date is formatted and parsed back so it compares as midnight against
                        // DateTime.Today, ignoring the time part.
                        if (DateTime.ParseExact(odate1, "dd/MM/yyyy", null) == DateTime.Today)
                        {
                            item.LastUpdateDateTime = ai;
                        }
                        else
                        {
                            item.LastUpdateDateTime = odate1;
                        }
                        // TitleName is only overwritten when Title has text; otherwise whatever
                        // TitleName already held is kept.
                        if (item.Title != "" && item.Title != null)
                        {
                            item.TitleName = item.Title;
                        }

                        // The doctor-side thread record decides the "new" badge. When its
                        // Readstatus is 1, the badge is shown and both read flags are updated at
                        // once, so the badge appears on this load only.
                        DoctorThreadList = await ThreadinfoDBServices.GetThreadDetailsByTitle(item.Title, item.ThreadID);
                        if (DoctorThreadList.Count > 0)
                        {
                            if (DoctorThreadList[0].Readstatus == 1)
                            {
                                UpdateReadstatus(item.ThreadID);
                                UpdateDoctorReadstatus(item.ThreadID);
                                item.NewButtonVisible = true;
                            }
                            else
                            {
                                item.NewButtonVisible = false;
                            }
                        }

                        // The close icon appears only for threads assigned to a doctor, that is,
                        // AssignToDoctor not zero.
                        if (item.AssignToDoctor == 0)
                        {
                            item.IsCloseVisible = false;
                        }
                        else
                        {
                            item.IsCloseVisible = true;
                        }
                    }

                    try
                    {
                        // Sorts newest first. Among equal timestamps, the thread matching the
                        // page's ThreadID field comes first, since true sorts above false when
                        // descending. If any entry is not in the dash format, ParseExact throws
                        // during ToList and the slash format is tried on the whole list. If that
                        // also fails, the list is ordered by ThreadID, highest first.
                        ThreadList = ThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            ThreadList = ThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                            ThreadList = ThreadList.OrderByDescending(x => x.ThreadID).ToList();
                        }
                    }

                    var discuList = new List<patientthreadslist>();
                      // More than three threads shows the "more" button and limits the visible
                      // rows to the first three of the sorted list.
                      if (ThreadList.Count > 3)
                      {
                        btn_discumore.IsVisible = true;
                        try
                        {
                            discuList = ThreadList.Take(3).ToList();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            discuList = ThreadList;
                        }
                      }
                      else
                      {
                            btn_discumore.IsVisible = false;
                            discuList = ThreadList;
                      }
        
                    // Heights are fixed per row: for three rows the list asks for 3*135 + 3*10 =
                    // 435 and the frame for 3*135 + 3*20 = 465.
                    lv_discusList.HeightRequest = (discuList.Count * 135) + (discuList.Count * 10);
                    fra_discus.HeightRequest = (discuList.Count * 135) + (discuList.Count * 20);
                    lv_discusList.ItemsSource = discuList;
                    // Unsubscribing before subscribing keeps exactly one ItemSelected handler even
                    // though this method runs on every reload.
                    lv_discusList.ItemSelected -= DiscussionList_ItemSelected;
                    lv_discusList.ItemSelected += DiscussionList_ItemSelected;
                }
                else
                {
                    // An empty result still binds an empty list and gives the frame a fixed height
                    // of 130.
                    fra_discus.HeightRequest = 130;
                        btn_discumore.IsVisible = false;
                        ThreadList = new List<patientthreadslist>();
                    lbl_nodiscu.IsVisible = false;
                    lv_discusList.IsVisible = true;
                        lv_discusList.ItemsSource = ThreadList;
                }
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
        /// Same load as GetUserDiscusfromDb, but it parses LastUpdated in either the dash or the
        /// slash form. When the user has no threads, it shows the no-discussion label. This is the
        /// variant the API sync calls after writing changes.
        /// </summary>
        public async void GetUserDiscussionfromDb(int id)
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");

                ThreadList = await PatientsinfoDBServices.GetPatientThreadDetails(id);

                if (ThreadList.Count > 0)
                {
                    lv_discusList.IsVisible = true;
                    lbl_nodiscu.IsVisible = false;
                    foreach (var item in ThreadList)
                    {
                        // Accepting both formats here means one odd-format row no longer aborts
                        // the per-row formatting. The sort below still tries one format at a time
                        // across the whole list.
                        DateTime datetime1 = DateTime.ParseExact(item.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                        var odate1 = datetime1.ToString("dd/MM/yyyy");
                        var dd = TimeSpan.Parse(datetime1.ToString("HH:mm"));
                        int hour = dd.Hours;
                        int min = dd.Minutes;
                        String extn = "AM";
                        // Same 12-hour conversion: hour 0 shows as 12 AM, hour 12 as 12 PM, hours
                        // above 12 drop by 12 with PM, and minutes are padded to two digits.
                        if (hour == 0)
                            hour = 12;
                        else if (hour == 12)
                            extn = "PM";
                        else if (hour > 12)
                        { hour = hour - 12; extn = "PM"; }
                        var ai = string.Format("{0}:{1} {2}", hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), extn);
                        // Threads updated today show the clock time; any other day shows
                        // dd/MM/yyyy.
                        if (DateTime.ParseExact(odate1, "dd/MM/yyyy", null) == DateTime.Today)
                        {
                            item.LastUpdateDateTime = ai;
                        }
                        else
                        {
                            item.LastUpdateDateTime = odate1;
                        }
                        if (item.Title != "" && item.Title != null)
                        {
                            item.TitleName = item.Title;
                        }

                        // A doctor-side Readstatus of 1 marks the row as new and clears both read
                        // flags in the same pass.
                        DoctorThreadList = await ThreadinfoDBServices.GetThreadDetailsByTitle(item.Title, item.ThreadID);
                        if (DoctorThreadList.Count > 0)
                        {
                            if (DoctorThreadList[0].Readstatus == 1)
                            {
                                UpdateReadstatus(item.ThreadID);
                                UpdateDoctorReadstatus(item.ThreadID);
                                item.NewButtonVisible = true;
                            }
                            else
                            {
                                item.NewButtonVisible = false;
                            }

                        }
                        // Only threads with a non-zero AssignToDoctor get a visible close icon,
                        // which OnCloseClicked handles.
                        if (item.AssignToDoctor == 0)
                        {
                            item.IsCloseVisible = false;
                        }
                        else
                        {
                            item.IsCloseVisible = true;
                        }
                    }

                    try
                    {
                        // Primary order is newest LastUpdated first, with the page's current
                        // ThreadID breaking ties. A parse failure in either format falls back to
                        // ordering by ThreadID, highest first.
                        ThreadList = ThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            ThreadList = ThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID == ThreadID).ToList();
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                            ThreadList = ThreadList.OrderByDescending(x => x.ThreadID).ToList();
                        }
                    }

                    var discuList = new List<patientthreadslist>();
                    // At most three rows are bound; the "more" button appears only when more than
                    // three threads exist.
                    if (ThreadList.Count > 3)
                    {
                        btn_discumore.IsVisible = true;
                        try
                        {
                            discuList = ThreadList.Take(3).ToList();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            discuList = ThreadList;
                        }
                    }
                    else
                    {
                            btn_discumore.IsVisible = false;
                            discuList = ThreadList;
                    }

                    // Each row gets a 135 height plus 10 in the list and 20 in the frame, so a
                    // single row gives 145 and 155.
                    lv_discusList.HeightRequest = (discuList.Count * 135) + (discuList.Count * 10);
                    fra_discus.HeightRequest = (discuList.Count * 135) + (discuList.Count * 20);
                    lv_discusList.ItemsSource = discuList;
                    // Detach-then-attach keeps a single ItemSelected subscription across repeated
                    // reloads.
                    lv_discusList.ItemSelected -= DiscussionList_ItemSelected;
                    lv_discusList.ItemSelected += DiscussionList_ItemSelected;
                }
                else
                {
                    // With no threads the frame shrinks to 130, the "more" button hides and the
                    // no-discussion label is shown above an empty list.
                    fra_discus.HeightRequest = 130;
                        btn_discumore.IsVisible = false;
                    ThreadList = new List<patientthreadslist>();
                    lbl_nodiscu.IsVisible = true;
                    lv_discusList.IsVisible = true;
                    lv_discusList.ItemsSource = ThreadList;
                }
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
        /// Opens the selected thread in a modal ThreadPostView after copying the row into a
        /// threadslist and marking the thread read. Selections with a null item are ignored. This
        /// includes the event raised when the selection is cleared below.
        /// </summary>
        private void DiscussionList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as patientthreadslist;
            if (e.SelectedItem != null)
            {
                // The copy maps LastUpdateDateTime, the formatted display string, into Time. The
                // raw LastUpdated value is carried separately.
                var threadsitem = new threadslist()
                {
                    UserId = item.UserId,DoctorName = item.DoctorName,ActiveStatus = item.ActiveStatus,ActiveStatusName = item.ActiveStatusName,ForwardStatus = item.ForwardStatus,ForwardStatusType = item.ForwardStatusType,
                    CreatedDate = item.CreatedDate,FirstName = item.FirstName,IsDeleted = item.IsDeleted,LargeImageFilePath = item.LargeImageFilePath,Username = item.Username,TitleName = item.TitleName,
                    Title = item.Title,Time = item.LastUpdateDateTime,ThreadRestrict = item.ThreadRestrict,ThreadPostId = item.ThreadPostId,ThreadID = item.ThreadID,TextMessage = item.TextMessage,
                    RefershDateTime = item.RefershDateTime,PostRestrict = item.PostRestrict,LastUpdated = item.LastUpdated,LastThreadId = item.LastThreadId,Linkid = item.Linkid,LinkPostId = item.LinkPostId,
                    PostId = item.PostId,PostLinkId = item.PostLinkId,PostStatusType = item.PostStatusType,PostTimeStamp = item.PostTimeStamp,Owner = item.Owner,AssignToDoctor = item.AssignToDoctor,ThreadIsUpdated = item.ThreadIsUpdated,       
                };
                // This value is written to the shared ApiConstants.PatientDBRefresh before
                // navigation.
                ApiConstants.PatientDBRefresh = 7;
                UpdateDoctorReadstatus(threadsitem.ThreadID);
                UpdateReadstatus(threadsitem.ThreadID);
                // Clearing NavigationName here separates a plain open from the close flow, which
                // sets it to "ThreadCloseView".
                NavigationName = "";

                try
                {
                    // Resetting SelectedItem lets the same row be tapped again. The null selection
                    // this raises is skipped by the check above.
                    var accountsListView = ((ListView)sender);
                    accountsListView.SelectedItem = null;
                }
                catch(Exception ex)
                {
                    ex.Message.ToString();
                }

                // The modal push is not awaited, so this handler returns while the new page is
                // still being shown.
                Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(threadsitem)){ }, false);
            }
        }

        /// <summary>
        /// Asks the user to confirm, then sends the thread id and the doctor's role id to the
        /// close-thread endpoint while a loading overlay is shown. On success, it marks the thread
        /// pending closure, remembers the thread in the page's ThreadID, and reloads the dashboard
        /// with NavigationName "ThreadCloseView". If the user declines, or any step throws, the
        /// overlay is hidden. When no doctor is logged in or ThreadID is not positive, nothing is
        /// sent and no message appears.
        /// </summary>
        public async void UpdateStatustoClose(patientthreadslist objthread)
        {
             try
            {
                    var answer = await DisplayAlert(AppResources.alert, AppResources.clodisalert, AppResources.yes, AppResources.no);
                    if (answer == true)
                    {
                        var listurl = ApiConstants.UpdateThreadasClose;
                        // The request body holds only ThreadID and RoleID, sent through the same
                        // SaveDoctorDetails call used for other doctor updates.
                        var objParam = new JObject();
                        if (ZenbeNo.PCLUtils.ApiConstants.LoginDoctorID > 0)
                        {
                            if (objthread.ThreadID > 0)
                            {
                                objParam.Add("ThreadID", objthread.ThreadID);
                                objParam.Add("RoleID", ZenbeNo.PCLUtils.ApiConstants.LoginDoctorRoleID);

                                if (CheckInternet.IsConnecttoNET())
                                {
                            try
                            {
                                // Turns on the dimmed background, the overlay layer, both activity
                                // indicators and the "updating" text before the request starts.
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_indicator.IsRunning = true;
                                ai_indicator.IsVisible = true;
                                ai_indicator.IsEnabled = true;

                                lbl_loatext.Text = AppResources.updatamsg;
                                ai_maindis.IsRunning = true;
                                ai_maindis.IsVisible = true;
                                ai_maindis.IsEnabled = true;

                                Response = await DoctorinfoApiServices.SaveDoctorDetails(objParam, listurl);

                                // Success depends on Response.IsSuccessful. On failure, the
                                // server's ErrorMessage is shown as the error text.
                                if (Response.IsSuccessful)
                                {
                                    NavigationName = "ThreadCloseView";

                                    UpdateStatustoPendingClosure(objthread.ThreadID);
                                
                                    // Storing the closed thread's id in the page field makes it
                                    // win ties in the next sort of the discussion list.
                                    ThreadID = objthread.ThreadID;
                                    var UserID = objthread.UserId;
                                    ai_maindis.IsRunning = false;
                                    ai_maindis.IsVisible = false;
                                    ai_maindis.IsEnabled = false;

                                    ai_indicator.IsRunning = false;
                                    ai_indicator.IsVisible = false;
                                    ai_indicator.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;

                                    // The success alert is awaited before GotoDashboardPage runs,
                                    // so the reload starts only after the user dismisses it.
                                    await DisplayAlert(AppResources.success, AppResources.closdissucale, AppResources.ok);
                                    GotoDashboardPage(UserID, NavigationName);
                                }
                                else
                                {
                                            // On an unsuccessful response the indicator and
                                            // overlay layers are hidden before the error alert is
                                            // shown.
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
                                // Any exception during the request shows the generic close-failed
                                // message and then hides the overlay.
                                ex.Message.ToString();
                                await DisplayAlert(AppResources.failed, AppResources.closdisfaiale, AppResources.ok);
                                        ai_indicator.IsRunning = false;
                                        ai_indicator.IsVisible = false;
                                        ai_indicator.IsEnabled = false;
                                        st_layer.IsVisible = false;
                                        cnt_actBackgnd.IsVisible = false;
                                    }
                                }
                            else
                            {
                                        // When offline, the overlay is hidden and the internet
                                        // alert is shown without calling the API.
                                        ai_indicator.IsRunning = false;
                                        ai_indicator.IsVisible = false;
                                        ai_indicator.IsEnabled = false;
                                        st_layer.IsVisible = false;
                                        cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                            }
                        }
                    }
                    }
                    else
                    {
                                // Declining the confirmation only hides the overlay; no request is
                                // made.
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                            }
                }
             
             catch (Exception ex)
                {
                    // An exception from the confirm dialog or setup shows the close-failed message
                    // after hiding the overlay.
                    ex.Message.ToString();
                         ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.failed, AppResources.closdisfaiale, AppResources.ok);
                }
        }

        /// <summary>
        /// Handles a tap on a row's close image by taking the thread from that image's
        /// BindingContext. A sender that is not an Image, or a context that is not a
        /// patientthreadslist, yields null under the as-casts. UpdateStatustoClose is async void,
        /// so this handler returns at once while the confirmation runs.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            var bindingContext = (sender as Image).BindingContext as patientthreadslist;
            UpdateStatustoClose(bindingContext);
        }
    }

}

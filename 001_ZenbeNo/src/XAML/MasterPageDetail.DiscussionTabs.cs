/*
 * Fills the two discussion lists on the page: active threads and inactive threads. Each list is
 * built from threads in the local database. Each row gets a display time, which is a 12-hour clock
 * for today and a date otherwise, and the rows are sorted newest first. The inactive tab first
 * shows cached rows. It then asks the server whether anything changed since the stored refresh
 * time, and only then pulls new, deleted and updated threads, saves them and rebinds from the
 * database. The methods share the ThreadList field, the ApiConstants tab and refresh flags, and
 * the loading overlay controls. Selecting a row clears the selection and opens ThreadPostView
 * modally.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.Tables;
using System.Threading.Tasks;
using ZenbeNo.Resx;
using ZenbeNo.Models.WebAPIModelsAsync;
using Plugin.Connectivity;
using System.Net.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.XAML;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Linq;
using Plugin.Messaging;
using PCLStorage;
using Plugin.Connectivity.Abstractions;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Reloads active threads from the database and binds them to lv_ActiveList. Because it is
        /// async void, callers cannot await it, and any exception ends here after the busy flags
        /// are cleared.
        /// </summary>
        public async void GetThreadListfromDb()
        {
            try
            {
                isBusy = true; OnPropertyChanged("IsBusy");

                isStatus = true; OnPropertyChanged("IsBusy");

                // ThreadList is shared with the inactive loaders, so whichever loader finishes
                // last decides what the field holds.
                ThreadList = await ThreadinfoDBServices.GetThreadActiveDetails();

                if (ThreadList.Count > 0)
                {
                    lv_InActiveList.IsVisible = false;
                    lbl_nodiscu.IsVisible = false;
                    lv_ActiveList.IsVisible = true;
                    foreach (var each in ThreadList)
                    {
                        // LastUpdated must match "dd-MM-yyyy HH:mm:ss" exactly, or ParseExact
                        // throws. The catch below then runs, so the list is not rebound but the
                        // busy flags are still reset. A null provider means the current culture is
                        // used.
                        var dateinDate = DateTime.ParseExact(each.LastUpdated, "dd-MM-yyyy HH:mm:ss", null);
                        var finaldate = dateinDate.ToString("dd/MM/yyyy");
                        var dateTime = dateinDate.ToString("HH:mm");
                        // The "HH:mm" text is parsed back into a TimeSpan only to read whole hours
                        // and minutes, with seconds dropped. For example, 14:05:37 becomes Hours
                        // 14 and Minutes 5.
                        TimeSpan time = TimeSpan.Parse(dateTime);
                        var hours = time.Hours;
                        var minutes = time.Minutes;
                        string period = "AM";
                        // Converts to a 12-hour clock. Hour 0 shows as 12 AM, hour 12 stays 12 PM,
                        // hours 13 to 23 lose 12 and become PM, and hours 1 to 11 stay AM. For
                        // example, 14:05 gives "02:05 PM" and 00:30 gives "12:30 AM".
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if (hours == 12)
                        {
                            period = "PM"; // it's afternoon
                        }
                        else if (hours > 12)
                        {
                            hours -= 12;
                            period = "PM"; // it's afternoon
                        }

                        // Both parts are padded to two digits, so 9:07 in the morning reads "09:07
                        // AM".
                        string TimeString = $"{hours.ToString().PadLeft(2, '0')}:{minutes.ToString().PadLeft(2, '0')} {period}";
                        // Parsing the date-only text gives midnight of that day, so the equality
                        // test with DateTime.Today matches any time earlier the same day. Rows
                        // from today show the clock time; older rows show the "dd/MM/yyyy" text.
                        var finalDate = DateTime.ParseExact(finaldate, "dd/MM/yyyy", null);
                        if (finalDate == DateTime.Today)
                        {
                            each.Time = TimeString;
                        }
                        else
                        {
                            each.Time = finaldate;
                        }

                        // TitleName is only overwritten when Title has text, so an empty Title
                        // leaves the existing TitleName in place.
                        if (each.Title != "" && each.Title != null)
                        {
                            each.TitleName = each.Title;
                        }

                        // The content-type tag is shown only for threads with a local file path,
                        // and its caption comes from ContentType.
                        if (each.ContentLocalFilePath == "" || each.ContentLocalFilePath == null)
                        {
                            each.IsVisibleContentType = false;
                            each.ContentTypeTitleName = "";

                        }
                        else if (each.ContentLocalFilePath != "" && each.ContentLocalFilePath != null)
                        {
                            each.IsVisibleContentType = true;
                            each.ContentTypeTitleName = each.ContentType;
                        }


                       
                        // A Readstatus of 1 shows the new marker and any other value hides it.
                        // Opening an unread thread sets the value to 2 in the database.
                        if (each.Readstatus == 1)
                        {
                            each.NewButtonVisible = true;
                        }
                        else
                        {
                            each.NewButtonVisible = false;
                        }

                        // An AssignToDoctor of 0 hides the close image in the row. Any other value
                        // shows it, and tapping it runs OnCloseClicked.
                        if(each.AssignToDoctor == 0)
                        {
                            each.IsCloseVisible = false;
                        }
                        else
                        {
                            each.IsCloseVisible = true;
                        }
                    }

                    // Sorting happens after the loop and re-parses the same timestamp. ToList
                    // produces a new list, which replaces ThreadList before it is bound.
                    ThreadList = ThreadList.OrderByDescending(x =>DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ToList();

                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        // On tablets the list is sized to fit every row without its own scrolling:
                        // 117 for the row plus 10 spacing, times the count. For example, 3 threads
                        // give 381.
                        lv_ActiveList.HeightRequest = ThreadList.Count * 117 + (ThreadList.Count * 10);
                    }
                    lv_ActiveList.ItemsSource = ThreadList;
                    // Scrolls to the newest thread. The list is non-empty in this branch, so
                    // FirstOrDefault returns a real item.
                    lv_ActiveList.ScrollTo(ThreadList?.FirstOrDefault(), ScrollToPosition.Start, false);
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however often the list is reloaded. Otherwise one tap would open the thread
                    // page several times.
                    lv_ActiveList.ItemSelected -= ActiveList_ItemSelected;
                    lv_ActiveList.ItemSelected += ActiveList_ItemSelected;
                }
                else
                {
                    // With no active threads, an empty list is bound and the no-discussion label
                    // is shown in place of rows.
                    lv_InActiveList.IsVisible = false;
                    lv_ActiveList.IsVisible = true;
                    ThreadList = new List<threadslist>();

                    lv_ActiveList.ItemsSource = ThreadList;
                    lbl_nodiscu.IsVisible = true;
                }
                
                isBusy = false; OnPropertyChanged("IsBusy");

                isStatus = false; OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false; OnPropertyChanged("IsBusy");

                isStatus = false; OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Opens the tapped active thread. Before opening, it marks the thread as read if it was
        /// not already.
        /// </summary>
        void ActiveList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = e.SelectedItem as threadslist;

                // Clearing SelectedItem below raises ItemSelected again with a null item. This
                // check makes that second event do nothing.
                if (e.SelectedItem != null)
                {
                    // Records that the thread page was opened from the active tab.
                    ApiConstants.IsFromInActiveTab = false;
                    var threadid = item.ThreadID;
                    // Only threads not yet at status 2 trigger a database update and set
                    // ThreadNewRefresh to 1. Reopening a thread already at 2 skips both.
                    if(item.Readstatus != 2)
                    {
                        ApiConstants.ThreadNewRefresh = 1;
                        UpdateReadstatus(threadid);
                    }
                    // Clearing the selection lets the same row be tapped again later; a failure
                    // here is ignored so navigation still happens.
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch(Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    // The thread page is wrapped in its own NavigationPage and pushed modally
                    // without animation. The push is not awaited.
                    Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(item)), false);
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Sets one thread's Readstatus to 2 in the local database. ExecuteAsync is not awaited, so
        /// the method returns as soon as the statement is issued. True only means that issuing it
        /// threw nothing.
        /// </summary>
        public bool UpdateReadstatus(int threadid)
        {
            bool isqintro = false;
            try
            {
                // The ? placeholders bind 2 and threadid in order, so the values go in as
                // parameters instead of being joined into the SQL text.
                App.Database.DBConnection().ExecuteAsync("update threadslist set Readstatus = ? where ThreadID = ?", 2, threadid);
                isqintro = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isqintro = false;
            }
            return isqintro;
        }


        /// <summary>
        /// Switches the page to the inactive tab and syncs it with the server. InsertStatus is
        /// never changed here, so the result is the false it starts with; the outcome shows through
        /// the list controls.
        /// </summary>
        public async Task<bool> GetThreadInActiveList()
        {
            var InsertStatus = false;
            try
            {
                ApiConstants.IsFromInActiveTab = true;
                lv_ActiveList.IsVisible = false;
                lv_InActiveList.IsVisible = true;
                
                // What the cache holds decides the path. Cached rows are shown first and then
                // checked against the server; an empty cache goes straight to a full fetch.
                ThreadList = await ThreadinfoDBServices.GetThreadInActiveDetails();

                if (ThreadList.Count > 0)
                {
                    // Renders the cached inactive rows at once. This call is async void and runs
                    // alongside the server check below.
                    GetInActiveThreadListfromDB();
                    // Indexing [0] expects at least one last-refresh row for this API. With none,
                    // the outer catch ends the method.
                    var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(129);

                    var url = ApiConstants.CheckThreadCount;

                    // The count check sends the doctor, role, inactive status and last refresh
                    // time, so the server can report whether anything changed since then.
                    var inputRequest = new JObject();
                    inputRequest.Add("DoctorID", ApiConstants.LoginDoctorID);
                    inputRequest.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                    inputRequest.Add("ActiveStatus", 0);
                    inputRequest.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);


                    // When offline, only an alert is shown and the cached rows stay as rendered.
                    if (CheckInternet.IsConnecttoNET())
                    {

                        var ThreadCountResponse = await ThreadinfoApiServices.ThreadCountDetailsAPI(inputRequest, url);

                        // Threads are downloaded only when the call succeeds and the server
                        // reports changes. Both branches then hide the two loading overlays,
                        // ai_indicator and actInd.
                        if (ThreadCountResponse.IsSuccessful && ThreadCountResponse.ThreadCountStatus)
                        {                             
                            var UpdateStatus = await GetInActiveThreadListAPI(ObjLastRefresh[0]);
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;

                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                        else
                        {
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                else
                {
                    // With nothing cached, threads are fetched directly. The fetch rebuilds the
                    // list itself when the server returns changes. Otherwise it returns false
                    // (nothing inserted, an error, or offline), and the list is rebuilt here so
                    // the empty-state label appears.
                    var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(129);

                    var GetStatus = await GetInActiveThreadListAPI(ObjLastRefresh[0]);
                    if (GetStatus == false)
                    {
                        GetThreadListfromDbInA();
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }

        /// <summary>
        /// Downloads inactive thread changes since the given refresh time and applies them to the
        /// local database. It returns true only when new threads were inserted successfully, so a
        /// response with only deletes or updates returns false.
        /// </summary>
        public async Task<bool> GetInActiveThreadListAPI(lastrefreshapi ObjLastRefresh)
        {
            var InsertStatus = false;
            try
            {
                // The key is spelled RefershDateTime in this request, unlike RefreshDateTime in
                // the count check. LastThreadId 0 with ForwardStatus true is sent on every call.
                var url = ApiConstants.GetReportNowThreadsInActive;
                var inputRequest = new JObject();
                inputRequest.Add("UserId", ApiConstants.LoginDoctorID);
                inputRequest.Add("ActiveStatus",0);
                inputRequest.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                inputRequest.Add("LastThreadId", 0);
                inputRequest.Add("ForwardStatus", true);
                inputRequest.Add("RefershDateTime", ObjLastRefresh.RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {                        
                        // The response is kept in the ThreadDetails field. It carries three lists:
                        // new threads, deleted threads and updated threads.
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(inputRequest,url);
                        // The database is touched only when at least one of the three lists has
                        // entries. Otherwise the else branch just hides the overlay.
                        if ((ThreadDetails.objReportNowThreadDetailsList.Count > 0 && ThreadDetails.objReportNowThreadDetailsList != null) || (ThreadDetails.objReportNowThreadDelete.Count > 0 && ThreadDetails.objReportNowThreadDelete != null) || (ThreadDetails.objThreadUpdateList.Count>0 && ThreadDetails.objThreadUpdateList!= null))
                        {

                            // A new record is built from the stored ID and ApiName, so updating it
                            // replaces the same last-refresh row for this API.
                            var ApiDetails = new lastrefreshapi();

                            ApiDetails.ID = ObjLastRefresh.ID;
                            ApiDetails.ApiName = ObjLastRefresh.ApiName;



                            if (ThreadDetails.objReportNowThreadDetailsList.Count > 0 && ThreadDetails.objReportNowThreadDetailsList != null)
                            {
                                // Creates or looks up the ThreadIAPhotos folder, then inserts the
                                // threads along with that folder name. The last-thread numbers
                                // from the same response are saved too.
                                var GetFolderName = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadIAPhotos");
                                InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, GetFolderName);
                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);
                            }
                            if (ThreadDetails.objReportNowThreadDetailsList.Count > 0 && ThreadDetails.objReportNowThreadDetailsList != null)
                            {
                                // The new refresh time comes from the first returned thread, so
                                // the next request asks only for later changes. It moves forward
                                // only when new threads arrive; delete-only or update-only
                                // responses keep the old time.
                                ApiDetails.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(ApiDetails);
                            }
                            try
                            {
                                // Deletes and updates each have their own try, so a failure in one
                                // does not skip the other or the rebind below.
                                if (ThreadDetails.objReportNowThreadDelete.Count > 0 && ThreadDetails.objReportNowThreadDelete != null)
                                {
                                    var DelAnswerStatus = await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);

                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            try
                            {
                                if(ThreadDetails.objThreadUpdateList.Count >0 && ThreadDetails.objThreadUpdateList != null)
                                {
                                    var UpdateThreadStatus = await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }                                
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // Rebuilds the inactive list from the database after all changes are
                            // applied, then hides the overlay.
                            GetThreadListfromDbInA();
                            actIndBackground.IsVisible = false;
                            st_layer.IsVisible = false;
                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                        }
                        else
                        {
                            // No changes came back: the overlay is hidden and the list stays as it
                            // was.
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
                        actIndBackground.IsVisible = false;
                        st_layer.IsVisible = false;
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                    }
                }
                else
                {
                    // Offline: the user is alerted, nothing is fetched, and the overlay is hidden.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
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
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
            }
            return InsertStatus;
        }


        /// <summary>
        /// Builds the inactive list from the database with the same time formatting as the active
        /// list. Rows here get no content-type, new or close settings. When no threads are found,
        /// nothing is bound and the controls stay as they were.
        /// </summary>
        public async void GetInActiveThreadListfromDB()
        {
            try
            {
                isBusy = true; OnPropertyChanged("IsBusy");

                isStatus = true; OnPropertyChanged("IsBusy");

                ThreadList = await ThreadinfoDBServices.GetThreadInActiveDetails();

                if (ThreadList.Count > 0)
                {
                    lv_ActiveList.IsVisible = false;
                    lbl_nodiscu.IsVisible = false;
                    lv_InActiveList.IsVisible = true;
                    foreach (var each in ThreadList)
                    {
                        var dateinDate = DateTime.ParseExact(each.LastUpdated, "dd-MM-yyyy HH:mm:ss", null);
                        var finaldate = dateinDate.ToString("dd/MM/yyyy");
                        var dateTime = dateinDate.ToString("HH:mm");
                        TimeSpan time = TimeSpan.Parse(dateTime);
                        var hours = time.Hours;
                        var minutes = time.Minutes;
                        string period = "AM";
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if (hours == 12)
                        {
                            period = "PM"; // it's afternoon
                        }
                        else if (hours > 12)
                        {
                            hours -= 12;
                            period = "PM"; // it's afternoon
                        }

                        string TimeString = $"{hours.ToString().PadLeft(2, '0')}:{minutes.ToString().PadLeft(2, '0')} {period}";
                        var finalDate = DateTime.ParseExact(finaldate, "dd/MM/yyyy", null);
                        if (finalDate == DateTime.Today)
                        {
                            each.Time = TimeString;
                        }
                        else
                        {
                            each.Time = finaldate;
                        }

                        if (each.Title != "" && each.Title != null)
                        {
                            each.TitleName = each.Title;
                        }
                    }


                    // Newest first by the same timestamp used for the display time. This order
                    // comes after formatting and replaces ThreadList with the sorted copy.
                    ThreadList = ThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ToList();

                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        // Inactive rows use 115 plus 10 spacing per row on tablets. For example, 4
                        // threads give 500.
                        lv_InActiveList.HeightRequest = ThreadList.Count * 115 + (ThreadList.Count * 10);
                    }
                    lv_InActiveList.ItemsSource = ThreadList;
                    // Unlike the active list, the newest row is scrolled to the centre, not the
                    // top.
                    lv_InActiveList.ScrollTo(ThreadList?.FirstOrDefault(), ScrollToPosition.Center, false);
                    // Remove-then-add keeps a single subscription across repeated reloads.
                    lv_InActiveList.ItemSelected -= ActiveList_ItemSelectedInA;
                    lv_InActiveList.ItemSelected += ActiveList_ItemSelectedInA;
                }

                isBusy = false; OnPropertyChanged("IsBusy");

                isStatus = false; OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false; OnPropertyChanged("IsBusy");

                isStatus = false; OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Same inactive rebuild as GetInActiveThreadListfromDB, plus an empty branch. That branch
        /// lets the sync code show the no-discussion label when the server and cache hold no
        /// inactive threads.
        /// </summary>
        public async void GetThreadListfromDbInA()
        {
            try
            {
                isBusy = true; OnPropertyChanged("IsBusy");

                isStatus = true; OnPropertyChanged("IsBusy");

                ThreadList = await ThreadinfoDBServices.GetThreadInActiveDetails();

                if (ThreadList.Count > 0)
                {
                    lv_ActiveList.IsVisible = false;
                    lbl_nodiscu.IsVisible = false;
                    lv_InActiveList.IsVisible = true;
                    foreach (var each in ThreadList)
                    {
                        var dateinDate = DateTime.ParseExact(each.LastUpdated, "dd-MM-yyyy HH:mm:ss", null);
                        var finaldate = dateinDate.ToString("dd/MM/yyyy");
                        var dateTime = dateinDate.ToString("HH:mm");
                        TimeSpan time = TimeSpan.Parse(dateTime);
                        var hours = time.Hours;
                        var minutes = time.Minutes;
                        string period = "AM";
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if (hours == 12)
                        {
                            period = "PM"; // it's afternoon
                        }
                        else if (hours > 12)
                        {
                            hours -= 12;
                            period = "PM"; // it's afternoon
                        }

                        string TimeString = $"{hours.ToString().PadLeft(2, '0')}:{minutes.ToString().PadLeft(2, '0')} {period}";
                        var finalDate = DateTime.ParseExact(finaldate, "dd/MM/yyyy", null);
                        if (finalDate == DateTime.Today)
                        {
                            each.Time = TimeString;
                        }
                        else
                        {
                            each.Time = finaldate;
                        }

                        if (each.Title != "" && each.Title != null)
                        {
                            each.TitleName = each.Title;
                        }
                    }

                    ThreadList = ThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ToList();

                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        lv_InActiveList.HeightRequest = ThreadList.Count * 115 + (ThreadList.Count * 10);
                    }
                    lv_InActiveList.ItemsSource = ThreadList;
                    lv_InActiveList.ScrollTo(ThreadList?.FirstOrDefault(), ScrollToPosition.Center, false);
                    lv_InActiveList.ItemSelected -= ActiveList_ItemSelectedInA;
                    lv_InActiveList.ItemSelected += ActiveList_ItemSelectedInA;
                }
                else
                {
                    // The inactive list stays visible but bound to an empty list, with the
                    // no-discussion label shown and the active list hidden.
                    lv_ActiveList.IsVisible = false;
                    lbl_nodiscu.IsVisible = true;
                    lv_InActiveList.IsVisible = true;
                    var emptyList = new List<threadslist>();

                    lv_InActiveList.ItemsSource = emptyList;
                }

                isBusy = false; OnPropertyChanged("IsBusy");

                isStatus = false; OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false; OnPropertyChanged("IsBusy");

                isStatus = false; OnPropertyChanged("IsBusy");
            }
        }
        /// <summary>
        /// Opens the tapped inactive thread. Read status is left unchanged.
        /// </summary>
        void ActiveList_ItemSelectedInA(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = e.SelectedItem as threadslist;
                // The flag is set before the null check, so the null event raised when the
                // selection is cleared sets it to true again as well.
                ApiConstants.IsFromInActiveTab = true;
                if (e.SelectedItem != null)
                {
                    var threadid = item.ThreadID;
                    // Clearing the selection re-raises ItemSelected with a null item, which the
                    // check above ignores. Any exception from clearing is swallowed so navigation
                    // still runs.
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    // Same modal, unanimated push as the active list, again not awaited.
                    Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(item)), false);
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }



        /// <summary>
        /// The close image sits inside a row template, so its BindingContext is that row's
        /// threadslist. The row is passed on to UpdateStatustoClose.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs args)
        {
            var item = (sender as Image).BindingContext as threadslist;

            UpdateStatustoClose(item);
        }
        /// <summary>
        /// Switches to the active tab. It moves the underline, colours the active button and greys
        /// the inactive one, hides the inactive list and empty label, and shows the loading overlay
        /// with the fetching text.
        /// </summary>
        async void OnActiveClicked(object sender, EventArgs args)
        {
            bv_active.IsVisible = true;
            bv_inactive.IsVisible = false;
            btn_active.TextColor = Color.FromRgb(63, 94, 155);
            btn_inactive.TextColor = Color.FromRgb(122, 122, 122);

            lbl_nodiscu.IsVisible = false;
            lv_InActiveList.IsVisible = false;
            lv_ActiveList.IsVisible = true;

            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            actInd.IsEnabled = true;
            actInd.IsVisible = true;
            actInd.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;

            // Awaited, so the overlay stays up until the active refresh finishes and is then
            // hidden below.
            var UpdateStatus = await GetThreadActRefreshListAPI();
           
            actInd.IsEnabled = false;
            actInd.IsVisible = false;
            actInd.IsRunning = false;

            st_layer.IsVisible = false;
            actIndBackground.IsVisible = false;
        }
    }
}

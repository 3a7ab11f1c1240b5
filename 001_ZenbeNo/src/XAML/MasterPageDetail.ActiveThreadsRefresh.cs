/*
 * Pulls active discussion threads from the web API into the local database, then rebuilds the
 * page's active-thread list from that database. Both API methods follow the same flow. They read
 * the stored last-refresh row and post its time with the logged-in user's IDs. They store new
 * threads and their last-thread numbers, advance the stored refresh time, and apply server
 * deletions and updates. Finally they call GetThreadListReffromDb and hide the loading overlays.
 * They differ only in that GetThreadActiveListAPI picks a phone-specific insert routine on phones.
 * The API result is kept in the page's ThreadDetails member, and every exit path, including
 * failures and a missing connection, hides the same set of indicators.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.DataBase.DBServices;
using Newtonsoft.Json.Linq;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.Models.WebAPIModelsAsync;
using System.Threading.Tasks;
using ZenbeNo.Resx;
using ImageCircle.Forms.Plugin.Abstractions;
using System.ComponentModel;
using Plugin.Connectivity;
using PCLStorage;
using System.Runtime.CompilerServices;
using Plugin.Messaging;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true only when the response carried new thread details and the database insert
        /// reported true. It returns false when there were only deletions or updates, nothing new,
        /// no connection, or any exception.
        /// </summary>
        public async Task<bool> GetThreadActRefreshListAPI()
        {
            bool InsertStatus = false;

            try
            {
                // The first row of this lookup supplies both the time sent to the server and the
                // ID written back later. If no row comes back, indexing [0] throws, the outer
                // catch hides the indicators, and the method returns false.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(128);
                string Url = ApiConstants.GetReportNowThreadsActive;

                // create a post body
                JObject valuesRqst = new JObject();
                // The keys are posted exactly as spelled here, including RefershDateTime. Changing
                // a key name changes the request the server receives.
                valuesRqst.Add("UserId", ApiConstants.LoginDoctorID);
                valuesRqst.Add("ActiveStatus", 1);
                valuesRqst.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                valuesRqst.Add("LastThreadId", 0);
                valuesRqst.Add("ForwardStatus", true);
                valuesRqst.Add("RefershDateTime", ObjLastRefresh[0].RefreshDateTime);
                // Without a connection the API is not called, the user gets an alert, and the list
                // is not reloaded from the database, so it keeps whatever it showed before.
                var checkInt = CheckInternet.IsConnecttoNET();
                if (checkInt == true)
                {
                    try
                    {
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(valuesRqst, Url);

                        // Any one of the three lists having items is enough to enter the
                        // store-and-apply branch. When all three are null or empty, only the local
                        // list is reloaded.
                        if ((ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            || (ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0)
                            || (ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0))
                        {
                            // Copying ID and ApiName from the stored row makes the later update
                            // rewrite that same row with only RefreshDateTime changed.
                            lastrefreshapi objref = new lastrefreshapi();
                            objref.ID = ObjLastRefresh[0].ID;
                            objref.ApiName = ObjLastRefresh[0].ApiName;


                            // The insert runs before the refresh time is updated. If the insert
                            // throws, control jumps to the inner catch and skips the update, so
                            // the stored time is not advanced and the next call asks again from
                            // the old time.
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                IFolder RootFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, RootFolder);
                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);
                            }
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                // The new stored time is taken from the first detail item only.
                                // Deletions or updates arriving without new details leave the
                                // stored time unchanged.
                                objref.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(objref);
                            }
                            // Deletion and update each sit in their own try. A failure in one
                            // still lets the other run, and the list reload and indicator hiding
                            // follow in both cases.
                            try
                            {
                                if (ThreadDetails.objReportNowThreadDelete.Count > 0 && ThreadDetails.objReportNowThreadDelete != null)
                                {
                                    await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);
                                }
                            }
                            catch (Exception ex)
                            {
                                var message = ex.Message;
                            }
                            try
                            {
                                if (ThreadDetails.objThreadUpdateList.Count > 0 && ThreadDetails.objThreadUpdateList != null)
                                {
                                    await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                var message = ex.Message;
                            }
                            // GetThreadListReffromDb is async void and is not awaited. The
                            // indicators below are hidden while the reload may still be running,
                            // and any error inside it is handled there rather than reaching this
                            // method.
                            GetThreadListReffromDb();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;

                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                            st_layer.IsVisible = false;
                            actIndBackground.IsVisible = false;
                        }
                        else
                        {
                            GetThreadListReffromDb();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;

                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                            st_layer.IsVisible = false;
                            actIndBackground.IsVisible = false;
                        }
                    }
                    catch(Exception ex)
                    {
                        var message = ex.Message;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;

                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                        st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                    }
                }
                else
                {
                    // The alert is awaited, so the overlays stay up until the user dismisses it.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;

                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                    st_layer.IsVisible = false;
                    actIndBackground.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;

                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
                st_layer.IsVisible = false;
                actIndBackground.IsVisible = false;
            }

            return InsertStatus;
        }
        /// <summary>
        /// Same flow as GetThreadActRefreshListAPI, including the refresh-row lookup, the request
        /// body, and the return rule. The only difference is that the insert routine is chosen by
        /// device idiom.
        /// </summary>
        public async Task<bool> GetThreadActiveListAPI()
        {
            bool InsertStatus = false;

            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(128);
                string Url = ApiConstants.GetReportNowThreadsActive;

                // create a post body
                JObject valuesRqst = new JObject();
                valuesRqst.Add("UserId", ApiConstants.LoginDoctorID);
                valuesRqst.Add("ActiveStatus", 1);
                valuesRqst.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                valuesRqst.Add("LastThreadId", 0);
                valuesRqst.Add("ForwardStatus", true);
                valuesRqst.Add("RefershDateTime", ObjLastRefresh[0].RefreshDateTime);

                var checkInt =CheckInternet.IsConnecttoNET();
                if (checkInt == true)
                {
                    try
                    {
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(valuesRqst, Url);

                        if ((ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                           || (ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0)
                            || (ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0))
                        {
                            lastrefreshapi objref = new lastrefreshapi();
                            objref.ID = ObjLastRefresh[0].ID;
                            objref.ApiName = ObjLastRefresh[0].ApiName;


                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                IFolder RootFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                // Phones use InsertThreadDetailstoDB_Ph, while every other idiom
                                // uses the same insert as GetThreadActRefreshListAPI. Both receive
                                // the same list and folder.
                                if(Device.Idiom==TargetIdiom.Phone)
                                {
                                    InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB_Ph(ThreadDetails.objReportNowThreadDetailsList, RootFolder);
                                }
                                else
                                {
                                    InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, RootFolder);
                                }

                                // Last-thread numbers are stored only when new details were
                                // inserted, using the list from the same response.
                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);
                            }
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                // As in the first method, the stored time advances only when
                                // details arrived, and only after the insert succeeded.
                                objref.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime;
                                await LastRefreshDBServices.UpdateLastRefreshapi(objref);
                            }
                            try
                            {
                                if (ThreadDetails.objReportNowThreadDelete.Count > 0 && ThreadDetails.objReportNowThreadDelete != null)
                                {
                                    await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);
                                }
                            }
                            catch (Exception ex)
                            {
                                var message = ex.Message;
                            }
                            try
                            {
                                if (ThreadDetails.objThreadUpdateList.Count > 0 && ThreadDetails.objThreadUpdateList != null)
                                {
                                    await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                var message = ex.Message;
                            }
                          
                            GetThreadListReffromDb();                            
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;

                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                            st_layer.IsVisible = false;
                            actIndBackground.IsVisible = false;
                        }
                        else
                        {
                            GetThreadListReffromDb();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;

                            actInd.IsEnabled = false;
                            actInd.IsVisible = false;
                            actInd.IsRunning = false;
                            st_layer.IsVisible = false;
                            actIndBackground.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;

                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                        st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;

                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                    st_layer.IsVisible = false;
                    actIndBackground.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;

                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
                st_layer.IsVisible = false;
                actIndBackground.IsVisible = false;
            }

            return InsertStatus;
        }
        /// <summary>
        /// Reads active threads from the local database and fills display fields on each item: the
        /// time or date text, title, content label, new marker, and close button. It then sorts the
        /// items newest first and binds them to lv_ActiveList. Busy flags bracket the work so bound
        /// UI can react.
        /// </summary>
        public async void GetThreadListReffromDb()
        {
            try
            {
                // Both flags are set and "IsBusy" is raised once after each. No separate
                // notification name is used for isStatus.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                isStatus = true;
                OnPropertyChanged("IsBusy");
                ThreadList = await ThreadinfoDBServices.GetThreadActiveDetails();
                if (ThreadList.Count > 0)
                {
                    lv_InActiveList.IsVisible = false;
                    lbl_nodiscu.IsVisible = false;
                    lv_ActiveList.IsVisible = true;
                    foreach (var item in ThreadList)
                    {
                        // LastUpdated must match "dd-MM-yyyy HH:mm:ss" exactly. A null provider
                        // means the current culture is used, and a mismatch throws, which jumps to
                        // the catch at the end.
                        DateTime parsedDate = DateTime.ParseExact(item.LastUpdated, "dd-MM-yyyy HH:mm:ss",
                                               null);
                        // The date is formatted and later re-parsed with the same "dd/MM/yyyy"
                        // pattern and the same culture. The round trip keeps only the day, which
                        // is then compared with DateTime.Today.
                        string formattedDate = parsedDate.ToString("dd/MM/yyyy");
                        TimeSpan sp = TimeSpan.Parse(parsedDate.ToString("HH:mm"));
                        int hour = sp.Hours;
                        int min = sp.Minutes;
                        string format = "AM";
                        // This converts the 24-hour clock to 12-hour. For example, 00:05 becomes
                        // 12:05 AM, 12:30 stays 12:30 PM, 15:07 becomes 03:07 PM, and 09:04 stays
                        // 09:04 AM. PadLeft adds the leading zeros.
                        if (hour == 0)
                        {
                            hour = 12;
                        }
                        else if (hour == 12)
                        {
                            format = "PM";
                        }
                        else if (hour > 12)
                        {
                            hour -= 12;
                            format = "PM";
                        }

                        string result = string.Format("{0}:{1} {2}",
                                                      hour.ToString().PadLeft(2, '0'),
                                                       min.ToString().PadLeft(2, '0'), format);
                        DateTime convertedDateTime = DateTime.ParseExact(formattedDate, "dd/MM/yyyy", null);

                        // Items updated today show only the clock time, and older ones show only
                        // the date. For example, an item updated yesterday shows its "dd/MM/yyyy"
                        // date.
                        if (convertedDateTime == DateTime.Today)
                        {
                            item.Time = result;
                        }
                        else
                        {
                            item.Time = formattedDate;
                        }
                        // TitleName is overwritten only when Title has text. Otherwise it keeps
                        // whatever value the item already had.
                        if ((item.Title != "") && (item.Title != null))
                        {
                            item.TitleName = item.Title;
                        }
                        // The content-type label is shown only when a local file path exists, and
                        // it then shows ContentType. With no path, the label is hidden and
                        // emptied.
                        if ((item.ContentLocalFilePath == "") || (item.ContentLocalFilePath == null))
                        {
                            item.IsVisibleContentType = false;
                            item.ContentTypeTitleName = "";
                        }
                        else if ((item.ContentLocalFilePath != "") && (item.ContentLocalFilePath != null))
                        {
                            item.IsVisibleContentType = true;
                            item.ContentTypeTitleName = item.ContentType;
                        }
                        // Only Readstatus 1 shows the new marker. Any other value hides it.
                        if (item.Readstatus == 1)
                        {
                            item.NewButtonVisible = true;
                        }
                        else
                        {
                            item.NewButtonVisible = false;
                        }
                        // Only AssignToDoctor 0 hides the close button. Any other value shows it.
                        if (item.AssignToDoctor == 0)
                        {
                            item.IsCloseVisible = false;
                        }
                        else
                        {
                            item.IsCloseVisible = true;
                        }
                    }
                    // Sorting re-parses the full LastUpdated timestamp rather than the display
                    // text. This way two items from the same day still order by time, newest
                    // first.
                    ThreadList = ThreadList.OrderByDescending(x => DateTime.ParseExact(x.LastUpdated, "dd-MM-yyyy HH:mm:ss",
                                                 null)).ToList();
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // Each row is given 127 units (117 plus 10 spacing) so the list fits its
                        // content on phones. For example, 4 threads give a height of 508. Other
                        // idioms keep their existing height.
                        lv_ActiveList.HeightRequest = (ThreadList.Count * 117) + (ThreadList.Count * 10);
                    }
                    lv_ActiveList.ItemsSource = ThreadList;
                    // After the descending sort, the first item is the newest, so the list opens
                    // at the top. The list is non-empty in this branch.
                    lv_ActiveList.ScrollTo(ThreadList?.FirstOrDefault(), ScrollToPosition.MakeVisible, false);
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however many times this reload runs.
                    lv_ActiveList.ItemSelected -= ActiveList_ItemSelected;
                    lv_ActiveList.ItemSelected += ActiveList_ItemSelected;
                }
                else
                {
                    // With no threads, the active list stays visible but is bound to a fresh empty
                    // list, and the no-discussion label appears.
                    lv_InActiveList.IsVisible = false;
                    lv_ActiveList.IsVisible = true;
                    ThreadList = new List<threadslist>();
                    lv_ActiveList.ItemsSource = ThreadList;
                    lbl_nodiscu.IsVisible = true;
                }
                isBusy = false;
                OnPropertyChanged("IsBusy");
                isStatus = false;
                OnPropertyChanged("IsBusy");

            }
            catch (Exception ex)
            {
                // The flags are reset so the busy state clears. Visibility and ItemsSource stay as
                // they were when the failure hit, such as a LastUpdated value that fails to parse
                // partway through the loop.
                var msg = ex.Message;
                isBusy = false;
                OnPropertyChanged("IsBusy");
                isStatus = false;
                OnPropertyChanged("IsBusy");
            }
        }
    }
}

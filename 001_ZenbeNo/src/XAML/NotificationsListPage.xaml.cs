/*
 * Loads and shows a doctor's notifications each time the page appears and whenever refresh is
 * tapped. It builds a JSON request with a refresh time and calls the notification web API. The
 * returned connection, discussion and post lists are turned into readable sentences, saved to the
 * local database, then read back and listed with the last stored row first. When the device is
 * offline, the API returns null, or all three lists are empty, the page shows only what the local
 * database already holds. A loading overlay covers the page during a load, and the page is closed
 * by popping it from the modal stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using ZenbeNo.TranslateLanguage;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.Services.DataBase.Tables;
using Plugin.Connectivity;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Resx;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.XAML;
using Plugin.CrossPlacePicker;
using Plugin.Messaging;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationsListPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Static, so it is shared by every instance of the page; BindData reassigns it on each
        /// load, and the RoleID of its first row is stamped on every notification built.
        /// </summary>
        public static List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// Rebuilt as a new empty list at the start of each BindData call, so sentences from an
        /// earlier load are never inserted twice from memory.
        /// </summary>
        public static List<ListOfNotifyModel> GetNotifyList = new List<ListOfNotifyModel>();
        private PatientDetailsModel PatientDetailsApi = new PatientDetailsModel();
        /// <summary>
        /// Overwritten by each API call in GetNotifyListasync and then handed to BindData.
        /// </summary>
        private GetNotifyListresponse NotifyListResponseApi = new GetNotifyListresponse();
        /// <summary>
        /// Holds rows read back from the local database after Reverse, so the last stored
        /// notification comes first; it keeps its previous contents when a load does not reassign
        /// it.
        /// </summary>
        public static List<notifylist> NotifyDBList = new List<notifylist>();

        public NotificationsListPage()
		{
			InitializeComponent ();
            // Binding against the page itself lets XAML bindings resolve to this page's members.
            this.BindingContext = this;
           
            imv_back.Clicked += (sender, e) =>
            {
                GoToClose();
            };

            // Refresh runs the same load as OnAppearing, including the overlay and the offline
            // fallback.
            imv_refresh.Clicked += async (object sender, EventArgs e) =>
            {
                await GetNotifyListasync();
            };

            // The handler only clears the selection, so rows act as display items and not
            // navigation targets.
            lv_notifyList.ItemSelected += Lv_notifyList_ItemSelected;
        }		

        private void Lv_notifyList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item; this
            // guard ends that second call.
            if (e.SelectedItem == null)
                return;
            try
            {
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                // The exception text is kept in a local and is not shown or logged.
                string post_msg = ex.Message.ToString();
            }
        }

        /// <summary>
        /// This runs on every appearance, including a return from a page pushed above this one, so
        /// the list is reloaded each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

             await GetNotifyListasync();
        }

        /// <summary>
        /// Shows the overlay, picks a refresh time, then either binds fresh API data or falls back
        /// to the stored list. The result is false on every path: the local is set only to false,
        /// and BindData's result is held in Status and not returned.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetNotifyListasync()
        {
            st_layer.IsVisible = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;
            ai_loader.IsEnabled = true;
            lbl_loatext.IsVisible = true;
            bool InsertStatus = false;
            try
            {              
                // Only the first returned row is read below, so this query must return at least
                // one row whenever the stored time is needed.
                var lastRefresh = await LastRefreshDBServices.SelectWithApiID(181);
                string URL = ApiConstants.GetDoctorNotifyCountList;

                JObject jobj1 = new JObject();
                jobj1.Add("DoctorID", ApiConstants.LoginDoctorID);
                jobj1.Add("LanguageType", "English");
                jobj1.Add("Type", "List");
                // Three cases choose RefreshDateTime: an empty RefreshTime sends the stored time;
                // the literal "2015-01-01" also sends the stored time; any other value is sent as
                // given. RefreshTime is then cleared in both non-empty branches, so a value set
                // elsewhere is used for one request only and later loads fall back to the stored
                // time.
                if (ApiConstants.RefreshTime != "")
                {
                    if (ApiConstants.RefreshTime == "2015-01-01")
                    {
                        jobj1.Add("RefreshDateTime", lastRefresh[0].RefreshDateTime);
                        ApiConstants.RefreshTime = "";
                    }
                    else
                    {
                        jobj1.Add("RefreshDateTime", ApiConstants.RefreshTime);
                        ApiConstants.RefreshTime = "";
                    }
                }
                else
                {
                    jobj1.Add("RefreshDateTime", lastRefresh[0].RefreshDateTime);
                }


                // Offline loads skip the API call, show an alert, and list whatever the local
                // database holds.
                if (CheckInternet.IsConnecttoNET())
                {
                    NotifyListResponseApi = await DoctorinfoApiServices.GetNotifyListAPI(jobj1, URL);

                    if (NotifyListResponseApi != null)
                    {
                        // One non-empty list out of the three is enough to rebuild; when all are
                        // null or empty, the cached rows are shown.
                        if ((NotifyListResponseApi.ObjNotifyMyDoctorsList != null && NotifyListResponseApi.ObjNotifyMyDoctorsList.Count > 0) || (NotifyListResponseApi.objNotifyThreadList != null && NotifyListResponseApi.objNotifyThreadList.Count > 0) || (NotifyListResponseApi.objNotifyPostList != null && NotifyListResponseApi.objNotifyPostList.Count > 0))
                        {
                            // BindData sets the list source and visibility itself; only the
                            // overlay is hidden here.
                            bool Status = await BindData(NotifyListResponseApi);

                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            lbl_loatext.IsVisible = false;
                        }
                        else
                        {
                            NotifyDBList = await DoctorinfoDBServices.GetNotifyListDB();
                            // List.Reverse works in place, so NotifyDBList itself is reordered
                            // with the last stored row first.
                            NotifyDBList.Reverse();

                            if (NotifyDBList.Count > 0)
                            {
                                lv_notifyList.ItemsSource = NotifyDBList;
                            }
                            else
                            {
                                // With no stored rows, the list is hidden and the empty-state
                                // label is shown.
                                lv_notifyList.IsVisible = false;
                                lbl_notiftext.IsVisible = true;
                            }

                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            lbl_loatext.IsVisible = false;
                        }
                    }
                    else
                    {
                        // A null API response falls back to the stored list the same way an empty
                        // response does.
                        NotifyDBList = await DoctorinfoDBServices.GetNotifyListDB();
                        NotifyDBList.Reverse();

                        if (NotifyDBList.Count > 0)
                        {
                            lv_notifyList.ItemsSource = NotifyDBList;
                        }
                        else
                        {
                            lv_notifyList.IsVisible = false;
                            lbl_notiftext.IsVisible = true;
                        }

                        st_layer.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        lbl_loatext.IsVisible = false;
                    }
                }
                else
                {
                    // The alert is awaited, so the cached list loads only after the user dismisses
                    // it.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;

                    NotifyDBList = await DoctorinfoDBServices.GetNotifyListDB();
                    NotifyDBList.Reverse();

                    if (NotifyDBList.Count > 0)
                    {
                        lv_notifyList.ItemsSource = NotifyDBList;
                    }
                    else
                    {
                        lv_notifyList.IsVisible = false;
                        lbl_notiftext.IsVisible = true;
                    }

                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    lbl_loatext.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed; the overlay is hidden and the list keeps whatever it
                // showed before.
                string post_msg = ex.Message.ToString();
                InsertStatus = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                lbl_loatext.IsVisible = false;
            }

            // The overlay is hidden again after every branch, so it never stays visible whatever
            // path ran.
            st_layer.IsVisible = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            lbl_loatext.IsVisible = false;
            return InsertStatus;
        }

        /// <summary>
        /// Turns the API lists into sentence rows, inserts them, rereads the database and binds the
        /// list. It returns true only when the insert succeeds and the reread yields rows. With no
        /// login details it returns false without touching the UI.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> BindData(GetNotifyListresponse ObjData)
        {
            bool InsertStatus = false;
            GetNotifyList = new List<ListOfNotifyModel>();
            // A doctor login row must be stored locally, since each sentence takes its RoleID from
            // the first row.
            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();

            if (LoginDetails.Count > 0)
            {
                try
                {
                    // Each connection entry becomes one sentence; for example, UserName "A" with
                    // ConnectionStatusName "accepted" gives "A has accepted with you. ".
                    if (ObjData.ObjNotifyMyDoctorsList != null && ObjData.ObjNotifyMyDoctorsList.Count > 0)
                    {
                        foreach (var item in ObjData.ObjNotifyMyDoctorsList)
                        {
                            ListOfNotifyModel objData = new ListOfNotifyModel();

                            objData.Notification = item.UserName + " has " + item.ConnectionStatusName + " with you. ";
                            objData.RoleID = LoginDetails[0].RoleID;

                            GetNotifyList.Add(objData);
                        }
                    }

                    // Thread entries are handled by case: a deleted thread gives one deletion
                    // sentence; ActiveStatus 1 with ContentType "Text" gives one sentence per post
                    // sharing its ThreadId; ActiveStatus 1 with another ContentType gives a
                    // sentence using the thread's own content and PostId; any other status gives a
                    // sentence using ActiveStatusName.
                    if (ObjData.objNotifyThreadList != null && ObjData.objNotifyThreadList.Count > 0)
                    {
                        // Collects content-type words for one sentence and is reset to empty right
                        // after each use, so words never carry over between posts.
                        string str = "";

                        foreach (var item_T in ObjData.objNotifyThreadList)
                        {
                            ListOfNotifyModel objData = new ListOfNotifyModel();

                            if (item_T.Isdeleted == true)
                            {
                                objData.Notification = item_T.UserName + " has deleted the discussion with title " + item_T.Title;
                                objData.RoleID = LoginDetails[0].RoleID;

                                GetNotifyList.Add(objData);
                            }
                            else
                            {
                                if (item_T.ActiveStatus == 1)
                                {
                                    if (item_T.ContentType == "Text")
                                    {
                                        if (ObjData.objNotifyPostList != null && ObjData.objNotifyPostList.Count > 0)
                                        {
                                            // Posts are matched to the thread by ThreadId; a text
                                            // thread with no matching post adds no sentence.
                                            var result = ObjData.objNotifyPostList.Where(x => x.ThreadId == item_T.ThreadId).ToList();

                                            if (result.Count > 0)
                                            {
                                                foreach (var item in result)
                                                {
                                                    // A fresh model per post, so each matching post
                                                    // yields its own row.
                                                    objData = new ListOfNotifyModel();

                                                    if (item.Isdeleted == true)
                                                    {
                                                        // A zero ContentTypeId or an empty ContentTypeName
                                                        // falls back to the fixed wording "text".
                                                        if (item.ContentTypeId != 0 && item.ContentTypeName != "")
                                                        {
                                                            // Example: "image_icon_video_icon" becomes
                                                            // "image_video", splits to "image" and "video", and
                                                            // str becomes ",image,video"; a part that is just
                                                            // "icon", as in "icon_image", is dropped by the
                                                            // Where filter.
                                                            item.ContentTypeName = item.ContentTypeName.Replace("_icon", "");

                                                            foreach (var w in item.ContentTypeName.Split('_').Where(w => w != "icon").ToArray())
                                                            {
                                                                str = str + "," + w;
                                                            }

                                                            objData.Notification = item_T.UserName + " has deleted " + str + " in discussion with title " + item_T.Title;
                                                            str = "";
                                                            objData.RoleID = LoginDetails[0].RoleID;
                                                            GetNotifyList.Add(objData);
                                                        }
                                                        else
                                                        {
                                                            objData.Notification = item_T.UserName + " has deleted text in discussion with title " + item_T.Title;
                                                            objData.RoleID = LoginDetails[0].RoleID;
                                                            GetNotifyList.Add(objData);
                                                        }                                                        
                                                    }
                                                    else
                                                    {
                                                        if (item.ContentTypeId != 0 && item.ContentTypeName != "")
                                                        {
                                                            item.ContentTypeName = item.ContentTypeName.Replace("_icon", "");

                                                            foreach (var w in item.ContentTypeName.Split('_').Where(w => w != "icon").ToArray())
                                                            {
                                                                str = str + "," + w;
                                                            }

                                                            // Posted sentences end with " - " and the PostId;
                                                            // the deleted sentences above do not.
                                                            objData.Notification = item_T.UserName + " has posted " + str + " in discussion with title " + item_T.Title + " - " + item.PostId;
                                                            str = "";
                                                            objData.RoleID = LoginDetails[0].RoleID;
                                                            GetNotifyList.Add(objData);
                                                        }
                                                        else
                                                        {
                                                            // Same wording as above, but for posts without a
                                                            // content type.
                                                            objData.Notification = item_T.UserName + " has posted a text in discussion with title " + item_T.Title + " - " + item.PostId;
                                                            objData.RoleID = LoginDetails[0].RoleID;
                                                            GetNotifyList.Add(objData);
                                                        }                                                        
                                                    }                                                                                                       
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Non-text threads describe their own ContentType and
                                        // PostId without looking at the post list.
                                        objData.Notification = item_T.UserName + " has posted " + item_T.ContentType + " in discussion with title " + item_T.Title + " - " + item_T.PostId;
                                        objData.RoleID = LoginDetails[0].RoleID;
                                        GetNotifyList.Add(objData);
                                    }
                                }
                                else
                                {
                                    // ActiveStatusName is used as the verb, so the sentence reads
                                    // "has <status name> a discussion".
                                    objData.Notification = item_T.UserName + " has " + item_T.ActiveStatusName + " a discussion with title " + item_T.Title;
                                    objData.RoleID = LoginDetails[0].RoleID;
                                    GetNotifyList.Add(objData);
                                }
                            }
                        }
                    }

                    // A second pass over all posts; those already handled through a thread are
                    // skipped by the PostId check below.
                    if (ObjData.objNotifyPostList != null && ObjData.objNotifyPostList.Count > 0)
                    {                        
                        string str = "";

                        if (ObjData.objNotifyPostList.Count > 0)
                        {
                            foreach (var itempl in ObjData.objNotifyPostList)
                            {
                                ListOfNotifyModel objData = new ListOfNotifyModel();

                                // This matches on PostId against the thread entries, unlike the
                                // thread pass, which matches posts on ThreadId.
                                var rest = ObjData.objNotifyThreadList.Where(x => x.PostId == itempl.PostId).ToList();

                                if (rest.Count == 0)
                                {
                                    if (itempl.Isdeleted == true)
                                    {
                                        if (itempl.ContentTypeId != 0 && itempl.ContentTypeName != "")
                                        {
                                            itempl.ContentTypeName = itempl.ContentTypeName.Replace("_icon", "");

                                            foreach (var w in itempl.ContentTypeName.Split('_').Where(w => w != "icon").ToArray())
                                            {
                                                str = str + "," + w;
                                            }

                                            objData.Notification = rest[0].UserName + " has deleted " + str + " in discussion with title " + rest[0].Title;
                                            str = "";
                                            objData.RoleID = LoginDetails[0].RoleID;
                                            GetNotifyList.Add(objData);
                                        }
                                        else
                                        {
                                            objData.Notification = rest[0].UserName + " has deleted text in discussion with title " + rest[0].Title;
                                            objData.RoleID = LoginDetails[0].RoleID;
                                            GetNotifyList.Add(objData);
                                        }
                                    }
                                    else
                                    {
                                        if (itempl.ContentTypeId != 0 && itempl.ContentTypeName != "")
                                        {
                                            itempl.ContentTypeName = itempl.ContentTypeName.Replace("_icon", "");

                                            foreach (var w in itempl.ContentTypeName.Split('_').Where(w => w != "icon").ToArray())
                                            {
                                                str = str + "," + w;
                                            }

                                            objData.Notification = rest[0].UserName + " has posted " + str + " in discussion with title " + rest[0].Title;
                                            str = "";
                                            objData.RoleID = LoginDetails[0].RoleID;
                                            GetNotifyList.Add(objData);
                                        }
                                        else
                                        {
                                            objData.Notification = rest[0].UserName + " has posted a text in discussion with title " + rest[0].Title;
                                            objData.RoleID = LoginDetails[0].RoleID;
                                            GetNotifyList.Add(objData);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                    // Sentences are written to the database and, only on a successful insert, read
                    // back and reversed for display.
                    if (GetNotifyList.Count > 0)
                    {
                        // The insert result decides the return value unless the reread below finds
                        // no rows.
                        InsertStatus = await DoctorinfoDBServices.InsertNotifyListtoDB(GetNotifyList);

                        if (InsertStatus == true)
                        {
                            NotifyDBList = await DoctorinfoDBServices.GetNotifyListDB();
                            NotifyDBList.Reverse();
                        }
                    }
                    else
                    {
                        // With nothing built, the list is hidden first; the check below can still
                        // show it when NotifyDBList holds earlier rows.
                        InsertStatus = false;
                        lv_notifyList.IsVisible = false;
                        lbl_notiftext.IsVisible = true;
                    }

                    // Binds whatever NotifyDBList holds, which is the previous static contents
                    // when the insert failed or nothing was built.
                    if (NotifyDBList.Count > 0)
                    {
                        lv_notifyList.ItemsSource = NotifyDBList;
                        lv_notifyList.IsVisible = true;
                        lbl_notiftext.IsVisible = false;
                    }
                    else
                    {
                        InsertStatus = false;
                        lv_notifyList.IsVisible = false;
                        lbl_notiftext.IsVisible = true;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are swallowed and false is returned; list visibility may be left
                    // partly updated.
                    InsertStatus = false;
                    string post_msg = ex.Message.ToString();
                }
            }

            return InsertStatus;
        }

        /// <summary>
        /// Pops the modal stack, so the page is expected to be presented modally.
        /// </summary>
        public async void GoToClose()
        {
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Returning true stops the default back handling; the modal pop is queued on the main
        /// thread.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(GoToClose);
            return true;
        }

        /// <summary>
        /// Closes the page by the same modal pop as the back button.
        /// </summary>
        void OnCancelClicked(object sender, EventArgs e)
        {
            GoToClose();
        }
    }
}

/*
 * Shows one message thread, passed in as a threadslist record, and sets the page up by the
 * thread's ActiveStatus. Status 1 shows the chat input grid. Statuses 2, 3 and 4 hide it and show
 * a status text with only a Back toolbar item. GetThreadActiveListAPI sends the last stored
 * refresh time to the web API and gets back the changes since then. It then inserts new threads
 * into the local database, moves the stored refresh time forward, and applies server deletions and
 * status changes through DeleteDiscList and UpdateDiscList. GotoBackPage writes static
 * ApiConstants flags before it pops this modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PCLStorage;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenbeNo.PCLUtils;
using System.ComponentModel;
using ZenbeNo.Models;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreadPostView : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Filled from the passed thread in the constructor. The Refresh handlers are only attached
        /// when it is above zero, and the attach tap passes it to the reply view.
        /// </summary>
        public int ThreadID;
        public int UserID;
        /// <summary>
        /// Copied from the thread's ActiveStatus. Values 1 to 4 each pick a view in the
        /// constructor. Any other value adds no toolbar items and leaves both grids as the XAML
        /// declares them.
        /// </summary>
        public int StatusID;
        public bool ThreadStatus;
        /// <summary>
        /// Zero picks the active view without a Close item. Any other value adds Close, which calls
        /// UpdateStatustoClose.
        /// </summary>
        public int AssigntoDoctor;
        private bool isBusy;
        private Command loadTweetsCommand;
        public ThreadPostView(threadslist Objthread)
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this page itself, so properties such as
            // IsDoctorMsg and IsUserMsg feed the view directly.
            BindingContext = this;
            PostMessageDetails = new ObservableCollection<MessagesModel>();
            ObjThreadlist = Objthread;
            // These fields must be set before the status branch below, because the toolbar
            // builders read ThreadID to decide whether Refresh gets a handler.
            ThreadID = Objthread.ThreadID;
            UserID = Objthread.UserId;
            TitleName = Objthread.Title;
            StatusID = Objthread.ActiveStatus;
            ThreadStatus = Objthread.ThreadRestrict;
            AssigntoDoctor = Objthread.AssignToDoctor;
            IsNaviation = "";

            // Each branch switches between the chat grid and the status grid. The non-active
            // branches also pick the resource message that lbl_status shows.
            if (StatusID == 1)
            {
                grid_chat.IsVisible = true;
                grid_status.IsVisible = false;
                // With no assigned doctor the toolbar gets Refresh and Back only. With an assigned
                // doctor it also gets Close.
                if(AssigntoDoctor==0)
                {
                    ActiveAssignThreadView();
                }
                else
                {
                    ActiveThreadView();
                }
            }
            else if (StatusID == 2)
            {
                grid_status.IsVisible = true;
                grid_chat.IsVisible = false;
                lbl_status.Text= AppResources.tharchivemsg;
                InActiveThreadView();
            }
            else if (StatusID == 3)
            {
                grid_status.IsVisible = true;
                grid_chat.IsVisible = false;
                lbl_status.Text = AppResources.thclosemsg;
                InActiveThreadView();
            }
            else if (StatusID == 4)
            {
                grid_status.IsVisible = true;
                grid_chat.IsVisible = false;
                lbl_status.Text = AppResources.thpendclosemsg;
                InActiveThreadView();
            }

            // Runs for every status, after the toolbar and grids have been chosen.
            DataBinding();

            imv_back.Clicked += (s, e) =>
            {
                GotoBackPage();
            };

            // Tapping imv_send posts the reply through SendPostReply. The recognizer is added to
            // the image because the image has no click event of its own here.
            var imv_PostMsgClickTapped = new TapGestureRecognizer();
            imv_PostMsgClickTapped.Tapped += (s, e) =>
            {
                SendPostReply();
            };
            imv_send.GestureRecognizers.Add(imv_PostMsgClickTapped);


            // The attach tap reads ThreadID, UserID and TitleName when it fires, so it always uses
            // the values stored on the page fields.
            var imv_attachclk = new TapGestureRecognizer();
            imv_attachclk.Tapped += (s, e) =>
            {
                GotoPostReplyView(ThreadID, UserID, TitleName);
            };
            imv_attach.GestureRecognizers.Add(imv_attachclk);
        }

        /// <summary>
        /// Returns true only when new thread rows came back and InsertThreadDetailstoDB reported
        /// success. It returns false when offline, on any exception, and when the response held
        /// only deletions or updates. Every exception is caught and dropped, so callers never see a
        /// failure.
        /// </summary>
        public async Task<bool> GetThreadActiveListAPI()
        {
            bool InsertStatus = false;
            try
            {
                
                // Reads the stored refresh row for API id 128. If no row exists, indexing [0]
                // throws, the outer catch takes it, and the method returns false without calling
                // the server.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(128);
                string URL = ApiConstants.GetReportNowThreadsActive;

                // The request asks for active threads (ActiveStatus 1), starting from LastThreadId
                // 0 and going forward. Sending the stored RefershDateTime limits the reply to
                // changes since the last saved refresh.
                JObject json = new JObject();
                json.Add("UserId", ApiConstants.LoginDoctorID);
                json.Add("ActiveStatus", 1);
                json.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                json.Add("LastThreadId", 0);
                json.Add("ForwardStatus", true);
                json.Add("RefershDateTime", ObjLastRefresh[0].RefreshDateTime);
                // When offline, the user sees an alert and nothing is fetched or changed locally.
                bool IsInternet = CheckInternet.IsConnecttoNET();
                if (IsInternet)
                {
                    try
                    {
                        ThreadDetails = await ThreadinfoApiServices.GetActiveThreadDetailsAPI(json, URL);                        
                        // Local changes are made only if at least one of the three lists (new
                        // threads, deletions, updates) is non-null and non-empty.
                        if ((ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0) || (ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0) || (ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0))
                        {
                            // Copies only the ID and ApiName from the stored row. RefreshDateTime
                            // is set further down, and only when new threads arrived.
                            lastrefreshapi LR = new lastrefreshapi();
                            LR.ID = ObjLastRefresh[0].ID;
                            LR.ApiName = ObjLastRefresh[0].ApiName;
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                // Creates or gets the ThreadAPhotos folder, which
                                // InsertThreadDetailstoDB receives so it has somewhere to write
                                // thumbnail images.
                                IFolder FolderPath = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadAPhotos");
                                InsertStatus = await ThreadinfoDBServices.InsertThreadDetailstoDB(ThreadDetails.objReportNowThreadDetailsList, FolderPath);
                                await ThreadinfoDBServices.InsertLastThreadstoDb(ThreadDetails.objLastThreadNumberList);
                            }
                            if (ThreadDetails.objReportNowThreadDetailsList != null && ThreadDetails.objReportNowThreadDetailsList.Count > 0)
                            {
                                // The new refresh time is taken from the first returned thread.
                                // Because this block needs new threads, a reply with only
                                // deletions or updates leaves the stored time unchanged, and the
                                // next call asks for the same window again.
                                LR.RefreshDateTime = ThreadDetails.objReportNowThreadDetailsList[0].RefershDateTime; ;
                                await LastRefreshDBServices.UpdateLastRefreshapi(LR);
                            }
                            // Deletions and updates each have their own try, so an exception while
                            // applying deletions does not stop the updates from running.
                            try
                            {
                                if (ThreadDetails.objReportNowThreadDelete != null && ThreadDetails.objReportNowThreadDelete.Count > 0)
                                {
                                    await DeleteDiscList(ThreadDetails.objReportNowThreadDelete);
                                }
                            }
                            catch (Exception ex)
                            {
                                String message = ex.Message.ToString();
                            }

                            try
                            {
                                if (ThreadDetails.objThreadUpdateList != null && ThreadDetails.objThreadUpdateList.Count > 0)
                                {
                                    await UpdateDiscList(ThreadDetails.objThreadUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                String message = ex.Message.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        String message = ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                String message = ex.Message.ToString();
            }
            return InsertStatus;
        }

        public async Task<bool> DeleteDiscList(IList<ObjReportNowThreadDelete> disculist)
        {
            bool descapproval = false;
            
            try
            {
                for (int i = 0; i < disculist.Count; i++)
                {                    
                    if (!disculist[i].IsDeleted)
                    {
                        // ThreadID is passed as a ? parameter, so it is bound as a value and not
                        // pasted into the SQL text.
                        await App.Database.DBConnection().ExecuteAsync("update threadslist set ActiveStatus = 2, ActiveStatusName = 'Archive' where ThreadID = ?", disculist[i].ThreadID);
                        descapproval = true;
                    }
                    else
                    {
                        try
                        {
                            // The thread row goes first, then details, text, audio, video, photo,
                            // report and prescription rows, all matched on the same ThreadID.
                            await App.Database.DBConnection().ExecuteAsync("delete from threadslist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threaddetails where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threadtextpostlist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threadaudiopostlist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threadvideopostlist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threadphotopostlist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threadreportlist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                        try
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from threadprescriptionslist where ThreadID = ?", disculist[i].ThreadID);
                        }
                        catch (Exception ex)
                        {
                            String message = ex.Message.ToString();
                            descapproval = false;
                        }
                    }
                    // Runs after both branches, so it overwrites any false set by the inner
                    // catches for this entry.
                    descapproval = true;
                }
            }
            catch (Exception ex)
            {
                String message = ex.Message.ToString();
                descapproval = false;
            }
            return descapproval;
        }


        /// <summary>
        /// Copies the server's ActiveStatus and StatusName onto each matching local thread row. The
        /// first exception stops the loop and returns false. Rows already updated before it stay
        /// changed. An empty list returns false.
        /// </summary>
        public async Task<bool> UpdateDiscList(IList<ObjThreadUpdateList> disculist)
        {
            bool descapproval = false;
            try
            {
                for (int i = 0; i < disculist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("update threadslist set ActiveStatus = ?, ActiveStatusName = ? where ThreadID = ?", disculist[i].ActiveStatus, disculist[i].StatusName, disculist[i].ThreadID);
                    descapproval = true;
                }
            }
            catch (Exception ex)
            {
                String message = ex.Message.ToString();
                descapproval = false;
            }
            return descapproval;
        }

        private bool isDoctormsg;
        /// <summary>
        /// Setting it raises PropertyChanged, so XAML elements bound to it refresh their visibility
        /// or style straight away.
        /// </summary>
        public bool IsDoctorMsg
        {
            set
            {
                isDoctormsg = value;
                OnPropertyChanged("IsDoctorMsg");
            }
            get { return isDoctormsg; }
        }
        private bool isUsermsg;
        /// <summary>
        /// Works the same way as IsDoctorMsg, for the user side of the message layout.
        /// </summary>
        public bool IsUserMsg
        {
            set
            {
                isUsermsg = value;
                OnPropertyChanged("IsUserMsg");
            }
            get { return isUsermsg; }
        }

        /// <summary>
        /// Builds the toolbar for an active thread with no assigned doctor. Refresh has priority 0
        /// and Back has priority 2, which places Refresh before Back. ToolbarItems is cleared
        /// first, so calling this again does not duplicate items.
        /// </summary>
        public void ActiveAssignThreadView()
        {
            ToolbarItems.Clear();
            ToolbarItem RefBtn = new ToolbarItem()
            {
                Text = "Refresh",
                Priority = 0,
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItem BackBnt = new ToolbarItem()
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };
            // Mobile platforms load icons by bare file name, while WPF and UWP load them from the
            // Assets folder. On any other platform the items show their Text only.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                BackBnt.Icon = "back_icon.png";
                RefBtn.Icon = "refresh_icon.png";
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                BackBnt.Icon = "Assets/back_icon.png";
                RefBtn.Icon = "Assets/refresh_icon.png";
            }
            // With ThreadID zero or below, Refresh still appears but does nothing when clicked.
            if (ThreadID > 0)
            {
                // Shows the overlay and the loader with the fetchdata text, waits for
                // ThreadPostDetails to reload the posts, then hides all of them again.
                RefBtn.Clicked += async (c, e) =>
                {
                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsVisible = ai_loader.IsEnabled = ai_loader.IsRunning = true;
                    lbl_loatext.Text = AppResources.fetchdata;
                    await ThreadPostDetails(ThreadID);
                    ai_loader.IsVisible = ai_loader.IsRunning = ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                };
            }
            BackBnt.Clicked += (s, e) =>
            {
                GotoBackPage();
            };
            ToolbarItems.Add(RefBtn);
            ToolbarItems.Add(BackBnt);
        }

        /// <summary>
        /// Same as ActiveAssignThreadView plus a Close item at priority 1, so the order is Refresh,
        /// Close, Back.
        /// </summary>
        public void ActiveThreadView()
        {
            ToolbarItems.Clear();
            ToolbarItem RefBtn = new ToolbarItem()
            {
                Text = "Refresh",
                Priority = 0,
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItem CloseBtn = new ToolbarItem()
            {
                Text = "Close",
                Priority = 1,
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItem BackBnt = new ToolbarItem()
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                RefBtn.Icon = "refresh_icon.png";
                BackBnt.Icon = "back_icon.png";
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                RefBtn.Icon = "Assets/refresh_icon.png";
                BackBnt.Icon = "Assets/back_icon.png";
            }
            CloseBtn.Clicked += (s, e) =>
            {
                UpdateStatustoClose();
            };
            if (ThreadID > 0)
            {
                RefBtn.Clicked += async (c, e) =>
                {
                    cnt_actBackgnd.IsVisible = true;
                    st_layer.IsVisible = true;
                    ai_loader.IsVisible = ai_loader.IsEnabled = ai_loader.IsRunning = true;
                    lbl_loatext.Text = AppResources.fetchdata;
                    await ThreadPostDetails(ThreadID);
                    ai_loader.IsVisible = ai_loader.IsRunning = ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                };
            }
            BackBnt.Clicked += (s, e) =>
            {
                GotoBackPage();
            };
            ToolbarItems.Add(RefBtn);
            ToolbarItems.Add(CloseBtn);
            ToolbarItems.Add(BackBnt);
        }


        /// <summary>
        /// For archived, closed or pending-close threads. Only Back is added to the toolbar; the
        /// Refresh item is built but never added, so it is not shown.
        /// </summary>
        public void InActiveThreadView()
        {
            ToolbarItems.Clear();
            ToolbarItem RefBtn = new ToolbarItem()
            {
                Text = "Refresh",
                Priority = 0,
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItem BackBnt = new ToolbarItem()
            {
                Text = "Back",
                Priority = 2,
                Order = ToolbarItemOrder.Primary
            };
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                BackBnt.Icon = "back_icon.png";
                RefBtn.Icon = "refresh_icon.png";
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                BackBnt.Icon = "Assets/back_icon.png";
                RefBtn.Icon = "Assets/refresh_icon.png";
            }
            ToolbarItems.Add(BackBnt);
            BackBnt.Clicked += (s, e) =>
            {
                GotoBackPage();
            };
        }
        

        /// <summary>
        /// Opens ThreadPostReplyView as a modal inside its own NavigationPage, with an empty
        /// starting text and no animation. The push is not awaited, so this method returns before
        /// the page appears.
        /// </summary>
        public void GotoPostReplyView(int threadid, int userid, string title)
        {
            int ID = threadid;
            int Userid = userid;
            string Title = title;
            string Text = "";
            Navigation.PushModalAsync(new NavigationPage(new ThreadPostReplyView(ID,Userid,Title,Text)), false);
        }

        /// <summary>
        /// Clears the toolbar, resets ISPostReply, then sets static flags in ApiConstants and pops
        /// this modal. PatientDBRefresh values 7, 8 and 9 each set a different PatiDBRefName
        /// string. In every other case DoctorDBRefresh becomes 2, and ThreadNewRefresh becomes 0,
        /// whenever ThreadNewRefresh or DisNewMsg equals 1. Example: ThreadNewRefresh 0 with
        /// DisNewMsg 0 sets DoctorDBRefresh to 1.
        /// </summary>
        public void GotoBackPage()
        {
            ToolbarItems.Clear();
            ApiConstants.ISPostReply = false;
            if (ApiConstants.PatientDBRefresh == 7)
            {
                ApiConstants.PatiDBRefName = "HTabCancel";
                Navigation.PopModalAsync();
            }
            else if (ApiConstants.PatientDBRefresh == 8)
            {
                ApiConstants.PatiDBRefName = "DisTabCancel";
                Navigation.PopModalAsync();
            }
            else if (ApiConstants.PatientDBRefresh == 9)
            {
                ApiConstants.PatiDBRefName = "InADisTabCancel";
                Navigation.PopModalAsync();
            }
            else
            {
                // Both inner branches here set the same values, so when ThreadNewRefresh is 1 the
                // result does not depend on DisNewMsg.
                if (ApiConstants.ThreadNewRefresh == 1)
                {
                    if (ApiConstants.DisNewMsg == 1)
                    {
                        ApiConstants.ThreadNewRefresh = 0;
                        ApiConstants.DoctorDBRefresh = 2;
                    }
                    else
                    {
                        ApiConstants.ThreadNewRefresh = 0;
                        ApiConstants.DoctorDBRefresh = 2;
                    }
                }
                else
                {
                    if (ApiConstants.DisNewMsg == 1)
                    {
                        ApiConstants.ThreadNewRefresh = 0;
                        ApiConstants.DoctorDBRefresh = 2;
                    }
                    else
                    {
                        ApiConstants.DoctorDBRefresh = 1;
                    }
                }
                ApiConstants.ISPostReply = false;
                // The pop is not awaited, so the flags above must be set first.
                Navigation.PopModalAsync();
            }
        }

        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        
        public ObservableCollection<threadphotopostlist> PhotoImage = new ObservableCollection<threadphotopostlist>();
        ObservableCollection<threaddetails> PostDetails = new ObservableCollection<threaddetails>();
        /// <summary>
        /// Message items built for the chat list. The constructor assigns a fresh collection over
        /// this initializer.
        /// </summary>
        ObservableCollection<MessagesModel> PostMessageDetails = new ObservableCollection<MessagesModel>();
        JArray JArrTextList = new JArray();
        JArray JArrAudioList = new JArray();
        JArray JArrVideoList = new JArray();
        JArray JArrPhotoList = new JArray();
        JArray JArrReportsList = new JArray();
        JArray JArrPrescriptionList = new JArray();
        JObject JObjReplyPostThread = new JObject();
        List<string> PhotoPathList = new List<string>();
        List<string> AudioPathList = new List<string>();
        List<string> VideoPathList = new List<string>();
        List<int> ReportsList = new List<int>();
        List<int> PrescriptionsList = new List<int>();
        /// <summary>
        /// Holds the latest server reply. GetThreadActiveListAPI replaces it on each online call.
        /// </summary>
        ThreadDetailsModel ThreadDetails = new ThreadDetailsModel();
        WebAPICommonResponse Response = new WebAPICommonResponse();

        public string TitleName = "";
        public string IsNaviation = "";
        /// <summary>
        /// Keeps the thread record passed to the constructor. The separate fields above copy its
        /// ID, user, title and status values.
        /// </summary>
        public threadslist ObjThreadlist = new threadslist();
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    //The members of ThreadPostView that its parts call and no part holds: the binding of the posts (cached first, then the
    //API), the post loader (as DashboardPage.ThreadPostDetails, into the doctor's thread tables), closing the thread from its
    //toolbar, and taking the thread after the doctor's first reply.
    public partial class ThreadPostView : ContentPage
    {
        public async void DataBinding()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsVisible = ai_loader.IsEnabled = ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetThreadDetailsFromDb(ThreadID);
            await ThreadPostDetails(ThreadID);
            ai_loader.IsVisible = ai_loader.IsRunning = ai_loader.IsEnabled = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        public async Task GetThreadDetailsFromDb(int id)
        {
            try
            {
                List<threaddetails> posts = await ThreadinfoDBServices.GetThreadPostDetails(id);
                PostDetails = new ObservableCollection<threaddetails>();
                foreach (var post in posts.OrderBy(x => x.PostId))
                {
                    post.IsDoctorMsg = post.UserId == ApiConstants.LoginDoctorID;
                    post.IsUserMsg = !post.IsDoctorMsg;
                    post.Time = post.CreatedDate;
                    post.PhotoVisible = post.PhotoCount > 0;
                    post.VideoVisible = post.VideoCount > 0;
                    post.AudioVisible = post.AudioCount > 0;
                    post.ReportsVisible = post.ReportsCount > 0;
                    post.PrescriptionsVisible = post.PresciptionCount > 0;
                    PostDetails.Add(post);
                }
                lv_thread.ItemsSource = PostDetails;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        public async Task<bool> ThreadPostDetails(int ThreadID)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(148);
                List<patientthreadrefreshapi> ObjThreadLastRefresh = await LastRefreshDBServices.SelectPatientThreadWithApiID(148, ThreadID);
                if (ObjThreadLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjThreadLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                JObject getpostjson = new JObject();
                getpostjson.Add("ThreadId", ThreadID);
                getpostjson.Add("UserID", UserID);
                getpostjson.Add("RefreshDateTime", RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    ThreadDetails = await ThreadinfoApiServices.GetThreadDetailsAPI(getpostjson, ApiConstants.GetUserDoctorThreadPostList);
                    if (ThreadDetails.IsSuccessful && ThreadDetails.objReportNowPostList.Count > 0)
                    {
                        await LastRefreshDBServices.UpdatePatientThreadLastRefreshApi(new patientthreadrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            ThreadID = ThreadID,
                            RefreshDateTime = ThreadDetails.objReportNowPostList[0].RefreshDateTime
                        });
                        IFolder Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ThreadPhotos");
                        InsertStatus = await ThreadinfoDBServices.InsertThreadDetailsDB(ThreadDetails, Ifolder);
                        if (ThreadDetails.objTextPostedList.Count > 0)
                        {
                            await ThreadinfoDBServices.InsertThreadTexttoDb(ThreadDetails.objTextPostedList);
                        }
                        if (ThreadDetails.objVideoPostedList.Count > 0)
                        {
                            await ThreadinfoDBServices.InsertThreadVideoDB(ThreadDetails.objVideoPostedList, Ifolder);
                        }
                        if (ThreadDetails.objAudioPostedList.Count > 0)
                        {
                            await ThreadinfoDBServices.InsertThreadAudioDetailsDB(ThreadDetails.objAudioPostedList, Ifolder);
                        }
                        if (ThreadDetails.objPhotoPostedList.Count > 0)
                        {
                            await ThreadinfoDBServices.InsertPhotoThreadDB(ThreadDetails.objPhotoPostedList, Ifolder);
                        }
                        if (ThreadDetails.ObjMyReportList.Count > 0)
                        {
                            await ThreadinfoDBServices.InsertReportThreadDB(ThreadDetails.ObjMyReportList);
                        }
                        if (ThreadDetails.ObjMyPrescriptionsList.Count > 0)
                        {
                            await ThreadinfoDBServices.InsertPrescriptionDB(ThreadDetails.ObjMyPrescriptionsList);
                        }
                        await GetThreadDetailsFromDb(ThreadID);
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
            return InsertStatus;
        }

        public async void UpdateStatustoClose()
        {
            try
            {
                var answer = await DisplayAlert(AppResources.alert, AppResources.clodisalert, AppResources.yes, AppResources.no);
                if (answer && ThreadID > 0)
                {
                    JObject payload = new JObject();
                    payload.Add("ThreadID", ThreadID);
                    payload.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        cnt_actBackgnd.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_loader.IsVisible = ai_loader.IsEnabled = ai_loader.IsRunning = true;
                        Response = await DoctorinfoApiServices.SaveDoctorDetails(payload, ApiConstants.UpdateThreadasClose);
                        ai_loader.IsVisible = ai_loader.IsRunning = ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        if (Response.IsSuccessful)
                        {
                            await App.Database.DBConnection().ExecuteAsync("update threadslist set ActiveStatus = 4, ActiveStatusName = 'Pending Closure' where ThreadID = ?", ThreadID);
                            StatusID = 4;
                            grid_status.IsVisible = true;
                            grid_chat.IsVisible = false;
                            lbl_status.Text = AppResources.thpendclosemsg;
                            InActiveThreadView();
                            await DisplayAlert(AppResources.success, AppResources.closdissucale, AppResources.ok);
                        }
                        else
                        {
                            await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert(AppResources.failed, AppResources.closdisfaiale, AppResources.ok);
            }
        }

        public async Task<bool> GetDisReplyByDoctor(int threadid)
        {
            bool result = false;
            try
            {
                JObject json = new JObject();
                json.Add("ThreadID", threadid);
                json.Add("UserId", ApiConstants.LoginDoctorID);
                json.Add("RoleID", ApiConstants.LoginDoctorRoleID);
                ThreadDetailsModel ReplyDetails = await ThreadinfoApiServices.GetDoctorThreadRepAPI(json, ApiConstants.GetDoctorThreadReply);
                if (ReplyDetails.IsSuccessful && ReplyDetails.ObjDoctorAssignedList != null && ReplyDetails.ObjDoctorAssignedList.Count > 0)
                {
                    AssigntoDoctor = ReplyDetails.ObjDoctorAssignedList[0].AssignToDoctor;
                    await App.Database.DBConnection().ExecuteAsync("update threadslist set AssignToDoctor = ? where ThreadID = ?", AssigntoDoctor, threadid);
                    if (AssigntoDoctor != 0)
                    {
                        ActiveThreadView();
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return result;
        }
    }
}

using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBInterfaces;

namespace ZenbeNo.XAML
{
    //The patient dashboard's video of a thread post: plays it in the Android VideoPage; back returns to the dashboard.
    public class VideoPreview : ContentPage
    {
        public int currentposition, UserID, ThreadID, PostID;
        public string ViewName = "";
        bool started;

        public VideoPreview(int position, int userid, int threadid, int postid, string name)
        {
            currentposition = position;
            UserID = userid;
            ThreadID = threadid;
            PostID = postid;
            ViewName = name;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!started && Device.RuntimePlatform == Device.Android)
            {
                started = true;
                DependencyService.Get<IAndroidToast>().StartVideoActivity(currentposition, UserID, ThreadID, PostID, ViewName);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ApiConstants.ThreadID = ThreadID;
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UserID, "ThreadView")), false);
            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using Android.Media;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    //Plays an audio of a thread post ("ThreadAudio", fetched through Master/GetBlobUrl the first time) or of the reply being
    //written ("ThreadAddAudio"); back returns to the thread or to the reply page.
    public partial class AudioPreview : ContentPage
    {
        public int currentposition, UserID, ThreadID, PostID;
        public string ViewName = "";
        string AudioPath = "";
        MediaPlayer Aplayer;

        public AudioPreview(int position, int userid, int threadid, int postid, string name)
        {
            InitializeComponent();
            currentposition = position;
            UserID = userid;
            ThreadID = threadid;
            PostID = postid;
            ViewName = name;
            imv_back.Clicked += (s, e) =>
            {
                OnBackButtonPressed();
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (ViewName == "ThreadAddAudio")
            {
                if (currentposition < ApiConstants.AddAudioPhoto.Count)
                {
                    AudioPath = ApiConstants.AddAudioPhoto[currentposition].AudioPath;
                }
            }
            else if (ViewName == "ThreadAudio")
            {
                List<threadaudiopostlist> AudioList = await ThreadinfoDBServices.GetThreadAudioDetailsByPostID(PostID);
                if (currentposition < AudioList.Count)
                {
                    var audio = AudioList[currentposition];
                    if (!string.IsNullOrEmpty(audio.LargeImageFilePath))
                    {
                        AudioPath = audio.LargeImageFilePath;
                    }
                    else if (CheckInternet.IsConnecttoNET())
                    {
                        JObject jo = new JObject();
                        jo.Add("FileName", audio.AudioURL);
                        jo.Add("EntityType", "Audio");
                        var AudioFullURL = await CommonMethods.BlobURLFetch(jo, ApiConstants.GetBlobUrl);
                        if (AudioFullURL != null && AudioFullURL != "")
                        {
                            var folder = await PCLImageFilePath.CreateLargeImagesFolder("ThreadAudios");
                            AudioPath = await PCLImageFilePath.StoreURLVideoLocally(folder, AudioFullURL);
                            await App.Database.DBConnection().ExecuteAsync("update threadaudiopostlist set LargeImageFilePath = ? where AudioPostID = ?", AudioPath, audio.AudioPostID);
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            lbl_audio.Text = System.IO.Path.GetFileName(AudioPath);
        }

        void OnPlayClicked(object sender, EventArgs e)
        {
            try
            {
                if (Aplayer != null && Aplayer.IsPlaying)
                {
                    StopAudio();
                }
                else
                {
                    Aplayer = new MediaPlayer();
                    Aplayer.SetDataSource(AudioPath);
                    Aplayer.Prepare();
                    Aplayer.Start();
                    btn_play.Text = "Stop";
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                DisplayAlert(AppResources.alert, AppResources.unaaudialert, AppResources.ok);
            }
        }

        void StopAudio()
        {
            if (Aplayer != null)
            {
                Aplayer.Stop();
                Aplayer.Release();
                Aplayer = null;
            }
            btn_play.Text = "Play";
        }

        protected override bool OnBackButtonPressed()
        {
            StopAudio();
            ToolbarItems.Clear();
            Navigation.PopModalAsync();
            if (ViewName == "ThreadAddAudio")
            {
                Navigation.PushModalAsync(new NavigationPage(new ThreadPostReplyView(ThreadID, UserID, "", ViewName)), false);
            }
            return true;
        }
    }
}

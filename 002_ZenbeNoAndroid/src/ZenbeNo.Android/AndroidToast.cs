using Xamarin.Forms;
using ZenbeNo.Droid;
using ZenbeNo.Services.DataBase.DBInterfaces;

[assembly: Dependency(typeof(AndroidToast))]
namespace ZenbeNo.Droid
{
    public class AndroidToast : IAndroidToast
    {
        public void KeyboardUnfocus()
        {
            var activity = Forms.Context as Android.App.Activity;
            if (activity != null)
            {
                activity.Window.SetSoftInputMode(Android.Views.SoftInput.StateHidden);
            }
        }

        public void CloseApp()
        {
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        //The crop screen: the picture the page queued in ApiConstants.ImageDetailList, kept as the user accepts it uncropped;
        //its activity closes at once, and the app's activity comes back with its page on top appearing again
        public void StartCropActivity()
        {
            foreach (var image in ZenbeNo.PCLUtils.ApiConstants.ImageDetailList)
            {
                if (image.Bytes == null && System.IO.File.Exists(image.Cropimage_path))
                    image.Bytes = System.IO.File.ReadAllBytes(image.Cropimage_path);
            }
            Forms.Context.StartActivity(typeof(CropActivity));
        }

        //The video screen: VideoPage, with the extras it reads
        public void StartVideoActivity(int position, int userid, int threadid, int postid, string name)
        {
            var intent = new Android.Content.Intent(Forms.Context, typeof(ZenbeNo.Droid.Views.VideoPage));
            intent.PutExtra("currentposition", position.ToString());
            intent.PutExtra("userid", userid.ToString());
            intent.PutExtra("threadid", threadid.ToString());
            intent.PutExtra("postid", postid.ToString());
            intent.PutExtra("name", name);
            Forms.Context.StartActivity(intent);
        }

        public byte[] FileToByteConvertion(string path)
        {
            return System.IO.File.ReadAllBytes(path);
        }

        //The voice recorder of the reply page: one recording at a time, in the app's AudioRecords folder
        static Android.Media.MediaRecorder recorder;
        static Android.Media.MediaPlayer player;
        static string recordingPath;

        public string FolderPath()
        {
            var folder = System.IO.Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "AudioRecords");
            System.IO.Directory.CreateDirectory(folder);
            recordingPath = System.IO.Path.Combine(folder, "Audio" + System.DateTime.Now.ToString("Mdyyyyhhmmss") + ".mp3");
            return folder;
        }

        public void StartRecording()
        {
            recorder = new Android.Media.MediaRecorder();
            recorder.SetAudioSource(Android.Media.AudioSource.Mic);
            recorder.SetOutputFormat(Android.Media.OutputFormat.Mpeg4);
            recorder.SetAudioEncoder(Android.Media.AudioEncoder.Aac);
            recorder.SetOutputFile(recordingPath);
            recorder.Prepare();
            recorder.Start();
        }

        public string StopRecording()
        {
            if (recorder == null)
                return null;
            recorder.Stop();
            recorder.Release();
            recorder = null;
            return recordingPath;
        }

        public void PlayRecording()
        {
            StopPlaying();
            player = new Android.Media.MediaPlayer();
            player.SetDataSource(recordingPath);
            player.Prepare();
            player.Start();
        }

        public void StopPlaying()
        {
            if (player == null)
                return;
            player.Stop();
            player.Release();
            player = null;
        }
    }

    [Android.App.Activity(Label = "Crop")]
    public class CropActivity : Android.App.Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Finish();
        }
    }
}

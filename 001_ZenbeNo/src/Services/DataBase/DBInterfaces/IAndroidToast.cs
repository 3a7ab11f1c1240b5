namespace ZenbeNo.Services.DataBase.DBInterfaces
{
    //Android services the shared pages reach through DependencyService
    public interface IAndroidToast
    {
        void KeyboardUnfocus();
        void CloseApp();
        void StartCropActivity();
        void StartVideoActivity(int position, int userid, int threadid, int postid, string name);
        byte[] FileToByteConvertion(string path);
        string FolderPath();
        void StartRecording();
        string StopRecording();
        void PlayRecording();
        void StopPlaying();
    }
}

using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace ZenbeNo.Tests
{
    //Jobs J51-J54 and J61: the doctor's discussion threads, run from the start on the device stand-in. Every test starts a
    //fresh API replacement: the seed holds one active thread (Ravi Kumar, "Chest discomfort after walking"), which these
    //tests reply to and close.
    public class ThreadsTests
    {
        //log in 9876543210/1234 (the home page)
        static readonly string[] Login =
        {
            "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4",
            "tap btn_signin",
        };

        //log in and open the thread, then its reply page
        static readonly string[] OpenReply = Login.Concat(new[] { "tap lv_ActiveList 0", "tap imv_attach" }).ToArray();

        //a photo from the gallery goes through the crop screen and shows when the reply page comes back from it
        static readonly string[] AddPhoto = { "tap imv_cameraicon", "tap imv_gallery" };
        static readonly string[] AddVideo = { "tap imv_cameraicon", "tap imv_vidgallery" };
        static readonly string[] RecordAudio = { "tap imv_speakicon", "tap imv_micgreen", "tap imv_micgreen", "tap btn_save" };

        static string Run(params string[][] parts)
        {
            Phone.StartApi();
            return Phone.Run(Phone.NewPhone(), parts.SelectMany(p => p).ToArray());
        }

        //the last printed screen
        static string LastScreen(string output)
        {
            var i = output.LastIndexOf("== ");
            return i < 0 ? output : output.Substring(i);
        }

        //the screen printed after the n-th run of a command
        static string ScreenAfter(string output, string command, int n = 1)
        {
            var i = -1;
            for (var k = 0; k < n; k++)
                i = output.IndexOf("> " + command + "\n", i + 1);
            var end = output.IndexOf("\n> ", i + 1);
            return end < 0 ? output.Substring(i) : output.Substring(i, end - i);
        }

        static int Count(string text, string what)
        {
            return text.Split('\n').Count(l => l.StartsWith(what));
        }

        //the posts of the seeded thread as the API replacement keeps them
        static JsonObject Posts()
        {
            using (var client = new HttpClient())
            {
                var body = new StringContent("{\"ThreadId\":701,\"UserID\":201,\"RefreshDateTime\":\"\"}", Encoding.UTF8, "application/json");
                var answer = client.PostAsync(Phone.ApiUrl + "Today/GetReportNowInitialThreadsPostList", body).Result.Content.ReadAsStringAsync().Result;
                return (JsonObject)JsonNode.Parse(answer);
            }
        }

        [Fact]
        public void J51_DiscussionLists_AndClosingAThread()
        {
            var output = Run(Login, new[] { "show", "tap lv_ActiveList 0 btn_close", "tap btn_inactive", "show" });
            var home = output.Substring(0, output.IndexOf("> tap lv_ActiveList 0 btn_close"));
            Assert.Contains("lv_ActiveList [ListView] (1 rows)", LastScreen(home));
            Assert.Contains("Ravi Kumar | Close | Chest discomfort after walking", LastScreen(home));
            Assert.Contains("ALERT: Alert | Do you want to close this discussion? | Yes / No", output);
            Assert.Contains("ALERT: Success | Discussion closed successfully | OK", output);
            var screen = LastScreen(output);
            Assert.Contains("lv_InActiveList [ListView] (1 rows)", screen);
            Assert.Contains("Ravi Kumar | Pending Closure | Chest discomfort after walking", screen);
        }

        [Fact]
        public void J51_ClosedThread_OpensWithoutReplyBox()
        {
            var output = Run(Login, new[] { "tap lv_ActiveList 0 btn_close", "tap btn_inactive", "tap lv_InActiveList 0", "show" });
            var screen = LastScreen(output);
            Assert.Contains("== ThreadPostView", screen);
            Assert.Contains("lbl_status [Label] This discussion is pending closure", screen);
            Assert.Contains("grid_chat [StackLayout] (hidden)", screen);
            Assert.Contains("toolbar: Back", screen);
        }

        [Fact]
        public void J52_ReadAThread_ReplyWithText_SeenAfterRestart()
        {
            Phone.StartApi();
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, Login.Concat(new[] { "tap lv_ActiveList 0", "show", "tap imv_send",
                "type cent_msg Please come in for an ECG tomorrow", "tap imv_send", "show" }).ToArray());
            var opened = LastScreen(output.Substring(0, output.IndexOf("> tap imv_send")));
            Assert.Contains("== ThreadPostView", opened);
            Assert.Contains("[0] Ravi Kumar | I feel tightness in my chest after walking", opened);
            Assert.Contains("ALERT: Alert | Please enter a message | OK", output);
            var screen = LastScreen(output);
            Assert.Contains("lv_thread [ListView] (2 rows)", screen);
            Assert.Contains("[1] Dr. Anita Rao | Please come in for an ECG tomorrow", screen);
            Assert.Contains("cent_msg [Entry] (empty)", screen);

            output = Phone.Run(phone, "tap lv_ActiveList 0", "show");
            screen = LastScreen(output);
            Assert.Contains("[1] Dr. Anita Rao | Please come in for an ECG tomorrow", screen);
        }

        [Fact]
        public void J52_EmptyReply_IsRefused()
        {
            var output = Run(Login, new[] { "tap lv_ActiveList 0", "type cent_msg ", "tap imv_send", "show" });
            Assert.Contains("ALERT: Alert | Please enter a message | OK", output);
            Assert.Contains("lv_thread [ListView] (1 rows)", LastScreen(output));
        }

        //The patient posts their seeded report (dated "dd-MM-yyyy" by the API) to the thread; the doctor opens it from the post
        [Fact]
        public void J52_ReportPostedByThePatient_OpensFromThePost()
        {
            Phone.StartApi();
            using (var client = new HttpClient())
            {
                var body = new StringContent("{\"ThreadID\":701,\"UserId\":201,\"RoleID\":1,\"objTextPostedList\":[{\"Text\":\"Here is my report\"}],\"ObjTodayReports\":[{\"EntityID\":608}]}", Encoding.UTF8, "application/json");
                client.PostAsync(Phone.ApiUrl + "Today/SaveNewPostThreadDetails", body).Result.EnsureSuccessStatusCode();
            }
            var output = Phone.Run(Phone.NewPhone(), Login.Concat(new[] { "tap lv_ActiveList 0", "tap lv_thread 1 imv_report", "show" }).ToArray());
            Assert.DoesNotContain("UNHANDLED", output);
            var screen = LastScreen(output);
            Assert.StartsWith("== PatientReportDetails", screen);
            Assert.Contains("lv_reporList [ListView] (1 rows)", screen);
        }

        [Fact]
        public void J53_ReplyWithPhotoVideoAndAudio()
        {
            var output = Run(OpenReply, AddPhoto, new[] { "show" }, AddVideo, RecordAudio, new[] { "type cent_entertext Here are my notes", "show", "tap imv_send", "show",
                "tap imv_attach", "type cent_entertext No photo here", "show", "tap imv_send" });
            Assert.Equal(1, Count(ScreenAfter(output, "show", 1), "imv_threadimg [Image] "));
            var reply = ScreenAfter(output, "show", 2);
            Assert.Contains("== ThreadPostReplyView", reply);
            Assert.Equal(1, Count(reply, "imv_threadimg [Image] "));
            Assert.Equal(1, Count(reply, "imv_threadvideo [Image] "));
            Assert.Equal(1, Count(reply, "imv_threadaudio [Image] "));
            Assert.Contains("ALERT: Success | Message sent successfully | OK", output);
            var screen = ScreenAfter(output, "show", 3);
            Assert.Contains("== ThreadPostView", screen);
            Assert.Contains("[1] Dr. Anita Rao | Here are my notes", screen);
            Assert.Equal(0, Count(ScreenAfter(output, "show", 4), "imv_threadimg [Image] "));

            var posts = Posts();
            Assert.Single(posts["objPhotoPostedList"].AsArray());
            var notes = posts["objTextPostedList"].AsArray().First(t => (string)t["Text"] == "Here are my notes");
            Assert.Equal((int)notes["PostId"], (int)posts["objPhotoPostedList"][0]["PostID"]);
            Assert.Single(posts["objVideoPostedList"].AsArray());
            Assert.Single(posts["objAudioPostedList"].AsArray());
            Assert.False(string.IsNullOrEmpty((string)posts["objVideoPostedList"][0]["VideoThumbnailBytes"]));
        }

        [Fact]
        public void J53_NothingEntered_IsRefused()
        {
            var output = Run(OpenReply, new[] { "tap imv_send", "show" });
            Assert.Contains("ALERT: Alert | Message cannot be empty | OK", output);
            Assert.Contains("== ThreadPostReplyView", LastScreen(output));
        }

        [Fact]
        public void J53_BackWithTypedText_AsksBeforeDiscarding()
        {
            var output = Run(OpenReply, new[] { "type cent_entertext Draft note", "answer false", "tap Back", "show", "type cent_entertext ", "tap Back", "show" });
            Assert.Equal(1, Count(output, "ALERT: Alert | Do you want to close without saving?"));
            var kept = ScreenAfter(output, "show", 1);
            Assert.Contains("== ThreadPostReplyView", kept);
            Assert.Contains("cent_entertext [Entry] Draft note", kept);
            Assert.Contains("== ThreadPostView", LastScreen(output));
        }

        [Fact]
        public void J53_ThirdVideo_IsRefused()
        {
            var output = Run(OpenReply, AddVideo, AddVideo, AddVideo, new[] { "show" });
            Assert.Contains("ALERT: Alert | You can add only two videos | OK", output);
            Assert.Equal(2, Count(LastScreen(output), "imv_threadvideo [Image] "));
        }

        [Fact]
        public void J53_ClosingTheRecorder_AsksToAddOrDiscard()
        {
            var output = Run(OpenReply, new[] { "tap imv_speakicon", "tap imv_micgreen", "tap imv_micgreen", "answer false", "tap imv_close", "show" });
            Assert.Contains("ALERT: Alert | Do you want to add or discard the recorded audio?", output);
            var screen = LastScreen(output);
            Assert.Equal(0, Count(screen, "imv_threadaudio [Image] "));
            Assert.Contains("fr_micrecord [Frame] (hidden)", screen);
        }

        [Fact]
        public void J53_PostedAudio_PlaysInAudioPreview()
        {
            var output = Run(OpenReply, RecordAudio, new[] { "tap imv_send", "tap lv_thread 1 imv_audio", "tap btn_play", "show", "back", "show" });
            var preview = ScreenAfter(output, "show");
            Assert.Contains("== AudioPreview", preview);
            Assert.Matches(@"lbl_audio \[Label\] \S+", preview);
            Assert.Contains("btn_play [Button] Stop", preview);
            Assert.Contains("== ThreadPostView", LastScreen(output));
        }

        [Fact]
        public void J54_ViewThreadPhotosFullScreen_PrevNext()
        {
            var output = Run(OpenReply, AddPhoto, new[] { "tap imv_cameraicon", "tap imv_camera", "show", "tap imv_send",
                "tap lv_thread 1 imv_photo", "show", "tap lbl_next", "tap Back", "show" });
            Assert.Equal(2, Count(ScreenAfter(output, "show", 1), "imv_threadimg [Image] "));
            var first = ScreenAfter(output, "show", 2);
            Assert.Contains("== ThreadLargeImagePreview \"DISCUSSION PHOTO PREVIEW\"", first);
            Assert.Matches(@"imv_large \[Image\] \S+LargeImages/\S+", first);
            Assert.Contains("lbl_prev [Button] Previous (hidden)", first);
            Assert.Contains("lbl_next [Button] Next\n", first);
            var next = ScreenAfter(output, "tap lbl_next");
            Assert.Contains("lbl_prev [Button] Previous\n", next);
            Assert.Contains("lbl_next [Button] Next (hidden)", next);
            var image = System.Text.RegularExpressions.Regex.Match(first, @"imv_large \[Image\] (\S+)").Groups[1].Value;
            Assert.DoesNotContain(image, next);
            Assert.Contains("== ThreadPostView", LastScreen(output));
        }

        [Fact]
        public void J54_PhotoOfTheReply_CanBeDeleted()
        {
            var output = Run(OpenReply, AddPhoto, new[] { "tap imv_threadimg", "show", "tap Delete", "show" });
            var preview = ScreenAfter(output, "show");
            Assert.Contains("== ThreadLargeImagePreview", preview);
            Assert.Contains("toolbar: Delete | Back", preview);
            Assert.Contains("ALERT: Alert | Do you want to delete this photo? | Yes / No", output);
            var screen = LastScreen(output);
            Assert.Contains("== ThreadPostReplyView", screen);
            Assert.Equal(0, Count(screen, "imv_threadimg [Image] "));
        }

        [Fact]
        public void J61_PlayThreadVideo_StepToNext()
        {
            var output = Run(OpenReply, AddVideo, AddVideo, new[] { "type cent_entertext Two videos", "tap imv_send",
                "tap lv_thread 1 imv_video", "show", "tap lblnext", "show" });
            var first = ScreenAfter(output, "show", 1);
            Assert.Contains("== VideoPage (activity) ==", first);
            Assert.Matches(@"VideoView_ \[VideoView\] \S+\.mp4 \(playing\)", first);
            Assert.Contains("lblprev [Button] Previous (hidden)", first);
            Assert.DoesNotContain("lblnext [Button] Next (hidden)", first);
            Assert.Contains("ll_delete [ImageView] (hidden)", first);
            var next = ScreenAfter(output, "show", 2);
            Assert.DoesNotContain("lblprev [Button] Previous (hidden)", next);
            Assert.Contains("lblnext [Button] Next (hidden)", next);
            var video = System.Text.RegularExpressions.Regex.Match(first, @"VideoView_ \[VideoView\] (\S+)").Groups[1].Value;
            Assert.DoesNotContain(video, next);
        }

        [Fact]
        public void J61_VideoDeletedInAddMode_LeavesOneToPlayAndSend()
        {
            var output = Run(OpenReply, AddVideo, AddVideo, new[] { "type cent_entertext One video", "tap imv_threadvideo", "show", "tap ll_delete", "tap Yes",
                "show", "tap imv_threadvideo", "show", "tap ll_back", "tap imv_send" });
            var addMode = ScreenAfter(output, "show", 1);
            Assert.Contains("== VideoPage (activity) ==", addMode);
            Assert.DoesNotContain("ll_delete [ImageView] (hidden)", addMode);
            Assert.Contains("ALERT: Do you want to delete this video? |  | Yes, No", output);
            var reply = ScreenAfter(output, "show", 2);
            Assert.Contains("== ThreadPostReplyView", reply);
            Assert.Equal(1, Count(reply, "imv_threadvideo [Image] "));
            var deleted = System.Text.RegularExpressions.Regex.Match(addMode, @"VideoView_ \[VideoView\] (\S+)").Groups[1].Value;
            var other = ScreenAfter(output, "show", 3);
            Assert.Matches(@"VideoView_ \[VideoView\] \S+\.mp4 \(playing\)", other);
            Assert.DoesNotContain(deleted, other);
            Assert.Contains("ALERT: Success | Message sent successfully | OK", output);
            Assert.Single(Posts()["objVideoPostedList"].AsArray());
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ZenbeNo.Tests
{
    //Login, OTP, doctor home, side menu, notifications, PIN and phone number (jobs J1-J13, J22, J23, J55-J60)
    public class LoginHomeTests
    {
        static readonly string[] Login = {
            "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4", "tap btn_signin" };

        //The text of an AppResources key, as the app shows it
        static string T(string key)
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "ZenbeNo.sln")))
                dir = dir.Parent;
            var resx = XDocument.Load(Path.Combine(dir.FullName, "001_ZenbeNo", "src", "Resx", "AppResources.resx"));
            return resx.Root.Elements("data").First(d => (string)d.Attribute("name") == key).Element("value").Value;
        }

        static string[] With(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        //What the screen showed after the last command
        static string Last(string output) => output.Substring(output.LastIndexOf("\n> ", StringComparison.Ordinal) + 1);

        //A fresh server (seed data) and a new phone logged in with the given commands after the login
        static string LoggedIn(params string[] commands)
        {
            Phone.StartApi();
            return Phone.Run(Phone.NewPhone(), With(Login, commands));
        }

        [Fact]
        public void J59_StartShowsLoginPage()
        {
            var output = Phone.Run(Phone.NewPhone(), "show");
            Assert.StartsWith("== LoginPage", output.TrimStart());
            Assert.Contains("cent_loginid [Entry] (empty)", output);
            Assert.Contains("btn_signin [Button]", output);
        }

        [Fact]
        public void J1_LoginOpensDoctorHome()
        {
            var output = LoggedIn("show");
            Assert.Contains("== MasterPageDetail", Last(output));
            Assert.Contains("toolbar: DR. ANITA RAO", Last(output));
        }

        [Fact]
        public void J1_NineDigitLoginIdIsRefused()
        {
            var output = Phone.Run(Phone.NewPhone(), "type cent_loginid 987654321", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4", "tap btn_signin");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("plsenloginid"), output);
            Assert.Contains("== LoginPage", Last(output));
        }

        [Fact]
        public void J1_EmptyPinBoxIsRefused()
        {
            var output = Phone.Run(Phone.NewPhone(), "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinfour 4", "tap btn_signin");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("plsenterpin"), output);
        }

        [Fact]
        public void J1_WrongPinIsRefusedAndClearsTheForm()
        {
            var output = Phone.Run(Phone.NewPhone(), "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 5", "tap btn_signin");
            Assert.Contains("ALERT: " + T("invaliduser") + " | " + T("mopialert"), output);
            Assert.Contains("cent_loginid [Entry] (empty)", Last(output));
            Assert.Contains("cent_pinfour [Entry] (empty)", Last(output));
        }

        [Fact]
        public void J1_SecondStartSkipsTheForm()
        {
            Phone.StartApi();
            var phone = Phone.NewPhone();
            Phone.Run(phone, Login);
            var output = Phone.Run(phone, "show");
            Assert.StartsWith("== MasterPageDetail", output.TrimStart());
        }

        [Fact]
        public void J2_ForgotPinSendsThePin()
        {
            var output = Phone.Run(Phone.NewPhone(), "tap lbl_resendpin", "type cent_loginid 9876543210", "tap btn_send");
            Assert.Contains("== ResendPinPage", output);
            Assert.Contains("ALERT: " + T("success") + " | " + T("pinsentregmobalert"), output);
            Assert.Contains("== LoginPage", Last(output));
        }

        [Fact]
        public void J2_ForgotPinOfUnknownNumberShowsTheServerError()
        {
            var output = Phone.Run(Phone.NewPhone(), "tap lbl_resendpin", "type cent_loginid 9000000009", "tap btn_send");
            Assert.Contains("ALERT: " + T("failed") + " | No account with this login ID", output);
            Assert.Contains("== ResendPinPage", Last(output));
        }

        [Fact]
        public void J3_J60_CredentialsSmsOnTheLoginPage()
        {
            var output = Phone.Run(Phone.NewPhone(), "sms AB-ABSMSC You have been registered as an IOU user, Credentials are... 9876543210 1234", "show");
            Assert.DoesNotContain("ERROR", output);
            //the code only keeps them in LoginPage.UserName/Password: nothing fills the form
            Assert.Contains("cent_loginid [Entry] (empty)", Last(output));
        }

        [Fact]
        public void J6_MyPatientsWithTheirActions()
        {
            var output = Last(LoggedIn("show"));
            Assert.Contains("My Patients  (1 Active Connections)", output);
            //the patients' names above their numbers, sorted by name
            Assert.Contains("[0] Arjun Mehta | +91 9123456782 | Connect | Reject", output);
            Assert.Contains("[1] Priya Sharma | +91 9123456781 | Reconnect | Remove", output);
            Assert.Contains("[2] Ravi Kumar | +91 9123456780 | Archive", output);
        }

        [Fact]
        public void J7_PendingPatientCannotBeOpened()
        {
            var output = LoggedIn("tap lv_patientsList 0");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("patcondealert"), output);
        }

        [Fact]
        public void J8_AcceptAConnectionRequest()
        {
            var output = LoggedIn("tap lv_patientsList 0 btn_add");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("conpatalert"), output);
            Assert.Contains(" | " + T("pataddalert"), output);
            Assert.Contains("[0] Arjun Mehta | +91 9123456782 | Archive", Last(output));
        }

        [Fact]
        public void J9_RejectAConnectionRequest()
        {
            var output = LoggedIn("tap lv_patientsList 0 btn_archive");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("rejpatalert"), output);
            Assert.Contains(" | " + T("rejpatsualert"), output);
            Assert.DoesNotContain("Arjun Mehta | +91 9123456782 | Connect", Last(output));
        }

        [Fact]
        public void J10_RemoveAnOtpPendingPatient()
        {
            var output = LoggedIn("tap lv_patientsList 1 btn_archive");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("patremoalert"), output);
            Assert.Contains(" | " + T("repatsualer"), output);
            Assert.DoesNotContain("9123456781", Last(output));
        }

        [Fact]
        public void J11_ArchiveAConnectedPatient()
        {
            var output = LoggedIn("tap lv_patientsList 2 btn_archive");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("arcpatalert"), output);
            Assert.Contains(" | " + T("arcpatsucale"), output);
            Assert.DoesNotContain("9123456780", Last(output));
        }

        [Fact]
        public void J12_ArchivedListAndReactivate()
        {
            var output = LoggedIn("tap lv_patientsList 2 btn_archive", "tap btn_inactive_arch", "tap lv_InActPatientList 0 btn_InAcconnect", "tap btn_active_arch");
            var archived = output.Substring(output.IndexOf("> tap btn_inactive_arch", StringComparison.Ordinal));
            Assert.Contains("[0] Ravi Kumar | +91 9123456780 | " + T("reconnect"), archived);
            Assert.Contains("ALERT: " + T("alert") + " | " + T("patrecoaler"), output);
            Assert.Contains(" | " + T("patrecosuale"), output);
            Assert.Contains("[2] Ravi Kumar | +91 9123456780 | Archive", Last(output));
        }

        [Fact]
        public void J13_SearchFromHomeFindsANewPatient()
        {
            var output = LoggedIn("type ent_search 9123456783", "tap imv_search");
            Assert.Contains("lv_searchpatiList [ListView] (1 rows)", Last(output));
            Assert.Contains("[0] Meena Iyer | +919123456783 | Connect", Last(output));
        }

        [Fact]
        public void J13_SearchFromHomeChecksTheDigitsThenMyOwnPatients()
        {
            var output = LoggedIn("type ent_search 91234", "tap imv_search", "type ent_search 9123456780", "tap imv_search");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("plstendignumalert"), output);
            Assert.Contains("lv_checkpatList [ListView] (1 rows)", Last(output));
            Assert.Contains("[0] Ravi Kumar | +91 9123456780 | Archive", Last(output));
            Assert.DoesNotContain("lv_searchpatiList [ListView] (1 rows)", Last(output));
        }

        [Fact]
        public void J13_SearchWithNineDigitsIsRefused()
        {
            var output = LoggedIn("tap lv_patientsList 2", "tap imv_next", "type ent_search 912345678", "tap imv_search");
            Assert.Contains("== DashboardPage", output);
            Assert.Contains("ALERT: " + T("alert") + " | " + T("plstendignumalert"), output);
        }

        [Fact]
        public void J4_ConnectAPatientWithAnOtp()
        {
            var output = LoggedIn("tap lv_patientsList 1 btn_add");
            Assert.Contains("ALERT: " + T("alert") + " | " + T("conpatalert"), output);
            Assert.Contains("== SendOTPPopup", Last(output));
            Assert.Contains("cent_otpno [Entry] (empty)", Last(output));
        }

        [Fact]
        public void J5_EnterAndResendTheOtp()
        {
            var output = LoggedIn("tap lv_patientsList 1 btn_add", "tap btn_add", "type cent_otpno 0000", "tap btn_add", "tap lbl_resend", "tap lbl_cancel");
            Assert.Contains(" | " + T("entotplert"), output);
            Assert.Contains("Invalid OTP. Please enter the OTP the patient received", output);
            Assert.Contains(" | " + T("otpsucalert"), output);
            Assert.Contains("== MasterPageDetail", Last(output));
        }

        [Fact]
        public void J5_WrongOtpClearsTheField()
        {
            var output = LoggedIn("tap lv_patientsList 1 btn_add", "type cent_otpno 0000", "tap btn_add");
            Assert.Contains("cent_otpno [Entry] (empty)", Last(output));
            Assert.Contains("== SendOTPPopup", Last(output));
        }

        [Fact]
        public void J22_SideMenuShowsTheDoctorAndOpensItsPages()
        {
            var output = LoggedIn("menu", "tap lbl_changepwd");
            var menu = output.Substring(output.IndexOf("> menu", StringComparison.Ordinal));
            Assert.Contains("== MasterPageMaster", menu);
            Assert.Contains("lbl_username [Label] DR. ANITA RAO", menu);
            Assert.Contains("9876543210", menu);
            Assert.Contains("== ChangePassword", Last(output));
            Assert.Contains("== ChangePhoneNumber", Phone.Run(Phone.NewPhone(), With(Login, new[] { "menu", "tap lbl_changephone" })));
        }

        //A doctor without a photo: each tap on the menu's photo opens one camera/gallery popup, also after the menu appeared again
        [Fact]
        public void J22_PhotoTapOpensOnePopup()
        {
            var seed = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Phone.SeedFile));
            seed["tables"]["doctors"][0]["PhotoPath"] = "";
            var file = Path.GetTempFileName();
            File.WriteAllText(file, seed.ToJsonString());
            Phone.StartApi(file);
            var output = Phone.Run(Phone.NewPhone(), With(Login, new[] { "menu", "wait 2000", "tap img_profile", "tap imv_close_cam", "wait 2000", "tap img_profile", "tap imv_close_cam" }));
            Assert.StartsWith("== MasterPageMaster", Last(output).Substring(Last(output).IndexOf("\n") + 1));
        }

        [Fact]
        public void J23_HomeToolbarOnATabletLogsOut()
        {
            Environment.SetEnvironmentVariable("ZENBENO_IDIOM", "Tablet");
            try
            {
                var output = LoggedIn("show", "tap logout");
                Assert.Contains("toolbar: DR. ANITA RAO", output);
                Assert.Contains("| logout | Bell", output);
                Assert.Contains("== LoginPage", Last(output));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZENBENO_IDIOM", null);
            }
        }

        [Fact]
        public void J23_PhoneToolbarByTextAndByIcon()
        {
            var output = LoggedIn("tap DR. ANITA RAO");
            Assert.Contains("toolbar: DR. ANITA RAO | default_white.png | logout_white.png", output);
            Assert.Contains("== DoctorProfile", Last(output));
            var logout = Phone.Run(Phone.NewPhone(), With(Login, new[] { "tap logout_white.png" }));
            Assert.Contains("ALERT: Alert | Do you want to logout? | Yes / No", logout);
            Assert.Contains("== LoginPage", Last(logout));
        }

        [Fact]
        public void J57_LogoutShowsTheFormAgain()
        {
            Phone.StartApi();
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, With(Login, new[] { "menu", "tap lbl_logout" }));
            Assert.Contains("ALERT: Alert | Do you want to logout? | Yes / No", output);
            Assert.Contains("== LoginPage", Last(output));
            Assert.StartsWith("== LoginPage", Phone.Run(phone, "show").TrimStart());
        }

        [Fact]
        public void J58_NotificationsFromTheBell()
        {
            Environment.SetEnvironmentVariable("ZENBENO_IDIOM", "Tablet");
            try
            {
                Phone.StartApi();
                var phone = Phone.NewPhone();
                var output = Phone.Run(phone, With(Login, new[] { "tap Bell", "tap imv_back" }));
                var list = output.Substring(output.IndexOf("> tap Bell", StringComparison.Ordinal));
                Assert.Contains("== NotificationsListPage", list);
                Assert.Contains("Ravi Kumar has connected with you.", list);
                Assert.Contains("Ravi Kumar has posted a text in discussion with title Chest discomfort after walking", list);
                Assert.Contains("== MasterPageDetail", Last(output));
                //a later start lists what the phone keeps
                var again = Last(Phone.Run(phone, "tap Bell"));
                Assert.Contains("lv_notifyList [ListView] (2 rows)", again);
                Assert.Contains("Ravi Kumar has connected with you.", again);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZENBENO_IDIOM", null);
            }
        }

        [Fact]
        public void J55_ChangePinLogsOutAndOnlyTheNewPinWorks()
        {
            Phone.StartApi();
            try
            {
                var phone = Phone.NewPhone();
                var output = Phone.Run(phone, With(Login, new[] { "menu", "tap lbl_changepwd", "type cent_oldpassw 1234", "type cent_newpassw 4321", "type cent_Cfmewpassw 4321", "tap btn_save" }));
                Assert.Contains("ALERT: " + T("success") + " | " + T("pinchsucalert"), output);
                Assert.Contains("== LoginPage", Last(output));
                Assert.Contains("ALERT: " + T("invaliduser"), Phone.Run(phone, Login));
                var again = Phone.Run(phone, "type cent_loginid 9876543210", "type cent_pinone 4", "type cent_pintwo 3", "type cent_pinthree 2", "type cent_pinfour 1", "tap btn_signin");
                Assert.Contains("== MasterPageDetail", Last(again));
            }
            finally
            {
                //the other tests log in with the seeded credentials
                Phone.StartApi();
            }
        }

        [Fact]
        public void J55_ChangePinRules()
        {
            var output = LoggedIn("menu", "tap lbl_changepwd",
                "type cent_oldpassw 1111", "tap btn_save",
                "type cent_oldpassw 1234", "type cent_newpassw 4321", "type cent_Cfmewpassw 4322", "tap btn_save",
                "type cent_newpassw 1234", "type cent_Cfmewpassw 1234", "tap btn_save",
                "type cent_newpassw 432", "tap btn_save");
            Assert.Contains(" | " + T("ploldpinalert"), output);
            Assert.Contains(" | " + T("nomancpinalert"), output);
            Assert.Contains(" | " + T("oldnnewpinalert"), output);
            Assert.Contains(" | " + T("pldigitpinalert"), output);
            Assert.Contains("== ChangePassword", Last(output));
        }

        [Fact]
        public void J56_ChangePhoneNumberLogsOutAndTheNewNumberLogsIn()
        {
            Phone.StartApi();
            try
            {
                var phone = Phone.NewPhone();
                var output = Phone.Run(phone, With(Login, new[] { "menu", "tap lbl_changephone", "type cent_oldphno 9876543210", "pick cpic_countrycode 0", "type cent_newphno 9000000001", "pick cpic_countrycodecnfm 0", "type cent_cnfmphno 9000000001", "tap btn_save" }));
                Assert.Contains("ALERT: " + T("success") + " | " + T("sucphnoalert"), output);
                Assert.Contains("== LoginPage", Last(output));
                var again = Phone.Run(phone, "type cent_loginid 9000000001", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4", "tap btn_signin");
                Assert.Contains("== MasterPageDetail", Last(again));
            }
            finally
            {
                //the other tests log in with the seeded credentials
                Phone.StartApi();
            }
        }

        [Fact]
        public void J56_ChangePhoneNumberRules()
        {
            var output = LoggedIn("menu", "tap lbl_changephone",
                "type cent_oldphno 9123456789", "tap btn_save",
                "type cent_oldphno 9876543210", "pick cpic_countrycode 0", "type cent_newphno 9000000001", "pick cpic_countrycodecnfm 0", "type cent_cnfmphno 9000000002", "tap btn_save",
                "type cent_newphno 9876543210", "type cent_cnfmphno 9876543210", "tap btn_save");
            Assert.Contains(" | " + T("plprooldphalert"), output);
            Assert.Contains(" | " + T("newphmatalert"), output);
            Assert.Contains(" | " + T("olnnephalert"), output);
            Assert.Contains("== ChangePhoneNumber", Last(output));
        }
    }
}

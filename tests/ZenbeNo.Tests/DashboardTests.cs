using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace ZenbeNo.Tests
{
    //The patient dashboard (jobs J7, J14-J21)
    public class DashboardTests
    {
        //Each test starts from the API's seed
        public DashboardTests()
        {
            Phone.StartApi();
        }

        static readonly string[] Login = {
            "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4",
            "tap btn_signin",
        };

        //From the start: log in, open the connected patient (Ravi Kumar) from the home list, then the given commands
        static string[] FromDashboard(params string[] commands)
        {
            return Login.Concat(new[] { "tap lv_patientsList 2" }).Concat(commands).ToArray();
        }

        //What the last screen printed
        static string LastScreen(string output)
        {
            var at = output.LastIndexOf("\n== ", StringComparison.Ordinal);
            return at < 0 ? "" : output.Substring(at + 1);
        }

        static string Run(params string[] commands)
        {
            return Phone.Run(Phone.NewPhone(), FromDashboard(commands));
        }

        [Fact]
        public void J7_OpenTheConnectedPatient_ShowsTheDashboard()
        {
            var output = Run("show");
            var dashboard = LastScreen(output);
            Assert.StartsWith("== DashboardPage", dashboard);
            Assert.Contains("lbl_patname [Label] Ravi Kumar", dashboard);
        }

        [Fact]
        public void J14_Overview_ShowsWhatTheApiHolds()
        {
            var dashboard = LastScreen(Run("show"));
            Assert.Contains("lbl_phone [Label] +91 9123456780", dashboard);           //profile
            Assert.Contains("lbl_agename [Label] 47 Yr(s)", dashboard);
            Assert.Contains("Dr. Anita Rao | ", dashboard);                           //FAI
            Assert.Contains("| Chest discomfort on exertion", dashboard);
            Assert.Contains("[0] Lipid Profile |", dashboard);                         //report
            Assert.Contains("| Hypertension and raised LDL cholesterol", dashboard);  //prescription
            Assert.Contains("Tab ─ Metoprolol | 25 mg", dashboard);                   //medicine
            Assert.Contains("| Chest discomfort after walking |", dashboard);          //discussion
            Assert.Contains("lbl_hisbp [Label] 136/88 mmHg (High BP stage 1)", dashboard);  //BP: the latest reading
            Assert.Contains("lbl_hheight [Label] 172cm", dashboard);                  //BMI
            Assert.Contains("lbl_hisdiabet [Label] Fasting 112 / PP 168 mg/dL", dashboard);
            Assert.Contains("lbl_hischole [Label] Total 212 mg/dL", dashboard);
        }

        [Fact]
        public void J14_HealthTab_ShowsTheTiles()
        {
            var health = LastScreen(Run("tap btn_myheal", "show"));
            Assert.Contains("lbl_bmiheight [Label] 172cm", health);
            Assert.Contains("lbl_bmiweightcate [Label] Overweight", health);
            Assert.Contains("lbl_systolicvalue [Label] 136", health);
            Assert.Contains("lbl_diastolicvalue [Label] 88", health);
            Assert.Contains("lbl_fastingvalue [Label] 112", health);
            Assert.Contains("lbl_ldlvalue [Label] 138", health);
            Assert.Contains("lbl_issmokervalue [Label] No", health);
            Assert.Contains("lbl_consumptionname [Label] Occasionally", health);
            Assert.Contains("[0] Penicillin | Severe", health);
        }

        [Theory]
        [InlineData("tap imv_editbmi", "== PatientBMIPage")]
        [InlineData("tap imv_bmihistory", "== PatientBMIPage")]
        [InlineData("tap imv_bphistory", "== PatientBPPage")]
        [InlineData("tap imv_diabetichistory", "== PatientDiabeticPage")]
        [InlineData("tap imv_cholhistory", "== PatientCholesterolPage")]
        [InlineData("tap imv_edithabits", "== PatientHabitsPage")]
        [InlineData("tap imv_admorealegy", "== PatientAllergiesPage")]
        public void J14_HealthTiles_OpenTheirPages(string tap, string page)
        {
            Assert.StartsWith(page, LastScreen(Run("tap btn_myheal", tap, "show")));
        }

        //Each command separated by "|"
        [Theory]
        [InlineData("tap imv_mainaddrert", "== PatientReportDetails")]
        [InlineData("tap imv_mainaddprescri", "== PatientPrescriptionDetails")]
        [InlineData("tap imv_mainaddfininv", "== AddFinanInvePage")]
        [InlineData("tap imv_mainaddmedi", "== AddNewSchedulePage")]
        [InlineData("tap imv_patientphoto", "== LargeImageView")]
        [InlineData("tap lv_discusList 0", "== ThreadPostView")]
        [InlineData("tap btn_medicine|tap imv_calmedi", "== MedicineScheduleList")]
        [InlineData("tap btn_finidn|tap lv_faireplist 0", "== PatientReportDetails")]
        [InlineData("tap btn_finidn|tap lv_faipreslist 0", "== PatientPrescriptionDetails")]
        [InlineData("tap btn_finidn|tap lv_faimedilist 0", "== PatientMedicineDetails")]
        public void J14_IconsAndLinkedItems_OpenTheirPages(string taps, string page)
        {
            Assert.StartsWith(page, LastScreen(Run(taps.Split('|').Concat(new[] { "show" }).ToArray())));
        }

        [Fact]
        public void J14_PhoneIcon_DialsThePatient()
        {
            Assert.Contains("CALL: +91 9123456780", Run("tap imv_phone"));
        }

        [Fact]
        public void J14_HomeIcon_ReturnsToTheHomeList()
        {
            Assert.StartsWith("== MasterPageDetail", LastScreen(Run("tap imv_home", "show")));
        }

        [Fact]
        public void J15_Reports_LatestAndPast()
        {
            var output = Run("tap btn_rep", "show", "tap btn_pastre", "show");
            var latest = output.Substring(0, output.LastIndexOf("> tap btn_pastre", StringComparison.Ordinal));
            Assert.Contains("lv_latestreports [ListView] (1 rows)", LastScreen(latest));
            Assert.Contains("lbl_docname [Label] Dr. Anita Rao", LastScreen(latest));
            Assert.Contains("lv_pastreports [ListView] (0 rows)", LastScreen(output));
        }

        [Fact]
        public void J15_ReportPhoto_ShowsInTheStripAndOpensLarge()
        {
            var output = Run("tap btn_rep", "show", "tap imv_repoimage", "show");
            var report = output.Substring(0, output.LastIndexOf("> tap imv_repoimage", StringComparison.Ordinal));
            Assert.Contains("imv_repoimage [Image] ", LastScreen(report));
            Assert.StartsWith("== LargeImageSliderPreview", LastScreen(output));
            Assert.Contains("imv_large [Image] ", LastScreen(output));
            Assert.Contains("report608.png", LastScreen(output));
        }

        [Fact]
        public void J16_DeleteAReport_RemovesIt()
        {
            var output = Run("tap lv_reporList 0", "tap btn_repdelete", "show");
            Assert.Contains("ALERT: Alert | Do you want to delete this report?", output);
            Assert.Contains("ALERT: Success | Report deleted successfully", output);
            Assert.Contains("lv_reporList [ListView] (0 rows)", LastScreen(Run("show")));
        }

        [Fact]
        public void J17_Prescriptions_ActiveAndInactive()
        {
            var output = Run("tap btn_pres", "show", "tap btn_inactive", "show");
            var active = output.Substring(0, output.LastIndexOf("> tap btn_inactive", StringComparison.Ordinal));
            Assert.Contains("lv_activepres [ListView] (1 rows)", LastScreen(active));
            Assert.Contains("lbl_preschosName [Label] Sunrise Heart Centre", LastScreen(active));
            Assert.Contains("lbl_presstatus [Label] Active", LastScreen(active));
            Assert.Contains("lv_inactivepres [ListView] (0 rows)", LastScreen(output));
        }

        [Fact]
        public void J16_DeleteFromTheReportsTab_RemovesIt()
        {
            var output = Run("tap btn_rep", "tap lv_latestreports 0", "tap btn_repdelete");
            Assert.Contains("ALERT: Success | Report deleted successfully", output);
            Assert.Contains("lv_reporList [ListView] (0 rows)", LastScreen(Run("show")));
        }

        //Seven inactive prescriptions and seven discussions, the later ones (higher ids) older: the second page shows the last two
        [Fact]
        public void J17_J21_SecondPage_ShowsTheRestByDate()
        {
            var seed = JsonNode.Parse(File.ReadAllText(Phone.SeedFile));
            for (var i = 1; i <= 7; i++)
                seed["tables"]["prescriptions"].AsArray().Add(JsonNode.Parse("{\"MyMedicineId\":" + (620 + i) + ",\"UserId\":201,\"DoctorID\":103,\"DateOfPrescription\":\"@today-" + (20 + i)
                    + "\",\"HospitalName\":\"Sunrise Heart Centre\",\"ProblemDetails\":\"Review " + i + "\",\"StatusID\":2}"));
            for (var i = 1; i <= 6; i++)
                seed["tables"]["threads"].AsArray().Add(JsonNode.Parse("{\"ThreadID\":" + (710 + i) + ",\"UserId\":201,\"DoctorID\":103,\"Title\":\"Question " + i
                    + "\",\"ActiveStatus\":1,\"AssignToDoctor\":103,\"CreatedDate\":\"@now-" + (i + 1) + "\"}"));
            var file = Path.GetTempFileName();
            File.WriteAllText(file, seed.ToJsonString());
            Phone.StartApi(file);
            var output = Run("tap btn_pres", "tap btn_inactive", "tap imv_prearcright", "show", "tap btn_discussion", "tap imv_disright", "show");
            var prescriptions = LastScreen(output.Substring(0, output.LastIndexOf("> tap btn_discussion", StringComparison.Ordinal)));
            Assert.Contains("lbl_arcprenumber [Label] 6-7", prescriptions);
            Assert.Contains("lv_inactivepres [ListView] (2 rows)", prescriptions);
            Assert.Contains("| Review 6", prescriptions);
            Assert.Contains("| Review 7", prescriptions);
            var discussions = LastScreen(output);
            Assert.Contains("lbl_disnumber [Label] 6-7", discussions);
            Assert.Contains("lv_actdiscussionList [ListView] (2 rows)", discussions);
            Assert.Contains("Ravi Kumar | " + DateTime.Now.AddDays(-6).ToString("dd/MM/yyyy") + " | Question 5", discussions);
            Assert.Contains("Ravi Kumar | " + DateTime.Now.AddDays(-7).ToString("dd/MM/yyyy") + " | Question 6", discussions);
        }

        [Fact]
        public void J18_DeleteAPrescription_RemovesIt()
        {
            var output = Run("tap lv_prescrList 0", "tap btn_presdelete", "show");
            Assert.Contains("ALERT: Alert | Do you want to delete this prescription?", output);
            Assert.Contains("ALERT: Success | Prescription deleted successfully", output);
            Assert.Contains("lv_prescrList [ListView] (0 rows)", LastScreen(Run("show")));
        }

        [Fact]
        public void J19_Medicines_ActiveInactiveAndImage()
        {
            var output = Run("tap btn_medicine", "show", "tap btn_medinactive", "show", "tap btn_medactive", "tap lv_mediList 1", "show", "tap imv_medicineimage", "show");
            var screens = output.Split("\n> ");
            var active = screens.First(x => x.StartsWith("show") && x.Contains("lv_mediList [ListView] (2 rows)"));
            Assert.Contains("Metoprolol | 25 mg", active);
            Assert.DoesNotContain("Amlodipine", active);
            var inactive = screens.First(x => x.StartsWith("show") && x.Contains("lv_medinactList [ListView] (1 rows)"));
            Assert.Contains("Tab ─ Amlodipine", inactive);
            Assert.Contains("lbl_medireason [Label] Ankle swelling", inactive);
            var metoprolol = screens.First(x => x.StartsWith("show") && x.Contains("lbl_mediName [Label] Tab ─ Metoprolol"));
            Assert.Contains("[1] 08:00 PM", metoprolol);
            Assert.StartsWith("== LargeImageView \"MEDICINE PREVIEW\"", LastScreen(output));
        }

        [Fact]
        public void J20_FAI_ListViewAndArchive()
        {
            var output = Run("tap btn_finidn", "show", "tap lv_actifai 0 imv_faiarchive", "show");
            Assert.Contains("lbl_faidocName [Label] Dr. Anita Rao", output);
            Assert.Contains("lbl_faidescri [Label] Chest tightness after 20 minutes", output);
            Assert.Contains("[0] Lipid Profile |", output);                          //linked report
            Assert.Contains("ALERT: Alert | Do you want to archive these findings and investigations?", output);
            Assert.Contains("ALERT: Alert | Findings and investigations archived successfully", output);
            Assert.Contains("lv_actifai [ListView] (0 rows)", LastScreen(output));
            var inactive = LastScreen(Run("tap btn_finidn", "tap btn_inactifai", "show"));
            Assert.Contains("lv_inactfai [ListView] (1 rows)", inactive);
        }

        [Fact]
        public void J21_Discussions_ActiveInactiveAndClose()
        {
            var output = Run("tap btn_discussion", "show", "tap lv_actdiscussionList 0 imv_content", "tap btn_inactivedis", "show");
            Assert.Contains("| Chest discomfort after walking |", output);
            Assert.Contains("ALERT: Alert | Do you want to close this discussion?", output);
            Assert.Contains("ALERT: Success | Discussion closed successfully", output);
            Assert.Contains("lv_inactdiscussionList [ListView] (1 rows)", LastScreen(output));
        }

        [Fact]
        public void J21_SelectADiscussion_OpensTheThread()
        {
            Assert.StartsWith("== ThreadPostView", LastScreen(Run("tap btn_discussion", "tap lv_actdiscussionList 0", "show")));
        }

        static void Post(string path, string json)
        {
            using (var client = new HttpClient())
            {
                var answer = client.PostAsync(Phone.ApiUrl + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
                Assert.Contains("\"IsSuccessful\":true", answer);
            }
        }

        [Fact]
        public void J14_OpeningAgain_BringsWhatChangedOnTheApi()
        {
            var phone = Phone.NewPhone();
            Assert.Contains("[0] Lipid Profile |", LastScreen(Phone.Run(phone, FromDashboard("show"))));
            Post("MyReports/DeleteMyReportBasedOnReportID", "{\"ReportID\":608}");
            Post("MyReports/SaveMyReports", "{\"ReportId\":0,\"UserId\":201,\"TestId\":1,\"DoctorId\":103,\"UserDefinedReportName\":\"\",\"DateOfReport\":\"01-12-2026\",\"DiagnosticCenterId\":1,\"DiagnosticUserDefinedName\":\"\",\"ObjMyReportPhotosList\":[]}");
            //the phone is still logged in: it opens on the home list
            var dashboard = LastScreen(Phone.Run(phone, "tap lv_patientsList 2", "wait 2000", "show"));
            Assert.Contains("lv_reporList [ListView] (1 rows)", dashboard);
            Assert.Contains("[0] Complete Blood Count | 01/12/2026 |", dashboard);
        }

        [Fact]
        public void J16_DeleteNotConfirmed_KeepsTheReport()
        {
            var output = Run("tap lv_reporList 0", "answer false", "tap btn_repdelete");
            Assert.Contains("ALERT: Alert | Do you want to delete this report?", output);
            Assert.DoesNotContain("Report deleted successfully", output);
            Assert.Contains("lv_reporList [ListView] (1 rows)", LastScreen(Run("show")));
        }

        [Fact]
        public void J20_ArchiveNotConfirmed_KeepsTheFindingActive()
        {
            var output = Run("tap btn_finidn", "answer false", "tap lv_actifai 0 imv_faiarchive", "show");
            Assert.DoesNotContain("archived successfully", output);
            Assert.Contains("lv_actifai [ListView] (1 rows)", LastScreen(output));
        }

        [Fact]
        public void J21_CloseNotConfirmed_KeepsTheDiscussionActive()
        {
            var output = Run("tap btn_discussion", "answer false", "tap lv_actdiscussionList 0 imv_content", "show");
            Assert.DoesNotContain("Discussion closed successfully", output);
            Assert.Contains("lv_actdiscussionList [ListView] (1 rows)", LastScreen(output));
        }
    }
}

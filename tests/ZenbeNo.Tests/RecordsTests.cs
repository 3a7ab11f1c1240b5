using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace ZenbeNo.Tests
{
    //Prescriptions, reports, their photos and findings & investigations (jobs J30-J34)
    public class RecordsTests
    {
        //Each test starts from the API's seed
        public RecordsTests()
        {
            Phone.StartApi();
        }

        //From the start: log in and open the dashboard of the connected patient (Ravi Kumar), then the given commands
        static string[] FromDashboard(params string[] commands)
        {
            var start = new[] {
                "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4",
                "tap btn_signin", "tap lv_patientsList 2",
            };
            return start.Concat(commands).ToArray();
        }

        //What the last "show" printed
        static string LastScreen(string output)
        {
            var at = output.LastIndexOf("== ", StringComparison.Ordinal);
            return at < 0 ? "" : output.Substring(at);
        }

        static readonly string[] NewPrescription = {
            "tap imv_mainaddprescri",
            "pick dp_addprescrdate 2026-11-20",
            "pick cpic_adddhsptlname 0",
            "type cedt_adddprblmname Persistent dry cough",
            "tap imv_addprescrphoto", "tap imv_gallery",
            "tap imv_addprescrphoto", "tap imv_camera",
        };

        [Fact]
        public void J30_AddPrescriptionWithTwoPhotos_ShowsOnDashboard()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(NewPrescription.Concat(new[] { "show", "tap btn_addnew", "show" }).ToArray()));
            Assert.Contains("lv_add_presimage [ListView] (2 rows)", output);
            Assert.Contains("ALERT: Alert | Prescription added successfully", output);
            var dashboard = LastScreen(output);
            Assert.StartsWith("== DashboardPage", dashboard);
            Assert.Contains("Persistent dry cough", dashboard);
        }

        //The seeded prescription (dated today-10, "dd-MM-yyyy"): its saved photo deleted, a new one added
        [Fact]
        public void J30_EditAPrescription_ShowsTheChangeOnTheDashboard()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap lv_prescrList 0", "tap btn_presedit", "show",
                "tap lv_editaddprescrimage 0 img", "tap Delete", "show",
                "pick cpic_adddhsptlname 0", "type cedt_adddprblmname Hypertension, reviewed",
                "tap imv_addprescrphoto", "tap imv_gallery", "tap btn_addnew", "show"));
            Assert.Contains("cedt_adddprblmname [Editor] Hypertension and raised LDL cholesterol", output);
            Assert.Contains("lv_editaddprescrimage [ListView] (1 rows)", output);
            Assert.Contains("lv_editaddprescrimage [ListView] (0 rows)", output);
            Assert.Contains("ALERT: Alert | Prescription added successfully", output);
            var dashboard = LastScreen(output);
            Assert.Contains("lv_activepres [ListView] (1 rows)", dashboard);
            Assert.Contains("lbl_presproblem [Label] Hypertension, reviewed", dashboard);
        }

        [Fact]
        public void J30_SaveWithoutAHospital_PrintsThePagesAlert()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap imv_mainaddprescri", "pick dp_addprescrdate 2026-11-20", "tap btn_addnew", "show"));
            Assert.Contains("ALERT: Alert | Please select the hospital name", output);
            Assert.StartsWith("== PatientPrescriptionDetails", LastScreen(output));
        }

        [Fact]
        public void J30_SaveWithoutAPhoto_IsRefused()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap imv_mainaddprescri", "pick dp_addprescrdate 2026-11-20", "pick cpic_adddhsptlname 0",
                "type cedt_adddprblmname Fever", "tap btn_addnew", "show"));
            Assert.Contains("ALERT: Alert | Please upload at least one prescription image", output);
        }

        [Fact]
        public void J31_AddReportWithPhotos_ShowsUnderLatestReports()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(
                "tap imv_mainaddrert",
                "pick cpic_addreptypename 0",
                "pick dp_addrepdate 2026-11-21",
                "tap imv_addrepphoto", "tap imv_gallery",
                "tap imv_addrepphoto", "tap imv_camera",
                "show",
                "tap btn_add",
                "show"));
            Assert.Contains("lv_addreports [ListView] (2 rows)", output);
            var dashboard = LastScreen(output);
            Assert.StartsWith("== DashboardPage", dashboard);
            Assert.Contains("Complete Blood Count", dashboard);
        }

        [Fact]
        public void J31_SaveWithoutAReportType_PrintsThePagesAlert()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap imv_mainaddrert", "tap btn_add"));
            Assert.Contains("ALERT: Alert | Please select the report type", output);
        }

        [Fact]
        public void J32_ViewPhotosFullScreen_StepToTheNext_DeleteOne()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(NewPrescription.Concat(new[] {
                "tap lv_add_presimage 0 img", "show",
                "tap lbl_next", "show",
                "tap Delete", "show" }).ToArray()));
            Assert.Contains("== LargeImageSliderPreview", output);
            Assert.Contains("ALERT: Alert | Do you want to delete this photo?", output);
            var back = LastScreen(output);
            Assert.StartsWith("== PatientPrescriptionDetails", back);
            Assert.Contains("lv_add_presimage [ListView] (1 rows)", back);
            Assert.Contains("Persistent dry cough", back);
        }

        //Two places of practice: back from the full-screen photo, the form keeps the hospital picked before
        [Fact]
        public void J32_BackFromAPhoto_KeepsThePickedHospital()
        {
            var seed = JsonNode.Parse(File.ReadAllText(Phone.SeedFile));
            var place = JsonNode.Parse(seed["tables"]["docPractices"][0].ToJsonString());
            place["DocplaceOfPracticeId"] = 410;
            place["HosptialID"] = 3;
            seed["tables"]["docPractices"].AsArray().Add(place);
            var file = Path.GetTempFileName();
            File.WriteAllText(file, seed.ToJsonString());
            Phone.StartApi(file);
            var output = Phone.Run(Phone.NewPhone(), FromDashboard(NewPrescription.Concat(new[] { "tap lv_add_presimage 0 img", "back", "show" }).ToArray()));
            var back = LastScreen(output);
            Assert.StartsWith("== PatientPrescriptionDetails", back);
            Assert.Contains("cpic_adddhsptlname [Picker] Sunrise Heart Centre", back);
        }

        //Editing the seeded prescription: back from one of its saved photos, the form still shows the hospital picked before
        [Fact]
        public void J32_BackFromASavedPhoto_StillShowsThePickedHospital()
        {
            var output = Phone.Run(Phone.NewPhone(), FromDashboard("tap lv_prescrList 0", "tap btn_presedit", "pick cpic_adddhsptlname 0",
                "tap lv_editaddprescrimage 0 img", "tap Close", "show"));
            var back = LastScreen(output);
            Assert.StartsWith("== PatientPrescriptionDetails", back);
            Assert.Contains("Sunrise Heart Centre", back.Split('\n').First(x => x.StartsWith("cpic_adddhsptlname ")));
        }

        //Back from the full-screen photo (one deleted there), the form keeps the picked date for the save
        [Fact]
        public void J32_SaveAfterDeletingAPhoto_KeepsThePickedDate()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(NewPrescription.Concat(new[] {
                "tap lv_add_presimage 0 img", "tap Delete", "tap btn_addnew",
                "tap imv_mainaddrert", "pick cpic_addreptypename 0", "pick dp_addrepdate 2026-11-21",
                "tap imv_addrepphoto", "tap imv_gallery", "tap imv_addrepphoto", "tap imv_camera",
                "tap lv_addreports 0 img", "tap Delete", "tap btn_add", "show" }).ToArray()));
            var dashboard = LastScreen(output);
            Assert.StartsWith("== DashboardPage", dashboard);
            Assert.Contains("| 20/11/2026 | Persistent dry cough", dashboard);
            Assert.Contains("Complete Blood Count | 21/11/2026 |", dashboard);
        }

        [Fact]
        public void J33_CreateFAIFromNewAndExistingItems_ShowsInTheFAIList()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(
                "tap imv_mainaddfininv",
                "type cent_addproname Breathless on stairs",
                "type cent_addfaidesc Wheeze on both sides",
                "answer New", "tap imv_mainaddrert",
                "pick cpic_addreptypename 0", "pick dp_addrepdate 2026-11-22",
                "tap imv_addrepphoto", "tap imv_gallery", "tap btn_add",
                "answer Existing", "tap imv_mainaddprescri",
                "tap lv_prescrList 0 swt_select", "tap btn_presave",
                "show",
                "tap btn_add",
                "show"));
            Assert.Contains("== AddFinanInvePage", output);
            Assert.Contains("ALERT: Success | Findings and investigations saved successfully", output);
            var dashboard = LastScreen(output);
            Assert.StartsWith("== DashboardPage", dashboard);
            Assert.Contains("Breathless on stairs", dashboard);
        }

        [Fact]
        public void J33_SaveWithoutProblemDetails_PrintsThePagesAlert()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap imv_mainaddfininv", "tap btn_add", "show"));
            Assert.Contains("ALERT: Alert | Please give the problem details", output);
            Assert.StartsWith("== AddFinanInvePage", LastScreen(output));
        }

        [Fact]
        public void J33_CancelWithTextEntered_AsksBeforeClosing()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap imv_mainaddfininv", "type cent_addproname Headache", "answer false", "tap lbl_cancel", "show",
                "tap lbl_cancel", "show"));
            Assert.Contains("ALERT: Alert | Do you want to close without saving? | Yes / No", output);
            var firstCancel = output.IndexOf("> tap lbl_cancel", StringComparison.Ordinal);
            Assert.StartsWith("== AddFinanInvePage", output.Substring(output.IndexOf("== ", firstCancel, StringComparison.Ordinal)));
            Assert.StartsWith("== DashboardPage", LastScreen(output));
        }

        [Fact]
        public void J34_AddWithNothingPicked_IsRefused()
        {
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard("tap imv_mainaddfininv", "answer Existing", "tap imv_mainaddprescri", "tap btn_presave", "show"));
            Assert.Contains("ALERT: Alert | Please select at least one prescription", output);
            Assert.StartsWith("== FAIRepPreMedPage", LastScreen(output));
        }

        //saves a record on the API replacement as the patient's app would
        static void Save(string path, string json)
        {
            using (var client = new HttpClient())
                Assert.True(client.PostAsync(Phone.ApiUrl + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);
        }

        [Fact]
        public void J34_ReopenedReportPicker_AfterViewingAReport_TakesAThirdReport()
        {
            //two more reports for the patient on the server: the picker lists all three
            for (var i = 1; i <= 2; i++)
                Save("MyReports/SaveMyReports", "{\"ReportId\":0,\"UserId\":201,\"TestId\":1,\"DoctorId\":103,\"DateOfReport\":\"2026-10-0" + i + "\",\"DiagnosticCenterId\":1,\"ObjMyReportPhotosList\":[]}");
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(
                "tap imv_mainaddfininv",
                "answer Existing", "tap imv_mainaddrert",
                "tap lv_reporList 0 swt_select", "tap lv_reporList 1 swt_select", "tap btn_resave",
                "answer Existing", "tap imv_mainaddrert",
                "tap lv_reporList 0", "back", "tap lv_reporList 0", "back",
                "tap lv_reporList 2 swt_select", "tap btn_resave",
                "show"));
            Assert.DoesNotContain("You can select a maximum of five reports", output);
            var fai = LastScreen(output);
            Assert.StartsWith("== AddFinanInvePage", fai);
            Assert.Contains("lv_reporList [ListView] (3 rows)", fai);
        }

        [Fact]
        public void J34_PickExistingPrescriptions_ASixthPickIsRefused()
        {
            //six active prescriptions for the patient: the seeded one and five more saved on the server
            for (var i = 1; i <= 5; i++)
                Save("MyMedicinePrescription/SaveMyPrescriptionInMedicinePrescription", "{\"UserId\":201,\"DoctorID\":103,\"MyMedicineId\":0,\"DateOfPrescription\":\"2026-10-0" + i + "\",\"HospitalName\":\"Sunrise Heart Centre\",\"ProblemDetails\":\"Review " + i + "\",\"StatusID\":\"1\",\"objMyPrescriptionAttachmentsList\":[]}");
            var phone = Phone.NewPhone();
            var output = Phone.Run(phone, FromDashboard(
                "tap imv_mainaddfininv",
                "answer Existing", "tap imv_mainaddprescri",
                "tap lv_prescrList 0 swt_select", "tap lv_prescrList 1 swt_select", "tap lv_prescrList 2 swt_select",
                "tap lv_prescrList 3 swt_select", "tap lv_prescrList 4 swt_select",
                "show",
                "tap lv_prescrList 5 swt_select",
                "tap btn_presave",
                "show",
                "answer Existing", "tap imv_mainaddprescri"));
            Assert.Contains("== FAIRepPreMedPage", output);
            Assert.Contains("swt_select is disabled", output);
            Assert.Contains("lv_prescrList [ListView] (5 rows)", output);
            Assert.Contains("ALERT: Alert | You can add a maximum of five prescriptions", output);
        }
    }
}

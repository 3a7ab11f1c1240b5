using System.Linq;
using Xunit;

namespace ZenbeNo.Tests
{
    //Jobs J41-J50: the doctor's own profile and its detail pages, run from the start on the device stand-in
    //(log in 9876543210/1234, open the profile from the side menu). Each test starts from the API's seed.
    public class ProfileTests
    {
        public ProfileTests()
        {
            Phone.StartApi();
        }

        static readonly string[] OpenProfile =
        {
            "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4",
            "tap btn_signin", "menu", "tap lbl_profile",
        };

        static string Run(string phone, params string[] commands)
        {
            return Phone.Run(phone, OpenProfile.Concat(commands).ToArray());
        }

        //the last printed screen
        static string LastScreen(string output)
        {
            var i = output.LastIndexOf("\n== ");
            return i < 0 ? output : output.Substring(i + 1);
        }

        [Fact]
        public void J41_ViewProfile()
        {
            var screen = LastScreen(Run(Phone.NewPhone(), "show"));
            Assert.Contains("== DoctorProfile \"MY PROFILE\" ==", screen);
            Assert.Contains("Rao", screen);
            Assert.Contains("lbl_prispeation [Label] Cardiology", screen);
            Assert.Contains("Sunrise Heart Centre | Mon,Thu", screen);
            Assert.Contains("DM (Cardiology) | Sri Jayadeva Institute of Cardiovascular Sciences", screen);
            Assert.Contains("Kavya N", screen);
            Assert.Contains("view_linkurlna [Label] https://www.linkedin.com/in/anita-rao-example", screen);
        }

        [Fact]
        public void J42_EditBasics_SeenAfterRestart()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap btn_edit", "type cent_eregnumber KMC-99001", "type cent_eaboutme Heart rhythm specialist", "tap btn_update");
            Assert.Contains("ALERT: Success | Profile updated successfully", output);
            var screen = LastScreen(Phone.Run(phone, "menu", "tap lbl_profile", "show"));
            Assert.Contains("== DoctorProfile \"MY PROFILE\" ==", screen);
            Assert.Contains("lbl_govtregno [Label] KMC-99001", screen);
            Assert.Contains("clab_aboutme [Label] HEART RHYTHM SPECIALIST", screen);
        }

        [Fact]
        public void J42_EmptyFirstName_IsRefused()
        {
            var output = Run(Phone.NewPhone(), "tap btn_edit", "type cent_efirstname ", "tap btn_update");
            Assert.Contains("Please enter your first name", output);
            Assert.DoesNotContain("Profile updated successfully", output);
        }

        [Fact]
        public void J42_Location_FromThePlacePicker()
        {
            var output = Run(Phone.NewPhone(), "tap btn_edit", "tap clab_elocaname", "tap btn_ok");
            Assert.Contains("clab_elocaname [Label] Test Clinic, 1 Main Road, Hyderabad", LastScreen(output));
        }

        //The location label opens one place popup, also after the page appeared again (back from the assistant page)
        [Fact]
        public void J42_LocationTapOpensOnePopup()
        {
            var output = Run(Phone.NewPhone(), "wait 1500", "tap btn_edit", "tap imv_addassi", "tap lbl_cancel", "wait 1500", "tap clab_elocaname", "back", "show");
            Assert.StartsWith("== DoctorProfile", LastScreen(output));
        }

        [Fact]
        public void J42_Close_ReturnsHome()
        {
            Assert.StartsWith("== MasterPageDetail", LastScreen(Run(Phone.NewPhone(), "tap btn_close", "show")));
        }

        [Fact]
        public void J43_ChangePhoto()
        {
            var output = Run(Phone.NewPhone(), "tap imv_profile", "tap Edit", "tap imv_gallery", "tap Save");
            Assert.Contains("ALERT: Success | Picture uploaded successfully", output);
            Assert.Contains("== DoctorProfile \"MY PROFILE\" ==", LastScreen(output));
        }

        static void StartApiWithoutPhoto()
        {
            var seed = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(Phone.SeedFile));
            seed["tables"]["doctors"][0]["PhotoPath"] = "";
            var file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, seed.ToJsonString());
            Phone.StartApi(file);
        }

        //A doctor without a photo: a tap on the profile's photo opens one camera/gallery popup, also after the profile was bound again (Cancel of an edit)
        [Fact]
        public void J43_PhotoTapOpensOnePopup()
        {
            StartApiWithoutPhoto();
            var output = Run(Phone.NewPhone(), "wait 1500", "tap btn_edit", "tap btn_cancel", "wait 1500", "tap imv_profile", "tap imv_close_cam", "show");
            Assert.StartsWith("== DoctorProfile", LastScreen(output));
        }

        //A doctor without a photo: in the edit form a tap on the photo opens one popup, also after a second Edit and after a picked location
        [Fact]
        public void J43_EditPhotoTapOpensOnePopup()
        {
            StartApiWithoutPhoto();
            var output = Run(Phone.NewPhone(), "wait 1500", "tap btn_edit", "tap btn_cancel", "wait 1500", "tap btn_edit", "wait 1500", "tap imv_editprofile", "tap imv_close_cam", "show");
            Assert.StartsWith("== DoctorProfile", LastScreen(output));
            output = Run(Phone.NewPhone(), "wait 1500", "tap btn_edit", "tap clab_elocaname", "tap btn_ok", "wait 1500", "tap imv_editprofile", "tap imv_close_cam", "show");
            Assert.StartsWith("== DoctorProfile", LastScreen(output));
        }

        [Fact]
        public void J44_PlaceOfPractice_AddEditDelete()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap imv_addpractice", "tap clab_location", "tap btn_ok", "pick cpic_docprctype 1", "pick cpic_hsptlmst 2",
                "pick cpic_countrycode 0", "type cent_mobile 9123456780", "toggle mondSwth", "pick tpic_frmtimemo 09:00", "pick tpic_totimemo 12:00",
                "tap btn_addnew");
            Assert.Contains("ALERT: Success | Place of practice added successfully", output);
            Assert.Contains("Lakeview Clinic | Mon | +91\t9123456780 | Test Clinic, 1 Main Road, Hyderabad", LastScreen(output));

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_practiceList 0", "tap btn_edit", "type cent_mobile 9123400000", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Place of practice updated successfully", output);
            //an edit that saves returns to the view of that place, showing what was saved
            Assert.StartsWith("== AddPlaceofPracticeDetails", LastScreen(output));
            Assert.Contains("view_mobnumber [Label] +91 9123400000", LastScreen(output));

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_practiceList 0", "tap btn_delte", "wait 2000");
            Assert.Contains("ALERT: Success | Place of practice deleted successfully", output);
            Assert.DoesNotContain("9123400000", LastScreen(output));
        }

        [Fact]
        public void J44_PlaceOfPractice_NeedsAType()
        {
            var output = Run(Phone.NewPhone(), "tap imv_addpractice", "tap btn_addnew");
            Assert.Contains("Please select the practice type", output);
        }

        [Fact]
        public void J45_Qualification_AddAndEdit()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap imv_addquali", "pick cpic_qualifiList 1", "type cent_collname Madras Medical College", "pick cpic_year 10", "tap btn_save");
            Assert.Contains("ALERT: Success | Qualification added successfully", output);
            Assert.Contains("MD | Madras Medical College", LastScreen(output));

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_qualifiList 0", "tap btn_edit", "type cent_collname Stanley Medical College", "tap btn_save");
            Assert.Contains("ALERT: Success | Qualification updated successfully", output);
            Assert.Contains("view_collename [Label] Stanley Medical College", LastScreen(output));
        }

        [Fact]
        public void J45_Qualification_NeedsACollege()
        {
            var output = Run(Phone.NewPhone(), "tap imv_addquali", "pick cpic_qualifiList 1", "pick cpic_year 10", "tap btn_save");
            Assert.Contains("Please enter the college name", output);
        }

        [Fact]
        public void J46_Specialization_AddEditDelete()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap imv_addspec", "pick cpic_special 3", "pick cpic_fromyear 10", "pick cpic_toyear 2", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Specialization added successfully", output);
            Assert.Contains("Dermatology", LastScreen(output));

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_specialiList 0", "tap btn_edit", "pick cpic_toyear 1", "tap btn_addnew", "tap btn_delte");
            Assert.Contains("ALERT: Success | Specialization updated successfully", output);
            Assert.Contains("ALERT: Success | Specialization deleted successfully", output);
            Assert.DoesNotContain("Dermatology", LastScreen(output));
        }

        [Fact]
        public void J47_Experience_NeedsAHospital_ThenAdds()
        {
            var output = Run(Phone.NewPhone(), "tap imv_addexperi", "pick cpic_fromyear 10", "pick cpic_toyear 2", "tap btn_save",
                "pick cpic_HospiTypeList 2", "tap btn_save");
            Assert.Contains("ALERT: Alert | Please select hospital", output);
            Assert.Contains("ALERT: Success | Experience Added Successfully...", output);
        }

        [Fact]
        public void J48_Hospital_AddAndDelete()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap imv_addhosp", "pick cpic_hospname 4", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Hospital Added Successfully...", output);

            //a new profile page lists the hospitals
            output = Phone.Run(phone, "menu", "tap lbl_profile", "back", "menu", "tap lbl_profile", "tap lv_hospclinList 0", "tap btn_delte");
            Assert.Contains("view_hospitalname [Label] Green Valley Medical Centre", output);
            Assert.Contains("ALERT: Success | Hospital Deleted Successfully", output);
        }

        [Fact]
        public void J48_SelfClinic_NotCarriedToTheNextHospital()
        {
            var phone = Phone.NewPhone();
            Run(phone, "tap imv_addhosp", "pick cpic_hospname 4", "toggle swt_toggle", "tap btn_addnew",
                "tap imv_addhosp", "pick cpic_hospname 2", "tap btn_addnew");
            var output = Phone.Run(phone, "menu", "tap lbl_profile", "back", "menu", "tap lbl_profile", "tap lv_hospclinList 0");
            Assert.Contains("view_hospitalname [Label] Lakeview Clinic", output);
            Assert.Contains("view_selfcliname [Label] False", output);
        }

        [Fact]
        public void J49_Assistant_AddEditDelete()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap imv_addassi", "type cent_assitname Ravi K", "pick cpic_countrycode 0", "type cent_mobile 9876501234", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Assistant added successfully", output);
            Assert.Contains("Ravi K | +91\t9876501234", LastScreen(output));

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_assitantList 0", "tap btn_edit", "type cent_assitname Ravi Kumar", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Assistant updated successfully", output);
            Assert.Contains("Ravi Kumar | +91\t9876501234", LastScreen(output));

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_assitantList 0", "tap btn_delte");
            Assert.Contains("ALERT: Success | Assistant deleted successfully", output);
            Assert.DoesNotContain("Ravi Kumar", LastScreen(output));
        }

        [Fact]
        public void J49_Assistant_NeedsAName()
        {
            var output = Run(Phone.NewPhone(), "tap imv_addassi", "pick cpic_countrycode 0", "type cent_mobile 9876501234", "tap btn_addnew");
            Assert.Contains("Please enter the assistant name", output);
        }

        [Fact]
        public void J50_ContactAddressAndSocialLink()
        {
            var phone = Phone.NewPhone();
            var output = Run(phone, "tap imv_addcontact", "pick cpic_ContTypeList 2", "pick cpic_countrycode 0", "type cent_mobile 4023456789", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Contact Added Successfully...", output);

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap imv_addaddress", "pick pic_AddrTypeList 0", "tap clab_location", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Address Added Successfully...", output);

            //the reopened profile lists both; the contact's row opens its view, where it is deleted
            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap lv_contactList 0", "tap btn_delte");
            var profile = LastScreen(output.Substring(0, output.IndexOf("> tap lv_contactList")));
            Assert.Contains("Home | +914023456789", profile);
            Assert.Contains("Home | Test Clinic, 1 Main Road, Hyderabad", profile);
            Assert.Contains("view_conphno [Label] +914023456789", output);
            Assert.Contains("ALERT: Success | Contact Deleted Successfully...", output);

            output = Phone.Run(phone, "menu", "tap lbl_profile", "tap imv_editsocial", "type cent_twiurl https://twitter.com/anita-example", "tap btn_addnew");
            Assert.Contains("ALERT: Success | Social network details updated successfully", output);
            Assert.Contains("view_twiurlna [Label] https://twitter.com/anita-example", LastScreen(output));
            Assert.DoesNotContain("4023456789", LastScreen(output));
        }

        [Fact]
        public void J50_Contact_NeedsAType()
        {
            var output = Run(Phone.NewPhone(), "tap imv_addcontact", "type cent_mobile 9000011111", "tap btn_addnew");
            Assert.Contains("Please select contact type", output);
        }

        [Fact]
        public void J50_Address_TypeNotCarriedToTheNextAddress()
        {
            var output = Run(Phone.NewPhone(), "tap imv_addaddress", "pick pic_AddrTypeList 0", "tap clab_location", "tap btn_addnew",
                "tap imv_addaddress", "tap clab_location", "tap btn_addnew");
            Assert.Contains("ALERT: Alert | Please select contact type", output);
        }
    }
}

using System;
using System.Linq;
using Xunit;

namespace ZenbeNo.Tests
{
    //Issues 5 and 6: a patient's health records (BMI, BP, cholesterol, blood sugar, allergies, habits) and medicines, schedules and timings
    public class HealthMedicineTests
    {
        //Each test starts from the API's seed
        public HealthMedicineTests()
        {
            Phone.StartApi();
        }

        //Logs in on a new phone and answers the commands that open the seeded patient's (Ravi Kumar) dashboard on that phone
        static string[] OpenPatient(string phone)
        {
            var output = Phone.Run(phone, "type cent_loginid 9876543210", "type cent_pinone 1", "type cent_pintwo 2", "type cent_pinthree 3", "type cent_pinfour 4", "tap btn_signin", "wait 3000", "show");
            return new[] { "wait 2000", "tap lv_patientsList " + Row(output, "lv_patientsList", "9123456780"), "wait 4000" };
        }

        static string Patient(params string[] commands)
        {
            var phone = Phone.NewPhone();
            return Phone.Run(phone, OpenPatient(phone).Concat(commands).Concat(new[] { "show" }).ToArray());
        }

        //The row of the list (as last printed) that shows the text
        static int Row(string output, string list, string text)
        {
            var lines = output.Split('\n');
            var start = Array.FindLastIndex(lines, l => l.StartsWith(list + " ["));
            for (var i = start + 1; start >= 0 && i < lines.Length && lines[i].StartsWith("  ["); i++)
                if (lines[i].Contains(text))
                    return int.Parse(lines[i].Substring(3, lines[i].IndexOf(']') - 3));
            throw new Exception("no row of " + list + " shows " + text + ":\n" + output);
        }

        //What the screen showed at each show command
        static string[] Shown(string output)
        {
            return output.Split(new[] { "\n> show" }, StringSplitOptions.None).Skip(1).Select(s => s.IndexOf("\n> ", StringComparison.Ordinal) < 0 ? s : s.Substring(0, s.IndexOf("\n> ", StringComparison.Ordinal))).ToArray();
        }

        //What the screen showed last
        static string Screen(string output)
        {
            return output.Substring(output.LastIndexOf("\n> ", StringComparison.Ordinal) + 1);
        }

        static readonly string[] Health = { "tap btn_myheal", "wait 2000" };

        // J35
        [Fact]
        public void AddBmiReadingShowsOnDashboardAndInHistory()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editbmi", "wait 3000", "type ent_heivalue 172", "type ent_weigvalu 69", "tap cent_adddate", "tap btn_save", "wait 4000",
                "show", "tap btn_myheal", "wait 2000", "tap imv_bmihistory", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Success | BMI added successfully", output);
            Assert.Contains("lbl_bmiweight [Label] 69kg", output);
            var history = Screen(output);
            Assert.Contains("== PatientBMIPage \"BMI HISTORY\"", history);
            Assert.Contains("172cm | Weight | : | 69kg | Normal weight", history);
        }

        // the BMI is worked out from height and weight: 150 cm and 90 kg is 40.0, obese class III
        [Fact]
        public void BmiCategoryComesFromHeightAndWeight()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editbmi", "wait 3000", "type ent_heivalue 150", "type ent_weigvalu 90", "tap cent_adddate", "tap btn_save", "wait 4000",
                "tap btn_myheal", "wait 2000", "tap imv_bmihistory", "wait 4000" }).ToArray());
            Assert.Contains("150cm | Weight | : | 90kg | Obese class III | Very severe", Screen(output));
        }

        // height must be over 46 cm (18 in, 1.5 ft) and weight over 2.7 kg
        [Fact]
        public void BmiHeightAndWeightMustBeInRange()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editbmi", "wait 3000", "tap btn_save", "type ent_heivalue 40", "tap btn_save", "type ent_weigvalu 60", "tap btn_save",
                "tap cent_adddate", "tap btn_save", "type ent_heivalue 160", "type ent_weigvalu 2", "tap btn_save", "pick cpicheigunit 2", "type ent_heivalue 17", "type ent_weigvalu 60", "tap btn_save" }).ToArray());
            var alerts = output.Split('\n').Where(l => l.StartsWith("ALERT:")).ToArray();
            Assert.Equal(new[] {
                "ALERT: Alert | Please enter the height value | OK",
                "ALERT: Alert | Please enter the weight value | OK",
                "ALERT: Alert | Please select a date | OK",
                "ALERT: Alert | Please enter a correct height value | OK",
                "ALERT: Alert | Please enter a correct weight value | OK",
                "ALERT: Alert | Please enter a correct height value | OK" }, alerts.Select(a => a.TrimEnd('\r')));
        }

        // a height that is no number (a lone decimal point) gets the same alert
        [Fact]
        public void BmiHeightThatIsNoNumberGetsTheAlert()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editbmi", "wait 3000", "type ent_heivalue .", "type ent_weigvalu 60", "tap cent_adddate", "tap btn_save" }).ToArray());
            Assert.Contains("ALERT: Alert | Please enter a correct height value | OK", output);
            Assert.DoesNotContain("UNHANDLED", output);
        }

        // J36
        [Fact]
        public void AddBpReadingShowsOnDashboardAndInHistory()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editbp", "wait 3000", "tap btn_save", "type ent_systvalue 118", "type ent_diasvalu 76", "tap cent_adddate", "pick cpic_comment 2",
                "tap btn_save", "wait 4000", "show", "tap btn_myheal", "wait 2000", "tap imv_bphistory", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Alert | Please enter at least one value | OK", output);
            Assert.Contains("ALERT: Success | BP added successfully", output);
            Assert.Contains("lbl_systolicvalue [Label] 118", output);
            var history = Screen(output);
            Assert.Contains("== PatientBPPage \"BP HISTORY\"", history);
            Assert.Contains("118 | Normal", history);
            Assert.Contains("At rest", history);
        }

        // the BP category comes from the systolic and diastolic values
        [Fact]
        public void BpCategoryComesFromValues()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editbp", "wait 3000", "type ent_systvalue 185", "type ent_diasvalu 125", "tap cent_adddate", "tap btn_save", "wait 4000" }).ToArray());
            Assert.Contains("lbl_systolicvalue [Label] 185", output);
            Assert.Contains("lbl_systolicresult [Label] Hypertensive crisis", Screen(output));
        }

        // J37; the total is worked out from HDL, LDL and triglycerides when not given
        [Fact]
        public void AddCholesterolReadingShowsOnDashboardAndInHistory()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editchole", "wait 3000", "tap btn_save", "type ent_hdlvalu 55", "type ent_ldlvalue 99", "type ent_trigvalu 100",
                "tap cent_adddate", "tap btn_save", "wait 4000", "show", "tap btn_myheal", "wait 2000", "tap imv_cholhistory", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Alert | Please enter at least one value | OK", output);
            Assert.Contains("ALERT: Success | Cholesterol added successfully", output);
            Assert.Contains("lbl_totalcholesterolvalue [Label] 174", output);
            var history = Screen(output);
            Assert.Contains("== PatientCholesterolPage \"CHOLESTEROL HISTORY\"", history);
            Assert.Contains("HDL | : | 55 | Normal | LDL | : | 99 | Optimal", history);
        }

        // J38
        [Fact]
        public void AddBloodSugarReadingShowsOnDashboardAndInHistory()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_editdiabet", "wait 3000", "tap btn_save", "type cent_fastbloodsugar 91", "tap cent_adddate", "tap btn_save",
                "pick cpic_comments 0", "tap btn_save", "wait 4000", "show", "tap btn_myheal", "wait 2000", "tap imv_diabetichistory", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Alert | Please enter the blood sugar value | OK", output);
            Assert.Contains("ALERT: Alert | Please select a comment | OK", output);
            Assert.Contains("ALERT: Success | Diabetic details added successfully", output);
            Assert.Contains("lbl_fastingvalue [Label] 91", output);
            Assert.Contains("Fasting | : | 91 | Normal", Screen(output));
        }

        // J39
        [Fact]
        public void AddAllergyShowsInTheList()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_admorealegy", "wait 3000", "tap btn_save", "pick cpic_allergic_to 3", "tap cent_addobservedate", "tap btn_save",
                "pick cpic_severity 0", "type cent_remarks Sneezing", "tap btn_save", "wait 4000", "show" }).ToArray());
            Assert.Contains("ALERT: Alert | Please select the allergy | OK", output);
            Assert.Contains("ALERT: Alert | Please select the severity | OK", output);
            Assert.Contains("ALERT: Success | Allergy added successfully", output);
            var phone = Phone.NewPhone();
            var open = OpenPatient(phone).Concat(Health).ToArray();
            var row = Row(Phone.Run(phone, open.Concat(new[] { "show" }).ToArray()), "lv_allergies", "Dust mites | Mild");
            var view = Screen(Phone.Run(phone, open.Concat(new[] { "tap lv_allergies " + row, "wait 3000", "show" }).ToArray()));
            Assert.Contains("view_allergicname [Label] Dust mites", view);
            Assert.Contains("view_remarks [Label] Sneezing", view);
        }

        // J40
        [Fact]
        public void EditHabitsShowsOnDashboard()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_edithabits", "wait 3000", "pick cpic_smoker 0", "pick cpic_Alcohol 1", "tap btn_save", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Success | Habits", output);
            var dashboard = Screen(output);
            Assert.Contains("lbl_issmokervalue [Label] Yes", dashboard);
            Assert.Contains("lbl_isdrinker [Label] No", dashboard);
        }

        // changing only the smoker keeps the stored alcohol consumption
        [Fact]
        public void EditHabitsKeepsTheConsumption()
        {
            var output = Patient(Health.Concat(new[] { "tap imv_edithabits", "wait 3000", "pick cpic_smoker 0", "tap btn_save", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Success | Habits", output);
            Assert.Contains("lbl_consumptionname [Label] Occasionally", Screen(output));
        }

        static readonly string[] Medicines = { "tap btn_medicine", "wait 2000" };

        // J24; Refresh reloads the day shown
        [Fact]
        public void ScheduleShowsTheDaysMedicinesAndTheNextDays()
        {
            var output = Patient(Medicines.Concat(new[] { "tap imv_calmedi", "wait 4000", "show", "tap imv_right", "wait 4000", "show", "tap imv_refresh", "wait 4000" }).ToArray());
            var today = Shown(output)[0];
            Assert.Contains("Date [Label] " + DateTime.Today.ToString("dd/MM/yyyy"), today);
            Assert.Contains("Metoprolol | 08:00 AM,08:00 PM", today);
            foreach (var next in new[] { Shown(output)[1], Screen(output) })
            {
                Assert.Contains("Date [Label] " + DateTime.Today.AddDays(1).ToString("dd/MM/yyyy"), next);
                Assert.Contains("Atorvastatin | 10:00 PM", next);
            }
            Assert.Contains("cnt_actBackgnd [ContentView] (hidden)", Screen(output));
            Assert.DoesNotContain("ERROR", output);
        }

        // J25
        [Fact]
        public void OpenOneScheduledMedicine()
        {
            var phone = Phone.NewPhone();
            var open = OpenPatient(phone).Concat(Medicines).Concat(new[] { "tap imv_calmedi", "wait 4000", "show" }).ToArray();
            var row = Row(Phone.Run(phone, open), "lv_medicinelist", "Metoprolol");
            var output = Phone.Run(phone, open.Concat(new[] { "tap lv_medicinelist " + row, "wait 3000", "show", "tap imv_faimedicineimage", "wait 3000", "show" }).ToArray());
            var view = Shown(output)[1];
            Assert.Contains("== MedicineScheduleView \"VIEW MEDICINE\"", view);
            Assert.Contains("lbl_faimediName [Label] Metoprolol", view);
            Assert.Contains("lbl_faimedipower [Label] 25mg", view);
            Assert.Contains("Breakfast", view);
            Assert.Contains("Dinner", view);
            //its image, large
            Assert.Contains("== LargeImageView \"MEDICINE PREVIEW\"", Screen(output));
            Assert.Contains("imv_largeview [Image] " + phone, Screen(output));
            Assert.Contains("medicine603.png", Screen(output));
        }

        static readonly string[] NewMedicine = Medicines.Concat(new[] { "tap imv_addmedi", "wait 2000", "tap btn_addmedicine", "wait 4000" }).ToArray();

        static string[] FillMedicine(string name, int frequency)
        {
            return new[] { "pick cpic_addmedtype 0", "wait 500", "type cent_addmedname " + name, "type clab_addpower 5", "pick cpic_addpoweunit 0", "pick cpic_adddosunit 0",
                "type clab_adddosage 1", "tap cent_addstdate", "pick cpic_addfrequ " + frequency, "pick cpic_addduraunit 0", "type clab_adddura 10" };
        }

        // J27
        [Fact]
        public void AddMedicineToScheduleShowsInScheduleAndOnDashboard()
        {
            var output = Patient(NewMedicine.Concat(new[] { "tap btn_add" }).Concat(FillMedicine("Losartan", 0)).Concat(new[] { "tap btn_add",
                "tap lv_timingslist 1 swi_priva", "tap lv_timingslist 3 swi_priva", "tap btn_add", "wait 4000", "show", "tap btn_close", "wait 3000" }).Concat(Medicines)
                .Concat(new[] { "show", "tap imv_calmedi", "wait 4000" }).ToArray());
            Assert.Contains("ALERT: Alert | Please select the medicine type | OK", output);
            Assert.Contains("ALERT: Alert | Please select the timings | OK", output);
            Assert.Contains("ALERT: Alert | Medicine image is not added. Do you want to continue? | Yes / No", output);
            Assert.Contains("ALERT: Success | Medicine added successfully", output);
            var list = Shown(output)[0];
            Assert.Contains("== PatMedicineListPage", list);
            Assert.Contains("Losartan | 5 mg", list);
            Assert.Contains("Metoprolol | 25 mg", list);
            var dashboard = Shown(output)[1];
            Assert.Contains("Losartan | 5 mg", dashboard);
            Assert.Contains("Losartan | 08:00 AM,01:00 PM", Screen(output));
        }

        // J27: a new medicine's photo, picked through the camera/gallery popup, is saved with it and shows large
        [Fact]
        public void NewMedicinePhotoIsSavedAndShownLarge()
        {
            var output = Patient(NewMedicine.Concat(new[] { "tap imv_addmedimage", "show", "tap imv_gallery", "show" }).Concat(FillMedicine("Losartan", 0)).Concat(new[] {
                "tap lv_timingslist 1 swi_priva", "tap btn_add", "wait 4000", "tap btn_close", "wait 3000" }).Concat(Medicines).Concat(new[] { "show", "tap imv_medicineimage", "wait 3000" }).ToArray());
            Assert.Contains("== CameraGalleryPopup", Shown(output)[0]);
            Assert.Matches(@"imv_addmedimage \[Image\] \S+zenbeno-media/IMG_\S+", Shown(output)[1]);
            Assert.DoesNotContain("Medicine image is not added", output);
            Assert.Contains("ALERT: Success | Medicine added successfully", output);
            Assert.Contains("lbl_mediName [Label] Tab ─ Losartan", Shown(output)[2]);
            Assert.Contains("== LargeImageView \"MEDICINE PREVIEW\"", Screen(output));
            Assert.Matches(@"imv_largeview \[Image\] \S+/MediciLargeImage/blob\S+", Screen(output));
        }

        // the first missing field of a new medicine is the one the page asks for
        [Fact]
        public void NewMedicineAsksForTheFirstMissingField()
        {
            var output = Patient(NewMedicine.Concat(new[] { "tap btn_add", "pick cpic_addmedtype 0", "wait 500", "tap btn_add", "type cent_addmedname Losartan", "tap btn_add",
                "pick cpic_adddosunit 0", "tap btn_add", "type clab_adddosage 1", "tap btn_add", "tap cent_addstdate", "tap btn_add", "pick cpic_addfrequ 0", "tap btn_add" }).ToArray());
            var alerts = output.Split('\n').Where(l => l.StartsWith("ALERT:")).Select(a => a.TrimEnd('\r')).ToArray();
            Assert.Equal(new[] {
                "ALERT: Alert | Please select the medicine type | OK",
                "ALERT: Alert | Please enter the medicine name | OK",
                "ALERT: Alert | Please select the dosage | OK",
                "ALERT: Alert | Please enter the dosage value | OK",
                "ALERT: Alert | Please select the medicine start date | OK",
                "ALERT: Alert | Please select the medicine frequency | OK",
                "ALERT: Alert | Please enter the course duration | OK" }, alerts);
        }

        // a medicine taken on alternate days is scheduled on its start day and every second day after
        [Fact]
        public void AlternateDayMedicineIsScheduledEverySecondDay()
        {
            var output = Patient(NewMedicine.Concat(FillMedicine("Furosemide", 1)).Concat(new[] { "tap lv_timingslist 1 swi_priva", "tap btn_add", "wait 4000", "tap btn_close", "wait 3000" })
                .Concat(Medicines).Concat(new[] { "tap imv_calmedi", "wait 4000", "show", "tap imv_right", "wait 4000", "show", "tap imv_right", "wait 4000" }).ToArray());
            var days = Shown(output);
            Assert.Contains("Furosemide | 08:00 AM", days[0]);
            Assert.DoesNotContain("Furosemide", days[1]);
            Assert.Contains("Furosemide | 08:00 AM", days[2]);
        }

        // J28
        [Fact]
        public void AddCustomTimingAndEditIt()
        {
            var phone = Phone.NewPhone();
            var add = OpenPatient(phone).Concat(NewMedicine).Concat(new[] { "tap lbl_addtiming", "wait 2000", "type cent_ename Afternoon tea", "tap clab_time", "pick tipic_timing 16:30",
                "tap btn_add", "wait 4000", "show" }).ToArray();
            var output = Phone.Run(phone, add);
            Assert.Contains("ALERT: Success | Time added successfully", output);
            Assert.Contains("Afternoon tea | | | 04:30 PM", Screen(output));
            var list = Phone.Run(phone, OpenPatient(phone).Concat(NewMedicine).Concat(new[] { "tap lbl_edittiming", "wait 3000", "show" }).ToArray());
            var row = Row(list, "lv_timingslist", "Afternoon tea");
            output = Phone.Run(phone, OpenPatient(phone).Concat(NewMedicine).Concat(new[] { "tap lbl_edittiming", "wait 3000", "tap lv_timingslist " + row, "wait 2000",
                "tap clab_time", "pick tipic_timing 17:15", "tap btn_update", "wait 4000", "show" }).ToArray());
            Assert.Contains("ALERT: Success | Time", output);
            Assert.Contains("Afternoon tea", Screen(output));
            Assert.Contains("05:15 PM", Screen(output));
        }

        // a timing needs a name that no other timing has, and a time
        [Fact]
        public void CustomTimingNeedsANewNameAndATime()
        {
            var output = Patient(NewMedicine.Concat(new[] { "tap lbl_addtiming", "wait 2000", "tap btn_add", "type cent_ename Tea", "tap btn_add", "type cent_ename Breakfast",
                "tap clab_time", "pick tipic_timing 16:30", "tap btn_add" }).ToArray());
            Assert.Contains("ALERT: Alert | Please enter the name | OK", output);
            Assert.Contains("ALERT: Alert | Please select a time | OK", output);
            Assert.Contains("ALERT: Alert | Name already exists | OK", output);
        }

        // J29
        [Fact]
        public void ListThePatientsTimings()
        {
            var output = Patient(NewMedicine.Concat(new[] { "tap lbl_edittiming", "wait 3000" }).ToArray());
            var list = Screen(output);
            Assert.Contains("== PatMedEditTimeListPage", list);
            Assert.Contains("Breakfast | | | 08:00 AM", list);
            Assert.Contains("Bed time | | | 10:00 PM", list);
        }
    }
}

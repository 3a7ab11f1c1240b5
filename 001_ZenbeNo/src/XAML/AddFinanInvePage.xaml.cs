/*
 * A Xamarin.Forms page for one entry with a date, doctor name, problem, description and diagnosis
 * description, plus attached reports, prescriptions and medicines. The constructor sets the stack
 * layout by device idiom and wires the tap handlers. It loads the doctor's name from the local
 * database only when opened with "AddFinandInv". Each add image offers New or Existing and stops
 * at five selected items, counted in shared check lists on PCLUtils.ApiConstants. Before pushing a
 * modal page, the form fields are copied into ApiConstants so other pages can read them. Closing
 * clears those lists and ids, and PatientDBRefresh picks the tag written for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using PCLStorage;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFinanInvePage : ContentPage
    {
        /// <summary>
        /// Passed to every page pushed from here and to the DashboardPage created on success.
        /// </summary>
        public int UserID;
        /// <summary>
        /// Only the exact, case-sensitive value "AddFinandInv" loads the profile; most Goto methods
        /// reset it to "" before leaving.
        /// </summary>
        public string NavigationName = "";
        /// <summary>
        /// Filled by GetProfilefromDB; only the first row is read.
        /// </summary>
        List<Services.DataBase.Tables.doctorprofiledetails> ProfileDetails = new List<Services.DataBase.Tables.doctorprofiledetails>();
        /// <summary>
        /// These arrays are replaced with empty ones in GotoClose.
        /// </summary>
        JArray JArrReports = new JArray();
        JArray JArrPrescription = new JArray();
        JArray JArrMedicines = new JArray();

        public List<Services.DataBase.Tables.patientprescriptionlist> ActivePrescriptions = new List<Services.DataBase.Tables.patientprescriptionlist>();
        public List<Services.DataBase.Tables.patientreportslist> LatestReportsDetails = new List<Services.DataBase.Tables.patientreportslist>();
        public List<Services.DataBase.Tables.patientmedicineslist> MedicineDetails = new List<Services.DataBase.Tables.patientmedicineslist>();


        /// <summary>
        /// The name argument only decides whether the doctor profile is loaded.
        /// </summary>
        public AddFinanInvePage(int userid, string name)
        {
            InitializeComponent();
            // XAML bindings on this page resolve against the page instance itself.
            this.BindingContext = this;
            UserID = userid;
            NavigationName = name;
            if (NavigationName == "AddFinandInv")
            {
                // This is async void and is not awaited, so the constructor finishes before the
                // doctor name and date are filled in.
                GetProfilefromDB();
            }
            // Phones stack the two outer layouts vertically; every other idiom lays them out
            // horizontally.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                st_outerone.Orientation = StackOrientation.Vertical;
                st_outertwo.Orientation = StackOrientation.Vertical;
            }
            else
            {
                st_outerone.Orientation = StackOrientation.Horizontal;
                st_outertwo.Orientation = StackOrientation.Horizontal;
            }
            TapGestureRecognizer tapGestureRecognizer3 = new TapGestureRecognizer();
            // Cancel goes through GotoBackPage, which may ask for confirmation before closing.
            tapGestureRecognizer3.Tapped += (s, e) =>
            {
                GotoBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(tapGestureRecognizer3);
            // The three add images are wired once, here; calling InitalizingLabels again would add
            // a second recognizer and fire each action twice per tap.
            InitalizingLabels();
        }
        /// <summary>
        /// Links the report, prescription and medicine add images to their New/Existing prompts.
        /// </summary>
        public void InitalizingLabels()
        {
            TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (s, e) =>
            {
                AddReports();
            };
            imv_mainaddrert.GestureRecognizers.Add(tapGestureRecognizer2);
            TapGestureRecognizer tapGestureRecognizer5 = new TapGestureRecognizer();
            tapGestureRecognizer5.Tapped += (s, e) =>
            {
                AddPrescriptions();
            };
            imv_mainaddprescri.GestureRecognizers.Add(tapGestureRecognizer5);
            TapGestureRecognizer tapGestureRecognizer8 = new TapGestureRecognizer();
            tapGestureRecognizer8.Tapped += (s, e) =>
            {
                AddMedicine();
            };
            imv_mainaddmedi.GestureRecognizers.Add(tapGestureRecognizer8);
        }
        //Events
        //Add
        public async void AddReports()
        {
            // Disabled so a second tap can't open another sheet; it is re-enabled on cancel, on an
            // unrecognised result or at the limit, but stays disabled when the user picks New or
            // Existing.
            imv_mainaddrert.IsEnabled = false;
            // Any result other than the two option strings, such as "Cancel" or a dismissal, falls
            // to the branches that only re-enable the image.
            var action = await DisplayActionSheet("Select", "Cancel", "", new string[] { "New", "Existing" });
            // The limit is checked after the user has chosen: with 4 selected reports, 4 < 5 lets
            // the choice through; with 5, the alert is shown whatever was picked.
            if (PCLUtils.ApiConstants.FAIRepCheckList.Count < 5)
            {
                if (action == "New")
                {
                    GotoAddReport();
                }
                else if (action == "Existing")
                {
                    GotoExistReport();
                }
                else if (action == "Cancel")
                {
                    imv_mainaddrert.IsEnabled = true;
                }
                else
                {
                    imv_mainaddrert.IsEnabled = true;
                }
            }
            else
            {
                imv_mainaddrert.IsEnabled = true;
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsselfiverep, Resx.AppResources.ok);
            }
        }
        /// <summary>
        /// Same flow as AddReports, limited by FAIPreCheckList and guarding the prescription image.
        /// </summary>
        public async void AddPrescriptions()
        {
            imv_mainaddprescri.IsEnabled = false;
            var action = await DisplayActionSheet("Select", "Cancel", "", new string[] { "New", "Existing" });
            if (PCLUtils.ApiConstants.FAIPreCheckList.Count < 5)
            {
                if (action == "New")
                {
                    GoToAddPrescription();
                }
                else if (action == "Existing")
                {
                    GotoExistPrescription();
                }
                else if (action == "Cancel")
                {
                    imv_mainaddprescri.IsEnabled = true;
                }
                else
                {
                    imv_mainaddprescri.IsEnabled = true;
                }
            }
            else
            {
                imv_mainaddprescri.IsEnabled = true;
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsselfivepres, Resx.AppResources.ok);
            }
        }
        /// <summary>
        /// Same flow as AddReports, limited by FAIMedCheckList and guarding the medicine image.
        /// </summary>
        public async void AddMedicine()
        {
            imv_mainaddmedi.IsEnabled = false;
            var action = await DisplayActionSheet("Select", "Cancel", "", new string[] { "New", "Existing" });
            if (PCLUtils.ApiConstants.FAIMedCheckList.Count < 5)
            {
                if (action == "New")
                {
                    GotoAddMedicine();
                }
                else if (action == "Existing")
                {
                    GotoExistMedicine();
                }
                else if (action == "Cancel")
                {
                    imv_mainaddmedi.IsEnabled = true;
                }
                else
                {
                    imv_mainaddmedi.IsEnabled = true;
                }
            }
            else
            {
                imv_mainaddmedi.IsEnabled = true;
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsselfivemed, Resx.AppResources.ok);
            }
        }
        //Add Reports
        public void GotoAddReport()
        {
            // The 0 and "FAIAddReport" tell PatientReportDetails it was opened from this page.
            int pagecount = 0;
            var NavigName = "FAIAddReport";
            var UserIDs = UserID;
            // Clears the report draft held in ApiConstants so the new report page starts empty.
            PCLUtils.ApiConstants.DateofReport = "";
            PCLUtils.ApiConstants.ReportTypeID = 0;
            PCLUtils.ApiConstants.ReportType = "";
            PCLUtils.ApiConstants.UserReportType = "";
            PCLUtils.ApiConstants.ReDiagonsticType = "";
            PCLUtils.ApiConstants.UserReDiagonsticType = "";
            PCLUtils.ApiConstants.ReDiagonsticTypeID = 0;
            NavigationName = "";
            // Iterating a ToList snapshot allows removing from AddReportPhotos inside the loop
            // without changing the collection being enumerated.
            foreach (var rep in PCLUtils.ApiConstants.AddReportPhotos.ToList())
            {
                PCLUtils.ApiConstants.AddReportPhotos.Remove(rep);
            }
            // Null entries are written back as "", so the FAI values copied below are empty
            // strings rather than null.
            if(cent_addfaidesc.Text == null)
            {
                cent_addfaidesc.Text = "";
            }
            if (cent_addproname.Text == null)
            {
                cent_addproname.Text = "";
            }
            if (cent_adddiadesc.Text == null)
            {
                cent_adddiadesc.Text = "";
            }
            // The custom format puts day, month and four-digit year, e.g. day 5 of month 3 becomes
            // "05/03/" plus the year; "/" is replaced by the current culture's date separator.
            PCLUtils.ApiConstants.FAIDate = dp_adddate.Date.ToString("dd/MM/yyyy");
            // The doctor name is copied as is and can be null if no profile row was loaded.
            PCLUtils.ApiConstants.FAIDoctorName = clab_adddocname.Text;
            PCLUtils.ApiConstants.FAIProblemDetails = cent_addproname.Text;
            PCLUtils.ApiConstants.FAIDescription = cent_addfaidesc.Text;
            PCLUtils.ApiConstants.FAIDiagonDescription = cent_adddiadesc.Text;
            // Not awaited, so the method returns before the modal page appears.
            Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(pagecount, UserIDs, NavigName)), false);
        }
        public void GotoExistReport()
        {
            int UserIDs = UserID;
            var NavigName = "Reports";
            NavigationName = "";
            // "SelectRepList" is set only when at least one report is already selected; otherwise
            // FAINavig is cleared.
            if (PCLUtils.ApiConstants.FAIRepCheckList.Count > 0)
            {
                PCLUtils.ApiConstants.FAINavig = "SelectRepList";
            }
            else
            {
                PCLUtils.ApiConstants.FAINavig = "";
            }
            if (cent_addfaidesc.Text == null)
            {
                cent_addfaidesc.Text = "";
            }
            if (cent_addproname.Text == null)
            {
                cent_addproname.Text = "";
            }
            if (cent_adddiadesc.Text == null)
            {
                cent_adddiadesc.Text = "";
            }
            PCLUtils.ApiConstants.FAIDate = dp_adddate.Date.ToString("dd/MM/yyyy");
            PCLUtils.ApiConstants.FAIDoctorName = clab_adddocname.Text;
            PCLUtils.ApiConstants.FAIProblemDetails = cent_addproname.Text;
            PCLUtils.ApiConstants.FAIDescription = cent_addfaidesc.Text;
            PCLUtils.ApiConstants.FAIDiagonDescription = cent_adddiadesc.Text;
            // "Reports" selects the list that FAIRepPreMedPage shows.
            Navigation.PushModalAsync(new NavigationPage(new FAIRepPreMedPage(UserIDs, NavigName)), false);
        }
        //Add Prescriptions
        public void GoToAddPrescription()
        {
            // The 0 and "FAIAddPres" identify this page to PatientPrescriptionDetails.
            int pagecount = 0;
            var UserIDs = UserID;
            var NavigName = "FAIAddPres";
            NavigationName = "";
            // Clears the prescription draft in ApiConstants before starting a new one.
            PCLUtils.ApiConstants.DateofPrescription = "";
            PCLUtils.ApiConstants.HospitalNameID = 0;
            PCLUtils.ApiConstants.HospitalName = "";
            PCLUtils.ApiConstants.ProblemDetails = "";
            // Snapshot iteration, as for the report photos, allows removal while looping.
            foreach (var pres in PCLUtils.ApiConstants.AddPrescrptPhotos.ToList())
            {
                PCLUtils.ApiConstants.AddPrescrptPhotos.Remove(pres);
            }
            if (cent_addfaidesc.Text == null)
            {
                cent_addfaidesc.Text = "";
            }
            if (cent_addproname.Text == null)
            {
                cent_addproname.Text = "";
            }
            if (cent_adddiadesc.Text == null)
            {
                cent_adddiadesc.Text = "";
            }
            PCLUtils.ApiConstants.FAIDate = dp_adddate.Date.ToString("dd/MM/yyyy");
            PCLUtils.ApiConstants.FAIDoctorName = clab_adddocname.Text;
            PCLUtils.ApiConstants.FAIProblemDetails = cent_addproname.Text;
            PCLUtils.ApiConstants.FAIDescription = cent_addfaidesc.Text;
            PCLUtils.ApiConstants.FAIDiagonDescription = cent_adddiadesc.Text;
            // Pushed without awaiting, like the other navigation calls here.
            Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(pagecount, UserIDs, NavigName)), false);
        }
        public void GotoExistPrescription()
        {
            int UserIDs = UserID;
            var NavigName = "Prescriptions";
            NavigationName = "";
            // "SelectPrescList" is set only when a prescription is already selected.
            if (PCLUtils.ApiConstants.FAIPreCheckList.Count > 0)
            {
                PCLUtils.ApiConstants.FAINavig = "SelectPrescList";
            }
            else
            {
                PCLUtils.ApiConstants.FAINavig = "";
            }
            if (cent_addfaidesc.Text == null)
            {
                cent_addfaidesc.Text = "";
            }
            if (cent_addproname.Text == null)
            {
                cent_addproname.Text = "";
            }
            if (cent_adddiadesc.Text == null)
            {
                cent_adddiadesc.Text = "";
            }
            PCLUtils.ApiConstants.FAIDate = dp_adddate.Date.ToString("dd/MM/yyyy");
            PCLUtils.ApiConstants.FAIDoctorName = clab_adddocname.Text;
            PCLUtils.ApiConstants.FAIProblemDetails = cent_addproname.Text;
            PCLUtils.ApiConstants.FAIDescription = cent_addfaidesc.Text;
            PCLUtils.ApiConstants.FAIDiagonDescription = cent_adddiadesc.Text;
            // "Prescriptions" picks the prescription list on the shared selection page.
            Navigation.PushModalAsync(new NavigationPage(new FAIRepPreMedPage(UserIDs, NavigName)), false);

        }
        //Add Medicines
        public void GotoAddMedicine()
        {
            int UserIDs = UserID;
            NavigationName = "";
            // Clears ScheduleNavig and always sets FAINavig to "AddMedList", whatever is already
            // selected.
            PCLUtils.ApiConstants.ScheduleNavig = "";
            PCLUtils.ApiConstants.FAINavig = "AddMedList";
            if (cent_addfaidesc.Text == null)
            {
                cent_addfaidesc.Text = "";
            }
            if (cent_addproname.Text == null)
            {
                cent_addproname.Text = "";
            }
            if (cent_adddiadesc.Text == null)
            {
                cent_adddiadesc.Text = "";
            }
            PCLUtils.ApiConstants.FAIDate = dp_adddate.Date.ToString("dd/MM/yyyy");
            PCLUtils.ApiConstants.FAIDoctorName = clab_adddocname.Text;
            PCLUtils.ApiConstants.FAIProblemDetails = cent_addproname.Text;
            PCLUtils.ApiConstants.FAIDescription = cent_addfaidesc.Text;
            PCLUtils.ApiConstants.FAIDiagonDescription = cent_adddiadesc.Text;
            // AddNewSchedulePage takes only the user id; the FAI context travels through
            // ApiConstants.
            Navigation.PushModalAsync(new NavigationPage(new AddNewSchedulePage(UserIDs)), false);
        }
        public void GotoExistMedicine()
        {
            int UserIDs = UserID;
            // This local hides the NavigationName field, so unlike the other Goto methods the
            // field keeps its value.
            var NavigationName = "Medicines";
            // "SelectMedList" is set only when a medicine is already selected.
            if (PCLUtils.ApiConstants.FAIMedCheckList.Count > 0)
            {
                PCLUtils.ApiConstants.FAINavig = "SelectMedList";
            }
            else
            {
                PCLUtils.ApiConstants.FAINavig = "";
            }
            if (cent_addfaidesc.Text == null)
            {
                cent_addfaidesc.Text = "";
            }
            if (cent_addproname.Text == null)
            {
                cent_addproname.Text = "";
            }
            if (cent_adddiadesc.Text == null)
            {
                cent_adddiadesc.Text = "";
            }
            PCLUtils.ApiConstants.FAIDate = dp_adddate.Date.ToString("dd/MM/yyyy");
            PCLUtils.ApiConstants.FAIDoctorName = clab_adddocname.Text;
            PCLUtils.ApiConstants.FAIProblemDetails = cent_addproname.Text;
            PCLUtils.ApiConstants.FAIDescription = cent_addfaidesc.Text;
            PCLUtils.ApiConstants.FAIDiagonDescription = cent_adddiadesc.Text;
            Navigation.PushModalAsync(new NavigationPage(new FAIRepPreMedPage(UserIDs, NavigationName)), false);

        }
        //Back to Prev Page 

        public async void GotoBackPage()
        {
            // Disabled to stop repeated taps; re-enabled only when the user declines to close.
            lbl_cancel.IsEnabled = false;
            // A confirmation is asked if any of the three entries has text; a string of spaces
            // counts as text.
            if((cent_adddiadesc.Text!= null && cent_adddiadesc.Text != "") || (cent_addfaidesc.Text!= null && cent_addfaidesc.Text != "") || (cent_addproname.Text!= null && cent_addproname.Text != ""))
            {
                if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.donyouclosealert, Resx.AppResources.yes, Resx.AppResources.no))
                {
                    // Both confirmation and the no-text path end in GotoClose.
                    GotoClose();
                }
                else
                {
                    lbl_cancel.IsEnabled = true;
                }
            }
            else
            {
                GotoClose();
            }
        }
        /// <summary>
        /// Resets the shared selection state so the next entry starts with empty lists and zero
        /// ids, then closes this modal page.
        /// </summary>
        public void GotoClose()
        {
            lbl_cancel.IsEnabled = false;
            JArrReports = new JArray();
            JArrMedicines = new JArray();
            JArrPrescription = new JArray();
            PCLUtils.ApiConstants.FAIMedCheckList.Clear();
            PCLUtils.ApiConstants.FAIMedID = 0;
            PCLUtils.ApiConstants.FAINavig = "";
            PCLUtils.ApiConstants.FAIPreCheckList.Clear();
            PCLUtils.ApiConstants.FAIPreID = 0;
            PCLUtils.ApiConstants.FAIRepCheckList.Clear();
            PCLUtils.ApiConstants.FAIRepID = 0;
            // 16 writes "HomeTabCancel", 17 writes "FAITabCancel"; any other value writes nothing,
            // so PatiDBRefName keeps its earlier value.
            if (PCLUtils.ApiConstants.PatientDBRefresh == 16)
            {
                PCLUtils.ApiConstants.PatiDBRefName = "HomeTabCancel";
                Navigation.PopModalAsync();
            }
            else if (PCLUtils.ApiConstants.PatientDBRefresh == 17)
            {
                PCLUtils.ApiConstants.PatiDBRefName = "FAITabCancel";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }
        /// <summary>
        /// Reads the doctor profile from the local database; an empty result leaves the name label
        /// and date picker unchanged.
        /// </summary>
        public async void GetProfilefromDB()
        {
            ProfileDetails = await Services.DataBase.DBServices.DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ProfileDetails.Count > 0)
            {
                clab_adddocname.Text = ProfileDetails[0].DoctorFullName;
                // The date is set to today only when a profile row exists.
                dp_adddate.Date = DateTime.Today;
            }
        }
        /// <summary>
        /// The success alert is not awaited, so the pages pop while it shows. With PatientDBRefresh
        /// 16 or 17, two modal pages are popped and a new DashboardPage is pushed with the matching
        /// tag; any other value pops a single page.
        /// </summary>
        public void GotoDashboardPage()
        {
            DisplayAlert(Resx.AppResources.success, Resx.AppResources.finninsucalert, Resx.AppResources.ok);
            if (PCLUtils.ApiConstants.PatientDBRefresh == 16)
            {
                PCLUtils.ApiConstants.PatiDBRefName = "HomeTabAdd";
                Navigation.PopModalAsync();
                Navigation.PopModalAsync();
                // The same tag is written to PatiDBRefName and passed to the new DashboardPage.
                Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UserID, "HomeTabAdd")), false);
            }
            else if (PCLUtils.ApiConstants.PatientDBRefresh == 17)
            {
                PCLUtils.ApiConstants.PatiDBRefName = "FAITabAdd";
                Navigation.PopModalAsync();
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UserID, "FAITabAdd")), false);
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

    }
}

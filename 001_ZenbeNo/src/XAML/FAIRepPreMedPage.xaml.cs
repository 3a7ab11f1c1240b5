/*
 * Completes the page: the constructor builds the layout, makes the page its own binding source,
 * routes every cancel and back action to GotoCancelPage, and shows the one panel named by its name
 * argument. For prescriptions and medicines it first merges the checked items kept in ApiConstants
 * into local lists, then loads. Item taps either open a prescription detail page or just clear the
 * selection. The Goto…Cancel methods mark ApiConstants.FAINavig as cancelled and close the modal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    //The constructor, fields and the helpers of FAIRepPreMedPage that no other part holds.
    public partial class FAIRepPreMedPage : ContentPage
    {
        public int UserID;
        public string NavigationName = "";
        bool ISRepChecked, ISPresChecked, ISMedChecked;
        List<patientreportslist> LatestReportsDetails = new List<patientreportslist>();
        List<patientprescriptionlist> ActivePrescriptions = new List<patientprescriptionlist>();
        List<patientmedicineslist> MedicineDetails = new List<patientmedicineslist>();
        /// <summary>
        /// Checked items per kind; the two Get...FromDb methods fill the prescription and medicine
        /// lists from ApiConstants without adding duplicates.
        /// </summary>
        List<patientreportslist> RepCheckedList = new List<patientreportslist>();
        List<patientprescriptionlist> PreCheckedList = new List<patientprescriptionlist>();
        List<patientmedicineslist> MedCheckedList = new List<patientmedicineslist>();
        ObservableCollection<patientreportslist> ReportList = new ObservableCollection<patientreportslist>();
        PatientHealthDetailModel PatientReportDetailsApi = new PatientHealthDetailModel();

        public FAIRepPreMedPage(int userid, string name)
        {
            InitializeComponent();
            BindingContext = this;
            UserID = userid;
            NavigationName = name;

            // Labels raise no click event, so each cancel label gets its own tap recognizer; all
            // of them, and the back item, lead to GotoCancelPage.
            foreach (var cancel in new[] { lbl_recancel, lbl_precancel, lbl_medcancel })
            {
                var tapCancel = new TapGestureRecognizer();
                tapCancel.Tapped += (s, e) =>
                {
                    GotoCancelPage();
                };
                cancel.GestureRecognizers.Add(tapCancel);
            }
            imv_backicon.Clicked += (s, e) =>
            {
                GotoCancelPage();
            };

            // The name picks the panel, e.g. "Medicines" shows gri_medicines; any other value
            // leaves all three hidden as built.
            if (NavigationName == "Reports")
            {
                gri_reports.IsVisible = true;
                // Loading runs only while FAINavig is empty; once a Goto...Cancel method sets it
                // to "Cancel", later pages skip loading until it is set back to empty.
                if (ApiConstants.FAINavig == "")
                {
                    GetLatestReportList(UserID);
                }
            }
            else if (NavigationName == "Prescriptions")
            {
                gri_presc.IsVisible = true;
                if (ApiConstants.FAINavig == "")
                {
                    GetActivePrescfromDb(UserID);
                }
            }
            else if (NavigationName == "Medicines")
            {
                gri_medicines.IsVisible = true;
                if (ApiConstants.FAINavig == "")
                {
                    GetMedicinesFromDb(UserID);
                }
            }
        }

        public void GetActivePrescfromDb(int id)
        {
            foreach (var checkedpresc in ApiConstants.FAIPreCheckList)
            {
                // Merges by MyMedicineId: an ID already in PreCheckedList is skipped, so repeated
                // calls add no duplicates.
                if (!PreCheckedList.Exists(c => c.MyMedicineId == checkedpresc.MyMedicineId))
                    PreCheckedList.Add(checkedpresc);
            }
            GetEnPrescriptionList(null);
        }

        public void GetMedicinesFromDb(int id)
        {
            foreach (var checkedmed in ApiConstants.FAIMedCheckList)
            {
                // A medicine counts as present only when both MyRxRegularId and MyRxSosId match an
                // existing entry.
                if (!MedCheckedList.Exists(c => c.MyRxRegularId == checkedmed.MyRxRegularId && c.MyRxSosId == checkedmed.MyRxSosId))
                    MedCheckedList.Add(checkedmed);
            }
            AddNewMedicine(this, EventArgs.Empty);
        }

        void ActivePresc_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var lstitem = e.SelectedItem as patientprescriptionlist;
            // Clearing SelectedItem below lets the same row be tapped again; that raises this
            // event once more with null, which this check ignores.
            if (e.SelectedItem != null)
            {
                Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(lstitem.MyMedicineId, lstitem.UserId, "FAIViewPres")), false);
                ((ListView)sender).SelectedItem = null;
            }
        }

        void Medicine_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }

        /// <summary>
        /// Setting FAINavig before popping is what the constructor tests to skip loading.
        /// </summary>
        public void GotoRepCancel()
        {
            ApiConstants.FAINavig = "Cancel";
            Navigation.PopModalAsync();
        }

        public void GotoPresCancel()
        {
            ApiConstants.FAINavig = "Cancel";
            Navigation.PopModalAsync();
        }

        public void GotoMedCancel()
        {
            ApiConstants.FAINavig = "Cancel";
            Navigation.PopModalAsync();
        }
    }
}

/*
 * These six tab handlers switch the dashboard to one section each: Finding/Investigations, Health
 * Profile, Reports, Prescriptions, Discussions and Medicines. Each one hides all six fra_ frames
 * and shows only its own st_ section. List tabs also reset their two-button toggle to the first
 * sub-list and bind a fresh empty list to both ListViews. Every handler then shows the loading
 * overlay (cnt_actBackgnd, st_layer, ai_indicator and lbl_loatext), awaits fetch methods of this
 * partial class when UserID is positive, and hides the overlay only after those awaits return.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Newtonsoft.Json;
using ZenbeNo.Models;
using Plugin.Messaging;
using Plugin.Connectivity;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Async void, so a caller cannot await this handler or see an exception from the fetch.
        /// The overlay-hiding line at the end runs only after GetActiveFAIList returns normally.
        /// </summary>
        public async void FindingInvestTabClick()
        {
            fra_fiandinv.IsVisible = false;
            fra_healthp.IsVisible = false; fra_prescr.IsVisible = false; fra_reports.IsVisible = false; fra_medicines.IsVisible = false; fra_discus.IsVisible = false;
            st_reports.IsVisible = false; st_prescri.IsVisible = false; st_medicines.IsVisible = false; st_discussion.IsVisible = false; st_health.IsVisible = false;
            st_fiandinv.IsVisible = true;
            imv_addfiain.IsVisible = true;

            // One empty list instance is bound to both ListViews, so rows from an earlier visit
            // disappear before the active list is fetched.
            List<patientfinindetails> pre = new List<patientfinindetails>();
            lv_inactfai.ItemsSource = pre; lv_actifai.ItemsSource = pre;
            // The same colour pair is used in every list tab: the first button gets RGB 63,94,155
            // and the second gets 122,122,122. This matches the bv_ view made visible just after
            // it.
            btn_activefai.TextColor = Color.FromRgb(63, 94, 155); btn_inactifai.TextColor = Color.FromRgb(122, 122, 122);
            bv_activefai.IsVisible = true; bv_inactfai.IsVisible = false;
            lv_inactfai.IsVisible = false; gri_inactfai.IsVisible = false; gri_actfai.IsVisible = true; lv_actifai.IsVisible = true; lv_actifai.IsEnabled = true;
            cnt_actBackgnd.IsVisible = true; st_layer.IsVisible = true; ai_indicator.IsVisible = true; ai_indicator.IsRunning = true; ai_indicator.IsEnabled = true; lbl_loatext.Text = Resx.AppResources.fetchdata;
            // With no positive UserID, nothing is fetched. The overlay is shown and then hidden at
            // once, and both lists stay empty.
            if (UserID > 0)
            {
                // FIAINID is cleared to 0 before the active list reloads, so no value set on an
                // earlier visit stays in that field.
                FIAINID = 0;
                await GetActiveFAIList(UserID);
            }
            ai_indicator.IsEnabled = false; ai_indicator.IsVisible = false; ai_indicator.IsRunning = false; st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Unlike the list tabs, this handler resets no toggle and binds no empty lists. It only
        /// switches the section and reloads the health data.
        /// </summary>
        public async void HealthProfileTabClick()
        {
            fra_healthp.IsVisible = false; fra_prescr.IsVisible = false; fra_reports.IsVisible = false; fra_medicines.IsVisible = false; fra_discus.IsVisible = false; fra_fiandinv.IsVisible = false;
            st_health.IsVisible = true; st_discussion.IsVisible = false; st_reports.IsVisible = false; st_prescri.IsVisible = false; st_medicines.IsVisible = false; st_fiandinv.IsVisible = false;

            cnt_actBackgnd.IsVisible = true; st_layer.IsVisible = true; ai_indicator.IsVisible = true; ai_indicator.IsRunning = true; ai_indicator.IsEnabled = true; lbl_loatext.Text = Resx.AppResources.fetchdata;

            // The six fetches are awaited one after another, so each starts only when the previous
            // one has finished. The overlay stays up for their combined time, and a throw in any
            // of them stops the ones after it.
            if (UserID > 0)
            {
                await GetUserBMIDetails(UserID);
                await GetUserBPDetails(UserID);
                await GetUserDiabeticDetails(UserID);
                await GetUserCholesterolDetails(UserID);
                await GetUserAllergiesDetails(UserID);
                await GetUserHabitsDetailsAsync(UserID);
            }

            ai_indicator.IsVisible = false; ai_indicator.IsRunning = false; ai_indicator.IsEnabled = false; st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// This follows the same pattern as FindingInvestTabClick: latest reports are the default
        /// sub-list, and past reports are hidden until selected.
        /// </summary>
        public async void ReportsTabClick()
        {
            fra_healthp.IsVisible = false; fra_prescr.IsVisible = false; fra_reports.IsVisible = false; fra_medicines.IsVisible = false; fra_discus.IsVisible = false; fra_fiandinv.IsVisible = false;
            st_discussion.IsVisible = false; st_reports.IsVisible = true; st_prescri.IsVisible = false; st_medicines.IsVisible = false; st_health.IsVisible = false; st_fiandinv.IsVisible = false;
            imv_addrert.IsVisible = true;
            btn_latestre.TextColor = Color.FromRgb(63, 94, 155); btn_pastre.TextColor = Color.FromRgb(122, 122, 122);
            bv_latestre.IsVisible = true; bv_pastre.IsVisible = false;
            // The empty list is bound to both the past and latest views, clearing them before
            // GetLatestReportsList runs.
            List<patientreportslist> pre = new List<patientreportslist>();
            lv_pastreports.ItemsSource = pre; lv_latestreports.ItemsSource = pre;
            lv_pastreports.IsVisible = false; gri_pasreport.IsVisible = false; lv_latestreports.IsVisible = true; lv_latestreports.IsEnabled = true; gri_report.IsVisible = true;
            cnt_actBackgnd.IsVisible = true; st_layer.IsVisible = true; ai_indicator.IsVisible = true; ai_indicator.IsRunning = true; ai_indicator.IsEnabled = true; lbl_loatext.Text = Resx.AppResources.fetchdata;
            if (UserID > 0)
            {
                // ReportID is reset to 0 before the latest list is loaded, in the same way as
                // FIAINID in the findings tab.
                ReportID = 0;
                await GetLatestReportsList(UserID);
            }
            ai_indicator.IsEnabled = false; ai_indicator.IsVisible = false; ai_indicator.IsRunning = false; st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Active prescriptions are the default sub-list. The archived list view (lv_inactivepres,
        /// gri_archpre) is hidden and emptied.
        /// </summary>
        public async void PrescriptionsTabClick()
        {
            fra_healthp.IsVisible = false; fra_prescr.IsVisible = false; fra_reports.IsVisible = false; fra_medicines.IsVisible = false; fra_discus.IsVisible = false; fra_fiandinv.IsVisible = false;
            st_fiandinv.IsVisible = false; st_discussion.IsVisible = false; st_reports.IsVisible = false; st_prescri.IsVisible = true; st_medicines.IsVisible = false; st_health.IsVisible = false;
            imv_addprescri.IsVisible = true;
            btn_active.TextColor = Color.FromRgb(63, 94, 155); btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
            bv_active.IsVisible = true; bv_inactive.IsVisible = false;
            List<patientprescriptionlist> pre = new List<patientprescriptionlist>();
            lv_inactivepres.ItemsSource = pre; lv_activepres.ItemsSource = pre;
            lv_inactivepres.IsVisible = false; gri_archpre.IsVisible = false; lv_activepres.IsVisible = true; lv_activepres.IsEnabled = true; gri_actipres.IsVisible = true;
            cnt_actBackgnd.IsVisible = true; st_layer.IsVisible = true; ai_indicator.IsVisible = true; ai_indicator.IsEnabled = true; ai_indicator.IsRunning = true; lbl_loatext.Text = Resx.AppResources.fetchdata;
            if (UserID > 0)
            {
                // PrescriptionID is reset to 0 before GetActivePrescriptionsList runs, like the ID
                // resets in the other list tabs.
                PrescriptionID = 0;
                await GetActivePrescriptionsList(UserID);
            }
            ai_indicator.IsEnabled = false; ai_indicator.IsVisible = false; ai_indicator.IsRunning = false; st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// The Discussions tab shows no add image, and it resets no ID before fetching the active
        /// thread list.
        /// </summary>
        public async void DiscussionsTabClick()
        {
            fra_healthp.IsVisible = false; fra_prescr.IsVisible = false; fra_reports.IsVisible = false; fra_medicines.IsVisible = false; fra_discus.IsVisible = false; fra_fiandinv.IsVisible = false;
            st_fiandinv.IsVisible = false; st_discussion.IsVisible = true; st_reports.IsVisible = false; st_prescri.IsVisible = false; st_medicines.IsVisible = false; st_health.IsVisible = false;
            btn_activedisc.TextColor = Color.FromRgb(63, 94, 155); btn_inactivedis.TextColor = Color.FromRgb(122, 122, 122);
            bv_activedisc.IsVisible = true; bv_inactivedis.IsVisible = false;
            List<patientthreadslist> pre = new List<patientthreadslist>();
            lv_inactdiscussionList.ItemsSource = pre; lv_actdiscussionList.ItemsSource = pre;
            // Both no-discussion labels are hidden up front, so neither is visible while the empty
            // lists are shown during the load.
            lv_inactdiscussionList.IsVisible = false; lbl_noacdiscu.IsVisible = false; lbl_noinadiscu.IsVisible = false;
            gri_inactdis.IsVisible = false; gri_actdis.IsVisible = true; lv_actdiscussionList.IsVisible = true; lv_actdiscussionList.IsEnabled = true;
            cnt_actBackgnd.IsVisible = true; st_layer.IsVisible = true; ai_indicator.IsVisible = true; ai_indicator.IsRunning = true; ai_indicator.IsEnabled = true; lbl_loatext.Text = Resx.AppResources.fetchdata;
            if (UserID > 0)
            {
                await GetActiveDiscussionList(UserID);
            }
            ai_indicator.IsEnabled = false; ai_indicator.IsVisible = false; ai_indicator.IsRunning = false; st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Active medicines are the default sub-list. In addition to the usual list and grid, the
        /// fr_mediview frame is made visible.
        /// </summary>
        public async void MedicinesTabClick()
        {
            fra_medicines.IsVisible = false; fra_healthp.IsVisible = false; fra_prescr.IsVisible = false; fra_reports.IsVisible = false; fra_discus.IsVisible = false; fra_fiandinv.IsVisible = false;
            st_fiandinv.IsVisible = false; st_discussion.IsVisible = false; st_medicines.IsVisible = true; st_reports.IsVisible = false; st_prescri.IsVisible = false; st_health.IsVisible = false;
            imv_addmedi.IsVisible = true;
            btn_medactive.TextColor = Color.FromRgb(63, 94, 155); btn_medinactive.TextColor = Color.FromRgb(122, 122, 122);
            bv_medactive.IsVisible = true; bv_medinactive.IsVisible = false; lv_medinactList.IsVisible = false; gri_inactmed.IsVisible = false;
            // lv_mediList is the active list and lv_medinactList the inactive one. Both get the
            // same empty list before the fetch.
            List<patientmedicineslist> pre = new List<patientmedicineslist>();
            lv_mediList.ItemsSource = pre; lv_medinactList.ItemsSource = pre;
            lv_mediList.IsVisible = true; lv_mediList.IsEnabled = true; fr_mediview.IsVisible = true; gri_actmed.IsVisible = true;
            cnt_actBackgnd.IsVisible = true; st_layer.IsVisible = true; ai_indicator.IsVisible = true; ai_indicator.IsRunning = true; ai_indicator.IsEnabled = true; lbl_loatext.Text = Resx.AppResources.fetchdata;
            if (UserID > 0)
            {
                // All four medicine ID fields, both current and old, are set to 0 before
                // GetMedicinesAsync reloads the data.
                MedicineRxID = 0; MedicineSosID = 0; OldMedicineRxID = 0; OldMedicineSosID = 0;
                await GetMedicinesAsync(UserID);
            }
            ai_indicator.IsEnabled = false; ai_indicator.IsVisible = false; ai_indicator.IsRunning = false; st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }
    }
}

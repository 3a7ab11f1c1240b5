/*
 * Re-synchronises the patient dashboard each time it becomes visible, choosing what to reload from
 * shared navigation flags that other pages leave in ApiConstants. OnAppearing re-enables the
 * page's image buttons, sets an upper-cased title, reloads the doctor's patient list from the
 * local database and restores the grid layout. It then matches ApiConstants.PatientDBRefresh
 * together with ApiConstants.PatiDBRefName against a long else-if chain, falling back to the
 * page's NavigationName. Most reload branches re-find the current patient, switch to a summary or
 * section layout, await one data load under a spinner, and then clear both flags.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Resx;
using System.Collections.Generic;
using Plugin.Messaging;
using System.Globalization;
using PCLStorage;
using Newtonsoft.Json;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs on every appearance, including returns from pages pushed on top of this one. Being
        /// async void, the lifecycle call gets control back at the first await, so everything after
        /// the patient-list load runs later on the UI context. Nothing in this method stops a
        /// second appearance from starting while an earlier run is still awaiting, and both would
        /// read the same shared flags.
        /// </summary>
        protected override async void OnAppearing()
        {
            // The base implementation runs before any of this page's own control changes.
            base.OnAppearing();
            // All 21 image buttons, covering the main add icons, the patient photo and the add and
            // edit icons of each health section, are switched back on unconditionally. Whatever
            // disabled state they were left in before the page was covered does not carry over
            // into this visit.
            imv_mainaddfininv.IsEnabled = true;
            imv_mainaddrert.IsEnabled = true;
            imv_mainaddprescri.IsEnabled = true;
            imv_mainaddmedi.IsEnabled = true;
            imv_patientphoto.IsEnabled = true;
            imv_addfiain.IsEnabled = true;
            imv_addrert.IsEnabled = true;
            imv_addprescri.IsEnabled = true;
            imv_addmedi.IsEnabled = true;
            imv_addbmi.IsEnabled = true;
            imv_editbmi.IsEnabled = true;
            imv_addbp.IsEnabled = true;
            imv_editbp.IsEnabled = true;
            imv_adddiabet.IsEnabled = true;
            imv_editdiabet.IsEnabled = true;
            imv_addalergy.IsEnabled = true;
            imv_admorealegy.IsEnabled = true;
            imv_addchole.IsEnabled = true;
            imv_editchole.IsEnabled = true;
            imv_addhabits.IsEnabled = true;
            imv_edithabits.IsEnabled = true;
            try
            {
                // TextInfo.ToUpper follows the current culture's casing rules, so the same
                // resource string can upper-case differently by locale. If the call throws, for
                // example on a null resource value, the catch keeps the title set by using the
                // string unchanged.
                Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(AppResources.patdashboard);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = AppResources.patdashboard;
            }
            // The patient list is reloaded for the logged-in doctor on every appearance, before
            // any branch runs, so the per-patient filters below see records written while the page
            // was covered. This is the first await, where the lifecycle call gets control back.
            PatientsListDB = await PatientsinfoDBServices.GetPatiDetails(ApiConstants.LoginDoctorID);
            // The search box is cleared and re-enabled and its result list hidden, so a search
            // typed before leaving the page does not show results on return.
            ent_search.Text = "";
            ent_search.IsEnabled = true;
            lv_searchpatiList.IsVisible = false;
            // ApiConstants.GridIsExpand keeps the expanded or collapsed grid choice across
            // navigation; exactly one of the two layout helpers is applied so the grid matches
            // that shared flag.
            if(ApiConstants.GridIsExpand)
            {
                GExpandGrid();
            }
            else
            {
                GPreviousGrid();
            }
            // The refresh code is copied once into a local, while PatiDBRefName is read from
            // ApiConstants in every test. The pair acts as a message from the page that was on
            // top: the number picks a section and the name what happened there, such as add,
            // cancel, view or close. Tests run in order and the first match wins. Pair branches
            // that reload data reset the pair to 0 and an empty string; branches that only set
            // BackNavigation leave the pair as it was.
            int PatientDBRefresh = ApiConstants.PatientDBRefresh;
            if (PatientDBRefresh == 1 && ApiConstants.PatiDBRefName == "HTabAdd")
            {
                // Keeps rows of the page's current UserID whose ConnectionStatusID is 1. For
                // example, with rows {UserID 7, status 1} and {UserID 9, status 1} and UserID 7,
                // one row remains. If patient 7 had status 2 instead, the list would be empty,
                // every reload below is skipped, and the lines after the if still hide the
                // spinners and clear the flags.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                if (patientslist.Count > 0)
                {
                    // ToList never returns null, so FirstOrDefault yields the same row as
                    // patientslist[0] used by the calls below; that row becomes the selection in
                    // lv_patdetaiList.
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    // Showing all six fra_ frames and hiding all six st_ panels is the summary
                    // layout used by every branch that returns to the overview; section branches
                    // do the reverse, hiding every frame and showing exactly one panel.
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    // The three overlay controls ai_indicator, st_layer and cnt_actBackgnd are
                    // always switched together. In this summary layout they are hidden and only
                    // the inline ai_mainreport spinner signals loading.
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_mainreport.IsVisible = true;
                    ai_mainreport.IsRunning = true;
                    ai_mainreport.IsEnabled = true;                    
                    // The profile is filled first, then only GetUserReportsList is awaited. The
                    // four calls after it are made without await, so the spinner below goes off
                    // once each has handed control back here, whether or not any work they started
                    // has finished.
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    await GetUserReportsList(patientslist[0].UserID);
                    GetUserFAIfromDb(patientslist[0].UserID);
                    GetUserPrescriptionsFromDb(patientslist[0].UserID);
                    GetUserDiscussionfromDb(patientslist[0].UserID);
                    GetUserMedicinesFromDb(patientslist[0].UserID);
                    ai_mainreport.IsRunning = false;
                    ai_mainreport.IsEnabled = false;
                    ai_mainreport.IsVisible = false;
                }                
                // This cleanup repeats the spinner and overlay hiding outside the if, so it also
                // runs when no connected row matched; when the if did run, these lines set values
                // that are already in place.
                ai_mainreport.IsRunning = false;
                ai_mainreport.IsEnabled = false;
                ai_mainreport.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                // Clearing the pair consumes the message. On the next appearance PatientDBRefresh
                // is 0 and PatiDBRefName is empty, which matches no pair test, so the chain falls
                // through to the NavigationName checks or the final else.
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
            }
            else if(PatientDBRefresh == 0 && ApiConstants.PatiDBRefName == "PatImage")
            {
            }
            else if(PatientDBRefresh == 1 && ApiConstants.PatiDBRefName == "HTabCancel")
            {
            }
            else if(PatientDBRefresh == 2 && ApiConstants.PatiDBRefName == "RepTabCancel")
            {
            }
            else if (PatientDBRefresh == 2 && ApiConstants.PatiDBRefName == "RepTabAdd")
            {
                // The pairs (0,"PatImage"), (1,"HTabCancel") and (2,"RepTabCancel") tested just
                // above have empty bodies: a match ends the chain with the layout, the overlay and
                // both flags left as they are. This branch, (2,"RepTabAdd"), repeats the
                // connected-patient filter before reopening the reports panel.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                // BackNavigation is set to true before the count check, so it is raised even when
                // the patient has no connected row. Every branch from here on does the same, and
                // the cancel and view branches do nothing else.
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    // Writing UserID back leaves it unchanged, since the filter only kept rows
                    // whose UserID already equals it; the calls below use patientslist[0].UserID
                    // directly.
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();

            // Section layout: every summary frame is hidden and only st_reports is shown, so the
            // page reopens directly on that panel rather than on the summary.
            fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = true;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    // Unlike the summary branches, this one shows the full overlay as well as the
                    // panel's own ai_retabloa spinner; both stay on until after the awaited load.
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    ai_retabloa.IsVisible = true;
                    ai_retabloa.IsRunning = true;
                    ai_retabloa.IsEnabled = true;
                    imv_addrert.IsVisible = true;
                    // RGB 63,94,155 marks the selected sub-tab button and 122,122,122 the other
                    // one. With bv_latestre shown and bv_pastre hidden, the btn_latestre side is
                    // selected, matching the GetLatestReportsList call below. The same colour pair
                    // is used for the prescription, medicine, discussion and btn_activefai
                    // sub-tabs.
                    btn_latestre.TextColor = Color.FromRgb(63, 94, 155);
                    btn_pastre.TextColor = Color.FromRgb(122, 122, 122);
                    bv_latestre.IsVisible = true;
                    bv_pastre.IsVisible = false;
                    // The profile call is not awaited while the latest-reports call is, so
                    // ai_retabloa stays on for the duration of GetLatestReportsList only.
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    await GetLatestReportsList(patientslist[0].UserID);
                  
                    ai_retabloa.IsRunning = false;
                    ai_retabloa.IsEnabled = false;
                    ai_retabloa.IsVisible = false;                    
                }
                // The flags are cleared after the if, so they are reset whether or not a connected
                // row was found.
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_retabloa.IsRunning = false;
                ai_retabloa.IsEnabled = false;
                ai_retabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 2 && ApiConstants.PatiDBRefName == "RepTabView")
            {
                    // (2,"RepTabView") only raises BackNavigation: nothing is reloaded and the
                    // pair is not cleared, so it stays set until something else changes it.
                    ApiConstants.BackNavigation = true;
            }
            else if(PatientDBRefresh == 3 && ApiConstants.PatiDBRefName == "HTabAdd")
            {
                // (3,"HTabAdd") mirrors (1,"HTabAdd") on the summary layout but awaits
                // GetUserPrescriptionsAsync under ai_mainpres and reads the other sections through
                // their Db calls. With the name "HTabAdd", the number alone decides which section
                // gets the awaited load.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_mainpres.IsVisible = true;
                    ai_mainpres.IsRunning = true;
                    ai_mainpres.IsEnabled = true;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    // Only this call is awaited; the report, discussion, medicine and
                    // GetUserFAIfromDb calls after it start only once it completes.
                    await GetUserPrescriptionsAsync(patientslist[0].UserID);
                    GetUserReportsfromDb(patientslist[0].UserID);
                    GetUserDiscussionfromDb(patientslist[0].UserID);                    
                    GetUserMedicinesFromDb(patientslist[0].UserID);
                    GetUserFAIfromDb(patientslist[0].UserID);
                    ai_mainpres.IsRunning = false;
                    ai_mainpres.IsEnabled = false;
                    ai_mainpres.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_mainpres.IsRunning = false;
                ai_mainpres.IsEnabled = false;
                ai_mainpres.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 3 && ApiConstants.PatiDBRefName == "HTabCancel")
            {
                // (3,"HTabCancel") only raises BackNavigation, as does (4,"PreTabCancel") just
                // below; neither reloads nor clears the pair.
                ApiConstants.BackNavigation = true;
            }
            else if(PatientDBRefresh == 4 && ApiConstants.PatiDBRefName == "PreTabCancel")
            {
                ApiConstants.BackNavigation = true;
            }
            else if(PatientDBRefresh == 4 && ApiConstants.PatiDBRefName == "PreTabAdd")
            {
                // (4,"PreTabAdd") reopens the st_prescri panel with the overlay and the
                // ai_pretabloa spinner on, marks the btn_active side as selected and awaits
                // GetActivePrescriptionsList. The add icon imv_addprescri is made visible for this
                // panel; its enabled state was already set at the top of the method.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = true;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    ai_pretabloa.IsVisible = true;
                    ai_pretabloa.IsRunning = true;
                    ai_pretabloa.IsEnabled = true;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    imv_addprescri.IsVisible = true;
                    btn_active.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                    bv_active.IsVisible = true;
                    bv_inactive.IsVisible = false;
                    // GetActivePrescriptionsList is the only awaited call here, so ai_pretabloa
                    // and the overlay stay on for exactly its duration.
                    await GetActivePrescriptionsList(patientslist[0].UserID);
                    ai_pretabloa.IsRunning = false;
                    ai_pretabloa.IsEnabled = false;
                    ai_pretabloa.IsVisible = false;                    
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_pretabloa.IsRunning = false;
                ai_pretabloa.IsEnabled = false;
                ai_pretabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 4 && ApiConstants.PatiDBRefName == "PreTabView")
            {
                    // (4,"PreTabView") only raises BackNavigation, as do (5,"HTabCancel") and
                    // (6,"MedTabCancel") in the next two branches.
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 5 && ApiConstants.PatiDBRefName == "HTabCancel")
            {
                ApiConstants.BackNavigation = true;
            }
            else if(PatientDBRefresh == 6 && ApiConstants.PatiDBRefName == "MedTabCancel")
            {
                ApiConstants.BackNavigation = true;
            }
            else if(PatientDBRefresh == 6 && ApiConstants.PatiDBRefName == "MedTabAdd")
            {
                // (6,"MedTabAdd") follows the same section pattern for st_medicines: overlay plus
                // ai_medtabloa, the btn_medactive side selected through the colour pair and
                // bv_medactive, and one awaited GetMedicinesAsync. The summary branch for section
                // 5 awaits a different method, GetUserMedicinesAsync.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = true;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    ai_medtabloa.IsVisible = true;
                    ai_medtabloa.IsRunning = true;
                    ai_medtabloa.IsEnabled = true;
                    btn_medactive.TextColor = Color.FromRgb(63, 94, 155);
                    btn_medinactive.TextColor = Color.FromRgb(122, 122, 122);
                    bv_medactive.IsVisible = true;
                    bv_medinactive.IsVisible = false;
                    // The profile is filled and imv_addmedi made visible before the awaited load,
                    // so the add icon is already present while the spinner runs.
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    imv_addmedi.IsVisible = true;
                    // The overlay switched on above stays up until the cleanup after the if hides
                    // it.
                    await GetMedicinesAsync(patientslist[0].UserID);
                    ai_medtabloa.IsRunning = false;
                    ai_medtabloa.IsEnabled = false;
                    ai_medtabloa.IsVisible = false;                    
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_medtabloa.IsRunning = false;
                ai_medtabloa.IsEnabled = false;
                ai_medtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 6 && ApiConstants.PatiDBRefName == "MedTabView")
            {
                    // (6,"MedTabView") only raises BackNavigation and leaves the pair set.
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 5 && ApiConstants.PatiDBRefName == "HTabAdd")
            {
                // (5,"HTabAdd") sits after the section 6 tests, but every pair in the chain is
                // distinct, so its position does not change which branch runs. It returns to the
                // summary layout and awaits GetUserMedicinesAsync under ai_mainmed, with the
                // remaining sections read through their Db calls.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_mainmed.IsVisible = true;
                    ai_mainmed.IsRunning = true;
                    ai_mainmed.IsEnabled = true;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    await GetUserMedicinesAsync(patientslist[0].UserID);
                    GetUserFAIfromDb(patientslist[0].UserID);
                    GetUserReportsfromDb(patientslist[0].UserID);
                    GetUserDiscussionfromDb(patientslist[0].UserID);
                    GetUserPrescriptionsFromDb(patientslist[0].UserID);
                    // The flags are cleared inside the if and again after it; the second clear is
                    // the one that covers the no-match case.
                    ApiConstants.PatientDBRefresh = 0;
                    ApiConstants.PatiDBRefName = "";
                    ai_mainmed.IsRunning = false;
                    ai_mainmed.IsEnabled = false;
                    ai_mainmed.IsVisible = false;
                }
                ai_mainmed.IsRunning = false;
                ai_mainmed.IsEnabled = false;
                ai_mainmed.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
            }
            else if(PatientDBRefresh == 8 && ApiConstants.PatiDBRefName == "DisTabClose")
            {
                // (8,"DisTabClose") reopens the st_discussion panel with the full overlay and the
                // btn_activedisc side selected, then awaits GetActiveDiscussionList. No panel
                // spinner is switched on in this branch; ai_distabloa is only switched off after
                // the if.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = true;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    btn_activedisc.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactivedis.TextColor = Color.FromRgb(122, 122, 122);
                    bv_activedisc.IsVisible = true;
                    bv_inactivedis.IsVisible = false;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    // Only GetActiveDiscussionList is awaited; the overlay switched on above stays
                    // up until it returns and the lines after the if hide it.
                    await GetActiveDiscussionList(patientslist[0].UserID);                    
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_distabloa.IsRunning = false;
                ai_distabloa.IsEnabled = false;
                ai_distabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 7 && ApiConstants.PatiDBRefName == "HTabClose")
            {
                // (7,"HTabClose") returns to the summary layout under the ai_maindis spinner. The
                // four other sections are read with Db calls first, and the discussion data last
                // through the awaited GetUserDiscussionAsync, which yields a bool.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_maindis.IsVisible = true;
                    ai_maindis.IsRunning = true;
                    ai_maindis.IsEnabled = true;
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;                    
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    GetUserReportsfromDb(patientslist[0].UserID);
                    GetUserPrescriptionsFromDb(patientslist[0].UserID);
                    GetUserMedicinesFromDb(patientslist[0].UserID);
                    GetUserFAIfromDb(patientslist[0].UserID);
                    bool Fields = await GetUserDiscussionAsync(patientslist[0].UserID);
                    // Both outcomes turn ai_maindis off; only true also hides the overlay
                    // controls. Those were already hidden at the start of this branch, and the
                    // lines after the if hide the overlay and spinner unconditionally, so the page
                    // ends in the same state whichever value comes back.
                    if(Fields)
                    {
                        ai_maindis.IsRunning = false;
                        ai_maindis.IsEnabled = false;
                        ai_maindis.IsVisible = false;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                    else
                    {
                        ai_maindis.IsRunning = false;
                        ai_maindis.IsEnabled = false;
                        ai_maindis.IsVisible = false;
                    }
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_maindis.IsRunning = false;
                ai_maindis.IsEnabled = false;
                ai_maindis.IsVisible = false;
                //Progress bar
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 10 && ApiConstants.PatiDBRefName == "HealTabAdd")
            {
                // (10,"HealTabAdd") opens the st_health panel. Unlike the other branches it sets
                // the selection on lv_patientsList rather than lv_patdetaiList, does not write
                // UserID back and does not load the profile. It awaits only GetUserBMIDetails
                // under ai_healtabloa, with the overlay kept hidden.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patientsList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = true;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_healtabloa.IsVisible = true;
                    ai_healtabloa.IsRunning = true;
                    ai_healtabloa.IsEnabled = true;
                    // Sections 10 to 15 share this shape with the name "HealTabAdd"; the number
                    // alone picks the awaited load: 10 GetUserBMIDetails, 11 GetUserBPDetails, 12
                    // GetUserDiabeticDetails, 13 GetUserCholesterolDetails, 14
                    // GetUserHabitsDetailsAsync, 15 GetUserAllergiesDetails.
                    await GetUserBMIDetails(patientslist[0].UserID);                   
                    ai_healtabloa.IsRunning = false;
                    ai_healtabloa.IsEnabled = false;
                    ai_healtabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_healtabloa.IsRunning = false;
                ai_healtabloa.IsEnabled = false;
                ai_healtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(PatientDBRefresh == 10 && ApiConstants.PatiDBRefName=="HealTabCancel")
            {
                    // (10,"HealTabCancel") only raises BackNavigation; the matching
                    // "HealTabCancel" pairs for 11 to 15 below do the same.
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 11 && ApiConstants.PatiDBRefName == "HealTabAdd")
            {
                // (11,"HealTabAdd") repeats the section 10 steps with GetUserBPDetails as the
                // awaited load. From here on, the health branches select in lv_patdetaiList, not
                // lv_patientsList.
                List<patientslist> patientslist= PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count>0)
                {
                        lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = true;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_healtabloa.IsVisible = true;
                    ai_healtabloa.IsRunning = true;
                    ai_healtabloa.IsEnabled = true;
                    await GetUserBPDetails(patientslist[0].UserID);

                    ai_healtabloa.IsRunning = false;
                    ai_healtabloa.IsEnabled = false;
                    ai_healtabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_healtabloa.IsRunning = false;
                ai_healtabloa.IsEnabled = false;
                ai_healtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 11 && ApiConstants.PatiDBRefName == "HealTabCancel")
            {
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 12 && ApiConstants.PatiDBRefName == "HealTabAdd")
            {
                // (12,"HealTabAdd") uses the same health-panel steps, awaiting
                // GetUserDiabeticDetails. As with 10 and 11, the profile is not reloaded and
                // UserID is not written back.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = true;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_healtabloa.IsVisible = true;
                    ai_healtabloa.IsRunning = true;
                    ai_healtabloa.IsEnabled = true;
                    await GetUserDiabeticDetails(patientslist[0].UserID);

                    ai_healtabloa.IsRunning = false;
                    ai_healtabloa.IsEnabled = false;
                    ai_healtabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_healtabloa.IsRunning = false;
                ai_healtabloa.IsEnabled = false;
                ai_healtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 12 && ApiConstants.PatiDBRefName == "HealTabCancel")
            {
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 13 && ApiConstants.PatiDBRefName == "HealTabCancel")
            {
                ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 13 && ApiConstants.PatiDBRefName == "HealTabAdd")
            {
                // (13,"HealTabAdd") is tested after (13,"HealTabCancel"); with distinct pairs that
                // order has no effect. The awaited load here is GetUserCholesterolDetails.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = true;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_healtabloa.IsVisible = true;
                    ai_healtabloa.IsRunning = true;
                    ai_healtabloa.IsEnabled = true;
                    await GetUserCholesterolDetails(patientslist[0].UserID);
                    ai_healtabloa.IsRunning = false;
                    ai_healtabloa.IsEnabled = false;
                    ai_healtabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_healtabloa.IsRunning = false;
                ai_healtabloa.IsEnabled = false;
                ai_healtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 14 && ApiConstants.PatiDBRefName == "HealTabAdd")
            {
                // (14,"HealTabAdd") awaits GetUserHabitsDetailsAsync; ai_healtabloa is turned off
                // inside the if and again after it, so a patient with no connected row still ends
                // with the spinner hidden.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = true;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_healtabloa.IsVisible = true;
                    ai_healtabloa.IsRunning = true;
                    ai_healtabloa.IsEnabled = true;
                    await GetUserHabitsDetailsAsync(patientslist[0].UserID);
                    ai_healtabloa.IsRunning = false;
                    ai_healtabloa.IsEnabled = false;
                    ai_healtabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_healtabloa.IsRunning = false;
                ai_healtabloa.IsEnabled = false;
                ai_healtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 14 && ApiConstants.PatiDBRefName == "HealTabCancel")
            {
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 15 && ApiConstants.PatiDBRefName == "HealTabAdd")
            {
                // (15,"HealTabAdd") awaits GetUserAllergiesDetails under the same ai_healtabloa
                // spinner used by sections 10 to 14.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = true;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_healtabloa.IsVisible = true;
                    ai_healtabloa.IsRunning = true;
                    ai_healtabloa.IsEnabled = true;
                    await GetUserAllergiesDetails(patientslist[0].UserID);
                    ai_healtabloa.IsRunning = false;
                    ai_healtabloa.IsEnabled = false;
                    ai_healtabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_healtabloa.IsRunning = false;
                ai_healtabloa.IsEnabled = false;
                ai_healtabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 15 && ApiConstants.PatiDBRefName == "HealTabCancel")
            {
                    ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 16 && ApiConstants.PatiDBRefName == "HomeTabAdd")
            {
                // (16,"HomeTabAdd") returns to the summary layout under ai_mainfiandin and awaits
                // GetUserFIAINAPI between the medicine and report reads. The profile and medicine
                // calls start before it; the report, discussion and prescription calls start only
                // after it completes.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_mainfiandin.IsVisible = true;
                    ai_mainfiandin.IsRunning = true;
                    ai_mainfiandin.IsEnabled = true;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    GetUserMedicinesFromDb(patientslist[0].UserID);
                    await GetUserFIAINAPI(patientslist[0].UserID);
                    GetUserReportsfromDb(patientslist[0].UserID);
                    GetUserDiscussionfromDb(patientslist[0].UserID);
                    GetUserPrescriptionsFromDb(patientslist[0].UserID);

                    // The flags are cleared here and again after the if, so both paths leave the
                    // pair at 0 and an empty string.
                    ApiConstants.PatientDBRefresh = 0;
                    ApiConstants.PatiDBRefName = "";
                    ai_mainfiandin.IsRunning = false;
                    ai_mainfiandin.IsEnabled = false;
                    ai_mainfiandin.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_mainfiandin.IsRunning = false;
                ai_mainfiandin.IsEnabled = false;
                ai_mainfiandin.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 16 && ApiConstants.PatiDBRefName == "HomeTabCancel")
            {
                // (16,"HomeTabCancel") and (17,"FAITabCancel") below only raise BackNavigation.
                ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 17 && ApiConstants.PatiDBRefName == "FAITabCancel")
            {
                ApiConstants.BackNavigation = true;
            }
            else if (PatientDBRefresh == 17 && ApiConstants.PatiDBRefName == "FAITabAdd")
            {
                // (17,"FAITabAdd") reopens the st_fiandinv panel with the overlay and ai_faitabloa
                // on, makes imv_addfiain visible, marks the btn_activefai side as selected and
                // awaits GetActiveFAIList. UserID is not written back here.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = true;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    ai_faitabloa.IsVisible = true;
                    ai_faitabloa.IsRunning = true;
                    ai_faitabloa.IsEnabled = true;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    imv_addfiain.IsVisible = true;
                    btn_activefai.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactifai.TextColor = Color.FromRgb(122, 122, 122);
                    bv_activefai.IsVisible = true;
                    bv_inactfai.IsVisible = false;
                    // The overlay and ai_faitabloa stay on for the awaited GetActiveFAIList and
                    // are switched off inside the if and again after it.
                    await GetActiveFAIList(patientslist[0].UserID);
                    ai_faitabloa.IsRunning = false;
                    ai_faitabloa.IsEnabled = false;
                    ai_faitabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_faitabloa.IsRunning = false;
                ai_faitabloa.IsEnabled = false;
                ai_faitabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 8 && ApiConstants.PatiDBRefName == "DisTabCancel")
            {
                // (8,"DisTabCancel") does the same as (8,"DisTabClose") but switches ai_distabloa
                // off before and after the awaited GetActiveDiscussionList, so no panel spinner is
                // shown at any point; only the overlay marks loading.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = true;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    ai_distabloa.IsRunning = false;
                    ai_distabloa.IsEnabled = false;
                    ai_distabloa.IsVisible = false;
                    btn_activedisc.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactivedis.TextColor = Color.FromRgb(122, 122, 122);
                    bv_activedisc.IsVisible = true;
                    bv_inactivedis.IsVisible = false;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    await GetActiveDiscussionList(patientslist[0].UserID);
                    ai_distabloa.IsRunning = false;
                    ai_distabloa.IsEnabled = false;
                    ai_distabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_distabloa.IsRunning = false;
                ai_distabloa.IsEnabled = false;
                ai_distabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 9 && ApiConstants.PatiDBRefName == "InADisTabCancel")
            {
                // (9,"InADisTabCancel") opens the discussion panel the same way as the section 8
                // branches, but the awaited load is GetInActiveDiscussionList.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = true;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    //Progress bar
                    ai_indicator.IsVisible = true;
                    ai_indicator.IsRunning = true;
                    ai_indicator.IsEnabled = true;
                    st_layer.IsVisible = true;
                    cnt_actBackgnd.IsVisible = true;
                    ai_distabloa.IsRunning = false;
                    ai_distabloa.IsEnabled = false;
                    ai_distabloa.IsVisible = false;
                    // The colour pair is swapped here: btn_inactivedis gets 63,94,155 and
                    // btn_activedisc 122,122,122, matching the inactive list loaded below.
                    btn_activedisc.TextColor = Color.FromRgb(122, 122, 122);
                    btn_inactivedis.TextColor = Color.FromRgb(63, 94, 155);
                    bv_activedisc.IsVisible = true;
                    bv_inactivedis.IsVisible = false;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    await GetInActiveDiscussionList(patientslist[0].UserID);
                    ai_distabloa.IsRunning = false;
                    ai_distabloa.IsEnabled = false;
                    ai_distabloa.IsVisible = false;
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_distabloa.IsRunning = false;
                ai_distabloa.IsEnabled = false;
                ai_distabloa.IsVisible = false;
                //Progress bar
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (PatientDBRefresh == 7 && ApiConstants.PatiDBRefName == "HTabCancel")
            {
                // (7,"HTabCancel") runs the same steps as (7,"HTabClose"): summary layout, four Db
                // reads, then the awaited GetUserDiscussionAsync under ai_maindis. In section 7 a
                // cancel reloads as fully as a close, unlike the cancel pairs of the other
                // sections.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    ai_maindis.IsVisible = true;
                    ai_maindis.IsRunning = true;
                    ai_maindis.IsEnabled = true;
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    GetUserReportsfromDb(patientslist[0].UserID);
                    GetUserPrescriptionsFromDb(patientslist[0].UserID);
                    GetUserMedicinesFromDb(patientslist[0].UserID);
                    GetUserFAIfromDb(patientslist[0].UserID);
                    bool Fields = await GetUserDiscussionAsync(patientslist[0].UserID);
                    if (Fields)
                    {
                        ai_maindis.IsRunning = false;
                        ai_maindis.IsEnabled = false;
                        ai_maindis.IsVisible = false;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                    }
                    else
                    {
                        ai_maindis.IsRunning = false;
                        ai_maindis.IsEnabled = false;
                        ai_maindis.IsVisible = false;
                    }
                }
                ApiConstants.PatientDBRefresh = 0;
                ApiConstants.PatiDBRefName = "";
                ai_maindis.IsRunning = false;
                ai_maindis.IsEnabled = false;
                ai_maindis.IsVisible = false;
                //Progress bar
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if (NavigationName == "ThreadCloseView")
            {
                // Reached only when no pair test above matched, for example after a reload branch
                // cleared the pair. NavigationName belongs to this page, not to ApiConstants, and
                // this method never changes it, so unless it is changed elsewhere it keeps
                // applying on later appearances whenever the pair is unmatched. The summary layout
                // is restored and every section is read through Db calls without any await.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    UserID = patientslist[0].UserID;
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    // ai_maindis is never switched on in this branch, so these lines and those
                    // after the reads only keep it off.
                    ai_maindis.IsRunning = false;
                    ai_maindis.IsEnabled = false;
                    ai_maindis.IsVisible = false;
                    fra_healthp.IsVisible = true;
                    fra_prescr.IsVisible = true;
                    fra_reports.IsVisible = true;
                    fra_medicines.IsVisible = true;
                    fra_discus.IsVisible = true;
                    fra_fiandinv.IsVisible = true;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = false;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    // None of these six calls is awaited, so the method reaches its end without
                    // waiting for any work they start to finish.
                    GetPatientProfilefromDB(patientslist[0].UserID);
                    GetUserReportsfromDb(patientslist[0].UserID);
                    GetUserPrescriptionsFromDb(patientslist[0].UserID);
                    GetUserMedicinesFromDb(patientslist[0].UserID);
                    GetUserFAIfromDb(patientslist[0].UserID);
                    GetUserDiscussionfromDb(patientslist[0].UserID);
                    ai_maindis.IsRunning = false;
                    ai_maindis.IsEnabled = false;
                    ai_maindis.IsVisible = false;
                }
                ai_maindis.IsRunning = false;
                ai_maindis.IsEnabled = false;
                ai_maindis.IsVisible = false;
                //Progress bar
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else if(NavigationName == "ThreadView")
            {
                // ThreadView reopens the discussion panel. For example, if the pair still reads
                // (1,"HTabCancel") while NavigationName is "ThreadView", the empty pair branch
                // matches first and this branch does not run.
                List<patientslist> patientslist = PatientsListDB.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
                ApiConstants.BackNavigation = true;
                if (patientslist.Count > 0)
                {
                    lv_patdetaiList.SelectedItem = patientslist?.FirstOrDefault();
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    // ai_distabloa is switched on here and off again below with no await in
                    // between, so it is on only while the synchronous part of the calls between
                    // them runs on this thread.
                    ai_distabloa.IsVisible = true;
                    ai_distabloa.IsRunning = true;
                    ai_distabloa.IsEnabled = true;
                    fra_healthp.IsVisible = false;
                    fra_prescr.IsVisible = false;
                    fra_reports.IsVisible = false;
                    fra_medicines.IsVisible = false;
                    fra_discus.IsVisible = false;
                    fra_fiandinv.IsVisible = false;
                    st_fiandinv.IsVisible = false;
                    st_discussion.IsVisible = true;
                    st_reports.IsVisible = false;
                    st_prescri.IsVisible = false;
                    st_medicines.IsVisible = false;
                    st_health.IsVisible = false;
                    // UserID is written back after the layout change rather than first as in other
                    // branches; the value is the same either way, since the filter matched it.
                    UserID = patientslist[0].UserID;
                    GetPatientProfilefromDB(patientslist[0].UserID);

                    btn_activedisc.TextColor = Color.FromRgb(63, 94, 155);
                    btn_inactivedis.TextColor = Color.FromRgb(122, 122, 122);
                    bv_activedisc.IsVisible = true;
                    bv_inactivedis.IsVisible = false;
                    // Active discussions are read with GetActiveDiscussionfromDb without await,
                    // unlike the awaited GetActiveDiscussionList used by the section 8 branches.
                    GetActiveDiscussionfromDb(patientslist[0].UserID);

                    ai_distabloa.IsRunning = false;
                    ai_distabloa.IsEnabled = false;
                    ai_distabloa.IsVisible = false;
                }
                ai_distabloa.IsRunning = false;
                ai_distabloa.IsEnabled = false;
                ai_distabloa.IsVisible = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else
            {
                // No pair and no NavigationName matched, which includes the cleared pair left
                // after a reload: only the discussion spinner and the overlay are hidden, while
                // the frames and panels keep the layout from the previous visit.
                ai_distabloa.IsRunning = false;
                ai_distabloa.IsEnabled = false;
                ai_distabloa.IsVisible = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
        }
    }
}

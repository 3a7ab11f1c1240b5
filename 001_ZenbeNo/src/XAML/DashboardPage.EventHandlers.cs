/*
 * Wires the dashboard's controls to their behaviour in a single method, InitializeLabels, which
 * only subscribes handlers and loads no data itself. Most section handlers follow one pattern.
 * They hide the six fra_ frames and all but one st_ section, and mark the chosen sub-tab with a
 * colour and an underline view. Then they show the cnt_actBackgnd and st_layer overlay with
 * ai_indicator running, await a fetch keyed by UserID when it is above zero, and hide the overlay
 * again. Image controls get TapGestureRecognizers that forward to paging, add, refresh and vitals
 * methods defined elsewhere in the class. The search entry attaches its TextChanged logic lazily,
 * on first focus, guarded by the isSearchTextHooked field.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Connectivity;
using Xamarin.Forms.Xaml;
using PCLStorage;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Resx;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.Media;
using System.ComponentModel;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts false and is set to true on the first focus of ent_search, so the TextChanged
        /// handler is attached once. Every later focus returns early, which keeps a single copy of
        /// that handler however often the entry gains and loses focus.
        /// </summary>
        private bool isSearchTextHooked;

        /// <summary>
        /// Only subscribes handlers and gesture recognizers; nothing is fetched until the user
        /// acts. Each += adds another delegate and each GestureRecognizers.Add appends another
        /// recognizer. Calling this twice on the same page would therefore make every button and
        /// tap run its action twice, so it must run once per page instance.
        /// </summary>
        public void InitializeLabels()
        {
            // The back and home buttons hand straight off to CheckGotoBack and GoToClose. The
            // lambdas are marked async but await nothing, so all navigation decisions live in
            // those two methods.
            imv_back.Clicked += async (s, e) =>
            {
                CheckGotoBack();
            };

            imv_home.Clicked += async (s, e) =>
            {
                GoToClose();
            };

            // Defers the TextChanged subscription until the entry first receives focus. Typing
            // needs focus, so no typed change is missed by hooking the handler here rather than
            // during setup.
            ent_search.Focused += async (sender, e) =>
            {
                // A second and later focus must not subscribe again, or each keystroke would run
                // the length logic once per stored copy.
                if (isSearchTextHooked)
                    return;
                isSearchTextHooked = true;

                // Runs on every change of ent_search.Text, including the change this handler makes
                // itself when it trims an eleventh character. In that case the handler re-enters
                // once with the shortened text.
                ent_search.TextChanged += async (c, i) =>
                {
                    // Threshold of ten characters. Shorter text keeps the search icon usable,
                    // exactly ten ends editing, and exactly eleven is cut back to ten. Example:
                    // typing the eleventh character of 12345678901 trims it to 1234567890. That
                    // assignment raises TextChanged again at length 10, which takes the unfocus
                    // branch a second time.
                    int val = 10;
                    // The clear icon is hidden on every change, whatever the length. Nothing in
                    // this handler sets it visible again.
                    imv_clear.IsVisible = false;

                    // Non-empty text goes through the length checks below. Null or empty text,
                    // such as after the user deletes the last character, takes the reset branch at
                    // the bottom.
                    if (ent_search.Text != null && ent_search.Text != "")
                    {
                        // Always true once the outer test has passed, because non-empty text has a
                        // length of at least one.
                        if (ent_search.Text.Length > 0)
                        {
                            // Lengths 1 through 9. The search icon is made visible and enabled so
                            // that tapping it can run SearchPatientsMethod on a shorter value.
                            if (ent_search.Text.Length < val)
                            {
                                imv_search.IsVisible = true;
                                imv_search.IsEnabled = true;

                                // Assigns the current text back to Text, so the entry's contents
                                // stay exactly as typed.
                                string Tex = ent_search.Text;
                                ent_search.Text = Tex;
                            }
                            else if (ent_search.Text.Length == 11)
                            {
                                // Length exactly 11. Remove drops the final character so the entry
                                // holds ten, and the keyboard is dismissed. The shortened value
                                // raises TextChanged again and passes through the length-10
                                // branch.
                                string TexName = ent_search.Text;
                                ent_search.Text = TexName.Remove(TexName.Length - 1);
                                ent_search.Unfocus();
                            }
                            else if (ent_search.Text.Length == 10)
                            {
                                // Length exactly 10, the threshold. Editing ends without altering
                                // the text, and the search icon keeps whatever state it already
                                // had.
                                ent_search.Unfocus();
                            }
                            else
                            {
                                // Length 12 or more, which one keystroke after the trim rule
                                // cannot produce but pasted text can. Focus is dropped, but the
                                // text is not shortened here, so a longer value stays in the
                                // entry.
                                ent_search.Unfocus();
                            }
                        }
                    }
                    else if (ent_search.Text == null || ent_search.Text == "")
                    {
                        // Empty or null text resets the search view. The results list is emptied
                        // and hidden along with the detail and check lists. The main patient list
                        // is shown again, and it is reloaded through GetPatientListfromDB.
                        ent_search.Unfocus();
                        // A fresh empty list, not null, is bound as ItemsSource, so the results
                        // ListView keeps a valid source and simply shows no rows.
                        var searchpatilist = new List<patientslist>();
                        lv_searchpatiList.ItemsSource = searchpatilist;
                        lv_searchpatiList.IsVisible = false;
                        lv_patdetaiList.IsVisible = false;
                        lv_checkpatienList.IsVisible = false;

                        // Only lv_patientsList is left visible among the four lists, returning the
                        // page to its unsearched state.
                        lv_patientsList.IsVisible = true;

                        // The search icon is re-enabled so a new search can start as soon as the
                        // user types again.
                        imv_search.IsVisible = true;
                        imv_search.IsEnabled = true;

                        // The call is not awaited here, so the patient rows appear whenever
                        // GetPatientListfromDB finishes, after this handler has already returned.
                        GetPatientListfromDB();
                    }
                };
            };

            // Tapping imv_search runs SearchPatientsMethod. The TextChanged branches above are
            // what set this icon visible and enabled to receive the tap.
            TapGestureRecognizer SearchPategory = new TapGestureRecognizer();

            SearchPategory.Tapped += (s, e) =>
            {
                SearchPatientsMethod();
            };
            imv_search.GestureRecognizers.Add(SearchPategory);

            // The top tab buttons delegate to shared tab methods. The bottom bar registered at the
            // end of this method calls the same ones, so a change to one tab's behaviour needs
            // editing in a single place.
            btn_home.Clicked += async (s, e) =>
            {
                HomeTabClick();
            };

            // Each tab method is called without awaiting, so any loading it does continues after
            // the click handler returns.
            btn_finidn.Clicked += async (s, e) =>
            {
                FindingInvestTabClick();
            };

            #region Find and Investigate Code

            // Opens the Find and Investigate list from its 'more' button. It does the same as
            // btn_activefai below and also makes frame_finandinv visible, so the list opens with
            // the Active sub-tab selected.
            btn_faimore.Clicked += async (s, e) =>
            {
                // All six fra_ frames are hidden and only st_fiandinv is shown. Every section
                // handler in this method repeats the full set of twelve assignments, so whichever
                // section was open before is closed regardless of where the user came from.
                fra_fiandinv.IsVisible = false;
                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                st_reports.IsVisible = false;
                st_prescri.IsVisible = false;
                st_medicines.IsVisible = false;
                st_discussion.IsVisible = false;
                st_health.IsVisible = false;
                // Among the st_ sections, only this one stays visible, and the add icon is shown
                // because the Active list is the one being loaded.
                st_fiandinv.IsVisible = true;
                imv_addfiain.IsVisible = true;

                // Only the 'more' entry point touches frame_finandinv. The Active and Inactive
                // handlers leave it in whatever state it already has.
                frame_finandinv.IsVisible = true;
                // The selected sub-tab label gets RGB 63,94,155 and the other gets grey
                // 122,122,122, and only the underline view of the selected one is shown.
                // btn_inactifai's handler swaps all four values.
                btn_activefai.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactifai.TextColor = Color.FromRgb(122, 122, 122);
                bv_activefai.IsVisible = true;
                bv_inactfai.IsVisible = false;

                // The background cover, the st_layer panel and the spinner are raised before the
                // await, so they stay on screen for the whole fetch. lbl_loatext shows the
                // fetchdata resource string meanwhile.
                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                // With UserID at 0 or below, the fetch is skipped and the overlay is shown and
                // hidden again straight away. Otherwise FIAINID is reset to 0 ahead of the load,
                // as it is in the Active and Inactive handlers, so every list load begins from the
                // same value.
                if (UserID > 0)
                {
                    FIAINID = 0;
                    await GetActiveFAIList(UserID);
                }
                
                // Teardown runs only after the awaited fetch completes, which is what keeps the
                // spinner visible until the data is in place.
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                // The layer and background cover are lowered last, after the spinner stops,
                // returning the section to an interactive state.
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Active sub-tab. It uses the same section layout and fetch as the 'more' handler,
            // with imv_addfiain shown, but it does not change frame_finandinv.
            btn_activefai.Clicked += async (s, e) =>
            {                
                fra_fiandinv.IsVisible = false;
                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                st_reports.IsVisible = false;
                st_prescri.IsVisible = false;
                st_medicines.IsVisible = false;
                st_discussion.IsVisible = false;
                st_health.IsVisible = false;
                st_fiandinv.IsVisible = true;
                imv_addfiain.IsVisible = true;

                btn_activefai.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactifai.TextColor = Color.FromRgb(122, 122, 122);
                bv_activefai.IsVisible = true;
                bv_inactfai.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    FIAINID = 0;
                    await GetActiveFAIList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Inactive sub-tab. It mirrors the Active handler with the colours and underline
            // swapped, the add icon hidden, and GetInActiveFAIList loaded in place of
            // GetActiveFAIList.
            btn_inactifai.Clicked += async (s, e) =>
            {
                fra_fiandinv.IsVisible = false;
                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                st_reports.IsVisible = false;
                st_prescri.IsVisible = false;
                st_medicines.IsVisible = false;
                st_discussion.IsVisible = false;
                st_health.IsVisible = false;
                st_fiandinv.IsVisible = true;
                // The add icon is offered only alongside the Active list. It stays hidden until
                // the Active or 'more' handler shows it again.
                imv_addfiain.IsVisible = false;

                btn_activefai.TextColor = Color.FromRgb(122, 122, 122);
                btn_inactifai.TextColor = Color.FromRgb(63, 94, 155);
                bv_activefai.IsVisible = false;
                bv_inactfai.IsVisible = true;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    FIAINID = 0;
                    // FIAINID is reset here as well, so switching between Active and Inactive
                    // lists always starts both from 0.
                    await GetInActiveFAIList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;               
            };

            // The left and right arrow images for the active and inactive lists each forward to
            // their own Goto method. No state is changed in these lambdas.
            TapGestureRecognizer gotoactivefaileft = new TapGestureRecognizer();

            gotoactivefaileft.Tapped += (s, e) =>
            {
                GotoAcFAILeft();
            };
            // Each recognizer is added to a distinct image, so one tap triggers exactly one Goto
            // call.
            imv_faileft.GestureRecognizers.Add(gotoactivefaileft);

            TapGestureRecognizer gotoactivefairight = new TapGestureRecognizer();

            gotoactivefairight.Tapped += (s, e) =>
            {
                GotoAcFAIRight();
            };
            imv_fairight.GestureRecognizers.Add(gotoactivefairight);

            // The inactive arrows are attached to imv_inacfaileft and imv_inacfairight. They call
            // the GotoInAc methods, separate from the active ones, so each list moves on its own.
            TapGestureRecognizer gotoInactivefaileft = new TapGestureRecognizer();

            gotoInactivefaileft.Tapped += (s, e) =>
            {
                GotoInAcFAILeft();
            };
            imv_inacfaileft.GestureRecognizers.Add(gotoInactivefaileft);

            TapGestureRecognizer gotoInactivefairight = new TapGestureRecognizer();

            gotoInactivefairight.Tapped += (s, e) =>
            {
                GotoInAcFAIRight();
            };
            imv_inacfairight.GestureRecognizers.Add(gotoInactivefairight);
            #endregion

            #region My Health Profile Code
            // The health profile tab button goes through HealthProfileTabClick, shared with
            // imv_healproftab in the bottom bar.
            btn_myheal.Clicked += async (s, e) =>
            {
                HealthProfileTabClick();
            };

            // Opens the health profile section and loads its six parts one after another under a
            // single overlay. Unlike the list sections, it sets no sub-tab colours and shows no
            // frame.
            btn_healmore.Clicked += async (s, e) =>
            {

                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                fra_fiandinv.IsVisible = false;
                // Only st_health is left visible; the five other st_ sections and all six fra_
                // frames are hidden.
                st_health.IsVisible = true;
                st_discussion.IsVisible = false;
                st_reports.IsVisible = false;
                st_prescri.IsVisible = false;
                st_medicines.IsVisible = false;
                st_fiandinv.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;


                lbl_loatext.Text = AppResources.fetchdata;

                // Each await finishes before the next starts, so the spinner stays up until
                // GetUserHabitsDetailsAsync returns. With UserID at 0 or below, none of the six
                // runs.
                if (UserID > 0)
                {
                    // Order of loading: GetUserBMIDetails, then GetUserBPDetails,
                    // GetUserDiabeticDetails, GetUserCholesterolDetails, GetUserAllergiesDetails
                    // and GetUserHabitsDetailsAsync.
                    await GetUserBMIDetails(UserID);
                    await GetUserBPDetails(UserID);
                    await GetUserDiabeticDetails(UserID);
                    await GetUserCholesterolDetails(UserID);
                    await GetUserAllergiesDetails(UserID);
                    await GetUserHabitsDetailsAsync(UserID);
                }
  
                // The overlay is lowered once, after all six loads, rather than between them.
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };
            #endregion

            #region Health Alery Code

            // The lambda is not async and does not await PushModalAsync. The push starts and the
            // handler returns immediately.
            btn_allermore.Clicked += (s, e) =>
            {
                // flagid 0 and the type string ViewAllergies are passed to PatientAllergiesPage
                // together with the patient id.
                int flagid = 0;
                string type = "ViewAllergies";

                // UserID is passed as the patient id without the > 0 check the other handlers
                // make, so the page opens even when UserID is 0.
                int patientid = UserID;
                // The page is wrapped in a NavigationPage so the modal has its own navigation
                // stack, and the false argument turns off the push animation.
                Navigation.PushModalAsync(new NavigationPage(new XAML.PatientAllergiesPage(flagid, patientid, type)), false);
            };
            #endregion

            #region Reports

            // The Reports tab button goes through ReportsTabClick, shared with imv_reptab in the
            // bottom bar.
            btn_rep.Clicked += async (s, e) =>
            {
                ReportsTabClick();
            };

            // Opens Reports on the Latest sub-tab, showing frame_reports and the add icon
            // imv_addrert. Unlike its sibling handlers it does not set lbl_loatext, so the overlay
            // shows whatever text that label last held.
            btn_repomore.Clicked += async (s, e) =>
            {
                fra_healthp.IsVisible = false;
                fra_prescr.IsVisible = false;
                fra_reports.IsVisible = false;
                fra_medicines.IsVisible = false;
                fra_discus.IsVisible = false;
                fra_fiandinv.IsVisible = false;
                st_discussion.IsVisible = false;
                st_reports.IsVisible = true;
                st_prescri.IsVisible = false;
                st_medicines.IsVisible = false;
                st_health.IsVisible = false;
                st_fiandinv.IsVisible = false;
                // The add icon is shown because the Latest list is being opened. The Past handler
                // hides it again.
                imv_addrert.IsVisible = true;

                // frame_reports is made visible only from this 'more' entry point; the Latest and
                // Past handlers leave it as it is.
                frame_reports.IsVisible = true;
                btn_latestre.TextColor = Color.FromRgb(63, 94, 155);
                btn_pastre.TextColor = Color.FromRgb(122, 122, 122);
                bv_latestre.IsVisible = true;
                bv_pastre.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                // The fetch runs only for a positive UserID. ReportID is reset to 0 before each
                // reports load, as FIAINID is for findings.
                if (UserID > 0)
                {
                    ReportID = 0;
                    await GetLatestReportsList(UserID);
                }           

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Latest sub-tab. Same layout as the 'more' handler, with imv_addrert shown and the
            // loading label set, then GetLatestReportsList is awaited.
            btn_latestre.Clicked += async (s, e) =>
            {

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
                imv_addrert.IsVisible = true;

                btn_latestre.TextColor = Color.FromRgb(63, 94, 155);
                btn_pastre.TextColor = Color.FromRgb(122, 122, 122);
                bv_latestre.IsVisible = true;
                bv_pastre.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    ReportID = 0;
                    await GetLatestReportsList(UserID);
                }              

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;

            };

            // Past sub-tab. The colours and underline are swapped relative to Latest, imv_addrert
            // is hidden, and GetPastReportsList is awaited instead.
            btn_pastre.Clicked += async (s, e) =>
            {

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
                // Hiding the add icon here means adding is offered only while the Latest list is
                // shown.
                imv_addrert.IsVisible = false;

                btn_latestre.TextColor = Color.FromRgb(122, 122, 122);
                btn_pastre.TextColor = Color.FromRgb(63, 94, 155);
                bv_latestre.IsVisible = false;
                bv_pastre.IsVisible = true;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    ReportID = 0;
                    // ReportID is reset to 0 before this load too, so both report lists start from
                    // the same value.
                    await GetPastReportsList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // The four arrow images for the latest and past reports lists each forward to their
            // own Goto method. Latest uses imv_repleft and imv_repright, and Past uses
            // imv_reppasleft and imv_reppasright.
            TapGestureRecognizer gotolastrepleft = new TapGestureRecognizer();

            gotolastrepleft.Tapped += (s, e) =>
            {
                GotoLastRepleft();
            };
            imv_repleft.GestureRecognizers.Add(gotolastrepleft);


            TapGestureRecognizer gotolastrepright = new TapGestureRecognizer();

            gotolastrepright.Tapped += (s, e) =>
            {
                GotoLastRepRight();
            };
            imv_repright.GestureRecognizers.Add(gotolastrepright);

            TapGestureRecognizer gotopastrepleft = new TapGestureRecognizer();

            gotopastrepleft.Tapped += (s, e) =>
            {
                GotoPastRepleft();
            };
            imv_reppasleft.GestureRecognizers.Add(gotopastrepleft);

            TapGestureRecognizer gotopastrepright = new TapGestureRecognizer();

            gotopastrepright.Tapped += (s, e) =>
            {
                GotoPastRepRight();
            };
            imv_reppasright.GestureRecognizers.Add(gotopastrepright);
            #endregion

            #region Prescription Code
            // The Prescriptions tab button goes through PrescriptionsTabClick, shared with
            // imv_pretab in the bottom bar.
            btn_pres.Clicked += async (s, e) =>
            {
                PrescriptionsTabClick();
            };

            // Opens Prescriptions on the Active sub-tab. It additionally makes frame_prescr
            // visible and shows imv_addprescri, then awaits GetActivePrescriptionsList for a
            // positive UserID.
            btn_presmore.Clicked += async (s, e) =>
            {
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

                // frame_prescr is shown only from this 'more' entry point; the Active and Inactive
                // sub-tab handlers do not touch it.
                frame_prescr.IsVisible = true;
                btn_active.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                bv_active.IsVisible = true;
                bv_inactive.IsVisible = false;
                imv_addprescri.IsVisible = true;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;


                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    // PrescriptionID is reset to 0 ahead of every prescriptions load, active or
                    // inactive.
                    PrescriptionID = 0;
                    await GetActivePrescriptionsList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Active sub-tab. Same steps as the 'more' handler except for frame_prescr, with the
            // Active label coloured and underlined.
            btn_active.Clicked += async (s, e) =>
            {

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
                imv_addprescri.IsVisible = true;

                btn_active.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                bv_active.IsVisible = true;
                bv_inactive.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    PrescriptionID = 0;
                    await GetActivePrescriptionsList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Inactive sub-tab. The colours and underline are swapped, imv_addprescri is hidden,
            // and GetInActivePrescriptionsList is loaded.
            btn_inactive.Clicked += async (s, e) =>
            {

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
                // The add icon is hidden while the inactive list is on screen and shown again by
                // the Active or 'more' handler.
                imv_addprescri.IsVisible = false;

                btn_active.TextColor = Color.FromRgb(122, 122, 122);
                btn_inactive.TextColor = Color.FromRgb(63, 94, 155);
                bv_active.IsVisible = false;
                bv_inactive.IsVisible = true;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    PrescriptionID = 0;
                    await GetInActivePrescriptionsList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // The arrows for the active prescriptions list call the GotoActPre methods. The
            // inactive ones call the GotoArchPre methods and are attached to imv_preachleft and
            // imv_prearcright.
            TapGestureRecognizer gotoactprescriptionleft = new TapGestureRecognizer();

            gotoactprescriptionleft.Tapped += (s, e) =>
            {
                GotoActPreleft();
            };
            imv_preleft.GestureRecognizers.Add(gotoactprescriptionleft);

            TapGestureRecognizer gotoactprescriptionright = new TapGestureRecognizer();

            gotoactprescriptionright.Tapped += (s, e) =>
            {
                GotoActPreRight();
            };
            imv_preright.GestureRecognizers.Add(gotoactprescriptionright);

            TapGestureRecognizer gotoInactiveprescriptionleft = new TapGestureRecognizer();

            gotoInactiveprescriptionleft.Tapped += (s, e) =>
            {
                GotoArchPreleft();
            };
            imv_preachleft.GestureRecognizers.Add(gotoInactiveprescriptionleft);

            TapGestureRecognizer gotoInactiveprescriptionright = new TapGestureRecognizer();

            gotoInactiveprescriptionright.Tapped += (s, e) =>
            {
                GotoArchPreRight();
            };
            imv_prearcright.GestureRecognizers.Add(gotoInactiveprescriptionright);

            #endregion

            #region Medicine Code
            // The Medicines tab button goes through MedicinesTabClick, shared with imv_medtab in
            // the bottom bar.
            btn_medicine.Clicked += async (s, e) =>
            {
                MedicinesTabClick();
            };

            // Opens Medicines on the Active sub-tab, shows the add icon imv_addmedi and fra_medi,
            // then awaits GetMedicinesAsync for a positive UserID.
            btn_medimore.Clicked += async (sender, e) =>
            {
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

                // fra_medi is set hidden here and visible again three lines later, so it ends up
                // shown when the handler finishes.
                fra_medi.IsVisible = false;
                imv_addmedi.IsVisible = true;

                fra_medi.IsVisible = true;

                btn_medactive.TextColor = Color.FromRgb(63, 94, 155);
                btn_medinactive.TextColor = Color.FromRgb(122, 122, 122);
                bv_medactive.IsVisible = true;
                bv_medinactive.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    // Both MedicineRxID and MedicineSosID are reset to 0 before every medicines
                    // load, in all three medicines handlers.
                    MedicineRxID = 0;
                    MedicineSosID = 0;
                    await GetMedicinesAsync(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Active sub-tab. Same layout and fetch as the 'more' handler but without touching
            // fra_medi.
            btn_medactive.Clicked += async (s, e) =>
            {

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
                imv_addmedi.IsVisible = true;

                btn_medactive.TextColor = Color.FromRgb(63, 94, 155);
                btn_medinactive.TextColor = Color.FromRgb(122, 122, 122);
                bv_medactive.IsVisible = true;
                bv_medinactive.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    MedicineRxID = 0;
                    MedicineSosID = 0;
                    await GetMedicinesAsync(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Inactive sub-tab. The colours and underline are swapped, imv_addmedi is hidden, and
            // GetInActMedicinesAsync is loaded in place of GetMedicinesAsync.
            btn_medinactive.Clicked += async (s, e) =>
            {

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
                // Adding medicines is offered only with the active list shown; the icon returns
                // when the Active or 'more' handler runs.
                imv_addmedi.IsVisible = false;

                btn_medactive.TextColor = Color.FromRgb(122, 122, 122);
                btn_medinactive.TextColor = Color.FromRgb(63, 94, 155);
                bv_medactive.IsVisible = false;
                bv_medinactive.IsVisible = true;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    MedicineRxID = 0;
                    MedicineSosID = 0;
                    await GetInActMedicinesAsync(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // The arrow images for active and inactive medicines each forward to their own Goto
            // method, with no state changed here.
            TapGestureRecognizer gotoactmedicineleft = new TapGestureRecognizer();

            gotoactmedicineleft.Tapped += (s, e) =>
            {
                GotoActMedleft();
            };
            imv_medleft.GestureRecognizers.Add(gotoactmedicineleft);

            TapGestureRecognizer gotoactmedicineright = new TapGestureRecognizer();

            gotoactmedicineright.Tapped += (s, e) =>
            {
                GotoActMedRight();
            };
            imv_medright.GestureRecognizers.Add(gotoactmedicineright);

            TapGestureRecognizer gotoInactmedicineleft = new TapGestureRecognizer();

            gotoInactmedicineleft.Tapped += (s, e) =>
            {
                GotoInActMedleft();
            };
            imv_inacmedleft.GestureRecognizers.Add(gotoInactmedicineleft);

            TapGestureRecognizer gotoInactmedicineright = new TapGestureRecognizer();

            gotoInactmedicineright.Tapped += (s, e) =>
            {
                GotoInActMedRight();
            };
            imv_inacmedright.GestureRecognizers.Add(gotoInactmedicineright);
            #endregion

            #region Discussion Code
            // The Discussions tab button goes through DiscussionsTabClick, shared with imv_distab
            // in the bottom bar.
            btn_discussion.Clicked += async (s, e) =>
            {
                DiscussionsTabClick();
            };

            // Opens Discussions on the Active sub-tab. Unlike the other 'more' handlers, it makes
            // no frame visible and resets no id before loading.
            btn_discumore.Clicked += async (s, e) =>
            {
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

                // The Active label gets the selected colour and underline. btn_inactivedis's
                // handler swaps them.
                btn_activedisc.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactivedis.TextColor = Color.FromRgb(122, 122, 122);
                bv_activedisc.IsVisible = true;
                bv_inactivedis.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                // This call has no UserID > 0 check, so GetActiveDiscussionList runs even when
                // UserID is 0 or negative, unlike every other fetch in this method.
                await GetActiveDiscussionList(UserID);

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Active sub-tab. It is the same as the 'more' handler, except that here the fetch is
            // guarded by UserID > 0.
            btn_activedisc.Clicked += async (s, e) =>
            {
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

                btn_activedisc.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactivedis.TextColor = Color.FromRgb(122, 122, 122);
                bv_activedisc.IsVisible = true;
                bv_inactivedis.IsVisible = false;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                // With no positive UserID, the overlay is raised and lowered without loading
                // anything.
                if (UserID > 0)
                {
                    await GetActiveDiscussionList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // Inactive sub-tab. The colours and underline are swapped and
            // GetInActiveDiscussionList is awaited. There is no add icon in this section to hide.
            btn_inactivedis.Clicked += async (s, e) =>
            {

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

                btn_activedisc.TextColor = Color.FromRgb(122, 122, 122);
                btn_inactivedis.TextColor = Color.FromRgb(63, 94, 155);
                bv_activedisc.IsVisible = false;
                bv_inactivedis.IsVisible = true;

                cnt_actBackgnd.IsVisible = true;

                st_layer.IsVisible = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                ai_indicator.IsEnabled = true;

                lbl_loatext.Text = AppResources.fetchdata;

                if (UserID > 0)
                {
                    // Loads only for a positive UserID, matching the Active sub-tab handler.
                    await GetInActiveDiscussionList(UserID);
                }

                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;

                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            };

            // The discussion arrows follow the same pattern as the other sections: two for the
            // active list and two, on imv_disinacleft and imv_disinacright, for the inactive list.
            TapGestureRecognizer gotoactdiscussionleft = new TapGestureRecognizer();

            gotoactdiscussionleft.Tapped += (s, e) =>
            {
                GotoActDisLeft();
            };
            imv_disleft.GestureRecognizers.Add(gotoactdiscussionleft);

            TapGestureRecognizer gotoactdiscussioright = new TapGestureRecognizer();

            gotoactdiscussioright.Tapped += (s, e) =>
            {
                GotoActDisRight();
            };
            imv_disright.GestureRecognizers.Add(gotoactdiscussioright);

            TapGestureRecognizer gotoInactdiscussionleft = new TapGestureRecognizer();

            gotoInactdiscussionleft.Tapped += (s, e) =>
            {
                GotoInActDisLeft();
            };
            imv_disinacleft.GestureRecognizers.Add(gotoInactdiscussionleft);

            TapGestureRecognizer gotoInactdiscussioright = new TapGestureRecognizer();

            gotoInactdiscussioright.Tapped += (s, e) =>
            {
                GotoInActDisRight();
            };
            imv_disinacright.GestureRecognizers.Add(gotoInactdiscussioright);
            #endregion

            #region Vitals Code

            // The two grid images are paired as follows: imv_previous runs GotoExpandGrid and
            // imv_next runs GotoPreviousGrid. Check those methods before rewiring either image.
            TapGestureRecognizer gotoPreviousGrid = new TapGestureRecognizer();

            gotoPreviousGrid.Tapped += (s, e) =>
            {
                GotoExpandGrid();
            };
            imv_previous.GestureRecognizers.Add(gotoPreviousGrid);

            TapGestureRecognizer gotoNextGrid = new TapGestureRecognizer();

            gotoNextGrid.Tapped += (s, e) =>
            {
                GotoPreviousGrid();
            };
            imv_next.GestureRecognizers.Add(gotoNextGrid);

            // Each section has two add icons. One is toggled by the sub-tab handlers above
            // (imv_addfiain, imv_addrert, imv_addprescri, imv_addmedi), and the other has main in
            // its name. They call different methods, for example imv_addfiain runs AddFiandInv
            // while imv_mainaddfininv runs AddMainFiandInv.
            TapGestureRecognizer addMainFiAndInv = new TapGestureRecognizer();

            addMainFiAndInv.Tapped += (s, e) =>
            {
                AddFiandInv();
            };
            // Because the sub-tab handlers hide imv_addfiain on the Inactive list, AddFiandInv can
            // only be reached while the Active list is shown.
            imv_addfiain.GestureRecognizers.Add(addMainFiAndInv);

            TapGestureRecognizer addFiAndInv = new TapGestureRecognizer();

            addFiAndInv.Tapped += (s, e) =>
            {
                AddMainFiandInv();
            };
            // This recognizer, named addFiAndInv, is attached to the main icon and calls
            // AddMainFiandInv; the recognizer names run opposite to the methods they call.
            imv_mainaddfininv.GestureRecognizers.Add(addFiAndInv);

            // Reports follow the same pairing: imv_addrert calls AddReports and imv_mainaddrert
            // calls AddMainReports.
            TapGestureRecognizer addMainRerort = new TapGestureRecognizer();

            addMainRerort.Tapped += (s, e) =>
            {
                AddReports();
            };
            imv_addrert.GestureRecognizers.Add(addMainRerort);

            TapGestureRecognizer addRerort = new TapGestureRecognizer();

            addRerort.Tapped += (s, e) =>
            {
                AddMainReports();
            };
            imv_mainaddrert.GestureRecognizers.Add(addRerort);

            // Prescriptions: imv_addprescri calls AddPrescriptions and imv_mainaddprescri calls
            // AddMainPrescriptions.
            TapGestureRecognizer addMainPrescri = new TapGestureRecognizer();

            addMainPrescri.Tapped += (s, e) =>
            {
                AddPrescriptions();
            };
            imv_addprescri.GestureRecognizers.Add(addMainPrescri);

            TapGestureRecognizer addPrescri = new TapGestureRecognizer();

            addPrescri.Tapped += (s, e) =>
            {
                AddMainPrescriptions();
            };
            imv_mainaddprescri.GestureRecognizers.Add(addPrescri);

            // Medicines: imv_addmedi calls AddMedicine and imv_mainaddmedi calls
            // AddMainTabMedicine.
            TapGestureRecognizer addMainMedi = new TapGestureRecognizer();

            addMainMedi.Tapped += (s, e) =>
            {
                AddMedicine();
            };
            imv_addmedi.GestureRecognizers.Add(addMainMedi);

            TapGestureRecognizer addMedi = new TapGestureRecognizer();

            addMedi.Tapped += (s, e) =>
            {
                AddMainTabMedicine();
            };
            imv_mainaddmedi.GestureRecognizers.Add(addMedi);

            // The calendar image on the medicines section forwards to GotoMedicineCalendar.
            TapGestureRecognizer gotoMedicineCalendar = new TapGestureRecognizer();

            gotoMedicineCalendar.Tapped += (s, e) =>
            {
                GotoMedicineCalendar();
            };
            imv_calmedi.GestureRecognizers.Add(gotoMedicineCalendar);

            // The refresh images with main in their names call the GoMain...Refresh methods. The
            // section-level ones below, such as imv_reportsrefresh and imv_reprefreshview, call
            // separate Go...Refresh methods, so each view reloads through its own method.
            TapGestureRecognizer MainRrportsRefresh = new TapGestureRecognizer();

            MainRrportsRefresh.Tapped += (s, e) =>
            {
                GoMainRepRefresh();
            };
            imv_mainreprefresh.GestureRecognizers.Add(MainRrportsRefresh);

            TapGestureRecognizer MainPresRefresh = new TapGestureRecognizer();

            MainPresRefresh.Tapped += (s, e) =>
            {
                GoMainPresRefresh();
            };
            imv_mainpresrefresh.GestureRecognizers.Add(MainPresRefresh);

            TapGestureRecognizer MainMedRefresg = new TapGestureRecognizer();

            MainMedRefresg.Tapped += (s, e) =>
            {
                GoMainMedRefresh();
            };
            imv_mainmedrefresh.GestureRecognizers.Add(MainMedRefresg);

            TapGestureRecognizer MainDiscRefresh = new TapGestureRecognizer();

            MainDiscRefresh.Tapped += (s, e) =>
            {
                GoMainDiscRefresh();
            };
            imv_maindiscrefresh.GestureRecognizers.Add(MainDiscRefresh);

            TapGestureRecognizer MainHealthRefresg = new TapGestureRecognizer();

            MainHealthRefresg.Tapped += (s, e) =>
            {
                GoMainHealthRefresh();
            };
            imv_mainhealthrefresh.GestureRecognizers.Add(MainHealthRefresg);

            // The patient list has its own refresh icon, which runs MyPatientRefreshList.
            TapGestureRecognizer MyPatientRefresh = new TapGestureRecognizer();

            MyPatientRefresh.Tapped += (s, e) =>
            {
                MyPatientRefreshList();
            };
            imv_patientrefresh.GestureRecognizers.Add(MyPatientRefresh);

            TapGestureRecognizer MainFAIRefresh = new TapGestureRecognizer();

            MainFAIRefresh.Tapped += (s, e) =>
            {
                GoMainFiandInRefresh();
            };
            imv_mainfiainrefresh.GestureRecognizers.Add(MainFAIRefresh);

            // The Reports, findings and prescriptions refreshes come in pairs: one for the list
            // view and one for a view-level icon. Each pair member calls its own method.
            TapGestureRecognizer ReportsRefresh = new TapGestureRecognizer();

            ReportsRefresh.Tapped += (s, e) =>
            {
                GoReportsRefresh();
            };
            imv_reportsrefresh.GestureRecognizers.Add(ReportsRefresh);

            TapGestureRecognizer ReportsViewRefresh = new TapGestureRecognizer();

            ReportsViewRefresh.Tapped += (s, e) =>
            {
                GoReportsViewRefresh();
            };
            imv_reprefreshview.GestureRecognizers.Add(ReportsViewRefresh);

            TapGestureRecognizer FAIRefresh = new TapGestureRecognizer();

            FAIRefresh.Tapped += (s, e) =>
            {
                GoFAIRefresh();
            };
            imv_fairefresh.GestureRecognizers.Add(FAIRefresh);

            TapGestureRecognizer FAIViewRefresh = new TapGestureRecognizer();

            FAIViewRefresh.Tapped += (s, e) =>
            {
                GoFAIViewRefresh();
            };
            imv_fairefreview.GestureRecognizers.Add(FAIViewRefresh);

            TapGestureRecognizer PrescripRefresh = new TapGestureRecognizer();

            PrescripRefresh.Tapped += (s, e) =>
            {
                GoPrescripRefresh();
            };
            imv_prescrirefresh.GestureRecognizers.Add(PrescripRefresh);

            TapGestureRecognizer PrescripViewRefresh = new TapGestureRecognizer();

            PrescripViewRefresh.Tapped += (s, e) =>
            {
                GoPresViewRefresh();
            };
            imv_presrefreshview.GestureRecognizers.Add(PrescripViewRefresh);

            TapGestureRecognizer MedicineRefresh = new TapGestureRecognizer();

            MedicineRefresh.Tapped += (s, e) =>
            {
                GoMedicineRefresh();
            };
            imv_medicinerefresh.GestureRecognizers.Add(MedicineRefresh);

            TapGestureRecognizer DiscussRefresh = new TapGestureRecognizer();

            DiscussRefresh.Tapped += (s, e) =>
            {
                GoDiscussRefresh();
            };
            imv_discussionrefresh.GestureRecognizers.Add(DiscussRefresh);

            TapGestureRecognizer HealthProfileRefresh = new TapGestureRecognizer();

            HealthProfileRefresh.Tapped += (s, e) =>
            {
                GoHealthProfileRefresh();
            };
            imv_healthrefresh.GestureRecognizers.Add(HealthProfileRefresh);

            // Add and edit icons for each vital share one method: GoToAddBMI for imv_addbmi and
            // imv_editbmi, and likewise for BP, diabetic and cholesterol. Any difference between
            // adding and editing therefore has to come from inside that method. The history icons
            // each go to their own method.
            TapGestureRecognizer AddBMI = new TapGestureRecognizer();

            AddBMI.Tapped += (s, e) =>
            {
                GoToAddBMI();
            };
            imv_addbmi.GestureRecognizers.Add(AddBMI);

            // Same target as the add icon above, so imv_editbmi and imv_addbmi behave identically
            // from this method's side.
            TapGestureRecognizer EditBMI = new TapGestureRecognizer();

            EditBMI.Tapped += (s, e) =>
            {
                GoToAddBMI();
            };
            imv_editbmi.GestureRecognizers.Add(EditBMI);

            // The history icon for this vital opens its own view through GotoBMIHistory, separate
            // from the add/edit path.
            TapGestureRecognizer BMIHistory = new TapGestureRecognizer();

            BMIHistory.Tapped += (s, e) =>
            {
                GotoBMIHistory();
            };
            imv_bmihistory.GestureRecognizers.Add(BMIHistory);

            TapGestureRecognizer AddBP = new TapGestureRecognizer();

            AddBP.Tapped += (s, e) =>
            {
                GoToAddBP();
            };
            imv_addbp.GestureRecognizers.Add(AddBP);

            TapGestureRecognizer EditBP = new TapGestureRecognizer();

            EditBP.Tapped += (s, e) =>
            {
                GoToAddBP();
            };
            imv_editbp.GestureRecognizers.Add(EditBP);

            TapGestureRecognizer BPHistory = new TapGestureRecognizer();

            BPHistory.Tapped += (s, e) =>
            {
                GoToBPHistory();
            };
            imv_bphistory.GestureRecognizers.Add(BPHistory);

            TapGestureRecognizer AddDiabetic = new TapGestureRecognizer();

            AddDiabetic.Tapped += (s, e) =>
            {
                GoToAddDiabetic();
            };
            imv_adddiabet.GestureRecognizers.Add(AddDiabetic);

            TapGestureRecognizer EditDiabetic = new TapGestureRecognizer();

            EditDiabetic.Tapped += (s, e) =>
            {
                GoToAddDiabetic();
            };
            imv_editdiabet.GestureRecognizers.Add(EditDiabetic);

            TapGestureRecognizer DiabeticHistory = new TapGestureRecognizer();

            DiabeticHistory.Tapped += (s, e) =>
            {
                GoToDiabeticHistory();
            };
            imv_diabetichistory.GestureRecognizers.Add(DiabeticHistory);

            TapGestureRecognizer AddCholesterol = new TapGestureRecognizer();

            AddCholesterol.Tapped += (s, e) =>
            {
                GoToAddCholesterol();
            };
            imv_addchole.GestureRecognizers.Add(AddCholesterol);

            TapGestureRecognizer EditCholesterol = new TapGestureRecognizer();

            EditCholesterol.Tapped += (s, e) =>
            {
                GoToAddCholesterol();
            };
            imv_editchole.GestureRecognizers.Add(EditCholesterol);

            TapGestureRecognizer CholeHistory = new TapGestureRecognizer();

            CholeHistory.Tapped += (s, e) =>
            {
                GotoCholeHistory();
            };
            imv_cholhistory.GestureRecognizers.Add(CholeHistory);

            // Habits have only the add and edit icons, both going to GoToAddHabits, and no history
            // icon.
            TapGestureRecognizer AddHabit = new TapGestureRecognizer();

            AddHabit.Tapped += (s, e) =>
            {
                GoToAddHabits();
            };
            imv_addhabits.GestureRecognizers.Add(AddHabit);

            TapGestureRecognizer EditHabit = new TapGestureRecognizer();

            EditHabit.Tapped += (s, e) =>
            {
                GoToAddHabits();
            };
            imv_edithabits.GestureRecognizers.Add(EditHabit);

            // Both the first-allergy icon and the add-more icon run GoToAddAllergy. Viewing all
            // allergies instead goes through btn_allermore and the modal PatientAllergiesPage
            // above.
            TapGestureRecognizer AddAllergy = new TapGestureRecognizer();

            AddAllergy.Tapped += (s, e) =>
            {
                GoToAddAllergy();
            };
            imv_addalergy.GestureRecognizers.Add(AddAllergy);

            // imv_admorealegy is a second entry point to the same method, so the two icons cannot
            // behave differently from here.
            TapGestureRecognizer AddMoreAllergy = new TapGestureRecognizer();

            AddMoreAllergy.Tapped += (s, e) =>
            {
                GoToAddAllergy();
            };
            imv_admorealegy.GestureRecognizers.Add(AddMoreAllergy);

            // The clear icon runs ClearSearchValue. The TextChanged handler above hides imv_clear
            // on every change and never shows it.
            TapGestureRecognizer searchclearclck = new TapGestureRecognizer();

            searchclearclck.Tapped += (s, e) =>
            {
                ClearSearchValue();
            };
            imv_clear.GestureRecognizers.Add(searchclearclck);


            // Bottom tab bar. Each image button calls the same method as the matching top btn_
            // tab, so both bars open the same section in the same way.
            imv_hmetab.Clicked += async (s, e) =>
            {
                HomeTabClick();
            };

            imv_invtab.Clicked += async (s, e) =>
            {
                FindingInvestTabClick();
            };

            imv_reptab.Clicked += async (s, e) =>
            {
                ReportsTabClick();
            };

            imv_pretab.Clicked += async (s, e) =>
            {
                PrescriptionsTabClick();
            };

            imv_medtab.Clicked += async (s, e) =>
            {
                MedicinesTabClick();
            };

            imv_distab.Clicked += async (s, e) =>
            {
                DiscussionsTabClick();
            };

            imv_healproftab.Clicked += async (s, e) =>
            {
                HealthProfileTabClick();
            };

            #endregion
        }
    }
}

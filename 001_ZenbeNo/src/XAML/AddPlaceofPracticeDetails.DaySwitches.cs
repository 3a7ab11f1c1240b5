/*
 * Runs the back, cancel, edit and save actions of the place-of-practice form, plus the switches
 * that pick which days and time pickers are active. The string field IsNavigation holds the mode
 * ("Edit", "View", or anything else for a new entry) and decides what the back action and several
 * switch handlers do. Each day switch stores a day code string, from Sunday "1" through Saturday
 * "7", or an empty string when off. It then enables time pickers in whichever panel is visible:
 * the per-day panel st_IndiviDays, or the shared pickers when AllSwtch is on. The panel that is
 * visible when Save is pressed also picks the validation path.
 */
using ZenbeNo;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML

{

    public partial class AddPlaceofPracticeDetails : ContentPage
    {

        /// <summary>
        /// To go back page.
        /// </summary>
        public async void GoToBackPage()
        {
            // Both back controls are disabled first so a second tap cannot start another
            // navigation while the awaited calls below run; they are turned back on only when the
            // user declines the discard prompt, or later by EditClik.
            lbl_cancel.IsEnabled = false;
            btn_close.IsEnabled = false;
            // Edit mode leaves the page open and returns it to read-only view instead of
            // navigating away.
            if (IsNavigation == "Edit")
            {
                // The stored record and its days are fetched again by PoPracticeID before any
                // view-rebuilding call below runs, so those calls see both fields already
                // replaced.
                ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);
                ObjPlcPracticeDaysbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(PoPracticeID);
                ViewToolbar();
                // The mode is set to "View" before OnAppearing is re-run, so any mode check inside
                // it takes the view path.
                IsNavigation = "View";
                st_addplctme.IsVisible = false;
                st_viewplctme.IsVisible = true;
                OnAppearing();
                GetPlaceofPracticeDetailsfromDB();
                // The view layout shows delete, edit and close; cancel and add-new belong only to
                // the edit layout, which is the reverse of what EditClik sets.
                btn_delte.IsVisible = true;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;
                lbl_cancel.IsVisible = false;
                btn_addnew.IsVisible = false;

            }
            else if (IsNavigation == "View")
            {
                // In view mode nothing can be unsaved, so the page leaves without asking.
                GotoDoctorProfile();
            }
            else if (SelectedPracticeTypeID != 0 || SelectedHospitalNameID != 0 || clab_location.Text != "Tap to Select Location" || cent_mobile.Text != null || mondSwth.IsToggled || tuesSwth.IsToggled || wedSwth.IsToggled || thrsSwth.IsToggled || friSwth.IsToggled || satSwth.IsToggled || sunSwth.IsToggled || AllSwtch.IsToggled == true)
            {
                // This prompt is reached only when the form counts as touched: a practice type or
                // hospital id other than 0, a location label changed from its placeholder text,
                // any mobile text (even an empty string, since only null counts as blank), or any
                // day or all-days switch on.
                bool res = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                if (res)
                {
                    GotoDoctorProfile();
                }
                else
                {
                    // Declining keeps the user on the form, so the back controls disabled at the
                    // top must be re-enabled here or both would stay dead.
                    lbl_cancel.IsEnabled = true;
                    btn_close.IsEnabled = true;
                }
            }
            else
            {
                // A new entry with nothing entered is closed without a prompt.
                GotoDoctorProfile();
            }
        }

        /// <summary>
        /// To go back page.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void OnCancelClicked(object sender, System.EventArgs e)
        {
            // Cancel skips the touched-form check done by GoToBackPage and closes the modal at
            // once; the controls are disabled to block a repeat tap.
            lbl_cancel.IsEnabled = false;
            btn_close.IsEnabled = false;
            // The refresh flag is set before the modal is popped; its value is left as given.
            ApiConstants.DoctorProfileRefresh = 6;
            // The returned task is not awaited, so the handler returns before the pop finishes.
            Navigation.PopModalAsync();
        }

        #region SwitchToggled

        /// <summary>
        /// Switches between one shared set of times for all days and a separate set per day.
        /// Turning it on only swaps panels and locks the shared pickers; they are unlocked later by
        /// a day switch. Turning it off also clears every day switch and both shared time ranges.
        /// </summary>
        void OnSwitchToggledAll(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        // The panels are swapped before anything else, because every day handler
                        // decides what to enable by checking st_IndiviDays.IsVisible.
                        st_IndiviDays.IsVisible = false;
                        st_ForAllDays.IsVisible = true;
                        // The shared pickers start disabled even if days are already on; a day
                        // handler's true branch enables them once a day is toggled on in this
                        // layout.
                        tpic_frmtime.IsEnabled = false;
                        tpic_totime.IsEnabled = false;
                        imv_plusiconall.IsVisible = true;
                        // In edit mode TimePickers is called after the swap, so it runs with the
                        // shared panel showing.
                        if (IsNavigation == "Edit")
                        {
                            TimePickers();
                        }
                    }
                    break;
                case false:
                    {
                        // The per-day panel is made visible before the day switches are cleared
                        // below, so any day handler fired by those changes takes its per-day
                        // branch and not the shared one.
                        st_IndiviDays.IsVisible = true;
                        st_ForAllDays.IsVisible = false;
                        tpic_frmtime.IsEnabled = false;
                        tpic_totime.IsEnabled = false;
                        // Every day switch is forced off, so leaving the shared layout always
                        // starts the per-day layout from no days chosen.
                        monSwth.IsToggled = false;
                        tuesswth.IsToggled = false;
                        wedswth.IsToggled = false;
                        thrsSwth.IsToggled = false;
                        friSwth.IsToggled = false;
                        satSwth.IsToggled = false;
                        sunSwth.IsToggled = false;
                        // TimeSpan.Parse("0") reads a whole number as days, so "0" gives
                        // TimeSpan.Zero and both shared pickers return to midnight.
                        tpic_frmtime.Time = System.TimeSpan.Parse("0");
                        tpic_totime.Time = System.TimeSpan.Parse("0");
                        // CheckDays runs only after all switches and shared times are cleared, so
                        // in edit mode it starts from an empty selection.
                        if (IsNavigation == "Edit")
                        {
                            CheckDays();
                        }
                        // The optional second shared time row is closed and zeroed only when it
                        // was open; its plus icon is shown again so it can be reopened.
                        if (Gd_Extimings.IsVisible)
                        {
                            imv_plusiconall.IsVisible = true;
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            tpic_frmtimeex.Time = System.TimeSpan.Parse("0");
                            tpic_totimeex.Time = System.TimeSpan.Parse("0");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Monday switch. On: stores "2" and enables Monday's pickers in the per-day layout, or the
        /// shared pickers in the all-days layout. Off: clears the code and disables the same
        /// pickers. The Tuesday to Sunday handlers below follow the same shape with their own
        /// controls and codes.
        /// </summary>
        void OnSwitchToggledM(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        // The code is set whatever the layout, so it stays in step with the switch
                        // even when neither branch below runs.
                        IsMonday = "2";
                        // The per-day test comes first; the AllSwtch branch is reached only when
                        // the per-day panel is hidden.
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimemo.IsEnabled = true;
                            tpic_totimemo.IsEnabled = true;
                            // The extra Monday time row gets enabled pickers only when it is
                            // already open; opening it is not done here.
                            if (st_plusclkaddM.IsVisible == true)
                            {
                                tpic_frmtimeAd_M.IsEnabled = true;
                                tpic_totimeAd_M.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // In the shared layout any one day turning on is enough to unlock the
                            // shared pickers, and the second shared row too when it is open.
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        // An empty string, not null, marks the day as off.
                        IsMonday = "";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimemo.IsEnabled = false;
                            tpic_totimemo.IsEnabled = false;
                            // An open extra Monday row is collapsed and its plus icon shown again,
                            // so it is closed as well as disabled when the day is turned off.
                            if (st_plusclkaddM.IsVisible == true)
                            {
                                st_plusclkaddM.IsVisible = false;
                                imv_plusiconmo.IsVisible = true;
                                tpic_frmtimeAd_M.IsEnabled = false;
                                tpic_totimeAd_M.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // The shared pickers stay usable only while another day is still on.
                            // Example: Monday and Wednesday on, Monday turned off; Wednesday is
                            // still on, so both shared pickers stay enabled.
                            if (tuesswth.IsToggled || wedswth.IsToggled || thrsSwth.IsToggled || friSwth.IsToggled || satSwth.IsToggled || sunSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            // The second shared row is closed and locked whenever any day turns
                            // off, even when other days remain on.
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Tuesday switch, same logic as Monday with code "3". When it turns off in the per-day
        /// layout, the icon made visible again for the extra row is imv_eyeicontu.
        /// </summary>
        void OnSwitchToggledT(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        // Code "3" sits between Monday's "2" and Wednesday's "4".
                        IsTuesday = "3";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimetu.IsEnabled = true;
                            tpic_totimetu.IsEnabled = true;
                            if (st_plusclkaddTu.IsVisible == true)
                            {
                                tpic_frmtimeAd_Tu.IsEnabled = true;
                                tpic_totimeAd_Tu.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        IsTuesday = "";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimetu.IsEnabled = false;
                            tpic_totimetu.IsEnabled = false;
                            if (st_plusclkaddTu.IsVisible == true)
                            {
                                st_plusclkaddTu.IsVisible = false;
                                imv_eyeicontu.IsVisible = true;
                                tpic_frmtimeAd_Tu.IsEnabled = false;
                                tpic_totimeAd_Tu.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // Same remaining-days test as Monday's off branch, with Monday in the
                            // list and Tuesday left out.
                            if (monSwth.IsToggled || wedswth.IsToggled || thrsSwth.IsToggled || friSwth.IsToggled || satSwth.IsToggled || sunSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Wednesday switch, same logic as Monday with code "4"; the per-day pickers are set
        /// to-time first, then from-time, which has no effect on the result.
        /// </summary>
        void OnSwitchToggledW(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        Iswednesday = "4";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_totimewe.IsEnabled = true;
                            tpic_frmtimewe.IsEnabled = true;
                            if (st_plusclkaddW.IsVisible == true)
                            {
                                tpic_frmtimeAd_W.IsEnabled = true;
                                tpic_totimeAd_W.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        Iswednesday = "";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_totimewe.IsEnabled = false;
                            tpic_frmtimewe.IsEnabled = false;
                            if (st_plusclkaddW.IsVisible == true)
                            {
                                st_plusclkaddW.IsVisible = false;
                                imv_eyeiconwe.IsVisible = true;
                                tpic_frmtimeAd_W.IsEnabled = false;
                                tpic_totimeAd_W.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // The shared pickers stay enabled only if any day other than Wednesday
                            // is still on.
                            if (monSwth.IsToggled || tuesswth.IsToggled || thrsSwth.IsToggled || friSwth.IsToggled || satSwth.IsToggled || sunSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Thursday switch, same logic as Monday with code "5", using the thur pickers and the Th
        /// extra row.
        /// </summary>
        void OnSwitchToggledTh(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        IsThursday = "5";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimethur.IsEnabled = true;
                            tpic_totimethur.IsEnabled = true;
                            if (st_plusclkaddTh.IsVisible == true)
                            {
                                tpic_frmtimeAd_Th.IsEnabled = true;
                                tpic_totimeAd_Th.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        IsThursday = "";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimethur.IsEnabled = false;
                            tpic_totimethur.IsEnabled = false;
                            if (st_plusclkaddTh.IsVisible == true)
                            {
                                st_plusclkaddTh.IsVisible = false;
                                imv_eyeiconthru.IsVisible = true;
                                tpic_frmtimeAd_Th.IsEnabled = false;
                                tpic_totimeAd_Th.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // The shared pickers stay enabled only if any day other than Thursday
                            // is still on.
                            if (monSwth.IsToggled || tuesswth.IsToggled || wedswth.IsToggled || friSwth.IsToggled || satSwth.IsToggled || sunSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Friday switch, same logic as Monday with code "6", except for where the off branch
        /// disables the main Friday pickers.
        /// </summary>
        void OnSwitchToggledF(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        IsFriday = "6";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimefri.IsEnabled = true;
                            tpic_totimefri.IsEnabled = true;
                            if (st_plusclkaddF.IsVisible == true)
                            {
                                tpic_frmtimeAd_Fr.IsEnabled = true;
                                tpic_totimeAd_Fr.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        IsFriday = "";
                        // Friday's main pickers are disabled before the layout check, so turning
                        // Friday off disables them in either layout, not only when the per-day
                        // panel shows.
                        tpic_frmtimefri.IsEnabled = false;
                        tpic_totimefri.IsEnabled = false;
                        if (st_IndiviDays.IsVisible)
                        {
                            if (st_plusclkaddF.IsVisible == true)
                            {
                                st_plusclkaddF.IsVisible = false;
                                imv_eyeiconfri.IsVisible = true;
                                tpic_frmtimeAd_Fr.IsEnabled = false;
                                tpic_totimeAd_Fr.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // The shared pickers stay enabled only if any day other than Friday is
                            // still on.
                            if (monSwth.IsToggled || tuesswth.IsToggled || wedswth.IsToggled || thrsSwth.IsToggled || satSwth.IsToggled || sunSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Saturday switch, same logic as Monday with code "7", the highest day code.
        /// </summary>
        void OnSwitchToggledSa(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        IsSaturday = "7";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimesat.IsEnabled = true;
                            tpic_totimesat.IsEnabled = true;
                            if (st_plusclkaddSa.IsVisible == true)
                            {
                                tpic_frmtimeAd_Sa.IsEnabled = true;
                                tpic_totimeAd_Sa.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        IsSaturday = "";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimesat.IsEnabled = false;
                            tpic_totimesat.IsEnabled = false;
                            if (st_plusclkaddSa.IsVisible == true)
                            {
                                st_plusclkaddSa.IsVisible = false;
                                imv_eyeiconsat.IsVisible = true;
                                tpic_frmtimeAd_Sa.IsEnabled = false;
                                tpic_totimeAd_Sa.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // The shared pickers stay enabled only if any day other than Saturday
                            // is still on.
                            if (monSwth.IsToggled || tuesswth.IsToggled || wedswth.IsToggled || thrsSwth.IsToggled || friSwth.IsToggled || sunSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sunday switch, same logic as Monday but with the lowest code, "1".
        /// </summary>
        void OnSwitchToggledSu(object sender, ToggledEventArgs e)
        {
            switch (e.Value)
            {
                case true:
                    {
                        IsSunday = "1";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimesun.IsEnabled = true;
                            tpic_totimesun.IsEnabled = true;
                            if (st_plusclkaddSu.IsVisible == true)
                            {
                                tpic_frmtimeAd_Su.IsEnabled = true;
                                tpic_totimeAd_Su.IsEnabled = true;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            tpic_frmtime.IsEnabled = true;
                            tpic_totime.IsEnabled = true;
                            if (Gd_Extimings.IsVisible)
                            {
                                tpic_frmtimeex.IsEnabled = true;
                                tpic_totimeex.IsEnabled = true;
                            }
                        }
                    }
                    break;
                case false:
                    {
                        IsSunday = "";
                        if (st_IndiviDays.IsVisible)
                        {
                            tpic_frmtimesun.IsEnabled = false;
                            tpic_totimesun.IsEnabled = false;
                            if (st_plusclkaddSu.IsVisible == true)
                            {
                                st_plusclkaddSu.IsVisible = false;
                                imv_eyeiconsun.IsVisible = true;
                                tpic_frmtimeAd_Su.IsEnabled = false;
                                tpic_totimeAd_Su.IsEnabled = false;
                            }
                        }
                        else if (AllSwtch.IsToggled)
                        {
                            // The shared pickers stay enabled only if any day other than Sunday is
                            // still on.
                            if (monSwth.IsToggled || tuesswth.IsToggled || wedswth.IsToggled || thrsSwth.IsToggled || friSwth.IsToggled || satSwth.IsToggled)
                            {
                                tpic_frmtime.IsEnabled = true;
                                tpic_totime.IsEnabled = true;
                            }
                            else
                            {
                                tpic_frmtime.IsEnabled = false;
                                tpic_totime.IsEnabled = false;
                            }
                            Gd_Extimings.IsVisible = false;
                            tpic_frmtimeex.IsEnabled = false;
                            tpic_totimeex.IsEnabled = false;
                            imv_plusiconall.IsVisible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Ons the edit clik.
        /// </summary>
        public async void EditClik()
        {
            try
            {
                // The mode is set to "Edit" before the layout is changed and OnAppearing is
                // re-run, so any mode check in those steps takes the edit path.
                IsNavigation = "Edit";
                // The edit layout shows add-new and cancel and hides edit, close and delete, which
                // is the reverse of the view layout set in GoToBackPage; both back controls are
                // re-enabled here.
                st_addplctme.IsVisible = true;
                btn_addnew.IsVisible = true;
                lbl_cancel.IsVisible = true;
                lbl_cancel.IsEnabled = true;
                btn_close.IsEnabled = true;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;
                btn_delte.IsVisible = false;
                st_viewplctme.IsVisible = false;
                OnAppearing();
                // The record is loaded after OnAppearing, so the values filled in below are
                // written after anything that call sets on the form.
                ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);
                // Only the first row is used; with an empty result the form keeps what OnAppearing
                // left, and a null result throws on Count and ends in the catch below.
                if (ObjPlcPracticeListbyID.Count > 0)
                {
                    GetPracticeDetailsFrmDB();
                    GetHospitalNameFrmDB();
                    // CheckDays runs after the practice and hospital fields are filled and before
                    // the location label is set; the day switches it sets fire the handlers above.
                    CheckDays();
                    // Setting the location label from the record makes it differ from the
                    // placeholder, so GoToBackPage's touched-form check would count it as entered.
                    clab_location.Text = ObjPlcPracticeListbyID[0].Location;
                }
            }
            catch (System.Exception error)
            {
                // Any exception stops the remaining load steps and is caught here without being
                // rethrown, so the page stays in the edit layout applied before the load.
                error.Message.ToString();
            }
        }

        #endregion

        #region OnSaveClicked for Save Details

        /// <summary>
        /// To save clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        void OnSaveClicked(object sender, System.EventArgs args)
        {
            // The visible panel picks the validation: the per-day panel goes to
            // SaveVaildationIndv, and anything else, including the shared layout, goes to
            // SaveDetailsValidations.
            if (st_IndiviDays.IsVisible)
            {
                SaveVaildationIndv();
            }
            else
            {
                SaveDetailsValidations();
            }
        }
        #endregion
    }
}

/*
 * Validates the add-place-of-practice form and, only when every rule passes, calls
 * SavePracticeDetails. It reads the page's selection fields, the seven day strings, two pairs of
 * time pickers and several text controls, and writes nothing except btn_addnew.IsEnabled. The
 * checks run in a fixed order: practice type, hospital, location, working days, main timing, extra
 * timing when shown, typed hospital name for "Others", network, and finally that start and end
 * times differ. The first failing check shows one AppResources alert and stops. The mobile-number
 * test splits the chain into two near-identical copies, so the same checks run whether or not a
 * mobile number was given.
 */
using Xamarin.Forms;
using ZenbeNo.XAML;
using ZenbeNo.Resx;
using ZenbeNo.Utils;
using static Xamarin.Forms.Color;

namespace ZenbeNo.XAML

{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        /// <summary>
        /// Each if holds one rule, and the else that pairs with it, further down at the same depth,
        /// shows the alert for that rule. A single call therefore ends in at most one alert, or one
        /// SavePracticeDetails call. The only side effect besides those is re-enabling btn_addnew
        /// when there is no connection.
        /// </summary>
        public void SaveDetailsValidations()
        {
            // A practice type ID of 0 counts as nothing chosen. That case drops to the
            // plspractypalert at the very end of the method.
            if (SelectedPracticeTypeID != 0)
            {
                // The hospital needs both a non-zero ID and a name that is not the empty string. A
                // null name is not equal to "" and so passes here, and the later comparison with
                // "Others" is simply false for it.
                if (SelectedHospitalNameID != 0 && SelectedHospitalName != "")
                {
                    // A location counts as picked only when the label no longer shows the exact
                    // prompt "Tap to Select Location" and is neither empty nor null. The match is
                    // exact and case-sensitive, so the label's prompt text and this literal must
                    // stay identical.
                    if (clab_location.Text != "Tap to Select Location" && clab_location.Text != "" && clab_location.Text != null)
                    {
                        // This test rejects nothing: when the entry is null, empty or only
                        // whitespace, the else branch runs the same remaining checks.
                        // IsNullOrWhiteSpace already covers the first two conditions, so the
                        // outcome depends only on whether at least one non-whitespace character
                        // was typed.
                        if (cent_mobile.Text != null && cent_mobile.Text != "" && !string.IsNullOrWhiteSpace(cent_mobile.Text))
                        {
                            // At least one of the seven day strings must differ from "". Any other
                            // value counts as chosen, including null, so IsFriday alone being
                            // non-empty is enough to pass.
                            if(IsMonday != ""|| IsTuesday != ""|| Iswednesday != ""|| IsThursday != ""|| IsFriday != "" || IsSaturday != ""|| IsSunday != "")
                            {
                                // The main timing is rejected only when both pickers read 00:00;
                                // seconds are ignored. For example, 00:00 to 00:30 passes because
                                // the end minutes are 30, while 00:00 to 00:00 gives
                                // plsgvdytimealert.
                                if(tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                                {
                                    // Whether Gd_Extimings is visible decides if the second pair
                                    // of pickers is validated at all. When it is hidden,
                                    // tpic_frmtimeex and tpic_totimeex are ignored, whatever they
                                    // hold.
                                    if (Gd_Extimings.IsVisible)
                                    {
                                        // This applies the same all-zero rule to the extra
                                        // pickers; when both read 00:00, plsgvadtimedyalert is
                                        // shown.
                                        if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                                        {
                                            // Only the exact, case-sensitive name "Others"
                                            // requires a typed hospital name. Any other selected
                                            // name goes straight to the connection check.
                                            if (SelectedHospitalName == "Others")
                                            {
                                                // The typed name is accepted only if it has a
                                                // non-whitespace character. IsNullOrWhiteSpace alone
                                                // decides this, because the other three conditions
                                                // follow from it.
                                                if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                                {
                                                    // The connection is checked after all field checks,
                                                    // so a user who is offline still sees field errors
                                                    // first. Only a fully valid form reaches the network
                                                    // test.
                                                    if (CheckInternet.IsConnecttoNET())
                                                    {
                                                        // The main start and end must not be the same clock
                                                        // time. Hours are compared first and minutes only
                                                        // when the hours match. 09:15 to 09:15 is rejected
                                                        // and 09:15 to 09:45 passes. Only equality is
                                                        // tested, so 18:00 to 09:00 still reaches the save.
                                                        if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                        {
                                                            if(tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                            {
                                                                // The return is required: without it, control would
                                                                // leave this nested if and go on to the
                                                                // SavePracticeDetails call below despite the alert.
                                                                DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                                return;
                                                            }
                                                        }
                                                        // The equality test for the extra pair runs only
                                                        // when the extra timings are shown. Both branches
                                                        // end in the same save call.
                                                        if (Gd_Extimings.IsVisible)
                                                        {
                                                            // This is the same equal-time rule for the extra
                                                            // pickers, with plsdifaddtimalert as the message;
                                                            // for example, 14:00 to 14:00 is rejected.
                                                            if (tpic_frmtimeex.Time.Hours == tpic_totimeex.Time.Hours)
                                                            {
                                                                if (tpic_frmtimeex.Time.Minutes == tpic_totimeex.Time.Minutes)
                                                                {
                                                                    DisplayAlert(AppResources.alert, AppResources.plsdifaddtimalert, AppResources.ok);
                                                                    return;
                                                                }
                                                            }
                                                            // Control passes to SavePracticeDetails only after
                                                            // every earlier check on this path has passed.
                                                            // Nothing else in this method runs after it.
                                                            SavePracticeDetails();
                                                        }
                                                        else
                                                        {
                                                            SavePracticeDetails();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Only the offline branches set btn_addnew back to
                                                        // enabled. Every field-validation alert leaves the
                                                        // button's state as it was.
                                                        btn_addnew.IsEnabled = true;
                                                        // DisplayAlert returns a Task that is not awaited
                                                        // here. The method therefore finishes while the
                                                        // alert is still on screen.
                                                        DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                    }
                                                }
                                                else
                                                {
                                                    // This alert is reached when "Others" is selected
                                                    // but the typed hospital name is blank.
                                                    DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                                                }
                                            }
                                            else
                                            {
                                                // For a named hospital no typed name is needed, so
                                                // the connection check comes next. It is followed by
                                                // the same equal-time checks as the "Others" path.
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                    {
                                                        if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                        {
                                                            DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                            return;
                                                        }
                                                    }
                                                    // The extra pair is compared only while its section
                                                    // is visible, as in the "Others" path above.
                                                    if (Gd_Extimings.IsVisible)
                                                    {
                                                        if (tpic_frmtimeex.Time.Hours == tpic_totimeex.Time.Hours)
                                                        {
                                                            if (tpic_frmtimeex.Time.Minutes == tpic_totimeex.Time.Minutes)
                                                            {
                                                                DisplayAlert(AppResources.alert, AppResources.plsdifaddtimalert, AppResources.ok);
                                                                return;
                                                            }
                                                        }
                                                        SavePracticeDetails();
                                                    }
                                                    else
                                                    {
                                                        SavePracticeDetails();
                                                    }
                                                }
                                                else
                                                {
                                                    // Offline on the named-hospital path: the button is
                                                    // re-enabled and plscheckinter is shown.
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This alert is reached when the extra timings section
                                            // is visible but both of its pickers sit at 00:00.
                                            DisplayAlert(AppResources.alert, AppResources.plsgvadtimedyalert, AppResources.ok);
                                        }
                                    }
                                    else
                                    {
                                        // With the extra timings hidden, this path matches the one
                                        // above except that every check on the extra pickers is
                                        // dropped.
                                        if (SelectedHospitalName == "Others")
                                        {
                                            // A blank typed name under "Others" ends in the alert
                                            // at the matching else below.
                                            if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                            {
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    // Only the main pair's equality check stands between
                                                    // the connection test and the save here. 10:00 to
                                                    // 10:00 is rejected.
                                                    if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                    {
                                                        if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                        {
                                                            DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                            return;
                                                        }
                                                    }
                                                    // The save is reached with the main timing validated
                                                    // and the extra pickers never read.
                                                    SavePracticeDetails();
                                                }
                                                else
                                                {
                                                    // The offline case is handled the same way as every
                                                    // other connection failure in this method.
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                            else
                                            {
                                                // This branch uses the plshsptlnmealert resource
                                                // key, which is spelled differently from the
                                                // plshsplnmealert key used by the sibling
                                                // missing-name branches. The two are separate
                                                // resources.
                                                DisplayAlert(AppResources.alert, AppResources.plshsptlnmealert, AppResources.ok);
                                            }
                                        }
                                        else
                                        {
                                            // For a named hospital with the extra timings hidden,
                                            // only the connection and the main-time equality
                                            // remain to check.
                                            if (CheckInternet.IsConnecttoNET())
                                            {
                                                if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                {
                                                    if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                    {
                                                        DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                        return;
                                                    }
                                                }
                                                // All checks for this combination have passed at
                                                // this point.
                                                SavePracticeDetails();
                                            }
                                            else
                                            {
                                                // Offline: the button is re-enabled and
                                                // plscheckinter is shown.
                                                btn_addnew.IsEnabled = true;
                                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // This alert is reached when both main pickers read 00:00.
                                    DisplayAlert(AppResources.alert, AppResources.plsgvdytimealert,AppResources.ok);
                                }
                            }
                            else
                            {
                                // This alert is reached when every day string equals "", so no
                                // working day was selected.
                                DisplayAlert(AppResources.alert, AppResources.plsatlonedyalert, AppResources.ok);
                            }
                        }
                        else
                        {
                            // No mobile number was given. From here the branch repeats the checks
                            // above rule for rule, so any change to a rule must be made in both
                            // copies to keep the two paths behaving alike.
                            if (IsMonday != "" || IsTuesday != "" || Iswednesday != "" || IsThursday != "" || IsFriday != "" || IsSaturday != "" || IsSunday != "")
                            {
                                // This is the same all-zero test on the main pickers as above.
                                if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                                {
                                    if (Gd_Extimings.IsVisible)
                                    {
                                        // The extra pickers are rejected only when both read
                                        // 00:00.
                                        if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                                        {
                                            if (SelectedHospitalName == "Others")
                                            {
                                                // "Others" with no mobile number still requires a
                                                // non-whitespace typed hospital name.
                                                if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                                {
                                                    // As above, the network is checked only once all
                                                    // field rules hold.
                                                    if (CheckInternet.IsConnecttoNET())
                                                    {
                                                        // A main start equal to its end, such as 08:30 to
                                                        // 08:30, stops here with plsgvdiftmealert.
                                                        if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                        {
                                                            if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                            {
                                                                DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                                return;
                                                            }
                                                        }
                                                        if (Gd_Extimings.IsVisible)
                                                        {
                                                            // An extra start equal to its end stops here with
                                                            // plsdifaddtimalert.
                                                            if (tpic_frmtimeex.Time.Hours == tpic_totimeex.Time.Hours)
                                                            {
                                                                if (tpic_frmtimeex.Time.Minutes == tpic_totimeex.Time.Minutes)
                                                                {
                                                                    DisplayAlert(AppResources.alert, AppResources.plsdifaddtimalert, AppResources.ok);
                                                                    return;
                                                                }
                                                            }
                                                            SavePracticeDetails();
                                                        }
                                                        else
                                                        {
                                                            SavePracticeDetails();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Offline handling is the same as in the
                                                        // mobile-number branch.
                                                        btn_addnew.IsEnabled = true;
                                                        DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                    }
                                                }
                                                else
                                                {
                                                    // This alert is reached for a blank typed name under
                                                    // "Others" when no mobile number was given.
                                                    DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                                                }
                                            }
                                            else
                                            {
                                                // Named hospital, no mobile number, extra timings
                                                // shown: the connection check is followed by the two
                                                // equal-time checks.
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                    {
                                                        if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                        {
                                                            DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                            return;
                                                        }
                                                    }
                                                    // In this copy the save sits only inside the
                                                    // visibility test, with no else. The enclosing
                                                    // branch already requires Gd_Extimings.IsVisible, so
                                                    // the save is still reached whenever both pairs
                                                    // differ.
                                                    if (Gd_Extimings.IsVisible)
                                                    {
                                                        if (tpic_frmtimeex.Time.Hours == tpic_totimeex.Time.Hours)
                                                        {
                                                            if (tpic_frmtimeex.Time.Minutes == tpic_totimeex.Time.Minutes)
                                                            {
                                                                DisplayAlert(AppResources.alert, AppResources.plsdifaddtimalert, AppResources.ok);
                                                                return;
                                                            }
                                                        }
                                                        // The save is reached once both the main and the
                                                        // extra pairs have distinct start and end times.
                                                        SavePracticeDetails();
                                                    }
                                                }
                                                else
                                                {
                                                    // Offline: the button is re-enabled and
                                                    // plscheckinter is shown.
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This alert is reached when the extra section is
                                            // visible but its pickers are both at 00:00.
                                            DisplayAlert(AppResources.alert, AppResources.plsgvadtimedyalert, AppResources.ok);
                                        }
                                    }
                                    else
                                    {
                                        // With no mobile number and the extra timings hidden, only
                                        // the main pickers are compared.
                                        if (SelectedHospitalName == "Others")
                                        {
                                            if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                            {
                                                // The connection is tested only after the typed name
                                                // has passed.
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                    {
                                                        if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                        {
                                                            DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                            return;
                                                        }
                                                    }
                                                    // The save runs once the main times differ.
                                                    SavePracticeDetails();
                                                }
                                                else
                                                {
                                                    // Offline: the button is re-enabled and
                                                    // plscheckinter is shown.
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                            else
                                            {
                                                // This alert is reached for a blank typed name under
                                                // "Others" when the extra timings are hidden.
                                                DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                                            }
                                        }
                                        else
                                        {
                                            // This is the simplest path: a named hospital, no
                                            // mobile number and no extra timings leave only the
                                            // connection check and the main-time equality check.
                                            if (CheckInternet.IsConnecttoNET())
                                            {
                                                if (tpic_frmtime.Time.Hours == tpic_totime.Time.Hours)
                                                {
                                                    if (tpic_frmtime.Time.Minutes == tpic_totime.Time.Minutes)
                                                    {
                                                        DisplayAlert(AppResources.alert, AppResources.plsgvdiftmealert, AppResources.ok);
                                                        return;
                                                    }
                                                }
                                                // The save is reached with only the main timing
                                                // checked.
                                                SavePracticeDetails();
                                            }
                                            else
                                            {
                                                // Offline: the button is re-enabled and
                                                // plscheckinter is shown.
                                                btn_addnew.IsEnabled = true;
                                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // This alert is reached when both main pickers are at 00:00 on
                                    // the no-mobile path.
                                    DisplayAlert(AppResources.alert, AppResources.plsgvdytimealert, AppResources.ok);
                                }
                            }
                            else
                            {
                                // This alert is reached when no day string is set on the no-mobile
                                // path.
                                DisplayAlert(AppResources.alert, AppResources.plsatlonedyalert, AppResources.ok);
                            }
                        }
                    }
                    else
                    {
                        // This alert is reached when the location label is empty, null or still
                        // shows its prompt text.
                        DisplayAlert(AppResources.alert, AppResources.plslocationalert, AppResources.ok);
                    }
                }
                else
                {
                    // This alert is reached for a hospital ID of 0 or an empty hospital name. The
                    // same key is reused for the blank typed-name cases.
                    DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                }
            }
            else
            {
                // This is the outermost fallback. No practice type was chosen, so none of the
                // later checks ran.
                DisplayAlert(AppResources.alert, AppResources.plspractypalert, AppResources.ok);
            }
        }

        
    }
}

/*
 * Validates the place-of-practice form before saving. SaveVaildationIndv runs a fixed order of
 * checks and stops at the first failure with an alert: practice type, hospital, location, at least
 * one day, some nonzero time, extra time slots when shown, a typed hospital name for "Others", and
 * network. When every check passes it calls TimeForDayCheck. That method asks one checker per
 * weekday whether the day's slots are filled, then either lists the failing days in an alert or
 * moves on to TimeEqualVerify. The per-day checkers share the page's Result field, and throughout,
 * a time picker at 00:00 is read as not set.
 */
using Xamarin.Forms;

using ZenbeNo.Services;
using ZenbeNo.Utils;
using ZenbeNo.Resx;


namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        //-------------Common Validation Both Button-------------
        public void SaveVaildationIndv()
        {
            // First gate: a practice type ID of 0 means none is chosen, so the practice-type alert
            // is shown and nothing else is checked. Each failed gate below likewise shows one
            // alert and ends the method. DisplayAlert is not awaited, so the method returns while
            // the alert is still on screen.
            if (SelectedPracticeTypeID != 0)
            {
                // Both an ID and a name are required, and an ID of 0 or an empty name shows the
                // hospital-name alert. A null name passes this test, since null differs from the
                // empty string.
                if (SelectedHospitalNameID != 0 && SelectedHospitalName != "")
                {
                    // The label still showing its prompt text "Tap to Select Location", or being
                    // empty or null, means no location was picked.
                    if (clab_location.Text != "Tap to Select Location" && clab_location.Text != "" && clab_location.Text != null)
                    {
                        // The mobile number does not block saving. Whether it has text or not, the
                        // same chain of checks follows, and the two branches differ only in the
                        // resource keys some of their alerts use.
                        if (cent_mobile.Text != null && cent_mobile.Text != "" && !string.IsNullOrWhiteSpace(cent_mobile.Text))
                        {
                            // At least one weekday flag must be non-empty. An empty string marks a
                            // day as not selected, which is the same convention the per-day
                            // checkers use below.
                            if (IsMonday != "" || IsTuesday != "" || Iswednesday != "" || IsThursday != "" || IsFriday != "" || IsSaturday != "" || IsSunday != "")
                            {
                                // Checks all 14 main pickers together, and any one with a nonzero
                                // hour or minute passes. This only proves some time was entered
                                // somewhere: Monday selected with 00:00 to 00:00 while an
                                // unselected Tuesday shows 09:00 still passes here, and
                                // TimeForDayCheck later reports Monday.
                                if (tpic_frmtimemo.Time.Hours != 0 || tpic_frmtimemo.Time.Minutes != 0 || tpic_frmtimetu.Time.Hours != 0 || tpic_frmtimetu.Time.Minutes != 0 || tpic_frmtimewe.Time.Hours != 0 || tpic_frmtimewe.Time.Minutes != 0 || tpic_frmtimethur.Time.Hours != 0 || tpic_frmtimethur.Time.Minutes != 0 || tpic_frmtimefri.Time.Hours != 0 || tpic_frmtimefri.Time.Minutes != 0 || tpic_frmtimesat.Time.Hours != 0 || tpic_frmtimesat.Time.Minutes != 0 || tpic_frmtimesun.Time.Hours != 0 || tpic_frmtimesun.Time.Minutes != 0 || tpic_totimemo.Time.Hours != 0 || tpic_totimemo.Time.Minutes != 0 || tpic_totimetu.Time.Hours != 0 || tpic_totimetu.Time.Minutes != 0 || tpic_totimewe.Time.Hours != 0 || tpic_totimewe.Time.Minutes != 0 || tpic_totimethur.Time.Hours != 0 || tpic_totimethur.Time.Minutes != 0 || tpic_totimefri.Time.Hours != 0 || tpic_totimefri.Time.Minutes != 0 || tpic_totimesat.Time.Hours != 0 || tpic_totimesat.Time.Minutes != 0 || tpic_totimesun.Time.Hours != 0 || tpic_totimesun.Time.Minutes != 0)
                                {
                                    // If any day's extra slot is showing, the extra pickers must
                                    // also hold some nonzero time. With none showing, this step is
                                    // skipped and the else branch goes straight to the
                                    // hospital-name check.
                                    if (st_plusclkaddM.IsVisible || st_plusclkaddTu.IsVisible || st_plusclkaddW.IsVisible || st_plusclkaddTh.IsVisible || st_plusclkaddF.IsVisible || st_plusclkaddSa.IsVisible || st_plusclkaddSu.IsVisible)
                                    {
                                        // Like the main-time check, this passes if any of the 14
                                        // extra pickers is nonzero, not only those of days whose
                                        // extra slot is visible. Per-day completeness is left to
                                        // the checkers called from TimeForDayCheck.
                                        if (tpic_frmtimeAd_M.Time.Hours != 0 || tpic_frmtimeAd_M.Time.Minutes != 0 || tpic_frmtimeAd_Tu.Time.Hours != 0 || tpic_frmtimeAd_Tu.Time.Minutes != 0 || tpic_frmtimeAd_W.Time.Hours != 0 || tpic_frmtimeAd_W.Time.Minutes != 0 || tpic_frmtimeAd_Th.Time.Hours != 0 || tpic_frmtimeAd_Th.Time.Minutes != 0 || tpic_frmtimeAd_Fr.Time.Hours != 0 || tpic_frmtimeAd_Fr.Time.Minutes != 0 || tpic_frmtimeAd_Sa.Time.Hours != 0 || tpic_frmtimeAd_Sa.Time.Minutes != 0 || tpic_frmtimeAd_Su.Time.Hours != 0 || tpic_frmtimeAd_Su.Time.Minutes != 0 || tpic_totimeAd_M.Time.Hours != 0 || tpic_totimeAd_M.Time.Minutes != 0 || tpic_totimeAd_Tu.Time.Hours != 0 || tpic_totimeAd_Tu.Time.Minutes != 0 || tpic_totimeAd_W.Time.Hours != 0 || tpic_totimeAd_W.Time.Minutes != 0 || tpic_totimeAd_Th.Time.Hours != 0 || tpic_totimeAd_Th.Time.Minutes != 0 || tpic_totimeAd_Fr.Time.Hours != 0 || tpic_totimeAd_Fr.Time.Minutes != 0 || tpic_totimeAd_Sa.Time.Hours != 0 || tpic_totimeAd_Sa.Time.Minutes != 0 || tpic_totimeAd_Su.Time.Hours != 0 || tpic_totimeAd_Su.Time.Minutes != 0)
                                        {
                                            // Choosing the list entry "Others" means the hospital
                                            // name must be typed into cent_hsptlname instead.
                                            if (SelectedHospitalName == "Others")
                                            {
                                                // The four tests together require text that is not
                                                // null, empty or only whitespace; IsNullOrWhiteSpace
                                                // alone already covers the other three.
                                                if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                                {
                                                    // The network check comes after all local input
                                                    // checks, so an offline device still gets told about
                                                    // form errors first.
                                                    if (CheckInternet.IsConnecttoNET())
                                                    {
                                                        // TimeForDayCheck is the only success path in this
                                                        // method; every accepted combination of inputs ends
                                                        // in one of these calls.
                                                        TimeForDayCheck();
                                                    }
                                                    else
                                                    {
                                                        // Only the offline paths set btn_addnew.IsEnabled
                                                        // back to true. The other alerts in this method
                                                        // leave its IsEnabled value unchanged.
                                                        btn_addnew.IsEnabled = true;
                                                        DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                    }
                                                }
                                                else
                                                {
                                                    DisplayAlert(AppResources.alert, AppResources.plshsptlnmealert, AppResources.ok);
                                                }

                                            }
                                            else
                                            {
                                                // For any hospital other than "Others" the selected
                                                // list entry is enough, so only connectivity remains
                                                // to be checked.
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    TimeForDayCheck();
                                                }
                                                else
                                                {
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // Reached when at least one extra slot is visible but
                                            // all 14 extra pickers read 00:00.
                                            DisplayAlert(AppResources.alert, AppResources.plsseaddtimalert, AppResources.ok);
                                        }
                                    }
                                    else
                                    {
                                        // No extra slot is showing, so the extra pickers are
                                        // ignored here and the remaining steps match the path
                                        // above.
                                        if (SelectedHospitalName == "Others")
                                        {
                                            if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                            {
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    TimeForDayCheck();
                                                }
                                                else
                                                {
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                            else
                                            {
                                                DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                                            }

                                        }
                                        else
                                        {
                                            if (CheckInternet.IsConnecttoNET())
                                            {
                                                TimeForDayCheck();
                                            }
                                            else
                                            {
                                                btn_addnew.IsEnabled = true;
                                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Every main picker reads 00:00, which is treated as no time
                                    // entered for any day.
                                    DisplayAlert(AppResources.alert, AppResources.plsdaytimealert, AppResources.ok);
                                }
                            }
                            else
                            {
                                // All seven day flags are empty strings, so no day is selected.
                                DisplayAlert(AppResources.alert, AppResources.plsatlonedyalert, AppResources.ok);
                            }
                        }
                        else
                        {
                            // Mobile number is blank. The same checks repeat from here, so a
                            // change to the rules in the branch above needs the same change in
                            // this one.
                            if (IsMonday != "" || IsTuesday != "" || Iswednesday != "" || IsThursday != "" || IsFriday != "" || IsSaturday != "" || IsSunday != "")
                            {
                                if (tpic_frmtimemo.Time.Hours != 0 || tpic_frmtimemo.Time.Minutes != 0 || tpic_frmtimetu.Time.Hours != 0 || tpic_frmtimetu.Time.Minutes != 0 || tpic_frmtimewe.Time.Hours != 0 || tpic_frmtimewe.Time.Minutes != 0 || tpic_frmtimethur.Time.Hours != 0 || tpic_frmtimethur.Time.Minutes != 0 || tpic_frmtimefri.Time.Hours != 0 || tpic_frmtimefri.Time.Minutes != 0 || tpic_frmtimesat.Time.Hours != 0 || tpic_frmtimesat.Time.Minutes != 0 || tpic_frmtimesun.Time.Hours != 0 || tpic_frmtimesun.Time.Minutes != 0 || tpic_totimemo.Time.Hours != 0 || tpic_totimemo.Time.Minutes != 0 || tpic_totimetu.Time.Hours != 0 || tpic_totimetu.Time.Minutes != 0 || tpic_totimewe.Time.Hours != 0 || tpic_totimewe.Time.Minutes != 0 || tpic_totimethur.Time.Hours != 0 || tpic_totimethur.Time.Minutes != 0 || tpic_totimefri.Time.Hours != 0 || tpic_totimefri.Time.Minutes != 0 || tpic_totimesat.Time.Hours != 0 || tpic_totimesat.Time.Minutes != 0 || tpic_totimesun.Time.Hours != 0 || tpic_totimesun.Time.Minutes != 0)
                                {
                                    if (st_plusclkaddM.IsVisible || st_plusclkaddTu.IsVisible || st_plusclkaddW.IsVisible || st_plusclkaddTh.IsVisible || st_plusclkaddF.IsVisible || st_plusclkaddSa.IsVisible || st_plusclkaddSu.IsVisible)
                                    {
                                        if (tpic_frmtimeAd_M.Time.Hours != 0 || tpic_frmtimeAd_M.Time.Minutes != 0 || tpic_frmtimeAd_Tu.Time.Hours != 0 || tpic_frmtimeAd_Tu.Time.Minutes != 0 || tpic_frmtimeAd_W.Time.Hours != 0 || tpic_frmtimeAd_W.Time.Minutes != 0 || tpic_frmtimeAd_Th.Time.Hours != 0 || tpic_frmtimeAd_Th.Time.Minutes != 0 || tpic_frmtimeAd_Fr.Time.Hours != 0 || tpic_frmtimeAd_Fr.Time.Minutes != 0 || tpic_frmtimeAd_Sa.Time.Hours != 0 || tpic_frmtimeAd_Sa.Time.Minutes != 0 || tpic_frmtimeAd_Su.Time.Hours != 0 || tpic_frmtimeAd_Su.Time.Minutes != 0 || tpic_totimeAd_M.Time.Hours != 0 || tpic_totimeAd_M.Time.Minutes != 0 || tpic_totimeAd_Tu.Time.Hours != 0 || tpic_totimeAd_Tu.Time.Minutes != 0 || tpic_totimeAd_W.Time.Hours != 0 || tpic_totimeAd_W.Time.Minutes != 0 || tpic_totimeAd_Th.Time.Hours != 0 || tpic_totimeAd_Th.Time.Minutes != 0 || tpic_totimeAd_Fr.Time.Hours != 0 || tpic_totimeAd_Fr.Time.Minutes != 0 || tpic_totimeAd_Sa.Time.Hours != 0 || tpic_totimeAd_Sa.Time.Minutes != 0 || tpic_totimeAd_Su.Time.Hours != 0 || tpic_totimeAd_Su.Time.Minutes != 0)
                                        {
                                            if (SelectedHospitalName == "Others")
                                            {
                                                if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                                {
                                                    if (CheckInternet.IsConnecttoNET())
                                                    {
                                                        TimeForDayCheck();
                                                    }
                                                    else
                                                    {
                                                        btn_addnew.IsEnabled = true;
                                                        DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                    }
                                                }
                                                else
                                                {
                                                    DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                                                }

                                            }
                                            else
                                            {
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    TimeForDayCheck();
                                                }
                                                else
                                                {
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Same condition as the extra-time alert in the branch
                                            // above, but this path uses the plsaddtimalert key.
                                            DisplayAlert(AppResources.alert, AppResources.plsaddtimalert, AppResources.ok);
                                        }
                                    }
                                    else
                                    {
                                        if (SelectedHospitalName == "Others")
                                        {
                                            if (cent_hsptlname.Text != "" && cent_hsptlname.Text != null && !string.IsNullOrEmpty(cent_hsptlname.Text) && !string.IsNullOrWhiteSpace(cent_hsptlname.Text))
                                            {
                                                if (CheckInternet.IsConnecttoNET())
                                                {
                                                    TimeForDayCheck();
                                                }
                                                else
                                                {
                                                    btn_addnew.IsEnabled = true;
                                                    DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                                }
                                            }
                                            else
                                            {
                                                DisplayAlert(AppResources.alert, AppResources.plshsptlnmealert, AppResources.ok);
                                            }

                                        }
                                        else
                                        {
                                            if (CheckInternet.IsConnecttoNET())
                                            {
                                                TimeForDayCheck();
                                            }
                                            else
                                            {
                                                btn_addnew.IsEnabled = true;
                                                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    DisplayAlert(AppResources.alert, AppResources.plsdaytimealert, AppResources.ok);
                                }
                            }
                            else
                            {
                                DisplayAlert(AppResources.alert, AppResources.plsatlonedyalert, AppResources.ok);
                            }
                        }
                    }
                    else
                    {
                        // Location is missing or the label still shows its prompt.
                        DisplayAlert(AppResources.alert, AppResources.plslocationalert, AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plshsplnmealert, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plspractypalert, AppResources.ok);
            }
        }
        //-------------Common Validation Both Button-------------



        //-----------------Time Validation For Day---------------
        public void TimeForDayCheck()
        {
            // Collects the names of failing days, comma-separated with no spaces, in
            // Monday-to-Sunday order. For example, if Monday and Thursday fail, missingDays ends
            // as "Monday,Thursday".
            var missingDays = "";

            // Result is a page field shared with the checkers: each one resets it to true, may set
            // it false, and returns it. After this method it holds Sunday's outcome.
            Result = CMonday();
            if (Result == false)
            {
                missingDays = "Monday";
            }

            Result = CTuesday();
            if (Result == false)
            {
                // The empty-string test tells whether this is the first failing day, so the list
                // never starts with a comma.
                if (missingDays != "")
                {
                    missingDays = missingDays + ",Tuesday";
                }
                else
                {
                    missingDays = "Tuesday";
                }
            }

            Result = CWednesday();
            if (Result == false)
            {
                if (missingDays != "")
                {
                    missingDays = missingDays + ",Wednesday";
                }
                else
                {
                    missingDays = "Wednesday";
                }
            }

            Result = CThursday();
            if (Result == false)
            {
                if (missingDays != "")
                {
                    missingDays = missingDays + ",Thursday";
                }
                else
                {
                    missingDays = "Thursday";
                }
            }

            Result = CFriday();
            if (Result == false)
            {
                if (missingDays != "")
                {
                    missingDays = missingDays + ",Friday";
                }
                else
                {
                    missingDays = "Friday";
                }
            }

            Result = CSaturday();
            if (Result == false)
            {
                if (missingDays != "")
                {
                    missingDays = missingDays + ",Saturday";
                }
                else
                {
                    missingDays = "Saturday";
                }
            }

            Result = CSunday();
            if (Result == false)
            {
                if (missingDays != "")
                {
                    missingDays = missingDays + ",Sunday";
                }
                else
                {
                    missingDays = "Sunday";
                }
            }

            // The day list is appended straight after the plstimeforalert text, with no separator
            // added here.
            if (missingDays != "")
            {
                DisplayAlert(AppResources.alert, AppResources.plstimeforalert + missingDays, AppResources.ok);
            }
            else
            {
                // Only when all seven days pass does control move on to TimeEqualVerify.
                TimeEqualVerify();
            }
        }
        //-----------------Time Validation For Day---------------

       

        //-----------------Before or After Time Validation For Day---------------
        private bool CSunday()
        {
            // Unselected days always pass: Result starts true and is only cleared inside the
            // IsSunday check.
            Result = true;
            // A non-empty IsSunday marks the day as selected. A null value also differs from ""
            // and so counts as selected.
            if (IsSunday != "")
            {
                // The main slot fails only when both ends read 00:00; one nonzero end is enough,
                // so 00:00 to 08:30 passes. A range starting and ending at midnight therefore
                // looks the same as an empty one.
                if (tpic_frmtimesun.Time.Hours == 0 && tpic_frmtimesun.Time.Minutes == 0 && tpic_totimesun.Time.Hours == 0 && tpic_totimesun.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    // The extra slot is checked only if its row is visible and the main slot
                    // already passed, using the same both-ends-zero rule.
                    if (st_plusclkaddSu.IsVisible)
                    {
                        if (tpic_frmtimeAd_Su.Time.Hours == 0 && tpic_frmtimeAd_Su.Time.Minutes == 0 && tpic_totimeAd_Su.Time.Hours == 0 && tpic_totimeAd_Su.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }

            }
            return Result;
        }

        /// <summary>
        /// Same rules as CSunday, applied to IsSaturday and the Saturday main and extra pickers.
        /// </summary>
        private bool CSaturday()
        {
            Result = true;
            if (IsSaturday != "")
            {
                if (tpic_frmtimesat.Time.Hours == 0 && tpic_frmtimesat.Time.Minutes == 0 && tpic_totimesat.Time.Hours == 0 && tpic_totimesat.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    if (st_plusclkaddSa.IsVisible)
                    {
                        if (tpic_frmtimeAd_Sa.Time.Hours == 0 && tpic_frmtimeAd_Sa.Time.Minutes == 0 && tpic_totimeAd_Sa.Time.Hours == 0 && tpic_totimeAd_Sa.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Same rules as CSunday, applied to IsFriday and the Friday pickers; the extra-slot row
        /// checked is st_plusclkaddF.
        /// </summary>
        private bool CFriday()
        {
            Result = true;
            if (IsFriday != "")
            {
                if (tpic_frmtimefri.Time.Hours == 0 && tpic_frmtimefri.Time.Minutes == 0 && tpic_totimefri.Time.Hours == 0 && tpic_totimefri.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    if (st_plusclkaddF.IsVisible)
                    {
                        if (tpic_frmtimeAd_Fr.Time.Hours == 0 && tpic_frmtimeAd_Fr.Time.Minutes == 0 && tpic_totimeAd_Fr.Time.Hours == 0 && tpic_totimeAd_Fr.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Same rules as CSunday, applied to IsThursday and the Thursday pickers.
        /// </summary>
        private bool CThursday()
        {
            Result = true;
            if (IsThursday != "")
            {
                if (tpic_frmtimethur.Time.Hours == 0 && tpic_frmtimethur.Time.Minutes == 0 && tpic_totimethur.Time.Hours == 0 && tpic_totimethur.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    if (st_plusclkaddTh.IsVisible)
                    {
                        if (tpic_frmtimeAd_Th.Time.Hours == 0 && tpic_frmtimeAd_Th.Time.Minutes == 0 && tpic_totimeAd_Th.Time.Hours == 0 && tpic_totimeAd_Th.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Same rules as CSunday for Wednesday. The flag read here is spelled Iswednesday, unlike
        /// the other six.
        /// </summary>
        private bool CWednesday()
        {
            Result = true;
            if (Iswednesday != "")
            {
                if (tpic_frmtimewe.Time.Hours == 0 && tpic_frmtimewe.Time.Minutes == 0 && tpic_totimewe.Time.Hours == 0 && tpic_totimewe.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    if (st_plusclkaddW.IsVisible)
                    {
                        if (tpic_frmtimeAd_W.Time.Hours == 0 && tpic_frmtimeAd_W.Time.Minutes == 0 && tpic_totimeAd_W.Time.Hours == 0 && tpic_totimeAd_W.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Same rules as CSunday, applied to IsTuesday and the Tuesday pickers.
        /// </summary>
        private bool CTuesday()
        {
            Result = true;
            if (IsTuesday != "")
            {
                if (tpic_frmtimetu.Time.Hours == 0 && tpic_frmtimetu.Time.Minutes == 0 && tpic_totimetu.Time.Hours == 0 && tpic_totimetu.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    if (st_plusclkaddTu.IsVisible)
                    {
                        if (tpic_frmtimeAd_Tu.Time.Hours == 0 && tpic_frmtimeAd_Tu.Time.Minutes == 0 && tpic_totimeAd_Tu.Time.Hours == 0 && tpic_totimeAd_Tu.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Same rules as CSunday for Monday. TimeForDayCheck calls this first, so a Monday failure
        /// starts the missing-days list.
        /// </summary>
        private bool CMonday()
        {
            Result = true;
            if (IsMonday != "")
            {
                if (tpic_frmtimemo.Time.Hours == 0 && tpic_frmtimemo.Time.Minutes == 0 && tpic_totimemo.Time.Hours == 0 && tpic_totimemo.Time.Minutes == 0)
                {
                    Result = false;
                }
                else
                {
                    if (st_plusclkaddM.IsVisible)
                    {
                        if (tpic_frmtimeAd_M.Time.Hours == 0 && tpic_frmtimeAd_M.Time.Minutes == 0 && tpic_totimeAd_M.Time.Hours == 0 && tpic_totimeAd_M.Time.Minutes == 0)
                        {
                            Result = false;
                        }
                    }
                }
            }
            return Result;
        }
        //-----------------Before or After Time Validation For Day---------------

    }
}

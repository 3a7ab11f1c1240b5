/*
 * Handles the schedule part of the practice-details page: it resets the day switches and time
 * pickers, checks that each selected day has a real time range, and saves or restores the form
 * through a shared list. TimeEqualVerify runs the seven per-day checks, which share the Result
 * field, and calls SavePracticeDetails only when no selected day fails. StoreTime copies the
 * current form into ObjAddDetails and appends it to ApiConstants.AddDetailList. AssignStoreTime
 * writes a saved entry back into the controls and then empties that list. Both pick per-day or
 * shared times the same way: st_IndiviDays visibility first, then AllSwtch.
 */
using System;
using System.Collections.Generic;
using ZenbeNo;
using ZenbeNo.PCLUtils;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        #region TimepickerMethods
        /// <summary>
        /// Puts the per-day schedule back to a blank state: every day picker is locked, every day
        /// grid is hidden, every day switch is off and every time is zero.
        /// </summary>
        public void TimePickers()
        {

            // Main slot pickers for each day are disabled until that day's switch is turned on
            // elsewhere.
            tpic_frmtimemo.IsEnabled = false;
            tpic_totimemo.IsEnabled = false;
            tpic_frmtimetu.IsEnabled = false;
            tpic_totimetu.IsEnabled = false;
            tpic_totimewe.IsEnabled = false;
            tpic_frmtimewe.IsEnabled = false;
            tpic_frmtimethur.IsEnabled = false;
            tpic_totimethur.IsEnabled = false;
            tpic_frmtimefri.IsEnabled = false;
            tpic_totimefri.IsEnabled = false;
            tpic_frmtimesat.IsEnabled = false;
            tpic_totimesat.IsEnabled = false;
            tpic_frmtimesun.IsEnabled = false;
            tpic_totimesun.IsEnabled = false;

            // Second-slot (Ad_) pickers are locked the same way as the main ones.
            tpic_frmtimeAd_M.IsEnabled = false;
            tpic_totimeAd_M.IsEnabled = false;
            tpic_frmtimeAd_Tu.IsEnabled = false;
            tpic_totimeAd_Tu.IsEnabled = false;
            tpic_frmtimeAd_W.IsEnabled = false;
            tpic_totimeAd_W.IsEnabled = false;
            tpic_frmtimeAd_Th.IsEnabled = false;
            tpic_totimeAd_Th.IsEnabled = false;
            tpic_frmtimeAd_Fr.IsEnabled = false;
            tpic_totimeAd_Fr.IsEnabled = false;
            tpic_frmtimeAd_Sa.IsEnabled = false;
            tpic_totimeAd_Sa.IsEnabled = false;
            tpic_frmtimeAd_Su.IsEnabled = false;
            tpic_totimeAd_Su.IsEnabled = false;

            // Hides the per-day grids so no day's pickers are shown after a reset.
            Gd_View_mon.IsVisible = false;
            Gd_View_tue.IsVisible = false;
            Gd_View_wed.IsVisible = false;
            Gd_View_thu.IsVisible = false;
            Gd_View_fri.IsVisible = false;
            Gd_View_sat.IsVisible = false;
            Gd_View_sun.IsVisible = false;

            // Turning every switch off here means a later AssignStoreTime only has to switch days
            // on, because it never switches any off.
            mondSwth.IsToggled = false;
            tuesSwth.IsToggled = false;
            wedSwth.IsToggled = false;
            thruSwth.IsToggled = false;
            fridSwth.IsToggled = false;
            satdSwth.IsToggled = false;
            sundSwth.IsToggled = false;

            // "00:00:00" parses to a zero TimeSpan, so every from/to pair starts equal. A day
            // switched on without changing its times would then fail the equal-time check in
            // TimeEqualVerify.
            tpic_frmtimemo.Time = TimeSpan.Parse("00:00:00");
            tpic_totimemo.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimetu.Time = TimeSpan.Parse("00:00:00");
            tpic_totimetu.Time = TimeSpan.Parse("00:00:00");
            tpic_totimewe.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimewe.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimethur.Time = TimeSpan.Parse("00:00:00");
            tpic_totimethur.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimefri.Time = TimeSpan.Parse("00:00:00");
            tpic_totimefri.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimesat.Time = TimeSpan.Parse("00:00:00");
            tpic_totimesat.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimesun.Time = TimeSpan.Parse("00:00:00");
            tpic_totimesun.Time = TimeSpan.Parse("00:00:00");

            tpic_frmtimeAd_M.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_M.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimeAd_Tu.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_Tu.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimeAd_W.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_W.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimeAd_Th.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_Th.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimeAd_Fr.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_Fr.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimeAd_Sa.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_Sa.Time = TimeSpan.Parse("00:00:00");
            tpic_frmtimeAd_Su.Time = TimeSpan.Parse("00:00:00");
            tpic_totimeAd_Su.Time = TimeSpan.Parse("00:00:00");

        }
        #endregion

        /// <summary>
        /// Validates all seven days in a fixed order, Monday to Sunday, and gathers the names of
        /// failing days into one comma-separated string. If any day fails it shows an alert and
        /// does not save; otherwise it saves.
        /// </summary>
        public void TimeEqualVerify()
        {
            // An empty string means no day has failed yet; the checks below depend on this to
            // decide whether a comma is needed.
            string flag = "";
            // Result is a class field that each V-method overwrites, so only its value right after
            // each call matters here.
            Result = VMonday();
            if (!Result)
            {
                flag = "Monday";
            }

            Result = VTuesday();
            if (!Result)
            {
                // A comma goes in only after an earlier name. If Monday and Wednesday fail, flag
                // ends as "Monday,Wednesday" with no spaces and no trailing comma.
                if (flag != "")
                    flag += ",Tuesday";
                else
                    flag = "Tuesday";

            }

            Result = VWednesday();
            if (!Result)
            {
                if (flag != "")
                    flag += ",Wednesday";
                else
                    flag = "Wednesday";
            }

            Result = VThursday();
            if (!Result)
            {
                if (flag != "")
                    flag += ",Thursday";
                else
                    flag = "Thursday";
            }

            Result = VFriday();
            if (!Result)
            {
                if (flag != "")
                    flag += ",Friday";
                else
                    flag = "Friday";
            }


            Result = VSaturday();
            if (!Result)
            {
                if (flag != "")
                    flag += ",Saturday";
                else
                    flag = "Saturday";
            }

            Result = VSunday();
            if (!Result)
            {
                if (flag != "")
                    flag += ",Sunday";
                else
                    flag = "Sunday";
            }
            // Any failing day blocks the save; all seven days must pass before SavePracticeDetails
            // runs.
            if (flag != "")
            {
                // The day list is appended straight after the localized message text, so any space
                // or punctuation between them must come from the resource string.
                DisplayAlert(Resx.AppResources.alert, Resx.AppResources.pldiftimforalert + flag, Resx.AppResources.ok);
            }
            else
            {
                // Reached only when every selected day has differing from/to times in each checked
                // slot.
                SavePracticeDetails();
            }
        }

        /// <summary>
        /// Returns false when Sunday is selected and one of its active slots starts and ends at the
        /// same hour and minute; otherwise true. The main slot is checked first, then the second
        /// slot only if its row is visible. The other six V-methods follow this same pattern with
        /// their own controls.
        /// </summary>
        bool VSunday()
        {
            Result = true;
            // A day counts as selected when its flag string is not empty; an unselected day always
            // passes.
            if (IsSunday != "")
            {
                // Hours are compared first and minutes only when hours match, so the slot fails
                // only when both match. Seconds are ignored: 09:30 to 10:30 passes on hours, 09:30
                // to 09:45 passes on minutes, and 09:30 to 09:30 fails.
                if (!tpic_frmtimesun.Time.Hours.Equals(tpic_totimesun.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimesun.Time.Minutes.Equals(tpic_totimesun.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    // Returning here skips the second-slot check, because the day has already
                    // failed.
                    Result = false;
                    return Result;
                }
                // The second slot is validated only while its add row (st_plusclkaddSu) is
                // visible; a hidden row's times are not checked, even if they are equal.
                if (st_plusclkaddSu.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_Su.Time.Hours.Equals(tpic_totimeAd_Su.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_Su.Time.Minutes.Equals(tpic_totimeAd_Su.Time.Minutes))
                    {
                        Result = true;
                    }
                    else
                    {
                        // Reached only after the main slot passed, so the day fails because of the
                        // second slot alone.
                        Result = false;
                    }
                }
            }
            // True both for an unselected day and for a selected day whose active slots all
            // differ.
            return Result;
        }

        /// <summary>
        /// Saturday check: same rules as VSunday, using the sat pickers, the Ad_Sa pickers and
        /// st_plusclkaddSa for the second slot.
        /// </summary>
        bool VSaturday()
        {
            Result = true;
            if (IsSaturday != "")
            {
                if (!tpic_frmtimesat.Time.Hours.Equals(tpic_totimesat.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimesat.Time.Minutes.Equals(tpic_totimesat.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                    // Main Saturday slot failed, so the second slot is not examined.
                    return Result;
                }
                if (st_plusclkaddSa.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_Sa.Time.Hours.Equals(tpic_totimeAd_Sa.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_Sa.Time.Minutes.Equals(tpic_totimeAd_Sa.Time.Minutes))
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Friday check: same rules as VSunday, using the fri pickers, the Ad_Fr pickers and
        /// st_plusclkaddF for the second slot.
        /// </summary>
        bool VFriday()
        {
            Result = true;
            if (IsFriday != "")
            {
                if (!tpic_frmtimefri.Time.Hours.Equals(tpic_totimefri.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimefri.Time.Minutes.Equals(tpic_totimefri.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                    // Main Friday slot failed, so the second slot is not examined.
                    return Result;
                }
                if (st_plusclkaddF.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_Fr.Time.Hours.Equals(tpic_totimeAd_Fr.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_Fr.Time.Minutes.Equals(tpic_totimeAd_Fr.Time.Minutes))
                    {
                        Result = true;

                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Thursday check: same rules as VSunday, using the thur pickers, the Ad_Th pickers and
        /// st_plusclkaddTh for the second slot.
        /// </summary>
        bool VThursday()
        {
            Result = true;
            if (IsThursday != "")
            {
                if (!tpic_frmtimethur.Time.Hours.Equals(tpic_totimethur.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimethur.Time.Minutes.Equals(tpic_totimethur.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                    // Main Thursday slot failed, so the second slot is not examined.
                    return Result;
                }
                if (st_plusclkaddTh.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_Th.Time.Hours.Equals(tpic_totimeAd_Th.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_Th.Time.Minutes.Equals(tpic_totimeAd_Th.Time.Minutes))
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Wednesday check: same rules as VSunday, keyed on Iswednesday, using the we pickers, the
        /// Ad_W pickers and st_plusclkaddW for the second slot.
        /// </summary>
        bool VWednesday()
        {
            Result = true;
            if (Iswednesday != "")
            {
                if (!tpic_frmtimewe.Time.Hours.Equals(tpic_totimewe.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimewe.Time.Minutes.Equals(tpic_totimewe.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                    // Main Wednesday slot failed, so the second slot is not examined.
                    return Result;
                }
                if (st_plusclkaddW.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_W.Time.Hours.Equals(tpic_totimeAd_W.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_W.Time.Minutes.Equals(tpic_totimeAd_W.Time.Minutes))
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Tuesday check: same rules as VSunday, using the tu pickers, the Ad_Tu pickers and
        /// st_plusclkaddTu for the second slot.
        /// </summary>
        bool VTuesday()
        {
            Result = true;
            if (IsTuesday != "")
            {
                if (!tpic_frmtimetu.Time.Hours.Equals(tpic_totimetu.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimetu.Time.Minutes.Equals(tpic_totimetu.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                    // Main Tuesday slot failed, so the second slot is not examined.
                    return Result;
                }
                if (st_plusclkaddTu.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_Tu.Time.Hours.Equals(tpic_totimeAd_Tu.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_Tu.Time.Minutes.Equals(tpic_totimeAd_Tu.Time.Minutes))
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Monday check: same rules as VSunday, using the mo pickers, the Ad_M pickers and
        /// st_plusclkaddM for the second slot.
        /// </summary>
        bool VMonday()
        {
            Result = true;
            if (IsMonday != "")
            {
                if (!tpic_frmtimemo.Time.Hours.Equals(tpic_totimemo.Time.Hours))
                {
                    Result = true;
                }
                else if (!tpic_frmtimemo.Time.Minutes.Equals(tpic_totimemo.Time.Minutes))
                {
                    Result = true;
                }
                else
                {
                    Result = false;
                    // Main Monday slot failed, so the second slot is not examined.
                    return Result;
                }
                if (st_plusclkaddM.IsVisible == true)
                {
                    if (!tpic_frmtimeAd_M.Time.Hours.Equals(tpic_totimeAd_M.Time.Hours))
                    {
                        Result = true;
                    }
                    else if (!tpic_frmtimeAd_M.Time.Minutes.Equals(tpic_totimeAd_M.Time.Minutes))
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Copies the form's current selections and times into ObjAddDetails and appends it to
        /// ApiConstants.AddDetailList, where AssignStoreTime later reads entry 0.
        /// </summary>
        public void StoreTime()
        {
            // Contact, country, hospital, practice type and the seven day flags are copied
            // whatever schedule mode is active.
            ObjAddDetails.PhNumber = cent_mobile.Text;
            ObjAddDetails.CountryID = SelectedCountryCodeID;
            ObjAddDetails.CountryCode = SelectedCountryCode;
            ObjAddDetails.HsplID = SelectedHospitalNameID;
            ObjAddDetails.HsptlName = SelectedHospitalName;
            ObjAddDetails.TypeID = SelectedPracticeTypeID;
            ObjAddDetails.TypeTitle = TypeTitle;
            ObjAddDetails.HsptlNameText = cent_hsptlname.Text;
            ObjAddDetails.IsMonday = IsMonday;
            ObjAddDetails.IsTuesday = IsTuesday;
            ObjAddDetails.Iswednesday = Iswednesday;
            ObjAddDetails.IsThursday = IsThursday;
            ObjAddDetails.IsFriday = IsFriday;
            ObjAddDetails.IsSaturday = IsSaturday;
            ObjAddDetails.IsSunday = IsSunday;

            // Per-day mode wins when both apply. The per-day times are copied only while
            // st_IndiviDays is visible, and the four shared times only when it is hidden and
            // AllSwtch is on. If neither holds, no time fields are written, so ObjAddDetails keeps
            // whatever times it already held.
            if (st_IndiviDays.IsVisible)
            {
                // Both slots for all seven days are copied, including days whose flag is empty.
                ObjAddDetails.tpic_frmtimemo = tpic_frmtimemo.Time;
                ObjAddDetails.tpic_totimemo = tpic_totimemo.Time;
                ObjAddDetails.tpic_frmtimetu = tpic_frmtimetu.Time;
                ObjAddDetails.tpic_totimetu = tpic_totimetu.Time;
                ObjAddDetails.tpic_totimewe = tpic_totimewe.Time;
                ObjAddDetails.tpic_frmtimewe = tpic_frmtimewe.Time;
                ObjAddDetails.tpic_frmtimethur = tpic_frmtimethur.Time;
                ObjAddDetails.tpic_totimethur = tpic_totimethur.Time;
                ObjAddDetails.tpic_frmtimefri = tpic_frmtimefri.Time;
                ObjAddDetails.tpic_totimefri = tpic_totimefri.Time;
                ObjAddDetails.tpic_frmtimesat = tpic_frmtimesat.Time;
                ObjAddDetails.tpic_totimesat = tpic_totimesat.Time;
                ObjAddDetails.tpic_frmtimesun = tpic_frmtimesun.Time;
                ObjAddDetails.tpic_totimesun = tpic_totimesun.Time;

                ObjAddDetails.tpic_frmtimeAd_M = tpic_frmtimeAd_M.Time;
                ObjAddDetails.tpic_totimeAd_M = tpic_totimeAd_M.Time;
                ObjAddDetails.tpic_frmtimeAd_Tu = tpic_frmtimeAd_Tu.Time;
                ObjAddDetails.tpic_totimeAd_Tu = tpic_totimeAd_Tu.Time;
                ObjAddDetails.tpic_frmtimeAd_W = tpic_frmtimeAd_W.Time;
                ObjAddDetails.tpic_totimeAd_W = tpic_totimeAd_W.Time;
                ObjAddDetails.tpic_frmtimeAd_Th = tpic_frmtimeAd_Th.Time;
                ObjAddDetails.tpic_totimeAd_Th = tpic_totimeAd_Th.Time;
                ObjAddDetails.tpic_frmtimeAd_Fr = tpic_frmtimeAd_Fr.Time;
                ObjAddDetails.tpic_totimeAd_Fr = tpic_totimeAd_Fr.Time;
                ObjAddDetails.tpic_frmtimeAd_Sa = tpic_frmtimeAd_Sa.Time;
                ObjAddDetails.tpic_totimeAd_Sa = tpic_totimeAd_Sa.Time;
                ObjAddDetails.tpic_frmtimeAd_Su = tpic_frmtimeAd_Su.Time;
                ObjAddDetails.tpic_totimeAd_Su = tpic_totimeAd_Su.Time;
            }
            else if (AllSwtch.IsToggled)
            {
                // In all-days mode one main range and one extra range (the ex pickers) apply to
                // every selected day.
                ObjAddDetails.tpic_frmtime = tpic_frmtime.Time;
                ObjAddDetails.tpic_totime = tpic_totime.Time;
                ObjAddDetails.tpic_frmtimeex = tpic_frmtimeex.Time;
                ObjAddDetails.tpic_totimeex = tpic_totimeex.Time;
            }
            // Appends rather than replaces, so repeated calls add more entries; AssignStoreTime
            // only ever reads entry 0.
            ApiConstants.AddDetailList.Add(ObjAddDetails);
        }

        /// <summary>
        /// Puts a saved entry back into the form. Selections and flags come from AddDetailsList[0],
        /// while times come from ApiConstants.AddDetailList[0]. Nothing happens when AddDetailsList
        /// is empty.
        /// </summary>
        public void AssignStoreTime()
        {
            // Guards only AddDetailsList. The time branches index ApiConstants.AddDetailList[0],
            // so that list must also hold an entry whenever either branch runs.
            if (AddDetailsList.Count > 0)
            {
                SelectedPracticeTypeID = AddDetailsList[0].TypeID;
                // Each picker gets both a Title and a SelectedIndex; the stored IDs are used
                // directly as picker indexes, so an ID must be a valid index into that picker's
                // items.
                cpic_docprctype.Title = AddDetailsList[0].TypeTitle;
                cpic_docprctype.SelectedIndex = AddDetailsList[0].TypeID;
                SelectedCountryCodeID = AddDetailsList[0].CountryID;
                SelectedCountryCode = AddDetailsList[0].CountryCode;
                SelectedHospitalNameID = AddDetailsList[0].HsplID;
                SelectedHospitalName = AddDetailsList[0].HsptlName;
                cpic_hsptlmst.Title = AddDetailsList[0].HsptlName;
                cpic_hsptlmst.SelectedIndex = AddDetailsList[0].HsplID;
                cent_hsptlname.Text = AddDetailsList[0].HsptlNameText;
                cent_mobile.Text = AddDetailsList[0].PhNumber;
                cpic_countrycode.SelectedIndex = AddDetailsList[0].CountryID;
                cpic_countrycode.Title = AddDetailsList[0].CountryCode;

                // The day flags are restored before the switches, because the switch steps below
                // test these flags.
                IsMonday = AddDetailsList[0].IsMonday;
                IsTuesday = AddDetailsList[0].IsTuesday;
                Iswednesday = AddDetailsList[0].Iswednesday;
                IsThursday = AddDetailsList[0].IsThursday;
                IsFriday = AddDetailsList[0].IsFriday;
                IsSaturday = AddDetailsList[0].IsSaturday;
                IsSunday = AddDetailsList[0].IsSunday;

                // Chooses the mode from the page's current layout, not from anything stored in the
                // entry. The saved times only come back if the same mode is visible now as when
                // they were stored.
                if (st_IndiviDays.IsVisible)
                {
                    // Switches are only turned on, never off; days with an empty flag keep their
                    // current switch state, so TimePickers must have cleared them beforehand.
                    if (IsMonday != "")
                    {
                        mondSwth.IsToggled = true;
                    }
                    if (IsTuesday != "")
                    {
                        tuesSwth.IsToggled = true;
                    }
                    if (Iswednesday != "")
                    {
                        wedSwth.IsToggled = true;
                    }
                    if (IsThursday != "")
                    {
                        thruSwth.IsToggled = true;
                    }
                    if (IsFriday != "")
                    {
                        fridSwth.IsToggled = true;
                    }
                    if (IsSaturday != "")
                    {
                        satdSwth.IsToggled = true;
                    }
                    if (IsSunday != "")
                    {
                        sundSwth.IsToggled = true;
                    }

                    // All 28 per-day times are restored, whether or not their day is selected.
                    tpic_frmtimemo.Time = ApiConstants.AddDetailList[0].tpic_frmtimemo;
                    tpic_totimemo.Time = ApiConstants.AddDetailList[0].tpic_totimemo;
                    tpic_frmtimetu.Time = ApiConstants.AddDetailList[0].tpic_frmtimetu;
                    tpic_totimetu.Time = ApiConstants.AddDetailList[0].tpic_totimetu;
                    tpic_totimewe.Time = ApiConstants.AddDetailList[0].tpic_totimewe;
                    tpic_frmtimewe.Time = ApiConstants.AddDetailList[0].tpic_frmtimewe;
                    tpic_frmtimethur.Time = ApiConstants.AddDetailList[0].tpic_frmtimethur;
                    tpic_totimethur.Time = ApiConstants.AddDetailList[0].tpic_totimethur;
                    tpic_frmtimefri.Time = ApiConstants.AddDetailList[0].tpic_frmtimefri;
                    tpic_totimefri.Time = ApiConstants.AddDetailList[0].tpic_totimefri;
                    tpic_frmtimesat.Time = ApiConstants.AddDetailList[0].tpic_frmtimesat;
                    tpic_totimesat.Time = ApiConstants.AddDetailList[0].tpic_totimesat;
                    tpic_frmtimesun.Time = ApiConstants.AddDetailList[0].tpic_frmtimesun;
                    tpic_totimesun.Time = ApiConstants.AddDetailList[0].tpic_totimesun;

                    tpic_frmtimeAd_M.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_M;
                    tpic_totimeAd_M.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_M;
                    tpic_frmtimeAd_Tu.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_Tu;
                    tpic_totimeAd_Tu.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_Tu;
                    tpic_frmtimeAd_W.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_W;
                    tpic_totimeAd_W.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_W;
                    tpic_frmtimeAd_Th.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_Th;
                    tpic_totimeAd_Th.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_Th;
                    tpic_frmtimeAd_Fr.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_Fr;
                    tpic_totimeAd_Fr.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_Fr;
                    tpic_frmtimeAd_Sa.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_Sa;
                    tpic_totimeAd_Sa.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_Sa;
                    tpic_frmtimeAd_Su.Time = ApiConstants.AddDetailList[0].tpic_frmtimeAd_Su;
                    tpic_totimeAd_Su.Time = ApiConstants.AddDetailList[0].tpic_totimeAd_Su;
                }
                else if (AllSwtch.IsToggled)
                {
                    // All-days mode uses a second set of day switches (monSwth, tuesswth and so
                    // on), separate from the per-day ones above.
                    if (IsMonday != "")
                    {
                        monSwth.IsToggled = true;
                    }
                    if (IsTuesday != "")
                    {
                        tuesswth.IsToggled = true;
                    }
                    if (Iswednesday != "")
                    {
                        wedswth.IsToggled = true;
                    }
                    if (IsThursday != "")
                    {
                        thrsSwth.IsToggled = true;
                    }
                    if (IsFriday != "")
                    {
                        friSwth.IsToggled = true;
                    }
                    if (IsSaturday != "")
                    {
                        satSwth.IsToggled = true;
                    }
                    if (IsSunday != "")
                    {
                        sunSwth.IsToggled = true;
                    }
                    // Restores the shared main and extra ranges used in all-days mode.
                    tpic_frmtime.Time = ApiConstants.AddDetailList[0].tpic_frmtime;
                    tpic_totime.Time = ApiConstants.AddDetailList[0].tpic_totime;
                    tpic_frmtimeex.Time = ApiConstants.AddDetailList[0].tpic_frmtimeex;
                    tpic_totimeex.Time = ApiConstants.AddDetailList[0].tpic_totimeex;
                }
                // Replaces the shared list with an empty one, so the stored entry is applied only
                // once. This runs only after a non-empty AddDetailsList; otherwise the shared list
                // is left untouched.
                ApiConstants.AddDetailList = new List<AddDetails>();
            }
        }
    }
}

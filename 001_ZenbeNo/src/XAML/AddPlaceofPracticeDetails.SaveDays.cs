/*
 * Collects the weekly timings entered on the place-of-practice page into JSON rows and appends
 * them to JarrObjDaysList. SaveDays goes through the days from Monday to Sunday and handles a day
 * only when its Is-day field is not the empty string. The visible panel decides which pickers are
 * read: under st_ForAllDays one shared pair (plus a second shared pair while Gd_Extimings is
 * shown) applies to every selected day, while under st_IndiviDays each day has its own pair plus
 * an optional added pair. Each pair that is not 00:00 to 00:00 becomes one object holding the day
 * id, the practice id, the logged-in doctor as creator and updater, and the two times. Rows are
 * staged in a local array and copied to the shared list only after all seven days are done, so an
 * exception while rows are being built leaves the list untouched by this call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.CrossPlacePicker;

namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        /// <summary>
        /// Builds up to fourteen rows (seven days, at most two pairs each) from the current picker
        /// values, with no user prompt or network call. Output order is fixed: day by day from
        /// Monday to Sunday, and within a day the main pair before the extra or added pair.
        /// Example: in shared mode with Monday and Wednesday selected, 09:00 to 13:00 as the main
        /// pair and 17:00 to 20:00 as the extra pair gives four rows: Monday main, Monday extra,
        /// Wednesday main, Wednesday extra.
        /// </summary>
        public async Task<bool> SaveDays()
        {
            bool value = false;
            // Practice id for rows built outside Edit mode. It is set to 0 here and never
            // reassigned in this method, so those rows carry DocplaceOfPracticeId 0, while Edit
            // rows carry PoPracticeID.
            int placeofpracID = 0;
            // Staging array. Rows collect here and reach JarrObjDaysList only in the copy loop at
            // the end, so an exception while a later day is built cannot leave the earlier days
            // half-copied into the shared list.
            JArray ja = new JArray();
            try
            {
                // Monday counts only when IsMonday is not the empty string, and that same string
                // becomes the row's DayId unchanged. Every later day repeats this gate with its
                // own field.
                if (IsMonday != "")//For Monday
                {
                    // The shared panel wins. The individual-days branch below is an else-if, so
                    // when both panels are visible only the shared pickers are read. When neither
                    // is visible, the day adds nothing even though it is selected.
                    if (st_ForAllDays.IsVisible)
                    {
                        // A pair is skipped only when the hours and minutes of both pickers are
                        // all zero. For example, 00:00 to 00:00 adds nothing, while 00:00 to 13:30
                        // or 09:00 to 00:00 still yields a row. Seconds and the Days part of the
                        // TimeSpan are not checked.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            // Every row gets the same six keys in the same order, and the key
                            // names must match on each copy of this block because the receiving
                            // side sees only these strings.
                            JObject j = new JObject();
                            j.Add("DayId", IsMonday);
                            // The per-row day id is always 0 in this method, for new and edited
                            // practices alike.
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            // Edit mode is an exact, case-sensitive match on IsNavigation. Any
                            // other value, including null, takes the else branch and uses
                            // placeofpracID.
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            // The logged-in doctor id is written into both audit fields, so a row
                            // sent from here never names two different people.
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // TimePicker.Time is a TimeSpan. JObject.Add accepts it through
                            // Json.NET's implicit TimeSpan-to-JToken conversion, so the value is
                            // kept as a TimeSpan token rather than as text built here.
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);
                            // One row per accepted pair. The row is added to the local array only
                            // after all six keys are set.
                            ja.Add(j);

                        }
                        // The second shared pair is read only while Gd_Extimings is shown. It is
                        // checked independently of the first pair, so a day can end up with only
                        // this extra row when the main pair is 00:00 to 00:00.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // Same all-zero test as the main pair, applied to the extra shared
                            // pickers. 10:00 to 12:00 passes, and 00:00 to 00:00 is dropped.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                // Identical in shape to the main row; only FromTime and ToTime
                                // come from the extra pickers.
                                JObject j = new JObject();
                                j.Add("DayId", IsMonday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                // The extra shared pair provides the times; the day id is still
                                // IsMonday.
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                // In shared mode Monday can add two rows here: main first, extra
                                // second.
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Individual mode reads Monday's own pickers (the mo pair). These values
                        // are not used by any other day.
                        if (tpic_frmtimemo.Time.Hours != 0 || tpic_frmtimemo.Time.Minutes != 0 || tpic_totimemo.Time.Hours != 0 || tpic_totimemo.Time.Minutes != 0)
                        {
                            // Built with the same key set as the shared-mode rows, so the consumer
                            // cannot tell from a row which panel produced it.
                            JObject j = new JObject();
                            j.Add("DayId", IsMonday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from Monday's own pickers, not the shared ones.
                            j.Add("FromTime", tpic_frmtimemo.Time);
                            j.Add("ToTime", tpic_totimemo.Time);
                            // Monday's own pair is stored before any added Monday slot.
                            ja.Add(j);
                        }
                        // The added Monday slot is read only while st_plusclkaddM is visible.
                        // Hiding that panel drops the slot even if its pickers still hold times
                        // from earlier.
                        if (st_plusclkaddM.IsVisible == true)
                        {
                            // Zero test on the added Monday pickers (Ad_M). 00:00 to 00:00 here
                            // adds nothing, even while the added slot is visible.
                            if (tpic_frmtimeAd_M.Time.Hours != 0 || tpic_frmtimeAd_M.Time.Minutes != 0 || tpic_totimeAd_M.Time.Hours != 0 || tpic_totimeAd_M.Time.Minutes != 0)
                            {
                                // Second Monday row in individual mode. Together with the first,
                                // Monday yields at most two rows.
                                JObject j = new JObject();
                                j.Add("DayId", IsMonday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                // The added slot supplies its own from and to times, independent
                                // of Monday's main pair.
                                j.Add("FromTime", tpic_frmtimeAd_M.Time);
                                j.Add("ToTime", tpic_totimeAd_M.Time);
                                // Last possible Monday row. Tuesday's rows, if any, follow it in
                                // the array.
                                ja.Add(j);
                            }
                        }
                    }




                }//Monday end


                // Tuesday repeats Monday's structure with IsTuesday and the tu pickers. In shared
                // mode it reads the same tpic_frmtime and tpic_totime values Monday read, so every
                // selected day gets identical hours.
                if (IsTuesday != "")//For Tuesday
                {
                    // Panel choice is re-read for each day, but nothing in this method changes
                    // visibility, so all days take the same branch within one call.
                    if (st_ForAllDays.IsVisible)
                    {
                        // Shared main pair again. If it was all zero for Monday, it is all zero
                        // here too, and no selected day gets a main row in shared mode.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            // Tuesday's shared row differs from Monday's only in DayId.
                            JObject j = new JObject();
                            j.Add("DayId", IsTuesday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Same shared pickers as Monday. Example: 08:30 to 12:00 gives the
                            // same FromTime and ToTime on Monday's and Tuesday's rows.
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);

                            // Tuesday's first row goes after all of Monday's rows.
                            ja.Add(j);
                        }
                        // The extra shared pair again depends on Gd_Extimings alone, not on
                        // whether Tuesday's main row was added.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // Extra shared pair for Tuesday, with the same values and the same
                            // zero test as Monday.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsTuesday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                // Tuesday's extra shared row, placed right after its main row when
                                // both pass.
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Tuesday's own pickers (the tu pair) are used only in individual mode.
                        if (tpic_frmtimetu.Time.Hours != 0 || tpic_frmtimetu.Time.Minutes != 0 || tpic_totimetu.Time.Hours != 0 || tpic_totimetu.Time.Minutes != 0)
                        {
                            // Individual-mode Tuesday row with the same six keys.
                            JObject j = new JObject();
                            j.Add("DayId", IsTuesday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from Tuesday's own pickers.
                            j.Add("FromTime", tpic_frmtimetu.Time);
                            j.Add("ToTime", tpic_totimetu.Time);
                            ja.Add(j);
                        }
                        // The added Tuesday slot depends on st_plusclkaddTu being visible. Each
                        // day has its own added-slot panel, so Monday's slot does not affect
                        // Tuesday.
                        if (st_plusclkaddTu.IsVisible == true)
                        {
                            // Zero test on the Tuesday added pickers (Ad_Tu).
                            if (tpic_frmtimeAd_Tu.Time.Hours != 0 || tpic_frmtimeAd_Tu.Time.Minutes != 0 || tpic_totimeAd_Tu.Time.Hours != 0 || tpic_totimeAd_Tu.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsTuesday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                // Added Tuesday slot times, independent of Tuesday's main pair.
                                j.Add("FromTime", tpic_frmtimeAd_Tu.Time);
                                j.Add("ToTime", tpic_totimeAd_Tu.Time);
                                // Tuesday's last possible row.
                                ja.Add(j);
                            }
                        }
                    }


                }


                // Wednesday is gated on Iswednesday, whose casing differs from the other day
                // fields; the test is otherwise the same not-empty check.
                if (Iswednesday != "")//For Wednesday
                {
                    // Shared or individual mode for Wednesday, with the same priority rule as the
                    // days before it.
                    if (st_ForAllDays.IsVisible)
                    {
                        // Shared main pair for Wednesday. Example: 09:00 to 17:00 with Monday and
                        // Wednesday selected puts identical 09:00 to 17:00 rows under both day
                        // ids.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", Iswednesday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);

                            ja.Add(j);
                        }
                        // Extra shared pair for Wednesday, still controlled only by Gd_Extimings.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // The all-zero test drops an unused extra pair, so showing
                            // Gd_Extimings without setting times adds no rows.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", Iswednesday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Wednesday's own pickers (the we pair) in individual mode.
                        if (tpic_frmtimewe.Time.Hours != 0 || tpic_frmtimewe.Time.Minutes != 0 || tpic_totimewe.Time.Hours != 0 || tpic_totimewe.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", Iswednesday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from the Wednesday pickers.
                            j.Add("FromTime", tpic_frmtimewe.Time);
                            j.Add("ToTime", tpic_totimewe.Time);
                            ja.Add(j);
                        }
                        // The added Wednesday slot depends on st_plusclkaddW.
                        if (st_plusclkaddW.IsVisible == true)
                        {
                            // Zero test on the added Wednesday pickers (Ad_W).
                            if (tpic_frmtimeAd_W.Time.Hours != 0 || tpic_frmtimeAd_W.Time.Minutes != 0 || tpic_totimeAd_W.Time.Hours != 0 || tpic_totimeAd_W.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", Iswednesday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeAd_W.Time);
                                // Added Wednesday slot times. The slot becomes Wednesday's second
                                // row.
                                j.Add("ToTime", tpic_totimeAd_W.Time);
                                ja.Add(j);
                            }
                        }
                    }
                }


                // Thursday follows the same pattern, gated on IsThursday.
                if (IsThursday != "")//For Thursday
                {
                    // Panel check for Thursday, with shared mode tested first.
                    if (st_ForAllDays.IsVisible)
                    {
                        // Shared main pair for Thursday, with the same values as every other
                        // selected day in this call.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsThursday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);

                            ja.Add(j);
                        }
                        // Extra shared pair for Thursday, while Gd_Extimings is shown.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // Zero test on the extra shared pickers for Thursday.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsThursday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Thursday's own pickers (the thur pair) in individual mode.
                        if (tpic_frmtimethur.Time.Hours != 0 || tpic_frmtimethur.Time.Minutes != 0 || tpic_totimethur.Time.Hours != 0 || tpic_totimethur.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsThursday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from the Thursday pickers.
                            j.Add("FromTime", tpic_frmtimethur.Time);
                            j.Add("ToTime", tpic_totimethur.Time);
                            ja.Add(j);
                        }
                        // The added Thursday slot depends on st_plusclkaddTh.
                        if (st_plusclkaddTh.IsVisible == true)
                        {
                            // Zero test on the added Thursday pickers (Ad_Th).
                            if (tpic_frmtimeAd_Th.Time.Hours != 0 || tpic_frmtimeAd_Th.Time.Minutes != 0 || tpic_totimeAd_Th.Time.Hours != 0 || tpic_totimeAd_Th.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsThursday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                // Added Thursday slot times.
                                j.Add("FromTime", tpic_frmtimeAd_Th.Time);
                                j.Add("ToTime", tpic_totimeAd_Th.Time);
                                ja.Add(j);
                            }
                        }

                    }


                }


                // Friday block, gated on IsFriday. Days are handled one after another with no
                // shared counter, so skipping Thursday does not shift Friday's rows except in
                // array position.
                if (IsFriday != "")//For Friday
                {
                    // Panel check for Friday.
                    if (st_ForAllDays.IsVisible)
                    {
                        // Shared main pair for Friday.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsFriday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);

                            ja.Add(j);
                        }
                        // Extra shared pair for Friday.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // Zero test on the extra shared pickers for Friday.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsFriday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Friday's own pickers (the fri pair) in individual mode.
                        if (tpic_frmtimefri.Time.Hours != 0 || tpic_frmtimefri.Time.Minutes != 0 || tpic_totimefri.Time.Hours != 0 || tpic_totimefri.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsFriday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from the Friday pickers.
                            j.Add("FromTime", tpic_frmtimefri.Time);
                            j.Add("ToTime", tpic_totimefri.Time);
                            ja.Add(j);
                        }
                        // The added Friday slot depends on st_plusclkaddF.
                        if (st_plusclkaddF.IsVisible == true)
                        {
                            // Friday's added pickers use the Fr suffix in their names, while the
                            // panel that controls them uses F.
                            if (tpic_frmtimeAd_Fr.Time.Hours != 0 || tpic_frmtimeAd_Fr.Time.Minutes != 0 || tpic_totimeAd_Fr.Time.Hours != 0 || tpic_totimeAd_Fr.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsFriday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeAd_Fr.Time);
                                // Added Friday slot times.
                                j.Add("ToTime", tpic_totimeAd_Fr.Time);
                                ja.Add(j);
                            }
                        }
                    }
                }


                // Saturday block, gated on IsSaturday.
                if (IsSaturday != "")//For Saturday
                {
                    // Panel check for Saturday.
                    if (st_ForAllDays.IsVisible)
                    {
                        // Shared main pair for Saturday.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsSaturday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);

                            ja.Add(j);
                        }
                        // Extra shared pair for Saturday.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // Zero test on the extra shared pickers for Saturday.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsSaturday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Saturday's own pickers (the sat pair) in individual mode.
                        if (tpic_frmtimesat.Time.Hours != 0 || tpic_frmtimesat.Time.Minutes != 0 || tpic_totimesat.Time.Hours != 0 || tpic_totimesat.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsSaturday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from the Saturday pickers.
                            j.Add("FromTime", tpic_frmtimesat.Time);
                            j.Add("ToTime", tpic_totimesat.Time);
                            ja.Add(j);
                        }
                        // The added Saturday slot depends on st_plusclkaddSa.
                        if (st_plusclkaddSa.IsVisible == true)
                        {
                            // Zero test on the added Saturday pickers (Ad_Sa).
                            if (tpic_frmtimeAd_Sa.Time.Hours != 0 || tpic_frmtimeAd_Sa.Time.Minutes != 0 || tpic_totimeAd_Sa.Time.Hours != 0 || tpic_totimeAd_Sa.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsSaturday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeAd_Sa.Time);
                                // Added Saturday slot times.
                                j.Add("ToTime", tpic_totimeAd_Sa.Time);
                                ja.Add(j);
                            }
                        }
                    }
                }


                // Sunday is the last day handled, so its rows, if any, end the array.
                if (IsSunday != "")//For Sunday
                {
                    // Panel check for Sunday.
                    if (st_ForAllDays.IsVisible)
                    {
                        // Shared main pair for Sunday. If all seven days are selected in shared
                        // mode with both shared pairs set, this is the thirteenth of fourteen
                        // rows.
                        if (tpic_frmtime.Time.Hours != 0 || tpic_frmtime.Time.Minutes != 0 || tpic_totime.Time.Hours != 0 || tpic_totime.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsSunday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            j.Add("FromTime", tpic_frmtime.Time);
                            j.Add("ToTime", tpic_totime.Time);

                            ja.Add(j);
                        }
                        // Extra shared pair for Sunday.
                        if ((Gd_Extimings.IsVisible == true))
                        {
                            // Zero test on the extra shared pickers for Sunday.
                            if (tpic_frmtimeex.Time.Hours != 0 || tpic_frmtimeex.Time.Minutes != 0 || tpic_totimeex.Time.Hours != 0 || tpic_totimeex.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsSunday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeex.Time);
                                j.Add("ToTime", tpic_totimeex.Time);
                                ja.Add(j);
                            }
                        }
                    }
                    else if (st_IndiviDays.IsVisible)
                    {
                        // Sunday's own pickers (the sun pair) in individual mode.
                        if (tpic_frmtimesun.Time.Hours != 0 || tpic_frmtimesun.Time.Minutes != 0 || tpic_totimesun.Time.Hours != 0 || tpic_totimesun.Time.Minutes != 0)
                        {
                            JObject j = new JObject();
                            j.Add("DayId", IsSunday);
                            j.Add("DocplaceOfPracticeDaysId", 0);
                            if (IsNavigation == "Edit")
                                j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                            else
                                j.Add("DocplaceOfPracticeId", placeofpracID);
                            j.Add("Createdby", ApiConstants.LoginDoctorID);
                            j.Add("Updatedby", ApiConstants.LoginDoctorID);
                            // Times come from the Sunday pickers.
                            j.Add("FromTime", tpic_frmtimesun.Time);
                            j.Add("ToTime", tpic_totimesun.Time);
                            ja.Add(j);
                        }
                        // The added Sunday slot depends on st_plusclkaddSu.
                        if (st_plusclkaddSu.IsVisible == true)
                        {
                            // Zero test on the added Sunday pickers (Ad_Su).
                            if (tpic_frmtimeAd_Su.Time.Hours != 0 || tpic_frmtimeAd_Su.Time.Minutes != 0 || tpic_totimeAd_Su.Time.Hours != 0 || tpic_totimeAd_Su.Time.Minutes != 0)
                            {
                                JObject j = new JObject();
                                j.Add("DayId", IsSunday);
                                j.Add("DocplaceOfPracticeDaysId", 0);
                                if (IsNavigation == "Edit")
                                    j.Add("DocplaceOfPracticeId", PoPracticeID);//edit shud be poPID
                                else
                                    j.Add("DocplaceOfPracticeId", placeofpracID);
                                j.Add("Createdby", ApiConstants.LoginDoctorID);
                                j.Add("Updatedby", ApiConstants.LoginDoctorID);
                                j.Add("FromTime", tpic_frmtimeAd_Su.Time);
                                // Added Sunday slot times.
                                j.Add("ToTime", tpic_totimeAd_Su.Time);
                                // At most the fourteenth and final staged row.
                                ja.Add(j);
                            }
                        }
                    }
                }

                // The copy starts only after every day has been built, so the shared list gets
                // either all of this call's rows or, if building failed, none of them.
                int i = 0;
                // Order is kept: index 0 is the earliest selected day's first row. An empty array,
                // such as when no day is selected or every pair is 00:00, skips the loop and adds
                // nothing.
                while (i < ja.Count)
                {
                    // The list is not cleared here, so each call adds onto whatever
                    // JarrObjDaysList already holds, and a second call adds every row again.
                    JarrObjDaysList.Add(ja[i]);
                    i++;
                }
            }
            catch (Exception ex)
            {

                // An exception from any picker read or Add call lands here and ends processing.
                // Rows already in ja are dropped with it because the copy loop is never reached,
                // and execution continues to the return below.
                ex.Message.ToString();
            }
            // The rows themselves leave this method only through JarrObjDaysList. The return value
            // is the local flag declared at the start.
            return value;
        }
    }
}

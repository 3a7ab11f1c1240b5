/*
 * Attaches tap handlers that show or hide extra timing rows on the place-of-practice page, and
 * loads the logged-in doctor's places of practice into lv_practiceList. ShowExTimings only
 * registers handlers. Each handler swaps an icon for its panel and enables or disables that
 * panel's two pickers, depending on shared page state: the Is<Day> strings or the seven day
 * switches. GetPlaceofPracticeDetailsfromDB fetches practices and their days through
 * DoctorinfoDBServices and builds a comma-joined Days string for each practice. It then sorts the
 * list by highest id first, binds it, picks a selection from PoPracticeID and passes that id to
 * GetPlcPracticetDetailsDb. PracticeList_ItemSelected keeps PoPracticeID in step with the user's
 * later selections, which is what lets a reload keep the same row selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        /// <summary>
        /// ShowExTimings sets no visibility itself and only adds TapGestureRecognizers, so the
        /// initial state of icons, panels and pickers comes from elsewhere. Each call adds more
        /// recognizers to the same controls, so calling it twice makes a single tap run each
        /// handler twice.
        /// </summary>
        public void ShowExTimings()
        {
            imv_plusiconmo.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // Monday opener: the icon is hidden and its panel shown whatever the day
                    // string holds. The two pickers become usable only when IsMonday is non-empty;
                    // an empty IsMonday leaves the panel visible with both pickers disabled.
                    imv_plusiconmo.IsVisible = false;
                    st_plusclkaddM.IsVisible = true;
                    if (IsMonday != "")
                    {
                        tpic_frmtimeAd_M.IsEnabled = true;
                        tpic_totimeAd_M.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_M.IsEnabled = false;
                        tpic_totimeAd_M.IsEnabled = false;
                    }
                })
            });
            // Tuesday through Sunday repeat the Monday pattern, each with its own opener, panel,
            // Is<Day> string and picker pair. These openers are the imv_eyeicon* controls, while
            // Monday's opener is imv_plusiconmo.
            imv_eyeicontu.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    imv_eyeicontu.IsVisible = false;
                    st_plusclkaddTu.IsVisible = true;
                    if (IsTuesday != "")
                    {
                        tpic_frmtimeAd_Tu.IsEnabled = true;
                        tpic_totimeAd_Tu.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_Tu.IsEnabled = false;
                        tpic_totimeAd_Tu.IsEnabled = false;
                    }
                })
            });
            imv_eyeiconwe.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    imv_eyeiconwe.IsVisible = false;
                    st_plusclkaddW.IsVisible = true;
                    if (Iswednesday != "")
                    {
                        tpic_frmtimeAd_W.IsEnabled = true;
                        tpic_totimeAd_W.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_W.IsEnabled = false;
                        tpic_totimeAd_W.IsEnabled = false;
                    }
                })
            });
            imv_eyeiconthru.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    imv_eyeiconthru.IsVisible = false;
                    st_plusclkaddTh.IsVisible = true;
                    if (IsThursday != "")
                    {
                        tpic_frmtimeAd_Th.IsEnabled = true;
                        tpic_totimeAd_Th.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_Th.IsEnabled = false;
                        tpic_totimeAd_Th.IsEnabled = false;
                    }
                })
            });
            imv_eyeiconfri.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    imv_eyeiconfri.IsVisible = false;
                    st_plusclkaddF.IsVisible = true;
                    if (IsFriday != "")
                    {
                        tpic_frmtimeAd_Fr.IsEnabled = true;
                        tpic_totimeAd_Fr.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_Fr.IsEnabled = false;
                        tpic_totimeAd_Fr.IsEnabled = false;
                    }
                })
            });
            imv_eyeiconsat.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    imv_eyeiconsat.IsVisible = false;
                    st_plusclkaddSa.IsVisible = true;
                    if (IsSaturday != "")
                    {
                        tpic_frmtimeAd_Sa.IsEnabled = true;
                        tpic_totimeAd_Sa.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_Sa.IsEnabled = false;
                        tpic_totimeAd_Sa.IsEnabled = false;
                    }
                })
            });
            imv_eyeiconsun.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    imv_eyeiconsun.IsVisible = false;
                    st_plusclkaddSu.IsVisible = true;
                    if (IsSunday != "")
                    {
                        tpic_frmtimeAd_Su.IsEnabled = true;
                        tpic_totimeAd_Su.IsEnabled = true;
                    }
                    else
                    {
                        tpic_frmtimeAd_Su.IsEnabled = false;
                        tpic_totimeAd_Su.IsEnabled = false;
                    }
                })
            });
            imv_plusiconall.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // The all-days panel always opens, but its shared pickers are enabled only if
                    // at least one of the seven day switches is toggled on. With no switch on, the
                    // pickers keep their previous enabled state, which is disabled after an undo.
                    imv_plusiconall.IsVisible = false;
                    Gd_Extimings.IsVisible = true;
                    if (monSwth.IsToggled == true || tuesswth.IsToggled == true || wedswth.IsToggled == true || thrsSwth.IsToggled == true || friSwth.IsToggled == true || satSwth.IsToggled == true || sunSwth.IsToggled == true)
                    {
                        tpic_frmtimeex.IsEnabled = true;
                        tpic_totimeex.IsEnabled = true;
                    }
                })
            });
            imv_undoAddall.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // Reverses the all-days opener and always disables both shared pickers, so the
                    // next open checks the switches again.
                    Gd_Extimings.IsVisible = false;
                    imv_plusiconall.IsVisible = true;
                    tpic_frmtimeex.IsEnabled = false;
                    tpic_totimeex.IsEnabled = false;
                })
            });
            imv_undoAddIndiMo.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // Each per-day undo closes the panel, restores the opener icon and disables
                    // both pickers without checking the day string. Reopening runs the Is<Day>
                    // check again, so a day string filled in between is picked up.
                    st_plusclkaddM.IsVisible = false;
                    imv_plusiconmo.IsVisible = true;
                    tpic_frmtimeAd_M.IsEnabled = false;
                    tpic_totimeAd_M.IsEnabled = false;
                })
            });
            imv_undoAddIndiTu.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddTu.IsVisible = false;
                    imv_eyeicontu.IsVisible = true;
                    tpic_frmtimeAd_Tu.IsEnabled = false;
                    tpic_totimeAd_Tu.IsEnabled = false;
                })
            });
            imv_undoAddIndiWe.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddW.IsVisible = false;
                    imv_eyeiconwe.IsVisible = true;
                    tpic_frmtimeAd_W.IsEnabled = false;
                    tpic_totimeAd_W.IsEnabled = false;
                })
            });
            imv_undoAddIndiThr.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddTh.IsVisible = false;
                    imv_eyeiconthru.IsVisible = true;
                    tpic_frmtimeAd_Th.IsEnabled = false;
                    tpic_totimeAd_Th.IsEnabled = false;
                })
            });
            imv_undoAddIndiFr.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddF.IsVisible = false;
                    imv_eyeiconfri.IsVisible = true;
                    tpic_frmtimeAd_Fr.IsEnabled = false;
                    tpic_totimeAd_Fr.IsEnabled = false;
                })
            });
            imv_undoAddIndiFr.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddF.IsVisible = false;
                    imv_eyeiconfri.IsVisible = true;
                    tpic_frmtimeAd_Fr.IsEnabled = false;
                    tpic_totimeAd_Fr.IsEnabled = false;
                })
            });
            imv_undoAddIndiSa.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddSa.IsVisible = false;
                    imv_eyeiconsat.IsVisible = true;
                    tpic_frmtimeAd_Sa.IsEnabled = false;
                    tpic_totimeAd_Sa.IsEnabled = false;
                })
            });
            imv_undoAddIndiSu.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    st_plusclkaddSu.IsVisible = false;
                    imv_eyeiconsun.IsVisible = true;
                    tpic_frmtimeAd_Su.IsEnabled = false;
                    tpic_totimeAd_Su.IsEnabled = false;
                })
            });
        }

        #region DB Operations
        #region Get Place of Practice Details from DataBase
        /// <summary>
        /// Because the method is async void, callers cannot await it or see its exceptions. Any
        /// exception from the awaited database calls or the list handling is caught below and its
        /// message kept only in a local variable. Nothing happens at all when LoginDoctorID is zero
        /// or negative.
        /// </summary>
        public async void GetPlaceofPracticeDetailsfromDB()
        {
            try
            {
                if (PCLUtils.ApiConstants.LoginDoctorID > 0)
                {
                    // Replaces the page-level PracticeDetails list. Later selection logic reads
                    // that field, and so does PracticeList_ItemSelected indirectly through the
                    // bound ItemsSource.
                    PracticeDetails = await DoctorinfoDBServices.GetDoctorPlcPracticeDetails(PCLUtils.ApiConstants.LoginDoctorID);
                    if (PracticeDetails.Count > 0)
                    {
                        foreach (doctorplaceofpractice item in PracticeDetails)
                        {
                            // PracticeDaysDetails is a page field reassigned for every practice,
                            // so after the loop it holds only the last practice's day rows.
                            PracticeDaysDetails = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(item.DocplaceOfPracticeId);
                            // days is rebuilt from empty for every practice. Each weekday
                            // contributes at most one symbol, in Monday-to-Sunday order, whatever
                            // order the rows came in. For example, rows with DaySymbol "Wed" and
                            // "Mon" give "Mon,Wed"; no rows gives "".
                            string days = "";
                            // StartsWith here is case-sensitive, so "Mon" matches "Mon" or
                            // "Monday" but not "mon". When several rows match, only the first
                            // one's full DaySymbol is used.
                            var Monday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Mon")).ToList();
                            if (Monday.Count >= 1)
                            {
                                if (days == "")
                                    days = Monday[0].DaySymbol;
                                else
                                    days = days + "," + Monday[0].DaySymbol;
                            }
                            var Tuesday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Tue")).ToList();
                            if (Tuesday.Count >= 1)
                            {
                                if (days == "")
                                    days = Tuesday[0].DaySymbol;
                                else
                                    days = days + "," + Tuesday[0].DaySymbol;
                            }
                            var Wednesday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Wed")).ToList();
                            if (Wednesday.Count >= 1)
                            {
                                if (days == "")
                                    days = Wednesday[0].DaySymbol;
                                else
                                    days = days + "," + Wednesday[0].DaySymbol;
                            }
                            var Thursday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Thu")).ToList();
                            if (Thursday.Count >= 1)
                            {
                                if (days == "")
                                    days = Thursday[0].DaySymbol;
                                else
                                    days = days + "," + Thursday[0].DaySymbol;
                            }
                            var Friday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Fri")).ToList();
                            if (Friday.Count >= 1)
                            {
                                if (days == "")
                                    days = Friday[0].DaySymbol;
                                else
                                    days = days + "," + Friday[0].DaySymbol;
                            }
                            var Saturday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Sat")).ToList();
                            if (Saturday.Count >= 1)
                            {
                                if (days == "")
                                    days = Saturday[0].DaySymbol;
                                else
                                    days = days + "," + Saturday[0].DaySymbol;
                            }
                            var Sunday = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Sun")).ToList();
                            if (Sunday.Count >= 1)
                            {
                                if (days == "")
                                    days = Sunday[0].DaySymbol;
                                else
                                    days = days + "," + Sunday[0].DaySymbol;
                            }
                            // The joined string is stored on the practice object itself, so the
                            // list rows bound to PracticeDetails can show it.
                            item.Days = days; /*Set Days*/
                        }
                        lv_practiceList.IsVisible = true;
                        lv_practiceList.IsEnabled = true;
                        // Sorting runs after Days is filled and produces a new list, which becomes
                        // both the field and the ItemsSource. Index 0 therefore holds the highest
                        // id: ids 3, 7, 5 become 7, 5, 3.
                        PracticeDetails = PracticeDetails.OrderByDescending(x => x.DocplaceOfPracticeId).ToList();
                        lv_practiceList.ItemsSource = PracticeDetails;
                        // Selection rule: a positive PoPracticeID is kept if that id is still in
                        // the list; otherwise, or when none is set, the first row (highest id) is
                        // selected. For example, PoPracticeID 5 with ids 7 and 3 selects 7.
                        if (PoPracticeID > 0)
                        {
                            var res1 = PracticeDetails.Where(x => x.DocplaceOfPracticeId == PoPracticeID).ToList();
                            if (res1.Count > 0)
                            {
                                PoPracticeID = res1[0].DocplaceOfPracticeId;
                                lv_practiceList.SelectedItem = res1?.FirstOrDefault();
                            }
                            else
                            {
                                PoPracticeID = PracticeDetails[0].DocplaceOfPracticeId;
                                lv_practiceList.SelectedItem = PracticeDetails?.FirstOrDefault();
                            }
                        }
                        else
                        {
                            if (PracticeDetails.Count > 0)
                            {
                                PoPracticeID = PracticeDetails[0].DocplaceOfPracticeId;
                                lv_practiceList.SelectedItem = PracticeDetails?.FirstOrDefault();
                            }
                        }
                        // Reached only when the list is non-empty, so PoPracticeID always holds an
                        // id present in PracticeDetails at this point. The explicit call loads
                        // that practice's details rather than relying on the selection event.
                        GetPlcPracticetDetailsDb(PoPracticeID);
                        // Removing before adding keeps this method from stacking duplicate
                        // subscriptions across reloads. Removing a handler that is not attached
                        // does nothing.
                        lv_practiceList.ItemSelected -= PracticeList_ItemSelected;
                        lv_practiceList.ItemSelected += PracticeList_ItemSelected;
                    }
                    else
                    {
                        // When the doctor has no practices, the list is bound to an empty
                        // collection and the page moves on to the doctor profile with IsNavigation
                        // set to "View".
                        PracticeDetails = new List<doctorplaceofpractice>();
                        lv_practiceList.ItemsSource = PracticeDetails;
                        IsNavigation = "View";
                        GotoDoctorProfile();
                    }
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Runs on user selection once GetPlaceofPracticeDetailsfromDB has subscribed it.
        /// </summary>
        private void PracticeList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var s = e.SelectedItem as doctorplaceofpractice;
            // SelectedItem is null when the selection is cleared, and that case is skipped so
            // PoPracticeID keeps its last value.
            if (e.SelectedItem != null)
            {
                // Storing the id here makes the selection survive a later reload through the rule
                // in GetPlaceofPracticeDetailsfromDB that keeps an existing PoPracticeID.
                PoPracticeID = s.DocplaceOfPracticeId;
                GetPlcPracticetDetailsDb(PoPracticeID);
            }
        }
        #endregion
    }
}

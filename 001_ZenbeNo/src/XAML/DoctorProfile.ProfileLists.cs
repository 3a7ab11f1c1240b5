/*
 * Loads the logged-in doctor's profile sections (places of practice, social links, qualifications,
 * experience, specializations, hospital associations) from the local database services and binds
 * them to the page's list views and labels. Most loaders follow one pattern: raise the busy flags,
 * read rows for ApiConstants.LoginDoctorID, sort newest-first by descending id, optionally trim to
 * three rows behind a "more" button, size the list from the row count, attach a selection handler
 * and drop the busy flags. Each selection handler opens a modal detail page in "View" mode for the
 * tapped row's id and then clears the selection. The loaders are async void, so callers cannot
 * await them or see their exceptions. They share page-level fields such as PracticeDetails, isBusy
 * and isStatus with the rest of the partial class.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills the place-of-practice list and builds each place's working-days text before
        /// display. The outer catch turns any failure, including one from a database call or a null
        /// field, into a silent reset of the busy flags.
        /// </summary>
        public async void GetPlaceofPracticeDetailsfromDB()
        {
            try
            {
                // Both flags are raised before the first await, and every exit path below lowers
                // them again. Each change is followed by a notification under the name IsBusy.
                isBusy = true;
                OnPropertyChanged("IsBusy");

                isStatus = true;
                OnPropertyChanged("IsBusy");

                // No logged-in doctor (id zero or below) means nothing is read and the list keeps
                // whatever it showed before; only the flags are reset.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    PracticeDetails = await DoctorinfoDBServices.GetDoctorPlcPracticeDetails(ApiConstants.LoginDoctorID);

                    if (PracticeDetails.Count > 0)
                    {
                        foreach (var item in PracticeDetails)
                        {
                            // One extra query per place, so N places cost N+1 database reads.
                            // PracticeDaysDetails is overwritten on each pass and ends up holding
                            // the last place's days.
                            PracticeDaysDetails = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(item.DocplaceOfPracticeId);
                            // The seven blocks below build a comma-separated day list in fixed
                            // Monday-to-Sunday order, whatever order the rows come back in. Only
                            // the first matching row per day is used, so duplicates collapse. For
                            // example, rows "Wed", "Mon", "Wed" give "Mon,Wed". A place with no
                            // day rows gets an empty string.
                            var Dayssymsol = "";
                            // StartsWith here is case-sensitive, so a symbol such as "mon" or
                            // "MON" is not matched and drops out of the text. The stored DaySymbol
                            // itself is copied, not the prefix, so "Monday" stays "Monday".
                            var mon = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Mon")).ToList();
                            if (mon.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = mon[0].DaySymbol;
                                }
                                else
                                {
                                    // Joining with a char yields a comma with no space, e.g.
                                    // "Mon,Tue".
                                    Dayssymsol = Dayssymsol + ',' + mon[0].DaySymbol;
                                }

                            }
                            var tue = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Tue")).ToList();
                            if (tue.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = tue[0].DaySymbol;
                                }
                                else
                                {
                                    Dayssymsol = Dayssymsol + ',' + tue[0].DaySymbol;
                                }
                            }
                            var wed = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Wed")).ToList();
                            if (wed.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = wed[0].DaySymbol;
                                }
                                else
                                {
                                    Dayssymsol = Dayssymsol + ',' + wed[0].DaySymbol;
                                }
                            }
                            var thu = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Thu")).ToList();
                            if (thu.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = thu[0].DaySymbol;
                                }
                                else
                                {
                                    Dayssymsol = Dayssymsol + ',' + thu[0].DaySymbol;
                                }
                            }
                            var fri = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Fri")).ToList();
                            if (fri.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = fri[0].DaySymbol;
                                }
                                else
                                {
                                    Dayssymsol = Dayssymsol + ',' + fri[0].DaySymbol;
                                }
                            }
                            var sat = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Sat")).ToList();
                            if (sat.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = sat[0].DaySymbol;
                                }
                                else
                                {
                                    Dayssymsol = Dayssymsol + ',' + sat[0].DaySymbol;
                                }
                            }
                            var sun = PracticeDaysDetails.Where(x => x.DaySymbol.StartsWith("Sun")).ToList();
                            if (sun.Count >= 1)
                            {
                                if (Dayssymsol == "")
                                {
                                    Dayssymsol = sun[0].DaySymbol;
                                }
                                else
                                {
                                    Dayssymsol = Dayssymsol + ',' + sun[0].DaySymbol;
                                }
                            }
                            // Days is written onto the in-memory row objects only. The list binds
                            // to these same objects after sorting and trimming, so the text
                            // appears in the UI.
                            item.Days = Dayssymsol;
                        }
                        lv_practiceList.IsVisible = true;
                        lv_practiceList.IsEnabled = true;
                        // Sorting happens after the days text is built, so it does not affect the
                        // text. Descending id puts the highest id, usually the latest added, at
                        // the top.
                        PracticeDetails = PracticeDetails.OrderByDescending(x => x.DocplaceOfPracticeId).ToList();

                        List<doctorplaceofpractice> supplist = new List<doctorplaceofpractice>();
                        // More than three places shows the "more" button and only the first three
                        // after sorting. Exactly three or fewer are shown in full with the button
                        // hidden.
                        if (PracticeDetails.Count > 3)
                        {
                            btn_practicemore.IsVisible = true;
                            // If taking the first three throws, the code falls back to showing
                            // every row rather than an empty list.
                            try
                            {
                                supplist = PracticeDetails.Take(3).ToList();
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                supplist = PracticeDetails;
                            }

                        }
                        else
                        {
                            btn_practicemore.IsVisible = false;
                            supplist = PracticeDetails;
                        }

                        // Height is set explicitly from the row count. Tablet: 180 per row, so 3
                        // rows give 540. Phone: the list gets 110 per row and the enclosing frame
                        // 130 per row, so 3 rows give 330 and 390. The frame height is left
                        // untouched on tablets.
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            lv_practiceList.HeightRequest = (supplist.Count * 170) + (supplist.Count * 10);
                        }
                        else
                        {
                            lv_practiceList.HeightRequest = (supplist.Count * 100) + (supplist.Count * 10);
                            frm_poprac.HeightRequest = (supplist.Count * 110) + (supplist.Count * 20);
                        }

                        // Only the trimmed list is shown; PracticeDetails keeps the full sorted
                        // list for anything else on the page that reads it.
                        lv_practiceList.ItemsSource = supplist;
                        // Removing before adding keeps exactly one subscription, so reloading the
                        // section does not open the detail page several times per tap.
                        lv_practiceList.ItemSelected -= PracticeList_ItemSelected;
                        lv_practiceList.ItemSelected += PracticeList_ItemSelected;
                    }
                    else
                    {
                        // With no places the button is hidden and the list is bound to a new empty
                        // list. The list's height is not reset here.
                        btn_practicemore.IsVisible = false;


                        PracticeDetails = new List<doctorplaceofpractice>();
                        lv_practiceList.ItemsSource = PracticeDetails;
                    }
                    isBusy = false;
                    OnPropertyChanged("IsBusy");
                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // The exception is discarded; the only visible effect of a failure is that the
                // busy indicator goes away.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");

                isStatus = false;
                OnPropertyChanged("IsBusy");
            }

        }

        /// <summary>
        /// Opens the tapped place in a modal detail page in "View" mode, wrapped in a
        /// NavigationPage so it gets its own navigation bar.
        /// </summary>
        void PracticeList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorplaceofpractice;
            // Setting SelectedItem to null below raises ItemSelected again with a null item; this
            // check makes that second call do nothing.
            if (e.SelectedItem != null)
            {
                var itemid = item.DocplaceOfPracticeId;
                var type = "View";
                // PushModalAsync is not awaited, so the selection is cleared right after
                // navigation starts rather than after the page appears. Animation is turned off.
                Navigation.PushModalAsync(new NavigationPage(new AddPlaceofPracticeDetails(itemid, type)), false);


                // Clearing the selection lets the same row be tapped again later; a selected row
                // does not raise ItemSelected a second time.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {

                    ex.Message.ToString();
                }

            }
        }

        /// <summary>
        /// Fills the three social-link labels from the doctor's social network rows. Unlike the
        /// other loaders it does not touch the busy flags and has no catch.
        /// </summary>
        public async void GetDoctorNetworkDetailsDb()
        {
            // The profile rows are read only to check that at least one exists; with none, no URL
            // label is filled even when social rows are present.
            ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ApiConstants.LoginDoctorID > 0)
            {
                SocialNetDetails = await DoctorinfoDBServices.GetDocSociDetails(ApiConstants.LoginDoctorID);
                foreach (var item in SocialNetDetails)
                {
                    if (ProfileDetails.Count > 0)
                    {
                        // Matching uses case-sensitive Contains on these exact spellings
                        // ("facebook", "Linkedin", "Twitter"), so a name spelled with other letter
                        // case sets no label. If several rows match one network, the last one read
                        // wins.
                        if (item.SocialNetworkName.Contains("facebook"))
                        {
                            view_fburlna.Text = item.Url;
                        }
                        if (item.SocialNetworkName.Contains("Linkedin"))
                        {
                            view_linkurlna.Text = item.Url;
                        }
                        if (item.SocialNetworkName.Contains("Twitter"))
                        {
                            view_twiurlna.Text = item.Url;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same pattern as the place-of-practice loader, applied to qualification rows, without the
        /// days text.
        /// </summary>
        public async void GetQualificationDetailsfromDB()
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");

                isStatus = true;
                OnPropertyChanged("IsBusy");

                if (ApiConstants.LoginDoctorID > 0)
                {
                    QualificationDetails = await DoctorinfoDBServices.GetDocQualiDetails(ApiConstants.LoginDoctorID);

                    if (QualificationDetails.Count > 0)
                    {
                        // Newest first by descending qualification id, before trimming, so the
                        // three shown are the three highest ids.
                        QualificationDetails = QualificationDetails.OrderByDescending(x => x.DoctorQualificationID).ToList();
                        List<doctorqualificationdetails> supplist = new List<doctorqualificationdetails>();
                        // More than three rows: show the "more" button and the first three.
                        // Otherwise show all rows and hide the button.
                        if (QualificationDetails.Count > 3)
                        {
                            btn_qualimore.IsVisible = true;
                            // Falls back to the whole list if taking three throws.
                            try
                            {
                                supplist = QualificationDetails.Take(3).ToList();
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                supplist = QualificationDetails;
                            }
                        }
                        else
                        {
                            btn_qualimore.IsVisible = false;
                            supplist = QualificationDetails;
                        }


                        // Tablet: 95 per row. Phone: list 75 per row and frame 83 per row, so 2
                        // rows give 150 and 166. The frame is not resized on tablets.
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            lv_qualifiList.HeightRequest = (supplist.Count * 85) + (supplist.Count * 10);
                        }
                        else
                        {
                            lv_qualifiList.HeightRequest = (supplist.Count * 65) + (supplist.Count * 10);
                            frm_Qualif.HeightRequest = (supplist.Count * 63) + (supplist.Count * 20);
                        }
                        lv_qualifiList.ItemsSource = supplist;
                        // Remove-then-add keeps a single handler across repeated loads.
                        lv_qualifiList.ItemSelected -= QualifiList_ItemSelected;
                        lv_qualifiList.ItemSelected += QualifiList_ItemSelected;
                    }
                    else
                    {
                        // No rows: hide the button and bind an empty list; heights stay as they
                        // were.
                        btn_qualimore.IsVisible = false;

                        QualificationDetails = new List<doctorqualificationdetails>();
                        lv_qualifiList.ItemsSource = QualificationDetails;
                    }

                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    // Without a logged-in doctor nothing is loaded, and the flags are still
                    // lowered.
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed; only the flags are reset.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");

                isStatus = false;
                OnPropertyChanged("IsBusy");
            }

        }
        /// <summary>
        /// Opens the tapped qualification in "View" mode; the null check skips the event raised
        /// when the selection is cleared.
        /// </summary>
        void QualifiList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorqualificationdetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.DoctorQualificationID;
                var type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddQualificationDetails(itemid, type)), false);


                // Clears the selection so the same row can be tapped again.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {

                    ex.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Loads experience rows. Unlike qualifications and specializations, every row is shown,
        /// with no "more" button and no tablet/phone branch.
        /// </summary>
        public async void GetExperienceDetailsfromDB()
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");

                isStatus = true;
                OnPropertyChanged("IsBusy");

                if (ApiConstants.LoginDoctorID > 0)
                {
                    ExperienceDetails = await DoctorinfoDBServices.GetDocExperDetails(ApiConstants.LoginDoctorID);

                    if (ExperienceDetails.Count > 0)
                    {
                        // Newest first by descending experience id.
                        ExperienceDetails = ExperienceDetails.OrderByDescending(x => x.DoctorExperienceID).ToList();

                        // 70 per row for all rows, whatever the device, so 5 rows give 350.
                        lv_experiList.HeightRequest = (ExperienceDetails.Count * 60) + (ExperienceDetails.Count * 10);
                        lv_experiList.ItemsSource = ExperienceDetails;
                        // Remove-then-add keeps exactly one subscription.
                        lv_experiList.ItemSelected -= ExperiList_ItemSelected;
                        lv_experiList.ItemSelected += ExperiList_ItemSelected;
                    }
                    else
                    {
                        // An empty result binds an empty list; the height is not reset.
                        ExperienceDetails = new List<doctorexperiencedetails>();
                        lv_experiList.ItemsSource = ExperienceDetails;
                    }

                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    // No logged-in doctor: nothing is read, only the flags are reset.
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed and the busy indicator is cleared.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");

                isStatus = false;
                OnPropertyChanged("IsBusy");
            }

        }
        /// <summary>
        /// Opens the tapped experience row in "View" mode, ignoring the null selection raised when
        /// the selection is cleared.
        /// </summary>
        void ExperiList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorexperiencedetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.DoctorExperienceID;
                var type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddExperienceDetails(itemid, type)), false);

                // Resets the selection so the row can be chosen again.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {

                    ex.Message.ToString();
                }
            }
        }


        /// <summary>
        /// Same flow and sizing as the qualification loader, applied to specialization rows and
        /// their own list, button and frame.
        /// </summary>
        public async void GetSpecializationDetailsfromDB()
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");

                isStatus = true;
                OnPropertyChanged("IsBusy");

                if (ApiConstants.LoginDoctorID > 0)
                {
                    SpecializationDetails = await DoctorinfoDBServices.GetDocSpecialiDetails(ApiConstants.LoginDoctorID);

                    if (SpecializationDetails.Count > 0)
                    {
                        // Newest first by descending specialization id, so the trimmed view keeps
                        // the three highest ids.
                        SpecializationDetails = SpecializationDetails.OrderByDescending(x => x.DoctorSpecializationID).ToList();
                        List<doctorspecializationdetails> supplist = new List<doctorspecializationdetails>();
                        // More than three rows: show the button and three rows. Otherwise show all
                        // rows and hide the button.
                        if (SpecializationDetails.Count > 3)
                        {
                            btn_specialmore.IsVisible = true;
                            // Falls back to the full list if trimming throws.
                            try
                            {
                                supplist = SpecializationDetails.Take(3).ToList();
                            }
                            catch (Exception ex)
                            {

                                ex.Message.ToString();
                                supplist = SpecializationDetails;
                            }

                        }
                        else
                        {
                            btn_specialmore.IsVisible = false;
                            supplist = SpecializationDetails;
                        }

                        // Tablet: 95 per row. Phone: list 75 and frame 83 per row, so 1 row gives
                        // 75 and 83.
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            lv_specialiList.HeightRequest = (supplist.Count * 85) + (supplist.Count * 10);
                        }
                        else
                        {
                            lv_specialiList.HeightRequest = (supplist.Count * 65) + (supplist.Count * 10);
                            frm_speciz.HeightRequest = (supplist.Count * 63) + (supplist.Count * 20);
                        }
                        lv_specialiList.ItemsSource = supplist;
                        // Remove-then-add avoids stacking handlers when the section is reloaded.
                        lv_specialiList.ItemSelected -= SpeciaList_ItemSelected;
                        lv_specialiList.ItemSelected += SpeciaList_ItemSelected;
                    }
                    else
                    {
                        // No rows: hide the button and show an empty list.
                        btn_specialmore.IsVisible = false;


                        SpecializationDetails = new List<doctorspecializationdetails>();
                        lv_specialiList.ItemsSource = SpecializationDetails;
                    }
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    // Skips loading when no doctor is logged in but still lowers the flags.
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // Any failure is swallowed and the flags are lowered.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");

                isStatus = false;
                OnPropertyChanged("IsBusy");
            }

        }
        /// <summary>
        /// Opens the tapped specialization in "View" mode, once per real selection.
        /// </summary>
        void SpeciaList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorspecializationdetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.DoctorSpecializationID;
                var type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddSpecializationDetails(itemid, type)), false);

                // Clearing the selection lets the same row be tapped again.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {

                    ex.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Loads hospital associations. Like experience, all rows are shown with no trimming, no
        /// "more" button and no device branch.
        /// </summary>
        public async void GetHospitalDetailsfromDB()
        {
            try
            {
                isBusy = true;
                OnPropertyChanged("IsBusy");

                isStatus = true;
                OnPropertyChanged("IsBusy");

                if (ApiConstants.LoginDoctorID > 0)
                {
                    HospitalDetails = await DoctorinfoDBServices.GetDocHosAssocDetails(ApiConstants.LoginDoctorID);

                    if (HospitalDetails.Count > 0)
                    {
                        // Newest first by descending association id, then 70 per row, so 4 rows
                        // give 280.
                        HospitalDetails = HospitalDetails.OrderByDescending(x => x.DoctorHospitalAssociationID).ToList();
                        lv_hospclinList.HeightRequest = (HospitalDetails.Count * 60) + (HospitalDetails.Count * 10);
                        lv_hospclinList.ItemsSource = HospitalDetails;
                        // Remove-then-add keeps one handler across reloads.
                        lv_hospclinList.ItemSelected -= HospitalList_ItemSelected;
                        lv_hospclinList.ItemSelected += HospitalList_ItemSelected;
                    }
                    else
                    {
                        // An empty result binds an empty list; the height is not reset.
                        HospitalDetails = new List<doctorhospassocdetails>();
                        lv_hospclinList.ItemsSource = HospitalDetails;
                    }
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
                else
                {
                    // No logged-in doctor: only the flags are reset.
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                    isStatus = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // Errors are discarded; the busy indicator is still cleared.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");

                isStatus = false;
                OnPropertyChanged("IsBusy");
            }

        }
        /// <summary>
        /// Opens the tapped hospital association in "View" mode, ignoring the null event raised
        /// when the selection is cleared.
        /// </summary>
        void HospitalList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorhospassocdetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.DoctorHospitalAssociationID;
                var type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddHospitalDetails(itemid, type)), false);

                // Resets the selection so the same association can be opened again.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {

                    ex.Message.ToString();
                }
            }
        }
    }
}

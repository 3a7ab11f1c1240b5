/*
 * Loads a patient's active discussion threads from the local database and shows up to five of them
 * in the dashboard's active-discussion list, hiding the inactive-discussion views. Two nearly
 * identical loaders do this. Their results differ only when no threads come back:
 * GetActiveDiscussionfromDb shows lbl_noacdiscu and GetActiveDiscusfromDb hides it. Each loader
 * raises the busy flag, fetches rows into ActiveThreadList, formats each row's last-update text
 * and sets its badge and close flags. It then sorts the list newest first, binds the first page
 * and stores the paging state in the static ApiConstants. Tapping a row copies it into a
 * threadslist and opens ThreadPostView modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        public int ThreadID = 0;
        /// <summary>
        /// Backing value for the busy indicator. Each loader sets it true before the query and
        /// false on both the success and exception paths, then raises a change notification under
        /// the name "IsBusy_v" so bindings to that name re-read it.
        /// </summary>
        bool isBusy_v = false;

        //Discussion Page
        public async void GetActiveDiscusfromDb(int id)
        {
            // Runs the same steps as GetActiveDiscussionfromDb except that an empty result hides
            // lbl_noacdiscu. Being async void, it returns to its caller at the first await, and
            // exceptions are handled by the catch below instead of reaching the caller.
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ActiveThreadList = await PatientsinfoDBServices.GetPatientThreadActiveDetails(id);
                if (ActiveThreadList.Count > 0)
                {
                    lv_inactdiscussionList.IsVisible = false;
                    lbl_noacdiscu.IsVisible = false;
                    lbl_noinadiscu.IsVisible = false;
                    gri_inactdis.IsVisible = false;
                    // Both list views are bound to an empty list first, so rows from an earlier
                    // load disappear while the per-row awaits below run; the active list gets its
                    // real page only after sorting.
                    var templist = new List<patientthreadslist>();
                    lv_inactdiscussionList.ItemsSource = templist;
                    lv_actdiscussionList.ItemsSource = templist;
                    gri_actdis.IsVisible = true;
                    lv_actdiscussionList.IsVisible = true;
                    lv_actdiscussionList.IsEnabled = true;
                    foreach (var item in ActiveThreadList)
                    {
                        // LastUpdated may use dashes or slashes, and ParseExact accepts either
                        // pattern. A value matching neither throws, which ends the whole load in
                        // the outer catch. A null provider means the current culture, so "/" in
                        // the pattern is that culture's date separator.
                        var date = DateTime.ParseExact(item.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                        string Final_Date = date.ToString("dd/MM/yyyy");
                        // The time is rendered as HH:mm and reparsed into a TimeSpan only to read
                        // the hour and minute parts.
                        var t = TimeSpan.Parse(date.ToString("HH:mm"));
                        int hour = t.Hours; // get hours property
                        int mins = t.Minutes; // get minutes property
                        string timePeriodString = "AM"; // time would be in AM unless some condition changes it
                        // Converts to 12-hour form: 00:30 becomes 12:30 AM, 12:10 keeps 12 and
                        // gets PM, 14:05 becomes 2 PM, and hours 1 to 11 stay AM.
                        if (hour == 0)
                        {
                            hour = 12;
                        }
                        else if (hour == 12)
                        {
                            timePeriodString = "PM";
                        }
                        else if (hour > 12)
                        {
                            hour -= 12;
                            timePeriodString = "PM";
                        }
                        // Both parts are padded to two digits, so 14:05 is shown as "02:05 PM" and
                        // 09:07 as "09:07 AM".
                        var Final_Time = string.Format("{0}:{1} {2}", hour.ToString().PadLeft(2, '0'), mins.ToString().PadLeft(2, '0'), timePeriodString);
                        // Formatting to dd/MM/yyyy and parsing back drops the time of day, so the
                        // comparison with DateTime.Today is by date only. Rows updated today show
                        // the clock time, and older rows show the day/month/year text.
                        if (DateTime.ParseExact(Final_Date, "dd/MM/yyyy", null) == DateTime.Today)
                        {
                            item.LastUpdateDateTime = Final_Time;
                        }
                        else
                        {
                            item.LastUpdateDateTime = Final_Date;
                        }
                        // TitleName is overwritten only for a non-empty Title; otherwise it keeps
                        // the value the row was loaded with.
                        if (item.Title != "" && item.Title != null)
                        {
                            item.TitleName = item.Title;
                        }
                        // One awaited lookup per row, run one after another, so load time grows
                        // with the number of threads. NewButtonVisible is set only when this
                        // lookup returns rows; when it returns none, the flag keeps its loaded
                        // value.
                        DoctorThreadList = await ThreadinfoDBServices.GetThreadDetailsByTitle(item.Title, item.ThreadID);
                        if (DoctorThreadList.Count > 0)
                        {
                            // Readstatus 1 shows the new badge, and both read-status updates for
                            // that thread are called without await.
                            if (item.Readstatus == 1)
                            {
                                UpdateReadstatus(item.ThreadID);
                                UpdateDoctorReadstatus(item.ThreadID);
                                item.NewButtonVisible = true;
                            }
                            else
                            {
                                item.NewButtonVisible = false;
                            }
                        }
                        // The close control is shown only for threads whose AssignToDoctor is
                        // nonzero.
                        if (item.AssignToDoctor == 0)
                        {
                            item.IsCloseVisible = false;
                        }
                        else
                        {
                            item.IsCloseVisible = true;
                        }
                    }
                    // OrderByDescending is lazy, so a row in the other date format throws inside
                    // ToList, and ActiveThreadList keeps its unsorted order. The slash format is
                    // tried next. A list mixing both formats throws again and ends up sorted by
                    // ThreadID alone. Rows with equal times put the higher ThreadID first.
                    try
                    {
                        ActiveThreadList = ActiveThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID).ToList();
                    }
                    catch (Exception ex)
                    {
                        var whocares_1 = ex.Message.ToString();
                        try
                        {
                            ActiveThreadList = ActiveThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID).ToList();
                        }
                        catch (Exception ex1)
                        {
                            var whocares_2 = ex1.Message.ToString();
                            ActiveThreadList = ActiveThreadList.OrderByDescending(x => x.ThreadID).ToList();
                        }
                    }

                    #region Active5pgination
                    var Ln_2 = ActiveThreadList.Count;
                    // Only the first page is shown, so the left arrow is always hidden. The right
                    // arrow appears only when more than five threads exist; for example, 7 threads
                    // show it and 5 do not.
                    if (ActiveThreadList.Count > 5)
                    {
                        imv_disleft.IsVisible = false;
                        imv_disright.IsVisible = true;
                    }
                    else
                    {
                        imv_disleft.IsVisible = false;
                        imv_disright.IsVisible = false;
                    }
                    var NewactList = new List<patientthreadslist>();
                    try
                    {
                        // The first page holds at most five rows; a shorter list is taken whole.
                        NewactList = ActiveThreadList.Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        var whocares = ex.Message.ToString();
                        NewactList = ActiveThreadList;
                    }
                    // Paging state is kept in static ApiConstants: DisCount 1 marks the first page
                    // and AcInDisCount holds the number of rows shown. The label therefore reads
                    // "1-5" for seven threads or "1-3" for three.
                    ApiConstants.DisCount = 1;
                    ApiConstants.AcInDisCount = NewactList.Count;
                    lbl_disnumber.Text = "1-" + ApiConstants.AcInDisCount;
                    // Each row gets 145 units (135 plus 10), so five rows request a height of 725
                    // and three rows 435.
                    lv_actdiscussionList.HeightRequest = NewactList.Count * 135 + NewactList.Count * 10;
                    lv_actdiscussionList.ItemsSource = NewactList;
                    // Removing the handler before adding it keeps exactly one
                    // ActiveThread_Selected subscription, however many times a loader runs.
                    lv_actdiscussionList.ItemSelected -= ActiveThread_Selected;
                    lv_actdiscussionList.ItemSelected += ActiveThread_Selected;
                    #endregion Active5pgination


                }
                else
                {
                    // With no active threads, both grids and the inactive list are hidden, the
                    // active list is bound to a new empty list, and lbl_noacdiscu stays hidden.
                    lbl_noacdiscu.IsVisible = false;
                    lbl_noinadiscu.IsVisible = false;
                    gri_inactdis.IsVisible = false;
                    gri_actdis.IsVisible = false;
                    lv_inactdiscussionList.IsVisible = false;
                    lv_actdiscussionList.IsVisible = true;
                    lv_actdiscussionList.IsEnabled = true;
                    ActiveThreadList = new List<patientthreadslist>();
                    lv_actdiscussionList.ItemsSource = ActiveThreadList;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Any failure lands here, including an unparseable LastUpdated or a failing query.
                // Only the busy flag is reset, so the views keep whatever state was set before the
                // throw.
                var whocares_5 = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        public async void GetActiveDiscussionfromDb(int id)
        {
            // The steps here duplicate GetActiveDiscusfromDb line for line, so a change to
            // formatting, badge rules, sorting or paging must be made in both loaders to keep
            // their output the same.
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ActiveThreadList = await PatientsinfoDBServices.GetPatientThreadActiveDetails(id);
                if (ActiveThreadList.Count > 0)
                {
                    lv_inactdiscussionList.IsVisible = false;
                    var templist = new List<patientthreadslist>();
                    lv_inactdiscussionList.ItemsSource = templist;
                    lv_actdiscussionList.ItemsSource = templist;
                    lbl_noacdiscu.IsVisible = false;
                    lbl_noinadiscu.IsVisible = false;
                    gri_inactdis.IsVisible = false;
                    gri_actdis.IsVisible = true;
                    lv_actdiscussionList.IsVisible = true;
                    lv_actdiscussionList.IsEnabled = true;
                    foreach (var item in ActiveThreadList)
                    {
                        // Same two accepted patterns as the first loader; a value matching neither
                        // aborts this load through the outer catch.
                        var date = DateTime.ParseExact(item.LastUpdated, new[] { "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss" }, null, System.Globalization.DateTimeStyles.None);
                        string Final_Date = date.ToString("dd/MM/yyyy");
                        var t = TimeSpan.Parse(date.ToString("HH:mm"));
                        int hour = t.Hours; // get hours property
                        int mins = t.Minutes; // get minutes property
                        string timePeriodString = "AM"; // time would be in AM unless some condition changes it
                        if (hour == 0)
                        {
                            hour = 12;
                        }
                        else if (hour == 12)
                        {
                            timePeriodString = "PM";
                        }
                        else if (hour > 12)
                        {
                            hour -= 12; // convert 24 hour time to 12 hour time
                            timePeriodString = "PM";
                        }
                        var Final_Time = string.Format("{0}:{1} {2}", hour.ToString().PadLeft(2, '0'), mins.ToString().PadLeft(2, '0'), timePeriodString);
                        // Today's rows get the 12-hour clock text and other rows the date text,
                        // the same display string ActiveThread_Selected later copies into Time.
                        if (DateTime.ParseExact(Final_Date, "dd/MM/yyyy", null) == DateTime.Today)
                        {
                            item.LastUpdateDateTime = Final_Time;
                        }
                        else
                        {
                            item.LastUpdateDateTime = Final_Date;
                        }
                        if (item.Title != "" && item.Title != null)
                        {
                            item.TitleName = item.Title;
                        }
                        // This lookup is also awaited per row; rows for which it returns nothing
                        // keep their loaded NewButtonVisible.
                        DoctorThreadList = await ThreadinfoDBServices.GetThreadDetailsByTitle(item.Title, item.ThreadID);
                        if (DoctorThreadList.Count > 0)
                        {
                            if (item.Readstatus == 1)
                            {
                                UpdateReadstatus(item.ThreadID);
                                UpdateDoctorReadstatus(item.ThreadID);
                                item.NewButtonVisible = true;
                            }
                            else
                            {
                                item.NewButtonVisible = false;
                            }
                        }
                        if (item.AssignToDoctor == 0)
                        {
                            item.IsCloseVisible = false;
                        }
                        else
                        {
                            item.IsCloseVisible = true;
                        }
                    }
                    try
                    {
                        // The dash pattern is tried first, then the slash pattern, then ThreadID
                        // alone, exactly as in the first loader.
                        ActiveThreadList = ActiveThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID).ToList();
                    }
                    catch (Exception ex)
                    {
                        var whocares_1 = ex.Message.ToString();
                        try
                        {
                            ActiveThreadList = ActiveThreadList.OrderByDescending(y => DateTime.ParseExact(y.LastUpdated, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.ThreadID).ToList();
                        }
                        catch (Exception ex1)
                        {
                            var whocares_2 = ex1.Message.ToString();
                            ActiveThreadList = ActiveThreadList.OrderByDescending(x => x.ThreadID).ToList();
                        }
                    }
                    #region Active5pgination
                    var Ln_2 = ActiveThreadList.Count;
                    // More than five threads reveal only the right arrow, because this always
                    // shows page one.
                    if (ActiveThreadList.Count > 5)
                    {
                        imv_disleft.IsVisible = false;
                        imv_disright.IsVisible = true;
                    }
                    else
                    {
                        imv_disleft.IsVisible = false;
                        imv_disright.IsVisible = false;
                    }
                    var NewactList = new List<patientthreadslist>();
                    try
                    {
                        NewactList = ActiveThreadList.Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        var whocares = ex.Message.ToString();
                        NewactList = ActiveThreadList;
                    }
                    // Resetting DisCount to 1 here returns paging to the first page on every
                    // reload.
                    ApiConstants.DisCount = 1;
                    ApiConstants.AcInDisCount = NewactList.Count;
                    lbl_disnumber.Text = "1-" + ApiConstants.AcInDisCount;
                    // The list height follows the page size at 145 units per row, for example 290
                    // for two rows.
                    lv_actdiscussionList.HeightRequest = NewactList.Count * 135 + NewactList.Count * 10;
                    lv_actdiscussionList.ItemsSource = NewactList;
                    lv_actdiscussionList.ItemSelected -= ActiveThread_Selected;
                    lv_actdiscussionList.ItemSelected += ActiveThread_Selected;
                    #endregion Active5pgination
                }
                else
                {
                    // Unlike the first loader, an empty result shows lbl_noacdiscu. The grids and
                    // the inactive list stay hidden, and the active list is bound to an empty
                    // list.
                    lbl_noinadiscu.IsVisible = false;
                    lv_inactdiscussionList.IsVisible = false;
                    gri_inactdis.IsVisible = false;
                    gri_actdis.IsVisible = false;
                    lv_actdiscussionList.IsVisible = true;
                    lv_actdiscussionList.IsEnabled = true;
                    lbl_noacdiscu.IsVisible = true;
                    ActiveThreadList = new List<patientthreadslist>();
                    lv_actdiscussionList.ItemsSource = ActiveThreadList;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                var whocares_5 = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// This handler fires for taps and again when SelectedItem is cleared below; the null check
        /// turns that second event into a no-op.
        /// </summary>
        void ActiveThread_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            // The row is read as patientthreadslist, the item type both loaders bind to the active
            // list.
            var SelectedThreadForEdit = e.SelectedItem as patientthreadslist;
            if (e.SelectedItem != null)
            {
                // The tapped row is copied field by field into a new threadslist for
                // ThreadPostView. Time receives the loader's display text (clock time for today,
                // date otherwise), not the raw LastUpdated value.
                var NewSelectedThreadForEdit = new threadslist();
                NewSelectedThreadForEdit.UserId = SelectedThreadForEdit.UserId;
                NewSelectedThreadForEdit.DoctorName = SelectedThreadForEdit.DoctorName;
                NewSelectedThreadForEdit.ActiveStatus = SelectedThreadForEdit.ActiveStatus;
                NewSelectedThreadForEdit.ActiveStatusName = SelectedThreadForEdit.ActiveStatusName;
                NewSelectedThreadForEdit.ForwardStatus = SelectedThreadForEdit.ForwardStatus;
                NewSelectedThreadForEdit.ForwardStatusType = SelectedThreadForEdit.ForwardStatusType;
                NewSelectedThreadForEdit.CreatedDate = SelectedThreadForEdit.CreatedDate;
                NewSelectedThreadForEdit.FirstName = SelectedThreadForEdit.FirstName;
                NewSelectedThreadForEdit.IsDeleted = SelectedThreadForEdit.IsDeleted;
                NewSelectedThreadForEdit.LargeImageFilePath = SelectedThreadForEdit.LargeImageFilePath;
                NewSelectedThreadForEdit.Username = SelectedThreadForEdit.Username;
                NewSelectedThreadForEdit.TitleName = SelectedThreadForEdit.TitleName;
                NewSelectedThreadForEdit.Title = SelectedThreadForEdit.Title;
                NewSelectedThreadForEdit.Time = SelectedThreadForEdit.LastUpdateDateTime;
                NewSelectedThreadForEdit.ThreadRestrict = SelectedThreadForEdit.ThreadRestrict;
                NewSelectedThreadForEdit.ThreadPostId = SelectedThreadForEdit.ThreadPostId;
                NewSelectedThreadForEdit.ThreadID = SelectedThreadForEdit.ThreadID;
                NewSelectedThreadForEdit.TextMessage = SelectedThreadForEdit.TextMessage;
                NewSelectedThreadForEdit.RefershDateTime = SelectedThreadForEdit.RefershDateTime;
                NewSelectedThreadForEdit.PostRestrict = SelectedThreadForEdit.PostRestrict;
                NewSelectedThreadForEdit.LastUpdated = SelectedThreadForEdit.LastUpdated;
                NewSelectedThreadForEdit.LastThreadId = SelectedThreadForEdit.LastThreadId;
                NewSelectedThreadForEdit.Linkid = SelectedThreadForEdit.Linkid;
                NewSelectedThreadForEdit.LinkPostId = SelectedThreadForEdit.LinkPostId;
                NewSelectedThreadForEdit.PostId = SelectedThreadForEdit.PostId;
                NewSelectedThreadForEdit.PostLinkId = SelectedThreadForEdit.PostLinkId;
                NewSelectedThreadForEdit.PostStatusType = SelectedThreadForEdit.PostStatusType;
                NewSelectedThreadForEdit.PostTimeStamp = SelectedThreadForEdit.PostTimeStamp;
                NewSelectedThreadForEdit.Owner = SelectedThreadForEdit.Owner;
                NavigationName = "";

                NewSelectedThreadForEdit.AssignToDoctor = SelectedThreadForEdit.AssignToDoctor;
                NewSelectedThreadForEdit.ThreadIsUpdated = SelectedThreadForEdit.ThreadIsUpdated;
                ApiConstants.PatientDBRefresh = 8;
                // Both read-status updates for the opened thread are called without await before
                // the page opens.
                UpdateDoctorReadstatus(NewSelectedThreadForEdit.ThreadID);
                UpdateReadstatus(NewSelectedThreadForEdit.ThreadID);
                // Clearing the selection lets the same row be tapped again later. Any exception
                // here is discarded, so navigation still runs.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    var whocares_1 = ex.Message.ToString();
                }
                // Opens the thread view as a modal inside its own NavigationPage, without
                // animation. The returned task is not awaited, so the handler finishes
                // immediately.
                Navigation.PushModalAsync(new NavigationPage(new ThreadPostView(NewSelectedThreadForEdit)), false);
            }
        }
    }
}

/*
 * Loads a user's reports from the local database, sorts them newest first and shows them five at a
 * time in lv_latestreports, with left and right arrows for paging. GetLatestReportsfromDb shows
 * the first page. GotoLastRepleft and GotoLastRepRight fetch and sort the whole list again, then
 * move the five-row window using the static ApiConstants.RepCount (start offset) and
 * ApiConstants.LORepCount (end of the shown window). Each load selects one row and calls
 * BindReportDetails to fill the detail labels. LatestReports_Selected rebinds those labels when
 * the user picks another row. The isBusy_v flag is raised for the duration of each load and
 * cleared on both the success and failure paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.DBServices;
using Plugin.Connectivity;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Because this is async void, callers cannot await it and its exceptions never reach them;
        /// every failure is caught at the bottom. The id parameter picks whose reports are fetched,
        /// whereas the two paging methods always use UserID.
        /// </summary>
        public async void GetLatestReportsfromDb(int id)
        {
            try
            {
                // The field is set directly, so the change must be announced under the name
                // "IsBusy_v" for bound views to see it.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                LatestReportsDetails = await PatientsinfoDBServices.GetLatestReports(id);
                if (LatestReportsDetails.Count > 0)
                {
                    lv_pastreports.IsVisible = false;
                    gri_pasreport.IsVisible = false;
                    // Binding a fresh empty list to both list views clears any rows from an
                    // earlier load before the new page is bound.
                    List<patientreportslist> repslis = new List<patientreportslist>();
                    lv_pastreports.ItemsSource = repslis;
                    lv_latestreports.ItemsSource = repslis;
                    lv_latestreports.IsVisible = true;
                    lv_latestreports.IsEnabled = true;
                    gri_report.IsVisible = true;
                    try
                    {
                        // Sorts by the date parsed as day-month-year with dashes, newest first,
                        // with the higher ReportId first among reports sharing a date. ParseExact
                        // throws if even one DateOfReport has another layout, and ToList forces
                        // the lazy sort inside this try. The whole list then falls back to the
                        // slash layout, and finally to ReportId alone. The null provider means the
                        // current culture's formatting rules apply.
                        LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch (Exception ex)
                    {
                        var m = ex.Message.ToString();
                        try
                        {
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch (Exception ec)
                        {
                            var cm = ec.Message.ToString();
                            // If neither date layout fits every report, ordering by ReportId
                            // descending still gives one consistent order, which the paging
                            // methods reproduce.
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => x.ReportId).ToList();
                        }
                    }
                    int repl_id = 0;
                    fr_reportview.IsVisible = true;

                    var lrd = LatestReportsDetails.Count;
                    // More than five reports means a second page exists, so only the right arrow
                    // is shown. The first page never shows the left arrow.
                    if (LatestReportsDetails.Count > 5)
                    {
                        imv_repleft.IsVisible = false;
                        imv_repright.IsVisible = true;
                    }
                    else
                    {
                        imv_repleft.IsVisible = false;
                        imv_repright.IsVisible = false;
                    }

                    List<patientreportslist> rl = new List<patientreportslist>();
                    try
                    {
                        // Take(5) returns all the items when there are fewer than five, so a short
                        // list needs no special case.
                        rl = LatestReportsDetails.Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        var m = ex.Message.ToString();
                        rl = LatestReportsDetails;
                    }


                    // On this first page, RepCount is set to 1 and LORepCount to the number of
                    // rows shown, so three reports give the label "1-3". GotoLastRepRight starts
                    // its next page at LORepCount.
                    ApiConstants.RepCount = 1;
                    ApiConstants.LORepCount = rl.Count;
                    lbl_number.Text = "1-" + ApiConstants.LORepCount;
                    // Each row is given 100 units of height (90 plus 10), so five rows request 500
                    // and the list shows no empty space below them.
                    lv_latestreports.HeightRequest = rl.Count * 90 + rl.Count * 10;
                    lv_latestreports.ItemsSource = rl;
                    // If the page's ReportID is positive and that report is among the first five,
                    // it is selected and recorded in ApiConstants.ReportID. Otherwise the first
                    // row is selected. rl[0] cannot fail here, because the outer count check keeps
                    // rl non-empty.
                    if (ReportID > 0)
                    {
                        var crl = rl.Where(x => x.ReportId == ReportID).ToList();
                        if(crl.Count>0)
                        {
                            repl_id = crl[0].ReportId;
                            ApiConstants.ReportID = crl[0].ReportId;
                            lv_latestreports.SelectedItem = crl.FirstOrDefault();
                        }
                        else
                        {
                            repl_id = rl[0].ReportId;
                            lv_latestreports.SelectedItem = rl.FirstOrDefault();
                        }
                    }
                    else if(ApiConstants.PatientDBRefresh == 2)
                    {
                        repl_id = rl[0].ReportId;
                        lv_latestreports.SelectedItem = rl.FirstOrDefault();    
                    }
                    else
                    {
                        repl_id = rl[0].ReportId;
                        lv_latestreports.SelectedItem = rl.FirstOrDefault();
                    }
                    // The detail labels are blanked before BindReportDetails runs, so text from
                    // the previously shown report is not left on screen.
                    lbl_reptitle.Text = "";
                    lbl_repName.Text = "";
                    lbl_repdate.Text = "";
                    lbl_docname.Text =  "";
                    lbl_diacenter.Text = "";
                    BindReportDetails(repl_id);
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however many times the list is reloaded. Without this, one tap would run
                    // BindReportDetails once for every earlier load.
                    lv_latestreports.ItemSelected -= LatestReports_Selected;
                    lv_latestreports.ItemSelected += LatestReports_Selected;
                }
                else
                {
                    // With no reports, the report grid and detail frame are hidden and an empty
                    // list is bound. LatestReportsDetails is replaced, so the paging methods work
                    // from their own fresh query.
                    gri_report.IsVisible = false;
                    lv_pastreports.IsVisible = false;
                    gri_pasreport.IsVisible = false;
                    fr_reportview.IsVisible = false;
                    lv_latestreports.IsVisible = true;
                    lv_latestreports.IsEnabled = true;
                    LatestReportsDetails = new List<patientreportslist>();
                    lv_latestreports.ItemsSource = LatestReportsDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // A failure in the query or in any UI update is swallowed. Only the busy flag is
                // reset, so the view keeps whatever was changed before the failure.
                string m = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Runs whenever the selected row changes, and rebinds the detail labels for the chosen
        /// report.
        /// </summary>
        void LatestReports_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            patientreportslist sel_patientReport = e.SelectedItem as patientreportslist;
            // The event also fires with a null item when a selection is cleared, for example when
            // ItemsSource is replaced. Those events are ignored.
            if (e.SelectedItem != null)
            {
                int reportid = sel_patientReport.ReportId;
                int u_id = sel_patientReport.UserId;
                // The chosen report is stored in ApiConstants.ReportID so that other code reading
                // it sees the report now on screen.
                ApiConstants.ReportID = sel_patientReport.ReportId;
                BindReportDetails(reportid);
            }
          
        }

        /// <summary>
        /// Shows the previous page of five. The list is fetched again for UserID and sorted with
        /// the same fallbacks, so offsets carried over from the last page refer to the same order.
        /// </summary>
        public async void GotoLastRepleft()
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                LatestReportsDetails = await PatientsinfoDBServices.GetLatestReports(UserID);
                var m = LatestReportsDetails.Count;
                if (LatestReportsDetails.Count > 0)
                {
                    lv_pastreports.IsVisible = false;
                    lv_latestreports.IsVisible = true;
                    lv_latestreports.IsEnabled = true;
                    List<patientreportslist> repslis = new List<patientreportslist>();
                    lv_pastreports.ItemsSource = repslis;
                    lv_latestreports.ItemsSource = repslis;
                    gri_pasreport.IsVisible = false;
                    gri_report.IsVisible = true;                  
                    imv_repleft.IsVisible = false;
                    imv_repright.IsVisible = true;
                    try
                    {
                        LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch (Exception ex)
                    {
                        var m1 = ex.Message.ToString();
                        try
                        {
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch(Exception utry)
                        {
                            var m2 = utry.Message.ToString();
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => x.ReportId).ToList();
                        }
                    }
                    int repl_id = 0;
                    fr_reportview.IsVisible = true;
                    // Steps the start offset back one page. For example, while reports 6-10 are
                    // shown RepCount is 5; it becomes 0, and Skip(0).Take(5) yields reports 1-5.
                    ApiConstants.RepCount -= 5;
                    List<patientreportslist> rl = new List<patientreportslist>();
                    try
                    {
                        // Skip returns nothing when the offset is past the end, and treats a
                        // negative offset as zero.
                        rl = LatestReportsDetails.Skip(ApiConstants.RepCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        var m3 = ex.Message.ToString();
                        rl = LatestReportsDetails;
                    }
                    // LORepCount becomes the end of the window, and the label is one-based. With
                    // RepCount 0 and five rows, LORepCount is 5 and the label reads "1-5".
                    ApiConstants.LORepCount = rl.Count + ApiConstants.RepCount;               
                    lbl_number.Text = (ApiConstants.RepCount + 1) + "-" + ApiConstants.LORepCount;
                    // At offset zero there is no earlier page, so the left arrow is hidden. The
                    // right arrow is shown in both branches, since stepping back always leaves a
                    // later page.
                    if (ApiConstants.RepCount == 0)
                    {
                        imv_repleft.IsVisible = false;
                        imv_repright.IsVisible = true;
                    }
                    else
                    {
                        imv_repleft.IsVisible = true;
                        imv_repright.IsVisible = true;
                    }
                    lv_latestreports.HeightRequest = rl.Count * 90 + rl.Count * 10;
                    lv_latestreports.ItemsSource = rl;
                    // rl can be empty if the offset has gone past the list, for instance if
                    // reports were removed since the last page. repl_id then stays 0 and
                    // BindReportDetails receives 0.
                    if (rl.Count > 0)
                    {
                        repl_id = rl[0].ReportId;
                        lv_latestreports.SelectedItem = rl.FirstOrDefault();
                    }
                    lbl_reptitle.Text = "";
                    lbl_repName.Text = "";
                    lbl_repdate.Text = "";
                    lbl_docname.Text = "";
                    lbl_diacenter.Text = "";
                    BindReportDetails(repl_id);
                    lv_latestreports.ItemSelected -= LatestReports_Selected;
                    lv_latestreports.ItemSelected += LatestReports_Selected;
                }
                else
                {
                    lv_pastreports.IsVisible = false;
                    fr_reportview.IsVisible = false;
                    lv_latestreports.IsVisible = true;
                    lv_latestreports.IsEnabled = true;                   
                    gri_report.IsVisible = false;
                    gri_pasreport.IsVisible = false;
                    LatestReportsDetails = new List<patientreportslist>();
                    lv_latestreports.ItemsSource = LatestReportsDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                string m = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// Shows the next page, which starts where the current window ended. It reloads and
        /// re-sorts exactly as GotoLastRepleft does.
        /// </summary>
        public async void GotoLastRepRight()
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                LatestReportsDetails = await PatientsinfoDBServices.GetLatestReports(UserID);
                var m = LatestReportsDetails.Count;
                if (LatestReportsDetails.Count > 0)
                {
                    lv_pastreports.IsVisible = false;
                    lv_latestreports.IsVisible = true;
                    lv_latestreports.IsEnabled = true;
                    List<patientreportslist> repslis = new List<patientreportslist>();
                    lv_pastreports.ItemsSource = repslis;
                    lv_latestreports.ItemsSource = repslis;
                    gri_report.IsVisible = true;
                    gri_pasreport.IsVisible = false;                    
                    imv_repleft.IsVisible = false;
                    imv_repright.IsVisible = true;
                    try
                    {
                        LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                    }
                    catch (Exception ex)
                    {
                        var m1 = ex.Message.ToString();
                        try
                        {
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
                        }
                        catch(Exception utry)
                        {
                            var m2 = utry.Message.ToString();
                            LatestReportsDetails = LatestReportsDetails.OrderByDescending(x => x.ReportId).ToList();
                        }
                    }
                    int repl_id = 0;
                    fr_reportview.IsVisible = true;
                    // Example with 12 reports: while 1-5 are shown LORepCount is 5, so RepCount
                    // becomes 5. Skip(5).Take(5) gives reports 6-10, LORepCount becomes 10 and the
                    // label reads "6-10". The next call gives 11-12.
                    ApiConstants.RepCount = ApiConstants.LORepCount;
                    List<patientreportslist> rl = new List<patientreportslist>();
                    try
                    {
                        rl = LatestReportsDetails.Skip(ApiConstants.LORepCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        var m3 = ex.Message.ToString();
                        rl = LatestReportsDetails;
                    }
                    ApiConstants.LORepCount = ApiConstants.RepCount + rl.Count;                   
                    lbl_number.Text = (ApiConstants.RepCount + 1) + "-" + ApiConstants.LORepCount;
                    // When the window's end equals the total count, no later page remains, so the
                    // right arrow is hidden. In the 12-report example this happens at "11-12".
                    if (ApiConstants.LORepCount == LatestReportsDetails.Count)
                    {
                        imv_repleft.IsVisible = true;
                        imv_repright.IsVisible = false;
                    }
                    else
                    {
                        imv_repleft.IsVisible = true;
                        imv_repright.IsVisible = true;
                    }
                    lv_latestreports.HeightRequest = rl.Count * 90 + rl.Count * 10;
                    lv_latestreports.ItemsSource = rl;
                    if (rl.Count > 0)
                    {
                        repl_id = rl[0].ReportId;
                        lv_latestreports.SelectedItem = rl.FirstOrDefault();
                    }
                    lbl_reptitle.Text = "";
                    lbl_repName.Text = "";
                    lbl_repdate.Text = "";
                    lbl_docname.Text = "";
                    lbl_diacenter.Text = "";
                    BindReportDetails(repl_id);
                    lv_latestreports.ItemSelected -= LatestReports_Selected;
                    lv_latestreports.ItemSelected += LatestReports_Selected;
                }
                else
                {
                    lv_pastreports.IsVisible = false;
                    fr_reportview.IsVisible = false;
                    lv_latestreports.IsVisible = true;
                    lv_latestreports.IsEnabled = true;
                    gri_report.IsVisible = false;
                    gri_pasreport.IsVisible = false;
                    // Unlike the other two loaders, this empty branch also stops and hides the
                    // ai_retabloa activity indicator.
                    ai_retabloa.IsVisible = false;
                    ai_retabloa.IsEnabled = false;
                    ai_retabloa.IsRunning = false;
                    LatestReportsDetails = new List<patientreportslist>();
                    lv_latestreports.ItemsSource = LatestReportsDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // As in the other loaders, the error is discarded and only the busy indicator is
                // cleared.
                string m = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
    }
}

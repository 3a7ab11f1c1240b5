/*
 * Pages the dashboard's list of active findings five rows at a time: GotoAcFAILeft moves backward
 * and GotoAcFAIRight moves forward. Each method reloads the full active list for UserID from
 * PatientsinfoDBServices, flags the rows created by the logged-in doctor, sorts the list newest
 * first, and cuts a window out of it. The window is bounded by the shared ApiConstants.FAICount,
 * which holds the start offset, and ApiConstants.AcInFAICount, which holds the exclusive end
 * offset. Both methods update both counters, so the next call in either direction starts from the
 * window just shown. After a window is bound, one row is selected, its details are loaded through
 * BindFAIDetails, and the busy flag is cleared on every exit path.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using System.ComponentModel;
using Xamarin.Forms.Xaml;
using System.Linq;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using System.Net.Http;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Steps back one page by moving the start offset 5 rows earlier and rebinding. Example
        /// with 12 findings and rows 11-12 on screen (FAICount 10): FAICount becomes 5, rows 5 to 9
        /// are taken, AcInFAICount becomes 10, the label reads "6-10", and both arrows stay visible
        /// because the start is not 0.
        /// </summary>
        public async void GotoAcFAILeft()
        {
            try
            {
                // Raises the busy indicator through the IsBusy_v change notification before the
                // database call; both the normal path and the catch below lower it again.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ActiveFAIDetails = await PatientsinfoDBServices.GetActiveFAI(UserID);
                if (ActiveFAIDetails.Count > 0)
                {
                    lv_inactfai.IsVisible = false;
                    // Clears both list views before the new page is bound, so rows shown earlier
                    // in either list do not linger.
                    var Emptyfailist = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = Emptyfailist;
                    lv_actifai.ItemsSource = Emptyfailist;
                    gri_actfai.IsVisible = true;
                    gri_inactfai.IsVisible = false;
                    lv_actifai.IsVisible = true;
                    lv_actifai.IsEnabled = true;
                    // Only findings created by the logged-in doctor get IsArchiveImage true; every
                    // other row is set to false, which overwrites any flag left from an earlier
                    // load.
                    foreach (var row in ActiveFAIDetails)
                    {
                        if (row.createdby == ApiConstants.LoginDoctorID)
                        {
                            row.IsArchiveImage = true;
                        }
                        else
                        {
                            row.IsArchiveImage = false;
                        }
                    }
                    // Sorts by newest date first and breaks ties by the higher FAIID. ParseExact
                    // throws at the first date not in "dd-MM-yyyy" while ToList runs, so
                    // ActiveFAIDetails is left unchanged and the slash format is tried next. If
                    // any row fails that format too, the list falls back to FAIID order alone.
                    try
                    {
                        ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                        }
                        catch (Exception exp)
                        {
                            exp.Message.ToString();
                            ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => x.FAIID).ToList();
                        }
                    }
                    int FAIId = 0;
                    fr_fiainview.IsVisible = true;
                    // FAICount is shared state, and it must still hold the start of the page on
                    // screen for this subtraction to land on the previous page.
                    ApiConstants.FAICount = ApiConstants.FAICount - 5;
                    List<patientfinindetails> FAIPatientDb = new List<patientfinindetails>();
                    try
                    {
                        // Take caps the page at 5 rows, so a short last page yields fewer rows and
                        // a start past the end yields none.
                        FAIPatientDb = ActiveFAIDetails.Skip(ApiConstants.FAICount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        FAIPatientDb = ActiveFAIDetails;
                    }
                    // AcInFAICount becomes the exclusive end of the page, and the label shows the
                    // 1-based range. For example, a start of 5 with 5 rows gives "6-10".
                    ApiConstants.AcInFAICount = ApiConstants.FAICount + FAIPatientDb.Count;
                    lbl_fainumber.Text = (ApiConstants.FAICount + 1) + "-" + ApiConstants.AcInFAICount;
                    // The left arrow is hidden only on the first page, and the right arrow is
                    // always shown after stepping back.
                    if (ApiConstants.FAICount == 0)
                    {
                        imv_faileft.IsVisible = false;
                        imv_fairight.IsVisible = true;
                    }
                    else
                    {
                        imv_faileft.IsVisible = true;
                        imv_fairight.IsVisible = true;
                    }
                    // Reserves 100 units per row (90 plus 10), so a full page of 5 asks for 500.
                    lv_actifai.HeightRequest = FAIPatientDb.Count * 90 + (FAIPatientDb.Count * 10);
                    lv_actifai.ItemsSource = FAIPatientDb;
                    // Selects the finding whose FAIID equals FIAINID when it is on this page, and
                    // otherwise the first row of the page. The PatientDBRefresh 17 branch and the
                    // final else both pick that first row. On an empty page FAIPatientDb[0]
                    // throws, and the outer catch then only clears the busy flag.
                    if (FIAINID > 0)
                    {
                        var FAiPatientListByFAIid = FAIPatientDb.Where(x => x.FAIID == FIAINID).ToList();
                        if (FAiPatientListByFAIid.Count > 0)
                        {
                            FAIId = FAiPatientListByFAIid[0].FAIID;
                            lv_actifai.SelectedItem = FAiPatientListByFAIid?.FirstOrDefault();
                        }
                        else
                        {
                            FAIId = FAIPatientDb[0].FAIID;
                            lv_actifai.SelectedItem = FAIPatientDb?.FirstOrDefault();
                        }
                    }
                    else if (ApiConstants.PatientDBRefresh == 17)
                    {
                        FAIId = FAIPatientDb[0].FAIID;
                        lv_actifai.SelectedItem = FAIPatientDb?.FirstOrDefault();
                    }
                    else
                    {
                        FAIId = FAIPatientDb[0].FAIID;
                        lv_actifai.SelectedItem = FAIPatientDb?.FirstOrDefault();
                    }
                    // Blanks the detail labels before BindFAIDetails loads the chosen finding, so
                    // no text from the previous selection remains where it is not rewritten.
                    lbl_faidate.Text = "";
                    lbl_faidescri.Text = "";
                    lbl_faidiadesc.Text = "";
                    lbl_faidocName.Text = "";
                    lbl_faiprbdet.Text = "";
                    BindFAIDetails(FAIId);
                    // Removing the handler before adding it keeps exactly one ActFAI_Selected
                    // subscription, however many times paging runs.
                    lv_actifai.ItemSelected -= ActFAI_Selected;
                    lv_actifai.ItemSelected += ActFAI_Selected;
                }
                else
                {
                    // When there are no active findings, the detail frame and both grids are
                    // hidden and an empty list is bound.
                    lv_inactfai.IsVisible = false;
                    fr_fiainview.IsVisible = false;
                    lv_actifai.IsVisible = true;
                    lv_actifai.IsEnabled = true;
                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = false;
                    ActiveFAIDetails = new List<patientfinindetails>();
                    lv_actifai.ItemsSource = ActiveFAIDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Any failure, including one from the database call, ends here. Only the busy flag
                // is reset, so the view stays as far as it had been updated.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// Steps forward one page by making the previous end offset the new start. Example with 12
        /// findings and "6-10" on screen: FAICount becomes 10, rows 10 and 11 are taken,
        /// AcInFAICount becomes 12, the label reads "11-12", and the right arrow is hidden because
        /// the end equals the total.
        /// </summary>
        public async void GotoAcFAIRight()
        {

            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // Reloads, flags and re-sorts the full list on every page turn, the same way
                // GotoAcFAILeft does, so the page reflects the current database contents.
                ActiveFAIDetails = await PatientsinfoDBServices.GetActiveFAI(UserID);
                if (ActiveFAIDetails.Count > 0)
                {
                    lv_inactfai.IsVisible = false;
                    var Emptyfailist = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = Emptyfailist;
                    lv_actifai.ItemsSource = Emptyfailist;
                    gri_actfai.IsVisible = true;
                    gri_inactfai.IsVisible = false;
                    lv_actifai.IsVisible = true;
                    lv_actifai.IsEnabled = true;
                    foreach (var row in ActiveFAIDetails)
                    {
                        if (row.createdby == ApiConstants.LoginDoctorID)
                        {
                            row.IsArchiveImage = true;
                        }
                        else
                        {
                            row.IsArchiveImage = false;
                        }
                    }
                    try
                    {
                        ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                        }
                        catch (Exception exp)
                        {
                            exp.Message.ToString();
                            ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => x.FAIID).ToList();
                        }
                    }
                    int FAIId = 0;
                    fr_fiainview.IsVisible = true;
                    // The Skip below uses AcInFAICount, which at that point still equals the new
                    // FAICount, before it is recomputed from the size of the page.
                    ApiConstants.FAICount = ApiConstants.AcInFAICount;                    
                    List<patientfinindetails> FAIPatientDb = new List<patientfinindetails>();
                    try
                    {
                       
                        FAIPatientDb = ActiveFAIDetails.Skip(ApiConstants.AcInFAICount).Take(5).ToList();
                    }
                    catch(Exception ex)
                    {
                        ex.Message.ToString();
                        FAIPatientDb = ActiveFAIDetails;
                    }
                    ApiConstants.AcInFAICount = ApiConstants.FAICount + FAIPatientDb.Count;
                    lbl_fainumber.Text = (ApiConstants.FAICount + 1) + "-" + ApiConstants.AcInFAICount;
                    // The right arrow is hidden only when the page ends at the last finding, and
                    // the left arrow is always shown after stepping forward.
                    if (ApiConstants.AcInFAICount == ActiveFAIDetails.Count)
                    {
                        imv_faileft.IsVisible = true;
                        imv_fairight.IsVisible = false;
                    }
                    else
                    {
                        imv_faileft.IsVisible = true;
                        imv_fairight.IsVisible = true;
                    }
                    // Row height is the same as in GotoAcFAILeft: 100 units per row, so the list
                    // shrinks on a short final page.
                    lv_actifai.HeightRequest = FAIPatientDb.Count * 90 + (FAIPatientDb.Count * 10);
                    lv_actifai.ItemsSource = FAIPatientDb;
                    // Uses the same selection rule as GotoAcFAILeft: the FIAINID match if it is on
                    // this page, otherwise the first row, which throws on an empty page.
                    if (FIAINID > 0)
                    {
                        var FAiPatientListByFAIid = FAIPatientDb.Where(x => x.FAIID == FIAINID).ToList();
                        if(FAiPatientListByFAIid.Count > 0)
                        {
                            FAIId = FAiPatientListByFAIid[0].FAIID;
                            lv_actifai.SelectedItem = FAiPatientListByFAIid?.FirstOrDefault();
                        }
                        else
                        {
                            FAIId = FAIPatientDb[0].FAIID;
                            lv_actifai.SelectedItem = FAIPatientDb?.FirstOrDefault();
                        }
                    }
                    else if (ApiConstants.PatientDBRefresh == 17)
                    {
                        FAIId = FAIPatientDb[0].FAIID;
                        lv_actifai.SelectedItem = FAIPatientDb?.FirstOrDefault();
                    }
                    else
                    {
                        FAIId = FAIPatientDb[0].FAIID;
                        lv_actifai.SelectedItem = FAIPatientDb?.FirstOrDefault();
                    }
                    lbl_faidate.Text = "";
                    lbl_faidescri.Text = "";
                    lbl_faidiadesc.Text = "";
                    lbl_faidocName.Text = "";
                    lbl_faiprbdet.Text = "";
                    BindFAIDetails(FAIId);
                    // The handler is reattached only after SelectedItem and the details are set,
                    // so exactly one ActFAI_Selected subscription remains.
                    lv_actifai.ItemSelected -= ActFAI_Selected;
                    lv_actifai.ItemSelected += ActFAI_Selected;
                }
                else
                {
                    // With nothing active, the view collapses to an empty, visible list and the
                    // detail frame is hidden.
                    lv_inactfai.IsVisible = false;
                    fr_fiainview.IsVisible = false;
                    lv_actifai.IsVisible = true;
                    lv_actifai.IsEnabled = true;
                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = false;
                    ActiveFAIDetails = new List<patientfinindetails>();
                    lv_actifai.ItemsSource = ActiveFAIDetails;
                }

                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Only the busy flag is reset on failure; the counters keep whatever values they
                // reached before the exception.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
    }
}

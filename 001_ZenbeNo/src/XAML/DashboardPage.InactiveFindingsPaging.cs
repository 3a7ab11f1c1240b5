/*
 * Pages through a user's inactive finding-and-investigation records five at a time on the
 * dashboard, and syncs those records from a web API into the local database. GotoInAcFAILeft and
 * GotoInAcFAIRight both reload the full inactive list from the database, sort it newest first, and
 * cut one page out of it. They share two counters in ApiConstants: FAICount is the zero-based
 * start of the shown page and AcInFAICount is its exclusive end. Each page step then selects an
 * item, binds its details and rewires the selection handler. GetInActiveFAIList calls
 * GetInActiveFAIfromDb, asks the API for changes since the last recorded refresh, applies inserts,
 * updates and deletes, then calls GetInActiveFAIfromDb again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Steps back one page, relying on FAICount and AcInFAICount already describing the page on
        /// screen. Example: items 10..14 shown (FAICount 10) gives FAICount 5, a page of items
        /// 5..9, AcInFAICount 10 and the label "6-10".
        /// </summary>
        public async void GotoInAcFAILeft()
        {
            try
            {
                // The flag is set through its backing field, so raising the change by name is what
                // lets bindings see it. The same pair runs on success and in the catch, so the
                // busy state clears either way.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // The whole list is reloaded from the local database on every page turn, so each
                // page is sliced from current rows.
                InActiveFAIDetails = await Services.DataBase.DBServices.PatientsinfoDBServices.GetInActiveFAI(UserID);
                if (InActiveFAIDetails.Count > 0)
                {
                    lv_actifai.IsVisible = false;
                    // Both list views get an empty list before the page is assigned, which clears
                    // whatever either one was showing.
                    List<patientfinindetails> newList = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = newList;
                    lv_actifai.ItemsSource = newList;
                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = true;
                    lv_inactfai.IsVisible = true;
                    lv_inactfai.IsEnabled = true;
                    try
                    {
                        // Sorts newest first by FAIDate, with ties broken by the higher FAIID.
                        // ParseExact throws on the first date that doesn't match, which falls
                        // through to the slash format and then to FAIID alone. Each fallback
                        // applies to the whole list, so one odd date changes the order of every
                        // row.
                        InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                        }
                        catch (Exception exb)
                        {
                            exb.Message.ToString();
                            InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => x.FAIID).ToList();
                        }
                    }
                    
                    // Holds the id to bind below. It is separate from the FIAINID field, which
                    // holds an item chosen earlier.
                    int FAIINID = 0;
                    fr_fiainview.IsVisible = true;
                    // Moves the page start back by five. The left arrow is hidden once the start
                    // reaches zero.
                    ApiConstants.FAICount -= 5;
                    var outList = new List<patientfinindetails>();
                    try
                    {
                        outList = InActiveFAIDetails.Skip(ApiConstants.FAICount).Take(5).ToList();
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        outList = InActiveFAIDetails;
                    }
                    // The end is computed from the items actually taken, so a short page still
                    // gives an exact range. The label shows one-based bounds: a start of 5 with
                    // five items reads "6-10".
                    ApiConstants.AcInFAICount = ApiConstants.FAICount + outList.Count;
                    lbl_inacfainumber.Text = (ApiConstants.FAICount + 1) + "-" + ApiConstants.AcInFAICount;
                    // On the first page only the right arrow shows. Otherwise both arrows show,
                    // because stepping back does not test for the end of the list.
                    if (ApiConstants.FAICount == 0)
                    {
                        imv_inacfaileft.IsVisible = false;
                        imv_inacfairight.IsVisible = true;
                    }
                    else
                    {
                        imv_inacfaileft.IsVisible = true;
                        imv_inacfairight.IsVisible = true;
                    }
                    // Requests 100 units per row (90 plus 10), so five rows ask for 500.
                    lv_inactfai.HeightRequest = (outList.Count * 90) + (outList.Count * 10);
                    lv_inactfai.ItemsSource = outList;
                    // If an item chosen earlier falls on this page, it stays selected and its id
                    // is copied to ApiConstants.FIANINID. Otherwise the first row of the page is
                    // selected and its id is bound.
                    if (FIAINID > 0)
                    {
                        List<patientfinindetails> resultList = outList.Where(x => x.FAIID == FIAINID).ToList();
                        if (resultList.Count > 0)
                        {
                            FAIINID = resultList[0].FAIID;
                            ApiConstants.FIANINID = resultList[0].FAIID;
                            lv_inactfai.SelectedItem = resultList?.FirstOrDefault();
                        }
                    else
                    {
                        FAIINID = outList[0].FAIID;
                        lv_inactfai.SelectedItem = outList?.FirstOrDefault();
                    }
                }
                else
                {
                    FAIINID = outList[0].FAIID;
                    lv_inactfai.SelectedItem = outList?.FirstOrDefault();
                }
                // Binds the details for the id picked just above.
                BindFAIDetails(FAIINID);
                // Removing the handler before adding it keeps exactly one subscription, even
                // though this method runs on every page turn.
                lv_inactfai.ItemSelected -= InActFAI_Selected;
                lv_inactfai.ItemSelected += InActFAI_Selected;
                }
                else
                {
                    // With no inactive records, the detail frame is hidden and the list shows an
                    // empty collection.
                    lv_actifai.IsVisible = false;
                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = true;
                    fr_fiainview.IsVisible = false;
                    lv_inactfai.IsVisible = true;
                    lv_inactfai.IsEnabled = true;
                    InActiveFAIDetails = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = InActiveFAIDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Any failure in the steps above only clears the busy state.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Steps forward one page: the old end becomes the new start. Example with 12 records and
        /// items 5..9 shown (AcInFAICount 10): FAICount becomes 10, the page holds items 10 and 11,
        /// AcInFAICount becomes 12 and the label reads "11-12".
        /// </summary>
        public async void GotoInAcFAIRight()
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                InActiveFAIDetails = await Services.DataBase.DBServices.PatientsinfoDBServices.GetInActiveFAI(UserID);
                if (InActiveFAIDetails.Count > 0)
                {
                    lv_actifai.IsVisible = false;
                    List<patientfinindetails> newList = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = newList;
                    lv_actifai.ItemsSource = newList;
                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = true;
                    lv_inactfai.IsVisible = true;
                    lv_inactfai.IsEnabled = true;
                    try
                    {
                        // Uses the same three-stage sort as the backward step, so both directions
                        // slice an identically ordered list.
                        InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                        }
                        catch (Exception exb)
                        {
                            exb.Message.ToString();
                            InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => x.FAIID).ToList();
                        }
                    }

                    int FAIINID = 0;
                    fr_fiainview.IsVisible = true;
                    ApiConstants.FAICount = ApiConstants.AcInFAICount;
                    var outList = new List<patientfinindetails>();
                    try
                    {
                        // Skips by the old end, which was just copied into FAICount, so the slice
                        // starts right after the previous page.
                        outList = InActiveFAIDetails.Skip(ApiConstants.AcInFAICount).Take(5).ToList();
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        outList = InActiveFAIDetails;
                    }
                    ApiConstants.AcInFAICount = ApiConstants.FAICount + outList.Count;
                    lbl_inacfainumber.Text = (ApiConstants.FAICount + 1) + "-" + ApiConstants.AcInFAICount;
                    // The right arrow is hidden once the page end equals the total. In the
                    // 12-record example that happens at "11-12". The left arrow is shown in both
                    // branches.
                    if (ApiConstants.AcInFAICount == InActiveFAIDetails.Count)
                    {
                        imv_inacfaileft.IsVisible = true;
                        imv_inacfairight.IsVisible = false;
                    }
                    else
                    {
                        imv_inacfaileft.IsVisible = true;
                        imv_inacfairight.IsVisible = true;
                    }
                    lv_inactfai.HeightRequest = (outList.Count * 90) + (outList.Count * 10);
                    lv_inactfai.ItemsSource = outList;
                    // Uses the same selection rule as the backward step: keep the earlier choice
                    // if it is on this page, otherwise select the first row.
                    if (FIAINID > 0)
                    {
                        List<patientfinindetails> resultList = outList.Where(x => x.FAIID == FIAINID).ToList();
                        if (resultList.Count > 0)
                        {
                            FAIINID = resultList[0].FAIID;
                            ApiConstants.FIANINID = resultList[0].FAIID;
                            lv_inactfai.SelectedItem = resultList?.FirstOrDefault();
                        }
                        else
                        {
                            FAIINID = outList[0].FAIID;
                            lv_inactfai.SelectedItem = outList?.FirstOrDefault();
                        }
                    }
                    else
                    {
                        FAIINID = outList[0].FAIID;
                        lv_inactfai.SelectedItem = outList?.FirstOrDefault();
                    }
                    BindFAIDetails(FAIINID);
                    lv_inactfai.ItemSelected -= InActFAI_Selected;
                    lv_inactfai.ItemSelected += InActFAI_Selected;
                }
                else
                {
                    // The empty case matches the backward step, except that the inactive grid is
                    // also hidden here.
                    lv_actifai.IsVisible = false;
                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = false;
                    fr_fiainview.IsVisible = false;
                    lv_inactfai.IsVisible = true;
                    lv_inactfai.IsEnabled = true;
                    InActiveFAIDetails = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = InActiveFAIDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Syncs inactive records for user id. It returns InsertFAIAsync's result when the API
        /// reports any insert, update or delete. It returns false when offline, when nothing
        /// changed, or when an exception occurs before the insert.
        /// </summary>
        public async Task<bool> GetInActiveFAIList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                GetInActiveFAIfromDb(id);
                // Both refresh lookups use API id 175. The patient-specific row wins and the
                // general row is the fallback. With neither row, RefreshDateTime keeps its initial
                // value.
                var ObjLastRefresh = await Services.DataBase.DBServices.LastRefreshDBServices.SelectWithApiID(175);
                var ObjPatientRefresh = await Services.DataBase.DBServices.LastRefreshDBServices.SelectPatientWithApiID(175, id);
                if (ObjPatientRefresh.Count > 0 && ObjPatientRefresh != null)
                {
                    RefreshDateTime = ObjPatientRefresh[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                }
                // The request carries the user id, a fixed status id, the language and the refresh
                // time chosen above.
                var result = new JObject();
                result.Add("UserId", id);
                result.Add("FAIStatusID", 4);
                result.Add("languagetype", "English");
                result.Add("RefreshDateTime", RefreshDateTime);
                string FindingandInvestigationUrl = ApiConstants.GetFindingandInvestigationInAct;
                if (CheckInternet.IsConnecttoNET())

                {
                    try
                    {
                        var PatientFAIDetailsApi = await PatientsinfoApiServices.GetInActiveFAIListAPI(result, FindingandInvestigationUrl);
                        // Any of the three lists being non-empty counts as a change. They are
                        // applied in order: insert, then update, then delete.
                        if (PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0 || PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                        {
                            // The patient refresh row reuses the general record's ID and ApiName
                            // and sets this user's id. It is saved only after a successful insert
                            // of at least one row, and it takes its time from the first returned
                            // item.
                            var ObjPatientLastRefresh = new patientlastrefreshapi();
                            ObjPatientLastRefresh.ID =ObjLastRefresh[0].ID;
                            ObjPatientLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                            ObjPatientLastRefresh.UserID = id;
                            insertresult = await Services.DataBase.DBServices.PatientsinfoDBServices.InsertFAIAsync(PatientFAIDetailsApi.ObjFindingandInvestigationList);
                            if (insertresult && PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0)
                            {
                                ObjPatientLastRefresh.RefreshDateTime = PatientFAIDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
                                await Services.DataBase.DBServices.LastRefreshDBServices.UpdatePatientLastRefreshApi(ObjPatientLastRefresh);
                            }
                            // Updates and deletes run in separate try blocks. A failure in one
                            // neither skips the other nor stops the reload and indicator reset
                            // that follow.
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0)
                                {
                                    await UpdateFAIList(PatientFAIDetailsApi.ObjFaIUpdateList);
                                }
                            }
                            catch (Exception exBlock)
                            {
                                exBlock.Message.ToString();
                            }
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                                {
                                    await DeleteFAIList(PatientFAIDetailsApi.ObjFaIDeleteList);
                                }
                            }
                            catch (Exception exBlock)
                            {
                                exBlock.Message.ToString();
                            }
                            // Reloads from the database so the applied changes are picked up.
                            GetInActiveFAIfromDb(id);
                            // The loading indicators, overlay layer and background are hidden in
                            // both the change and the no-change branches.
                            ai_faitabloa.IsRunning = false;                            
                            ai_faitabloa.IsEnabled = false;
                            ai_faitabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                        else
                        {                            
                            ai_faitabloa.IsRunning = false;                            
                            ai_faitabloa.IsEnabled = false;
                            ai_faitabloa.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                    }
                    }
                    catch (Exception e)
                    {
                        // A failure in the API call or in the insert is swallowed, and
                        // insertresult keeps whatever value it had reached.
                        e.Message.ToString();
                    }

                }
                else
                {
                    // When offline, no request is made; the user is alerted and the method returns
                    // false.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }
    }
}

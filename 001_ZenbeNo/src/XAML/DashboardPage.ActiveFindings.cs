/*
 * Loads a user's active finding-and-investigation records into the dashboard list, using both the
 * local database and the web API. GetActiveFAIList and GetActiveFAIRefList post the user id,
 * status 1 and the last refresh stamp for api id 174. They then store the new rows, apply the
 * update and delete lists, save a new stamp and redraw from the database through
 * GetActiveFAIfromDb. GetActiveFAIfromDb sorts the stored rows newest first, shows the first five
 * and selects one. ActFAI_Selected then binds the details of whichever row the user picks and
 * records its id in ApiConstants.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        public int UserID = 0;
        /// <summary>
        /// When greater than zero, GetActiveFAIfromDb preselects the row with this FAIID, but only
        /// if that row is on the first page of five.
        /// </summary>
        public int FIAINID = 0;

        /// <summary>
        /// GetActiveFAIfromDb first draws what is already stored; it is async void and not awaited,
        /// so that local load runs alongside the API call below. Returns true only when new rows
        /// were inserted; a response with only updates or deletes, no connection, or any exception
        /// returns false.
        /// </summary>
        public async Task<bool> GetActiveFAIList(int id)      //Finding and Investigation List
        {
            var insertresult = false;
            var RefreshDateTime = "";
            try
            {
                GetActiveFAIfromDb(id);
                // The global refresh row for api id 174 supplies the ID and ApiName written back
                // later. The patient-specific row, when present, supplies the stamp instead;
                // without it the global stamp is used, and with neither the stamp stays an empty
                // string.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(174);
                var PatientFAIList = await LastRefreshDBServices.SelectPatientWithApiID(174, id);
                if (PatientFAIList.Count > 0 && PatientFAIList != null)
                {
                    RefreshDateTime = PatientFAIList[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                var Uri = ApiConstants.GetFindingandInvestigation;
                // When offline, only an alert is shown and the method returns false without
                // changing the list.
                if (CheckInternet.IsConnecttoNET() == true)
                {
                    try
                    {
                        // Request body: status 1 asks for active records, and the refresh stamp
                        // limits the reply to changes since the last successful sync.
                        JObject PostData = new JObject();
                        PostData.Add("UserId", id);
                        PostData.Add("FAIStatusID", 1);
                        PostData.Add("languagetype", "English");
                        PostData.Add("RefreshDateTime", RefreshDateTime);

                        var PatientFAIDetailsApi = await PatientsinfoApiServices.GetUserFAIListAPI(PostData, Uri);
                        // Nothing is written when all three returned lists are empty.
                        if (PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0 || PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                        {
                            var PatientLastRefresh = new patientlastrefreshapi();
                            PatientLastRefresh.ID = ObjLastRefresh[0].ID;
                            PatientLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                            PatientLastRefresh.UserID = id;
                            // The stamp is taken from the first inserted item, so it only advances
                            // when the insert succeeded and at least one new row came back. After
                            // a reply with only updates or deletes, the next request asks again
                            // from the same stamp.
                            insertresult = await PatientsinfoDBServices.InsertFAIAsync(PatientFAIDetailsApi.ObjFindingandInvestigationList);
                            if (insertresult && PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0)
                            {
                                PatientLastRefresh.RefreshDateTime = PatientFAIDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(PatientLastRefresh);
                            }
                            // Updates and deletes each sit in their own try, so a failure in one
                            // does not stop the other or the redraw that follows.
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0)
                                {
                                    await UpdateFAIList(PatientFAIDetailsApi.ObjFaIUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                                {
                                    await DeleteFAIList(PatientFAIDetailsApi.ObjFaIDeleteList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            // Reloads from the database so the list reflects the inserts, updates
                            // and deletes, then hides both activity indicators and the overlay
                            // layers.
                            GetActiveFAIfromDb(id);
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
                            // No changes came back: the indicators are hidden and the list stays
                            // as drawn by the earlier local load.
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
                    catch (Exception ex)
                    {
                        // Any exception from the request or the writes is swallowed, and the
                        // method returns the insert result reached so far.
                        ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Same sync as GetActiveFAIList but without the local draw beforehand. Here the list is
        /// redrawn from the database both when changes arrived and when the reply was empty, so it
        /// is drawn once, after the sync.
        /// </summary>
        public async Task<bool> GetActiveFAIRefList(int id)      //Finding and Investigation List
        {
            var insertresult = false;
            var RefreshDateTime = "";
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(174);
                var PatientFAIList = await LastRefreshDBServices.SelectPatientWithApiID(174, id);
                if (PatientFAIList.Count > 0 && PatientFAIList != null)
                {
                    RefreshDateTime = PatientFAIList[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                var Uri = ApiConstants.GetFindingandInvestigation;
                if (CheckInternet.IsConnecttoNET() == true)
                {
                    try
                    {
                        JObject PostData = new JObject();
                        PostData.Add("UserId", id);
                        PostData.Add("FAIStatusID", 1);
                        PostData.Add("languagetype", "English");
                        PostData.Add("RefreshDateTime", RefreshDateTime);

                        var PatientFAIDetailsApi = await PatientsinfoApiServices.GetUserFAIListAPI(PostData, Uri);
                        if (PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0 || PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                        {
                            var PatientLastRefresh = new patientlastrefreshapi();
                            PatientLastRefresh.ID = ObjLastRefresh[0].ID;
                            PatientLastRefresh.ApiName = ObjLastRefresh[0].ApiName;
                            PatientLastRefresh.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertFAIAsync(PatientFAIDetailsApi.ObjFindingandInvestigationList);
                            if (insertresult && PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0)
                            {
                                PatientLastRefresh.RefreshDateTime = PatientFAIDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(PatientLastRefresh);
                            }
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0)
                                {
                                    await UpdateFAIList(PatientFAIDetailsApi.ObjFaIUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
                                {
                                    await DeleteFAIList(PatientFAIDetailsApi.ObjFaIDeleteList);
                                }

                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            GetActiveFAIfromDb(id);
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
                            // Unlike GetActiveFAIList, an empty reply still reloads the list from
                            // the database.
                            GetActiveFAIfromDb(id);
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
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }
        /// <summary>
        /// Being async void, callers cannot await it or see its failures. IsBusy_v is raised before
        /// the query and cleared on both the normal and the failure path, so a bound busy indicator
        /// covers the whole load.
        /// </summary>
        public async void GetActiveFAIfromDb(int id)
        {
            try
            {
                IsBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ActiveFAIDetails = await PatientsinfoDBServices.GetActiveFAI(id);
                if (ActiveFAIDetails.Count > 0)
                {
                    // Both list sources are first pointed at an empty list before the sorted page
                    // is bound below.
                    lv_inactfai.IsVisible = false;
                    var List = new List<patientfinindetails>();
                    lv_inactfai.ItemsSource = List;
                    lv_actifai.ItemsSource = List;
                    gri_actfai.IsVisible = true;
                    gri_inactfai.IsVisible = false;
                    lv_actifai.IsVisible = true;
                    lv_actifai.IsEnabled = true;
                    foreach (var FAIUploadList in ActiveFAIDetails)
                    {
                        // IsArchiveImage is set true only for rows created by the logged-in
                        // doctor, and false for all others.
                        if (FAIUploadList.createdby == ApiConstants.LoginDoctorID)
                        {
                            FAIUploadList.IsArchiveImage = true;
                        }
                        else
                        {
                            FAIUploadList.IsArchiveImage = false;
                        }
                    }

                    try
                    {
                        // ParseExact throws at the first date not in "dd-MM-yyyy" while ToList
                        // runs, so the whole sort is retried with "dd/MM/yyyy", and then by FAIID
                        // alone. For example, "07-02-2024" sorts under the first pattern. A list
                        // mixing "07-02-2024" and "07/02/2024" fails both patterns and ends
                        // ordered by FAIID only. Rows with the same date put the higher FAIID
                        // first.
                        ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
                        }
                        catch (Exception ext)
                        {
                            ext.Message.ToString();
                            ActiveFAIDetails = ActiveFAIDetails.OrderByDescending(x => x.FAIID).ToList();
                        }
                    }

                    int SelectedFAIID = 0;

                    fr_fiainview.IsVisible = true;
                    // The view always starts on the first page, so the left arrow is hidden; the
                    // right arrow appears only when there are more than five rows.
                    if (ActiveFAIDetails.Count > 5)
                    {
                        imv_faileft.IsVisible = false;
                        imv_fairight.IsVisible = true;
                    }
                    else
                    {
                        imv_faileft.IsVisible = false;
                        imv_fairight.IsVisible = false;
                    }

                    var List2 = new List<patientfinindetails>();

                    try
                    {
                        // Take returns at most five rows, so a list of three gives three.
                        List2 = ActiveFAIDetails.Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        List2 = ActiveFAIDetails;
                    }
                    // Paging state for the arrows: FAICount holds the first row number shown and
                    // AcInFAICount the last. For example, 12 rows give "1-5" and 3 rows give
                    // "1-3".
                    ApiConstants.FAICount = 1;
                    ApiConstants.AcInFAICount = List2.Count;
                    lbl_fainumber.Text = "1-" + ApiConstants.AcInFAICount;
                    // Each row gets 90 for the item plus 10 for spacing, so 5 rows request 500 and
                    // 3 rows request 300.
                    lv_actifai.HeightRequest = (List2.Count * 90) + (List2.Count * 10);
                    lv_actifai.ItemsSource = List2;
                    // ActiveFAIDetails has at least one row in this branch, so List2[0] exists.
                    // The FIAINID row is selected only if it is on this first page; otherwise the
                    // first row is selected. The PatientDBRefresh branch selects the first row the
                    // same way.
                    if (FIAINID > 0)
                    {
                        var FiltersFIA = List2.Where(x => x.FAIID == FIAINID).ToList();
                        if (FiltersFIA.Count > 0)
                        {
                            SelectedFAIID = FiltersFIA[0].FAIID;
                            lv_actifai.SelectedItem = FiltersFIA?.FirstOrDefault();
                        }
                        else
                        {
                            SelectedFAIID = List2[0].FAIID;
                            lv_actifai.SelectedItem = List2?.FirstOrDefault();
                        }
                    }
                    else if (ApiConstants.PatientDBRefresh == 17)
                    {
                        SelectedFAIID = List2[0].FAIID;
                        lv_actifai.SelectedItem = List2?.FirstOrDefault();
                    }
                    else
                    {
                        SelectedFAIID = List2[0].FAIID;
                        lv_actifai.SelectedItem = List2?.FirstOrDefault();
                    }
                    // Detail labels are cleared so values from a previous selection do not show
                    // while BindFAIDetails fills them for the selected id.
                    lbl_faidate.Text = "";
                    lbl_faidescri.Text = "";
                    lbl_faidiadesc.Text = "";
                    lbl_faidocName.Text = "";
                    lbl_faiprbdet.Text = "";
                    BindFAIDetails(SelectedFAIID);
                    lv_actifai.ItemSelected -= ActFAI_Selected;//Remove the handler first so it is not attached twice when the page is loaded again.
                    lv_actifai.ItemSelected += ActFAI_Selected;
                }
                else
                {
                    // With no stored rows, the detail frame and both grids are hidden, and the
                    // list is bound to a fresh empty list so old rows disappear.
                    lv_inactfai.IsVisible = false;

                    fr_fiainview.IsVisible = false;

                    gri_inactfai.IsVisible = false;
                    gri_actfai.IsVisible = false;

                    lv_actifai.IsVisible = true;
                    lv_actifai.IsEnabled = true;

                    gri_actfai.IsVisible = false;
                    gri_inactfai.IsVisible = false;

                    ActiveFAIDetails = new List<patientfinindetails>();

                    lv_actifai.ItemsSource = ActiveFAIDetails;
                }

                IsBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // A failure leaves the list as it was but still clears the busy flag.
                ex.Message.ToString();
                IsBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Fires when the list selection changes. SelectedItem is null when the selection is
        /// cleared, and then nothing happens. Otherwise the picked row's FAIID is stored in
        /// ApiConstants.FIANINID and its details are bound.
        /// </summary>
        void ActFAI_Selected(object sender, SelectedItemChangedEventArgs e)//FAI List Selected
        {
            patientfinindetails si = e.SelectedItem as patientfinindetails;
            if (e.SelectedItem!=null)
            {
                int FAIID = si.FAIID;
                int UID = si.UserId;
                ApiConstants.FIANINID = si.FAIID;
                BindFAIDetails(FAIID);
            }
        }
    }
}

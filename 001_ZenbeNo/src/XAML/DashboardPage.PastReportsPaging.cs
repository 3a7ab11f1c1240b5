/*
 * Pages through a patient's past reports five at a time and keeps the local report store in step
 * with the web API. GotoPastRepleft and GotoPastRepRight each reload the whole list from the local
 * database and sort it newest first. They then cut out a window of five whose bounds live in the
 * shared ApiConstants.RepCount (first index) and ApiConstants.LORepCount (one past the last
 * index), so each move depends on the values the previous move left behind. GetPastReportsList and
 * GetPastReportsRefList send the stored refresh timestamp for API 137 to the server, write the
 * returned new, updated and deleted reports into the database, and reload the list from it.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models.WebAPIModelsAsync;
using Newtonsoft.Json.Linq;
using Plugin.Media;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// Moves back one page by lowering RepCount by five and starting the window there. Example
        /// with twelve reports while 6-10 is shown (RepCount 5, LORepCount 10): RepCount becomes 0,
        /// items 0 to 4 are taken, LORepCount becomes 5, the label reads 1-5 and the left arrow is
        /// hidden. Being async void, callers cannot await it, and any exception ends in the catch
        /// that clears the busy flag.
        /// </summary>
        public async void GotoPastRepleft()
        {

            try
            {

                // Setting the backing field alone would not reach bindings; raising the change for
                // IsBusy_v is what updates the busy indicator, and it is cleared again on every
                // exit path below, including the catch.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");

                // The full list is reloaded from the local database on every page move, and paging
                // is done in memory on the PastReportsDetails field.
                PastReportsDetails = await PatientsinfoDBServices.GetPastReports(UserID);
                var c = PastReportsDetails.Count;
                if (PastReportsDetails.Count > 0)
                {
                    lv_latestreports.IsVisible = false;
                    lv_pastreports.IsVisible = true;
                    lv_pastreports.IsEnabled = true;

                    // Both lists are pointed at one empty list first, so the latest-reports list
                    // shows nothing and the past list is blank until the new page is assigned.
                    List<Services.DataBase.Tables.patientreportslist> LatestPat = new List<Services.DataBase.Tables.patientreportslist>();
                    lv_pastreports.ItemsSource = LatestPat;
                    lv_latestreports.ItemsSource = LatestPat;

                    gri_report.IsVisible = false;
                    gri_pasreport.IsVisible = true;
                    // These arrow settings are provisional and are overwritten once the new window
                    // position is known.
                    imv_reppasleft.IsVisible = false;
                    imv_reppasright.IsVisible = true;
					
					try
					{
						// Sorts newest first by parsing DateOfReport as day-month-year with
						// dashes, breaking ties by higher ReportId. The parse runs while ToList
						// enumerates, so one date in another format throws and the whole sort is
						// dropped, leaving the list unchanged for the next attempt.
						PastReportsDetails = PastReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
					}
					catch (Exception ex)
					{
                        var exe = ex.Message.ToString();
						try
						{
							// Second attempt for dates written with slashes; if any date fits
							// neither format, ReportId descending alone decides the order.
							PastReportsDetails = PastReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
						}
						catch (Exception es) {
                            var ess = es.Message.ToString();
								PastReportsDetails = PastReportsDetails.OrderByDescending(x => x.ReportId).ToList();
							}
					}
                    // Stays 0 when the page is empty, in which case BindReportDetails receives 0.
                    var testid = 0;

                    fr_reportview.IsVisible = true;
                    // Relies on RepCount still holding the start of the page on screen;
                    // subtracting five gives the start of the previous page.
                    ApiConstants.RepCount = ApiConstants.RepCount - 5;
                    List<Services.DataBase.Tables.patientreportslist> TestHistory = new List<Services.DataBase.Tables.patientreportslist>();
                    try {
                       // Skip and Take stop at the list bounds, so a page may hold fewer than five
                       // items.
                       TestHistory = PastReportsDetails.Skip(ApiConstants.RepCount).Take(5).ToList();
                    }
                    catch(Exception ex)
                    {
                        var exe = ex.Message.ToString();
                        TestHistory = PastReportsDetails;
                    }
                    // LORepCount becomes one past the last shown index, which GotoPastRepRight
                    // uses as its next start.
                    ApiConstants.LORepCount = ApiConstants.RepCount + TestHistory.Count;
                    // Shown one-based: RepCount 0 with five items reads 1-5.
                    lbl_pasnumber.Text = (ApiConstants.RepCount + 1) + "-" + ApiConstants.LORepCount;
                    // The left arrow is hidden only on the first page; after moving left the right
                    // arrow is always offered.
                    if (ApiConstants.RepCount == 0)
                    {
                        imv_reppasleft.IsVisible = false;
                        imv_reppasright.IsVisible = true;
                    }
                    else
                    {
                        imv_reppasleft.IsVisible = true;
                        imv_reppasright.IsVisible = true;
                    }
                    // Each row gets 90 units plus 10 of spacing, so five rows request 500 and two
                    // rows 200.
                    lv_pastreports.HeightRequest = ((TestHistory.Count) * 90) + ((TestHistory.Count) * 10);

                    lv_pastreports.ItemsSource = TestHistory;
                    if (TestHistory.Count > 0)
                    {
                        // The top report of the page is selected and its details bound, so the
                        // detail panel matches the first row.
                        testid = TestHistory[0].ReportId;
                        lv_pastreports.SelectedItem = TestHistory?.FirstOrDefault();


                    }
                    // Labels are emptied so nothing from the previously shown report remains while
                    // BindReportDetails runs.
                    lbl_reptitle.Text = "";
                    lbl_repName.Text = "";
                    lbl_repdate.Text = "";
                    lbl_docname.Text = "";
                    lbl_diacenter.Text = "";
                    BindReportDetails(testid);

                    // Removing before adding keeps exactly one PastReports_Selected handler
                    // attached however many times the page is moved.
                    lv_pastreports.ItemSelected -= PastReports_Selected;
                    lv_pastreports.ItemSelected += PastReports_Selected;

                }
                else
                {
                    // With no reports at all, the report frame and both grids are hidden and an
                    // empty past list is shown.
                    lv_latestreports.IsVisible = false;
                    fr_reportview.IsVisible = false;
                    gri_pasreport.IsVisible = false;
                    gri_report.IsVisible = false;
                    lv_pastreports.IsVisible = true;
                    lv_pastreports.IsEnabled = true;
                    PastReportsDetails = new List<Services.DataBase.Tables.patientreportslist>();
                    lv_pastreports.ItemsSource = PastReportsDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Any failure, including the database read, only clears the busy flag; the view
                // stays in whatever state it had reached.
                var exe = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }


		/// <summary>
		/// Moves forward one page, starting at the old LORepCount. With twelve reports while 1-5 is
		/// shown (RepCount 0, LORepCount 5): items 5 to 9 are taken, LORepCount becomes 10 and the
		/// label reads 6-10. The next call takes items 10 and 11, shows 11-12 and hides the right
		/// arrow because LORepCount equals the count. Sorting, clearing and binding match
		/// GotoPastRepleft.
		/// </summary>
		public async void GotoPastRepRight()
		{


			try
			{

				isBusy_v = true;
				OnPropertyChanged("IsBusy_v");
				PastReportsDetails = await PatientsinfoDBServices.GetPastReports(UserID);
				var c = PastReportsDetails.Count;
				if (PastReportsDetails.Count > 0)
				{
					lv_latestreports.IsVisible = false;
					lv_pastreports.IsVisible = true;
					lv_pastreports.IsEnabled = true;

					gri_report.IsVisible = false;
					List<Services.DataBase.Tables.patientreportslist> LatestPat = new List<Services.DataBase.Tables.patientreportslist>();
					lv_pastreports.ItemsSource = LatestPat;
					lv_latestreports.ItemsSource = LatestPat;
					gri_pasreport.IsVisible = true;
					imv_reppasleft.IsVisible = false;
					imv_reppasright.IsVisible = true;
					try
					{
						PastReportsDetails = PastReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
					}
					catch (Exception ex)
					{
						var exe = ex.Message.ToString();
						try
						{
							PastReportsDetails = PastReportsDetails.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.ReportId).ToList();
						}
						catch (Exception es)
						{
							var ess = es.Message.ToString();
							PastReportsDetails = PastReportsDetails.OrderByDescending(x => x.ReportId).ToList();
						}
					}
					var testid = 0;
					fr_reportview.IsVisible = true;
                    // The previous end becomes the new start, so this relies on LORepCount having
                    // been set by an earlier display of a page.
                    ApiConstants.RepCount = ApiConstants.LORepCount;

                    List<Services.DataBase.Tables.patientreportslist> TestHistory = new List<Services.DataBase.Tables.patientreportslist>();
                    try
                    {
                        TestHistory = PastReportsDetails.Skip(ApiConstants.LORepCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        var exe = ex.Message.ToString();
                        TestHistory = PastReportsDetails;
                    }
                    ApiConstants.LORepCount = ApiConstants.RepCount + TestHistory.Count;
                   
                    lbl_pasnumber.Text = (ApiConstants.RepCount + 1) + "-" + ApiConstants.LORepCount;
					// The right arrow disappears only when the window reaches the end of the
					// sorted list; after moving right the left arrow is always shown.
					if (ApiConstants.LORepCount == PastReportsDetails.Count)
					{
						imv_reppasleft.IsVisible = true;
						imv_reppasright.IsVisible = false;
					}
					else
					{
						imv_reppasleft.IsVisible = true;
						imv_reppasright.IsVisible = true;
					}
					// Same sizing rule as the left move: 100 units per report.
					lv_pastreports.HeightRequest = ((TestHistory.Count) * 90) + ((TestHistory.Count) * 10);
					
					lv_pastreports.ItemsSource = TestHistory;
					if (TestHistory.Count > 0)
					{
						testid = TestHistory[0].ReportId;
						lv_pastreports.SelectedItem = TestHistory?.FirstOrDefault();


					}
					lbl_reptitle.Text = "";
					lbl_repName.Text = "";
					lbl_repdate.Text = "";
					lbl_docname.Text = "";
					lbl_diacenter.Text = "";
					// Receives 0 when the page is empty.
					BindReportDetails(testid);
					// Keeps a single PastReports_Selected subscription across repeated moves.
					lv_pastreports.ItemSelected -= PastReports_Selected;
					lv_pastreports.ItemSelected += PastReports_Selected;

				}
				else
				{
					// No reports: report view and grids hidden, empty past list shown.
					lv_latestreports.IsVisible = false;
					fr_reportview.IsVisible = false;
					gri_pasreport.IsVisible = false;
					gri_report.IsVisible = false;
					lv_pastreports.IsVisible = true;
					lv_pastreports.IsEnabled = true;
					PastReportsDetails = new List<Services.DataBase.Tables.patientreportslist>();
					lv_pastreports.ItemsSource = PastReportsDetails;
				}
				isBusy_v = false;
				OnPropertyChanged("IsBusy_v");
			}
			catch (Exception ex)
			{
				var exe = ex.Message.ToString();
				isBusy_v = false;
				OnPropertyChanged("IsBusy_v");
			}
		}

		/// <summary>
		/// Get Past Reports through API
		/// </summary>
		public async Task<bool> GetPastReportsList(int id)
        {
            bool insertresult= false;
            string RefreshDateTime = "";
            try
            {

                // Loading the cached reports before the network call lets the page show data even
                // when the request fails or there is no connection.
                GetPastReportsfromDb(id);
                List<Services.DataBase.Tables.lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(137);
                List<Services.DataBase.Tables.patientlastrefreshapi> spacApiiLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(137, id);
                // A patient-specific timestamp for API 137 wins over the general one; if neither
                // exists, an empty string is sent.
                if (spacApiiLastRefresh.Count > 0 && spacApiiLastRefresh != null)
                {
                    RefreshDateTime = spacApiiLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                // Request body: patient id, a fixed English language type and the chosen refresh
                // timestamp.
                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("languagetype", "English");
                
                jObject.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPatientOldReports;

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {

                        PatientReportDetailsApi = await PatientsinfoApiServices.GetPastReportsListAPI(jObject, url);

                        // Any of the three lists being non-empty counts as a change; if all are
                        // empty only the loading indicators are hidden.
                        if (PatientReportDetailsApi.ObjMyReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
                        {
                            
                            Services.DataBase.Tables.patientlastrefreshapi objpatientlastrefresh = new Services.DataBase.Tables.patientlastrefreshapi();
                            // The patient refresh record reuses the ID and ApiName of the general
                            // API 137 row and adds the patient id.
                            objpatientlastrefresh.ID = ObjLastRefresh[0].ID;
                            objpatientlastrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            objpatientlastrefresh.UserID = id;
                            insertresult = await PatientsinfoDBServices.InsertReportsAsync(PatientReportDetailsApi.ObjMyReportsList);
                            if (insertresult && PatientReportDetailsApi.ObjMyReportsList.Count > 0)
                            {
                                // The first new report's RefreshDateTime becomes the patient's
                                // next timestamp, saved only when the insert reported success.
                                objpatientlastrefresh.RefreshDateTime = PatientReportDetailsApi.ObjMyReportsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatientlastrefresh);
                            }

                            // Updates and deletions each sit in their own try, so a failure in one
                            // neither stops the other nor skips the reload below.
                            try
                            {
                                if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
                                {

                                    await UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);

                                }
                            }
                            catch (Exception ext)
                            {
                                var EXC = ext.Message.ToString();

                            }

                            try
                            {
                                if (PatientReportDetailsApi.objReportDeleteList.Count > 0)
                                {

                                    await DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
                                }
                            }
                            catch (Exception exp)
                            {
                                var EXP = exp.Message.ToString();
                            }
                            // Rebuilding the list from the database after all writes makes it
                            // reflect inserts, updates and deletes together.
                            GetPastReportsfromDb(id);
                            // Hides both activity indicators, the overlay layer and its background
                            // once the sync is done.
                            ai_retabloa.IsRunning = false;
                            ai_retabloa.IsEnabled = false;
                            ai_retabloa.IsVisible = false;

                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                        }
                       
                        else
                        {

                            ai_retabloa.IsRunning = false;
                            ai_retabloa.IsEnabled = false;
                            ai_retabloa.IsVisible = false;

                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;

                        }
                    }
                    catch (Exception ex)
                    {
                // A failed request is only swallowed; insertresult keeps the value it had at that
                // point.
                var exe = ex.Message.ToString();
                    }

                }

                else
                {
                    // Without a connection the user is asked to check the internet and nothing is
                    // synced.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                var exe = ex.Message.ToString();
            }

            return insertresult;
        }
		/// <summary>
		/// Same sync as GetPastReportsList, except the cached list is not shown before the request;
		/// instead the list is reloaded from the database after any successful response, with or
		/// without changes. The return value follows the same rule.
		/// </summary>
		public async Task<bool> GetPastReportsRefList(int id)
		{
			bool insertresult = false;
			string RefreshDateTime = "";
			try
			{


				List<Services.DataBase.Tables.lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(137);
				List<Services.DataBase.Tables.patientlastrefreshapi> spacApiiLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(137, id);
				if (spacApiiLastRefresh.Count > 0 && spacApiiLastRefresh != null)
				{
					RefreshDateTime = spacApiiLastRefresh[0].RefreshDateTime;
				}
				else if (ObjLastRefresh.Count > 0)
				{
					RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
				}

				JObject jObject = new JObject();
				jObject.Add("UserId", id);
				jObject.Add("languagetype", "English");
				
				jObject.Add("RefreshDateTime", RefreshDateTime);
				string url = ApiConstants.GetPatientOldReports;

				if (CheckInternet.IsConnecttoNET())
				{
					try
					{

						PatientReportDetailsApi = await PatientsinfoApiServices.GetPastReportsListAPI(jObject, url);

						if (PatientReportDetailsApi.ObjMyReportsList.Count > 0 || PatientReportDetailsApi.objReportUpdateList.Count > 0 || PatientReportDetailsApi.objReportDeleteList.Count > 0)
						{

							Services.DataBase.Tables.patientlastrefreshapi objpatientlastrefresh = new Services.DataBase.Tables.patientlastrefreshapi();
							objpatientlastrefresh.ID = ObjLastRefresh[0].ID;
							objpatientlastrefresh.ApiName = ObjLastRefresh[0].ApiName;
							objpatientlastrefresh.UserID = id;
							insertresult = await PatientsinfoDBServices.InsertReportsAsync(PatientReportDetailsApi.ObjMyReportsList);
							if (insertresult && PatientReportDetailsApi.ObjMyReportsList.Count > 0)
							{
								objpatientlastrefresh.RefreshDateTime = PatientReportDetailsApi.ObjMyReportsList[0].RefreshDateTime;
								await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatientlastrefresh);
							}

							try
							{
								if (PatientReportDetailsApi.objReportUpdateList.Count > 0)
								{

									await UpdateReportsList(PatientReportDetailsApi.objReportUpdateList);

								}
							}
							catch (Exception ext)
							{
								var EXC = ext.Message.ToString();

							}

							try
							{
								if (PatientReportDetailsApi.objReportDeleteList.Count > 0)
								{

									await DeleteReportsList(PatientReportDetailsApi.objReportDeleteList);
								}
							}
							catch (Exception exp)
							{
								var EXP = exp.Message.ToString();
							}
							GetPastReportsfromDb(id);
							ai_retabloa.IsRunning = false;
							ai_retabloa.IsEnabled = false;
							ai_retabloa.IsVisible = false;

							ai_indicator.IsEnabled = false;
							ai_indicator.IsVisible = false;
							ai_indicator.IsRunning = false;
							st_layer.IsVisible = false;
							cnt_actBackgnd.IsVisible = false;
						}

						else
						{
							// Unlike GetPastReportsList, the no-change branch also reloads the
							// list, since this method did not load it before the request.
							GetPastReportsfromDb(id);

							ai_retabloa.IsRunning = false;
							ai_retabloa.IsEnabled = false;
							ai_retabloa.IsVisible = false;

							ai_indicator.IsEnabled = false;
							ai_indicator.IsVisible = false;
							ai_indicator.IsRunning = false;
							st_layer.IsVisible = false;
							cnt_actBackgnd.IsVisible = false;

						}
					}
					catch (Exception ex)
					{
						var exe = ex.Message.ToString();
					}

				}

				else
				{
					// With no connection the local list is not reloaded here; only the alert is
					// shown.
					await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
				}

			}
			catch (Exception ex)
			{
				var exe = ex.Message.ToString();
			}

			return insertresult;
		}
	}
}

/*
 * Loads a patient's inactive finding-and-investigation records and shows one of them in detail.
 * GetInActiveFAIRefList asks the web API for changes since the last stored refresh time and writes
 * new, updated and deleted rows to the local database. GetInActiveFAIfromDb then rebuilds the list
 * from the database: newest first, first five rows shown, one row selected. BindFAIDetails fills
 * the detail labels for that row and calls GetFAIRPMAPI, which shows cached reports, prescriptions
 * and medicines, then fetches and stores their changes and reloads them. The async void loaders
 * are started without being awaited, so they finish in no fixed order.
 */
using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage
	{

		/// <summary>
		/// Returns the result of inserting new rows. It stays false when the API sends no changes,
		/// when there is no connection, or when any step throws, because every exception is caught
		/// and dropped.
		/// </summary>
		public async Task<bool> GetInActiveFAIRefList(int id)
		{
			bool insertresult = false;
			string RefreshDateTime = "";

			try
			{
				// The per-user refresh row for API 175 takes precedence over the general one. If
				// neither exists, RefreshDateTime stays empty.
				var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(175);
				var ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(175, id);
				if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
				{
					RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
				}
				else if (ObjLastRefresh.Count > 0)
				{
					RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
				}

				JObject PatientDetailsjsonobj = new JObject();
				PatientDetailsjsonobj.Add("UserId", id);
				PatientDetailsjsonobj.Add("FAIStatusID", 4);
				PatientDetailsjsonobj.Add("languagetype", "English");
				PatientDetailsjsonobj.Add("RefreshDateTime", RefreshDateTime);

				var reqUrl = ApiConstants.GetFindingandInvestigationInAct;

				if (CheckInternet.IsConnecttoNET())
				{
					try
					{
						var PatientFAIDetailsApi = await PatientsinfoApiServices.GetInActiveFAIListAPI(PatientDetailsjsonobj, reqUrl);

						// The database is written only when at least one of the three lists has
						// rows; otherwise the list is just reloaded from the database.
						if (PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0 || PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0 || PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
						{
							patientlastrefreshapi ObjPatientLastRefreshApi = new patientlastrefreshapi();
							// The ID and ApiName come from the general API 175 row, so that row
							// must exist here. With none, indexing throws, the outer catch runs,
							// and the list is not reloaded.
							ObjPatientLastRefreshApi.ID = ObjLastRefresh[0].ID;
							ObjPatientLastRefreshApi.ApiName = ObjLastRefresh[0].ApiName;
							ObjPatientLastRefreshApi.UserID = id;
							insertresult = await PatientsinfoDBServices.InsertFAIAsync(PatientFAIDetailsApi.ObjFindingandInvestigationList);
							if (insertresult && PatientFAIDetailsApi.ObjFindingandInvestigationList.Count > 0)
							{
								// The stored refresh time is taken from the first new row. When
								// only updates or deletes arrive, the old time stays and is sent
								// again on the next call.
								ObjPatientLastRefreshApi.RefreshDateTime = PatientFAIDetailsApi.ObjFindingandInvestigationList[0].RefreshDateTime;
								await LastRefreshDBServices.UpdatePatientLastRefreshApi(ObjPatientLastRefreshApi);
							}

							// Updates and deletes each have their own try, so a failure in one
							// does not stop the other or the reload below.
							try
							{
								if (PatientFAIDetailsApi.ObjFaIUpdateList.Count > 0)
								{
									await UpdateFAIList(PatientFAIDetailsApi.ObjFaIUpdateList);
								}
							}
							catch (Exception ex)
							{
								var message = ex.Message.ToString();
							}

							try
							{
								if (PatientFAIDetailsApi.ObjFaIDeleteList.Count > 0)
								{
									await DeleteFAIList(PatientFAIDetailsApi.ObjFaIDeleteList);
								}
							}
							catch (Exception exc)
							{
								var message = exc.Message.ToString();
							}


							// This call is not awaited, so the loading indicators below are hidden
							// before the list has finished loading.
							GetInActiveFAIfromDb(id);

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
							GetInActiveFAIfromDb(id);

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
					catch (Exception ess)
					{
						var message = ess.Message.ToString();
					}
				}
				else
				{
					// When offline, only an alert is shown. The list is not reloaded from the
					// database on this path.
					await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
				}
			}
			catch (Exception ex)
			{
				var message = ex.Message.ToString();
			}
			return insertresult;
		}

		public async void GetInActiveFAIfromDb(int id)
		{
			try
			{
				// Raising the change notification lets anything bound to the busy state update.
				// The flag is cleared again on both the normal path and the error path.
				isBusy_v = true;
				OnPropertyChanged("IsBusy_v");

				InActiveFAIDetails = await PatientsinfoDBServices.GetInActiveFAI(id);

				if (InActiveFAIDetails.Count > 0)
				{
					lv_actifai.IsVisible = false;

					List<patientfinindetails> EmpFAI = new List<patientfinindetails>();
					// An empty source is assigned first to clear both list views before the real
					// page is bound.
					lv_inactfai.ItemsSource = EmpFAI;
					lv_actifai.ItemsSource = EmpFAI;
					gri_actfai.IsVisible = false;
					gri_inactfai.IsVisible = true;
					lv_inactfai.IsVisible = true;
					lv_inactfai.IsEnabled = true;

					#region Ordering
					try
					{
						// Orders newest date first and breaks ties by the higher FAIID. ToList
						// runs the parse inside the try, so one date that fails "dd-MM-yyyy" (for
						// example "05/03/2021") makes the whole list retry with "dd/MM/yyyy". If
						// both formats fail on any row, the list falls back to FAIID order only.
						InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
					}
					catch (Exception Emp)
					{
						var index = Emp.Message.ToString();

						try
						{
							InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => DateTime.ParseExact(x.FAIDate, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIID).ToList();
						}
						catch (Exception Emp1)
						{
							var index1 = Emp1.Message.ToString();
							InActiveFAIDetails = InActiveFAIDetails.OrderByDescending(x => x.FAIID).ToList();
						}
					}
					#endregion

					int FIAIDVal = 0;

					fr_fiainview.IsVisible = true;

					var TotalCount = InActiveFAIDetails.Count;

					// The list starts on its first page, so the left arrow is always hidden here.
					// The right arrow appears only when there is more than one page of five.
					if (InActiveFAIDetails.Count > 5)
					{
						imv_inacfaileft.IsVisible = false;
						imv_inacfairight.IsVisible = true;
					}
					else
					{
						imv_inacfaileft.IsVisible = false;
						imv_inacfairight.IsVisible = false;
					}

					var InactiveListRQ = new List<patientfinindetails>();

					try
					{
						InactiveListRQ = InActiveFAIDetails.Take(5).ToList();
					}
					catch (Exception Emp)
					{
						var index = Emp.Message.ToString();
						InactiveListRQ = InActiveFAIDetails;
					}

					// The paging counters start at 1 and the page size. With 12 records the label
					// reads "1-5"; with 3 records it reads "1-3".
					ApiConstants.FAICount = 1;
					ApiConstants.AcInFAICount = InactiveListRQ.Count;

					lbl_inacfainumber.Text = "1-" + ApiConstants.AcInFAICount;

					// Each row is given 100 units of height (90 plus 10 spacing), so five rows
					// request 500.
					lv_inactfai.HeightRequest = (InactiveListRQ.Count * 90) + (InactiveListRQ.Count * 10);
					lv_inactfai.ItemsSource = InactiveListRQ;

					// A positive FIAINID is reselected only if it falls in the first five rows;
					// otherwise the first row is used. Indexing [0] is safe because this branch
					// has at least one record.
					if (FIAINID > 0)
					{
						var FAIITEM = InactiveListRQ.Where(x => x.FAIID == FIAINID).ToList();
						if (FAIITEM.Count > 0)
						{
							FIAIDVal = FAIITEM[0].FAIID;

							ApiConstants.FIANINID = FAIITEM[0].FAIID;

							// SelectedItem is set before the handler is attached below, so it does
							// not fire InActFAI_Selected. That is why BindFAIDetails is called
							// explicitly.
							lv_inactfai.SelectedItem = (FAIITEM != null) ? FAIITEM.FirstOrDefault() : null;
						}
						else
						{
							FIAIDVal = InactiveListRQ[0].FAIID;
							lv_inactfai.SelectedItem = (InactiveListRQ != null) ? InactiveListRQ.FirstOrDefault() : null;
						}
					}
					else
					{
						FIAIDVal = InactiveListRQ[0].FAIID;
						lv_inactfai.SelectedItem = (InactiveListRQ != null) ? InactiveListRQ.FirstOrDefault() : null;
					}

					BindFAIDetails(FIAIDVal);

					// Detaching before attaching keeps repeated loads from stacking handlers,
					// which would bind the details several times per tap.
					lv_inactfai.ItemSelected -= InActFAI_Selected;
					lv_inactfai.ItemSelected += InActFAI_Selected;
				}
				else
				{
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
				var msg = ex.Message.ToString();
				isBusy_v = false;
				OnPropertyChanged("IsBusy_v");
			}
		}

		/// <summary>
		/// Remembers the chosen record in ApiConstants.FIANINID and loads its details. A null
		/// selection is ignored. The selection is not cleared, so tapping the same row again raises
		/// no event.
		/// </summary>
		void InActFAI_Selected(object sender, SelectedItemChangedEventArgs e)
		{
			var temp = e.SelectedItem as patientfinindetails;

			if (e.SelectedItem != null)
			{
				var SelectedFAIID = temp.FAIID;
				var UserID = temp.UserId;

				ApiConstants.FIANINID = temp.FAIID;

				BindFAIDetails(SelectedFAIID);
			}
		}

		/// <summary>
		/// If no row matches the ID, the labels keep their previous values and only the loader is
		/// toggled. Description sections are hidden when their text is null or empty.
		/// </summary>
		public async void BindFAIDetails(int id)
		{
			ai_faiviewloader.IsVisible = true;
			ai_faiviewloader.IsEnabled = true;
			ai_faiviewloader.IsRunning = true;

			FAIListByID = await PatientsinfoDBServices.GetFAIBYID(id);

			if (FAIListByID.Count > 0)
			{
				lbl_faidocName.Text = FAIListByID[0].DoctorName;
				lbl_faidate.Text = FAIListByID[0].DateFormat;

				lbl_faiprbdet.Text = FAIListByID[0].ProblemDetails;

				if (FAIListByID[0].FAIDescription != null && FAIListByID[0].FAIDescription != "")
				{
					gri_faidesc.IsVisible = true;
					lbl_faidescri.Text = FAIListByID[0].FAIDescription;
				}
				else
				{
					gri_faidesc.IsVisible = false;
				}

				if (FAIListByID[0].DiagnosisDescription != null && FAIListByID[0].DiagnosisDescription != "")
				{
					gri_diadesc.IsVisible = true;
					lbl_faidiadesc.Text = FAIListByID[0].DiagnosisDescription;
				}
				else
				{
					gri_diadesc.IsVisible = false;
				}

				await GetFAIRPMAPI(FAIListByID[0].FAIID);
			}

			ai_faiviewloader.IsEnabled = false;
			ai_faiviewloader.IsVisible = false;
			ai_faiviewloader.IsRunning = false;
		}

		/// <summary>
		/// Cached reports, prescriptions and medicines are shown first, without awaiting, then
		/// changes for this record are fetched under API 176, preferring its per-record refresh
		/// time. Returns true only when some list had rows and every insert completed.
		/// </summary>
		public async Task<bool> GetFAIRPMAPI(int id)
		{
			bool insertresult = false;
			string RefreshDateTime = "";

			try
			{
				GetFAIReportsDB(id);
				GetFAIPrescriptionsDB(id);
				GetFAIMedicineDB(id);


				var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(176);
				var ObjFAIRefreshLastRefresh = await LastRefreshDBServices.SelectRPMWithApiID(176, id);
				if (ObjFAIRefreshLastRefresh.Count > 0 && ObjFAIRefreshLastRefresh != null)
				{
					RefreshDateTime = ObjFAIRefreshLastRefresh[0].RefreshDateTime;
				}
				else if (ObjLastRefresh.Count > 0)
				{
					RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
				}

				JObject PatientDetailsjsonobj = new JObject();
				PatientDetailsjsonobj.Add("FAIID", id);
				PatientDetailsjsonobj.Add("languagetype", "English");
				PatientDetailsjsonobj.Add("RefreshDateTime", RefreshDateTime);

				var reqUrl = ApiConstants.GetFAIRepPreMed;

				if (CheckInternet.IsConnecttoNET())
				{
					try
					{
						var RePreMedApi = await PatientsinfoApiServices.GetRePreMedListAPI(PatientDetailsjsonobj, reqUrl);

						if (RePreMedApi.ObjFaIReportList.Count > 0 || RePreMedApi.ObjFaIPrescriptionList.Count > 0 || RePreMedApi.ObjFaIMedicineList.Count > 0)
						{
							fairefreshapi ObjPatientLastRefreshApi = new fairefreshapi();
							// As above, this relies on a general refresh row for API 176 existing.
							ObjPatientLastRefreshApi.ID = ObjLastRefresh[0].ID;
							ObjPatientLastRefreshApi.ApiName = ObjLastRefresh[0].ApiName;
							ObjPatientLastRefreshApi.FAIID = id;
							// The refresh time comes from the first report if there is one, else
							// the first prescription, else the first medicine.
							if (RePreMedApi.ObjFaIReportList.Count > 0)
							{
								ObjPatientLastRefreshApi.RefreshDateTime = RePreMedApi.ObjFaIReportList[0].RefreshDateTime;
							}
							else if (RePreMedApi.ObjFaIPrescriptionList.Count > 0)
							{
								ObjPatientLastRefreshApi.RefreshDateTime = RePreMedApi.ObjFaIPrescriptionList[0].RefreshDateTime;
							}
							else if (RePreMedApi.ObjFaIMedicineList.Count > 0)
							{
								ObjPatientLastRefreshApi.RefreshDateTime = RePreMedApi.ObjFaIMedicineList[0].RefreshDateTime;
							}
							// The refresh time is saved before the inserts, so if an insert
							// throws, the next request still starts from this time.
							await LastRefreshDBServices.FAIUpdateLastRefreshapi(ObjPatientLastRefreshApi);


							// The folder is created on every non-empty response and passed to the
							// medicine insert, which receives the folder used for medicine photos.
							IFolder folder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("FAIMedPhoto");

							if (RePreMedApi.ObjFaIReportList.Count > 0)
							{
								await PatientsinfoDBServices.InsertFAIReportAsync(RePreMedApi.ObjFaIReportList);
							}

							if (RePreMedApi.ObjFaIPrescriptionList.Count > 0)
							{
								await PatientsinfoDBServices.InsertFAIPrescriptionsAsync(RePreMedApi.ObjFaIPrescriptionList);
							}

							if (RePreMedApi.ObjFaIMedicineList.Count > 0)
							{
								await PatientsinfoDBServices.InsertFAIMedicinesAsync(RePreMedApi.ObjFaIMedicineList, folder);
								// Timings are inserted only when the medicine list is non-empty.
								await PatientsinfoDBServices.InsertFAIMedTimings(RePreMedApi.ObjFaIMedicineTimingsList);
							}

							insertresult = true;

							// Reloads the three lists from the database so they show the rows just
							// stored.
							GetFAIReportsDB(id);
							GetFAIPrescriptionsDB(id);
							GetFAIMedicineDB(id);


							ai_faiviewloader.IsEnabled = false;
							ai_faiviewloader.IsVisible = false;
							ai_faiviewloader.IsRunning = false;

							ai_indicator.IsRunning = false;
							ai_indicator.IsEnabled = false;
							ai_indicator.IsVisible = false;
							st_layer.IsVisible = false;
							cnt_actBackgnd.IsVisible = false;
						}

					}
					catch (Exception ess)
					{
						var message = ess.Message.ToString();
					}
				}
				else
				{
					await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
				}
			}
			catch (Exception ex)
			{
				var message = ex.Message.ToString();
			}
			return insertresult;
		}

		/// <summary>
		/// Lists reports by FAIRepPresMedId, highest first, at 100 height units per row. When there
		/// are none, the frame is hidden and the list is bound to an empty list.
		/// </summary>
		public async void GetFAIReportsDB(int id)
		{
			try
			{
				FAIReportDetails = await PatientsinfoDBServices.GetFAIReportsDB(id);

				if (FAIReportDetails.Count > 0)
				{
					fr_fairep.IsVisible = true;
					lv_faireplist.IsVisible = true;
					lv_faireplist.IsEnabled = true;

					List<pafaireportdetails> NoRqu = new List<pafaireportdetails>();
					lv_faireplist.ItemsSource = NoRqu;

					#region Ordering
					try
					{
						FAIReportDetails = FAIReportDetails.OrderByDescending(x => x.FAIRepPresMedId).ToList();
					}
					catch (Exception Emp)
					{
						var index = Emp.Message.ToString();
					}
					#endregion

					fr_rpmview.IsVisible = true;
					lv_faireplist.HeightRequest = (FAIReportDetails.Count * 90) + (FAIReportDetails.Count * 10);
					lv_faireplist.ItemsSource = FAIReportDetails;

					lv_faireplist.ItemSelected -= FAIReports_Selected;
					lv_faireplist.ItemSelected += FAIReports_Selected;
				}
				else
				{
					fr_fairep.IsVisible = false;
					lv_faireplist.IsVisible = true;

					FAIReportDetails = new List<pafaireportdetails>();
					lv_faireplist.ItemsSource = FAIReportDetails;
				}
			}
			catch (Exception Emp)
			{
				var index = Emp.Message.ToString();
			}
		}

		/// <summary>
		/// Opens the report detail page modally, passing the record IDs and the "FAIReportDetails"
		/// marker, and sets BackNavigation first.
		/// </summary>
		void FAIReports_Selected(object sender, SelectedItemChangedEventArgs e)
		{
			var temp = e.SelectedItem as pafaireportdetails;

			if (e.SelectedItem != null)
			{
				var RemId = temp.FAIRepPresMedId;
				var FAIID = temp.FAIID;
				ApiConstants.BackNavigation = true;

				var fromPage = "FAIReportDetails";
				Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(RemId, FAIID, fromPage)), false);

				// Clearing the selection lets the same row be tapped again. Clearing it raises
				// this handler once more with null, which the null check ignores.
				try
				{
					((ListView)sender).SelectedItem = null;
				}
				catch (Exception ex)
				{
					var msg = ex.Message.ToString();
				}
			}
		}
	}
}

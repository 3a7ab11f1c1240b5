/*
 * GetPatientLDB loads the logged-in doctor's patients from the local database, lists the connected
 * ones (ConnectionStatusID == 1) sorted by name, and then, depending on NavigationName ("ListPage"
 * or "HomePage"), selects one patient and fills the dashboard panels for them. A patient whose
 * ProfileStatus is 0 is loaded through the awaited Get...ByID/Async/List calls and then
 * UpdatePatientstatus. Any other patient is first shown through the ...fromDb loaders. After that,
 * the stored last-refresh times for five data kinds are sent to the CheckPatientProfileCount
 * endpoint, and only kinds with a nonzero count are fetched again through the GetUserLatest...
 * calls. The overlay (cnt_actBackgnd, st_layer, ai_indicator) and the IsBusy notification are
 * raised at the start and lowered on every exit path, including the catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Plugin.Messaging;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using Newtonsoft.Json.Serialization;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.ComponentModel;
using Plugin.Connectivity;
using ZenbeNo.Utils;
using ZenbeNo.Models.WebAPIModelsAsync;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {

        #region Fetch OverAll patient datails like profile,FAI,Reports all from LDB which was save in previous

		/// <summary>
		/// Declared async void, so callers cannot await it or observe its exceptions. The outer
		/// try/catch is the only place its errors are handled.
		/// </summary>
		public async void GetPatientLDB()
		{
			try
			{


				// The overlay and the "fetch data" text are shown before the first await, so they
				// stay on screen during the fade and the database reads that follow.
				cnt_actBackgnd.IsVisible = true;
				st_layer.IsVisible = true;
				ai_indicator.IsVisible = true;
				ai_indicator.IsRunning = true;
				ai_indicator.IsEnabled = true;
				lbl_loatext.Text = AppResources.fetchdata;
				// The fade is awaited, so every load below starts about three seconds after the
				// method is entered.
				await ai_indicator.FadeTo(1, 3000);
				isBusy = true;
				// Only the isBusy field is set here. Raising "IsBusy" by name is what makes
				// bindings on that property pick up the change.
				OnPropertyChanged("IsBusy");
				// With no positive doctor id, no data is read: the else branch only hides the
				// overlay and clears the busy flag.
				if (ApiConstants.LoginDoctorID > 0)
				{
					// Replaces PatientsListDB with this doctor's rows. Other code can read this
					// field after the call.
					PatientsListDB = await PatientsinfoDBServices.GetPatiDetails(ApiConstants.LoginDoctorID);
					if (PatientsListDB.Count > 0)
					{
						lv_checkpatienList.IsVisible = false;
						lv_patdetaiList.IsVisible = false;
						lv_patientsList.IsVisible = true;
						// Only connected patients are listed. With zero matches the count label is
						// not rewritten and keeps its previous text.
						var newdata = PatientsListDB.Where(x => x.ConnectionStatusID == 1).ToList();
						if (newdata.Count > 0)
						{
							lbl_mypatients.Text = AppResources.mypatients + "  ( " + newdata.Count + " )";
						}
						newdata = newdata.OrderBy(x => x.UserName).ToList();
						lv_patientsList.ItemsSource = newdata;
						// "ListPage" reselects the patient whose id is already held in the UserID
						// field. If that id is not among the connected patients, nothing is loaded
						// and only the reset steps below run.
						if (NavigationName == "ListPage")
						{
							List<patientslist> ldl = new List<patientslist>();
							ldl = newdata.Where(x => x.UserID == UserID && x.ConnectionStatusID == 1).ToList();
							if (ldl.Count > 0)
							{
								lv_patientsList.SelectedItem = ldl?.FirstOrDefault();
								UserID = ldl[0].UserID;
								// Each section frame is shown while its inner stack is collapsed,
								// so the panels appear as closed headers until expanded.
								fra_healthp.IsVisible = true;
								fra_prescr.IsVisible = true;
								fra_reports.IsVisible = true;
								fra_medicines.IsVisible = true;
								fra_discus.IsVisible = true;
								fra_fiandinv.IsVisible = true;

								st_fiandinv.IsVisible = false;
								st_reports.IsVisible = false;
								st_prescri.IsVisible = false;
								st_medicines.IsVisible = false;
								st_discussion.IsVisible = false;
								st_health.IsVisible = false;
								// ProfileStatus 0 takes the full download path, in this order:
								// profile, FAI, prescriptions, reports, discussion, medicines,
								// then UpdatePatientstatus.
								if (ldl[0].ProfileStatus == 0)
								{

									await GetPatientProfileByID(UserID);
									await GetUserFIAINAPI(UserID);
									await GetUserPrescriptionsAsync(UserID);
									await GetUserReportsList(UserID);

									await GetUserDiscussionAsync(UserID);
									await GetUserMedicinesAsync(UserID);
									UpdatePatientstatus(UserID);
									ai_indicator.IsRunning = false;
									ai_indicator.IsEnabled = false;
									ai_indicator.IsVisible = false;
									st_layer.IsVisible = false;
									cnt_actBackgnd.IsVisible = false;
								}
								else
								{

									// Each date stays an empty string when neither a
									// patient-specific nor an API-wide refresh row exists, and the
									// empty string is then sent in the request body.
									string RepRefreshDate = "", PresRefreshDate = "", DisRefreshDate = "", MedRefreshDate = "", FAIRefreshDate = "";
									cnt_actBackgnd.IsVisible = true;
									st_layer.IsVisible = true;
									ai_indicator.IsVisible = true;
									ai_indicator.IsRunning = true;
									ai_indicator.IsEnabled = true;
									lbl_loatext.Text = AppResources.fetchdata;

									fra_healthp.IsVisible = true;
									fra_prescr.IsVisible = true;
									fra_reports.IsVisible = true;
									fra_medicines.IsVisible = true;
									fra_discus.IsVisible = true;
									fra_fiandinv.IsVisible = true;


									st_fiandinv.IsVisible = false;
									st_reports.IsVisible = false;
									st_prescri.IsVisible = false;
									st_medicines.IsVisible = false;
									st_discussion.IsVisible = false;
									st_health.IsVisible = false;

									// These local loaders are called without await, so the method
									// moves on to the refresh-date lookups without waiting for
									// them.
									GetPatientProfilefromDB(ldl[0].UserID);

									GetUserFAIfromDb(ldl[0].UserID);
									GetUserReportsfromDb(ldl[0].UserID);
									GetUserPrescriptionsFromDb(ldl[0].UserID);
									GetUserMedicinesFromDb(ldl[0].UserID);
									GetUserDiscussionfromDb(ldl[0].UserID);


									//*last refresh date
									var ObjPLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi);
									// For each data kind, the patient's own refresh row from
									// SelectPatientWithApiID takes priority over the API-wide row
									// from SelectWithApiID. Example: if this patient has no
									// prescription row but the API-wide table has one,
									// PresRefreshDate takes the API-wide time.
									var k = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi, ldl[0].UserID);
									if (k.Count > 0 && k != null)
									{
										PresRefreshDate = k[0].RefreshDateTime;
									}
									else if (ObjPLastRefresh.Count > 0)
									{
										PresRefreshDate = ObjPLastRefresh[0].RefreshDateTime;
									}
									// Same lookup rule for reports: the patient row is used first,
									// then the API-wide row.
									var ObjRLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserReportsApi);
									var v = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserReportsApi, ldl[0].UserID);
									if (v.Count > 0 && v != null)
									{
										RepRefreshDate = v[0].RefreshDateTime;
									}
									else if (ObjRLastRefresh.Count > 0)
									{
										RepRefreshDate = ObjRLastRefresh[0].RefreshDateTime;
									}

									// Same lookup rule for medicines.
									var ObjMLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi);
									var n = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi, ldl[0].UserID);
									if (n.Count > 0 && n != null)
									{
										MedRefreshDate = n[0].RefreshDateTime;
									}
									else if (ObjMLastRefresh.Count > 0)
									{
										MedRefreshDate = ObjMLastRefresh[0].RefreshDateTime;
									}

									// Same lookup rule for discussion threads. Here only the count
									// is tested before indexing.
									var ObjDLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi);
									var p = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi, ldl[0].UserID);
									if (p.Count > 0)
									{
										DisRefreshDate = p[0].RefreshDateTime;
									}
									else if (ObjDLastRefresh.Count > 0)
									{
										DisRefreshDate = ObjDLastRefresh[0].RefreshDateTime;
									}
									// Same lookup rule for FAI data.
									var ObjFAILastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi);
									var FAIC = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi, ldl[0].UserID);
									if (FAIC.Count > 0)
									{
										FAIRefreshDate = FAIC[0].RefreshDateTime;
									}
									else if (ObjFAILastRefresh.Count > 0)
									{
										FAIRefreshDate = ObjFAILastRefresh[0].RefreshDateTime;
									}
									//*last refresh date


									ai_indicator.IsVisible = false;
									// The overlay is hidden before the network call, so the count
									// check and any follow-up fetches run with the locally loaded
									// data already visible.
									ai_indicator.IsRunning = false;
									ai_indicator.IsEnabled = false;
									st_layer.IsVisible = false;
									cnt_actBackgnd.IsVisible = false;

									string url = ApiConstants.CheckPatientProfileCount;


									JObject json = new JObject();
									// The body identifies the patient and the doctor and carries
									// one last-refresh time per kind. The server's reply reports a
									// count per kind.
									json.Add("UserID", ldl[0].UserID);
									json.Add("DoctorID", ApiConstants.LoginDoctorID);
									json.Add("ReportRefreshDateTime", RepRefreshDate);
									json.Add("PrescriptionRefreshDateTime", PresRefreshDate);
									json.Add("MedicineRefreshDateTime", MedRefreshDate);
									json.Add("ThreadRefreshDateTime", DisRefreshDate);
									json.Add("FAIRefreshDateTime", FAIRefreshDate);
									try
									{
										// When offline, an alert is shown and the locally loaded
										// data stays as displayed.
										if (CheckInternet.IsConnecttoNET())
										{
											var response = await ThreadinfoApiServices.ProfileCountDetailsAPI(json, url);
											// Nothing further happens unless the call succeeds and
											// at least one kind has a nonzero count. For example,
											// counts of 0/0/0/0/0 leave the local data as it is.
											if (response.IsSuccessful && (response.ObjReport.Count > 0 || response.ObjPrescription.Count > 0 || response.ObjMedicine.Count > 0 || response.ObjThread.Count > 0 || response.ObjFAI.Count > 0))
											{
												if (response.ObjReport.Count > 0)
												{
													// Indexing ObjRLastRefresh[0] needs at least one
													// API-wide row. With none, the index throws, and the
													// inner catch skips the remaining kinds.
													await GetUserLatestReportsAPI(ldl[0].UserID, RepRefreshDate, ObjRLastRefresh[0]);
												}
												else
												{
													// A zero count for this kind reloads it from the
													// local database. The same rule applies to each kind
													// below.
													GetUserReportsfromDb(ldl[0].UserID);
												}
												if (response.ObjPrescription.Count > 0)
												{
													await GetUserLatestPrescriptionsAsync(ldl[0].UserID, PresRefreshDate, ObjPLastRefresh[0]);
												}
												else
												{
													GetUserPrescriptionsFromDb(ldl[0].UserID);
												}

												if (response.ObjMedicine.Count > 0)
												{
													await GetUserLatestMedicinesAsync(ldl[0].UserID, MedRefreshDate, ObjMLastRefresh[0]);
												}
												else
												{
													GetUserMedicinesFromDb(ldl[0].UserID);
												}

												if (response.ObjThread.Count > 0)
												{
													await GetUserLatestDiscussionAsync(ldl[0].UserID, DisRefreshDate, ObjDLastRefresh[0]);
												}
												else
												{
													GetUserDiscussionfromDb(ldl[0].UserID);
												}


												if (response.ObjFAI.Count > 0)
												{
													await GetUserLatestFAIAPI(ldl[0].UserID, FAIRefreshDate, ObjFAILastRefresh[0]);
												}
												else
												{
													GetUserFAIfromDb(ldl[0].UserID);
												}

											}
										}
										else
										{
											await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
										}



									}
									catch (Exception E)
									{
										// The exception text is kept only in this local. The
										// overlay lines that follow still run.
										var message = E.Message.ToString();
									}
									ai_indicator.IsVisible = false;
									ai_indicator.IsRunning = false;
									ai_indicator.IsEnabled = false;
									st_layer.IsVisible = false;
									cnt_actBackgnd.IsVisible = false;
								}
							}
							// The refresh markers are cleared after "ListPage" handling, whether
							// or not a matching patient was found.
							ApiConstants.PatientDBRefresh = 0;
							ApiConstants.PatiDBRefName = "";
							ai_indicator.IsRunning = false;
							ai_indicator.IsEnabled = false;
							ai_indicator.IsVisible = false;
							st_layer.IsVisible = false;
							cnt_actBackgnd.IsVisible = false;

						}
						else if (NavigationName == "HomePage")
						{
							// "HomePage" picks from all the doctor's patients, not only connected
							// ones. They are sorted by UserName, then by the connection test,
							// where false sorts before true. The first row becomes the selected
							// patient, even though the list shows only connected patients.
							var ldl = PatientsListDB.OrderBy(x => x.UserName).ThenBy(x => x.ConnectionStatusID == 1).ToList();

							if (ldl.Count > 0)
							{
								lv_patientsList.SelectedItem = ldl?.FirstOrDefault();
								cnt_actBackgnd.IsVisible = true;
								st_layer.IsVisible = true;
								ai_indicator.IsVisible = true;
								ai_indicator.IsRunning = true;
								ai_indicator.IsEnabled = true;
								lbl_loatext.Text = AppResources.fetchdata;

								fra_healthp.IsVisible = true;
								fra_prescr.IsVisible = true;
								fra_reports.IsVisible = true;
								fra_medicines.IsVisible = true;
								fra_discus.IsVisible = true;
								fra_fiandinv.IsVisible = true;

								st_fiandinv.IsVisible = false;
								st_discussion.IsVisible = false;
								st_reports.IsVisible = false;
								st_prescri.IsVisible = false;
								st_medicines.IsVisible = false;
								st_health.IsVisible = false;
								// Overwrites the UserID field with the chosen patient, so later
								// page code works on this patient.
								UserID = ldl[0].UserID;
								if (ldl[0].ProfileStatus == 0)
								{
									// Each result is awaited in sequence. Both branches of the
									// checks below hide the overlay the same way, so the outcome
									// does not change what is shown.
									bool result = false;
									result = await GetPatientProfileByID(UserID);

									bool resut5 = false;
									resut5 = await GetUserFIAINAPI(UserID);

									bool result1 = false;

									result1 = await GetUserPrescriptionsAsync(UserID);

									bool result2 = false;
									result2 = await GetUserReportsList(UserID);

									bool result3 = false;
									result3 = await GetUserMedicinesAsync(UserID);

									bool result4 = false;

									result4 = await GetUserDiscussionAsync(UserID);

									UpdatePatientstatus(UserID);
									if (result == true || result1 == true || resut5 == true)
									{
										ai_indicator.IsRunning = false;
										ai_indicator.IsEnabled = false;
										ai_indicator.IsVisible = false;
										st_layer.IsVisible = false;
										cnt_actBackgnd.IsVisible = false;
									}
									else
									{
										ai_indicator.IsRunning = false;
										ai_indicator.IsEnabled = false;
										ai_indicator.IsVisible = false;
										st_layer.IsVisible = false;
										cnt_actBackgnd.IsVisible = false;
									}
									if (result2 == true || result3 == true)
									{
										ai_indicator.IsRunning = false;
										ai_indicator.IsEnabled = false;
										ai_indicator.IsVisible = false;
										st_layer.IsVisible = false;
										cnt_actBackgnd.IsVisible = false;
									}
									else
									{
										ai_indicator.IsRunning = false;
										ai_indicator.IsEnabled = false;
										ai_indicator.IsVisible = false;
										st_layer.IsVisible = false;
										cnt_actBackgnd.IsVisible = false;
									}
								}
								else
								{
									// Same flow as the "ListPage" non-zero-status path, but
									// applied to the first sorted patient.
									string RepRefreshDate = "", PresRefreshDate = "", DisRefreshDate = "", MedRefreshDate = "", FAIRefreshDate = "";
									cnt_actBackgnd.IsVisible = true;
									st_layer.IsVisible = true;
									ai_indicator.IsVisible = true;
									ai_indicator.IsRunning = true;
									ai_indicator.IsEnabled = true;
									lbl_loatext.Text = AppResources.fetchdata;

									fra_healthp.IsVisible = true;
									fra_prescr.IsVisible = true;
									fra_reports.IsVisible = true;
									fra_medicines.IsVisible = true;
									fra_discus.IsVisible = true;
									fra_fiandinv.IsVisible = true;

									st_fiandinv.IsVisible = false;
									st_discussion.IsVisible = false;
									st_reports.IsVisible = false;
									st_prescri.IsVisible = false;
									st_medicines.IsVisible = false;
									st_health.IsVisible = false;

									// As in the other branch, these local loaders are not awaited.
									GetPatientProfilefromDB(ldl[0].UserID);
									GetUserFAIfromDb(ldl[0].UserID);
									GetUserReportsfromDb(ldl[0].UserID);
									GetUserPrescriptionsFromDb(ldl[0].UserID);
									GetUserMedicinesFromDb(ldl[0].UserID);
									GetUserDiscussionfromDb(ldl[0].UserID);

									// In this branch the overlay is hidden before the refresh-date
									// lookups rather than after them.
									ai_indicator.IsRunning = false;
									ai_indicator.IsEnabled = false;
									ai_indicator.IsVisible = false;
									st_layer.IsVisible = false;
									cnt_actBackgnd.IsVisible = false;


									//*last refresh date
									var ObjFAILastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi);
									// In this branch the variable names do not match the data
									// kinds. ObjFAILastRefresh/MedRefreshDate hold prescriptions,
									// ObjDLastRefresh/FAIRefreshDate hold reports,
									// ObjMLastRefresh/PresRefreshDate hold medicines,
									// ObjRLastRefresh/DisRefreshDate hold discussion, and
									// ObjPLastRefresh/RepRefreshDate hold FAI. The JSON body and
									// the GetUserLatest calls below pair them correctly by kind.
									var p = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi, ldl[0].UserID);
									if (p.Count > 0 && p != null)
									{
										MedRefreshDate = p[0].RefreshDateTime;
									}
									else if (ObjFAILastRefresh.Count > 0)
									{
										MedRefreshDate = ObjFAILastRefresh[0].RefreshDateTime;
									}
									var ObjDLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserReportsApi);
									var r = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserReportsApi, ldl[0].UserID);
									if (r.Count > 0 && r != null)
									{
										FAIRefreshDate = r[0].RefreshDateTime;
									}
									else if (ObjDLastRefresh.Count > 0)
									{
										FAIRefreshDate = ObjDLastRefresh[0].RefreshDateTime;
									}

									var ObjMLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi);
									var w = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserMedicinesAsyncApi, ldl[0].UserID);
									if (w.Count > 0 && w != null)
									{
										PresRefreshDate = w[0].RefreshDateTime;
									}
									else if (ObjMLastRefresh.Count > 0)
									{
										PresRefreshDate = ObjMLastRefresh[0].RefreshDateTime;
									}

									var ObjRLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi);
									var s = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserDiscussionAsyncApi, ldl[0].UserID);
									if (s.Count > 0)
									{
										DisRefreshDate = s[0].RefreshDateTime;
									}
									else if (ObjRLastRefresh.Count > 0)
									{
										DisRefreshDate = ObjRLastRefresh[0].RefreshDateTime;
									}
									var ObjPLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi);
									var t = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserFAIAsyncApi, ldl[0].UserID);
									if (t.Count > 0)
									{
										RepRefreshDate = t[0].RefreshDateTime;
									}
									else if (ObjPLastRefresh.Count > 0)
									{
										RepRefreshDate = ObjPLastRefresh[0].RefreshDateTime;
									}
									//*last refresh date


									string url = ApiConstants.CheckPatientProfileCount;


									JObject json = new JObject();
									// Same body shape as the "ListPage" path. Each key receives
									// the variable that holds its kind, per the mapping above.
									json.Add("UserID", ldl[0].UserID);
									json.Add("DoctorID", ApiConstants.LoginDoctorID);
									json.Add("ReportRefreshDateTime", FAIRefreshDate);
									json.Add("PrescriptionRefreshDateTime", MedRefreshDate);
									json.Add("MedicineRefreshDateTime", PresRefreshDate);
									json.Add("ThreadRefreshDateTime", DisRefreshDate);
									json.Add("FAIRefreshDateTime", RepRefreshDate);
									try
									{
										// When offline, only an alert is shown. The data loaded
										// from the database stays on screen.
										if (CheckInternet.IsConnecttoNET())
										{
											var response = await ThreadinfoApiServices.ProfileCountDetailsAPI(json, url);
											// The gate is the same as in the other branch: a
											// successful reply and at least one nonzero count
											// per-kind.
											if (response.IsSuccessful && (response.ObjReport.Count > 0 || response.ObjPrescription.Count > 0 || response.ObjMedicine.Count > 0 || response.ObjThread.Count > 0 || response.ObjFAI.Count > 0))
											{
												if (response.ObjReport.Count > 0)
												{
													// Each [0] index again needs an API-wide refresh row
													// for that kind. An empty result throws into the
													// catch below.
													await GetUserLatestReportsAPI(ldl[0].UserID, FAIRefreshDate, ObjDLastRefresh[0]);
												}
												else
												{
													GetUserReportsfromDb(ldl[0].UserID);
												}
												if (response.ObjPrescription.Count > 0)
												{
													await GetUserLatestPrescriptionsAsync(ldl[0].UserID, MedRefreshDate, ObjFAILastRefresh[0]);
												}
												else
												{
													GetUserPrescriptionsFromDb(ldl[0].UserID);
												}

												if (response.ObjMedicine.Count > 0)
												{
													await GetUserLatestMedicinesAsync(ldl[0].UserID, PresRefreshDate, ObjMLastRefresh[0]);
												}
												else
												{
													GetUserMedicinesFromDb(ldl[0].UserID);
												}

												if (response.ObjThread.Count > 0)
												{
													await GetUserLatestDiscussionAsync(ldl[0].UserID, DisRefreshDate, ObjRLastRefresh[0]);
												}
												else
												{
													GetUserDiscussionfromDb(ldl[0].UserID);
												}


												if (response.ObjFAI.Count > 0)
												{
													await GetUserLatestFAIAPI(ldl[0].UserID, RepRefreshDate, ObjPLastRefresh[0]);
												}
												else
												{
													GetUserFAIfromDb(ldl[0].UserID);
												}

											}
										}
										else
										{
											await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
										}


									}
									catch (Exception E)
									{
										// Any failure in the count check or a latest-data fetch
										// ends here, and the overlay is hidden next.
										var message = E.Message.ToString();
									}

									ai_indicator.IsVisible = false;
									ai_indicator.IsRunning = false;
									ai_indicator.IsEnabled = false;
									st_layer.IsVisible = false;
									st_layer.IsVisible = false;
									cnt_actBackgnd.IsVisible = false;
								}
							}
							// Clears the same refresh markers as the "ListPage" path.
							ApiConstants.PatientDBRefresh = 0;
							ApiConstants.PatiDBRefName = "";
							ai_indicator.IsRunning = false;
							ai_indicator.IsEnabled = false;
							ai_indicator.IsVisible = false;
							st_layer.IsVisible = false;
							cnt_actBackgnd.IsVisible = false;
						}
						// Hides the overlay for every path through a non-empty patient list,
						// including a NavigationName that matches neither case.
						ai_indicator.IsRunning = false;
						ai_indicator.IsEnabled = false;
						ai_indicator.IsVisible = false;
						st_layer.IsVisible = false;
						cnt_actBackgnd.IsVisible = false;
						// Removing the handler before adding it keeps exactly one ItemSelected
						// subscription when this method runs more than once.
						lv_patientsList.ItemSelected -= PatientList_ItemSelected;
						lv_patientsList.ItemSelected += PatientList_ItemSelected;
					}
					else
					{
						// With no stored patients, an empty list is bound so the list view shows
						// nothing. The visibility of lv_patdetaiList and lv_patientsList is left
						// unchanged.
						lv_checkpatienList.IsVisible = false;
						PatientsListDB = new List<patientslist>();
						lv_patientsList.ItemsSource = PatientsListDB;
						ai_indicator.IsRunning = false;
						ai_indicator.IsEnabled = false;
						ai_indicator.IsVisible = false;
						st_layer.IsVisible = false;
						cnt_actBackgnd.IsVisible = false;
					}
					ai_indicator.IsRunning = false;
					ai_indicator.IsEnabled = false;
					ai_indicator.IsVisible = false;
					st_layer.IsVisible = false;
					cnt_actBackgnd.IsVisible = false;
					// Busy is cleared here for both the empty and non-empty patient lists.
					isBusy = false;
					OnPropertyChanged("IsBusy");
				}
				else
				{
					// Path taken when no doctor is logged in (LoginDoctorID ≤ 0). Only the overlay
					// and busy flag are reset.
					ai_indicator.IsRunning = false;
					ai_indicator.IsEnabled = false;
					ai_indicator.IsVisible = false;
					st_layer.IsVisible = false;
					cnt_actBackgnd.IsVisible = false;
					isBusy = false;
					OnPropertyChanged("IsBusy");
				}
				// Final hide after either branch. Setting these flags again has no further effect.
				ai_indicator.IsRunning = false;
				ai_indicator.IsEnabled = false;
				ai_indicator.IsVisible = false;
				st_layer.IsVisible = false;
				cnt_actBackgnd.IsVisible = false;


			}
			catch (Exception e)
			{
				// Any exception from the database reads or panel setup ends here. The overlay is
				// hidden and busy cleared, so the page is not left blocked.
				var message = e.Message.ToString();
				ai_indicator.IsRunning = false;
				ai_indicator.IsEnabled = false;
				ai_indicator.IsVisible = false;
				st_layer.IsVisible = false;
				cnt_actBackgnd.IsVisible = false;
				isBusy = false;
				OnPropertyChanged("IsBusy");
			}
		}
		#endregion
    }
}

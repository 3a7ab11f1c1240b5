/*
 * Loads the logged-in doctor's inactive patients into the inactive list view, handles that list's
 * row actions, and fetches the notification count. GetInActPatRefListAPI sends the stored refresh
 * timestamp to the web API, saves returned profiles and deletions to the local database, then
 * reloads the list from that database. The database loaders mark each row's status label or action
 * button from its connection status, sort the rows by user name and bind them. Row buttons restore
 * a patient to active, remove the record or send a one-time code. OnActiveArchClick switches back
 * to the active tab and refetches the active list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.DataBase.DBServices;
using PCLStorage;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using Plugin.Messaging;

namespace ZenbeNo.XAML
{
	public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
	{

		#region Unwanted Method
		/// <summary>
		/// Unlike GetInActPatientListfromDB, an empty result here leaves the previous items and
		/// hides the no-patients label instead of showing it.
		/// </summary>
		private async void GetInActPatListfromDB()
		{
			try
			{
				// With no logged-in doctor (ID 0 or less) nothing is changed.
				if (ApiConstants.LoginDoctorID > 0)
				{
					lv_patientsList.IsVisible = false;
					lv_checkpatList.IsVisible = false;
					lbl_nopatients.IsVisible = false;
					lv_InActPatientList.IsVisible = true;
					PatientsList = await PatientsinfoDBServices.GetInActPatientDetailsByID(ApiConstants.LoginDoctorID);
					if (PatientsList.Count > 0) //If records available
					{
						foreach (var data in PatientsList)
						{
							// Rows whose ConnectionStatusID is 8 show the status text and hide the
							// action button; every other status shows the button instead.
							if (data.ConnectionStatusID == 8)
							{
								data.PatientStatusvisible = true;
								data.Buttonvisible = false;
							}
							else
							{
								data.PatientStatusvisible = false;
								data.Buttonvisible = true;
							}
						}

						// Sorting runs after the flags are set, and the sorted copy replaces
						// PatientsList.
						PatientsList = PatientsList.OrderBy(x => x.UserName).ToList();

						if (Device.Idiom == TargetIdiom.Tablet)
						{
							// Row height 105 plus 10 spacing per row; for example, 3 patients give
							// 3*105 + 3*10 = 345.
							lv_InActPatientList.HeightRequest = (PatientsList.Count * 105) + (PatientsList.Count * 10);
						}
						lv_InActPatientList.ItemsSource = PatientsList;
						lv_InActPatientList.ScrollTo(PatientsList?.FirstOrDefault(), ScrollToPosition.MakeVisible, false);

						// Removing the handler before adding it keeps one subscription however
						// often the list is reloaded.
						lv_InActPatientList.ItemSelected -= InActPatientList_ItemSelected;
						lv_InActPatientList.ItemSelected += InActPatientList_ItemSelected;
					}
				}

			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}
		/// <summary>
		/// Returns whatever the database insert reports, and false when offline or when anything
		/// throws; the static IsFromPatInActTab flag is set before any work.
		/// </summary>
		private async System.Threading.Tasks.Task<bool> GetInActPatRefListAPI()
		{
			bool InsertStatus = false; ;
			ApiConstants.IsFromPatInActTab = true;

			try
			{
				// Refresh row 171 holds the timestamp sent to the server so that it only returns
				// changes after it.
				var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(171);
				var APIURL = ApiConstants.GetMyPatientsInActive;

				var SearchObject = new JObject
				   {
					   {"DoctorID",ApiConstants.LoginDoctorID},
					   {"LanguageType","English"},
					   {"RefreshDateTime",ObjLastRefresh[0].RefreshDateTime }
				   };

				//this refresh key is updated if server returns data.if server does not return any data previous date is retained
				if (CheckInternet.IsConnecttoNET())
				{
					PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(SearchObject, APIURL);

					// Proceeds when the response has either changed profiles or deletion entries.
					if ((PatientDetailsApi.ObjUsersProfileList.Count > 0 && PatientDetailsApi.ObjUsersProfileList != null) ||
						((PatientDetailsApi.ObjDeleteDoctorList.Count > 0 && PatientDetailsApi.ObjDeleteDoctorList != null)))
					{
						var LastTableObj = new lastrefreshapi();
						LastTableObj.ID = ObjLastRefresh[0].ID;
						LastTableObj.ApiName = ObjLastRefresh[0].ApiName;

						// The stored timestamp comes from the first profile and is only updated
						// when profiles arrive, so a deletion-only response keeps the old
						// timestamp.
						if (PatientDetailsApi.ObjUsersProfileList.Count > 0 && PatientDetailsApi.ObjUsersProfileList != null)
						{

							LastTableObj.RefreshDateTime = PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime;
							await LastRefreshDBServices.UpdateLastRefreshapi(LastTableObj);
						}

						// The folder returned for "PatientPhoto" is handed to the insert together
						// with the profiles.
						var ImageFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");

						InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, ImageFolder);

						// Deletion errors are caught here so the list still reloads and the
						// loaders are still hidden.
						try
						{
							if (PatientDetailsApi.ObjDeleteDoctorList.Count > 0 && PatientDetailsApi.ObjDeleteDoctorList != null)
							{
								await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
							}
						}
						catch (Exception ex) { ex.Message.ToString(); }

						// GetInActPatientListfromDB is async void and not awaited, so the loaders
						// below may hide before the list is bound.
						GetInActPatientListfromDB();

						ai_patloader.IsEnabled = false;
						ai_patloader.IsVisible = false;
						ai_patloader.IsRunning = false;

						actInd.IsEnabled = false;
						actInd.IsVisible = false;
						actInd.IsRunning = false;

						st_layer.IsVisible = false;
						actIndBackground.IsVisible = false;
					}
					else
					{
						// Even with no server changes the list is rebuilt from the local database.
						GetInActPatientListfromDB();

						ai_patloader.IsEnabled = false;
						ai_patloader.IsVisible = false;
						ai_patloader.IsRunning = false;

						actInd.IsEnabled = false;
						actInd.IsVisible = false;
						actInd.IsRunning = false;

						st_layer.IsVisible = false;
						actIndBackground.IsVisible = false;

					}

				}
				else
				{

					// Offline: only ai_patloader is hidden and the list is not reloaded.
					await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
					InsertStatus = false;

					ai_patloader.IsEnabled = false;
					ai_patloader.IsVisible = false;
					ai_patloader.IsRunning = false;

				}

			}
			catch (Exception ex)
			{

				ex.Message.ToString();
				InsertStatus = false;

				ai_patloader.IsEnabled = false;
				ai_patloader.IsVisible = false;
				ai_patloader.IsRunning = false;

			}

			return InsertStatus;

		}
		/// <summary>
		/// Same loading as GetInActPatListfromDB, but an empty result binds an empty list and shows
		/// the no-patients label.
		/// </summary>
		private async void GetInActPatientListfromDB()
		{
			try
			{
				if (ApiConstants.LoginDoctorID > 0)
				{
					lv_InActPatientList.IsVisible = true;
					lv_checkpatList.IsVisible = false;
					lv_patientsList.IsVisible = false;
					lbl_nopatients.IsVisible = false;
					PatientsList = await PatientsinfoDBServices.GetInActPatientDetailsByID(ApiConstants.LoginDoctorID);
					if (PatientsList.Count > 0) //If records available
					{
						foreach (var data in PatientsList)
						{
							if (data.ConnectionStatusID == 8)
							{
								data.PatientStatusvisible = true;
								data.Buttonvisible = false;
							}
							else
							{
								data.PatientStatusvisible = false;
								data.Buttonvisible = true;
							}
						}

						PatientsList = PatientsList.OrderBy(x => x.UserName).ToList();

						if (Device.Idiom == TargetIdiom.Tablet)
						{
							lv_InActPatientList.HeightRequest = (PatientsList.Count * 105) + (PatientsList.Count * 10);
						}
						lv_InActPatientList.ItemsSource = PatientsList;
						lv_InActPatientList.ScrollTo(PatientsList?.FirstOrDefault(), ScrollToPosition.MakeVisible, false);

						lv_InActPatientList.ItemSelected -= InActPatientList_ItemSelected;
						lv_InActPatientList.ItemSelected += InActPatientList_ItemSelected;
					}
					else
					{

						// A fresh empty list is bound so rows from an earlier load disappear.
						lv_patientsList.IsVisible = false;
						lbl_nopatients.IsVisible = true;
						lv_checkpatList.IsVisible = false;
						lv_InActPatientList.IsVisible = true;
						List<patientslist> patientList = new List<patientslist>();
						lv_InActPatientList.ItemsSource = patientList;
					}
				}

			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}
		void InActPatientList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as patientslist;
			// Clearing SelectedItem raises ItemSelected again with null, which this check ignores,
			// so the alert shows once per tap.
			if (e.SelectedItem != null)
			{
				try
				{
					((ListView)sender).SelectedItem = null;
				}
				catch (Exception ex)
				{
					ex.Message.ToString();
				}

				// The alert is not awaited; the handler returns at once.
				DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patrecondealert, Resx.AppResources.ok);
				return;
			}
		}
		/// <summary>
		/// The sender is the row's Image, whose BindingContext is that row's patientslist.
		/// </summary>
		public async void OnInActConnClicked(object sender, EventArgs e)
		{
			var button = (Image)sender;
			var connectobject = button.BindingContext as patientslist;
			if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patrecoaler, Resx.AppResources.yes, Resx.AppResources.no))
			{
				ai_patloader.IsEnabled = true;
				ai_patloader.IsVisible = true;
				ai_patloader.IsRunning = true;
				// The local row is updated only when the server call succeeded.
				if (await UpdateArchtoActivePatient(connectobject))
					UpdateInActPatientDB(connectobject);
				// The list reloads whether or not the restore succeeded.
				GetInActPatientListfromDB();
				ai_patloader.IsEnabled = false;
				ai_patloader.IsVisible = false;
				ai_patloader.IsRunning = false;
			}
		}
		public async void OnInActRemoveConClick(object sender, EventArgs e)
		{
			var button = (Image)sender;

			var connectobject = button.BindingContext as patientslist;

			// Rows without a patientslist binding are ignored; DeletePatientRecord is not awaited.
			if (connectobject != null)
			{
				DeletePatientRecord(connectobject);
			}
		}
		public void OnInActReConClicked(object sender, EventArgs e)
		{
			var button = (Image)sender;
			var connectobject = button.BindingContext as patientslist;

			if (connectobject != null)
			{
				SendOTPPatient(connectobject);
			}
		}
		/// <summary>
		/// Sends DoctorID and UserID to the archive-to-active endpoint and returns true only when
		/// the response IsSuccessful; every path hides ai_patloader before showing its alert.
		/// </summary>
		private async System.Threading.Tasks.Task<bool> UpdateArchtoActivePatient(patientslist objdetails)
		{
			bool UpdateStatus = false;

			try
			{
				var APIURL = ApiConstants.UpdateArchiveToActiveByDoctorId;

				var SearchObject = new JObject
			   {
					{"DoctorID",ApiConstants.LoginDoctorID},
					{"UserID",objdetails.UserID}

				};

				if (CheckInternet.IsConnecttoNET())
				{
					try
					{
						Response = await DoctorinfoApiServices.SaveDoctorDetailsApi(SearchObject, APIURL);

						if (Response.IsSuccessful)
						{
							UpdateStatus = true;
							ai_patloader.IsEnabled = false;
							ai_patloader.IsVisible = false;
							ai_patloader.IsRunning = false;
							await DisplayAlert(Resx.AppResources.success, Resx.AppResources.patrecosuale, Resx.AppResources.ok);
						}
						else
						{
							ai_patloader.IsEnabled = false;
							ai_patloader.IsVisible = false;
							ai_patloader.IsRunning = false;
							// On failure the server's own error message is shown.
							await DisplayAlert(Resx.AppResources.failed, Response.ErrorMessage.ToString(), Resx.AppResources.ok);

						}
					}
					catch (Exception ex)
					{
						ex.Message.ToString();
						ai_patloader.IsEnabled = false;
						ai_patloader.IsVisible = false;
						ai_patloader.IsRunning = false;
						await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patrecofaale, Resx.AppResources.ok);
					}

				}
				else
				{
					ai_patloader.IsEnabled = false;
					ai_patloader.IsVisible = false;
					ai_patloader.IsRunning = false;
					await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
				}

			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				ai_patloader.IsEnabled = false;
				ai_patloader.IsVisible = false;
				ai_patloader.IsRunning = false;
				await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patrecofaale, Resx.AppResources.ok);
			}

			return UpdateStatus;
		}

		private void UpdateInActPatientDB(patientslist objdetails)
		{
			try
			{
				// Marks every local row with this MyDoctorsID, storing the text of true.
				string updatequery = "update patientslist set PatientStatus = ? where MyDoctorsID = ? ";
				// Wait blocks until the update completes, so the reload in OnInActConnClicked
				// reads the changed row.
				App.Database.DBConnection().ExecuteAsync(updatequery, true.ToString(), objdetails.MyDoctorsID).Wait();
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
		}
		/// <summary>
		/// Switches to the active tab: swaps the underline bars and button colours, clears the
		/// search box, binds an empty list to all three list views so stale rows vanish, then shows
		/// the loader while GetPatientRefList runs.
		/// </summary>
		private async void OnActiveArchClick(object sender, EventArgs e)
		{

			bv_inactive_arch.IsVisible = false;
			bv_active_arch.IsVisible = true;

			// Grey marks the unselected tab and blue the selected one.
			btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
			btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);

			btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
			btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);

			ent_search.Text = "";
			lv_searchpatiList.IsVisible = false;
			lbl_nopatients.IsVisible = false;


			List<patientslist> plist = new List<patientslist>();
			lv_patientsList.ItemsSource = plist;

			lv_patientsList.IsVisible = true;



			// The same empty list instance serves as the source of all three list views.
			lv_InActPatientList.ItemsSource = plist;
			lv_InActPatientList.IsVisible = false;

			lv_checkpatList.IsVisible = false;
			lv_checkpatList.ItemsSource = plist;
			actIndBackground.IsVisible = true;
			st_layer.IsVisible = true;
			actInd.IsEnabled = true;
			actInd.IsVisible = true;
			actInd.IsRunning = true;
			lbl_loatext.Text = Resx.AppResources.fetchdata;
			await this.GetPatientRefList();

			actInd.IsEnabled = false;
			actInd.IsVisible = false;
			actInd.IsRunning = false;
			st_layer.IsVisible = false;
			actIndBackground.IsVisible = false;


		}
		/// <summary>
		/// Reads refresh row 181, copies its timestamp into ApiConstants.RefreshTime and asks the
		/// server for the notification count since then.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> GetNotifyListasync()
		{
			bool result = false;

			try
			{
				var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(181);
				ApiConstants.RefreshTime = ObjLastRefresh[0].RefreshDateTime;


				var APIURL = ApiConstants.GetDoctorNotifyCountList;
				var SearchObject = new JObject
				   {
					  {"DoctorID",ApiConstants.LoginDoctorID},
					  {"LanguageType","English"},
					  {"Type", "Count"},
					  {"RefreshDateTime", ApiConstants.RefreshTime }
				   };

				if (CheckInternet.IsConnecttoNET())
				{

					NotifyListResponseApi = await DoctorinfoApiServices.GetNotifyListAPI(SearchObject, APIURL);

					if ((NotifyListResponseApi != null))
					{
						if (NotifyListResponseApi != null && NotifyListResponseApi.CountValue > 0)
						{
							// While the stored timestamp still equals this hard-coded value the
							// shared Count is blanked instead of showing the number.
							if (ObjLastRefresh[0].RefreshDateTime == "2015-01-01")
							{
								MasterPageDetail.Count = "";
							}
							else
							{
								MasterPageDetail.Count = (NotifyListResponseApi.CountValue).ToString();
							}

							// The new timestamp is saved only when the response carries a
							// non-empty one.
							if (NotifyListResponseApi.RefreshDateTime != null && NotifyListResponseApi.RefreshDateTime != "")
							{
								await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = NotifyListResponseApi.RefreshDateTime });
							}



						}

					}
					else
					{
						// result becomes true only on a null response; a non-null response, an
						// offline device or an exception all return false.
						result = true;
						MasterPageDetail.Count = "";
					}
				}
				else
				{
					await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
					result = false;
				}



			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				result = false;
			}

			return result;
		}

		#endregion
	}
}

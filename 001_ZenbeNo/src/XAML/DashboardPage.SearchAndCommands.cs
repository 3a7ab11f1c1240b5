/*
 * Handles the dashboard's patient search, back navigation, pull-to-refresh commands and the
 * left-column layout toggle, all on one page. A 10-character phone number is matched against the
 * local patient table first and sent to the web API only when nothing local matches. API results
 * get their thumbnails and mobile numbers prepared before the search list is shown. Back
 * navigation either closes an open detail panel and reloads that patient's sections from the local
 * database, or clears the shared ApiConstants state and pops the modal page. The refresh commands
 * use IsBusy flags to stop overlapping runs and fetch data for the current UserID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using WebApiServices = ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage
	{
		/// <summary>
		/// The number must be non-empty and exactly 10 characters long, spaces included, so
		/// "9876543210" goes ahead while "98765" or an empty box only shows an alert. The overlay
		/// is hidden again once the search finishes, but the clear icon stays visible until the box
		/// is reset.
		/// </summary>
		public async void SearchPatientsMethod()
		{
			// The null test comes first so that Length is never read on a null Text.
			if (ent_search.Text != null && ent_search.Text != "") {
				if (ent_search.Text.Length == 10) {
					imv_search.IsVisible = false;
					imv_search.IsEnabled = false;
					cnt_actBackgnd.IsVisible = true;
					st_layer.IsVisible = true;
					ai_indicator.IsEnabled = true;
					ai_indicator.IsVisible = true;
					ai_indicator.IsRunning = true;
					lbl_loatext.Text = AppResources.fetchdata;
					imv_clear.IsVisible = true;
					imv_clear.IsEnabled = true;

					// The whole local patient table is loaded and filtered in memory, and the
					// field is overwritten with the filtered result, so after a search it holds
					// only the matches or an empty list.
					PatientsListDB = await PatientsinfoDBServices.GetPatientDetailsList();

					if (PatientsListDB.Count > 0) {
						// The match is exact string equality, so a stored number saved with a
						// country code or spaces does not match and the search falls through to
						// the API.
						PatientsListDB = PatientsListDB.Where (x => x.ContactNumber == ent_search.Text).ToList ();
						if (PatientsListDB.Count > 0) {
							lv_checkpatienList.IsVisible = true;
							CheckPatientsfromDB (PatientsListDB);
						} else {
							// Local rows exist but none has this number, so the API is asked
							// instead.
							await GetSearchPatientByPhNo ();
						}
						
					} else {
						// The local table is empty, so the API is the only source.
						await GetSearchPatientByPhNo ();
					}
						
					// The not-found path in GetSearchPatientByPhNo has already hidden these
					// controls, and hiding them a second time has no further effect.
					ai_indicator.IsEnabled = false;
					ai_indicator.IsVisible = false;
					ai_indicator.IsRunning = false;
					st_layer.IsVisible = false;
					cnt_actBackgnd.IsVisible = false;

				} else { 
					await DisplayAlert (AppResources.alert, AppResources.plstendignumalert, AppResources.ok);
				}
			} else { 
				await DisplayAlert (AppResources.alert, AppResources.plstendignumalert, AppResources.ok);
			}
		}

		/// <summary>
		/// Returns true only when the API sends back at least one patient. No results, no
		/// connection or any exception all give false, and exceptions are caught here so the caller
		/// sees only that false. The number is read straight from ent_search, so the box must still
		/// hold it when this runs.
		/// </summary>
		public async Task<bool> GetSearchPatientByPhNo()
		{
			bool getstatus = false;
			try{
				await LastRefreshDBServices.SelectWithApiID(159);

				string strurl = ApiConstants.SearchPatientsByUserPhoneNumber;
				JObject json;

				// Only trailing spaces are removed; "9876543210 " becomes "9876543210", but
				// leading spaces are kept.
				string ph_number = ent_search.Text.TrimEnd (' ');
                json = new JObject {
                    {"UserName",ph_number},
                    { "DoctorID",ApiConstants.LoginDoctorID},
                    {"LanguageType", "English"},
                    {"RefreshDateTime","2015-01-01"}
                };

                // Without a connection no request is sent; the user gets an alert and the method
                // returns false.
                if (CheckInternet.IsConnecttoNET()) {
                    PatientDetailsApi = await WebApiServices.PatientsinfoApiServices.SearchPatientDetailsFromAPI (json,strurl);

                    // A null result list would throw here, land in the outer catch and return
                    // false.
                    if (PatientDetailsApi.ObjSearchPatientsList.Count > 0) {

                        // One folder holds the thumbnails for every patient in this result set.
                        IFolder Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder ("SearcPatiPhoto");
                        for (int i = 0; i < PatientDetailsApi.ObjSearchPatientsList.Count; i++) {
                            // Each patient has its own try, so a bad Base64 string or a storage
                            // failure blanks only that patient's LocalFilePath and the loop goes
                            // on.
                            try{
                                if (PatientDetailsApi.ObjSearchPatientsList [i].ThumbnailBytes != null) {
                                    ObjSearchPatientsList obj = PatientDetailsApi.ObjSearchPatientsList [i];


                                    // Convert.FromBase64String throws FormatException on malformed
                                    // input, which the inner catch handles.
                                    var thumpfileUrl = await PCLImageFilePath.StoreThumbnailImagesWithPath (Ifolder, Convert.FromBase64String (PatientDetailsApi.ObjSearchPatientsList [i].ThumbnailBytes));

                                    obj.LocalFilePath = thumpfileUrl;
                                    PatientDetailsApi.ObjSearchPatientsList [i].SourceImage = PatientDetailsApi.ObjSearchPatientsList [i].LocalFilePath;

                                } else {
                                    // The placeholder image is set only on Android and iOS; on
                                    // other platforms these fields keep whatever the API returned.
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS") {
                                        var imageSource = ImageSource.FromFile ("user.png");
                                        PatientDetailsApi.ObjSearchPatientsList [i].LocalFilePath = imageSource.ToString ();
                                        PatientDetailsApi.ObjSearchPatientsList [i].SourceImage = imageSource;
                                    }
                                }
                            }catch(Exception ex) {
                                var eur = ex.Message.ToString ();
                                PatientDetailsApi.ObjSearchPatientsList [i].LocalFilePath = "";
                            }

                            // This sits outside the inner try, so it runs even after an image
                            // failure. For example, "+91" and "9876543210" give "+919876543210",
                            // while a null code is replaced with "" and the mobile number is just
                            // the contact number.
                            if (PatientDetailsApi.ObjSearchPatientsList [i].CountryCode != null) {
                                PatientDetailsApi.ObjSearchPatientsList [i].MobileNumber = PatientDetailsApi.ObjSearchPatientsList [i].CountryCode + PatientDetailsApi.ObjSearchPatientsList [i].ContactNumber;
                            } else {
                                PatientDetailsApi.ObjSearchPatientsList [i].CountryCode = "";
                                PatientDetailsApi.ObjSearchPatientsList [i].MobileNumber = PatientDetailsApi.ObjSearchPatientsList [i].CountryCode + PatientDetailsApi.ObjSearchPatientsList [i].ContactNumber;
                            }
                        }

                        getstatus = true;
                        // The other three lists are hidden and the search list is given an empty
                        // source before the API results are passed to GetSearchPatientsfromDB.
                        lv_patdetaiList.IsVisible = false;
                        lv_patientsList.IsVisible = false;
                        lv_checkpatienList.IsVisible = false;
                        List<ObjSearchPatientsList> empty = new List<ObjSearchPatientsList> ();
                        lv_searchpatiList.IsVisible = true;
                        lv_searchpatiList.ItemsSource = empty;
                        GetSearchPatientsfromDB (PatientDetailsApi.ObjSearchPatientsList);

                    } else {
                        // With no match the search box, icons and overlay return to their idle
                        // state before the not-found alert is shown.
                        ent_search.Text = "";
                        imv_clear.IsVisible = false;
                        imv_search.IsVisible = true;
                        imv_search.IsEnabled = true;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert (AppResources.alert, AppResources.doesnotexialert, AppResources.ok);
                        getstatus = false;
                    }
                } else {
                    await DisplayAlert (AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    getstatus = false;
                }

			}catch(Exception ex){
				string errorMessage = ex.Message.ToString ();
				getstatus = false;
			}

			return getstatus;
		}

		/// <summary>
		/// Any of the six open detail panels makes this an in-page back step: the section frames
		/// and add/edit icons come back and the patient's sections reload from the local database.
		/// With no panel open, the page itself is closed.
		/// </summary>
		public void CheckGotoBack()
		{
            if (st_fiandinv.IsVisible || st_reports.IsVisible || st_prescri.IsVisible || st_medicines.IsVisible || st_discussion.IsVisible || st_health.IsVisible) {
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
				cnt_actBackgnd.IsVisible = true;
				st_layer.IsVisible = true;
				ai_indicator.IsVisible = true;
				ai_indicator.IsRunning = true;
				ai_indicator.IsEnabled = true;
				imv_mainaddfininv.IsEnabled = true;
				imv_mainaddrert.IsEnabled = true;
				imv_mainaddprescri.IsEnabled = true;
				imv_mainaddmedi.IsEnabled = true;
				imv_addfiain.IsEnabled = true;
				imv_addrert.IsEnabled = true;
				imv_addprescri.IsEnabled = true;
				imv_addmedi.IsEnabled = true;
				imv_addbmi.IsEnabled = true;
				imv_editbmi.IsEnabled = true;
				imv_addbp.IsEnabled = true;
				imv_editbp.IsEnabled = true;
				imv_adddiabet.IsEnabled = true;
				imv_editdiabet.IsEnabled = true;
				imv_addalergy.IsEnabled = true;
				imv_admorealegy.IsEnabled = true;
				imv_addchole.IsEnabled = true;
				imv_editchole.IsEnabled = true;
				imv_addhabits.IsEnabled = true;

				// Sections reload only when a positive UserID is set.
				if (UserID > 0) {
					GetPatientProfilefromDB (UserID);
					GetUserReportsfromDb (UserID);
					GetUserPrescriptionsFromDb (UserID);
					GetUserMedicinesFromDb (UserID);
					GetUserDiscussionfromDb (UserID);
					GetUserFAIfromDb (UserID);
				}
				ai_indicator.IsRunning = false;
				ai_indicator.IsEnabled = false;
				ai_indicator.IsVisible = false;
				st_layer.IsVisible = false;
				cnt_actBackgnd.IsVisible = false;
			} else {
				GoToClose ();
			}
		}

		/// <summary>
		/// The shared image lists are emptied and the page-level and ApiConstants ids are reset to
		/// 0, so the next patient opened starts from clean shared state. PopModalAsync is not
		/// awaited, so this returns before the pop finishes.
		/// </summary>
		public void GoToClose(){
			// The loop runs over a ToList copy so that removing items does not change the
			// collection being enumerated.
			foreach (var reportImage in ApiConstants.ReportImages.ToList ()) {

                ApiConstants.ReportImages.Remove (reportImage);
			}
            foreach (var prescriptionImage in ApiConstants.PrescrptImages.ToList ()) {

                ApiConstants.PrescrptImages.Remove (prescriptionImage);
			}
            ApiConstants.ReportID = 0;
            ApiConstants.PrescriptionID = 0;
            ApiConstants.MedicineID = 0;
            MedicineRxID = 0;
            MedicineSosID = 0;
            ReportID = 0;
            PrescriptionID = 0;
            ApiConstants.UserID = 0;
            ApiConstants.PatiDBRefName = "";
            ApiConstants.PatientDBRefresh = 0;
            ApiConstants.MyMedID = 0;
            ApiConstants.MyPrescID = 0;
            ApiConstants.MyRepID = 0;
            ApiConstants.PrescriptionID = 0;
            ApiConstants.ReportID = 0;
            ApiConstants.MedicineID = 0;
            ApiConstants.DoctorDBRefresh = 3;
            ApiConstants.GridIsExpand = false;
            ApiConstants.BackNavigation = false;
			ToolbarItems.Clear ();
            Navigation.PopModalAsync ();
		}

		/// <summary>
		/// The notification is raised only when the value actually changes, so setting the same
		/// value twice notifies once.
		/// </summary>
		public bool IsBusy
		{
			get { return isBusy; }
			set
			{
				if (isBusy == value)
					return;

				isBusy = value;
				OnPropertyChanged ("IsBusy");
			}
		}
		/// <summary>
		/// The command is built on first access and reused afterwards. Its can-execute test reads
		/// IsBusy, but the Command re-checks it only when ChangeCanExecute is called, which is why
		/// the execute method calls it after each flag change.
		/// </summary>
		public Command LoadTweetsCommand
		{
			get
			{
				return loadTweetsCommand
					?? (loadTweetsCommand = new Command(ExecuteLoadTweetsCommand, () => !IsBusy));
			}
		}

		/// <summary>
		/// The IsBusy guard drops a second run started while one is still in progress. The local
		/// patient list loads first, then the selected patient's data is fetched from the API one
		/// awaited call after another.
		/// </summary>
		async void ExecuteLoadTweetsCommand()
		{
			if (IsBusy)
				return;

			IsBusy = true;
			LoadTweetsCommand.ChangeCanExecute();


			GetPatientListfromDB ();

			if (UserID > 0) {
					
					await GetPatientList ();


					await GetPatientProfileByID (UserID);
					await GetUserFIAINAPI (UserID);
					await GetUserDiscussionAsync (UserID);
					await GetUserPrescriptionsAsync (UserID);
					await GetUserReportsList (UserID);
					await GetUserMedicinesAsync (UserID);

				}
			

			IsBusy = false;
			LoadTweetsCommand.ChangeCanExecute();
		}


		/// <summary>
		/// A separate flag keeps this refresh independent of the one that IsBusy guards.
		/// </summary>
		public bool IsBusy_v
		{
			get { return isBusy_v; }
			set
			{
				if (isBusy_v == value)
					return;

				isBusy_v = value;
				OnPropertyChanged ("IsBusy_v");
			}
		}
		public Command LoadTweetsCommand_v
		{
			get
			{
				return loadTweetsCommand_v
					?? (loadTweetsCommand_v = new Command(ExecuteLoadTweetsCommand_v, () => !IsBusy_v));
			}
		}

		/// <summary>
		/// For reports, prescriptions, medicines, discussions and the FAI section, only the variant
		/// currently on screen is refreshed; if neither condition holds for a section, that section
		/// is left alone. The six health-metric sets are always reloaded when UserID is positive.
		/// </summary>
		async void ExecuteLoadTweetsCommand_v()
		{
			if (IsBusy_v)
				return;

			IsBusy_v = true;
			LoadTweetsCommand_v.ChangeCanExecute();

			// The branch depends only on the button's background colour: if btn_latestre is
			// exactly RGB(68,100,163) the latest reports are fetched, otherwise the past reports
			// are fetched when bv_pastre is visible.
			if (btn_latestre.BackgroundColor == Color.FromRgb (68, 100, 163)) {

				if (UserID > 0) {
					await GetLatestReportsList (UserID);
				}
			} else if (bv_pastre.IsVisible) {
				if (UserID > 0) {
					await GetPastReportsList (UserID);
				}
			}

			if (bv_active.IsVisible) {
				if (UserID > 0) {
					await GetActivePrescriptionsList (UserID);
				}
			} else if (bv_inactive.IsVisible) {
				if (UserID > 0) {
					await GetInActivePrescriptionsList (UserID);
				}
			}


			// The same colour test picks active medicines, with bv_medinactive visibility as the
			// fallback.
			if (btn_medactive.BackgroundColor == Color.FromRgb (68, 100, 163)) {

				if (UserID > 0) {
					await GetMedicinesAsync (UserID);
				}
			} else if (bv_medinactive.IsVisible) {
				if (UserID > 0) {
					await GetInActMedicinesAsync (UserID);
				}
			}


			// The health metrics do not depend on any tab state and load in this fixed order.
			if (UserID > 0) {
				await GetUserBMIDetails (UserID);
				await GetUserBPDetails (UserID);
				await GetUserCholesterolDetails (UserID);
				await GetUserDiabeticDetails (UserID);
				await GetUserHabitsDetailsAsync (UserID);
				await GetUserAllergiesDetails (UserID);
			}

			if (bv_activedisc.IsVisible) {
				if (UserID > 0) {
					await GetActiveDiscussionList (UserID);
				}
			} else if (bv_inactivedis.IsVisible) {
				if (UserID > 0) {
					await GetInActiveDiscussionList (UserID);
				}
			}


			if (btn_activefai.BackgroundColor == Color.FromRgb (68, 100, 163)) {

				if (UserID > 0) {
					await GetActiveFAIList (UserID);
				}
			} else if (bv_inactfai.IsVisible) {
				if (UserID > 0) {
					await GetInActiveFAIList (UserID);
				}
			}

			IsBusy_v = false;
			LoadTweetsCommand_v.ChangeCanExecute ();
		}

		/// <summary>
		/// This uses the same change-only notification as IsBusy, with its own backing field.
		/// </summary>
		public bool IsBusy_d
		{
			get { return isBusy_d; }
			set
			{
				if (isBusy_d == value)
					return;

				isBusy_d = value;
				OnPropertyChanged ("IsBusy_d");
			}
		}

		/// <summary>
		/// Sets ProfileStatus to 1 on the patientslist rows with this UserID; the ? placeholders
		/// are bound in order, 1 then userid. ExecuteAsync is not awaited, so true means only that
		/// starting the call did not throw, not that a row changed.
		/// </summary>
		public bool UpdatePatientstatus(int userid){
			bool updatestatus = false;
			try{
				App.Database.DBConnection().ExecuteAsync("update patientslist set ProfileStatus = ? where UserID = ?", 1, userid); 
				updatestatus = true;
			}catch(Exception ex){
				var ert = ex.Message.ToString ();

			}
			return updatestatus;
		}

		/// <summary>
		/// Shrinks the left column to width 20 and hides the patient list and search so that only
		/// the next arrow shows. GridIsExpand is set to true for the rest of the app to read.
		/// </summary>
		public void GExpandGrid()
		{
            ApiConstants.GridIsExpand = true;
			imv_previous.IsVisible = false;
			imv_next.IsVisible = true;
			imv_next.IsEnabled = true;
			st_columnone.IsVisible = true;
			st_mypatients.IsVisible = false;
			gri_searchpatient.IsVisible = false;
			st_columnone.WidthRequest = 20;
			imv_search.IsVisible = false;
			imv_next.VerticalOptions = LayoutOptions.Center;
			imv_next.HorizontalOptions = LayoutOptions.Start;
		}

		/// <summary>
		/// Restores the left column to width 190, clears the search box, empties the search and
		/// check lists, and shows the patient list refilled by GetPatientListfromDB.
		/// </summary>
		public async void GotoPreviousGrid()
		{
            ApiConstants.GridIsExpand = false;
			imv_next.IsVisible = false;
			imv_previous.IsVisible = true;
			imv_previous.IsEnabled = true;
			st_columnone.IsVisible = true;
			st_mypatients.IsVisible = true;
			gri_searchpatient.IsVisible = true;
			imv_search.IsVisible = true;
			imv_search.IsEnabled = true;
			st_columnone.WidthRequest = 190;
			ent_search.Text = "";
			imv_clear.IsVisible = false;

			List<ObjSearchPatientsList> empty = new List<ObjSearchPatientsList> ();
			lv_searchpatiList.IsVisible = false;
			lv_searchpatiList.ItemsSource = empty;

			lv_checkpatienList.IsVisible = false;
			List<patientslist> emptylv= new List<patientslist> ();
			lv_checkpatienList.ItemsSource = emptylv;

			ai_mainpatloa.IsEnabled = true;
			ai_mainpatloa.IsVisible = true;
			ai_mainpatloa.IsRunning = true;
			lv_patdetaiList.IsVisible = false;
			List<patientslist> emptylv1= new List<patientslist> ();
			lv_patdetaiList.ItemsSource = emptylv1;
			lv_patientsList.IsVisible = true;

			GetPatientListfromDB ();

			ai_mainpatloa.IsEnabled = false;
			ai_mainpatloa.IsVisible = false;
			ai_mainpatloa.IsRunning = false;
		}
		/// <summary>
		/// Does the same as GotoPreviousGrid, except that lv_patdetaiList is shown and filled by
		/// GetPatientDetailListDB while lv_patientsList is hidden and emptied.
		/// </summary>
		public async void GPreviousGrid()
		{
            ApiConstants.GridIsExpand = false;
			imv_next.IsVisible = false;
			imv_previous.IsVisible = true;
			imv_previous.IsEnabled = true;
			st_columnone.IsVisible = true;
			st_mypatients.IsVisible = true;
			gri_searchpatient.IsVisible = true;
			imv_search.IsVisible = true;
			imv_search.IsEnabled = true;
			st_columnone.WidthRequest = 190;
			ent_search.Text = "";
			imv_clear.IsVisible = false;

			List<ObjSearchPatientsList> empty = new List<ObjSearchPatientsList> ();
			lv_searchpatiList.IsVisible = false;
			lv_searchpatiList.ItemsSource = empty;

			lv_checkpatienList.IsVisible = false;
			List<patientslist> emptylv= new List<patientslist> ();
			lv_checkpatienList.ItemsSource = emptylv;

			ai_mainpatloa.IsEnabled = true;
			ai_mainpatloa.IsVisible = true;
			ai_mainpatloa.IsRunning = true;
			lv_patientsList.IsVisible = false;
			List<patientslist> emptylv1= new List<patientslist> ();
			lv_patientsList.ItemsSource = emptylv1;
			lv_patdetaiList.IsVisible = true;

			GetPatientDetailListDB ();

			ai_mainpatloa.IsEnabled = false;
			ai_mainpatloa.IsVisible = false;
			ai_mainpatloa.IsRunning = false;
		}
	}
}

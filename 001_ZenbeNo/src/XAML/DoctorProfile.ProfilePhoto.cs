/*
 * Syncs a doctor's assistants, specializations and profile from the web API into the local
 * database, fills the profile page's labels and edit fields from the stored profile, and uploads a
 * new profile photo. Each sync method reads a lastrefreshapi row by API ID and sends its
 * RefreshDateTime with the doctor ID. When rows come back, it stores the first row's refresh time,
 * inserts the rows, deletes any the server lists as deleted, and reloads the page from the
 * database. The photo path runs from EditPhoto to PickPictureAsync or TakePictureAsync, which set
 * ProfileBytes, then to UpdateImage, which uploads, re-syncs through GetDoctorProfile and reopens
 * the page. ProfileDetails is shared state: BindProfileDetails, GetDoctorProfile and GoToClose
 * fill it, and UpdateImage needs it to hold at least one row.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using PCLStorage;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.DBServices;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.DataBase.DBInterfaces;

namespace ZenbeNo.XAML
{
	public partial class DoctorProfile : ContentPage
	{
		public async Task<bool> GetDoctorAssitantDetails()
		{
			// Stays false unless new assistant rows were inserted; it is also returned when
			// offline or after any exception, because the catch below swallows the error.
			bool InsertStatus = false;
			try
			{
				// A row for API ID 126 must already exist; if the list is empty, ObjLastRefresh[0]
				// throws, the outer catch takes it and no sync happens.
				List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(126);
				// Cached assistants are shown first, so the page has data while the request runs
				// or when the device is offline.
				GetAssitantDetailsfromDB();

				string Methodname = ApiConstants.GetDoctorAssistantDetails;
				JObject j_obj = new JObject();
				j_obj.Add("DoctorID",  ApiConstants.LoginDoctorID);
				j_obj.Add("LanguageType", "English");
				// The stored refresh time is sent as it stands; it is replaced below only when the
				// response carries assistant rows.
				j_obj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
				{
					DoctorDetailsModel objDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsAPI(j_obj, Methodname);
					// When both lists are empty, nothing is written and the page is not reloaded.
					if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0 || objDoctorDetails.objDocAssistantDeleteList.Count>0)
					{
						lastrefreshapi objapi = new lastrefreshapi();
						objapi.ID = ObjLastRefresh[0].ID;
						objapi.ApiName = ObjLastRefresh[0].ApiName;
						// The new refresh time comes from the first returned assistant row, so a
						// response with only deletions leaves the stored time unchanged.
						if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0)
						{
							objapi.RefreshDateTime = objDoctorDetails.ObjDoctorsAssistantList[0].RefreshDateTime;
							await LastRefreshDBServices.UpdateLastRefreshapi(objapi);
						}
						if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0)
						{
							// Insert receives the "AssitantPhoto" folder under the app's thumbnail
							// image storage as the place for assistant photos.
							IFolder ObjImages = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("AssitantPhoto");
							InsertStatus = await DoctorinfoDBServices.InsertDocAssitantDetailstoDB(objDoctorDetails.ObjDoctorsAssistantList, ObjImages);
						}
						// Deletion has its own try, so a failure there still lets the reload below
						// run.
						try
						{
							if (objDoctorDetails.objDocAssistantDeleteList.Count > 0)
							{
								await DeleteAssList(objDoctorDetails.objDocAssistantDeleteList);
							}
						}
						catch (Exception ex)
						{
							ex.Message.ToString();
						}
						// Reload from the database so the page shows both the inserts and the
						// deletions.
						GetAssitantDetailsfromDB();
					}

				}
				else
				{
					await DisplayAlert(AppResources.alert,AppResources.plscheckinter, AppResources.ok);
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return InsertStatus;
		}

		public async Task<bool> DeleteAssList(IList<ObjDocAssistantDeleteList> asslist)
		{
			bool Result = false;
			try
			{
				// Each delete is waited on before the next starts. An empty list returns false. A
				// failure after an earlier success still returns true, since the catch leaves
				// Result as it was.
				for (int i = 0; i < asslist.Count; i++)
				{
					// The ? placeholder binds the AssistantID as a parameter rather than splicing
					// it into the SQL text.
					App.Database.DBConnection().ExecuteAsync("delete from doctorassitantdetails where AssistantID = ?", asslist[i].AssistantID).Wait();
					Result = true;
				}
			}catch(Exception ex)
			{
				ex.Message.ToString();
			}
			return Result;
		}

		public async Task<bool> GetDoctorSpeciDetails()
		{
			bool InsertStatus = false;
			try
			{
				// Same sync pattern as the assistant method, keyed on API ID 111 and with no photo
				// folder; an empty refresh list again ends in the catch with false.
				List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(111);
				GetSpecializationDetailsfromDB();
				string Methodname = ApiConstants.GetDoctorSpecialization;
				JObject j_obj = new JObject();
				j_obj.Add("DoctorID", ApiConstants.LoginDoctorID);
				j_obj.Add("LanguageType", "English");
				j_obj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
				{
					DoctorDetailsModel objDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(j_obj, Methodname);
					if (objDoctorDetails.objDoctorSpecializationList.Count > 0 || objDoctorDetails.objDocSpecializationDeleteList.Count>0)
					{
						lastrefreshapi objapi = new lastrefreshapi();
						objapi.ID = ObjLastRefresh[0].ID;
						objapi.ApiName = ObjLastRefresh[0].ApiName;
						if (objDoctorDetails.objDoctorSpecializationList.Count > 0)
						{
							objapi.RefreshDateTime = objDoctorDetails.objDoctorSpecializationList[0].RefreshDateTime;
							await LastRefreshDBServices.UpdateLastRefreshapi(objapi);
						}
						if (objDoctorDetails.objDoctorSpecializationList.Count > 0)
						{
							InsertStatus = await DoctorinfoDBServices.InsertDocSpeciDetailstoDB(objDoctorDetails.objDoctorSpecializationList);
						}
						try
						{
							if (objDoctorDetails.objDocSpecializationDeleteList.Count > 0)
							{
								await DeleteSpecList(objDoctorDetails.objDocSpecializationDeleteList);
							}
						}catch(Exception ex)
						{
							ex.Message.ToString();
						}
						GetSpecializationDetailsfromDB();
					}

				}
				else
				{
					await DisplayAlert(AppResources.alert,AppResources.plscheckinter, AppResources.ok);
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return InsertStatus;
		}

		public async Task<bool> DeleteSpecList(IList<ObjDocSpecializationDeleteList> specilist)
		{
			bool Result = false;
			try
			{
				// Deletes run one after another; an empty list leaves Result false.
				for (int i = 0; i < specilist.Count; i++)
				{
					App.Database.DBConnection().ExecuteAsync("delete from doctorspecializationdetails where DoctorSpecializationID = ?", specilist[i].DoctorSpecializationID).Wait();
					Result = true;
				}
			}catch(Exception ex)
			{
				// Any failure reports false, even if earlier rows were already removed.
				Result = false;
				ex.Message.ToString();
			}
			return Result;
		}

		public async void BindProfileDetails()
		{
			// Only the first profile row is used throughout; an empty result leaves every control
			// unchanged.
			ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
			if (ProfileDetails.Count > 0)
			{
				lbl_Name.Text = ProfileDetails[0].TitleName + " " + ProfileDetails[0].DoctorFullName;
				lbl_gender.Text = ProfileDetails[0].GenderName;
				// City and district are joined by tab, comma, tab; for example "Town" and "North"
				// show as "Town\t,\tNorth".
				lbl_locality.Text = ProfileDetails[0].CityTownVillage + "\t,\t" + ProfileDetails[0].District;
				lbl_phone.Text = ProfileDetails[0].CountryCode.ToString() + "\t" + ProfileDetails[0].MobileNumber.ToString();
				lbl_govtregno.Text = ProfileDetails[0].GovtRegNo;
                clab_aboutme.Text = ProfileDetails[0].DoctorDescription;
                // Uppercasing uses the current culture and is skipped for null or empty text.
                if(clab_aboutme.Text!=null && clab_aboutme.Text != "")
                {
                    clab_aboutme.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(clab_aboutme.Text);
                }
				if (ProfileDetails[0].Privacy == "All")
				{
					IsPrivacy = ProfileDetails[0].Privacy.ToString();
				}
				else
				{
					IsPrivacy = ProfileDetails[0].Privacy.ToString();
				}
				lbl_prispeation.Text = ProfileDetails[0].PrimarySpecialization.ToString();
				// On Android and iOS the cached local file feeds both the view image and the edit
				// image.
				if (ProfileDetails[0].LocalFilePath != null && ProfileDetails[0].LocalFilePath != "")
				{
					if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
					{
						imv_profile.Source = ProfileDetails[0].LocalFilePath;
						imv_editprofile.Source = ProfileDetails[0].LocalFilePath;
					}
				}
				
				// Old recognizers are removed so repeated binding does not stack several tap
				// handlers on the image.
				imv_profile.GestureRecognizers.Clear();
				// A PhotoPath of "null" or "NULL" text counts as no server photo, the same as null
				// or empty.
				if (ProfileDetails[0].PhotoPath != "" && ProfileDetails[0].PhotoPath != null && ProfileDetails[0].PhotoPath != "null" && ProfileDetails[0].PhotoPath != "NULL")
				{
					imv_profile.IsEnabled = true;
					var image_tap = new TapGestureRecognizer();
					// With a photo, a tap clears the edit-profile values in ApiConstants, closes
					// this modal and opens LargeImageView with the photo path, the doctor ID and
					// "Doctor".
					image_tap.Tapped += (s, e) =>
					{
						string value = "Doctor";

						ApiConstants.IsEditProfile = false;
						ApiConstants.FirstName = "";
						ApiConstants.LastName = "";
						ApiConstants.Description = "";
						ApiConstants.DoctorRegNo = "";
						ApiConstants.DSpecializationID = 0;
						ApiConstants.DoctorLocation = "";
						ApiConstants.DSpecailizationName = "";
						ApiConstants.DSpecailizationText = "";
						ApiConstants.DLongitude = "";
						ApiConstants.DLongitude = "";
						ApiConstants.DGooglePlaceID = "";
						ApiConstants.IsPrivacy = false;
						Navigation.PopModalAsync();
						Navigation.PushModalAsync(new NavigationPage(new LargeImageView(ProfileDetails[0].PhotoPath, ProfileDetails[0].DoctorID, value)), false);
					};
					imv_profile.GestureRecognizers.Add(image_tap);
				}
				else
				{
					if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
					{
						imv_profile.Source = ProfileDetails[0].LocalFilePath;
					}
					imv_profile.IsEnabled = true;
					var alert_tap = new TapGestureRecognizer();
					// Without a server photo, a tap starts the add-photo flow instead.
					alert_tap.Tapped += (s, e) =>
					{
                        AddPhotoscamgal();
                    };
					imv_profile.GestureRecognizers.Add(alert_tap);
				}

				cent_efirstname.Text = ProfileDetails[0].DocFirstName;
				cent_eregnumber.Text = ProfileDetails[0].GovtRegNo;
				// The specialization ID and name are kept in fields so the edit form can save them
				// later.
				SpecializationID = ProfileDetails[0].SpecializationID;
				SpecializationName = ProfileDetails[0].SpecilizationName;
				cent_specialization.Text = ProfileDetails[0].SpecializationText;
				cpic_special.Title = ProfileDetails[0].SpecilizationName;
				cent_specialization.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
				cent_efirstname.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
				cent_elastname.Text = ProfileDetails[0].DocLastName;
				cent_elastname.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
				if (ProfileDetails[0].Privacy == "All")
				{
					IsPrivacy = ProfileDetails[0].Privacy.ToString();
				}
				else
				{
					IsPrivacy = ProfileDetails[0].Privacy.ToString();
				}
				cent_eaboutme.Text =ProfileDetails[0].DoctorDescription;
                if (cent_eaboutme.Text != null && cent_eaboutme.Text != "")
				{
					cent_eaboutme.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(cent_eaboutme.Text);
					cent_eaboutme.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
				}
				cent_efaceurlname.Text =ProfileDetails[0].FacebookUrl;
                cent_etwiurlname.Text = ProfileDetails[0].TwitterUrl;
                cent_eliinurlname.Text = ProfileDetails[0].LinkedinUrl;
                clab_elocaname.Text = ProfileDetails[0].Location;
                // Place ID and coordinates are kept as strings for the later save.
                GooglePlaceId = ProfileDetails[0].GooglePlaceID;
                Result_Longitude = ProfileDetails[0].Longitude.ToString();
                Result_Latitude = ProfileDetails[0].Lattitude.ToString();
			}
		}

		public async void EditPhoto()
		{
            // The chosen button's text is returned; Cancel or dismissing the sheet matches neither
            // branch and does nothing.
            var action = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
            if (action == "From Gallery")
            {
                await PickPictureAsync();
            }
            else if (action == "Take Photo")
            {
                await TakePictureAsync();
            }
        }

        public async Task<string> PickPictureAsync()
        {
            // Returns null when no photo is picked or on error; otherwise it returns imagename,
            // which is never set and stays empty.
            MediaFile file = null;
            string imagepath = string.Empty;
            String imagename = string.Empty;
            try
            {
                file = await CrossMedia.Current.PickPhotoAsync();

                if (file == null)
                    return null;
                imagepath = file.Path;
                // IsEditProfile decides which image previews the picked file.
                if (ApiConstants.IsEditProfile == true)
                {
                    imv_editprofile.Source = imagepath;
                }
                else
                {
                    imv_profile.Source = imagepath;
                }
                // On Android the image is queued in ApiConstants.ImageDetailList, the crop
                // activity is started, and ProfileBytes is read from that entry straight away;
                // other platforms read the bytes from the file path.
                if (Device.RuntimePlatform == Device.Android)
                {
                    ImageDetails imagedetail = new ImageDetails();
                    imagedetail.Image_path = imagepath.ToString();
                    imagedetail.Cropimage_path = imagepath.ToString();
                    imagedetail.Navigation = "DoctorProfile";
                    imagedetail.Scale = true;
                    ApiConstants.ImageDetailList.Add(imagedetail);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                    ProfileBytes = imagedetail.Bytes;
                }
                else {
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(imagepath);
                }
                // UpdateImage is async void and is not awaited, so the finally block disposes the
                // media file as soon as the upload has started.
                UpdateImage();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return null;
            }
            finally
            {
                // Runs on every exit, including the early null return, when file is still null.
                if (file != null)
                    file.Dispose();
            }
            return imagename;
        }

        public async Task<string> TakePictureAsync()
        {
            MediaFile file = null;
            string imagepath = string.Empty;
            String imageName = string.Empty;
            try
            {
                // Opens the camera on the rear lens; the rest matches the gallery flow above.
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Rear
                });

                if (file == null)
                    return null;
                imagepath = file.Path;
                if (ApiConstants.IsEditProfile == true)
                {
                    imv_editprofile.Source = imagepath;
                }
                else
                {
                    imv_profile.Source = imagepath;
                }
                if (Device.RuntimePlatform == Device.Android)
                {
                    ImageDetails imagedetail = new ImageDetails();
                    imagedetail.Image_path = imagepath.ToString();
                    imagedetail.Cropimage_path = imagepath.ToString();
                    imagedetail.Navigation = "DoctorProfile";
                    imagedetail.Scale = true;
                    ApiConstants.ImageDetailList.Add(imagedetail);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                    ProfileBytes = imagedetail.Bytes;
                }
                else {
                    ProfileBytes =await PCLImageFilePath.GetBytesFromImagePath(imagepath);
                }
                // Starts the upload without waiting for it, as in the gallery path.
                UpdateImage();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return null;
            }
            finally
            {
                if (file != null)
                    file.Dispose();
            }
            return imageName;
        }

        public async void UpdateImage()
		{
			try
			{
				WebAPICommonResponse status = new WebAPICommonResponse();
				string Methodname = ApiConstants.UpdateDoctorImage;
				JObject j_obj = new JObject();
				// The upload only happens when a doctor is logged in and is the one in
				// ProfileDetails[0]; otherwise nothing happens and no alert is shown. An empty
				// ProfileDetails throws into the outer catch.
				if (ApiConstants.LoginDoctorID > 0)
				{
					if (ApiConstants.LoginDoctorID == ProfileDetails[0].DoctorID)
					{
						j_obj.Add("DoctorID", ApiConstants.LoginDoctorID);
						j_obj.Add("RoleID", ApiConstants.LoginDoctorRoleID);
						// Newtonsoft writes a byte array as a Base64 string in the JSON body.
						j_obj.Add("ByteStream", ProfileBytes);
						if (CheckInternet.IsConnecttoNET())
						{
							try
							{
								// Shows the loading overlay; every exit path below hides the same
								// five controls again.
								actIndBackground.IsVisible = true;
								st_layer.IsVisible = true;
								ai_loader.IsRunning = true;
								ai_loader.IsVisible = true;
								ai_loader.IsEnabled = true;
								lbl_loatext.Text = AppResources.picudamsg;
								status = await DoctorinfoApiServices.SaveDoctorImage(j_obj, Methodname);
								if (status.IsSuccessful)
								{
									try {
										// Re-syncs the profile so the new photo is stored locally;
										// a failure is ignored so the overlay still closes and
										// navigation proceeds.
										await GetDoctorProfile();
									}catch(Exception ex) {
										ex.Message.ToString();
									}
									actIndBackground.IsVisible = false;
									st_layer.IsVisible = false;
									ai_loader.IsRunning = false;
									ai_loader.IsVisible = false;
									ai_loader.IsEnabled = false;
									GotoDoctorPage();
								}
								else
								{
									actIndBackground.IsVisible = false;
									st_layer.IsVisible = false;
									ai_loader.IsRunning = false;
									ai_loader.IsVisible = false;
									ai_loader.IsEnabled = false;
									await DisplayAlert(AppResources.alert,status.ErrorMessage.ToString(), AppResources.ok);
								}
							}
							catch (Exception ex)
							{
								actIndBackground.IsVisible = false;
								st_layer.IsVisible = false;
								ai_loader.IsRunning = false;
								ai_loader.IsVisible = false;
								ai_loader.IsEnabled = false;
								ex.Message.ToString();
							}
						}
						else
						{
							// Offline: the overlay was never shown, so hiding it only keeps the
							// state consistent before the alert.
							actIndBackground.IsVisible = false;
							st_layer.IsVisible = false;
							ai_loader.IsRunning = false;
							ai_loader.IsVisible = false;
							ai_loader.IsEnabled = false;
							await DisplayAlert(AppResources.alert,AppResources.plscheckinter, AppResources.ok);
						}
					}

				}
			}
			catch (Exception ex)
			{
				actIndBackground.IsVisible = false;
				st_layer.IsVisible = false;
				ai_loader.IsRunning = false;
				ai_loader.IsVisible = false;
				ai_loader.IsEnabled = false;
				ex.Message.ToString();
			}
		}

		public void GotoDoctorPage()
		{
			// Closes the current modal; outside edit mode it sets DoctorProfileRefresh to 7 and
			// pushes a fresh DoctorProfile so the page rebuilds with the stored data.
			Navigation.PopModalAsync();
			if (ApiConstants.IsEditProfile == false)
			{
				ApiConstants.DoctorProfileRefresh = 7;
				Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
			}
		}
		/// <summary>
		/// Keyed on API ID 101. A successful response with rows stores its refresh time, saves
		/// photos under "DoctorPhoto" and re-reads ProfileDetails. Any other response only
		/// re-reads. Offline leaves ProfileDetails untouched and shows no alert.
		/// </summary>
		public async Task<bool> GetDoctorProfile()
		{
			bool InsertStatus = false;
			try
			{
				List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(101);
				string Methodname = ApiConstants.GetDoctorsDetailsProfile;
				JObject j_obj = new JObject();
				j_obj.Add("DoctorID", ApiConstants.LoginDoctorID);
				j_obj.Add("LanguageType", "English");
				j_obj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
				{
					ObjDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsFromAPI(j_obj, Methodname);
					if (ObjDoctorDetails.IsSuccessful && ObjDoctorDetails.objDoctorProfileList.Count > 0)
					{
						lastrefreshapi objapi = new lastrefreshapi();
						objapi.ID = ObjLastRefresh[0].ID;
						objapi.ApiName = ObjLastRefresh[0].ApiName;
						objapi.RefreshDateTime = ObjDoctorDetails.objDoctorProfileList[0].RefreshDateTime;
						await LastRefreshDBServices.UpdateLastRefreshapi(objapi);
						IFolder ObjImages = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("DoctorPhoto");
						InsertStatus = await DoctorinfoDBServices.InsertDoctorDetailstoDB(ObjDoctorDetails.objDoctorProfileList, ObjImages);
						ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
					}
					else
					{
						ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return InsertStatus;
		}

		public async void GoToClose()
		{
            // Both buttons are disabled first so repeated taps cannot rerun this while the
            // database read and alert are pending.
            btn_cancel.IsEnabled = false;
            btn_close.IsEnabled = false;
			ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
			if (ProfileDetails.Count > 0)
			{

				// IsPrivacy holds the privacy value the page is currently working with; a
				// difference from the stored one asks whether to save before leaving.
				if (ProfileDetails[0].Privacy != IsPrivacy)
				{
                    bool answer = await DisplayAlert(AppResources.alert, AppResources.changeprivacyalert, AppResources.yes, AppResources.no);
                    if (answer == true)
					{
						btn_close.IsEnabled = false;
						// Yes saves the details; that method decides where to go next.
						SaveUpdateDoctorDetailsNew();
					}
					else {
						ToolbarItems.Clear();
						btn_close.IsEnabled = false;
						// No discards the change: the toolbar is cleared and the master page
						// opens.
						GotoMasterPage();
					}

				}
				else {
					ToolbarItems.Clear();
					btn_close.IsEnabled = false;
					GotoMasterPage();
				}
			}else
			{
				// With no stored profile there is nothing to compare, so the page simply goes to
				// the master page.
				ToolbarItems.Clear();
				btn_close.IsEnabled = false;
				GotoMasterPage();
			}
		}


		/// <summary>
		/// Only closes the current modal page; it does no saving and changes no state.
		/// </summary>
		public void GoToDoctorProfile()
		{
			Navigation.PopModalAsync();
		}
	}
}

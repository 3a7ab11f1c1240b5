/*
 * Drives the FAI report section of the patient report page and the photo taps that leave it.
 * GetFAIReportsFromDB loads the reports from the local database, sorts them newest first, selects
 * one and calls BindFAIReportDetails. That method fills the header labels and awaits
 * GetFAIReportPhotos, which shows the cached photos, asks the web API for changes since the last
 * stored refresh time, saves or deletes photos locally, then rebuilds the Images collection. The
 * two edit-image handlers copy the add-report form's state into static ApiConstants fields before
 * replacing the current modal with the slider page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using PCLStorage;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using ZenbeNo.CustomRenders;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    public partial class PatientReportDetails : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Handles a tap on an already saved photo of the report being edited. It copies the form
        /// fields and both photo collections into ApiConstants, then opens the edit slider at the
        /// tapped photo's ImagePosition, passing ReportID and the tag "EditReport".
        /// </summary>
        private void OnEditImageClick(object sender, EventArgs e)
        {
            try
            {
                // Turns a null Text into "" so the value copied into ApiConstants is never null;
                // an existing empty string is left as it is.
                if(cent_adddiagon.Text == null || cent_adddiagon.Text=="")
                {
                    cent_adddiagon.Text = "";
                }
                if (cent_addreptypename.Text == null || cent_addreptypename.Text == "")
                {
                    cent_addreptypename.Text = "";
                }
                ApiConstants.ReDiagonsticTypeID = DiagonsticCenterID;
                ApiConstants.ReDiagonsticType = DiagonsticCenterName;
                ApiConstants.UserReDiagonsticType = cent_adddiagon.Text;
                ApiConstants.ReportTypeID = ReportTypeID;
                ApiConstants.ReportType = ReportTypeName;
                ApiConstants.UserReportType = cent_addreptypename.Text;
                ApiConstants.DateofReport = cent_addrepdate.Text;
                ApiConstants.AddReportPhotos = AddPhotos;
                // Only this handler sets EditReportPhotos, here to the saved photos in
                // this.Images; the add-photo handler leaves that field as it was.
                ApiConstants.EditReportPhotos = this.Images;
                // If the sender is not an Image, or its BindingContext is not a
                // patientreportphotos, the as-casts give null and the member access throws, so the
                // catch swallows it and the tap does nothing.
                var tappedPhoto = (sender as Image).BindingContext as patientreportphotos;
                int photoid = ReportID;
                int userid = UserID;
                int currentPos = tappedPhoto.ImagePosition;
                string from = "EditReport";
                // Neither call is awaited, so the pop starts and the push follows at once; false
                // turns off the push animation.
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderForEdit(currentPos, userid, photoid, from)), false);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Same flow for a photo picked in the add form: the binding context is an AddReportImages,
        /// the position comes from Position, the tag is "AddReport" and the report id is 0.
        /// </summary>
        private void OnEditAddImageClick(object sender, EventArgs e)
        {
            try
            {
                if (cent_adddiagon.Text == null || cent_adddiagon.Text == "")
                {
                    cent_adddiagon.Text = "";
                }
                if (cent_addreptypename.Text == null || cent_addreptypename.Text == "")
                {
                    cent_addreptypename.Text = "";
                }
                ApiConstants.ReDiagonsticTypeID = DiagonsticCenterID;
                ApiConstants.ReDiagonsticType = DiagonsticCenterName;
                ApiConstants.UserReDiagonsticType = cent_adddiagon.Text;
                ApiConstants.ReportTypeID = ReportTypeID;
                ApiConstants.ReportType = ReportTypeName;
                ApiConstants.UserReportType = cent_addreptypename.Text;
                ApiConstants.DateofReport = cent_addrepdate.Text;
                ApiConstants.AddReportPhotos = AddPhotos;
                var tappedPhoto = (sender as Image).BindingContext as AddReportImages;
                int photoid = 0;
                int userid = UserID;
                int currentPos = tappedPhoto.Position;
                string from = "AddReport";
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderForEdit(currentPos, userid, photoid, from)), false);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Opens a read-only preview of a saved FAI photo on top of the current modal, which stays
        /// open. The report id, position and user come from the tapped photo itself. UserId is
        /// stored as a string, so a non-numeric value makes int.Parse throw, and the tap is
        /// ignored.
        /// </summary>
        private void OnFAIImageClick(object sender, EventArgs e)
        {
            try
            {
                var tappedPhoto = (sender as Image).BindingContext as patientreportphotos;
                int photoid = tappedPhoto.ReportPhotoId;
                int reportid = tappedPhoto.ReportId;
                int currentPos = tappedPhoto.ImagePosition;
                int userid = int.Parse(tappedPhoto.UserId);
                string from = "FAIReportDetails";
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderPreview(currentPos, userid, reportid, from)), false);
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }

        /// <summary>
        /// When the database returns no rows for id, the list's visibility, source, selection and
        /// handler are all left unchanged.
        /// </summary>
        public async void GetFAIReportsFromDB(int id)
        {
            FAIReportsListDB = await PatientsinfoDBServices.GetFAIReportsDB(id);

            if (FAIReportsListDB.Count > 0)
            {
                this.lv_faireporList.IsVisible = true;
                int FAIRepPresMedId = 0;
                try
                {
                    // Sorts by report date, newest first, with ties broken by the higher
                    // FAIRepPresMedId. ToList runs the sort inside this try, so one date that does
                    // not match "dd-MM-yyyy" throws here. The code then retries with "dd/MM/yyyy",
                    // and if that also fails it sorts by id alone.
                    FAIReportsListDB = FAIReportsListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIRepPresMedId).ToList();
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    try
                    {
                        FAIReportsListDB = FAIReportsListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfReport, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIRepPresMedId).ToList();
                    }
                    catch(Exception ex1)
                    {
                        string s1 = ex1.Message;
                        FAIReportsListDB = FAIReportsListDB.OrderByDescending(x => x.FAIRepPresMedId).ToList();
                    }
                }
                // When ReportID is positive, the matching report is selected, or the first
                // (newest) one if none matches. When ReportID is 0, FAIRepPresMedId stays 0 and
                // BindFAIReportDetails(0) is called.
                if (ReportID > 0)
                {
                    List<pafaireportdetails> currenttrackid = FAIReportsListDB.Where(x => x.FAIRepPresMedId == ReportID).ToList();
                    if (currenttrackid.Count > 0)
                    {
                        FAIRepPresMedId = currenttrackid[0].FAIRepPresMedId;
                        this.lv_faireporList.SelectedItem = currenttrackid.FirstOrDefault();
                    }
                    else
                    {
                        FAIRepPresMedId = FAIReportsListDB[0].FAIRepPresMedId;
                        this.lv_faireporList.SelectedItem = FAIReportsListDB.FirstOrDefault();
                    }
                }
                this.lv_faireporList.ItemsSource = this.FAIReportsListDB;
                BindFAIReportDetails(FAIRepPresMedId);
                // Removing the handler before adding it means repeated loads attach it only once;
                // otherwise each selection would bind the details several times.
                this.lv_faireporList.ItemSelected -= FAIRepList_ItSelected;
                this.lv_faireporList.ItemSelected += FAIRepList_ItSelected;
                
            }

        }

        /// <summary>
        /// The cast assumes SelectedItem is a non-null pafaireportdetails; any other value throws
        /// here.
        /// </summary>
        void FAIRepList_ItSelected(object sender, SelectedItemChangedEventArgs e)
        {
            int id = ((pafaireportdetails)e.SelectedItem).FAIRepPresMedId;
            BindFAIReportDetails(id); 
        }

        /// <summary>
        /// Fills the header labels from the first row returned for id, then shows the loading
        /// overlay while the photos load and hides it afterwards. With no rows, the labels keep
        /// their old text and the overlay is shown and hidden straight away.
        /// </summary>
        public async void BindFAIReportDetails(int id)
        {
            FAIRepListById = await PatientsinfoDBServices.GetFAIReportBYID(id);
            if (FAIRepListById.Count > 0)
            {
                lbl_fairepName.Text = FAIRepListById[0].UserDefinedReportName;
                lbl_faireptitle.Text = FAIRepListById[0].UserDefinedReportName;
                try
                {
                    // Reads DateFormat inside a try; if that getter throws, the raw DateOfReport
                    // string is shown instead.
                    lbl_fairepdate.Text = FAIRepListById[0].DateFormat;
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    lbl_fairepdate.Text = FAIRepListById[0].DateOfReport;
                }
                // The status text is written only when ReportStatus equals "old" exactly, which is
                // a case-sensitive match.
                if (FAIRepListById[0].ReportStatus == "old")
                {
                    this.Gd_reportstatus.IsVisible = true;
                    lbl_faireportstatus.Text = FAIRepListById[0].ReportStatus;
                }
                else
                {
                    this.Gd_reportstatus.IsVisible = true;
                }
                lbl_faidocname.Text = FAIRepListById[0].DoctorFullName;
                lbl_faidiacenter.Text = FAIRepListById[0].DiagnosticUserDefinedName;
            }
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            if (FAIRepListById.Count > 0)
            {
                // Photos are keyed by the report's ReportId, not by the FAIRepPresMedId used to
                // select it.
                await GetFAIReportPhotos(FAIRepListById[0].ReportId);
            }
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Returns true only when the local insert reports success. It returns false when offline,
        /// when the API returns no changes, or when an exception is caught.
        /// </summary>
        public async Task<bool> GetFAIReportPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited, so the cached photos are shown while the network request is still
                // running.
                GetFAIReportPhotosFromDb(id);

                // The refresh time is taken from the per-report row first, then from the API-wide
                // row, and otherwise stays "". Both lookups use the same API id.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(127);
                List<reportrefreshapi> reportrefreshapiselected = await LastRefreshDBServices.SelectPhotoWithApiID(127,id);
                if (reportrefreshapiselected.Count > 0)
                {
                    RefreshDateTime = reportrefreshapiselected[0].RefreshDateTime;
                }
                else
                {
                    if (ObjLastRefresh.Count > 0)
                    {
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                    }
                }

                // The request body has three fields: ReportId, a language fixed to "English", and
                // the chosen RefreshDateTime.
                JObject ReportParam = new JObject();
                ReportParam.Add("ReportId", id);
                ReportParam.Add("languagetype", "English");
                ReportParam.Add("RefreshDateTime", RefreshDateTime);

                string _path = PCLUtils.ApiConstants.GetPatientReportPhotos;

                if (CheckInternet.IsConnecttoNET())
                {

                    try
                    {
                        //1 call webservice
                        ReportPhotosApi = await PatientsinfoApiServices.GetUserReportsListAPI(ReportParam, _path);

                        // The database and the gallery are touched only when the response adds or
                        // deletes something.
                        if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0 || ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                        {
                            reportrefreshapi ObjReportRefresh = new reportrefreshapi();
                            // The per-report refresh row takes its ID and ApiName from the first
                            // API-wide row and is tied to this report by ReportID.
                            ObjReportRefresh.ID = ObjLastRefresh[0].ID;
                            ObjReportRefresh.ApiName = ObjLastRefresh[0].ApiName;
                            ObjReportRefresh.ReportID = id;
                            // The new refresh time comes from the first returned photo, and only
                            // when photos came back; a response with only deletions leaves the
                            // stored time unchanged.
                            if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0)
                            {
                                ObjReportRefresh.RefreshDateTime = ReportPhotosApi.ObjPatientReportPhotosList[0].RefreshDateTime;
                                bool refreshap = await LastRefreshDBServices.UpdatePhotoLastRefreshapi(ObjReportRefresh);
                            }

                            // Gets the "ReportPhoto" image folder and passes it to the insert,
                            // which stores the photo files there.
                            var CreatePatBase64ImagesFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("ReportPhoto");

                            insertresult = await PatientsinfoDBServices.InsertPatientReportsPhotos(ReportPhotosApi.ObjPatientReportPhotosList, CreatePatBase64ImagesFolder);
                            try
                            {
                                // Deletion errors are caught separately, so the gallery reload
                                // below still runs.
                                if (ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                                {
                                    await DeleteRepPhotosList(ReportPhotosApi.objReportPhotoDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string dele = ex.Message;
                            }

                            // Rebuilds the gallery from the database so that inserted and deleted
                            // photos both show up.
                            GetFAIReportPhotosFromDb(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        string s = ex.Message;
                    }
                }
                else
                {
                    // When offline, the user gets an alert and the cached photos stay on screen.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
               string s = ex.Message;
            }
            return insertresult;
        }

        /// <summary>
        /// Rebuilds Images from the database rows for report id, raising IsBusy around the work.
        /// With rows, it removes the current items from ReportImages and Images, adds one entry per
        /// row and hides the loading overlay. With no rows, it only clears the collections.
        /// </summary>
        public async void GetFAIReportPhotosFromDb(int id)
        {
            try
            {
                this.isBusy = true;
                this.OnPropertyChanged("IsBusy");
                ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(id);
                if (ReportPhotos.Count > 0)
                {
                    try
                    {
                        // Loops over a ToList snapshot, because removing from Images while
                        // enumerating it directly would throw.
                        foreach (patientreportphotos ReportImg in Images.ToList())
                        {
                            this.ReportImages.Remove(ReportImg);
                            this.Images.Remove(ReportImg);
                        }
                    }
                    catch(Exception ex)
                    {
                        string d = ex.Message;
                    }
                    foreach (var patReportImages in ReportPhotos)
                    {
                        int reportid = patReportImages.ReportId;
                        var imagename = patReportImages.LocalFilePath;
                        int ReportPhotoId = patReportImages.ReportPhotoId;
                        int position = patReportImages.ImagePosition;
                        string UserId = patReportImages.UserId;
                        try
                        {
                            var base64source = await PCLImageFilePath.GetBytesFromImagePath(patReportImages.LocalFilePath);
                        }
                        catch(Exception exv)
                        {
                            string s = exv.Message;
                        }
                        // Skips an id that is already present, so a ReportPhotoId is never added
                        // twice to Images.
                        if (!Images.Any(x => x.ReportPhotoId == ReportPhotoId))
                        {
                            // The new entry carries only these five fields from the database row.
                            this.Images.Add(new patientreportphotos { ReportPhotoId = ReportPhotoId, LocalFilePath = imagename,UserId=UserId,ReportId=reportid, ImagePosition = position });
                        }
                    }
                    // Hides the same overlay that BindFAIReportDetails shows, as soon as the
                    // photos are in place.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    
                }
                else
                {
                        try
                        {
                            foreach (patientreportphotos ReportImg in Images.ToList())
                            {
                                this.ReportImages.Remove(ReportImg);
                                this.Images.Remove(ReportImg);
                            }
                        }
                        catch(Exception ex)
                        {
                        string d = ex.Message;
                    }
                }
                // isBusy is cleared after both branches and also in the outer catch, so IsBusy is
                // not left true after an exception.
                this.isBusy = false;
                this.OnPropertyChanged("IsBusy");
            }
            catch(Exception ex)
            {
               string s = ex.Message;
                this.isBusy = false;
                this.OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Closes the modal page currently on top of the stack without waiting for the pop to
        /// finish.
        /// </summary>
        void OnFAICloseClick(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Opens the camera/gallery chooser as a modal page, without animation.
        /// </summary>
        public void AddPhotoscamgal()
        {
            Navigation.PushModalAsync(new NavigationPage(new CameraGalleryPopup()), false);
        }
    }
}

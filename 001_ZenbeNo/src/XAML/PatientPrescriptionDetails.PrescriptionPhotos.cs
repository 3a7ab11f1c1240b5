/*
 * Loads, syncs and shows the photos attached to one prescription, and handles the page's
 * appearing, closing and back-button flow. The two sync methods first show the photos already
 * stored in the local database. When online, they ask the attachments API for changes since a
 * stored refresh time, save new photos, drop deleted ones, store the new refresh time and re-read
 * the database. The two rebuild methods refill the bound Images collection from database rows, and
 * tapping an image opens a modal full-size preview. The page member NavigationName picks which
 * close, back and date rules apply.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using MvvmHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class PatientPrescriptionDetails : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Syncs one prescription's photos and returns the insert result from the database service.
        /// That result stays false when there is nothing new, when offline, or when any step
        /// throws, because every exception is caught and only its message read. Differs from
        /// GetPrescritionPhotos only in its folder name and in calling GetPrescriphotos to rebuild
        /// the list.
        /// </summary>
        public async Task<bool> GetprescPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited (async void), so the cached photos start loading from the database
                // while the refresh lookups below run.
                GetPrescriphotos(id);
                // Both lookups use API id 139: the first reads the general refresh row, the second
                // the row kept for this prescription.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(139);
                List<prescriptionrefreshapi> ObjPrescRefesh = await LastRefreshDBServices.SelectPresPhotoWithApiID(139, id);
                // The per-prescription time wins, then the general one; with neither, an empty
                // string is sent. For example, a prescription never synced before but with a
                // general row present sends the general row's time.
                if (ObjPrescRefesh.Count > 0)
                {
                    RefreshDateTime = ObjPrescRefesh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                // Request body: {"PrescriptionID": id, "RefreshDateTime": time}.
                JObject prescphotojsonobj = new JObject();
                prescphotojsonobj.Add("PrescriptionID", id);
                prescphotojsonobj.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPrescriptionAttachments;
                // Offline, the API is skipped and only an alert is shown; the local photos loaded
                // above stay on screen.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PrescriptionPhotosApi = await PatientsinfoApiServices.GetPrescriptionsPhotosListAPI(prescphotojsonobj, url);
                        // Nothing is written when the reply has neither new nor deleted
                        // attachments, so the stored refresh time is kept.
                        if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0 || PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                        {
                            prescriptionrefreshapi objupdateref = new prescriptionrefreshapi();
                            // ID and ApiName are copied from the general row, so when no general
                            // row exists this indexing throws, the inner catch takes it and the
                            // method returns false.
                            objupdateref.ID = ObjLastRefresh[0].ID;
                            objupdateref.ApiName = ObjLastRefresh[0].ApiName;
                            objupdateref.PrescID = id;
                            if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0)
                            {
                                // The new refresh time comes from the first returned attachment
                                // only; a reply holding just deletions leaves the stored time
                                // unchanged.
                                objupdateref.RefreshDateTime = PrescriptionPhotosApi.ObjMyPrescAttachmentsList[0].RefreshDateTime;
                                // Stored against this prescription, so the next call for it sends
                                // this time in the request body.
                                await LastRefreshDBServices.UpdatePresPhotoLastRefreshapi(objupdateref);
                            }
                            // Thumbnails for this path go in the "PrescTedPhoto" folder, which is
                            // handed to the insert along with the attachment list.
                            IFolder ObjFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PrescTedPhoto");
                            insertresult = await PatientsinfoDBServices.InsertPrescriptionPhotos(PrescriptionPhotosApi.ObjMyPrescAttachmentsList, ObjFolder);

                            // Deletions have their own try, so a failure there still lets the
                            // re-read below update the screen.
                            try
                            {
                                if (PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                                {
                                    await DeletePrePhotosList(PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList);
                                }
                            }
                            catch(Exception Exe)
                            {
                                Exe.Message.ToString();
                            }
                            // Rebuilds the list from the database after the inserts and deletes,
                            // again without awaiting.
                            GetPrescriphotos(id);
                        }
                    }
                    catch (Exception er)
                    {
                        er.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }
        /// <summary>
        /// Tap handler for the thread view. The tapped Image's BindingContext is the row it was
        /// bound to, and that row's prescription id, user id and position open
        /// ThreadLargeImagePreview at that photo, together with the page's ThreadID. The push is
        /// not awaited and runs without animation. A sender or binding of another type throws into
        /// the catch, and nothing opens.
        /// </summary>
        private void OnPrescImageClick(object sender, EventArgs e)
        {
            try
            {
                Image myimg = (Image)sender;
                patientprescriptionimages photoTapped = (patientprescriptionimages)myimg.BindingContext;
                int prescid = photoTapped.MyMedicineID;
                int UserID = photoTapped.UserId;
                int position = photoTapped.ImagePosition;
                string NavigationName = "ThreadPrescrView";
                Navigation.PushModalAsync(new NavigationPage(new ThreadLargeImagePreview(position, UserID, ThreadID, prescid, NavigationName)),false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Rebuilds the bound Images collection from the database rows for the given prescription.
        /// It removes items found in PrescriptionImages from both collections, then adds a fresh
        /// item per row. A row whose PrescriptionAttachmentID is already in Images is skipped, so
        /// an item left in Images but absent from PrescriptionImages is not doubled. For example,
        /// rows for attachments 4, 4 and 9 give two items.
        /// </summary>
        public async void GetPrescriphotos(int ID)
        {
            try
            {
                PrescriptionsPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);
                if (PrescriptionsPhotos.Count > 0)
                {
                    // Removal iterates over a copy, since removing from the collection being
                    // enumerated would throw.
                    var removeitem = PrescriptionImages.ToList();
                    try
                    {
                        foreach (patientprescriptionimages prescphotos in removeitem)
                        {
                            PrescriptionImages.Remove(prescphotos);
                            Images.Remove(prescphotos);               
                        }
                    }
                    catch (Exception Exe)
                    {
                        Exe.Message.ToString();
                    }
                    foreach (patientprescriptionimages resphotos in PrescriptionsPhotos)
                    {
                        int prescid = resphotos.MyMedicineID;
                        string imagename = resphotos.LocalFilePath;
                        int prescphotoid = resphotos.PrescriptionAttachmentID;
                        int position = resphotos.ImagePosition;
                        int userid = resphotos.UserId;
                        try
                        {
                            byte[] bytearry = await PCLImageFilePath.GetBytesFromImagePath(resphotos.LocalFilePath);
                        }
                        catch (Exception Exe)
                        {
                            Exe.Message.ToString();
                        }
                         if (!Images.Any(x => x.PrescriptionAttachmentID == prescphotoid))
                        {
                            Images.Add(
                                new patientprescriptionimages
                                {
                                    PrescriptionAttachmentID = prescphotoid,
                                    UserId = userid,                                
                                    LocalFilePath = imagename,
                                    MyMedicineID = prescid,
                                    ImagePosition = position
                                });
                        }
                    }
                }
                else
                {
                    // With no stored photos, the loader overlay is hidden here because no item
                    // will be drawn. The collections are also emptied, so photos deleted on the
                    // server vanish from view.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    var removeitem1 = PrescriptionImages.ToList();
                    try
                    {
                        foreach (patientprescriptionimages prescphotos in removeitem1)
                        {
                            PrescriptionImages.Remove(prescphotos);
                            Images.Remove(prescphotos);
                        }
                    }
                    catch (Exception Exe)
                    {
                        Exe.Message.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Fills the header labels from the first prescription row with the given id. It then keeps
        /// the loader overlay up while GetPrescritionPhotos syncs the photos, and hides it when
        /// that completes. Being async void, callers cannot wait for it, and any exception outside
        /// the date parse is not caught in this method.
        /// </summary>
        public async void BindPrescriptionDetails(int id)
        {
            PrescriptionsListByID = await PatientsinfoDBServices.GetPrescriptionById(id);
            if (PrescriptionsListByID.Count > 0)
            {
                lbl_docName.Text = PrescriptionsListByID[0].DoctorFullName;
                lbl_hsptlname.Text = PrescriptionsListByID[0].HospitalName;
                try
                {
                    // The stored date must match "dd/MM/yyyy HH:mm:ss" under the current culture
                    // (null provider), and the time part is dropped for display. Any other shape
                    // throws FormatException, and the raw string is shown instead.
                    DateTime pdate = DateTime.ParseExact(PrescriptionsListByID[0].DateOfPrescription, "dd/MM/yyyy HH:mm:ss", null);
                    lbl_prescrdate.Text = pdate.ToString("dd/MM/yyyy");
                }
                catch (Exception Exe)
                {
                    Exe.Message.ToString();
                    lbl_prescrdate.Text = PrescriptionsListByID[0].DateOfPrescription;
                }
                lbl_prblmdetails.Text = PrescriptionsListByID[0].ProblemDetails;
            }
            // The overlay is shown even when no row was found; it is hidden again at the end
            // because the photo step is then skipped.
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            if (PrescriptionsListByID.Count > 0)
            {
                // Photos are keyed by the row's MyMedicineId, not by the id passed in.
                await GetPrescritionPhotos(PrescriptionsListByID[0].MyMedicineId);
            }
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            st_layer.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Same sync as GetprescPhotos, but thumbnails go in "PrescEWCPhoto" and the list is
        /// rebuilt with GetPrescripphotosDB, which also makes the photo list view visible. Returns
        /// the insert result, which is false on no change, offline, or any exception.
        /// </summary>
        public async Task<bool> GetPrescritionPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                GetPrescripphotosDB(id);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(139);
                List<prescriptionrefreshapi> ObjPrescRefesh = await LastRefreshDBServices.SelectPresPhotoWithApiID(139, id);
                if (ObjPrescRefesh.Count > 0)
                {
                    RefreshDateTime = ObjPrescRefesh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                JObject prescphotojsonobj = new JObject();
                prescphotojsonobj.Add("PrescriptionID", id);
                prescphotojsonobj.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPrescriptionAttachments;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PrescriptionPhotosApi = await PatientsinfoApiServices.GetPrescriptionsPhotosListAPI(prescphotojsonobj, url);
                        if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0 || PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                        {
                            prescriptionrefreshapi objupdateref = new prescriptionrefreshapi();
                            objupdateref.ID = ObjLastRefresh[0].ID;
                            objupdateref.ApiName = ObjLastRefresh[0].ApiName;
                            objupdateref.PrescID = id;
                            if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0)
                            {
                                objupdateref.RefreshDateTime = PrescriptionPhotosApi.ObjMyPrescAttachmentsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePresPhotoLastRefreshapi(objupdateref);
                            }
                            IFolder ObjFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PrescEWCPhoto");
                            insertresult = await PatientsinfoDBServices.InsertPrescriptionPhotos(PrescriptionPhotosApi.ObjMyPrescAttachmentsList, ObjFolder);
                            try
                            {
                                if (PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                                {
                                    await DeletePrePhotosList(PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList);
                                }
                            }
                            catch (Exception Exe)
                            {
                                Exe.Message.ToString();
                            }
                            GetPrescripphotosDB(id);
                        }
                    }
                    catch (Exception er)
                    {
                        er.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return insertresult;
        }

        /// <summary>
        /// Same rebuild as GetPrescriphotos, except it walks every item in Images, removing each
        /// from both collections, so Images always ends up holding only the current rows. It also
        /// shows lv_viewpresimage in both branches, so the list view becomes visible even when
        /// there are no photos.
        /// </summary>
        public async void GetPrescripphotosDB(int ID)
        {
            try
            {
                PrescriptionsPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);
                if (PrescriptionsPhotos.Count > 0)
                {
                    lv_viewpresimage.IsVisible = true;
                    var removeitem = Images.ToList();
                    try
                    {
                        foreach (patientprescriptionimages prescphotos in removeitem)
                        {
                            Images.Remove(prescphotos);
                            PrescriptionImages.Remove(prescphotos);
                        }
                    }
                    catch (Exception Exe)
                    {
                        Exe.Message.ToString();
                    }
                    foreach (patientprescriptionimages resphotos in PrescriptionsPhotos)
                    {
                        int prescid = resphotos.MyMedicineID;
                        string imagename = resphotos.LocalFilePath;
                        int prescphotoid = resphotos.PrescriptionAttachmentID;
                        int position = resphotos.ImagePosition;
                        int userid = resphotos.UserId;
                        try
                        {
                          byte[] bytearry = await PCLImageFilePath.GetBytesFromImagePath(resphotos.LocalFilePath);
                        }
                        catch(Exception Exe)
                        {
                            Exe.Message.ToString();
                        }
                        if (!Images.Any(x => x.PrescriptionAttachmentID == prescphotoid))
                        {
                            Images.Add(
                                new patientprescriptionimages
                                {
                                    PrescriptionAttachmentID = prescphotoid,
                                    UserId = userid,                                  
                                    LocalFilePath = imagename,
                                    MyMedicineID = prescid,
                                    ImagePosition = position
                                });
                        }
                    }
                }
                else
                {
                    // An empty result hides the loader overlay here as well, as no rows will be
                    // loaded.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    lv_viewpresimage.IsVisible = true;
                    var removeitem1 = Images.ToList();
                    try
                    {
                        foreach (patientprescriptionimages prescphotos in removeitem1)
                        {
                            Images.Remove(prescphotos);
                            PrescriptionImages.Remove(prescphotos);
                        }
                    }
                    catch (Exception Exe)
                    {
                        Exe.Message.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens LargeImageSliderPreview at the tapped photo with the "SchPrescView" name;
        /// OnImageClick below does the same, so either handler can be wired to an image. The cast
        /// of sender sits outside the try, so a non-Image sender throws to the caller.
        /// </summary>
        private void OnPreImageClick(object sender, EventArgs e)
        {
            Image myimg = (Image)sender;
            try
            {
                patientprescriptionimages photoTapped = (patientprescriptionimages)myimg.BindingContext;
                int prescid = photoTapped.MyMedicineID;
                int UserID = photoTapped.UserId;
                int position = photoTapped.ImagePosition;
                string NavigationName = "SchPrescView";
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderPreview(position, UserID, prescid, NavigationName)),false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void OnImageClick(object sender, EventArgs e)
        {
            Image myimg = (Image)sender;
            try
            {
                patientprescriptionimages photoTapped = (patientprescriptionimages)myimg.BindingContext;
                int prescid = photoTapped.MyMedicineID;
                int UserID = photoTapped.UserId;
                int position = photoTapped.ImagePosition;
                string NavigationName = "SchPrescView";
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderPreview(position, UserID, prescid, NavigationName)),false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Closes the modal page. For the two view modes it first sets ScheduleNavig or FAINavig in
        /// the shared ApiConstants to "View" before popping; any other mode just pops. The pop is
        /// not awaited.
        /// </summary>
        public void GoToClose()
        {
            if (NavigationName == "ScheViewPres")
            {
                ApiConstants.ScheduleNavig = "View";
                Navigation.PopModalAsync();
            }
            else if (NavigationName == "FAIViewPres")
            {
                ApiConstants.FAINavig = "View";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible, consuming any pending camera, gallery or
        /// Android image request left in ApiConstants.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Re-enables the close controls that the back-button handler disables before popping,
            // so they work again if the page reappears.
            btn_close.IsEnabled = true;
            btn_faiclose.IsEnabled = true;
            btn_thclose.IsEnabled = true;
            lbl_cancel.IsEnabled = true;
            // In the three add modes the date picker cannot go past today; other modes keep the
            // picker's existing limit.
            if(NavigationName == "AddPrescription")
            {
                dp_addprescrdate.MaximumDate = DateTime.Today;
            }
            else if(NavigationName == "ScheduleAddPres")
            {
                dp_addprescrdate.MaximumDate = DateTime.Today;
            }
            else if(NavigationName == "FAIAddPres")
            {
                dp_addprescrdate.MaximumDate = DateTime.Today;
            }
            // The Take and Pick flags are cleared before use, so the camera or gallery opens once
            // per request and not on every later appearance.
            if (ApiConstants.Take)
            {
                ApiConstants.Take = false;
                // Count < 5 caps the page at five photos: with four, one more may be taken; with
                // five, only the alert shows.
                if (AddPhotos.Count < 5)
                {
                    await TakePictureAsync();
                }
                else 
                {
                    await DisplayAlert(AppResources.alert, AppResources.yucnaddfivephtoalert, AppResources.ok);
                }
            }
            if (ApiConstants.Pick)
            {
                ApiConstants.Pick = false;
                if (AddPhotos.Count < 5)
                {
                    await PickPictureAsync();
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.yucnaddfivephtoalert, AppResources.ok);
                }
            }
            // Only the first entry of ImageDetailList is used. The list is then replaced with a
            // new empty one, so the same image is not added again on the next appearance.
            if (Device.RuntimePlatform == "Android" && ApiConstants.ImageDetailList.Count > 0)
            {
                AddImages objaddimages = new AddImages();
                objaddimages.ImagePath = ApiConstants.ImageDetailList[0].Cropimage_path;
                ProfileBytes = ApiConstants.ImageDetailList[0].Bytes;
                objaddimages.ImageBytes = ProfileBytes;
                ObjAddImages.Add(objaddimages);
                // The loop leaves Position as the last index: with three entries in ObjAddImages
                // it ends at 2, the new image's zero-based place.
                for (int i = 0; i < ObjAddImages.Count; i++)
                {
                    objaddimages.Position = i;
                }
                // A copy goes into AddPhotos, the collection counted against the five-photo limit,
                // with the same path, bytes and position.
                AddPhotos.Add(new AddImages { ImagePath = objaddimages.ImagePath, ImageBytes = ProfileBytes, Position = objaddimages.Position });
                imv_addprescrphoto.IsEnabled = true;
                ApiConstants.ImageDetailList = new List<ImageDetails>();
            }
        }
        /// <summary>
        /// Handles the hardware back button. Returning true stops the default back navigation, and
        /// the chosen action runs later on the main thread. Add and edit modes go to GotoDashboard,
        /// the three view modes to GotoViewClose, and any other mode disables the close controls
        /// and pops the modal.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (NavigationName == "AddPrescription" || NavigationName == "EditPrescription")
                {
                    GotoDashboard();
                }
                else if (NavigationName == "ThreadPrescDetails")
                {                  
                    GotoViewClose();
                }
                else if (NavigationName == "ScheViewPres")
                {
                    GotoViewClose();
                }
                else if (NavigationName == "FAIViewPres")
                {
                    GotoViewClose();
                }
                else
                {
                    // Disabled so these controls cannot start another close while the pop runs;
                    // OnAppearing turns them back on.
                    btn_close.IsEnabled = false;
                    btn_faiclose.IsEnabled = false;
                    btn_thclose.IsEnabled = false;
                    lbl_cancel.IsEnabled = false;
                    Navigation.PopModalAsync();
                }
            });
            return true;
        }
    }
}

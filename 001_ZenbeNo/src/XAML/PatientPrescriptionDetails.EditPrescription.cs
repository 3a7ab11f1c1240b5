/*
 * Loads one prescription and its attached photos into the edit form, first from the local database
 * and then from the web API when online. GetPrescriptionPhotos picks a refresh timestamp and asks
 * the server for attachments added or deleted since then. It stores and deletes those photos
 * locally, records the new timestamp and reloads the form through GetPrescrDetailsToEdit. The two
 * image-tap handlers copy the form values and photo collections into static ApiConstants fields
 * before swapping this modal for a full-size image slider. GetPrescrDetailsToEdit reads those
 * fields back, so typed values survive the round trip through the slider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using ZenbeNo.Models.WebAPIModelsAsync;

namespace ZenbeNo.XAML
{
    public partial class PatientPrescriptionDetails : ContentPage
    {
        /// <summary>
        /// Returns the result of InsertPrescriptionPhotos, which runs only when the server reports
        /// added or deleted attachments; otherwise it returns false, including when offline or when
        /// any exception is caught and dropped.
        /// </summary>
        public async Task<bool> GetPrescriptionPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited, because the method is async void, so the form fills from local data
                // while the network request below runs.
                GetPrescrDetailsToEdit(id);
                // Both lookups use the same API ID: the first returns the general refresh row, the
                // second a row kept for this prescription alone.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(139);
                List<prescriptionrefreshapi> ObjExtraRefresh = await LastRefreshDBServices.SelectPresPhotoWithApiID(139, id);
                // The per-prescription timestamp wins; without it the general one is used, and
                // with neither RefreshDateTime stays empty.
                if (ObjExtraRefresh.Count > 0)
                    RefreshDateTime = ObjExtraRefresh[0].RefreshDateTime;
                else if (ObjLastRefresh.Count > 0)
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                JObject Params = new JObject();
                Params.Add("PrescriptionID", id);
                Params.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPrescriptionAttachments;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PrescriptionPhotosApi = await PatientsinfoApiServices.GetPrescriptionsPhotosListAPI(Params, url);

                        // Local work happens only when the server returned something to add or
                        // remove.
                        if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0 || PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                        {
                            prescriptionrefreshapi lastrfshapi = new prescriptionrefreshapi();
                            // ID and ApiName are copied from the general refresh row, so the
                            // per-prescription row shares that API entry and is told apart by
                            // PrescID.
                            lastrfshapi.ID = ObjLastRefresh[0].ID;
                            lastrfshapi.ApiName = ObjLastRefresh[0].ApiName;
                            lastrfshapi.PrescID = id;
                            if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0)
                            {
                                // The first returned attachment's RefreshDateTime becomes the
                                // checkpoint for the next call; when only deletions arrive, the
                                // stored checkpoint is left unchanged.
                                lastrfshapi.RefreshDateTime = PrescriptionPhotosApi.ObjMyPrescAttachmentsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePresPhotoLastRefreshapi(lastrfshapi);
                            }
                            IFolder PrescImaPhoto = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PrescImaPhoto");
                            insertresult = await PatientsinfoDBServices.InsertPrescriptionPhotos(PrescriptionPhotosApi.ObjMyPrescAttachmentsList, PrescImaPhoto);
                            // Deletion errors are swallowed here so the reload on the next step
                            // still runs.
                            try
                            {
                                if (PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                                {
                                    await DeletePrePhotosList(PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList);
                                }
                            }
                            catch (Exception ec)
                            {
                                ec.Message.ToString();
                            }
                            // Reloads the form so newly stored and removed photos appear; again
                            // not awaited.
                            GetPrescrDetailsToEdit(id);
                        }
                    }
                    catch (Exception et)
                    {
                        et.Message.ToString();
                    }
                }
                else
                {
                    // Offline, nothing is fetched and the method returns false once the alert is
                    // dismissed.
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
        /// Callers cannot await this async void method or observe its exceptions; any failure lands
        /// in the final catch and leaves the form partly filled.
        /// </summary>
        public async void GetPrescrDetailsToEdit(int ID)
        {
            try
            {
                int id = ID;
                PrescriptionsListByID = await PatientsinfoDBServices.GetPrescriptionById(id);
                PrescriptionsPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(id);
               
                cpic_addprescrDocname.Text = PrescriptionsListByID[0].DoctorName;

                // When all four ApiConstants values are empty, no edit state was saved by the
                // image-tap handlers, so the form fills from the database record. If any one of
                // them is set, all four come from ApiConstants instead, restoring what the user
                // entered before opening the slider.
                if (ApiConstants.HospitalNameID == 0 && ApiConstants.HospitalName == "" && ApiConstants.DateofPrescription == "" && ApiConstants.ProblemDetails == "")
                {
                    if (PrescriptionsListByID.Count > 0)
                    {
                        cpic_adddhsptlname.IsEnabled = true;
                        cent_addprescrdate.Text = PrescriptionsListByID[0].DateOfPrescription;
                        cpic_adddhsptlname.Title = PrescriptionsListByID[0].HospitalName;
                        SelectedHospitalName = PrescriptionsListByID[0].HospitalName;
                        // The stored date must use day-month-year with dashes, because ParseExact
                        // with this pattern throws on any other layout.
                        dp_addprescrdate.Date = DateTime.ParseExact(PrescriptionsListByID[0].DateOfPrescription, "dd-MM-yyyy", null);
                        cedt_adddprblmname.Text = PrescriptionsListByID[0].ProblemDetails;
                    }
                }
                else
                {
                    cpic_adddhsptlname.IsEnabled = true;
                    cent_addprescrdate.Text = ApiConstants.DateofPrescription;
                    cpic_adddhsptlname.Title = ApiConstants.HospitalName;
                    SelectedHospitalName = ApiConstants.HospitalName;
                    dp_addprescrdate.Date = DateTime.ParseExact(ApiConstants.DateofPrescription, "dd-MM-yyyy", null);
                    cedt_adddprblmname.Text = ApiConstants.ProblemDetails;
                }
                if (PrescriptionsPhotos.Count > 0)
                {
                    // A snapshot is iterated because removing items from PrescriptionImages while
                    // enumerating it directly would throw.
                    var imagesToRemove = PrescriptionImages.ToList();
                    try
                    {
                        foreach (var image in imagesToRemove)
                        {
                            PrescriptionImages.Remove(image);
                            // Each removed item is also taken out of Images before the photos are
                            // reloaded.
                            Images.Remove(image);
                        }
                    }
                    catch (Exception eq)
                    {
                        eq.Message.ToString();
                    }

                    foreach (var item in PrescriptionsPhotos)
                    {
                        int prescid = item.MyMedicineID;
                        string imagename = item.LocalFilePath;
                        int prescphotoid = item.PrescriptionAttachmentID;
                        int position = item.ImagePosition;
                        int userid = item.UserId;
                        try
                        {
                            // The returned bytes are not kept; a failure for one photo is caught
                            // so the remaining photos still load.
                            await PCLImageFilePath.GetBytesFromImagePath(item.LocalFilePath);
                        }
                        catch(Exception eq)
                        {
                            eq.Message.ToString();
                        }
                       

                        // Attachment IDs already in Images are skipped, so the repeated calls made
                        // by GetPrescriptionPhotos add no duplicates.
                        if (!Images.Any(x => x.PrescriptionAttachmentID == prescphotoid))
                        {
                            Images.Add(new patientprescriptionimages { PrescriptionAttachmentID = prescphotoid, UserId = userid, LocalFilePath = imagename, MyMedicineID = prescid, ImagePosition = position });

                        }

                    }

                }
                else
                {
                    // With no photos, the loading overlay is hidden here and any displayed images
                    // are cleared.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    foreach (var image in PrescriptionImages.ToList())
                    {
                        PrescriptionImages.Remove(image);
                       Images.Remove(image);
                    }
                }

            }
            catch (Exception ec)
            {
                ec.Message.ToString();
            }
        }

        /// <summary>
        /// Handles a tap on an existing attachment: saves the form into ApiConstants, then replaces
        /// this modal with the slider opened at the tapped image.
        /// </summary>
        private void OnEditAddImageClick(object sender, EventArgs e)
        {
            try
            {
                // Null fields become empty strings so the values saved below are never null;
                // GetPrescrDetailsToEdit compares them against the empty string.
                if (cent_addprescrdate.Text == null || cent_addprescrdate.Text == "")
                {
                    cent_addprescrdate.Text = "";
                }

                if (SelectedHospitalName == null || SelectedHospitalName == "")
                {
                    SelectedHospitalName = "";
                }

                if (cent_addhsptlothername.Text == null || cent_addhsptlothername.Text == "")
                {
                    cent_addhsptlothername.Text = "";
                }

                if (cedt_adddprblmname.Text == null || cedt_adddprblmname.Text == "")
                {
                    cedt_adddprblmname.Text = "";
                }

                ApiConstants.DateofPrescription = cent_addprescrdate.Text;
                ApiConstants.HospitalNameID = SelectedHospitalNameID;
                ApiConstants.HospitalName = SelectedHospitalName;
                ApiConstants.ProblemDetails = cedt_adddprblmname.Text;
                // Only this handler stores Images; the other handler saves AddPhotos alone.
                ApiConstants.EditPrescrptPhotos = Images;
                ApiConstants.AddPrescrptPhotos = AddPhotos;

                // The tapped Image's BindingContext must be a patientprescriptionimages; anything
                // else yields null and the next line throws into the catch.
                var imageDetails = (sender as Image).BindingContext as patientprescriptionimages;
                
                int PrescriptionIDs = this.PrescriptionID;
                int Position = imageDetails.ImagePosition;
                string page = "EditPrescription";
                int UserIDs = this.UserID;
                
                // Neither navigation call is awaited: the pop and the push are started in order,
                // and the push runs without animation.
                Navigation.PopModalAsync();
                
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderForEdit(Position, UserIDs, PrescriptionIDs, page)), false);
                
            }
            catch (Exception ec)
            {
                ec.Message.ToString();
            }

        }

        /// <summary>
        /// Same flow as OnEditAddImageClick but for photos added during this edit: the
        /// BindingContext is an AddImages, its Position is used, and the slider receives
        /// "AddPrescription".
        /// </summary>
        private void OnAddEditImageClick(object sender, EventArgs e)
        {
            try
            {
                if (cent_addprescrdate.Text == null || cent_addprescrdate.Text == "")
                {
                    cent_addprescrdate.Text = "";
                }

                if (SelectedHospitalNameID == 0 && SelectedHospitalName == "" && SelectedHospitalName == null)
                {
                    SelectedHospitalName = "";
                }

                if (cent_addhsptlothername.Text == null || cent_addhsptlothername.Text == "")
                {
                    cent_addhsptlothername.Text = "";
                }

                if (cedt_adddprblmname.Text == null || cedt_adddprblmname.Text == "")
                {
                    cedt_adddprblmname.Text = "";
                }

                ApiConstants.DateofPrescription = cent_addprescrdate.Text;
                ApiConstants.HospitalNameID = SelectedHospitalNameID;
                ApiConstants.HospitalName = SelectedHospitalName;
                ApiConstants.ProblemDetails = cedt_adddprblmname.Text;
                ApiConstants.AddPrescrptPhotos = AddPhotos;

                // A sender whose BindingContext is not AddImages gives null here, and the
                // exception is swallowed by the catch.
                var imageDetails = (sender as Image).BindingContext as AddImages;

                int Position = imageDetails.Position;
                int UserIDs = this.UserID;
                int PrescriptionIDs = this.PrescriptionID;
                string page = "AddPrescription";
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderForEdit(Position, UserIDs, PrescriptionIDs, page)), false);
            }
            catch (Exception ec)
            {
                ec.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the camera/gallery chooser as a modal without animation; the call is not awaited.
        /// </summary>
        public void AddPhotoscamgal()
        {
            Navigation.PushModalAsync(new NavigationPage(new CameraGalleryPopup()), false);
        }
    }
}

/*
 * Shows prescription details on a modal page in two modes, FAI prescriptions and thread
 * prescriptions, both read from the local database. For each mode a list is loaded, sorted newest
 * first and bound to a list view, and one entry is chosen; its details are written to labels and
 * its attachment photos are fetched. For FAI prescriptions the photo step sends the prescription
 * id and the last stored refresh time to the web API, stores new attachments, deletes removed
 * ones, and rebuilds the shared Images collection from local rows. A loading overlay covers the
 * page while photos are fetched, and the close path sets a static navigation flag that depends on
 * NavigationName before popping the modal.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class PatientPrescriptionDetails : ContentPage
    {
        public void GotoViewClose()
        {
            // All three close buttons are disabled before the pop, so further taps on any of them
            // do nothing while the modal closes.
            btn_close.IsEnabled = false;
            btn_faiclose.IsEnabled = false;
            btn_thclose.IsEnabled = false;
            // For the three named sources a static "View" flag is set on ApiConstants before
            // popping; any other NavigationName only pops.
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
            else if (NavigationName == "FAIPrescDetails")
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
        /// Fills the FAI detail labels for one prescription row, then shows the loader overlay
        /// while GetFAIPrescritionPhotos runs and hides it when that call ends.
        /// </summary>
        public async void BindFAIPrescFromDB(int id)
        {
            FAIPresListById = await PatientsinfoDBServices.GetFAIPrescBYID(id);
            if (FAIPresListById.Count > 0)
            {
                lbl_faidocName.Text = FAIPresListById[0].DoctorFullName;

                lbl_faihosname.Text = FAIPresListById[0].HospitalName;
                // The preformatted DateFormat value is shown; if reading it throws, the raw
                // DateOfPrescription string is shown instead.
                try
                {
                    lbl_faiprescrdate.Text = FAIPresListById[0].DateFormat;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    lbl_faiprescrdate.Text = FAIPresListById[0].DateOfPrescription;
                }


                lbl_faiprodetails.Text = FAIPresListById[0].ProblemDetails;
            }
            // The overlay is shown only after the labels are filled, so the details stay readable
            // under the loader while photos are fetched for the row's MyMedicineId.
            this.cnt_actBackgnd.IsVisible = true;
            this.st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            await GetFAIPrescritionPhotos(FAIPresListById[0].MyMedicineId);
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            this.st_layer.IsVisible = false;
            this.cnt_actBackgnd.IsVisible = false;
        }
        /// <summary>
        /// Loads the FAI prescription list for id, sorts it, picks the entry to show, binds the
        /// list view and hands the chosen FAIRepPresMedId to BindFAIPrescFromDB.
        /// </summary>
        public async void GetFAIPrescFromDB(int id)
        {
            FAIPrescListDB = await PatientsinfoDBServices.GetFAIPrescDB(id);

            if (FAIPrescListDB.Count > 0)
            {
                lv_faiprescrList.IsVisible = true;
                var FAIpreslistselectindex = 0;
                try
                {
                    // The whole list is sorted by date parsed as dd-MM-yyyy, newest first, with
                    // ties broken by the higher id; ToList forces parsing, so a single row that
                    // fails to parse throws here.
                    FAIPrescListDB = FAIPrescListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null)).ThenByDescending(x => x.FAIRepPresMedId).ToList();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    try
                    {
                        // Second attempt uses slashes, for rows stored as dd/MM/yyyy; any row
                        // matching neither format drops the sort to id order only.
                        FAIPrescListDB = FAIPrescListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null)).ThenByDescending(x => x.FAIRepPresMedId).ToList();
                    }
                    catch (Exception es)
                    {
                        es.Message.ToString();
                        FAIPrescListDB = FAIPrescListDB.OrderByDescending(x => x.FAIRepPresMedId).ToList();
                    }
                }

                // When PrescriptionID is zero or less, no item is selected and 0 is passed to
                // BindFAIPrescFromDB.
                if (PrescriptionID > 0)
                {
                    // The row whose FAIRepPresMedId equals PrescriptionID is selected if present;
                    // otherwise the first row after sorting, which is the newest, is selected.
                    var listdata = FAIPrescListDB.Where(x => x.FAIRepPresMedId == PrescriptionID).ToList();
                    if (listdata.Count > 0)
                    {
                        FAIpreslistselectindex = listdata[0].FAIRepPresMedId;
                        lv_faiprescrList.SelectedItem = listdata?.FirstOrDefault();
                    }
                    else
                    {
                        FAIpreslistselectindex = FAIPrescListDB[0].FAIRepPresMedId;
                        lv_faiprescrList.SelectedItem = FAIPrescListDB?.FirstOrDefault();
                    }
                }
                lv_faiprescrList.ItemsSource = FAIPrescListDB;
                BindFAIPrescFromDB(FAIpreslistselectindex);

                // Removing the handler before adding it keeps a single subscription when this
                // method runs more than once on the same page.
                lv_faiprescrList.ItemSelected -= FAIPreList_ItemSelected;
                lv_faiprescrList.ItemSelected += FAIPreList_ItemSelected;

            }

        }

        private void FAIPreList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Each selection reloads the details and photos for the tapped row's FAIRepPresMedId.
            var FAIpreslistselectindex = (e.SelectedItem as pafaiprescriptiondetails).FAIRepPresMedId;
            BindFAIPrescFromDB(FAIpreslistselectindex);
        }

        /// <summary>
        /// Refreshes attachment photos for one prescription from the web API and returns true only
        /// when InsertPrescriptionPhotos reports success; every failure is caught and yields false.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetFAIPrescritionPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";

            try
            {
                // This call is not awaited, so photos already stored locally are bound while the
                // refresh below proceeds.
                GetFAIPrescripphotosDB(id);

                // Both lookups use API id 139; the per-prescription row is tried first and the
                // general row second, and with neither RefreshDateTime stays an empty string.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(139);
                var ObjPresPhotoLastRefreshApi = await LastRefreshDBServices.SelectPresPhotoWithApiID(139, id);
                if (ObjPresPhotoLastRefreshApi.Count > 0)
                {
                    RefreshDateTime = ObjPresPhotoLastRefreshApi[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                // The request body carries two fields, PrescriptionID and RefreshDateTime, and is
                // sent to the GetPrescriptionAttachments method.
                JObject jobjarray = new JObject();
                jobjarray.Add("PrescriptionID", id);
                jobjarray.Add("RefreshDateTime", RefreshDateTime);
                string attachmentsMethod = ApiConstants.GetPrescriptionAttachments;
                bool internet = CheckInternet.IsConnecttoNET();
                // Without a connection the user gets an alert, nothing is fetched and false is
                // returned.
                if (internet == true)
                {
                    try
                    {
                        PrescriptionPhotosApi = await PatientsinfoApiServices.GetPrescriptionsPhotosListAPI(jobjarray, attachmentsMethod);
                        // Local storage changes only when the response contains new attachments or
                        // deletions; an empty response leaves everything as it is.
                        if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0 || PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                        {
                            // The per-prescription refresh record takes its ID and ApiName from
                            // the general row for API 139 and is tagged with this prescription id.
                            prescriptionrefreshapi prescriptionrefreshapi = new prescriptionrefreshapi();
                            prescriptionrefreshapi.ID = ObjLastRefresh[0].ID;
                            prescriptionrefreshapi.ApiName = ObjLastRefresh[0].ApiName;
                            prescriptionrefreshapi.PrescID = id;
                            // The stored refresh time is taken from the first returned attachment
                            // and is updated only when attachments were returned, not for
                            // deletions alone.
                            if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0)
                            {
                                prescriptionrefreshapi.RefreshDateTime = PrescriptionPhotosApi.ObjMyPrescAttachmentsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePresPhotoLastRefreshapi(prescriptionrefreshapi);
                            }
                            // Thumbnails are written to the "PrescImPhoto" folder created or
                            // opened here and passed to the insert call.
                            IFolder _Thumbfolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PrescImPhoto");
                            insertresult = await PatientsinfoDBServices.InsertPrescriptionPhotos(PrescriptionPhotosApi.ObjMyPrescAttachmentsList, _Thumbfolder);
                            // A failure while deleting is caught on its own, so the local photo
                            // list is still reloaded afterwards.
                            try
                            {
                                if (PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                                {
                                    await DeletePrePhotosList(PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList);
                                }
                            }
                            catch (Exception e)
                            {
                                e.Message.ToString();
                            }
                            // After the inserts and deletions, the displayed images are rebuilt
                            // from the updated local rows.
                            GetFAIPrescripphotosDB(id);
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }

                }
                else
                {

                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return insertresult;
        }



        /// <summary>
        /// Deletes each listed attachment from the local patientprescriptionimages table by its
        /// UploadPrescriptionAttachmentId, using a bound parameter rather than string
        /// concatenation.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> DeletePrePhotosList(IList<ObjMyPreAttachmentDeleteList> prephotolist)
        {
            // Stays false for an empty list; becomes true after the first successful delete, and
            // an exception stops the remaining deletes without resetting it.
            bool result = false;
            try
            {
                for (int i = 0; i < prephotolist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("delete from patientprescriptionimages where " + "PrescriptionAttachmentID = ? ", prephotolist[i].UploadPrescriptionAttachmentId); result = true;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the Images collection from local rows for one medicine id; with no rows it
        /// hides the loader overlay and empties the collections.
        /// </summary>
        public async void GetFAIPrescripphotosDB(int ID)
        {
            try
            {
                PrescriptionsPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);
                if (PrescriptionsPhotos.Count > 0)
                {
                    lv_viewpresimage.IsVisible = true;
                    try
                    {
                        // A copy of Images is iterated so items can be removed from the live
                        // collection; each item is also removed from PrescriptionImages.
                        foreach (var item in Images.ToList())
                        {
                            Images.Remove(item);
                            PrescriptionImages.Remove(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    foreach (patientprescriptionimages prephoto in PrescriptionsPhotos)
                    {
                        var prescid = prephoto.MyMedicineID;
                        var imagename = prephoto.LocalFilePath;
                        var prescphotoid = prephoto.PrescriptionAttachmentID;
                        var position = prephoto.ImagePosition;
                        var userid = prephoto.UserId;
                        try
                        {
                            var files = await PCLImageFilePath.GetBytesFromImagePath(prephoto.LocalFilePath);
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                        }
                        // An attachment ID already present in Images is skipped, so a repeated row
                        // adds only one image. For example, rows with IDs 7, 7 and 9 give two
                        // images.
                        if (!Images.Any(x => x.PrescriptionAttachmentID == prescphotoid))
                        {
                            Images.Add(new patientprescriptionimages
                            {
                                PrescriptionAttachmentID = prescphotoid,
                                UserId = userid,
                                LocalFilePath = imagename,
                                MyMedicineID = prescid,
                                ImagePosition = position,

                            });
                        }
                    }


                }
                else
                {
                    // Hides the overlay here as well, since with no local photos there is nothing
                    // left to wait for in this path.
                    ai_loader.IsEnabled = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsRunning = false;
                    this.st_layer.IsVisible = false;
                    this.cnt_actBackgnd.IsVisible = false;
                    lv_viewpresimage.IsVisible = true;
                    try
                    {
                        foreach (var item in Images.ToList())
                        {
                            Images.Remove(item);
                            PrescriptionImages.Remove(item);
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the full-size slider for the tapped image, taking the position, user and medicine
        /// id from the image's binding context.
        /// </summary>
        private void OnFAIPreImageClick(object sender, EventArgs e)
        {
            var imageview = (Xamarin.Forms.Image)sender;
            try
            {
                // "FAIPrescDetails" is passed as the navigation name to the slider page, the same
                // value GotoViewClose checks for.
                string nameflg = "FAIPrescDetails";
                var images = imageview.BindingContext as patientprescriptionimages;
                var prescid = images.MyMedicineID;
                var userid = images.UserId;
                var selectimageindex = images.ImagePosition;
                // Pushed as a modal without animation, wrapped in a NavigationPage.
                Navigation.PushModalAsync(new Xamarin.Forms.NavigationPage(new LargeImageSliderPreview(selectimageindex, userid, prescid, nameflg)), false);

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void OnFAICloseClick(object sender, System.EventArgs e)
        {
            // Pops without touching any navigation flag, unlike GotoViewClose.
            Navigation.PopModalAsync();
        }

        /////////////////////thread presc


        public async void BindPrescDetails(int id)
        {
            // Fills the thread detail labels for one row and stores its ThreadId and PostId in
            // page fields, then fetches photos under the loader overlay as the FAI path does.
            ThreadPresListById = await ThreadinfoDBServices.GetThreadPrescrBYID(id);
            if (ThreadPresListById.Count > 0)
            {
                ThreadID = ThreadPresListById[0].ThreadId;
                PostID = ThreadPresListById[0].PostId;

                lbl_thdocName.Text = ThreadPresListById[0].DoctorFullName;

                lbl_thhosname.Text = ThreadPresListById[0].HospitalName;
                try
                {
                    // A date stored as dd-MM-yyyy is shown as dd/MM/yyyy; any other stored form is
                    // shown unchanged.
                    DateTime prescriptionDate = DateTime.ParseExact(ThreadPresListById[0].DateOfPrescription, "dd-MM-yyyy", null);
                    lbl_thprescrdate.Text = prescriptionDate.ToString("dd/MM/yyyy");
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    lbl_thprescrdate.Text = ThreadPresListById[0].DateOfPrescription;
                }


                lbl_thprodetails.Text = ThreadPresListById[0].ProblemDetails;
            }
            this.cnt_actBackgnd.IsVisible = true;
            this.st_layer.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsVisible = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            // Photos are requested with the row's MyMedicineId through GetprescPhotos, not the FAI
            // photo method.
            await GetprescPhotos(ThreadPresListById[0].MyMedicineId);
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
            this.st_layer.IsVisible = false;
            this.cnt_actBackgnd.IsVisible = false;
        }
        /// <summary>
        /// Loads the thread prescription list for the page's PrescriptionID, sorts it, always
        /// selects the first entry and binds its details.
        /// </summary>
        public async void GetThreadPrescFromDB()
        {
            ThreadPrescListDB = await ThreadinfoDBServices.GetThreadPrescriptionBYID(PrescriptionID);

            if (ThreadPrescListDB.Count > 0)
            {
                lv_prescrList.IsVisible = true;
                var preslistselectindex = 0;
                try
                {
                    // Thread dates carry a time part, so the sort parses dd/MM/yyyy HH:mm:ss
                    // first, then the dash form, and finally falls back to TodayReportsAndPrescID
                    // alone if any row fails both.
                    ThreadPrescListDB = ThreadPrescListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy HH:mm:ss", null)).ThenByDescending(x => x.TodayReportsAndPrescID).ToList();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    try
                    {
                        ThreadPrescListDB = ThreadPrescListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy HH:mm:ss", null)).ThenByDescending(x => x.TodayReportsAndPrescID).ToList();
                    }
                    catch (Exception es)
                    {
                        es.Message.ToString();
                        ThreadPrescListDB = ThreadPrescListDB.OrderByDescending(x => x.TodayReportsAndPrescID).ToList();
                    }
                }

                // Inside the outer count check this is always true, so the newest row after
                // sorting is selected and bound.
                if (ThreadPrescListDB.Count > 0)
                {
                    preslistselectindex = ThreadPrescListDB[0].TodayReportsAndPrescID;
                    lv_prescrList.SelectedItem = ThreadPrescListDB?.FirstOrDefault();
                }
                lv_prescrList.ItemsSource = ThreadPrescListDB;
                BindPrescDetails(preslistselectindex);

                // As with the FAI list, removing the handler before adding it keeps one handler
                // after repeated loads.
                lv_prescrList.ItemSelected -= PrescList_ItemSelected;
                lv_prescrList.ItemSelected += PrescList_ItemSelected;

            }

        }

        private void PrescList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Each selection reloads the thread details and photos for the tapped row's
            // TodayReportsAndPrescID.
            var preslistselectindex = (e.SelectedItem as threadprescriptionslist).TodayReportsAndPrescID;
            BindPrescDetails(preslistselectindex);
        }
    }

}

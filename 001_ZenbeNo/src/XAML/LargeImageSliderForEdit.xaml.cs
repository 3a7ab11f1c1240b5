/*
 * Shows one photo of a prescription or report at full size, with previous/next labels and delete
 * and back buttons. ViewName picks where the photos come from: "EditPrescription" and "EditReport"
 * read rows stored in the local database for ID, while "AddReport" and "AddPrescription" read the
 * static ApiConstants photo lists. The index currentposition is shared by every method, and each
 * step that moves or redraws sets ImageURI and imv_large.Source, then shows lbl_prev and lbl_next
 * by comparing the index with 0 and Count - 1. When the page appears in an edit mode, it downloads
 * any missing large images through a blob URL, saves them locally and writes their paths back to
 * the database. Deleting in an edit mode calls the web API, removes the local row, syncs the photo
 * list with the server and then reopens the details page through GoToBack.
 */
using PCLStorage;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SD = ZenbeNo.Models.WebAPIModelsAsync.WebAPICommonResponse;
using System.Collections.Generic;
using ZenbeNo.PCLUtils;
using System.Linq;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase.DBServices;
using Newtonsoft.Json.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Resx;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LargeImageSliderForEdit : ContentPage
    {
        /// <summary>
        /// Static, so the last path shown is shared by every instance of this page and outlives it;
        /// every display step assigns it just before building imv_large.Source from it.
        /// </summary>
        public static string ImageURI = "";
        /// <summary>
        /// ID is the prescription or report id used for the database queries, and it is passed back
        /// to the details page. currentposition indexes whichever list ViewName selects. UserID is
        /// only passed through to the details pages.
        /// </summary>
        public int ID, currentposition, UserID;
        /// <summary>
        /// Compared by exact equality with "EditPrescription", "AddReport", "AddPrescription" or
        /// "EditReport" everywhere except DeletePhoto, which uses StartsWith; any other value
        /// leaves the image empty and makes GoToBack do nothing.
        /// </summary>
        public string ViewName = "";
        List<patientreportslist> ReportsList = new List<patientreportslist>();
        /// <summary>
        /// Local database rows for report ID, used in "EditReport" mode; BindImage,
        /// FetchLargeImageOnline and GetReportPhotos each replace it with a fresh read.
        /// </summary>
        List<patientreportphotos> ReportPhotos = new List<patientreportphotos>();
        List<patientprescriptionlist> PrescriptionList = new List<patientprescriptionlist>();
        /// <summary>
        /// Local database rows for prescription ID, used in "EditPrescription" mode; BindImage,
        /// FetchLargeImage and GetPrescriptionPhotos each replace it with a fresh read.
        /// </summary>
        List<patientprescriptionimages> PrescriptionPhotos = new List<patientprescriptionimages>();
        List<AddReportImages> AddReportImages = new List<AddReportImages>();
        /// <summary>
        /// Holds the last delete response; only IsSuccessful and ErrorMessage are read from it.
        /// </summary>
        SD Response = new SD();
        /// <summary>
        /// Last sync result from GetPrescriptionsPhotosListAPI, holding both added and deleted
        /// attachments.
        /// </summary>
        PatientHealthDetailModel PrescriptionPhotosApi = new PatientHealthDetailModel();
        /// <summary>
        /// Last sync result from GetReportsPhotosListAPI, holding both added and deleted report
        /// photos.
        /// </summary>
        PatientHealthDetailModel ReportPhotosApi = new PatientHealthDetailModel();
        byte[] ProfileBytes;
        /// <summary>
        /// The fields are assigned before BindImage runs because BindImage reads all of them.
        /// BindImage is async void and is not awaited, so the constructor returns and the button
        /// handlers are attached before the first image is set.
        /// </summary>
        public LargeImageSliderForEdit(int position, int userid, int id, string name)
        {
            InitializeComponent();
            // Bindings in the page's markup resolve against this page's own public members.
            BindingContext = this;

            currentposition = position;
            ViewName = name;
            ID = id;
            UserID = userid;

            // Starts the database reads. The image appears only after they complete, and
            // OnAppearing may be running its own fetch at the same time.
            BindImage();
            // DeletePhoto always acts on the photo at the current index when the button is
            // pressed.
            imv_delete.Clicked += (s, e) =>
            {
                DeletePhoto();
            };

            imv_back.Clicked += (s, e) =>
            {
                GoToBack();
            };
        }

        /// <summary>
        /// Loads both photo lists for ID, whatever the mode, then draws the photo at
        /// currentposition from the list that ViewName selects. For example, with 3 photos and
        /// position 2, the last photo is drawn, lbl_prev shows and lbl_next is hidden.
        /// </summary>
        public async void BindImage()
        {
            ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(ID);
            PrescriptionPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);
            try
            {
                // The downloaded large image is preferred. If it is absent, the locally captured
                // file is used; if both are empty, imv_large keeps its current source.
                if (ViewName == "EditPrescription" && PrescriptionPhotos.Count > 0)
                {
                    if (PrescriptionPhotos[currentposition].LargeImageFilePath != "" && PrescriptionPhotos[currentposition].LargeImageFilePath != null)
                    {
                        System.GC.Collect();
                        ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }
                    else if (PrescriptionPhotos[currentposition].LocalFilePath != "" && PrescriptionPhotos[currentposition].LocalFilePath != null)
                    {
                        System.GC.Collect();
                        ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }

                    // The previous label is hidden at the first index, so a list with one photo
                    // hides both labels.
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    // The next label is hidden at the last index. Example: Count 4 and position 3
                    // hides it.
                    if (currentposition == PrescriptionPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "AddReport" && ApiConstants.AddReportPhotos.Count > 0)
                {
                    // An empty or null ImagePath leaves the image unchanged, but the labels below
                    // are still updated.
                    if (ApiConstants.AddReportPhotos[currentposition].ImagePath != "" && ApiConstants.AddReportPhotos[currentposition].ImagePath != null)
                    {
                        System.GC.Collect();
                        ImageURI = ApiConstants.AddReportPhotos[currentposition].ImagePath;
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "AddPrescription" && ApiConstants.AddPrescrptPhotos.Count > 0)
                {
                    if (ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != "" && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != null)
                    {
                        System.GC.Collect();
                        ImageURI = ApiConstants.AddPrescrptPhotos[currentposition].ImagePath;
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "EditReport" && ReportPhotos.Count > 0)
                {
                    if (ReportPhotos[currentposition].LargeImageFilePath != "" && ReportPhotos[currentposition].LargeImageFilePath != null)
                    {
                        System.GC.Collect();
                        ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }
                    if (currentposition == ReportPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }

        /// <summary>
        /// Steps the index back by one, clamped at 0, so pressing at the first photo just redraws
        /// it. The photo is then redrawn and both labels are recomputed. Example: position 2 of 3
        /// becomes 1, and both labels show.
        /// </summary>
        public void PrevClicked(object sener, EventArgs e)
        {
            try
            {
                if (ViewName == "EditPrescription" && PrescriptionPhotos.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    // Only an empty LargeImageFilePath falls back to LocalFilePath; a null value
                    // goes to the else branch and is used as it is.
                    if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                    }

                    // The new ImageSource is built from ImageURI right after ImageURI is set, so
                    // the two always refer to the same file.
                    System.GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    System.GC.Collect();
                    if (currentposition == PrescriptionPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "AddReport" && ApiConstants.AddReportPhotos.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    // Only the ImagePath string is checked; whether the file exists is left to
                    // ImageSource.FromFile.
                    if (ApiConstants.AddReportPhotos[currentposition].ImagePath != "" && ApiConstants.AddReportPhotos[currentposition].ImagePath != null)
                    {
                        ImageURI = ApiConstants.AddReportPhotos[currentposition].ImagePath;
                        System.GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }

                    if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "AddPrescription" && ApiConstants.AddPrescrptPhotos.Count > 0)
                {
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != "" && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != null)
                    {
                        ImageURI = ApiConstants.AddPrescrptPhotos[currentposition].ImagePath;
                        System.GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }

                    if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "EditReport" && ReportPhotos.Count > 0)
                {
                    // "EditReport" steps back over the rows of ReportPhotos read from the local
                    // database. Unlike BindImage, it falls back to LocalFilePath.
                    if (currentposition == 0)
                    {
                        currentposition = 0;
                    }
                    else
                    {
                        currentposition--;
                    }

                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (ReportPhotos[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ReportPhotos[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                    }

                    System.GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    System.GC.Collect();
                    if (currentposition == ReportPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Steps the index forward by one, redraws the photo and recomputes both labels. Example:
        /// position 0 of 3 becomes 1, which shows both lbl_prev and lbl_next.
        /// </summary>
        public void NextClicked(object sener, EventArgs e)
        {
            try
            {
                if (ViewName == "EditPrescription" && PrescriptionPhotos.Count > 0)
                {
                    if (currentposition == PrescriptionPhotos.Count() - 1)
                    {
                        currentposition = PrescriptionPhotos.Count();
                    }
                    else
                    {
                        currentposition++;
                    }

                    // Same choice of file as PrevClicked: an empty large path falls back to the
                    // local file.
                    if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                    }

                    System.GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    System.GC.Collect();

                    // Both labels are recomputed after the move, so their visibility always
                    // matches the new index.
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (currentposition == PrescriptionPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "AddReport" && ApiConstants.AddReportPhotos.Count > 0)
                {
                    // The add modes read the static list, which DeletePhoto also shrinks, so Count
                    // is read again on each click.
                    if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                    {
                        currentposition = ApiConstants.AddReportPhotos.Count;
                    }
                    else
                    {
                        currentposition++;
                    }

                    if (ApiConstants.AddReportPhotos[currentposition].ImagePath != "" && ApiConstants.AddReportPhotos[currentposition].ImagePath != null)
                    {
                        ImageURI = ApiConstants.AddReportPhotos[currentposition].ImagePath;
                        System.GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "AddPrescription" && ApiConstants.AddPrescrptPhotos.Count > 0)
                {
                    if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                    {
                        currentposition = ApiConstants.AddPrescrptPhotos.Count;
                    }
                    else
                    {
                        currentposition++;
                    }

                    if (ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != "" && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != null)
                    {
                        ImageURI = ApiConstants.AddPrescrptPhotos[currentposition].ImagePath;
                        System.GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        System.GC.Collect();
                    }
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }

                    if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }
                else if (ViewName == "EditReport" && ReportPhotos.Count > 0)
                {
                    // "EditReport" steps forward over the rows of ReportPhotos read from the local
                    // database.
                    if (currentposition == ReportPhotos.Count() - 1)
                    {
                        currentposition = ReportPhotos.Count();
                    }
                    else
                    {
                        currentposition++;
                    }

                    if (ReportPhotos[currentposition].LargeImageFilePath == "")
                    {
                        ImageURI = ReportPhotos[currentposition].LocalFilePath;
                    }
                    else
                    {
                        ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                    }

                    System.GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    System.GC.Collect();
                    if (currentposition == 0)
                    {
                        lbl_prev.IsVisible = false;
                    }
                    else
                    {
                        lbl_prev.IsVisible = true;
                    }
                    if (currentposition == ReportPhotos.Count() - 1)
                    {
                        lbl_next.IsVisible = false;
                    }
                    else
                    {
                        lbl_next.IsVisible = true;
                    }
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }

        /// <summary>
        /// Sets the shared ApiConstants id, closes this modal and opens the matching details page
        /// as a new modal NavigationPage without animation. Neither navigation call is awaited, so
        /// the push is issued right after the pop. "AddPrescription" reopens the details page with
        /// "EditPrescription", while "AddReport" keeps "AddReport".
        /// </summary>
        public void GoToBack()
        {
            if (ViewName == "EditPrescription")
            {
                int patientid = ID;
                int userid = UserID;
                // The details page is given the id both as a constructor argument and through the
                // static ApiConstants.PrescriptionID.
                ApiConstants.PrescriptionID = ID;
                string vname = "EditPrescription";

                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(patientid, userid, vname)), false);
            }
            // These are separate ifs, not else-ifs, but ViewName holds one value, so at most one
            // block runs.
            if (ViewName == "AddReport")
            {
                int DoctorId = ID;
                int userid = UserID;
                string vname = "AddReport";
                // Report pages get their id through ApiConstants.ReportID, set before the page is
                // built.
                ApiConstants.ReportID = ID;
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(DoctorId, userid, vname)), false);
            }
            if (ViewName == "AddPrescription")
            {
                int extid = ID;
                int userid = UserID;
                ApiConstants.PrescriptionID = ID;
                string vname = "EditPrescription";
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(extid, userid, vname)), false);
            }
            if (ViewName == "EditReport")
            {
                int DoctorId = ID;
                int userid = UserID;
                string vname = "EditReport";
                ApiConstants.ReportID = ID;
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(DoctorId, userid, vname)), false);
            }
        }

        /// <summary>
        /// Removes the photo at currentposition. In an edit mode it then deletes the photo on the
        /// server and locally. In an add mode it only drops the photo from the static list and
        /// reopens the details page with id 0. If the index is out of range, RemoveAt throws, the
        /// catch swallows it and nothing else happens.
        /// </summary>
        public void DeletePhoto()
        {
            try
            {
                // StartsWith is used here instead of the equality test used elsewhere, so any
                // ViewName that begins with one of these words also matches.
                if (ViewName.StartsWith("EditPrescription"))
                {
                    System.GC.Collect();
                    // The shared edit list is shortened first. The server delete that follows
                    // reads its attachment id from PrescriptionPhotos at the same index.
                    ApiConstants.EditPrescrptPhotos.RemoveAt(currentposition);
                    System.GC.Collect();
                    // This method is async void and is not awaited, so DeletePhoto returns while
                    // the network call is still running; that call navigates back by itself.
                    DeleteImageApiPresc();
                }
                else if (ViewName.StartsWith("EditReport"))
                {
                    System.GC.Collect();
                    // Same order as the prescription branch: the shared edit list is shortened
                    // first, then the report photo id is taken from ReportPhotos at the same
                    // index.
                    ApiConstants.EditReportPhotos.RemoveAt(currentposition);
                    System.GC.Collect();
                    DeleteImageApiReport();
                }
                else if (ViewName.StartsWith("AddReport"))
                {
                    System.GC.Collect();
                    ApiConstants.AddReportPhotos.RemoveAt(currentposition);
                    System.GC.Collect();
                    // Id 0 tells the details page that no saved report exists yet; the remaining
                    // photos live only in ApiConstants.AddReportPhotos.
                    int DoctorId = 0;
                    int userid = UserID;
                    string vname = "AddReport";
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(DoctorId, userid, vname)), false);
                }
                else if (ViewName.StartsWith("AddPrescription"))
                {
                    System.GC.Collect();
                    ApiConstants.AddPrescrptPhotos.RemoveAt(currentposition);
                    System.GC.Collect();
                    // Id 0 reopens the add form; the remaining photos live only in
                    // ApiConstants.AddPrescrptPhotos.
                    int extid = 0;
                    int userid = UserID;
                    string vname = "AddPrescription";
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(extid, userid, vname)), false);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Takes the attachment id of the current photo from the local list. Only a positive id is
        /// sent to the server as {"PrescriptionAttachmentID": id}. On success the local row is
        /// deleted and the list is synced again; on failure the server's ErrorMessage is shown, and
        /// when offline a connection alert is shown. Every path, including exceptions and ids of 0
        /// or less, ends in GoToBack.
        /// </summary>
        public async void DeleteImageApiPresc()
        {
            int PrescriptionAttachmentID = PrescriptionPhotos[currentposition].PrescriptionAttachmentID;

            if (PrescriptionAttachmentID > 0)
            {
                try
                {
                    if (CheckInternet.IsConnecttoNET())
                    {
                        string RequestURI = ApiConstants.DeleteUploadPrescriptionAttachments;
                        JObject json = new JObject();
                        json.Add("PrescriptionAttachmentID", PrescriptionAttachmentID);
                        var details = await DoctorinfoApiServices.SaveDoctorDetailsApi(json, RequestURI);
                        Response = details;
                        // The local row is deleted only after the server confirms, so a failed
                        // call leaves the database unchanged.
                        if (Response.IsSuccessful)
                        {
                            await DeletePrescrImageInDB(PrescriptionAttachmentID);
                            // Syncs again from the stored refresh time, which picks up any other
                            // changes and reloads PrescriptionPhotos.
                            await GetPrescriptionPhotos(ID);
                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert, Response.ErrorMessage, AppResources.ok);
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
            }
            // Runs after every outcome, so the page always closes after a delete attempt.
            GoToBack();
        }

        /// <summary>
        /// Same flow as DeleteImageApiPresc, but it sends {"ReportPhotoId": id} to the report
        /// endpoint, deletes from patientreportphotos and syncs with GetReportPhotos.
        /// </summary>
        public async void DeleteImageApiReport()
        {
            var ReportPhotoId = ReportPhotos[currentposition].ReportPhotoId;
            if (ReportPhotoId > 0)
            {
                try
                {
                    if (CheckInternet.IsConnecttoNET())
                    {
                        string RequestURI = ApiConstants.DeleteMyReportPhoto;
                        JObject json = new JObject();
                        json.Add("ReportPhotoId", ReportPhotoId);
                        var details = await DoctorinfoApiServices.SaveDoctorDetailsApi(json, RequestURI);
                        Response = details;
                        if (Response.IsSuccessful)
                        {
                            await DeleteReportImageInDB(ReportPhotoId);
                            // Syncing again reloads ReportPhotos for ID from the server's changes
                            // since the stored refresh time.
                            await GetReportPhotos(ID);
                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert, Response.ErrorMessage, AppResources.ok);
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
            }
            GoToBack();
        }

        /// <summary>
        /// Shows the loading overlay, then, in the two edit modes with a positive ID, sets the
        /// title in upper case and awaits the matching large-image fetch before hiding the overlay.
        /// Add modes and an ID of 0 or less only show the overlay briefly.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            cnt_actBackgnd.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;
            if (ID > 0)
            {
                if (ViewName == "EditPrescription")
                {
                    string title = AppResources.prescprev;
                    try
                    {
                        // Upper-cases with the rules of the current culture; if that throws, the
                        // catch below uses the text unchanged.
                        Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        Title = title;
                    }
                    // The overlay stays up until every missing prescription image has been fetched
                    // and stored.
                    await FetchLargeImage();
                }
                else if (ViewName == "EditReport")
                {
                    string title = AppResources.reportpreview;
                    try
                    {
                        Title = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        Title = title;
                    }
                    // Report previews use the report fetch, which stores files under the
                    // "ReportsPhotos" folder.
                    await FetchLargeImageOnline();
                }
            }
            // Reached after any fetch result, since both fetch methods catch their own errors.
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// When online, reloads the list from the database and, for each photo with no large path,
        /// gets a blob URL for its image name, downloads the file into the "PrescriptionPhotos"
        /// folder, and writes the path to the list and the database. After each stored path it
        /// redraws the current photo. When offline, it draws the current photo from the paths
        /// already held. Example: with 3 photos of which only the second lacks a large image, there
        /// is one blob request, one database update and one redraw.
        /// </summary>
        public async Task<bool> FetchLargeImage()
        {
            bool result = true;
            //Check Internet Connection
            if (CheckInternet.IsConnecttoNET())
            {
                // Reading again means paths saved on earlier visits are seen, so only the files
                // that are still missing get downloaded.
                PrescriptionPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);
                try
                {
                    for (int i = 0; i < PrescriptionPhotos.Count; i++)
                    {
                        if (PrescriptionPhotos[i].LargeImageFilePath.Equals(null) || PrescriptionPhotos[i].LargeImageFilePath.Equals(""))
                        {
                            string Photo = PrescriptionPhotos[i].PrescriptionImagename;
                            // Connectivity is checked again before each download, so losing the
                            // connection partway through skips the remaining photos without an
                            // error.
                            if (CheckInternet.IsConnecttoNET())
                            {
                                string RequestUri = ApiConstants.GetBlobUrl;
                                JObject json = new JObject();
                                json.Add("FileName", Photo);
                                // The request body is {"FileName": image name, "EntityType":
                                // "Image"}.
                                json.Add("EntityType", "Image");
                                string PhotoFullURL = await CommonMethods.BlobURLFetch(json, RequestUri);
                                // A null URL skips this photo; result is left unchanged and the
                                // loop moves on.
                                if (PhotoFullURL != null)
                                {
                                    IFolder folderpath = await PCLImageFilePath.CreateLargeImagesFolder("PrescriptionPhotos");
                                    string LocalImagePath = await PCLImageFilePath.StoreURLImagesLocally(folderpath, PhotoFullURL);
                                    PrescriptionPhotos[i].LargeImageFilePath = LocalImagePath;
                                    // An empty local path means nothing was stored, so no database
                                    // update is made for this photo.
                                    if (PrescriptionPhotos[i].LargeImageFilePath != "")
                                    {
                                        var updateimage = await UpdatePresLargeImagePath(PrescriptionPhotos[i].LargeImageFilePath, Convert.ToInt32(PrescriptionPhotos[i].PrescriptionAttachmentID));
                                        // result is overwritten by each update, so it reports the
                                        // outcome of the last photo that reached this point.
                                        result = updateimage;
                                        if (updateimage)
                                        {
                                            // The photo at currentposition is redrawn, not photo
                                            // i, so the screen stays on the photo the user opened
                                            // even when another photo's path was filled in.
                                            if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                                            }
                                            System.GC.Collect();
                                            imv_large.Source = ImageSource.FromFile(ImageURI);
                                            System.GC.Collect();
                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else
                                            {
                                                lbl_prev.IsVisible = true;
                                            }
                                            if (currentposition == PrescriptionPhotos.Count() - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else
                                            {
                                                lbl_next.IsVisible = true;
                                            }
                                        }
                                        else
                                        {
                                            result = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception stops the loop; the photos already processed keep their stored
                    // paths, and false is returned.
                    ex.Message.ToString();
                    result = false;
                }
            }
            else
            {
                // This guard returns true without drawing when the index is beyond the list, for
                // example when the list is empty.
                if (currentposition >= PrescriptionPhotos.Count)
                {
                    return result;
                }
                // PrescriptionPhotos here is whatever list was last assigned, since offline there
                // is no new database read.
                if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                }
                try
                {
                    System.GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    System.GC.Collect();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else
                {
                    lbl_prev.IsVisible = true;
                }
                if (currentposition == PrescriptionPhotos.Count() - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else
                {
                    lbl_next.IsVisible = true;
                }
            }

            return result;
        }

        /// <summary>
        /// The report version of FetchLargeImage: it uses ReportPhotos and Reportimagename, the
        /// "ReportsPhotos" folder and UpdateReLargeImagePath, with the same online and offline flow
        /// and the same meaning for result.
        /// </summary>
        public async Task<bool> FetchLargeImageOnline()
        {
            bool result = true;
            //Check Internet Connection
            if (CheckInternet.IsConnecttoNET())
            {
                ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(ID);
                try
                {
                    for (int i = 0; i < ReportPhotos.Count; i++)
                    {
                        if (ReportPhotos[i].LargeImageFilePath.Equals(null) || ReportPhotos[i].LargeImageFilePath.Equals(""))
                        {
                            string Photo = ReportPhotos[i].Reportimagename;
                            if (CheckInternet.IsConnecttoNET())
                            {
                                string RequestUri = ApiConstants.GetBlobUrl;
                                JObject json = new JObject();
                                json.Add("FileName", Photo);
                                json.Add("EntityType", "Image");
                                // The blob URL request body is the same as for prescriptions: file
                                // name plus EntityType "Image".
                                string PhotoFullURL = await CommonMethods.BlobURLFetch(json, RequestUri);
                                if (PhotoFullURL != null)
                                {
                                    IFolder folderpath = await PCLImageFilePath.CreateLargeImagesFolder("ReportsPhotos");
                                    string LocalImagePath = await PCLImageFilePath.StoreURLImagesLocally(folderpath, PhotoFullURL);
                                    // The list entry is updated before the database write, so the
                                    // redraw below can use the new path straight away.
                                    ReportPhotos[i].LargeImageFilePath = LocalImagePath;
                                    if (ReportPhotos[i].LargeImageFilePath != "")
                                    {
                                        var updateimage = await UpdateReLargeImagePath(ReportPhotos[i].LargeImageFilePath, Convert.ToInt32(ReportPhotos[i].ReportPhotoId));
                                        result = updateimage;
                                        if (updateimage)
                                        {
                                            // The current report photo is redrawn after each
                                            // stored path.
                                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                                            }
                                            System.GC.Collect();
                                            imv_large.Source = ImageSource.FromFile(ImageURI);
                                            System.GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else
                                            {
                                                lbl_prev.IsVisible = true;
                                            }
                                            if (currentposition == ReportPhotos.Count() - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else
                                            {
                                                lbl_next.IsVisible = true;
                                            }
                                        }
                                        else
                                        {
                                            result = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    result = false;
                }
            }
            else
            {
                // Offline with an index at or beyond Count returns true and draws nothing.
                if (currentposition >= ReportPhotos.Count)
                {
                    return result;
                }
                if (ReportPhotos[currentposition].LargeImageFilePath == "")
                {
                    ImageURI = ReportPhotos[currentposition].LocalFilePath;
                }
                else
                {
                    ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                }
                try
                {
                    System.GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    System.GC.Collect();
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else
                {
                    lbl_prev.IsVisible = true;
                }
                if (currentposition == ReportPhotos.Count() - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else
                {
                    lbl_next.IsVisible = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Stores a downloaded image path for one prescription attachment using a parameterized
        /// update. It returns true whenever ExecuteAsync does not throw, even if no row matched the
        /// id.
        /// </summary>
        public async Task<bool> UpdatePresLargeImagePath(string LargeImagePath, int imageid)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientprescriptionimages set LargeImageFilePath = ? where PrescriptionAttachmentID = ?", LargeImagePath, imageid);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }
        /// <summary>
        /// Stores a downloaded image path for one report photo; as with the prescription version,
        /// true means only that no exception occurred.
        /// </summary>
        public async Task<bool> UpdateReLargeImagePath(string LargeImagePath, int imageid)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update patientreportphotos set LargeImageFilePath = ? where ReportPhotoId = ?", LargeImagePath, imageid);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Deletes each listed report photo from the local table one row at a time. It returns true
        /// if at least one delete ran with no exception. An empty list returns false, and an
        /// exception returns false while keeping the deletes already done.
        /// </summary>
        public async Task<bool> DeleteRepPhotosList(IList<ObjReportPhotoDeleteList> myreports)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < myreports.Count; i++)
                {
                    string query = @"Delete from patientreportphotos where ReportPhotoId = ?";
                    await App.Database.DBConnection().ExecuteAsync(query, myreports[i].ReportPhotoId);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Incremental sync of one prescription's attachments. It picks a RefreshDateTime, posts
        /// {"PrescriptionID", "RefreshDateTime"}, and if the server returns additions or deletions
        /// it stores the new time, inserts the additions, deletes the removals and reloads
        /// PrescriptionPhotos. It returns the insert result, or false if nothing changed, if
        /// offline or if an error occurs.
        /// </summary>
        public async Task<bool> GetPrescriptionPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Two refresh records share API id 139: the general one, and one kept for this
                // prescription.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(139);
                var PreObjLastRefresh = await LastRefreshDBServices.SelectPresPhotoWithApiID(139, id);
                if (PreObjLastRefresh.Count > 0)
                {
                    // The prescription's own time is used only when its record ID matches the
                    // general record and its PrescID is this id. Otherwise the general time is
                    // used, and with no record at all the empty string is sent.
                    if (ObjLastRefresh[0].ID == PreObjLastRefresh[0].ID && PreObjLastRefresh[0].PrescID == id)
                        RefreshDateTime = PreObjLastRefresh[0].RefreshDateTime;
                    else if (ObjLastRefresh.Count > 0)
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                JObject json = new JObject();
                json.Add("PrescriptionID", id);
                json.Add("RefreshDateTime", RefreshDateTime);
                string RequestUri = ApiConstants.GetPrescriptionAttachments;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        PrescriptionPhotosApi = await PatientsinfoApiServices.GetPrescriptionsPhotosListAPI(json, RequestUri);
                        // The local data changes only when the server reports additions or
                        // deletions.
                        if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0 || PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                        {
                            prescriptionrefreshapi prescrip = new prescriptionrefreshapi();
                            // The general record's ID and ApiName are copied, so the
                            // prescription's record matches the check at the top on the next sync.
                            prescrip.ID = ObjLastRefresh[0].ID;
                            prescrip.ApiName = ObjLastRefresh[0].ApiName;
                            prescrip.PrescID = id;

                            if (PrescriptionPhotosApi.ObjMyPrescAttachmentsList.Count > 0)
                            {
                                // The new time comes from the first added attachment. A response
                                // with only deletions leaves the stored time unchanged.
                                prescrip.RefreshDateTime = PrescriptionPhotosApi.ObjMyPrescAttachmentsList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePresPhotoLastRefreshapi(prescrip);
                            }

                            // Inserted attachments get the folder created under "PrescLahoto".
                            IFolder folderpath = await PCLImageFilePath.CreateLargeImagesFolder("PrescLahoto");
                            insertresult = await PatientsinfoDBServices.InsertPrescriptionPhotos(PrescriptionPhotosApi.ObjMyPrescAttachmentsList, folderpath);
                            try
                            {
                                // Deletion errors are caught separately, so the list is still
                                // reloaded after the inserts.
                                if (PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList.Count > 0)
                                {
                                    await DeletePrePhotosList(PrescriptionPhotosApi.ObjMyPreAttachmentDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // The in-memory list is reloaded so that indexes into
                            // PrescriptionPhotos match the updated table.
                            PrescriptionPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        return insertresult;
                    }
                }
                else
                {
                    // Offline, the user is alerted and false is returned without touching the
                    // database.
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
        /// Deletes local prescription image rows whose PrescriptionAttachmentID equals each entry's
        /// UploadPrescriptionAttachmentId. An empty list returns false. An exception leaves result
        /// as it was, so it can still be true if earlier deletes succeeded.
        /// </summary>
        public async Task<bool> DeletePrePhotosList(IList<ObjMyPreAttachmentDeleteList> prephotolist)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < prephotolist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("delete from patientprescriptionimages where PrescriptionAttachmentID = ?", prephotolist[i].UploadPrescriptionAttachmentId);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return result;
        }

        /// <summary>
        /// The report version of GetPrescriptionPhotos. It uses refresh records under API id 127
        /// matched on ReportID, posts {"ReportId", "languagetype": "English", "RefreshDateTime"},
        /// stores inserts under the "ReportPhoto" folder, removes deleted rows and reloads
        /// ReportPhotos.
        /// </summary>
        public async Task<bool> GetReportPhotos(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(127);
            var RepObjLastRefresh = await LastRefreshDBServices.SelectPhotoWithApiID(127, id);
            try
            {
                if (RepObjLastRefresh.Count > 0)
                {
                    // The report's own refresh time is used only when its record matches the
                    // general one and its ReportID is this id. Otherwise the general time or an
                    // empty string is sent.
                    if (ObjLastRefresh[0].ID == RepObjLastRefresh[0].ID && RepObjLastRefresh[0].ReportID == id)
                        RefreshDateTime = RepObjLastRefresh[0].RefreshDateTime;
                    else if (ObjLastRefresh.Count > 0)
                        RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                JObject json = new JObject();
                json.Add("ReportId", id);
                json.Add("languagetype", "English");
                json.Add("RefreshDateTime", RefreshDateTime);
                string RequestUri = ApiConstants.GetPatientReportPhotos;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        ReportPhotosApi = await PatientsinfoApiServices.GetReportsPhotosListAPI(json, RequestUri);
                        if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0 || ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                        {
                            reportrefreshapi report = new reportrefreshapi();
                            report.ID = ObjLastRefresh[0].ID;
                            report.ApiName = ObjLastRefresh[0].ApiName;
                            report.ReportID = id;

                            if (ReportPhotosApi.ObjPatientReportPhotosList.Count > 0)
                            {
                                // The stored time advances only when photos were added, taken from
                                // the first one returned.
                                report.RefreshDateTime = ReportPhotosApi.ObjPatientReportPhotosList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePhotoLastRefreshapi(report);
                            }

                            IFolder folderpath = await PCLImageFilePath.CreateLargeImagesFolder("ReportPhoto");
                            insertresult = await PatientsinfoDBServices.InsertPatientReportsPhotos(ReportPhotosApi.ObjPatientReportPhotosList, folderpath);
                            try
                            {
                                if (ReportPhotosApi.objReportPhotoDeleteList.Count > 0)
                                {
                                    // Removals are applied after the inserts, so a photo in both
                                    // lists ends up deleted.
                                    await DeleteRepPhotosList(ReportPhotosApi.objReportPhotoDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            // The in-memory list is reloaded so that indexes into ReportPhotos
                            // match the table after the sync.
                            ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        return insertresult;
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
        /// The parameter ID hides the field ID and is an attachment id, not a prescription id. It
        /// returns true when the delete does not throw, even if no row matched.
        /// </summary>
        public async Task<bool> DeletePrescrImageInDB(int ID)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("delete from patientprescriptionimages where PrescriptionAttachmentID = ?", ID);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Deletes one local report photo by ReportPhotoId; the parameter hides the field ID. It
        /// returns true unless the delete throws, whether or not a row existed.
        /// </summary>
        public async Task<bool> DeleteReportImageInDB(int ID)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("delete from patientreportphotos where ReportPhotoId = ?", ID);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }
    }
}

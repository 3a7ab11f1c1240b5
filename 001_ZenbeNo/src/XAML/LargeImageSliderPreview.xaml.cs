/*
 * Shows one report or prescription photo at a time, full screen, and lets the user step backward
 * and forward through the set. The constructor stores the starting index, the user id, the record
 * id and a view name. It picks a toolbar and starts BindImage, which loads both photo lists for
 * the record from the local database and shows the photo at currentposition. For saved records,
 * OnAppearing then fetches any missing large images. It resolves a blob URL for each one, stores
 * the file locally, writes the path back to its table and refreshes the displayed photo. In the
 * two Add modes the photos come from shared lists on ApiConstants instead, and Delete removes from
 * those lists before rebuilding the details page. ViewName, currentposition and the static
 * ImageURI are the state every handler reads and changes.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.TranslateLanguage;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LargeImageSliderPreview : ContentPage
    {
        /// <summary>
        /// Database key of the report or prescription whose photos are listed. OnAppearing only
        /// fetches large images when this is above zero. GoToBack copies it into
        /// ApiConstants.ReportID or ApiConstants.PrescriptionID for the view-only modes.
        /// </summary>
        public int ID;
        /// <summary>
        /// Zero-based index into whichever list ViewName selects. PrevClicked and NextClicked move
        /// it by one. Every display routine hides lbl_prev at 0 and lbl_next at Count - 1. For
        /// example, with three photos, index 0 hides prev, index 2 hides next, and index 1 shows
        /// both.
        /// </summary>
        public int currentposition;
        /// <summary>
        /// Static, so every instance of this page shares it. It holds the path most recently shown.
        /// When a Prev or Next step skips its assignment because of a position check, the old value
        /// is loaded again into imv_large.
        /// </summary>
        public static string ImageURI = "";
        /// <summary>
        /// Kept only so GotoDelPage and GoToBack can pass it to the details page they rebuild.
        /// </summary>
        public int UserID;
        private byte[] ProfileBytes;

        List<patientreportslist> ReportsList = new List<patientreportslist>();
        /// <summary>
        /// Photo rows for the current ID, filled by BindImage and refilled by the online fetch
        /// methods. Both lists are loaded whatever the view is, and ViewName decides which one is
        /// read.
        /// </summary>
        List<patientreportphotos> ReportPhotos = new List<patientreportphotos>();
        List<patientprescriptionlist> PrescriptionList = new List<patientprescriptionlist>();
        List<patientprescriptionimages> PrescriptionPhotos = new List<patientprescriptionimages>();
        List<AddReportImages> AddReportImages = new List<AddReportImages>();
        /// <summary>
        /// Selects the data source, title, toolbar and back target. The constructor matches it by
        /// prefix with StartsWith, while BindImage, OnAppearing, the Prev/Next handlers and
        /// GoToBack compare it exactly. So only the exact names listed in those methods load images
        /// and navigate.
        /// </summary>
        public string ViewName = "";

        public bool IsNextClickFromZero = false;
        public bool IsPrevClickFromOne = false;

        /// <summary>
        /// The parameters are the starting index, the user id, the record id and the view name, in
        /// that order. The toolbar is built before BindImage starts, and BindImage is async void
        /// and not awaited. The constructor therefore returns while the database reads are still
        /// pending, and the image appears later.
        /// </summary>
        public LargeImageSliderPreview(int position, int userid, int id, string name)
        {
            InitializeComponent();

            // Pointing the binding context at the page itself lets the XAML bind to this page's
            // public members.
            BindingContext = this;
            currentposition = position;
            ViewName = name;
            ID = id;
            UserID = userid;

            // AddReport and AddPrescription get the toolbar with Delete and Back. The six
            // view-only names get Back alone. A name matching none of the prefixes leaves the
            // toolbar as XAML declared it, because nothing here clears or adds items.
            if (ViewName.StartsWith("ReportView"))
            {
                NormalToolbar();
            }
            else if (ViewName.StartsWith("FAIReportView"))
            {
                NormalToolbar();
            }
            else if (ViewName.StartsWith("FAIPrescDetails"))
            {
                NormalToolbar();
            }
            else if (ViewName.StartsWith("FAIReportDetails"))
            {
                NormalToolbar();
            }
            else if (ViewName.StartsWith("AddReport"))
            {
                ExtendedToolbar();
            }
            else if (ViewName.StartsWith("PrescriptionView"))
            {
                NormalToolbar();
            }
            else if (ViewName.StartsWith("SchPrescView"))
            {
                NormalToolbar();
            }
            else if (ViewName.StartsWith("AddPrescription"))
            {
                ExtendedToolbar();
            }

            // This call is fire-and-forget. OnAppearing can run and replace ReportPhotos or
            // PrescriptionPhotos before or after BindImage finishes, and whichever assignment
            // lands last is what the handlers use.
            BindImage();
        }

        //Extended ToolBar
        public void ExtendedToolbar()
        {
            // Clearing first means a second call rebuilds the toolbar instead of adding duplicate
            // items. Delete gets Priority 1 and Back gets Priority 2, which sets their order among
            // primary items.
            ToolbarItems.Clear();
            // The braces that follow form a plain scope block that only picks the icon. Android
            // and iOS use the bare file name, and WPF and UWP use the Assets/ folder prefix. Any
            // other platform gets no icon, so the item shows its Text.
            var deletetColltem = new ToolbarItem { Text = "Delete", Priority = 1, Order = ToolbarItemOrder.Primary };
            {
                string deletetImg = "delete_iwhite.png";
                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                {
                    deletetColltem.Icon = deletetImg;
                }
                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                {
                    deletetImg = "Assets/delete_iwhite.png";
                    deletetColltem.Icon = deletetImg;
                }
            }

            // The handler only starts DeletePhoto, which asks for confirmation itself. Nothing is
            // removed until the user answers yes.
            deletetColltem.Clicked += (s, e) =>
            {
                DeletePhoto();
            };

            ToolbarItems.Add(deletetColltem);
            // Same icon rule as Delete. The Back item has Priority 2, so it follows Delete.
            var bckColitem = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Primary };
            {
                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                {
                    string backImg = "back_icon.png";
                    bckColitem.Icon = backImg;
                }
                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                {
                    string backImg = "Assets/back_icon.png";
                    bckColitem.Icon = backImg;
                }
            }
            ToolbarItems.Add(bckColitem);

            // Subscribing after the item is already in ToolbarItems makes no difference, because
            // Clicked is raised only when the user taps.
            bckColitem.Clicked += (s, e) =>
            {
                GoToBack();
            };
        }

        //Going to Add page
        public void GotoDelPage()
        {
            try
            {
                // The details page is rebuilt with id 0 and the matching Add view name, after the
                // shared photo list has already been changed. It therefore reads the list as it
                // now stands.
                int id = 0;
                int userid = UserID;
                string vname = "AddReport";
                if (ViewName.StartsWith("AddReport"))
                {
                    // Neither navigation call is awaited, so the push starts as soon as the pop
                    // has begun. The false argument turns off the push animation.
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(id, userid, vname)), false);
                }
                else if (ViewName.StartsWith("AddPrescription"))
                {
                    // The prescription branch differs only in the view name and the page type it
                    // constructs.
                    vname = "AddPrescription";
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(id, userid, vname)), false);
                }
            }
            catch (Exception ex)
            {
                // Any exception from navigation is caught, and its message is read into a local
                // that nothing uses. Every catch block in this page follows the same pattern, so
                // failures never reach the user.
                var mess = ex.Message.ToString();
            }
        }

        /// <summary>
        /// This method is async void so it can await the alert from a toolbar click. Callers cannot
        /// await it or observe its failures.
        /// </summary>
        public async void DeletePhoto()
        {
            try
            {
                if (ViewName.StartsWith("AddReport"))
                {
                    // Removal happens only on a yes answer. The photo at currentposition is then
                    // taken out of the shared ApiConstants list. With three photos and index 1,
                    // for example, the list shrinks to two and the old index 2 becomes index 1. If
                    // the index is out of range, RemoveAt throws, the catch below swallows it, and
                    // the page stays open unchanged.
                    var answer = await DisplayAlert(AppResources.alert, AppResources.douwaphale, AppResources.yes, AppResources.no);
                    if (answer == true)
                    {
                        // GC.Collect forces a full collection before and after the removal. It
                        // does not affect which photo is removed.
                        GC.Collect();
                        ApiConstants.AddReportPhotos.RemoveAt(currentposition);
                        GC.Collect();
                        GotoDelPage();
                    }
                }
                else if (ViewName.StartsWith("AddPrescription"))
                {
                    // Same flow as the report branch, but against ApiConstants.AddPrescrptPhotos.
                    var answer = await DisplayAlert(AppResources.alert, AppResources.douwaphale, AppResources.yes, AppResources.no);
                    if (answer == true)
                    {
                        GC.Collect();
                        ApiConstants.AddPrescrptPhotos.RemoveAt(currentposition);
                        GC.Collect();
                        GotoDelPage();
                    }
                }
            }
            catch (Exception ex)
            {
                var mess = ex.Message.ToString();
            }
        }

        //Normal Toolbar
        public void NormalToolbar()
        {
            // Clears every item so that only Back remains. Its icon follows the same per-platform
            // rule as in ExtendedToolbar, and a tap runs GoToBack.
            ToolbarItems.Clear();
            var bckColitem = new ToolbarItem { Text = "Back", Priority = 2, Order = ToolbarItemOrder.Primary };
            {
                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                {
                    string backImg = "back_icon.png";
                    bckColitem.Icon = backImg;
                }
                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                {
                    string backImg = "Assets/back_icon.png";
                    bckColitem.Icon = backImg;
                }
            }
            ToolbarItems.Add(bckColitem);
            bckColitem.Clicked += (s, e) =>
            {
                GoToBack();
            };
        }

        //Binding Image
        public async void BindImage()
        {
            // Both lists are loaded by ID before the try, whatever the view is. In the Add modes
            // ID is normally 0 and these lists go unused, because those branches read ApiConstants
            // instead.
            ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(ID);
            PrescriptionPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);

            try
            {
                // In the three report views, a photo is shown only when its stored ImagePosition
                // equals the current index. Otherwise imv_large keeps its source, but the arrow
                // labels are still set. The large file path wins over the local one. For example,
                // a row at index 2 with ImagePosition 2 and an empty LargeImageFilePath shows
                // LocalFilePath.
                if (ViewName == "ReportView")
                {
                    if (ReportPhotos.Count > 0)
                    {
                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath != "" && ReportPhotos[currentposition].LargeImageFilePath != null)
                            {
                                GC.Collect();
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                                imv_large.Source = ImageSource.FromFile(ImageURI);
                                GC.Collect();
                            }
                            else if (ReportPhotos[currentposition].LocalFilePath != "" && ReportPhotos[currentposition].LocalFilePath != null)
                            {
                                GC.Collect();
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                                imv_large.Source = ImageSource.FromFile(ImageURI);
                                GC.Collect();
                            }
                        }

                        // The first and last checks are independent. With a single photo, index 0
                        // is both first and last, so both labels are hidden.
                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                // Identical to the ReportView branch. The view names differ only in how
                // OnAppearing titles them and in what GoToBack does afterwards.
                if (ViewName == "FAIReportView")
                {
                    if (ReportPhotos.Count > 0)
                    {
                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath != "" && ReportPhotos[currentposition].LargeImageFilePath != null)
                            {
                                GC.Collect();
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                                imv_large.Source = ImageSource.FromFile(ImageURI);
                                GC.Collect();
                            }
                            else if (ReportPhotos[currentposition].LocalFilePath != "" && ReportPhotos[currentposition].LocalFilePath != null)
                            {
                                GC.Collect();
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                                imv_large.Source = ImageSource.FromFile(ImageURI);
                                GC.Collect();
                            }
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                if (ViewName == "FAIReportDetails")
                {
                    if (ReportPhotos.Count > 0)
                    {
                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath != "" && ReportPhotos[currentposition].LargeImageFilePath != null)
                            {
                                GC.Collect();
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                                imv_large.Source = ImageSource.FromFile(ImageURI);
                                GC.Collect();
                            }
                            else if (ReportPhotos[currentposition].LocalFilePath != "" && ReportPhotos[currentposition].LocalFilePath != null)
                            {
                                GC.Collect();
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                                imv_large.Source = ImageSource.FromFile(ImageURI);
                                GC.Collect();
                            }
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                // The Add modes read the shared ApiConstants list and use only ImagePath. Unlike
                // PrevClicked and NextClicked, this branch does not compare the item's Position
                // with the index. If the path is empty, the image is left unset, but the labels
                // are still updated.
                if (ViewName == "AddReport")
                {
                    if (ApiConstants.AddReportPhotos.Count > 0)
                    {
                        if (ApiConstants.AddReportPhotos[currentposition].ImagePath != "" && ApiConstants.AddReportPhotos[currentposition].ImagePath != null)
                        {
                            GC.Collect();
                            ImageURI = ApiConstants.AddReportPhotos[currentposition].ImagePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                // Same rule as AddReport, applied to ApiConstants.AddPrescrptPhotos.
                if (ViewName == "AddPrescription")
                {
                    if (ApiConstants.AddPrescrptPhotos.Count > 0)
                    {
                        if (ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != "" && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != null)
                        {
                            GC.Collect();
                            ImageURI = ApiConstants.AddPrescrptPhotos[currentposition].ImagePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                // The three prescription views skip the ImagePosition comparison in this method.
                // The photo is chosen purely by index, using the large path first and then the
                // local path.
                if (ViewName == "SchPrescView")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {
                        if (PrescriptionPhotos[currentposition].LargeImageFilePath != "" && PrescriptionPhotos[currentposition].LargeImageFilePath != null)
                        {
                            GC.Collect();
                            ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }
                        else if (PrescriptionPhotos[currentposition].LocalFilePath != "" && PrescriptionPhotos[currentposition].LocalFilePath != null)
                        {
                            GC.Collect();
                            ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                // Same selection as SchPrescView: large path first, local path second, both labels
                // set from the index.
                if (ViewName == "FAIPrescDetails")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {
                        if (PrescriptionPhotos[currentposition].LargeImageFilePath != "" && PrescriptionPhotos[currentposition].LargeImageFilePath != null)
                        {
                            GC.Collect();

                            ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }
                        else if (PrescriptionPhotos[currentposition].LocalFilePath != "" && PrescriptionPhotos[currentposition].LocalFilePath != null)
                        {
                            GC.Collect();
                            ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                // Same selection as the other prescription views. An index past the end of the
                // list makes the indexer throw, and the catch leaves the page without an image.
                if (ViewName == "PrescriptionView")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {
                        if (PrescriptionPhotos[currentposition].LargeImageFilePath != "" && PrescriptionPhotos[currentposition].LargeImageFilePath != null)
                        {
                            GC.Collect();

                            ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }
                        else if (PrescriptionPhotos[currentposition].LocalFilePath != "" && PrescriptionPhotos[currentposition].LocalFilePath != null)
                        {
                            GC.Collect();
                            ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
            }
            catch (Exception ex)
            {
                var mess = ex.Message.ToString();
            }
        }

        /// <summary>
        /// The path and id are bound to the ? placeholders in order, so neither value is spliced
        /// into the SQL text. The result is true whenever ExecuteAsync completes without throwing.
        /// The affected-row count is ignored, so an id that matches no row still yields true.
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
                var mess = ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Same contract as UpdateReLargeImagePath. It targets patientprescriptionimages and is
        /// keyed by PrescriptionAttachmentID.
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
                var mess = ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Runs every time the page becomes visible, not only once. The overlay and loader stay up
        /// for the whole awaited fetch and are hidden only after it returns. Repeat visits re-run
        /// the fetch, which skips photos that already have a large path.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            cnt_actBackgnd.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;

            // An ID above zero means a saved record, so the large images are fetched. An ID of
            // zero or less means an Add mode: only the title is set, and BindImage's display from
            // the ApiConstants lists stands.
            if (ID > 0)
            {
                if (ViewName == "ReportView")
                {
                    // The title is upper-cased with the current culture's rules. If that throws,
                    // the untranslated-case resource text is used instead, so the title is never
                    // left unset.
                    var titname = AppResources.reportpreview;
                    try
                    {
                        Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titname);
                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message.ToString();
                        Title = titname;
                    }
                    // Report views go through FetchLargeImageOnline. Prescription views go through
                    // FetchLargeImage. Both are awaited so that the loader stays visible until
                    // they finish.
                    await FetchLargeImageOnline();
                }
                else if (ViewName == "FAIReportView")
                {
                    var titname = AppResources.reportpreview;
                    try
                    {
                        Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titname);
                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message.ToString();
                        Title = titname;
                    }
                    await FetchLargeImageOnline();
                }
                else if (ViewName == "FAIReportDetails")
                {
                    var titname = AppResources.reportpreview;
                    try
                    {
                        Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titname);
                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message.ToString();
                        Title = titname;
                    }
                    await FetchLargeImageOnline();
                }
                else if (ViewName == "SchPrescView")
                {
                    // Prescription names use the prescription preview text as the title,
                    // upper-cased in the same way.
                    var titname = AppResources.prescprev;
                    try
                    {
                        Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titname);
                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message.ToString();
                        Title = titname;
                    }
                    await FetchLargeImage();
                }
                else if (ViewName == "FAIPrescDetails")
                {
                    var titname = AppResources.prescprev;
                    try
                    {
                        Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titname);
                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message.ToString();
                        Title = titname;
                    }
                    await FetchLargeImage();
                }
                else if (ViewName == "PrescriptionView")
                {
                    var titname = AppResources.prescprev;
                    try
                    {
                        Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(titname);
                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message.ToString();
                        Title = titname;
                    }
                    await FetchLargeImage();
                }
            }
            else
            {
                // These titles are set as they are, without upper-casing. The AddPrescrptPhotos
                // name is handled only here. The constructor and BindImage do not list it, so for
                // that name this method sets nothing but the title.
                if (ViewName == "AddReport")
                {
                    var titname = AppResources.reportpreview;
                    Title = titname;
                }
                else if (ViewName == "AddPrescription")
                {
                    var titname = AppResources.prescprev;
                    Title = titname;
                }
                else if (ViewName == "AddPrescrptPhotos")
                {
                    var titname = AppResources.prescprev;
                    Title = titname;
                }
            }

            // Reached only after any fetch has returned, because the fetch calls above are
            // awaited. Exceptions inside the fetches are caught there, so the loader is always
            // hidden.
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;

            cnt_actBackgnd.IsVisible = false;
        }

        /// <summary>
        /// Returns true unless an update or exception marks failure. Each successful update
        /// reassigns the flag, so the result reflects the last photo processed. For example, if
        /// three photos lack large images and the first update fails but the next two succeed, the
        /// method returns true. A null blob URL skips a photo without changing the flag.
        /// </summary>
        public async Task<bool> FetchLargeImageOnline()
        {
            bool IsSucess = true;
            if (CheckInternet.IsConnecttoNET())
            {
                // Online, the list is reloaded from the database, so large paths saved on an
                // earlier visit are seen and those photos are skipped by the IsNullOrEmpty check
                // below.
                ReportPhotos = await PatientsinfoDBServices.GetPatientReportsPhotos(ID);

                try
                {
                    for (int i = 0; i < ReportPhotos.Count; i++)
                    {
                        if (string.IsNullOrEmpty(ReportPhotos[i].LargeImageFilePath))
                        {
                            string PhotoName = ReportPhotos[i].Reportimagename;
                            // Connectivity is checked again for each photo. If the connection
                            // drops partway through, the remaining photos are skipped, and the
                            // paths already saved stay in place.
                            if (CheckInternet.IsConnecttoNET())
                            {
                                string _urlblob = ApiConstants.GetBlobUrl;

                                // The request body carries the stored image name and a fixed
                                // entity type. BlobURLFetch posts it to ApiConstants.GetBlobUrl,
                                // and the URL it returns is downloaded into the ReportsPhotos
                                // large-image folder.
                                var blobParams = new JObject();
                                blobParams.Add("FileName", PhotoName);
                                blobParams.Add("EntityType", "Image");

                                string PhotoFullURL = await CommonMethods.BlobURLFetch(blobParams, _urlblob);

                                if (PhotoFullURL != null)
                                {
                                    var savedpath = await PCLImageFilePath.CreateLargeImagesFolder("ReportsPhotos");
                                    var SavedURL = await PCLImageFilePath.StoreURLImagesLocally(savedpath, PhotoFullURL);

                                    // The in-memory row is updated before the database, so the
                                    // redisplay below can use the new path even though the list is
                                    // not read again.
                                    ReportPhotos[i].LargeImageFilePath = SavedURL;
                                    if (ReportPhotos[i].LargeImageFilePath != "")
                                    {
                                        var IsUpdated = await UpdateReLargeImagePath(ReportPhotos[i].LargeImageFilePath, ReportPhotos[i].ReportPhotoId);
                                        IsSucess = IsUpdated;
                                        if (IsUpdated)
                                        {
                                            // After each saved photo, the photo at currentposition
                                            // is shown again, not necessarily the one just
                                            // downloaded. The display can therefore refresh once
                                            // per downloaded photo, and it picks up the current
                                            // photo's large file as soon as that one is saved.
                                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                                            }
                                            GC.Collect();
                                            imv_large.Source = ImageSource.FromFile(ImageURI);
                                            GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else { lbl_prev.IsVisible = true; }

                                            if (currentposition == ReportPhotos.Count() - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else { lbl_next.IsVisible = true; }

                                        }
                                        else
                                        {
                                            IsSucess = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    var mess = ex.Message.ToString();
                    IsSucess = false;
                }
            }
            else
            {
                // Offline, the list is not reloaded. It is whatever BindImage has assigned so far,
                // and while that is still the initial empty list this guard returns true without
                // showing anything.
                if (currentposition >= ReportPhotos.Count)
                {
                    return IsSucess;
                }
                // Only an empty string falls back to LocalFilePath. Any other value, including the
                // path saved by an earlier online visit, is used directly.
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
                    GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    GC.Collect();
                }
                catch (Exception ex)
                {
                    var mess = ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else { lbl_prev.IsVisible = true; }

                if (currentposition == ReportPhotos.Count() - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else { lbl_next.IsVisible = true; }

            }
            return IsSucess;
        }

        /// <summary>
        /// Mirrors FetchLargeImageOnline for prescriptions. It uses PrescriptionImagename for the
        /// blob lookup, the PrescriptionPhotos folder for storage and UpdatePresLargeImagePath for
        /// the write-back. The return value follows the same last-update-wins rule.
        /// </summary>
        public async Task<bool> FetchLargeImage()
        {
            bool IsSucess = true;
            if (CheckInternet.IsConnecttoNET())
            {
                // Reloading here means attachments saved on an earlier visit already carry a large
                // path and are skipped.
                PrescriptionPhotos = await PatientsinfoDBServices.GetPatientPrescritionPhotos(ID);

                try
                {
                    for (int i = 0; i < PrescriptionPhotos.Count; i++)
                    {
                        if (string.IsNullOrEmpty(PrescriptionPhotos[i].LargeImageFilePath))
                        {
                            string PhotoName = PrescriptionPhotos[i].PrescriptionImagename;
                            if (CheckInternet.IsConnecttoNET())
                            {
                                string _urlblob = ApiConstants.GetBlobUrl;

                                var blobParams = new JObject();
                                blobParams.Add("FileName", PhotoName);
                                blobParams.Add("EntityType", "Image");

                                string PhotoFullURL = await CommonMethods.BlobURLFetch(blobParams, _urlblob);

                                if (PhotoFullURL != null)
                                {
                                    var savedpath = await PCLImageFilePath.CreateLargeImagesFolder("PrescriptionPhotos");
                                    var SavedURL = await PCLImageFilePath.StoreURLImagesLocally(savedpath, PhotoFullURL);

                                    // The saved path is written into the in-memory row first, then
                                    // persisted under the row's PrescriptionAttachmentID.
                                    PrescriptionPhotos[i].LargeImageFilePath = SavedURL;
                                    if (PrescriptionPhotos[i].LargeImageFilePath != "")
                                    {
                                        var IsUpdated = await UpdatePresLargeImagePath(PrescriptionPhotos[i].LargeImageFilePath, PrescriptionPhotos[i].PrescriptionAttachmentID);
                                        IsSucess = IsUpdated;
                                        if (IsUpdated)
                                        {
                                            // As in the report fetch, each successful save
                                            // redisplays the photo at currentposition and resets
                                            // both arrow labels.
                                            if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                                            {
                                                ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                                            }
                                            else
                                            {
                                                ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                                            }
                                            GC.Collect();
                                            imv_large.Source = ImageSource.FromFile(ImageURI);
                                            GC.Collect();

                                            if (currentposition == 0)
                                            {
                                                lbl_prev.IsVisible = false;
                                            }
                                            else { lbl_prev.IsVisible = true; }

                                            if (currentposition == PrescriptionPhotos.Count() - 1)
                                            {
                                                lbl_next.IsVisible = false;
                                            }
                                            else { lbl_next.IsVisible = true; }

                                        }
                                        else
                                        {
                                            IsSucess = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    var mess = ex.Message.ToString();
                    IsSucess = false;
                }
            }
            else
            {
                // Offline, the early return guards the index against the list BindImage has loaded
                // so far, including the initial empty list.
                if (currentposition >= PrescriptionPhotos.Count)
                {
                    return IsSucess;
                }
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
                    GC.Collect();
                    imv_large.Source = ImageSource.FromFile(ImageURI);
                    GC.Collect();
                }
                catch (Exception ex)
                {
                    var mess = ex.Message.ToString();
                }

                if (currentposition == 0)
                {
                    lbl_prev.IsVisible = false;
                }
                else { lbl_prev.IsVisible = true; }

                if (currentposition == PrescriptionPhotos.Count() - 1)
                {
                    lbl_next.IsVisible = false;
                }
                else { lbl_next.IsVisible = true; }
            }
            return IsSucess;
        }

        protected override bool OnBackButtonPressed()
        {
            // GoToBack is queued on the UI thread and runs after this method returns. Returning
            // true tells the platform the press is handled, so the default pop does not also
            // happen. Navigation goes only through GoToBack.
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToBack();
            });
            return true;
        }

        public void PrevClicked(object sener, EventArgs e)
        {
            try
            {
                // Each branch steps the index back by one with a floor of 0, then sets lbl_prev,
                // loads the photo and sets lbl_next. For example, with three photos at index 2,
                // one click gives index 1 and shows both labels. At index 0 the index stays 0 and
                // the same image is loaded again.
                if (ViewName == "ReportView")
                {
                    if (ReportPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        // When the stored ImagePosition does not match the new index, ImageURI is
                        // not reassigned. The load below then shows whatever path was last
                        // assigned, and on this page that is the previous photo.
                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();


                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "FAIReportView")
                {
                    if (ReportPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();


                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "FAIReportDetails")
                {
                    if (ReportPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();


                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "AddReport")
                {
                    // In the Add modes a photo is loaded only when its Position equals the index
                    // and its ImagePath is non-empty. Otherwise imv_large keeps its current
                    // source, and only the labels change.
                    if (ApiConstants.AddReportPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == ApiConstants.AddReportPhotos[currentposition].Position && ApiConstants.AddReportPhotos[currentposition].ImagePath != "" && ApiConstants.AddReportPhotos[currentposition].ImagePath != null)
                        {
                            ImageURI = ApiConstants.AddReportPhotos[currentposition].ImagePath;
                            GC.Collect();
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "AddPrescription")
                {
                    // Same rule as AddReport, applied to the shared prescription list.
                    if (ApiConstants.AddPrescrptPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == ApiConstants.AddPrescrptPhotos[currentposition].Position && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != "" && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != null)
                        {
                            ImageURI = ApiConstants.AddPrescrptPhotos[currentposition].ImagePath;
                            GC.Collect();
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "SchPrescView")
                {
                    // SchPrescView has no position check here. The large path is used unless it is
                    // empty, in which case the local path is used.
                    if (PrescriptionPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                        {
                            ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                        }
                        else
                        {
                            ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                        }


                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();


                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "FAIPrescDetails")
                {
                    // FAIPrescDetails and PrescriptionView do apply the ImagePosition check in
                    // this handler, unlike in BindImage. A mismatch reloads the last assigned
                    // ImageURI.
                    if (PrescriptionPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == PrescriptionPhotos[currentposition].ImagePosition)
                        {
                            if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();


                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "PrescriptionView")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {

                        if (currentposition == 0) { currentposition = 0; }
                        else { currentposition = (currentposition - 1); }


                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }


                        if (currentposition == PrescriptionPhotos[currentposition].ImagePosition)
                        {
                            if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();


                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
            }
            catch (Exception ex)
            {
                // An index that falls outside the list makes the indexer throw and lands here. The
                // index keeps its new value, and the image and labels stay as they were.
                var mess = ex.Message.ToString();
            }

        }

        public void NextClicked(object sener, EventArgs e)
        {
            try
            {
                // Each branch advances the index by one, loads the photo under the same position
                // rules as PrevClicked and then sets both labels. Because lbl_next is hidden at
                // Count - 1, the usual case is a plain step. For example, with three photos, index
                // 0 becomes 1 and both labels show.
                if (ViewName == "ReportView")
                {
                    if (ReportPhotos.Count > 0)
                    {
                        if (currentposition == ReportPhotos.Count() - 1) { currentposition = ReportPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        // A failed ImagePosition match leaves ImageURI as it was, so the previous
                        // photo is reloaded while the labels move on to the new index.
                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }

                    }
                }
                else if (ViewName == "FAIReportView")
                {
                    if (ReportPhotos.Count > 0)
                    {
                        if (currentposition == ReportPhotos.Count() - 1) { currentposition = ReportPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }

                    }
                }
                else if (ViewName == "FAIReportDetails")
                {
                    if (ReportPhotos.Count > 0)
                    {
                        if (currentposition == ReportPhotos.Count() - 1) { currentposition = ReportPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        if (currentposition == ReportPhotos[currentposition].ImagePosition)
                        {
                            if (ReportPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = ReportPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = ReportPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }

                    }
                }
                else if (ViewName == "AddReport")
                {
                    if (ApiConstants.AddReportPhotos.Count > 0)
                    {
                        // The Add modes load a photo only when its Position equals the index and
                        // its path is non-empty. Otherwise the current source stays.
                        if (currentposition == ApiConstants.AddReportPhotos.Count() - 1) { currentposition = ApiConstants.AddReportPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        if (currentposition == ApiConstants.AddReportPhotos[currentposition].Position && ApiConstants.AddReportPhotos[currentposition].ImagePath != "" && ApiConstants.AddReportPhotos[currentposition].ImagePath != null)
                        {
                            ImageURI = ApiConstants.AddReportPhotos[currentposition].ImagePath;
                            GC.Collect();
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ApiConstants.AddReportPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }

                    }
                }
                else if (ViewName == "AddPrescription")
                {
                    if (ApiConstants.AddPrescrptPhotos.Count > 0)
                    {
                        if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1) { currentposition = ApiConstants.AddPrescrptPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        if (currentposition == ApiConstants.AddPrescrptPhotos[currentposition].Position && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != "" && ApiConstants.AddPrescrptPhotos[currentposition].ImagePath != null)
                        {
                            ImageURI = ApiConstants.AddPrescrptPhotos[currentposition].ImagePath;
                            GC.Collect();
                            imv_large.Source = ImageSource.FromFile(ImageURI);
                            GC.Collect();
                        }

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == ApiConstants.AddPrescrptPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }

                    }
                }
                else if (ViewName == "SchPrescView")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {
                        if (currentposition == PrescriptionPhotos.Count() - 1) { currentposition = PrescriptionPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        // No position check in this view: the photo is picked by index alone, with
                        // the large path first and the local path as fallback.
                        if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                        {
                            ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                        }
                        else
                        {
                            ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "FAIPrescDetails")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {
                        if (currentposition == PrescriptionPhotos.Count() - 1) { currentposition = PrescriptionPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        if (currentposition == PrescriptionPhotos[currentposition].ImagePosition)
                        {
                            if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
                else if (ViewName == "PrescriptionView")
                {
                    if (PrescriptionPhotos.Count > 0)
                    {
                        if (currentposition == PrescriptionPhotos.Count() - 1) { currentposition = PrescriptionPhotos.Count(); }
                        else { currentposition = (currentposition + 1); }

                        // Same position-checked selection as FAIPrescDetails. Any exception from
                        // the list or the image load is swallowed by the catch below.
                        if (currentposition == PrescriptionPhotos[currentposition].ImagePosition)
                        {
                            if (PrescriptionPhotos[currentposition].LargeImageFilePath == "")
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LocalFilePath;
                            }
                            else
                            {
                                ImageURI = PrescriptionPhotos[currentposition].LargeImageFilePath;
                            }
                        }

                        GC.Collect();
                        imv_large.Source = ImageSource.FromFile(ImageURI);
                        GC.Collect();

                        if (currentposition == 0)
                        {
                            lbl_prev.IsVisible = false;
                        }
                        else { lbl_prev.IsVisible = true; }

                        if (currentposition == PrescriptionPhotos.Count() - 1)
                        {
                            lbl_next.IsVisible = false;
                        }
                        else { lbl_next.IsVisible = true; }
                    }
                }
            }
            catch (Exception ex)
            {
                var mess = ex.Message.ToString();
            }
        }

        //Toolbar Back
        public void GoToBack()
        {
            // ViewName is cleared first in every branch, so a repeated call, such as a fast second
            // tap, matches nothing and does nothing. The Add modes pop this page and push a fresh
            // details page with id 0, which is the same target GotoDelPage uses.
            if (ViewName == "AddReport")
            {
                ViewName = "";
                int id = 0;
                int userid = UserID;
                string vname = "AddReport";
                // Neither call is awaited. The push starts while the pop is still in progress, and
                // the false argument makes it unanimated.
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new PatientReportDetails(id, userid, vname)), false);
            }
            else if (ViewName == "AddPrescription")
            {
                ViewName = "";
                int id = 0;
                int userid = UserID;
                string vname = "AddPrescription";
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new PatientPrescriptionDetails(id, userid, vname)), false);
            }
            else if (ViewName == "ReportView")
            {
                ViewName = "";
                int userid = UserID;
                // Before popping, ID is stored on ApiConstants so the page underneath can read
                // which report the user was viewing.
                ApiConstants.ReportID = ID;
                Navigation.PopModalAsync();
            }
            else if (ViewName == "SchPrescView")
            {
                ViewName = "";
                int userid = UserID;
                // SchPrescView and PrescriptionView both publish ID through
                // ApiConstants.PrescriptionID before popping.
                ApiConstants.PrescriptionID = ID;
                Navigation.PopModalAsync();
            }
            else if (ViewName == "FAIReportView")
            {
                // The FAI views only pop. They publish nothing, so the page underneath sees no
                // change to the shared report or prescription id.
                ViewName = "";
                Navigation.PopModalAsync();
            }
            else if (ViewName == "FAIPrescDetails")
            {
                ViewName = "";
                Navigation.PopModalAsync();
            }
            else if (ViewName == "FAIReportDetails")
            {
                ViewName = "";
                Navigation.PopModalAsync();
            }
            else if (ViewName == "PrescriptionView")
            {
                ViewName = "";
                int userid = UserID;
                ApiConstants.PrescriptionID = ID;
                Navigation.PopModalAsync();
            }
        }
    }
}

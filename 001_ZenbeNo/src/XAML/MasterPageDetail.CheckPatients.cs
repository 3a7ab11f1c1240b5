/*
 * Part of the patient screen: taps in the main patient list or in lv_checkpatList either open a
 * modal DashboardPage for the row's user or show an alert, chosen by the row's ConnectionStatusID.
 * GetSearchPatientByPhNo sends the search box text to a web API. It then prepares a thumbnail path
 * and a mobile number for each hit, hides the other lists and passes the hits to
 * GetSearchPatientsfromDB. CheckPatientsfromDB fills platform-specific icons and captions on a
 * list of patients, sorts it by UserName, binds it to lv_checkpatList and attaches
 * CheckPatient_ItemSelected. The overlay made of actIndBackground, st_layer and actInd is shown
 * when a tap handler starts and hidden again before it returns normally.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using MvvmHelpers;
using Newtonsoft.Json.Linq;
using PCLStorage;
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
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged

    {
        /// <summary>
        /// Tap handler for the main patient list. It shows the overlay and waits for actInd to fade
        /// in, then branches on ConnectionStatusID. Status 1 sets ApiConstants.DoctorDBRefresh to 3
        /// and opens DashboardPage modally for the row's UserID with page name "ListPage". Statuses
        /// 2 and 8 show patcondealert and 7 shows parrejealert. Any other value only hides the
        /// overlay. Because it is async void, an exception leaves through the synchronization
        /// context rather than through a returned task.
        /// </summary>
        async void PatientList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Null when the selection is cleared, including the reset this handler performs below;
            // that reset raises the event again with a null item, which the null check turns into
            // a plain overlay toggle.
            var list = e.SelectedItem as patientslist;

            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            actInd.IsEnabled = true;
            actInd.IsVisible = true;
            actInd.IsRunning = true;

            lbl_loatext.Text = AppResources.fetchdata;

            // FadeTo animates Opacity to 1 over 1000 ms, so the branch below starts about a second
            // after the tap, once the overlay is visible.
            await actInd.FadeTo(1, 1000);

            try
            {
                if (e.SelectedItem != null)
                {
                    if (list.ConnectionStatusID == 1)
                    {
                        int userID = list.UserID;
                        string page = "ListPage";
                        // Set before the page is constructed, so anything the new page reads from
                        // ApiConstants while it is built already sees 3.
                        ApiConstants.DoctorDBRefresh = 3;
                        // The false argument turns off the push animation; the overlay below is
                        // hidden only after this await completes.
                        await Navigation.PushModalAsync(new NavigationPage(new DashboardPage(userID, page)),false);


                        // Clearing the selection lets the same row be tapped again. Any failure
                        // here is swallowed so that the overlay is still hidden afterwards.
                        try
                        {
                            ((ListView)sender).SelectedItem = null;
                           

                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }

                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                        st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;

                    }
                    else if (list.ConnectionStatusID == 2)
                    {
                       
                        try
                        {
                            ((ListView)sender).SelectedItem = null;


                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                        st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                        // DisplayAlert is not awaited, so the handler finishes while the alert is
                        // still open.
                        DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                    }

                    else if (list.ConnectionStatusID == 7)
                    {
                        
                        try
                        {
                            ((ListView)sender).SelectedItem = null;


                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }


                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                        st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                        // Status 7 gets its own message, parrejealert, instead of the one used for
                        // 2 and 8.
                        DisplayAlert(AppResources.alert, AppResources.parrejealert, AppResources.ok);
                    }
                    else if (list.ConnectionStatusID == 8)
                    {
                        try
                        {
                            ((ListView)sender).SelectedItem = null;


                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }
                        actInd.IsEnabled = false;
                        actInd.IsVisible = false;
                        actInd.IsRunning = false;
                        st_layer.IsVisible = false;
                        actIndBackground.IsVisible = false;
                        // Status 8 shows the same message as status 2.
                        DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);

                    }
                }
            }
            finally
            {
                // The finally resets only the spinner itself. The layer and background are hidden
                // by the statements after it, which run only when the try completes without an
                // exception.
                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
            }

            // Reached after a null selection and after status values other than 1, 2, 7 and 8, so
            // those paths also end with the overlay hidden.
            actInd.IsEnabled = false;
            actInd.IsVisible = false;
            actInd.IsRunning = false;
            st_layer.IsVisible = false;
            actIndBackground.IsVisible = false;
        }


        /// <summary>
        /// Fades actInd to full opacity over one second; because it is async void, callers cannot
        /// wait for the animation.
        /// </summary>
        public async void Test()
        {
          await actInd.FadeTo(1, 1000);
        }

        /// <summary>
        /// Returns true only when the request was sent and returned at least one hit. Being offline
        /// or getting no hits shows an alert and returns false. The no-hit case also clears
        /// ent_search and resets the search icons and ai_patloader. Exceptions are swallowed
        /// without an alert and also give false.
        /// </summary>
        public async Task<bool> GetSearchPatientByPhNo()
        {
            bool Appresult = false;

            try
            {
                // Awaited with a fixed id before the request is built; its result is not used
                // here.
                await LastRefreshDBServices.SelectWithApiID(159);
                string url = ApiConstants.SearchPatientsByUserPhoneNumber;

                // Request fields: the trimmed search text as UserName, the logged-in doctor's id,
                // and fixed language and refresh values.
                JObject objValues = new JObject();
                // Only trailing spaces are removed; leading spaces are sent as typed.
                string UserName =ent_search.Text.TrimEnd(' ').ToString();
                objValues.Add("UserName", UserName);
                objValues.Add("DoctorID", ApiConstants.LoginDoctorID);
                objValues.Add("LanguageType", "English");
                objValues.Add("RefreshDateTime", "2015-01-01");

                // Connectivity is checked only after the SelectWithApiID call above, so that call
                // runs even when the device is offline.
                if (CheckInternet.IsConnecttoNET())
                {
                    // The response replaces whatever the page's PatientDetailsApi field held from
                    // an earlier search.
                    PatientDetailsApi = await PatientsinfoApiServices.SearchPatientDetailsFromAPI(objValues, url);



                    if (PatientDetailsApi.ObjSearchPatientsList != null && PatientDetailsApi.ObjSearchPatientsList.Count > 0)
                    {
                        // A single folder is prepared before the loop and reused for every
                        // thumbnail written below.
                        IFolder Ifolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("SearcPatiPhoto");

                        // Each hit gets an image path and a MobileNumber. An image failure is
                        // caught per item, so the loop goes on with the next hit.
                        for (int i = 0; i < PatientDetailsApi.ObjSearchPatientsList.Count; i++)
                        {
                            try
                            {
                                if (PatientDetailsApi.ObjSearchPatientsList[i].ThumbnailBytes != null)
                                {
                                    var Obj = PatientDetailsApi.ObjSearchPatientsList[i];
                                    // ThumbnailBytes holds base64 text, which is decoded and
                                    // stored in the folder. The returned path becomes
                                    // LocalFilePath and then SourceImage. Malformed base64 throws
                                    // FormatException, which the catch below handles.
                                    var local = await PCLImageFilePath.StoreThumbnailImagesWithPath(Ifolder, Convert.FromBase64String(PatientDetailsApi.ObjSearchPatientsList[i].ThumbnailBytes));
                                    Obj.LocalFilePath = local;
                                    PatientDetailsApi.ObjSearchPatientsList[i].SourceImage = PatientDetailsApi.ObjSearchPatientsList[i].LocalFilePath;
                                }
                                else
                                {

                                    // Without a thumbnail the placeholder user.png is used: a bare
                                    // file name on Android and iOS and an Assets-relative path on
                                    // WPF and UWP. On any other platform both fields stay as
                                    // received.
                                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                    {

                                        string local1 = "user.png";
                                        PatientDetailsApi.ObjSearchPatientsList[i].LocalFilePath = local1.ToString();
                                        PatientDetailsApi.ObjSearchPatientsList[i].SourceImage = local1;
                                    }
                                    if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                    {
                                        string local1 = "Assets/user.png";
                                        PatientDetailsApi.ObjSearchPatientsList[i].LocalFilePath = local1.ToString();
                                        PatientDetailsApi.ObjSearchPatientsList[i].SourceImage = local1;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                                // After a failure LocalFilePath is emptied, while SourceImage
                                // keeps whatever it already held.
                                PatientDetailsApi.ObjSearchPatientsList[i].LocalFilePath = "";
                            }
                            // MobileNumber is CountryCode followed directly by ContactNumber: code
                            // "44" and contact "123" give "44123". A null code is first replaced
                            // by an empty string, so the result is the contact number alone.
                            if (PatientDetailsApi.ObjSearchPatientsList[i].CountryCode != null)
                            {
                                PatientDetailsApi.ObjSearchPatientsList[i].MobileNumber = PatientDetailsApi.ObjSearchPatientsList[i].CountryCode + PatientDetailsApi.ObjSearchPatientsList[i].ContactNumber;
                            }
                            else
                            {
                                PatientDetailsApi.ObjSearchPatientsList[i].CountryCode = "";
                                PatientDetailsApi.ObjSearchPatientsList[i].MobileNumber = PatientDetailsApi.ObjSearchPatientsList[i].CountryCode + PatientDetailsApi.ObjSearchPatientsList[i].ContactNumber;

                            }

                        }


                        // Success is recorded before the lists are switched; an exception after
                        // this point still turns it back to false in the catch.
                        Appresult = true;


                        // The main and inactive lists are hidden and given the same empty list so
                        // that no stale rows stay bound. lv_checkpatList is hidden but keeps its
                        // source.
                        List<patientslist> PatientsListArray = new List<patientslist>();
                        lv_patientsList.IsVisible = false;
                        lv_InActPatientList.IsVisible = false;
                        lv_checkpatList.IsVisible = false;
                        lv_patientsList.ItemsSource = PatientsListArray;
                        lv_InActPatientList.ItemsSource = PatientsListArray;
                        var searchlist = new List<ObjSearchPatientsList>();
                        // ToList builds a new list, so adding or removing entries in searchlist
                        // does not alter PatientDetailsApi's list.
                        searchlist = PatientDetailsApi.ObjSearchPatientsList.ToList();


                        lv_searchpatiList.IsVisible = true;
                        // lv_searchpatiList is already visible when the hits are handed over here.
                        GetSearchPatientsfromDB(searchlist);

                    }
                    else
                    {
                        // No hits: the search box is cleared and the search icon and loader return
                        // to their idle state before the alert.
                        ent_search.Text = "";

                        imv_clear.IsVisible = false;
                        imv_search.IsVisible = true;
                        imv_search.IsEnabled = true;
                        ai_patloader.IsEnabled = false;
                        ai_patloader.IsVisible = false;
                        ai_patloader.IsRunning = false;

                        await DisplayAlert(AppResources.alert, AppResources.userdexalert, AppResources.ok);
                        Appresult = false;
                    }

                }
                else
                {
                    // When offline, only the alert is shown; the search box and icons are left as
                    // they are.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    Appresult = false;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Appresult = false;

            }
            return Appresult;
        }

        /// <summary>
        /// Shows the given patients in lv_checkpatList, hiding and emptying the other three lists.
        /// Each item's display fields are set from PatientStatus and ConnectionStatusID, then the
        /// list is sorted by UserName and bound. An empty list shows lbl_nopatients above an empty
        /// lv_checkpatList instead. A null list throws at the Count check and ends in the catch.
        /// </summary>
        public void CheckPatientsfromDB(List<patientslist> SearchList)
        {
            try
            {
                isBusy = true;
                // The backing field is set directly, so the change notification for the IsBusy
                // binding is raised by hand, here and at each exit.
                OnPropertyChanged("IsBusy");

                if (SearchList.Count > 0)
                {
                    // One shared empty list is bound to all three other list views to clear their
                    // rows.
                    List<patientslist> PatientsListArray = new List<patientslist>();
                    lv_searchpatiList.IsVisible = false;
                    lv_searchpatiList.ItemsSource = PatientsListArray;
                    lv_InActPatientList.IsVisible = false;
                    lv_InActPatientList.ItemsSource = PatientsListArray;
                    lbl_nopatients.IsVisible = false;
                    lv_patientsList.IsVisible = false;
                    lv_patientsList.ItemsSource = PatientsListArray;
                    lv_checkpatList.IsVisible = true;

                 

                    // Items are changed in place, so the objects the caller holds carry the new
                    // display values.
                    foreach (var item in SearchList)
                    {
                        // With PatientStatus true the status caption is hidden and the action
                        // fields are filled. Status 1 gets only an archive icon, 8 gets a
                        // reconnect button and a remove icon, 2 gets a connect button and a reject
                        // icon. Status 7 hides both and shows the rejected status instead. Any
                        // other status only gets StatusVisible false and an empty StatusName.
                        if (item.PatientStatus == true)
                        {
                            item.StatusVisible = false;
                            item.StatusName = "";
                            if (item.ConnectionStatusID == 1)
                            {
                                item.PatientStatusvisible = true;

                                item.Buttonvisible = false;
               
                                // Android and iOS use bare image file names and WPF and UWP use
                                // paths under Assets; the same split repeats for every image
                                // below.
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string archive = "archive_thread.png";
                                    item.ArchiveImage = archive;
                                    item.ArchiveText = AppResources.archive;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string archive = "Assets/archive_thread.png";
                                    item.ArchiveImage = archive;
                                    item.ArchiveText = AppResources.archive;
                                }
                            }
                            else if (item.ConnectionStatusID == 8)
                            {
                         
                                item.PatientStatusvisible = true;
                                item.Buttonvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string archive = "cancel_icon.png";
                                    string button = "reconnect_green.png";
                                    item.ButtonImage = button;
                                    item.ArchiveImage = archive;
                                    item.ButtonText = AppResources.reconnect;
                                    item.ArchiveText = AppResources.remove;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string archive = "Assets/cancel_icon.png";
                                    string button = "Assets/reconnect_green.png";
                                    item.ButtonImage = button;
                                    item.ArchiveImage = archive;
                                    item.ButtonText = AppResources.reconnect;
                                    item.ArchiveText = AppResources.remove;
                                }
                            }
                            else if (item.ConnectionStatusID == 2)
                            {
                                item.PatientStatusvisible = true;
                                item.Buttonvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string archive = "reject_red.png";
                                    string button = "connect_green.png";
                                    item.ButtonImage = button;
                                    item.ArchiveImage = archive;
                                    item.ButtonText = AppResources.connect;
                                    item.ArchiveText = AppResources.reject;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string archive = "Assets/reject_red.png";
                                    string button = "Assets/connect_green.png";
                                    item.ButtonImage = button;
                                    item.ArchiveImage = archive;
                                    item.ButtonText = AppResources.connect;
                                    item.ArchiveText = AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                               
                                item.PatientStatusvisible = false;
                                item.Buttonvisible = false;
                                item.StatusVisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string archive = "rejected_redicon.png";
                                    item.ArchivedImage = archive;
                                    item.ArchivedText = AppResources.rejected;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string archive = "Assets/rejected_redicon.png";
                                    item.ArchivedImage = archive;
                                    item.ArchivedText = AppResources.rejected;
                                }
                               
                            }
                        }
                        else
                        {
                            // With PatientStatus false the action area is hidden. Statuses 1 and 7
                            // both show the reconnect icon and caption in the status area. Other
                            // values keep their earlier StatusVisible, Buttonvisible and image
                            // values.
                            item.PatientStatusvisible = false;
                            item.PatientStatusName = "";
                            if (item.ConnectionStatusID == 1)
                            {
                                item.StatusVisible = true;
                               
                                item.Buttonvisible = false;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string archive = "reconnect_green.png";
                                    item.ArchivedImage = archive;
                                    item.ArchivedText = AppResources.reconnect;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string archive = "Assets/reconnect_green.png";
                                    item.ArchivedImage = archive;
                                    item.ArchivedText = AppResources.reconnect;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                item.StatusVisible = true;
                                item.Buttonvisible = false;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string archive = "reconnect_green.png";
                                    item.ArchivedImage = archive;
                                    item.ArchivedText = AppResources.reconnect;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string archive = "Assets/reconnect_green.png";
                                    item.ArchivedImage = archive;
                                    item.ArchivedText = AppResources.reconnect;
                                }
                            }
                        }

                    }


                    // Sorting runs after the fields are set and produces a new list, so the
                    // caller's list keeps its order. UserName is compared with the default string
                    // comparer.
                    SearchList = SearchList.OrderBy(x => x.UserName).ToList();
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // On phones the height grows by 115 units per row: 4 patients give 4*105 +
                        // 4*10 = 460. On other idioms the height is left unchanged.
                        lv_checkpatList.HeightRequest = (SearchList.Count*105) + (SearchList.Count*10);
                    }
                    lv_checkpatList.ItemsSource = SearchList;
                    // Scrolls to the first patient in sorted order without animation. SearchList
                    // cannot be null here, because Count has already been read.
                    lv_checkpatList.ScrollTo(SearchList != null ? SearchList.FirstOrDefault() : null, ScrollToPosition.Start, false);
                    // Removing the handler before adding it keeps exactly one subscription however
                    // often this method runs, so a tap raises CheckPatient_ItemSelected once.
                    lv_checkpatList.ItemSelected -= CheckPatient_ItemSelected;
                    lv_checkpatList.ItemSelected += CheckPatient_ItemSelected;
                }
                else
                {
                    List<patientslist> PatientsListArray = new List<patientslist>();
                    lv_searchpatiList.IsVisible = false;
                    lv_searchpatiList.ItemsSource = PatientsListArray;
                    lv_InActPatientList.IsVisible = false;
                    lv_InActPatientList.ItemsSource = PatientsListArray;
                    lv_patientsList.IsVisible = false;
                    lv_patientsList.ItemsSource = PatientsListArray;
                    lbl_nopatients.IsVisible = true;
                    // The check list stays visible but empty next to lbl_nopatients.
                    lv_checkpatList.IsVisible = true;
                    lv_checkpatList.ItemsSource = PatientsListArray;
                }

                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                // An exception keeps any list changes already made but still clears IsBusy.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Tap handler for lv_checkpatList, with the same status rules as PatientList_ItemSelected
        /// but run synchronously. There is no fade-in delay, and the selection is cleared before
        /// navigating. PushModalAsync is not awaited, so the overlay is hidden while the dashboard
        /// is still being pushed.
        /// </summary>
        private void CheckPatient_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
          // Null when the selection is cleared, including the reset below, which raises this
          // handler again with a null item.
          var list = e.SelectedItem as patientslist;

            actIndBackground.IsVisible = true;
            st_layer.IsVisible = true;
            actInd.IsEnabled = true;
            actInd.IsVisible = true;
            actInd.IsRunning = true;


            if (e.SelectedItem != null)
            {
                if (list.ConnectionStatusID == 1)
                {
                    int userID = list.UserID;
                    string page = "ListPage";
                    // Same shared value and page name as in the main list handler.
                    ApiConstants.DoctorDBRefresh = 3;


                    // Clearing the selection first lets the row be tapped again; any failure is
                    // swallowed so navigation still happens.
                    try
                    {
                        ((ListView)sender).SelectedItem = null;


                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    Navigation.PushModalAsync(new NavigationPage(new DashboardPage(userID, page)),false);
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                    st_layer.IsVisible = false;
                    actIndBackground.IsVisible = false;
                }
                else if (list.ConnectionStatusID == 2)
                {

                    try
                    {
                        ((ListView)sender).SelectedItem = null;


                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                    st_layer.IsVisible = false;
                    actIndBackground.IsVisible = false;
                    // Not awaited, so the overlay is already hidden and the method has returned
                    // while the alert is open.
                    DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
                else if (list.ConnectionStatusID == 7)
                {

                    try
                    {
                        ((ListView)sender).SelectedItem = null;


                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                    st_layer.IsVisible = false;
                    actIndBackground.IsVisible = false;
                    // Status 7 uses parrejealert; statuses 2 and 8 share patcondealert.
                    DisplayAlert(AppResources.alert, AppResources.parrejealert, AppResources.ok);
                }
                else if (list.ConnectionStatusID == 8)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    actInd.IsEnabled = false;
                    actInd.IsVisible = false;
                    actInd.IsRunning = false;
                    st_layer.IsVisible = false;
                    actIndBackground.IsVisible = false;
                    DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);

                }
            }
            // Runs after every branch, including a null selection and unmatched status values, so
            // the overlay shown at the start is hidden before the method returns.
            actInd.IsEnabled = false;
            actInd.IsVisible = false;
            actInd.IsRunning = false;
            st_layer.IsVisible = false;
            actIndBackground.IsVisible = false;


        }


    }
}

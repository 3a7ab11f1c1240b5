/*
 * Loads the logged-in doctor's patients from the local database and fills the dashboard's patient
 * list with them. Each record first gets its icons, captions and visibility flags from its patient
 * status and connection status ID. Only patients with connection status 1 are then shown, sorted
 * by user name, and one of them is selected: the one matching the shared UserID if it is present,
 * otherwise the first by name. Every exit path, including the catch, clears the busy flag and
 * raises change notification for IsBusy.
 */
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Net.Http;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        //Get patient list from local db
        public async void GetPatientListfromDB()
        {
            // The method is async void, so callers cannot await it or see its exceptions. The try
            // block catches failures from the database call, from the cast and from the UI
            // updates, and resets the loading state.
            try
            {
                // Sets the backing field and then raises change notification for IsBusy by name,
                // so bindings to IsBusy update.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                // With no logged-in doctor ID (zero or negative), nothing is fetched and only the
                // loading controls are hidden.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    //get patient details
                    PatientsListDB = (List<patientslist>)await Services.DataBase.DBServices.PatientsinfoDBServices.GetPatiDetails(ApiConstants.LoginDoctorID);
                    // PatientsListDB comes from an explicit cast. If the call returns another
                    // type, or null, an exception is thrown and handled by the catch below.
                    if (PatientsListDB.Count > 0)
                    {
                        // Only the main patient list is shown. The check, search and details lists
                        // are hidden so that a single list is on screen.
                        lv_patientsList.IsVisible = true;
                        lv_checkpatienList.IsVisible = false;
                        lv_searchpatiList.IsVisible = false;
                        lv_patdetaiList.IsVisible = false;
                        //set visibility
                        foreach (var item in PatientsListDB)
                        {
                            // When PatientStatus is true, the connection status ID picks the
                            // action icons and captions. The IDs handled here are 1, 8, 2 and 7;
                            // any other ID only gets its status label cleared and hidden.
                            if (item.PatientStatus == true)
                            {
                                item.StatusVisible = false;
                                item.StatusName = "";
                                // Status 1 shows the patient status area with no extra button and
                                // a single archive action.
                                if (item.ConnectionStatusID == 1)
                                {

                                    item.PatientStatusvisible = true;
                                    item.Buttonvisible = false;
                                    // Mobile platforms take bare image file names, while WPF and
                                    // UWP below take the same names under "Assets/". On any other
                                    // platform no image or caption is set.
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        var imgname = "archive_thread.png";

                                        item.ArchiveImage = imgname;
                                        item.ArchiveText = Resx.AppResources.archive;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        var imgname = "Assets/archive_thread.png";

                                        item.ArchiveImage = imgname;
                                        item.ArchiveText = Resx.AppResources.archive;
                                    }
                                }

                                else if (item.ConnectionStatusID == 8)
                                {
                                    // Status 8 shows the extra button as a reconnect action, with
                                    // a remove action in the archive slot.
                                    item.PatientStatusvisible = true;
                                    item.Buttonvisible = true;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        var imgname = "cancel_icon.png";
                                        var btnimgname = "reconnect_green.png";
                                        item.ButtonImage = btnimgname;
                                        item.ArchiveImage = imgname;
                                        item.ButtonText = Resx.AppResources.reconnect;
                                        item.ArchiveText = Resx.AppResources.remove;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        var imgname = "Assets/cancel_icon.png";
                                        var btnimgname = "Assets/reconnect_green.png";
                                        item.ButtonImage = btnimgname;
                                        item.ArchiveImage = imgname;
                                        item.ButtonText = Resx.AppResources.reconnect;
                                        item.ArchiveText = Resx.AppResources.remove;
                                    }
                                }
                                else if (item.ConnectionStatusID == 2)
                                {

                                    // Status 2 shows a connect button together with a reject
                                    // action.
                                    item.PatientStatusvisible = true;
                                    item.Buttonvisible = true;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        var imgname = "reject_red.png";
                                        var btnimgname = "connect_green.png";
                                        item.ButtonImage = btnimgname;
                                        item.ArchiveImage = imgname;
                                        item.ButtonText = Resx.AppResources.connect;
                                        item.ArchiveText = Resx.AppResources.reject;
                                    }

                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        var imgname = "Assets/reject_red.png";
                                        var btnimgname = "Assets/connect_green.png";
                                        item.ButtonImage = btnimgname;
                                        item.ArchiveImage = imgname;
                                        item.ButtonText = Resx.AppResources.connect;
                                        item.ArchiveText = Resx.AppResources.reject;
                                    }
                                }
                                else if (item.ConnectionStatusID == 7)
                                {

                                    // Status 7 hides both the action area and the button and shows
                                    // only a static rejected label, using the
                                    // ArchivedImage/ArchivedText pair rather than the
                                    // ArchiveImage/ArchiveText pair.
                                    item.PatientStatusvisible = false;
                                    item.Buttonvisible = false;
                                    item.StatusVisible = true;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        var imgname = "rejected_redicon.png";
                                        item.ArchivedImage = imgname;
                                        item.ArchivedText = Resx.AppResources.rejected;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        var imgname = "Assets/rejected_redicon.png";
                                        item.ArchivedImage = imgname;
                                        item.ArchivedText = Resx.AppResources.rejected;
                                    }
                                }

                            }
                            else
                            {
                                // When PatientStatus is false, the patient status area is always
                                // hidden. Only IDs 1 (archived) and 7 (rejected) get a label; any
                                // other ID sets nothing further.
                                item.PatientStatusName = "";
                                item.PatientStatusvisible = false;
                                if (item.ConnectionStatusID == 1)
                                {
                                    item.StatusVisible = true;
                                    item.Buttonvisible = false;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        var imgname = "archived.png";
                                        item.ArchivedImage = imgname;
                                        item.ArchivedText = Resx.AppResources.archived;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        var imgname = "Assets/archived.png";
                                        item.ArchivedImage = imgname;
                                        item.ArchivedText = Resx.AppResources.archived;
                                    }
                                }
                                else if (item.ConnectionStatusID == 7)
                                {
                                    item.StatusVisible = true;
                                    item.Buttonvisible = false;
                                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                    {
                                        var imgname = "rejected_redicon.png";
                                        item.ArchivedImage = imgname;
                                        item.ArchivedText = Resx.AppResources.rejected;
                                    }
                                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                    {
                                        var imgname = "Assets/rejected_redicon.png";
                                        item.ArchivedImage = imgname;
                                        item.ArchivedText = Resx.AppResources.rejected;
                                    }
                                }
                            }
                        }

                        //get connected patients
                        var connecteddetails = PatientsListDB.Where(x => x.ConnectionStatusID == 1).ToList();
                        // The header count is updated only when there is at least one connected
                        // patient. With none, the label keeps whatever text it had before.
                        if (connecteddetails.Count > 0)
                        {
                            // For example, three connected patients give the resource text
                            // followed by "  ( 3 ) ".
                            lbl_mypatients.Text = Resx.AppResources.mypatients + "  ( " + connecteddetails.Count + " ) ";
                        }

                        //sort by name
                        connecteddetails = connecteddetails.OrderBy(x => x.UserName).ToList();
                        lv_patientsList.ItemsSource = connecteddetails;
                        // The selection keeps the previously chosen patient where possible. For
                        // example, if UserID is 5 and the connected list is [Ann (3), Bob (9)],
                        // there is no match, so UserID becomes 3 and Ann is selected.
                        if (UserID > 0)
                        {
                            var selecteditem = connecteddetails.Where(x => x.UserID == UserID && x.ConnectionStatusID==1).ToList();
                            if (selecteditem.Count > 0)
                            {
                                // The list is non-empty here, so FirstOrDefault returns a real
                                // item.
                                lv_patientsList.SelectedItem = selecteditem?.FirstOrDefault();
                            }
                            else
                            {
                                // The fallback picks the first patient by name and writes that ID
                                // back to UserID, so later code sees the patient that is shown as
                                // selected.
                                selecteditem = connecteddetails.OrderBy(x => x.UserName).ToList();
                                if(selecteditem.Count>0)
                                {
                                    UserID = selecteditem[0].UserID;
                                    lv_patientsList.SelectedItem = selecteditem?.FirstOrDefault();
                                }
                               
                            }
                        }
                        else
                        {
                            // With no prior UserID, the first patient by name becomes both the
                            // selection and the new UserID.
                            var selecteditem = connecteddetails.OrderBy(x => x.UserName).ToList();
                            if (selecteditem.Count > 0)
                            {
                                UserID = selecteditem[0].UserID;
                                lv_patientsList.SelectedItem = selecteditem?.FirstOrDefault();
                            }
                        }
                        // Removing the handler before adding it keeps exactly one subscription,
                        // however often this method runs. On the first run the handler is attached
                        // only after SelectedItem has been set. On later runs the handler from the
                        // previous run is still attached while SelectedItem is set.
                        lv_patientsList.ItemSelected -= PatientList_ItemSelected;
                        lv_patientsList.ItemSelected += PatientList_ItemSelected;

                        #region Hiding Patient Details
                        // Once the list is populated, both activity indicators are stopped and the
                        // st_layer and cnt_actBackgnd overlays are hidden.
                        ai_mainpatloa.IsVisible = false;
                        ai_mainpatloa.IsEnabled = false;
                        ai_mainpatloa.IsRunning = false;
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        #endregion
                    }
                    else
                    {
                        // With no patients, the main list stays visible but gets a new empty
                        // source, which clears any items it showed before.
                        lv_patientsList.IsVisible = true;
                        lv_searchpatiList.IsVisible = false;
                        lv_checkpatienList.IsVisible = false;
                        lv_patdetaiList.IsVisible = false;
                        var list = new List<patientslist>();
                        lv_patientsList.ItemsSource = list;
                    }
                    // The busy flag is cleared after either branch, whether the list was populated
                    // or left empty.
                    isBusy = false;
                    OnPropertyChanged("IsBusy");

                }
                else
                {
                    // This path runs when no doctor is logged in. It does the same cleanup as
                    // after a successful load, so the loading overlay does not stay on screen.
                    ai_mainpatloa.IsVisible = false;
                    ai_mainpatloa.IsEnabled = false;
                    ai_mainpatloa.IsRunning = false;
                    ai_indicator.IsRunning = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    isBusy = false;
                    OnPropertyChanged("IsBusy");
                }
            }
            catch (Exception ex)
            {
                // The exception message is read but not shown. The rest of the catch repeats the
                // cleanup so that a failed load still stops the indicators, hides the overlay and
                // clears IsBusy.
                var err = ex.Message.ToString();
                ai_mainpatloa.IsVisible = false;
                ai_mainpatloa.IsEnabled = false;
                ai_mainpatloa.IsRunning = false;
                ai_indicator.IsRunning = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                // The busy notification comes last in the catch, after the indicator controls have
                // been hidden.
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }




    }
}

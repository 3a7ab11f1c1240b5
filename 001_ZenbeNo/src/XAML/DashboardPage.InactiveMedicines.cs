/*
 * Pages through a patient's inactive medicines five at a time and shows the details or a full-size
 * image of the chosen one. GotoInActMedleft and GotoInActMedRight each reload the whole inactive
 * list from PatientsinfoDBServices, sort and label it, and then cut out a five-item window. The
 * window's start and end are kept between calls in ApiConstants.MedCount and
 * ApiConstants.AcInMedCount. Each then selects an item, preferring one that matches MedicineRxID
 * or MedicineSosID, and binds it through BindOldMedicineRegDetails or BindOldMedicineSosDetails.
 * The image methods load one record by ID and, when it names an image, hand off to
 * MedicineLargeImage, which sets ApiConstants flags and pushes a modal LargeImageView.
 */
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using ZenbeNo.PCLUtils;
using Plugin.Messaging;
using Plugin.Media;
using System.Linq;
using Xamarin.Forms.Internals;
using Plugin.Media.Abstractions;
using Plugin.Connectivity;
using Plugin.CrossPlacePicker;
using PCLStorage;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage
    {
        /// <summary>
        /// In active Medicine swip gesture Previous click
        /// </summary>
        public async void GotoInActMedleft()
        {
            // Steps back one page. ApiConstants.MedCount must hold the current window's start
            // before the call, and the start is lowered by five. Because the list is re-read and
            // re-sorted on every call, the window is computed against fresh data each time.
            try
            {
                // The backing field is set and the change is raised under the name "IsBusy_v", so
                // the busy indicator bound to that property turns on while the database read runs.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                OldMedicineDetails = await PatientsinfoDBServices.GetInActiveMedicines(UserID);
                if (OldMedicineDetails.Count > 0)
                {
                    // Both list views are first pointed at an empty list, then the active-medicine
                    // views are hidden and the inactive list and detail frame are shown, before
                    // the real page is bound further down.
                    List<patientoldmedicineslist> oldMedicine = new List<patientoldmedicineslist>();
                    lv_medinactList.ItemsSource = oldMedicine;
                    lv_mediList.ItemsSource = oldMedicine;
                    lv_mediList.IsVisible = false;
                    gri_actmed.IsVisible = false;
                    lv_medinactList.IsVisible = true;
                    lv_medinactList.IsEnabled = true;
                    fr_mediview.IsVisible = true;
                    gri_inactmed.IsVisible = true;

                    // Newest Id comes first. StatusID only orders rows that share an Id. The
                    // position numbers used by Skip below depend on this order staying the same
                    // between calls.
                    OldMedicineDetails = OldMedicineDetails.OrderByDescending(x => x.Id).ThenByDescending(x => x.StatusID).ToList();
                    // Labels are written onto the loaded items in place. StatusID 3 becomes
                    // "Discontinued" and 6 becomes "Changed", both with MedStatus true. Any other
                    // status gets an empty label and MedStatus false.
                    foreach (patientoldmedicineslist items in OldMedicineDetails)
                    {
                        if (items.StatusID == 3)
                        {
                            items.Statusname = "Discontinued";
                            items.MedStatus = true;
                        }
                        else if (items.StatusID == 6)
                        {
                            items.Statusname = "Changed";
                            items.MedStatus = true;
                        }
                        else
                        {
                            items.Statusname = "";
                            items.MedStatus = false;
                        }
                    }
                    //Recent This is updated for Medicine View Total Records.
                    ApiConstants.MedCount = ApiConstants.MedCount - 5;
                    // Example with 17 items and a current window at 10–15: MedCount becomes 5, so
                    // Skip(5).Take(5) returns items 5–9.
                    List<patientoldmedicineslist> sortOldMedicine = new List<patientoldmedicineslist>();
                    try
                    {
                        sortOldMedicine = OldMedicineDetails.Skip(ApiConstants.MedCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        // If slicing throws, the page falls back to the whole sorted list.
                        string str = ex.Message.ToString();
                        sortOldMedicine = OldMedicineDetails;
                    }
                    // AcInMedCount becomes the exclusive end of the window, start plus rows
                    // actually taken. In the example that is 5 + 5 = 10, and the label below reads
                    // "6-10" because it is 1-based.
                    ApiConstants.AcInMedCount = ApiConstants.MedCount + sortOldMedicine.Count;
                    lbl_inacmednumber.Text = (ApiConstants.MedCount + 1) + "-" + ApiConstants.AcInMedCount;
                    // On the first page (start 0) there is nothing earlier to show, so only the
                    // right arrow stays visible. Otherwise both arrows show.
                    if (ApiConstants.MedCount == 0)
                    {
                        imv_inacmedleft.IsVisible = false;
                        imv_inacmedright.IsVisible = true;
                    }
                    else
                    {
                        imv_inacmedleft.IsVisible = true;
                        imv_inacmedright.IsVisible = true;
                    }
                    //Recent This is updated for Medicine ListView Height Request
                    lv_medinactList.HeightRequest = (sortOldMedicine.Count * 80) + (sortOldMedicine.Count * 15);
                    // The height set just above allows 95 units per row (80 + 15), so a full page
                    // of five asks for 475 and a last page of two asks for 190. The page list is
                    // bound only after the height is set.
                    lv_medinactList.ItemsSource = sortOldMedicine;
                    // Choosing which row to select and bind goes in priority order. A pending
                    // regular ID (MedicineRxID) wins, then a pending SOS ID (MedicineSosID), then
                    // the PatientDBRefresh == 6 case, then the default. When the pending ID is not
                    // on this page, the first row of the page is used instead.
                    if (MedicineRxID > 0)
                    {
                        List<patientoldmedicineslist> blankRx = sortOldMedicine.Where(x => x.MyRxRegularId == MedicineRxID).ToList();
                        if (blankRx.Count > 0)
                        {
                            Int32 rxId = blankRx[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = blankRx?.FirstOrDefault();
                            // BindOldMedicineRegDetails is not awaited, so its binding may finish
                            // after this method has already cleared the busy flag.
                            BindOldMedicineRegDetails(rxId);
                        }
                        else
                        {
                            Int32 firstRxId = sortOldMedicine[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineRegDetails(firstRxId);
                        }
                    }
                    else if (MedicineSosID > 0)
                    {
                        // Same matching as the regular branch, but on MyRxSosId, with the details
                        // bound through BindOldMedicineSosDetails.
                        List<patientoldmedicineslist> blanksos = sortOldMedicine.Where(x => x.MyRxSosId == MedicineSosID).ToList();
                        if (blanksos.Count > 0)
                        {
                            Int32 sosId = blanksos[0].MyRxSosId;
                            lv_medinactList.SelectedItem = blanksos?.FirstOrDefault();
                            BindOldMedicineSosDetails(sosId);
                        }
                        else
                        {
                            Int32 firstSosId = sortOldMedicine[0].MyRxSosId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineSosDetails(firstSosId);
                        }

                    }
                    else if (ApiConstants.PatientDBRefresh == 6)
                    {
                        if (sortOldMedicine[0].MyRxRegularId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineRegDetails(firstId);
                        }
                        else if (sortOldMedicine[0].MyRxSosId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxSosId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineSosDetails(firstId);
                        }
                    }
                    else
                    {
                        if (sortOldMedicine[0].MyRxRegularId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineRegDetails(firstId);
                        }
                        else if (sortOldMedicine[0].MyRxSosId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxSosId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineSosDetails(firstId);
                        }
                    }
                    // Removing the handler before adding it keeps exactly one
                    // InActMedicine_Selected subscription, no matter how many times the page is
                    // paged.
                    lv_medinactList.ItemSelected -= InActMedicine_Selected;
                    lv_medinactList.ItemSelected += InActMedicine_Selected;
                }
                else
                {
                    // With no inactive medicines, both grids and the detail frame are hidden, and
                    // the list stays visible bound to an empty list.
                    lv_mediList.IsVisible = false;
                    gri_actmed.IsVisible = false;
                    gri_inactmed.IsVisible = false;
                    lv_medinactList.IsVisible = true;
                    fr_mediview.IsVisible = false;
                    OldMedicineDetails = new List<patientoldmedicineslist>();
                    lv_medinactList.ItemsSource = OldMedicineDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Any failure still clears the busy flag and raises the change, so the indicator
                // does not stay on. The exception itself goes no further.
                string str = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// In active Medicine swip gesture Next click
        /// </summary>
        public async void GotoInActMedRight()
        {
            // Steps forward one page. The new start is the previous window's end (AcInMedCount),
            // and the rest mirrors GotoInActMedleft apart from the arrow rule.
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                OldMedicineDetails = await PatientsinfoDBServices.GetInActiveMedicines(UserID);
                if (OldMedicineDetails.Count > 0)
                {
                    List<patientoldmedicineslist> oldMedicine = new List<patientoldmedicineslist>();
                    lv_medinactList.ItemsSource = oldMedicine;
                    lv_mediList.ItemsSource = oldMedicine;
                    lv_mediList.IsVisible = false;
                    gri_actmed.IsVisible = false;
                    lv_medinactList.IsVisible = true;
                    lv_medinactList.IsEnabled = true;
                    fr_mediview.IsVisible = true;
                    gri_inactmed.IsVisible = true;

                    OldMedicineDetails = OldMedicineDetails.OrderByDescending(x => x.Id).ThenByDescending(x => x.StatusID).ToList();
                    foreach (patientoldmedicineslist items in OldMedicineDetails)
                    {
                        if (items.StatusID == 3)
                        {
                            items.Statusname = "Discontinued";
                            items.MedStatus = true;
                        }
                        else if (items.StatusID == 6)
                        {
                            items.Statusname = "Changed";
                            items.MedStatus = true;
                        }
                        else
                        {
                            items.Statusname = "";
                            items.MedStatus = false;
                        }
                    }
                    //Recent This is updated for Medicine View Total Records.
                    ApiConstants.MedCount = ApiConstants.AcInMedCount;
                    List<patientoldmedicineslist> sortOldMedicine = new List<patientoldmedicineslist>();
                    try
                    {
                        sortOldMedicine = OldMedicineDetails.Skip(ApiConstants.AcInMedCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        string str = ex.Message.ToString();
                        sortOldMedicine = OldMedicineDetails;
                    }
                    ApiConstants.AcInMedCount = ApiConstants.MedCount + sortOldMedicine.Count;
                    lbl_inacmednumber.Text = (ApiConstants.MedCount + 1) + "-" + ApiConstants.AcInMedCount;
                    // The right arrow hides only when the window end equals the total count. In
                    // the example, a further step gives MedCount 15 and two items, so the end is
                    // 17 of 17. The left arrow always shows after a forward step.
                    if (ApiConstants.AcInMedCount == OldMedicineDetails.Count)
                    {
                        imv_inacmedleft.IsVisible = true;
                        imv_inacmedright.IsVisible = false;
                    }
                    else
                    {
                        imv_inacmedleft.IsVisible = true;
                        imv_inacmedright.IsVisible = true;
                    }
                    //Recent This is updated for Medicine ListView Height Request
                    lv_medinactList.HeightRequest = (sortOldMedicine.Count * 80) + (sortOldMedicine.Count * 15);
                    lv_medinactList.ItemsSource = sortOldMedicine;
                    // Same selection priority as in GotoInActMedleft: MedicineRxID, then
                    // MedicineSosID, then PatientDBRefresh == 6, then the first row on the page.
                    if (MedicineRxID > 0)
                    {
                        List<patientoldmedicineslist> blankRx = sortOldMedicine.Where(x => x.MyRxRegularId == MedicineRxID).ToList();
                        if (blankRx.Count > 0)
                        {
                            Int32 rxId = blankRx[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = blankRx?.FirstOrDefault();
                            BindOldMedicineRegDetails(rxId);
                        }
                        else
                        {
                            Int32 firstRxId = sortOldMedicine[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineRegDetails(firstRxId);
                        }
                    }
                    else if (MedicineSosID > 0)
                    {
                        List<patientoldmedicineslist> blanksos = sortOldMedicine.Where(x => x.MyRxSosId == MedicineSosID).ToList();
                        if (blanksos.Count > 0)
                        {
                            Int32 sosId = blanksos[0].MyRxSosId;
                            lv_medinactList.SelectedItem = blanksos?.FirstOrDefault();
                            BindOldMedicineSosDetails(sosId);
                        }
                        else
                        {
                            Int32 firstSosId = sortOldMedicine[0].MyRxSosId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineSosDetails(firstSosId);
                        }

                    }
                    else if (ApiConstants.PatientDBRefresh == 6)
                    {
                        if (sortOldMedicine[0].MyRxRegularId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineRegDetails(firstId);
                        }
                        else if (sortOldMedicine[0].MyRxSosId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxSosId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineSosDetails(firstId);
                        }
                    }
                    else
                    {
                        if (sortOldMedicine[0].MyRxRegularId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxRegularId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineRegDetails(firstId);
                        }
                        else if (sortOldMedicine[0].MyRxSosId > 0)
                        {
                            Int32 firstId = sortOldMedicine[0].MyRxSosId;
                            lv_medinactList.SelectedItem = sortOldMedicine?.FirstOrDefault();
                            BindOldMedicineSosDetails(firstId);
                        }
                    }                    
                    // Resubscribing here, as in the backward step, keeps a single selection
                    // handler attached.
                    lv_medinactList.ItemSelected -= InActMedicine_Selected;
                    lv_medinactList.ItemSelected += InActMedicine_Selected;
                }
                else
                {
                    // The empty case is handled exactly as in GotoInActMedleft: detail frame and
                    // grids hidden, with an empty list bound.
                    lv_mediList.IsVisible = false;
                    gri_actmed.IsVisible = false;
                    gri_inactmed.IsVisible = false;
                    lv_medinactList.IsVisible = true;
                    fr_mediview.IsVisible = false;
                    OldMedicineDetails = new List<patientoldmedicineslist>();
                    lv_medinactList.ItemsSource = OldMedicineDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                string str = ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// Inactive Medicines list details to binding (SOS/PRN)
        /// </summary>
        public async void BindOldMedicineSosDetails(int id)
        {
            // Loads inactive records by SOS ID and shows only the first one. If none come back,
            // the labels keep whatever the previous binding left in them.
            OldMedicineDetailsByID = await PatientsinfoDBServices.GetOldMedicinesBySoSID(id);
            if (OldMedicineDetailsByID.Count > 0)
            {
                lbl_meditype.Text = OldMedicineDetailsByID[0].RxTypeSymbol;
                lbl_mediName.Text = OldMedicineDetailsByID[0].MedicineName;
                // Power and dosage are each joined straight onto their unit names with no
                // separator. For example, a value of 500 and a unit of mg read "500mg".
                lbl_medipower.Text = OldMedicineDetailsByID[0].PowerValue + OldMedicineDetailsByID[0].PowerUomName;
                lbl_medidosage.Text = OldMedicineDetailsByID[0].Dosage + OldMedicineDetailsByID[0].DosageUOMname;
                lbl_mediusage.Text = OldMedicineDetailsByID[0].ModeOfType;
                // With no image name, a placeholder is chosen by platform path. The image is then
                // disabled so it cannot be used to open a large view. On a platform outside the
                // four checked, the source stays the empty string.
                if (OldMedicineDetailsByID[0].MedicineImageName == "")
                {
                    string image = "";
                    if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                    {
                        image = "medicine_image.png";
                    }
                    if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                    {
                        image = "Assets/medicine_image.png";
                    }
                    imv_medicineimage.Source = image;
                    imv_medicineimage.IsEnabled = false;
                }
                else
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = OldMedicineDetailsByID[0].LocalFilePath;
                }
                // For this SOS view the start date, duration, frequency, status, reason and timing
                // sections are all hidden. Only the name, type, power, dosage, usage and image
                // remain.
                gri_medstdate.IsVisible = false;
                gri_duration.IsVisible = false;
                gri_frequency.IsVisible = false;
                gri_medstatus.IsVisible = false;
                gri_medreason.IsVisible = false;
                st_medtimings.IsVisible = false;

            }
        }

        /// <summary>
        /// Inactive Medicine large image view (Regular)
        /// </summary>
        public async void OldMedicineRegImage(int id)
        {
            // Loads an inactive regular medicine by ID. It opens the large image only when the
            // first record names an image, and does nothing for no records or an empty name.
            OldMedicineDetailsByID = await PatientsinfoDBServices.GetOldMedicinesByRegID(id);
            if (OldMedicineDetailsByID.Count > 0)
            {
                if (OldMedicineDetailsByID[0].MedicineImageName != "")
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = OldMedicineDetailsByID[0].LocalFilePath;
                    NavigationName = "";
                    // "OldMedicine" is passed to LargeImageView along with the image name and
                    // record Id. ApiConstants.UserID is overwritten with the record's own user
                    // before navigating.
                    string Name = "OldMedicine";
                    string MedImageName = OldMedicineDetailsByID[0].MedicineImageName;
                    int MedicineID = OldMedicineDetailsByID[0].Id;
                    ApiConstants.UserID = OldMedicineDetailsByID[0].UserId;
                    MedicineLargeImage(MedImageName, MedicineID, Name);
                }
            }
        }
        /// <summary>
        /// Large Image View
        /// </summary>
        /// <param name="imagename"></param>
        public void MedicineLargeImage(string imagename, int medid, string Name)
        {
            // These shared flags are set before the modal opens. PatientDBRefresh = 6 is the value
            // the paging methods test to rebind the first row of a page. The push is not awaited
            // and runs without animation, so this method returns before the page appears.
            ApiConstants.BackNavigation = true;
            ApiConstants.PatientDBRefresh = 6;
            ApiConstants.PatiDBRefName = "MedTabView";
            Navigation.PushModalAsync(new NavigationPage(new LargeImageView(imagename, medid, Name)), false);
        }

        /// <summary>
        /// Medicine large image view (Regular)
        /// </summary>
        public async void MedicineRegImage(int id)
        {
            // Same flow as OldMedicineRegImage, but it reads the active regular medicine table
            // into MedicineDetailsByID and tags the view "Medicine".
            MedicineDetailsByID = await PatientsinfoDBServices.GetMedicinesByRegID(id);
            if (MedicineDetailsByID.Count > 0)
            {
                if (MedicineDetailsByID[0].MedicineImageName != "")
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = MedicineDetailsByID[0].LocalFilePath;
                    NavigationName = "";
                    string Name = "Medicine";
                    string MedImageName = MedicineDetailsByID[0].MedicineImageName;
                    int MedicineID = MedicineDetailsByID[0].Id;
                    ApiConstants.UserID = MedicineDetailsByID[0].UserId;
                    MedicineLargeImage(MedImageName, MedicineID, Name);
                }
            }
        }

        /// <summary>
        /// Medicine large image view (SOS/PRN)
        /// </summary>
        public async void MedicineSOSImage(int id)
        {
            // Active SOS counterpart of MedicineRegImage: it loads by SOS ID and tags the large
            // view "Medicine".
            MedicineDetailsByID = await PatientsinfoDBServices.GetMedicinesBySoSID(id);
            if (MedicineDetailsByID.Count > 0)
            {
                if (MedicineDetailsByID[0].MedicineImageName != "")
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = MedicineDetailsByID[0].LocalFilePath;
                    NavigationName = "";
                    string Name = "Medicine";
                    string MedImageName = MedicineDetailsByID[0].MedicineImageName;
                    int MedicineID = MedicineDetailsByID[0].Id;
                    ApiConstants.UserID = MedicineDetailsByID[0].UserId;
                    MedicineLargeImage(MedImageName, MedicineID, Name);
                }
            }
        }

        /// <summary>
        /// Inactive Medicine large image view (SOS/PRN)
        /// </summary>
        public async void OldMedicineSOSImage(int id)
        {
            // Inactive SOS counterpart of OldMedicineRegImage: it loads by SOS ID into
            // OldMedicineDetailsByID, tags the view "OldMedicine", and does nothing unless the
            // first record names an image.
            OldMedicineDetailsByID = await PatientsinfoDBServices.GetOldMedicinesBySoSID(id);
            if (OldMedicineDetailsByID.Count > 0)
            {
                if (OldMedicineDetailsByID[0].MedicineImageName != "")
                {
                    imv_medicineimage.IsEnabled = true;
                    imv_medicineimage.Source = OldMedicineDetailsByID[0].LocalFilePath;
                    NavigationName = "";
                    string Name = "OldMedicine";
                    string MedImageName = OldMedicineDetailsByID[0].MedicineImageName;
                    int MedicineID = OldMedicineDetailsByID[0].Id;
                    ApiConstants.UserID = OldMedicineDetailsByID[0].UserId;
                    MedicineLargeImage(MedImageName, MedicineID, Name);
                }
            }
        }
    }
}

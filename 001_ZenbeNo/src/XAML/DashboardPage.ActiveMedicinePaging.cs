/*
 * Shows the patient's medicines as a paged list of five, with a left and a right arrow to move one
 * page back or forward. Both handlers reload the full list from the local database, sort it, set
 * status labels, cut out one window with Skip/Take and show it in lv_mediList. They share two
 * counters in ApiConstants: MedCount is the zero-based start of the shown page and AcInMedCount is
 * its exclusive end. Each handler reads the counters left by the last page shown, so those
 * counters must be set before either is called. After the page is shown, one item is selected and
 * its details are bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenbeNo.Services.DataBase.DBServices;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Messaging;
using Plugin.CrossPlacePicker;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.PCLUtils;
using System.ComponentModel;
using Plugin.Connectivity;
using ZenbeNo.Services;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Moves one page back. It needs ApiConstants.MedCount to hold the start of the page now
        /// shown. Being async void, callers can't await it, so every error is caught inside and
        /// only the busy flag is reset.
        /// </summary>
        public async void GotoActMedleft()
        {
            try
            {
                // Sets the backing field and then raises the change for IsBusy_v, so anything
                // bound to the busy indicator updates.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // Loads the whole medicine list again each time, so a page is always cut from
                // current data and not from a cached copy.
                MedicineDetails = await PatientsinfoDBServices.GetPatientLatesMedicines(UserID);
                
                if (MedicineDetails.Count > 0)
                {
                    lv_medinactList.IsVisible = false;

                    gri_inactmed.IsVisible = false;
                    // Clears both lists with an empty list before the new page is assigned below.
                    List<patientmedicineslist> plist = new List<patientmedicineslist>();
                    lv_medinactList.ItemsSource = plist;
                    lv_mediList.ItemsSource = plist;
                    lv_mediList.IsVisible = true;
                    lv_mediList.IsEnabled = true;
                    fr_mediview.IsVisible = true;
                    gri_actmed.IsVisible = true;
                    // Sorts by Id from highest to lowest, with StatusID breaking ties. Page
                    // windows are counted on this order, so both handlers must sort the same way.
                    MedicineDetails = MedicineDetails.OrderByDescending(x => x.Id).ThenByDescending(x => x.StatusID).ToList();
                    foreach (patientmedicineslist p in MedicineDetails)
                    {
                        // Status 3 is shown as "Discontinued" and status 6 as "Changed", and
                        // MedStatus is set for both. Any other status gets an empty label and
                        // MedStatus false.
                        if (p.StatusID == 3)
                        {
                            p.Statusname = "Discontinued";
                            p.MedStatus = true;
                        }
                        else if (p.StatusID == 6)
                        {
                            p.Statusname = "Changed";
                            p.MedStatus = true;
                        }
                        else
                        {
                            p.Statusname = "";
                            p.MedStatus = false;
                        }
                    }

                    // Steps the page start back by five. For example, with MedCount at 10 it
                    // becomes 5.
                    ApiConstants.MedCount = ApiConstants.MedCount - 5;

                    List<patientmedicineslist> MedDetail = new List<patientmedicineslist>();
                    try
                    {
                        // Takes up to five items from the new start. With MedCount 5 and 12 items,
                        // this gives the items at indexes 5 to 9.
                        MedDetail = MedicineDetails.Skip(ApiConstants.MedCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        MedDetail = MedicineDetails;
                    }

                    // The exclusive end of the page is its start plus the number of items taken.
                    // With start 5 and 5 items the end is 10, which the right arrow later uses as
                    // its next start.
                    ApiConstants.AcInMedCount = ApiConstants.MedCount + MedDetail.Count;
                    // Shows a one-based range. A start of 5 and an end of 10 is shown as "6-10".
                    lbl_mednumber.Text = (ApiConstants.MedCount+1).ToString() + "-" + ApiConstants.AcInMedCount.ToString();

                    // The left arrow is hidden on the first page, which starts at 0. The right
                    // arrow stays visible, since moving back always leaves a later page.
                    if (ApiConstants.MedCount == 0)
                    {
                        imv_medleft.IsVisible = false;
                        imv_medright.IsVisible = true;
                    }
                    else
                    {
                        imv_medleft.IsVisible = true;
                        imv_medright.IsVisible = true;
                    }


                    // Each row gets 95 units, 80 for the row and 15 for spacing. A full page of 5
                    // asks for 475.
                    lv_mediList.HeightRequest = (MedDetail.Count * 80)+ (MedDetail.Count * 15);
                    lv_mediList.ItemsSource = MedDetail;

                    // A selected regular prescription (MedicineRxID) wins over a selected SOS one
                    // (MedicineSosID). If that id isn't on this page, the first item of the page
                    // is selected.
                    if (MedicineRxID > 0)
                    {
                        var SelectRxMedicinedetails = MedDetail.Where(x => x.MyRxRegularId == MedicineRxID).ToList();
                        if (SelectRxMedicinedetails.Count > 0)
                        {
                            int rxid = SelectRxMedicinedetails[0].MyRxRegularId;
                            lv_mediList.SelectedItem = SelectRxMedicinedetails?.FirstOrDefault();
                            BindMedicineRegDetails(rxid);
                        }
                        else
                        {
                            // The fallback binds the first item's regular id even if that item
                            // only has an SOS id.
                            int rxidnew = MedDetail[0].MyRxRegularId;
                            lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                            BindMedicineRegDetails(rxidnew);
                        }
                    }
                    else if (MedicineSosID > 0)
                    {
                        // Same matching as above, but on MyRxSosId.
                        var SelectSosMedicinedetails = MedDetail.Where(x => x.MyRxSosId == MedicineSosID).ToList();
                        if (SelectSosMedicinedetails.Count > 0)
                        {
                            int mysosid = SelectSosMedicinedetails[0].MyRxSosId;
                            lv_mediList.SelectedItem = SelectSosMedicinedetails?.FirstOrDefault();
                            BindMedicineSosDetails(mysosid);
                        }
                        else
                        {
                            int mysosid = MedDetail[0].MyRxSosId;
                            lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                            BindMedicineSosDetails(mysosid);
                        }

                    }
                    else
                    {
                        // With no id already chosen, both branches pick the first item. They use
                        // its regular id if it is positive, otherwise its SOS id, and if neither
                        // is positive nothing is selected.
                        if (ApiConstants.PatientDBRefresh == 6)
                        {
                            // An empty page makes MedDetail[0] throw, and the outer catch then
                            // only clears the busy flag.
                            if (MedDetail[0].MyRxRegularId > 0)
                            {
                                int mypatientdbrefreshid = MedDetail[0].MyRxRegularId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineRegDetails(mypatientdbrefreshid);
                            }
                            else if (MedDetail[0].MyRxSosId > 0)
                            {
                                int mypatientdbrefreshid = MedDetail[0].MyRxSosId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineSosDetails(mypatientdbrefreshid);
                            }
                        }
                        else
                        {
                            if (MedDetail[0].MyRxRegularId > 0)
                            {
                                int myrxregid = MedDetail[0].MyRxRegularId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineRegDetails(myrxregid);
                            }
                            else if (MedDetail[0].MyRxSosId > 0)
                            {
                                int myrxsosid = MedDetail[0].MyRxSosId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineSosDetails(myrxsosid);
                            }
                        }

                    }
                    // Removing the handler before adding it keeps Medicine_Selected attached just
                    // once, however often the page changes.
                    lv_mediList.ItemSelected -= Medicine_Selected;
                    lv_mediList.ItemSelected += Medicine_Selected;
                }
                else
                {
                    // With no medicines at all, the active and inactive sections and the frame are
                    // hidden. The list is bound to an empty list.
                    lv_medinactList.IsVisible = false;
                    
                    gri_inactmed.IsVisible = false;
                    gri_actmed.IsVisible = false;
                    lv_mediList.IsVisible = true;
                    fr_mediview.IsVisible = false;
                    MedicineDetails = new List<patientmedicineslist>();

                    lv_mediList.ItemsSource = MedicineDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // The message is read but not kept. Resetting the busy flag here keeps the
                // indicator from staying on after a failure.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        /// <summary>
        /// Moves one page forward. It needs ApiConstants.AcInMedCount to hold the exclusive end of
        /// the page now shown. Apart from the window and arrow logic, it matches the left handler.
        /// </summary>
        public async void GotoActMedRight()
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                MedicineDetails = await PatientsinfoDBServices.GetPatientLatesMedicines(UserID);
                if (MedicineDetails.Count > 0)
                {
                    lv_medinactList.IsVisible = false;
                   
                    gri_inactmed.IsVisible = false;
                    List<patientmedicineslist> plist = new List<patientmedicineslist>();
                    lv_medinactList.ItemsSource = plist;
                    lv_mediList.ItemsSource = plist;
                    lv_mediList.IsVisible = true;
                    lv_mediList.IsEnabled = true;
                    fr_mediview.IsVisible = true;
                    gri_actmed.IsVisible = true;
                    MedicineDetails = MedicineDetails.OrderByDescending(x => x.Id).ThenByDescending(x => x.StatusID).ToList();
                    foreach (patientmedicineslist p in MedicineDetails)
                    {
                        if (p.StatusID == 3)
                        {
                            p.Statusname = "Discontinued";
                            p.MedStatus = true;
                        }
                        else if (p.StatusID == 6)
                        {
                            p.Statusname = "Changed";
                            p.MedStatus = true;
                        }
                        else
                        {
                            p.Statusname = "";
                            p.MedStatus = false;
                        }
                    }

                    // The end of the current page becomes the start of the next one. For example,
                    // an end of 10 becomes a start of 10.
                    ApiConstants.MedCount = ApiConstants.AcInMedCount;

                    List<patientmedicineslist> MedDetail = new List<patientmedicineslist>();
                    try
                    {
                        // Skips to the new start and takes up to five. With 12 items and a start
                        // of 10, only 2 are left.
                        MedDetail = MedicineDetails.Skip(ApiConstants.AcInMedCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        MedDetail = MedicineDetails;
                    }
                    // The new end is the start plus the items taken. A start of 10 plus 2 items
                    // gives 12, and the label then reads "11-12".
                    ApiConstants.AcInMedCount = ApiConstants.MedCount + MedDetail.Count;
                    lbl_mednumber.Text = (ApiConstants.MedCount + 1).ToString() + "-" + ApiConstants.AcInMedCount.ToString();

                    // The right arrow is hidden once the page end reaches the total count, for
                    // example 12 of 12. The left arrow stays, since moving forward always leaves
                    // an earlier page.
                    if (ApiConstants.AcInMedCount == MedicineDetails.Count)
                    {
                        imv_medleft.IsVisible = true;
                        imv_medright.IsVisible = false;
                    }
                    else
                    {
                        imv_medleft.IsVisible = true;
                        imv_medright.IsVisible = true;
                    }

                    lv_mediList.HeightRequest = (MedDetail.Count * 80) + (MedDetail.Count * 15);
                    lv_mediList.ItemsSource = MedDetail;
                    // Selection follows the same order as the left handler: the regular id first,
                    // then the SOS id, then the first item of the page.
                    if (MedicineRxID > 0)
                    {
                        var SelectRxMedicinedetails = MedDetail.Where(x => x.MyRxRegularId == MedicineRxID).ToList();
                        if (SelectRxMedicinedetails.Count > 0)
                        {
                            int rxid = SelectRxMedicinedetails[0].MyRxRegularId;
                            lv_mediList.SelectedItem = SelectRxMedicinedetails?.FirstOrDefault();
                            BindMedicineRegDetails(rxid);
                        }
                        else
                        {
                            int rxidnew = MedDetail[0].MyRxRegularId;
                            lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                            BindMedicineRegDetails(rxidnew);
                        }
                    }
                    else if (MedicineSosID > 0)
                    {
                        var SelectSosMedicinedetails = MedDetail.Where(x => x.MyRxSosId == MedicineSosID).ToList();
                        if (SelectSosMedicinedetails.Count > 0)
                        {
                            int mysosid = SelectSosMedicinedetails[0].MyRxSosId;
                            lv_mediList.SelectedItem = SelectSosMedicinedetails?.FirstOrDefault();
                            BindMedicineSosDetails(mysosid);
                        }
                        else
                        {
                            int mysosid = MedDetail[0].MyRxSosId;
                            lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                            BindMedicineSosDetails(mysosid);
                        }

                    }
                    else
                    {
                        // As in the left handler, both branches here do the same thing with the
                        // first item of the page.
                        if (ApiConstants.PatientDBRefresh == 6)
                        {
                            if (MedDetail[0].MyRxRegularId > 0)
                            {
                                int mypatientdbrefreshid = MedDetail[0].MyRxRegularId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineRegDetails(mypatientdbrefreshid);
                            }
                            else if (MedDetail[0].MyRxSosId > 0)
                            {
                                int mypatientdbrefreshid = MedDetail[0].MyRxSosId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineSosDetails(mypatientdbrefreshid);
                            }
                        }
                        else
                        {
                            if (MedDetail[0].MyRxRegularId > 0)
                            {
                                int myrxregid = MedDetail[0].MyRxRegularId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineRegDetails(myrxregid);
                            }
                            else if (MedDetail[0].MyRxSosId > 0)
                            {
                                int myrxsosid = MedDetail[0].MyRxSosId;
                                lv_mediList.SelectedItem = MedDetail?.FirstOrDefault();
                                BindMedicineSosDetails(myrxsosid);
                            }
                        }

                    }
                    // Kept to a single subscription, as in the left handler.
                    lv_mediList.ItemSelected -= Medicine_Selected;
                    lv_mediList.ItemSelected += Medicine_Selected;
                }
                else
                {
                    // The empty case resets the view in the same way as the left handler.
                    lv_medinactList.IsVisible = false;
                   
                    gri_inactmed.IsVisible = false;
                    gri_actmed.IsVisible = false;
                    lv_mediList.IsVisible = true;
                    fr_mediview.IsVisible = false;
                    MedicineDetails = new List<patientmedicineslist>();

                    lv_mediList.ItemsSource = MedicineDetails;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Any failure, including an empty page reaching MedDetail[0], ends here with the
                // busy flag cleared.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
    }
}

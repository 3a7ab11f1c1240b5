/*
 * Loads a patient's prescriptions from the local database and shows them five at a time, in one
 * list view for inactive prescriptions and another for active ones. Each method raises a busy flag
 * and fetches the full list. It then sorts the list newest first, picks one page, selects a row
 * and calls BindPrescriptionDetails for that row's MyMedicineId. Paging state is shared through
 * PCLUtils.ApiConstants: PreCount holds the start of the shown range and AcInPreCount its end. The
 * left and right methods read both values and rewrite them, so an earlier call must already have
 * set them.
 */
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using PCLStorage;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage
    {
        /// <summary>
        /// Being async void, callers cannot await this method, so every exception is caught inside
        /// and only resets the busy flag. The id is passed straight to GetInActivePrescriptions.
        /// </summary>
        public async void GetInActivePrescFromDb(int id)
        {
            try
            {
                // The flag is set on the field and then announced under the property name IsBusy_v
                // so bound indicators update. It is cleared on every exit path, including the
                // catch.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                InActivePrescriptions = await PatientsinfoDBServices.GetInActivePrescriptions(id);
                if (InActivePrescriptions.Count > 0)
                {
                    lv_activepres.IsVisible = false;
                    // Both lists get the same empty list before the real page is bound, so rows
                    // from the previously shown view cannot linger in either list.
                    List<patientprescriptionlist> mn = new List<patientprescriptionlist>();
                    lv_inactivepres.ItemsSource = mn;
                    lv_activepres.ItemsSource = mn;
                    lv_inactivepres.IsVisible = true;
                    lv_inactivepres.IsEnabled = true;
                    gri_actipres.IsVisible = false;
                    gri_archpre.IsVisible = true;
                    try
                    {
                        // ParseExact throws a FormatException for any row whose date does not
                        // match, and ToList evaluates every key. So one slash-written date makes
                        // this attempt fail and falls to the slash format below. A list mixing
                        // both formats fails both attempts and ends up ordered by MyMedicineId
                        // alone. A null provider means the current culture is used.
                        InActivePrescriptions = InActivePrescriptions.OrderByDescending
                            (x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null))
                            .ThenByDescending(x => x.MyMedicineId).ToList();
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            InActivePrescriptions = InActivePrescriptions.OrderByDescending
                           (x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null))
                           .ThenByDescending(x => x.MyMedicineId).ToList();
                        }
                        catch (Exception ex1)
                        {
                            InActivePrescriptions = InActivePrescriptions
                           .OrderByDescending(x => x.MyMedicineId).ToList();
                        }

                    }

                    int medID = 0;
                    fr_prescview.IsVisible = true;

                    // The first page is always shown, so the left arrow is hidden. The right arrow
                    // appears only when rows remain past the first five.
                    if (InActivePrescriptions.Count > 5)
                    {
                        imv_preachleft.IsVisible = false;
                        imv_prearcright.IsVisible = true;
                    }
                    else
                    {
                        imv_preachleft.IsVisible = false;
                        imv_prearcright.IsVisible = false;
                    }

                    List<patientprescriptionlist> shownPrescriptions = new List<patientprescriptionlist>();
                    try
                    {
                        // Take(5) on a shorter list returns all of it, so 3 rows give a 3-row
                        // page.
                        shownPrescriptions = InActivePrescriptions.Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        shownPrescriptions = InActivePrescriptions;
                    }

                    // These counters drive the paging label. With 7 rows the page holds 5 and the
                    // label reads "1-5"; with 3 rows it reads "1-3".
                    PCLUtils.ApiConstants.PreCount = 1;
                    PCLUtils.ApiConstants.AcInPreCount = shownPrescriptions.Count;
                    lbl_arcprenumber.Text = "1-" + PCLUtils.ApiConstants.AcInPreCount;

                    // Each row is given 100 units, 90 plus 10, so a full page of 5 rows requests
                    // 500.
                    lv_inactivepres.HeightRequest = (shownPrescriptions.Count * 90) + (shownPrescriptions.Count * 10);
                    lv_inactivepres.ItemsSource = shownPrescriptions;
                    // When a prescription id is already set, that prescription stays selected if
                    // it falls on this page. Otherwise the first row is chosen. Indexing [0]
                    // cannot fail here because the list has at least one row in this branch.
                    if (PrescriptionID > 0)
                    {
                        List<patientprescriptionlist> matchingPrescriptions = shownPrescriptions.Where(x => x.MyMedicineId == PrescriptionID).ToList();
                        if (matchingPrescriptions.Count > 0)
                        {
                            medID = matchingPrescriptions[0].MyMedicineId;

                            PCLUtils.ApiConstants.PrescriptionID = matchingPrescriptions[0].MyMedicineId;
                            lv_inactivepres.SelectedItem = matchingPrescriptions?.FirstOrDefault();
                        }
                        else
                        {
                            medID = shownPrescriptions[0].MyMedicineId;
                            PCLUtils.ApiConstants.PrescriptionID = medID;
                            lv_inactivepres.SelectedItem = shownPrescriptions?.FirstOrDefault();
                        }
                    }
                    else
                    {
                        medID = shownPrescriptions[0].MyMedicineId;
                        PCLUtils.ApiConstants.PrescriptionID = medID;
                        lv_inactivepres.SelectedItem = shownPrescriptions?.FirstOrDefault();
                    }

                    // Details are bound explicitly because on a first call the selection above is
                    // set before the handler is attached. On later calls the handler is already
                    // attached and may bind as well.
                    BindPrescriptionDetails(medID);

                    // Removing before adding keeps exactly one subscription, however many times
                    // this method runs.
                    lv_inactivepres.ItemSelected -= InActivePres_Selected;
                    lv_inactivepres.ItemSelected += InActivePres_Selected;
                }
                else
                {
                        // With no inactive prescriptions, both paging grids and the details frame
                        // are hidden. An empty inactive list is left visible.
                        gri_actipres.IsVisible = false;
                        gri_archpre.IsVisible = false;
                        lv_activepres.IsVisible = false;
                        fr_prescview.IsVisible = false;
                        lv_inactivepres.IsVisible = true;
                        lv_inactivepres.IsEnabled = true;
                        InActivePrescriptions = new List<patientprescriptionlist>();
                        lv_inactivepres.ItemsSource = InActivePrescriptions;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // The message is read and discarded; the only recovery is clearing the busy flag
                // so the indicator does not stay on.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Runs whenever the selected row changes. A null selection, as on deselect, is ignored.
        /// Otherwise the row's id becomes the shared PrescriptionID and its details are bound.
        /// </summary>
        void InActivePres_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            patientprescriptionlist msg = e.SelectedItem as patientprescriptionlist;
            if (e.SelectedItem != null)
            {
                int medID = msg.MyMedicineId;
                PCLUtils.ApiConstants.PrescriptionID = msg.MyMedicineId;
                BindPrescriptionDetails(medID);
            }
        }

        #region Pagenavigation
        /// <summary>
        /// Refetches and re-sorts the full active list for UserID on each press, then steps one
        /// page back. Example: showing 6-10 (PreCount 5, AcInPreCount 10) gives PreCount 0,
        /// Skip(0).Take(5), AcInPreCount 5, label "1-5", and the left arrow hidden.
        /// </summary>
        public async void GotoActPreleft()
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ActivePrescriptions = await PatientsinfoDBServices.GetActivePrescriptions(UserID);
                if (ActivePrescriptions.Count > 0)
                {
                    lv_inactivepres.IsVisible = false;
                    lv_activepres.IsVisible = true;
                    lv_activepres.IsEnabled = true;

                    List<patientprescriptionlist> di = new List<patientprescriptionlist>();
                    lv_inactivepres.ItemsSource = di;
                    lv_activepres.ItemsSource = di;

                    gri_actipres.IsVisible = true;
                    gri_archpre.IsVisible = false;
                    try
                    {
                        // Same three-step sort as the inactive list: dashed dates, then slashed
                        // dates, then MyMedicineId only.
                        ActivePrescriptions = ActivePrescriptions.OrderByDescending
                            (x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null))
                            .ThenByDescending(x => x.MyMedicineId).ToList();
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            ActivePrescriptions = ActivePrescriptions.OrderByDescending
                           (x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null))
                           .ThenByDescending(x => x.MyMedicineId).ToList();
                        }
                        catch (Exception ex2)
                        {
                            ActivePrescriptions = ActivePrescriptions
                           .OrderByDescending(x => x.MyMedicineId).ToList();
                        }
                      
                    }

                    int medID = 0;
                    fr_prescview.IsVisible = true;
                    // This step assumes PreCount is at least 5, which holds while the left arrow
                    // is shown only off the first page. LINQ's Skip treats a negative count as
                    // zero.
                    PCLUtils.ApiConstants.PreCount -= 5;
                    List<patientprescriptionlist> shownPrescriptions = new List<patientprescriptionlist>();
                    try
                    {
                        shownPrescriptions = ActivePrescriptions.Skip(PCLUtils.ApiConstants.PreCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        shownPrescriptions = ActivePrescriptions;
                    }
                    // The end of the range is the start plus however many rows the page actually
                    // holds. The label shows the start as 1-based.
                    PCLUtils.ApiConstants.AcInPreCount = PCLUtils.ApiConstants.PreCount + shownPrescriptions.Count;
                    lbl_prenumber.Text = (PCLUtils.ApiConstants.PreCount + 1) + "-" + PCLUtils.ApiConstants.AcInPreCount;
                    // Going back always leaves rows after this page, so the right arrow stays
                    // visible. The left arrow hides only at the first page.
                    if (PCLUtils.ApiConstants.PreCount == 0)
                    {
                        imv_preleft.IsVisible = false;
                        imv_preright.IsVisible = true;
                    }
                    else
                    {
                        imv_preleft.IsVisible = true;
                        imv_preright.IsVisible = true;
                    }

                    lv_activepres.HeightRequest = (shownPrescriptions.Count * 90) + (shownPrescriptions.Count * 10);
                    lv_activepres.ItemsSource = shownPrescriptions;
                    // If the page is empty, medID stays 0 and BindPrescriptionDetails receives 0.
                    if (shownPrescriptions.Count > 0)
                    {
                        medID = shownPrescriptions[0].MyMedicineId;
                        PCLUtils.ApiConstants.PrescriptionID = medID;
                        lv_activepres.SelectedItem = shownPrescriptions?.FirstOrDefault();
                    }

                    BindPrescriptionDetails(medID);

                    lv_activepres.ItemSelected -= ActivePresc_Selected;
                    lv_activepres.ItemSelected += ActivePresc_Selected;
                }
                else
                {
                    // With no active prescriptions, the empty active list is shown and the paging
                    // grids and details frame are hidden.
                    gri_actipres.IsVisible = false;
                    gri_archpre.IsVisible = false;
                    lv_inactivepres.IsVisible = false;
                    fr_prescview.IsVisible = false;
                    lv_activepres.IsVisible = true;
                    lv_activepres.IsEnabled = true;
                    ActivePrescriptions = new List<patientprescriptionlist>();
                    lv_activepres.ItemsSource = ActivePrescriptions;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Exception details are dropped; only the busy flag is reset.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Moves one page forward through the active list, refetched and re-sorted each time.
        /// Example with 12 rows while showing 1-5: PreCount becomes 5, Skip(5).Take(5) gives 5
        /// rows, and the label reads "6-10". The next press gives PreCount 10 and 2 rows.
        /// AcInPreCount then becomes 12, which equals the count, so the right arrow hides.
        /// </summary>
        public async void GotoActPreRight()
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                ActivePrescriptions = await PatientsinfoDBServices.GetActivePrescriptions(UserID);
                if (ActivePrescriptions.Count > 0)
                {
                    lv_inactivepres.IsVisible = false;

                    List<patientprescriptionlist> dh = new List<patientprescriptionlist>();
                    lv_inactivepres.ItemsSource = dh;
                    lv_activepres.ItemsSource = dh;

                    lv_activepres.IsVisible = true;
                    lv_activepres.IsEnabled = true;

                    gri_actipres.IsVisible = true;
                    gri_archpre.IsVisible = false;

                    try
                    {
                        ActivePrescriptions = ActivePrescriptions.OrderByDescending
                            (x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null))
                            .ThenByDescending(x => x.MyMedicineId).ToList();
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            ActivePrescriptions = ActivePrescriptions.OrderByDescending
                           (x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null))
                           .ThenByDescending(x => x.MyMedicineId).ToList();
                        }
                        catch (Exception ex2)
                        {
                            ActivePrescriptions = ActivePrescriptions
                           .OrderByDescending(x => x.MyMedicineId).ToList();
                        }
                       
                    }

                    int medID = 0;
                    fr_prescview.IsVisible = true;
                    // The old end becomes the new start. This must happen before AcInPreCount is
                    // overwritten below, or the start would be lost.
                    PCLUtils.ApiConstants.PreCount = PCLUtils.ApiConstants.AcInPreCount;
                    List<patientprescriptionlist> shownPrescriptions = new List<patientprescriptionlist>();
                    try
                    {
                        // Skipping by AcInPreCount is the same as skipping by the just-assigned
                        // PreCount.
                        shownPrescriptions = ActivePrescriptions.Skip(PCLUtils.ApiConstants.AcInPreCount).Take(5).ToList();
                    }
                    catch (Exception ex)
                    {
                        shownPrescriptions = ActivePrescriptions;
                    }

                    PCLUtils.ApiConstants.AcInPreCount = PCLUtils.ApiConstants.PreCount + shownPrescriptions.Count;
                    lbl_prenumber.Text = (PCLUtils.ApiConstants.PreCount + 1) + "-" + PCLUtils.ApiConstants.AcInPreCount;

                    // The right arrow hides once the shown range reaches the last row. The left
                    // arrow is always shown after moving forward.
                    if (PCLUtils.ApiConstants.AcInPreCount == ActivePrescriptions.Count)
                    {
                        imv_preleft.IsVisible = true;
                        imv_preright.IsVisible = false;
                    }
                    else
                    {
                        imv_preleft.IsVisible = true;
                        imv_preright.IsVisible = true;
                    }

                    // Height follows the page's actual row count, so a short last page shrinks the
                    // list.
                    lv_activepres.HeightRequest = (shownPrescriptions.Count * 90) + (shownPrescriptions.Count * 10);
                    lv_activepres.ItemsSource = shownPrescriptions;
                    // An empty page leaves medID at 0, which is still passed to
                    // BindPrescriptionDetails.
                    if (shownPrescriptions.Count > 0)
                    {
                        medID = shownPrescriptions[0].MyMedicineId;
                        PCLUtils.ApiConstants.PrescriptionID = medID;
                        lv_activepres.SelectedItem = shownPrescriptions?.FirstOrDefault();
                    }

                    BindPrescriptionDetails(medID);

                    // Unsubscribing first prevents a duplicate handler, since this method runs on
                    // every forward press.
                    lv_activepres.ItemSelected -= ActivePresc_Selected;
                    lv_activepres.ItemSelected += ActivePresc_Selected;
                }
                else
                {
                    gri_actipres.IsVisible = false;
                    gri_archpre.IsVisible = false;
                    lv_inactivepres.IsVisible = false;
                    fr_prescview.IsVisible = false;
                    lv_activepres.IsVisible = true;
                    lv_activepres.IsEnabled = true;
                    ActivePrescriptions = new List<patientprescriptionlist>();
                    lv_activepres.ItemsSource = ActivePrescriptions;
                }
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // Only the busy flag is reset here; any paging counters changed before the failure
                // keep their new values.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }
        #endregion
    }
}

/*
 * Handles selecting prescriptions, medicines and reports on this page and commits the selections
 * to lists shared through static members of ApiConstants. The switch handlers add items to and
 * remove them from the page's PreCheckedList and MedCheckedList, capping each below six. When a
 * list reaches exactly five items, the handlers reload or re-flag rows so that further choices are
 * disabled or re-enabled. The Add buttons merge the page's list into the matching
 * ApiConstants.FAI*CheckList, skipping duplicates by id. If the merged total stays under six, they
 * set ApiConstants.FAINavig, pop two modal pages and push a fresh AddFinanInvePage; otherwise they
 * roll back the merge and show an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class FAIRepPreMedPage : ContentPage
	{
        /// <summary>
        /// Reloads the active prescriptions for UserID and marks those held in PreCheckedList as
        /// checked. Every other row is unchecked and disabled, so after this runs at five
        /// selections no further prescription can be switched on. The objitem argument is not read.
        /// </summary>
        public async void GetPrescriptionList(patientprescriptionlist objitem)
        {
            ActivePrescriptions = await PatientsinfoDBServices.GetActivePrescriptions(UserID);
            foreach (var item in ActivePrescriptions)
            {
                if (PreCheckedList.Any(x => x.MyMedicineId == item.MyMedicineId))
                {
                    item.IsChecked = true;
                     }
                else
                {
                    item.IsChecked = false;
                    item.IsEnabled = false;
                }
            }
                  try
            {
                // Sorts by newest date first, then by highest MyMedicineId within the same date.
                // ParseExact throws if any DateFormat does not match "dd/MM/yyyy". Because ToList
                // evaluates the whole sort, a single such row sends the entire list to the id-only
                // ordering in the catch block.
                ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => DateTime.ParseExact(x.DateFormat, "dd/MM/yyyy", null)).ThenByDescending(x => x.MyMedicineId).ToList();
            }
            catch(Exception er)
            {
             string message   = er.Message;
                ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => x.MyMedicineId).ToList();
            }
            lv_prescrList.ItemsSource = ActivePrescriptions;
            // Removing the handler before adding it keeps exactly one ActivePresc_Selected
            // subscription, even though this method can run many times on the same list.
            lv_prescrList.ItemSelected -= ActivePresc_Selected;
            lv_prescrList.ItemSelected += ActivePresc_Selected;
        }
        /// <summary>
        /// Does the same reload and sort as GetPrescriptionList, but re-enables the unchecked rows.
        /// It runs after a prescription is switched off, so the remaining rows become selectable
        /// again. Checked rows keep whatever IsEnabled value they already had.
        /// </summary>
        public async void GetEnPrescriptionList(patientprescriptionlist objitem)
        {
            ActivePrescriptions = await PatientsinfoDBServices.GetActivePrescriptions(UserID);
            foreach (var item in ActivePrescriptions)
            {
                if (PreCheckedList.Any(x => x.MyMedicineId == item.MyMedicineId))
                {
                    item.IsChecked = true;
                }
                else
                {
                    item.IsChecked = false;
                    item.IsEnabled = true;                    
                }
            }
                 try
            {
                ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => DateTime.ParseExact(x.DateFormat, "dd/MM/yyyy", null)).ThenByDescending(x => x.MyMedicineId).ToList();
            }
            catch (Exception er)
            {
                string message = er.Message;
                ActivePrescriptions = ActivePrescriptions.OrderByDescending(x => x.MyMedicineId).ToList();
            }
            lv_prescrList.ItemsSource = ActivePrescriptions;
            lv_prescrList.ItemSelected -= ActivePresc_Selected;
            lv_prescrList.ItemSelected += ActivePresc_Selected;
        }
        /// <summary>
        /// Runs when the fifth medicine is checked. For each entry in the static
        /// AddFinanInvePage.ActiveMedicines that shares objitem's MyRxSosId but has a different
        /// MyMedicineId, it re-enables objitem, clears isasrx and removes objitem's entry from
        /// ApiConstants.FAIMedCheckList. GetENMedicineList then recomputes the flags.
        /// </summary>
        public async void GetMedicineList(patientmedicineslist objitem)
        {
                foreach (var item in AddFinanInvePage.ActiveMedicines)
                {
                        if (item.MyRxSosId == objitem.MyRxSosId)
                        {
                            if (item.MyMedicineId != objitem.MyMedicineId)
                            {
                                objitem.IsEnabled = true;
                                objitem.isasrx = false;
                                
                                    // The key used to find the shared entry is MyRxRegularId when
                                    // it is positive and MyRxSosId otherwise. This is the same
                                    // rule that OnMedToggleClicked and OnMedAddClicked use.
                                    if (objitem.MyRxRegularId > 0)
                                    {
                                        var existingItem = ApiConstants.FAIMedCheckList.FirstOrDefault(c => c.MyRxRegularId == objitem.MyRxRegularId);
                                        if (existingItem != null)
                                            ApiConstants.FAIMedCheckList.Remove(existingItem);
                                    }
                                    else
                                    {
                                        var existingItem = ApiConstants.FAIMedCheckList.FirstOrDefault(c => c.MyRxSosId == objitem.MyRxSosId);
                                        if (existingItem != null)
                                            ApiConstants.FAIMedCheckList.Remove(existingItem);
                                    }

                                
                            }
                        }
                    
                }

                GetENMedicineList(objitem);
            
        }
        /// <summary>
        /// Runs through Task.Run on a thread-pool thread. For each ActiveMedicines entry with
        /// objitem's MyRxSosId, it disables the entry if MedCheckedList holds a match and enables
        /// it otherwise; both branches clear isasrx. Callers do not wait for this to finish.
        /// </summary>
        public async void GetENMedicineList(patientmedicineslist objitem)
        {
            await Task.Run(() =>
            {
                foreach (var item in AddFinanInvePage.ActiveMedicines)
                {
                    if (item.MyRxSosId == objitem.MyRxSosId)
                    {
                        // A match on either id counts. For example, if objitem has MyRxRegularId
                        // 0, any checked item whose regular id is also 0 matches.
                        if(MedCheckedList.Any(x=>x.MyRxSosId == objitem.MyRxSosId || x.MyRxRegularId == objitem.MyRxRegularId))
                        {
                            item.isasrx = false;
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.IsEnabled = true;
                            item.isasrx = false;
                        }

                    }
                }
            });
        }
        /// <summary>
        /// Handles a prescription row's switch. The row item comes from the switch's
        /// BindingContext, and a context of any other type is ignored.
        /// </summary>
        private void OnPreToggleClicked(object sender, ToggledEventArgs e)
        {
            var tgl = (Switch)sender;

            try
            {
                patientprescriptionlist objitem = tgl.BindingContext as patientprescriptionlist;

                if (objitem != null)
                {
                    if (e.Value)
                    {
                        ISPresChecked = true;
                        // A new check is accepted while fewer than six items are held, and an item
                        // already present by MyMedicineId is not added again. When the count
                        // reaches exactly five, GetPrescriptionList locks the rows that are still
                        // unchecked.
                        if (PreCheckedList.Count < 6)
                        {
                            objitem.IsChecked = true;
                            if (!PreCheckedList.Any(c => c.MyMedicineId == objitem.MyMedicineId))
                            {
                                PreCheckedList.Add(objitem);
                                if (PreCheckedList.Count == 5)
                                {
                                    GetPrescriptionList(objitem);
                                }
                            }
                        }
                        else
                        {
                            if (e.Value == true)
                                objitem.IsChecked = false;
                            {
                                // Over the limit, the row's checked flag is reset and the
                                // maxfivepres alert is shown. DisplayAlert is not awaited, so the
                                // handler returns at once.
                                ISPresChecked = false;
                                DisplayAlert(AppResources.alert, AppResources.maxfivepres, AppResources.ok);

                            }
                        }
                    }
                    else
                    {
                        // Switching off removes the entries with this MyMedicineId.
                        // GetEnPrescriptionList then reloads the list and re-enables the unchecked
                        // rows.
                        objitem.IsChecked = false;
                        ISPresChecked = false;
                        for (int i = 0; i < PreCheckedList.Count; i++)
                        {
                            if (PreCheckedList[i].MyMedicineId == objitem.MyMedicineId)
                                PreCheckedList.RemoveAt(i);


                        }
                        GetEnPrescriptionList(objitem);
                    }
                }
            }
            catch (Exception er)
            {
                // Any exception is caught and only its message is kept in a local. The lists stay
                // in whatever state they reached before the failure.
                string message = er.Message;
            }

        }
        /// <summary>
        /// Handles a medicine row's switch. The identity of a row is MyRxRegularId when positive
        /// and MyRxSosId otherwise; the same key is used to add and to remove.
        /// </summary>
        private void OnMedToggleClicked(object sender, ToggledEventArgs e)
        {
            var tgl = (Switch)sender;

            try
            {
                patientmedicineslist objitem = tgl.BindingContext as patientmedicineslist;

                if (objitem != null)
                {
                    if (e.Value)
                    {
                        ISMedChecked = true;
                        if (MedCheckedList.Count < 6)
                        {
                            objitem.ischeck = true;
                            if (objitem.MyRxRegularId > 0)
                            {
                                if (!MedCheckedList.Any(c => c.MyRxRegularId == objitem.MyRxRegularId))
                                    MedCheckedList.Add(objitem);
                            }
                            else
                            {
                                if (!MedCheckedList.Any(c => c.MyRxSosId == objitem.MyRxSosId))
                                    MedCheckedList.Add(objitem); ;
                            }
                            // When the fifth medicine is added, GetMedicineList adjusts the
                            // entries that share this item's SOS id.
                            if (MedCheckedList.Count == 5)
                            {
                                GetMedicineList(objitem);
                            }
                        }
                        else
                        {
                            if (e.Value == true)
                                objitem.ischeck = false;
                            // Over the limit, ischeck is reset, ISMedChecked is cleared and the
                            // maxfivemed alert is shown.
                            objitem.ischeck = false;
                            ISMedChecked = false;
                            DisplayAlert(AppResources.alert, AppResources.maxfivemed, AppResources.ok);
                        }
                    }
                    else
                    {
                        objitem.ischeck = false;
                        ISMedChecked = false;
                        // Removal uses the same key choice as adding: regular id if positive,
                        // otherwise SOS id.
                        for (int i = 0; i < MedCheckedList.Count; i++)
                        {
                            if (objitem.MyRxRegularId > 0)
                            {
                                if (MedCheckedList[i].MyRxRegularId == objitem.MyRxRegularId)
                                    MedCheckedList.RemoveAt(i);
                            }
                            else
                            {
                                if (MedCheckedList[i].MyRxSosId == objitem.MyRxSosId)
                                    MedCheckedList.RemoveAt(i);
                            }                               

                        }
                        // Recomputes the enabled flags of the ActiveMedicines entries that share
                        // this SOS id.
                        GetENMedicineList(objitem);
                    }
                }
            }
            catch (Exception er)
            {
                string message = er.Message;
            }

        }

        /// <summary>
        /// Commits MedCheckedList to ApiConstants.FAIMedCheckList, skipping duplicates by the
        /// regular-or-SOS key.
        /// </summary>
        private void OnMedAddClicked(object sender, EventArgs e)
        {
            if (MedCheckedList.Count > 0)
            {
                // prevCount is taken before merging because Add appends at the end. If the total
                // reaches six or more, removing items from the end until the count equals
                // prevCount restores the earlier contents. For example, with 3 held and 3 new
                // unique items the total is 6, so it is trimmed back to 3 and the alert is shown.
                int prevCount = ApiConstants.FAIMedCheckList.Count;
                foreach (var item in MedCheckedList)
                {
                    if (item.MyRxRegularId > 0)
                    {
                        if (!ApiConstants.FAIMedCheckList.Any(c => c.MyRxRegularId == item.MyRxRegularId))
                            ApiConstants.FAIMedCheckList.Add(item);
                    }
                    else
                    {
                        if (!ApiConstants.FAIMedCheckList.Any(c => c.MyRxSosId == item.MyRxSosId))
                            ApiConstants.FAIMedCheckList.Add(item);
                    }
                }
                if (ApiConstants.FAIMedCheckList.Count < 6)
                {
                    // FAINavig tells the next page which list changed. The two PopModalAsync calls
                    // are not awaited and close this page and the one beneath it. A new
                    // AddFinanInvePage is then pushed modally inside a NavigationPage without
                    // animation.
                    ApiConstants.FAINavig = "CheckedMedList";
                    NavigationName = "AddFinandInv";
                    Navigation.PopModalAsync();
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UserID, NavigationName)),false);
                }
                else
                {
                    while (ApiConstants.FAIMedCheckList.Count > prevCount)
                        ApiConstants.FAIMedCheckList.RemoveAt(ApiConstants.FAIMedCheckList.Count - 1);
                    DisplayAlert(AppResources.alert, AppResources.maxfivemed, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsselonemed, AppResources.ok);
            }
            
        }

        /// <summary>
        /// Uses the same commit-or-rollback steps for reports, with duplicates detected by
        /// ReportId. The limit is again a merged total below six.
        /// </summary>
        private void OnRepAddClicked(object sender, EventArgs e)
        {
            if (RepCheckedList.Count > 0)
            {
                int prevCount = ApiConstants.FAIRepCheckList.Count;
                foreach (var item in RepCheckedList)
                {
                    if (!ApiConstants.FAIRepCheckList.Any(c => c.ReportId == item.ReportId))
                        ApiConstants.FAIRepCheckList.Add(item);
                }

                if (ApiConstants.FAIRepCheckList.Count < 6)
                {
                    ApiConstants.FAINavig = "CheckedRepList";
                    NavigationName = "AddFinandInv";
                    Navigation.PopModalAsync();
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UserID, NavigationName)), false);
                }
                else
                {
                    while (ApiConstants.FAIRepCheckList.Count > prevCount)
                        ApiConstants.FAIRepCheckList.RemoveAt(ApiConstants.FAIRepCheckList.Count - 1);
                    DisplayAlert(AppResources.alert, AppResources.maxfivrep, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsselonerep, AppResources.ok);
            }
        }

        /// <summary>
        /// Uses the same commit-or-rollback steps for prescriptions, with duplicates detected by
        /// MyMedicineId and the maxfivepres alert when the limit is exceeded.
        /// </summary>
        private void OnPreAddClicked(object sender, EventArgs e)
        {
            if (PreCheckedList.Count > 0)
            {
                int prevCount = ApiConstants.FAIPreCheckList.Count;
                foreach (var item in PreCheckedList)
                {
                    if (!ApiConstants.FAIPreCheckList.Any(c => c.MyMedicineId == item.MyMedicineId))
                        ApiConstants.FAIPreCheckList.Add(item);
                }
                if (ApiConstants.FAIPreCheckList.Count < 6)
                {
                    ApiConstants.FAINavig = "CheckedPresList";
                    NavigationName = "AddFinandInv";
                    Navigation.PopModalAsync();
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UserID, NavigationName)), false);
                }
                else
                {
                    while (ApiConstants.FAIPreCheckList.Count > prevCount)
                        ApiConstants.FAIPreCheckList.RemoveAt(ApiConstants.FAIPreCheckList.Count - 1);
                    DisplayAlert(AppResources.alert, AppResources.maxfivepres, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsselonepre, AppResources.ok);
            }
        }
    }

}

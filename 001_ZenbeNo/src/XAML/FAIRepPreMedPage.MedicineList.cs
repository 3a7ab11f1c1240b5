/*
 * Loads the patient's medicines from the local database, marks each one as checked when a matching
 * entry already sits in MedCheckedList, sorts them newest first, sets a platform-specific image
 * path and binds the result to lv_medicineList. The two handlers differ only in whether unchecked
 * medicines are left selectable (IsEnabled true) or locked (IsEnabled false). Both replace
 * MedicineDetails, so whichever ran last decides what the list shows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class FAIRepPreMedPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Shows the full medicine list with every medicine not already chosen left selectable.
        /// </summary>
        private async void AddNewMedicine(object sender, EventArgs e)
        {
            this.MedicineDetails = await PatientsinfoDBServices.GetPatientMedicines(UserID);
            // With no medicines, nothing below runs, so the list view keeps its previous
            // ItemsSource and handler.
            if (MedicineDetails.Count > 0)
            {
                foreach (var item in MedicineDetails)
                {
                    // A medicine is matched by its regular id when that is positive, otherwise by
                    // its SOS id. A medicine with neither id positive is left as loaded.
                    if(item.MyRxRegularId>0)
                    {
                        if (!MedCheckedList.Any(x => x.MyRxRegularId == item.MyRxRegularId))
                        {
                            item.ischeck = false;
                            // Only unchecked items get IsEnabled set. Checked items keep the value
                            // they were loaded with.
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.ischeck = true;
                        }
                    }
                    else if(item.MyRxSosId>0)
                    {
                        if (!MedCheckedList.Any(x => x.MyRxSosId == item.MyRxSosId))
                        {
                            item.ischeck = false;
                            item.IsEnabled = true;
                        }
                        else
                        {
                            item.ischeck = true;
                        }
                    }
                }

                try
                {
                    // Sorts by start date descending, so a March start in a year lists above a
                    // January start. Equal dates fall back to the higher regular id. ToList forces
                    // the parse inside the try, so a date not in dd-MM-yyyy form throws here.
                    this.MedicineDetails = MedicineDetails.OrderByDescending(x => DateTime.ParseExact(x.MedicineStartDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.MyRxRegularId).ToList();
                }
                catch (Exception ew)
                {
                    var exc = ew.Message.ToString();
                    // A single unparsable date abandons date order for the whole list. The list is
                    // then ordered by Id, highest first.
                    this.MedicineDetails = MedicineDetails.OrderByDescending(x => x.Id).ToList();
                }

                foreach (var item in MedicineDetails)
                {
                    // Android and iOS take the bare file name, while WPF and UWP need the Assets
                    // folder prefix. Any other platform keeps the existing LocalFilePath.
                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                    {
                        item.LocalFilePath = "medicine_image.png";
                    }
                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                    {
                        item.LocalFilePath = "Assets/medicine_image.png";
                    }
                 }
                lv_medicineList.ItemsSource = this.MedicineDetails;
                // Removing the handler before adding it keeps repeated calls from attaching
                // Medicine_Selected more than once.
                lv_medicineList.ItemSelected -= Medicine_Selected;
                lv_medicineList.ItemSelected += Medicine_Selected;
            }
        }

        /// <summary>
        /// Same load, sort and bind as AddNewMedicine, but medicines not already in MedCheckedList
        /// are shown disabled.
        /// </summary>
        private async void AddNewMedicine1(object sender, EventArgs e)
        {
            this.MedicineDetails = await PatientsinfoDBServices.GetPatientMedicines(UserID);
            if (MedicineDetails.Count > 0)
            {
                foreach (var item in MedicineDetails)
                {
                    if (item.MyRxRegularId > 0)
                    {
                        if (!MedCheckedList.Any(x => x.MyRxRegularId == item.MyRxRegularId))
                        {
                            item.ischeck = false;
                            // Locks unchecked medicines so they cannot be selected, while checked
                            // ones keep their loaded IsEnabled value.
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.ischeck = true;
                        }
                    }
                    else if (item.MyRxSosId > 0)
                    {
                        if (!MedCheckedList.Any(x => x.MyRxSosId == item.MyRxSosId))
                        {
                            item.ischeck = false;
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.ischeck = true;
                        }
                    }
                }

               try
                {
                    this.MedicineDetails = MedicineDetails.OrderByDescending(x => DateTime.ParseExact(x.MedicineStartDate, "dd-MM-yyyy", null)).ThenByDescending(x => x.MyRxRegularId).ToList();
                }
                catch (Exception ew)
                {
                    var exc = ew.Message.ToString();
                    // When any start date fails to parse, the order falls back to descending Id,
                    // matching AddNewMedicine.
                    this.MedicineDetails = MedicineDetails.OrderByDescending(x => x.Id).ToList();
                }

                foreach (var item in MedicineDetails)
                {
                    if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                    {
                        item.LocalFilePath = "medicine_image.png";
                    }
                    if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                    {
                        item.LocalFilePath = "Assets/medicine_image.png";
                    }
                }
                lv_medicineList.ItemsSource = this.MedicineDetails;
                // Re-subscribing only after unsubscribing means alternating between the two
                // handlers still leaves one Medicine_Selected subscription.
                lv_medicineList.ItemSelected -= Medicine_Selected;
                lv_medicineList.ItemSelected += Medicine_Selected;
            }
        }
    }
}

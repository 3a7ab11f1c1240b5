/*
 * Builds a medicine entry from the page's form fields and the shared ApiConstants.RxTimings list,
 * checks it, and posts it as JSON to the schedule save endpoint. OnSwitchToggled keeps
 * ApiConstants.RxTimings in step with the timing switches. OnAddClicked checks the required fields
 * in a fixed order and then calls SaveMedicineMethod. That method first calls
 * GetTimingsCheckedList to build the timings array, then nests the medicine object inside a
 * schedule envelope and sends it. A successful save clears the shared ApiConstants draft values
 * and closes through GoToDasclose, while a failure re-enables the add and image controls and shows
 * an alert. Back and close handling branch on NavigationName to choose between a discard prompt
 * and popping the modal page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.WebAPI;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientMedicineDetails : ContentPage
    {
      
       /// <summary>
       /// UserId goes into the medicine object, while ScheuleID and PrescID go into the outer
       /// envelope as ScheduleId and MyMedicineId.
       /// </summary>
       public int UserId, ScheuleID , PrescID;
        /// <summary>
        /// Compared against "AddMedicine", "FAIViewMedicine", "FAIMedDetails" and "ViewMedicine" to
        /// pick the back and close behaviour; any other value just pops the modal.
        /// </summary>
        public string NavigationName;
       /// <summary>
       /// Image bytes sent as ByteStream; when null, OnAddClicked asks the user to confirm saving
       /// without an image.
       /// </summary>
       public byte[] ProfileBytes;
        /// <summary>
        /// A value of 0 means nothing is selected: both OnAddClicked and GotoBackPage test these
        /// ids against 0.
        /// </summary>
        public int MedicineTypeID, PowerUOMID, DosageUOMID, DurationID, FrequencyID;
        /// <summary>
        /// The value "Others" makes OnAddClicked skip the dosage unit and dosage value checks.
        /// </summary>
        public string MedicineTypeName;
        /// <summary>
        /// Rebuilt by GetTimingsCheckedList on each save and sent as objMyRxTimingsList.
        /// </summary>
        public JArray jArrmedtimings;
        
        /// <summary>
        /// Replaces jArrmedtimings with a new array holding one object per entry in
        /// ApiConstants.RxTimings whose ischecked is true, so unchecked entries are skipped. With
        /// three entries of which two are checked, the array ends up with two objects, in list
        /// order.
        /// </summary>
        public void GetTimingsCheckedList()
        {
            jArrmedtimings= new JArray();
            if (ApiConstants.RxTimings.Count > 0)
            {
                for (int i = 0; i < ApiConstants.RxTimings.Count; i++)
                {
                    if(ApiConstants.RxTimings[i].ischecked)
                    {
                        JObject jsonMaster = new JObject();
                        // MasterType decides which id is sent: "Custom" entries send
                        // UserRxTimingsID with IsCustom true, and every other entry sends
                        // RxTimingId with IsCustom false.
                        if(ApiConstants.RxTimings[i].MasterType== "Custom")
                        {
                            jsonMaster.Add("RxTimingId", ApiConstants.RxTimings[i].UserRxTimingsID);
                            jsonMaster.Add("IsCustom", true);
                            jsonMaster.Add("TimingsName", ApiConstants.RxTimings[i].RxTimingName);
                            jsonMaster.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                            jArrmedtimings.Add(jsonMaster);
                        }
                        else
                        {
                            jsonMaster.Add("RxTimingId", ApiConstants.RxTimings[i].RxTimingId);
                            jsonMaster.Add("IsCustom", false);
                            jsonMaster.Add("TimingsName", ApiConstants.RxTimings[i].RxTimingName);
                            jsonMaster.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                            jArrmedtimings.Add(jsonMaster);
                        }

                    }
                }
            }
        }
       /// <summary>
       /// Returns true only when the service reports IsSuccessful; no connection, a server error or
       /// any exception returns false after an alert. It shows the busy overlay before the request,
       /// and every outcome branch hides it again.
       /// </summary>
       public async Task<bool> SaveMedicineMethod()
        {
            bool SavemedResult = false;
            string startDate = "", sosText = "";
            bool IsSos = false;

            // Runs before the payload is built so that objMyRxTimingsList matches the switches as
            // they stand at save time.
            GetTimingsCheckedList();
            try
            {
                try
               {
                    // Formats the picker date as four-digit year, two-digit month and two-digit
                    // day joined by dashes; if this throws, startDate stays an empty string.
                    startDate = dp_addstdate.Date.ToString("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    string Response = ex.Message.ToString();
                }
                JArray JAAddMedicine = new JArray();
                string URL = ApiConstants.SaveMedicinebyScheduleID;
                // Shows the overlay, spinner and saving text; each branch below turns these off in
                // the same set of properties.
                cnt_actBackgnd.IsVisible = true;
                st_layer.IsVisible = true;
                ai_indicator.IsEnabled = true;
                ai_indicator.IsVisible = true;
                ai_indicator.IsRunning = true;
                lbl_loatext.Text = AppResources.savedatamsg;

                JObject jsonSave = new JObject();
                // Both ids are sent as 0 in the inner object, while the envelope below carries
                // PrescID as MyMedicineId.
                jsonSave.Add("MyRxRegularId", 0);
                jsonSave.Add("MyMedicineId", 0);
                jsonSave.Add("UserId", UserId);
                jsonSave.Add("RxTypeId", MedicineTypeID);
                jsonSave.Add("MedicineName", cent_addmedname.Text);
                // Power, dosage and duration go out as the raw entry text next to their unit ids,
                // so no number parsing happens here.
                jsonSave.Add("PowerValue", clab_addpower.Text);
                jsonSave.Add("PowerUomId", PowerUOMID);
                jsonSave.Add("Dosage", clab_adddosage.Text);
                jsonSave.Add("DosageuomId", DosageUOMID);
                jsonSave.Add("MedicineStartDate", startDate);
                jsonSave.Add("Duration", clab_adddura.Text);
                jsonSave.Add("DurationUomId", DurationID);
                jsonSave.Add("MedicineFrequencyId", FrequencyID);
                // IsSos and sosText are locals that nothing in this method changes, so every save
                // from here sends false and an empty string.
                jsonSave.Add("IsSos", IsSos);
                jsonSave.Add("CreatedBy", ApiConstants.LoginDoctorID);

                jsonSave.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                jsonSave.Add("SosText", sosText);
                // Json.NET writes a byte array as a base64 string; a null ProfileBytes goes into
                // the object as a null value.
                jsonSave.Add("ByteStream", ProfileBytes);
                jsonSave.Add("objMyRxTimingsList", jArrmedtimings);
                // StatusID is sent as the string "1", not as a number.
                jsonSave.Add("StatusID", "1");
                JAAddMedicine.Add(jsonSave);


                // Envelope: the single medicine object travels inside a one-element array under
                // objMyRxRegularRxSosList.
                JObject jsonArb = new JObject();
                jsonArb.Add("MyMedicineId", PrescID);
                jsonArb.Add("ScheduleId", ScheuleID);
                jsonArb.Add("objMyRxRegularRxSosList", JAAddMedicine);
                try
                {
                    // With no connection the request is not attempted and the no-internet alert
                    // below is shown instead.
                    bool isInternetConnection = Utils.CheckInternet.IsConnecttoNET();
                    if (isInternetConnection)
                    {
                        WebAPICommonResponse commonresponses = await Services.WebAPI.WebApiServices.PatientsinfoApiServices.SaveMedicineNewSchedule(jsonArb, URL);
                        if (commonresponses.IsSuccessful)
                        {
                            imv_addmedimage.IsEnabled = true;
                            SavemedResult = true;
                            jArrmedtimings.Clear();
                            JAAddMedicine.Clear();
                            jsonArb = new JObject();
                            jsonSave = new JObject();
                            btn_add.IsEnabled = true;
                            // Resets the shared draft values and empties RxTimings, so the next
                            // add form does not start with this medicine's choices or selected
                            // timings.
                            ApiConstants.MedicineType = "";
                            ApiConstants.MedicineName = "";
                            ApiConstants.PowerUOMID = "";
                            ApiConstants.PowerValue = "";
                            ApiConstants.DosageValue = "";
                            ApiConstants.DosageUOMID = "";
                            ApiConstants.DurationUOMID= "";
                            ApiConstants.DurationValue = "";
                            ApiConstants.RxTimings.Clear();
                            ApiConstants.ISTimingAdded = false;
                            ApiConstants.IsFromMedEdit = false;
                            ApiConstants.IsMedicineImage = false;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // Called only after the overlay is hidden, on the success path.
                            GoToDasclose();
                        }
                        else
                        {
                            // The server refused the save; its ErrorMessage is shown as is, and
                            // the form keeps its values so the user can retry.
                            SavemedResult = false;
                            btn_add.IsEnabled = true;
                            imv_addmedimage.IsEnabled = true;
                            ai_indicator.IsEnabled = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.error, commonresponses.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    else
                    {
                        SavemedResult = false;
                        btn_add.IsEnabled = true;
                        imv_addmedimage.IsEnabled = true;
                        ai_indicator.IsEnabled = false;
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception ex)
                {
                    string exmsg = ex.Message.ToString();
                    btn_add.IsEnabled = true;
                    imv_addmedimage.IsEnabled = true;
                    SavemedResult = false;
                    ai_indicator.IsEnabled = false;
                    ai_indicator.IsVisible = false;
                    ai_indicator.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    await DisplayAlert(AppResources.failed, AppResources.medaddfailagnalert, AppResources.ok);
                }
            }
            catch(Exception ex)
            {
                string message = ex.Message.ToString();
                btn_add.IsEnabled = true;
                imv_addmedimage.IsEnabled = true;
                SavemedResult = false;
                ai_indicator.IsEnabled = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.medaddfailagnalert, AppResources.ok);
            }
            return SavemedResult;
            
        }

     /// <summary>
     /// Always returns true, so the platform does not handle back by itself; the routing runs on
     /// the main thread. "AddMedicine" goes through GotoBackPage and its discard prompt. The three
     /// view names go through GotoViewClose, and any other value pops the modal directly.
     /// </summary>
     protected override bool OnBackButtonPressed()

        {
            Device.BeginInvokeOnMainThread(
               () =>
               {
                   if (NavigationName == "AddMedicine")
                   {
                       GotoBackPage();
                   }
                   else if (NavigationName == "FAIViewMedicine")
                   {
                       GotoViewClose();
                   }
                   else if (NavigationName == "FAIMedDetails")
                   {
                       GotoViewClose();
                   }
                   else if (NavigationName == "ViewMedicine")
                   {
                       GotoViewClose();
                   }
                   else
                   {
                       // Turns off the close controls before popping, so they cannot start another
                       // close while the modal is going away.
                       btn_close.IsEnabled = false;
                       lbl_cancel.IsEnabled = false;
                       btn_faiclose.IsEnabled = false;
                       Navigation.PopModalAsync();
                   }
               });
            return true;
        }

        #region onclose and cancel click

        /// <summary>
        /// Turns off both close buttons and pops the modal. Only "FAIViewMedicine" also sets
        /// ApiConstants.FAINavig to "View" before popping; the other two branches just pop.
        /// </summary>
        public void GotoViewClose()
        {
            btn_faiclose.IsEnabled = false;
            btn_close.IsEnabled = false;
            if (NavigationName == "FAIViewMedicine")
            {
                ApiConstants.FAINavig = "View";
                Navigation.PopModalAsync();
                
            }
            else if (NavigationName == "FAIMedDetails")
            {
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }
       /// <summary>
       /// Treats the form as changed when any of these hold: an id is non-zero, a text field is
       /// non-empty, the start date label differs from "Select Date", or a timing is selected. In
       /// that case it asks before closing. For example, with only FrequencyID set, the prompt
       /// appears. "No" re-enables the cancel label, "Yes" closes, and an unchanged form closes
       /// without a prompt.
       /// </summary>
       public async void GotoBackPage()
        {
            lbl_cancel.IsEnabled = false;
            if ((MedicineTypeID != 0 || (cent_addmedname.Text != null && cent_addmedname.Text != "") || DosageUOMID != 0 || PowerUOMID != 0
                || DurationID != 0 || (clab_addpower.Text != null && clab_addpower.Text != "") || (clab_adddosage.Text != null && clab_adddosage.Text != "")
                || (clab_adddura.Text != null && clab_adddura.Text != "") || cent_addstdate.Text != "Select Date" || FrequencyID != 0
                || ApiConstants.RxTimings.Count > 0))
            {
                if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                {
                    GoToclose();
                }
                else
                {
                    lbl_cancel.IsEnabled = true;
                }
            }
            else
            {
                GoToclose();
            }

        }
        
        #endregion
        #region timing switch toggled
        /// <summary>
        /// The switch's BindingContext must be an rxtimingmasters item; any other context is
        /// ignored. Turning a switch on marks the item checked and adds it to
        /// ApiConstants.RxTimings. Turning it off clears the flag and removes the item, so the
        /// shared list holds the selection that OnAddClicked and SaveMedicineMethod read.
        /// </summary>
        private void OnSwitchToggled(object sender, ToggledEventArgs e)

        {
            Switch switchtoggle = (Switch)sender;
            try
            {
                rxtimingmasters objitem = switchtoggle.BindingContext as rxtimingmasters;
                if (objitem != null)
                {
                    if (e.Value == true)
                    {
                        objitem.ischecked = true;
                        // The item is added only if both checks find no match: no standard entry
                        // with the same RxTimingId and no custom entry with the same
                        // UserRxTimingsID. For example, toggling a standard timing with id 2 on
                        // twice leaves one entry.
                        if (!ApiConstants.RxTimings.Any(c => c.RxTimingId== objitem.RxTimingId && c.IsCustom==false))
                            if (!ApiConstants.RxTimings.Any(c => c.UserRxTimingsID == objitem.UserRxTimingsID && c.IsCustom == true))
                            {
                                ApiConstants.RxTimings.Add(objitem);
                            }
                    }
                    else
                    {
                        objitem.ischecked = false;
                        ApiConstants.RxTimings.Remove(objitem);
                    }
                }
            }

            catch (Exception ex)
            {
                string Response = ex.Message.ToString();
            }
        }
        #endregion

        #region add medecine clicked
        /// <summary>
        /// Checks the fields in a fixed order and stops at the first missing one with its own
        /// alert: type, name, dosage unit, dosage value, start date, frequency, duration unit,
        /// duration value, at least one timing. The "Others" type skips the two dosage checks. Once
        /// everything is present, a missing image needs a "Yes" before saving.
        /// </summary>
        private async void OnAddClicked(object sender, EventArgs e)
        {
            if (MedicineTypeID != 0)
            {
               
                if (MedicineTypeName != "Others")
                {
                    if (cent_addmedname.Text != null && cent_addmedname.Text != "")
                    {
                        
                        if (DosageUOMID != 0)
                        {
                           
                            if (clab_adddosage.Text != null && clab_adddosage.Text != "")
                            {
                               
                                // The date label still showing "Select Date" counts as no date
                                // picked, as does null or empty text.
                                if (cent_addstdate.Text != null && cent_addstdate.Text != "Select Date" && cent_addstdate.Text != "" )
                                {
                                    if (FrequencyID != 0)
                                    {
                                        if (DurationID != 0)
                                        {
                                            if (clab_adddura.Text != null && clab_adddura.Text != "" )
                                            {
                                                // RxTimings is filled by OnSwitchToggled, so this
                                                // fails until at least one timing switch is on.
                                                if (ApiConstants.RxTimings.Count > 0)
                                                {
                                                    if(ProfileBytes==null)
                                                    {
                                                        // The yes/no result is turned into "Yes" or "No";
                                                        // "No" ends the handler with nothing saved and the
                                                        // controls left enabled.
                                                        string response = await DisplayAlert(AppResources.alert, AppResources.medimgnotaddcontualert, AppResources.yes, AppResources.no) ? "Yes" : "No";
                                                        if (response == "Yes")
                                                        {
                                                            // The add button and image control are turned off
                                                            // before the save, and SaveMedicineMethod turns them
                                                            // back on in every outcome.
                                                            imv_addmedimage.IsEnabled = false;
                                                            btn_add.IsEnabled = false;
                                                            await SaveMedicineMethod();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        imv_addmedimage.IsEnabled = false;
                                                        btn_add.IsEnabled = false;
                                                        await SaveMedicineMethod();
                                                    }
                                                }
                                                else
                                                {
                                                    await DisplayAlert(AppResources.alert, AppResources.plsseltimgalert, AppResources.ok);
                                                }

                                            }
                                            else
                                            {
                                                await DisplayAlert(AppResources.alert, AppResources.plsentcrsedurtnalert, AppResources.ok);
                                            }

                                        }
                                        else
                                        {
                                            await DisplayAlert(AppResources.alert, AppResources.plsselcrseduralert, AppResources.ok);
                                        }

                                    }
                                    else
                                    {
                                        await DisplayAlert(AppResources.alert, AppResources.plsselmedfreqalert, AppResources.ok);
                                    }

                                }
                                else
                                {
                                    await DisplayAlert(AppResources.alert, AppResources.plsselmedstrdtalert, AppResources.ok);
                                }

                            }
                            else
                            {
                                await DisplayAlert(AppResources.alert, AppResources.plsentdsgvalalert, AppResources.ok);
                            }

                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert, AppResources.plsseldsgealert, AppResources.ok);
                        }

                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plsentmednmealert, AppResources.ok);
                    }
                }
                else
                {
                    // Same chain without the dosage unit and dosage value checks.
                    if (cent_addmedname.Text != null && cent_addmedname.Text != "")
                    { 

                        if (cent_addstdate.Text != null && cent_addstdate.Text != "Select Date" && cent_addstdate.Text != "")
                        {
                            if (FrequencyID != 0)
                            {
                                if (DurationID != 0)
                                {
                                    if (clab_adddura.Text != null && clab_adddura.Text != "")
                                    {
                                        if (ApiConstants.RxTimings.Count > 0)
                                        {
                                            if (ProfileBytes == null)
                                            {
                                                string response = await DisplayAlert(AppResources.alert, AppResources.medimgnotaddcontualert, AppResources.yes, AppResources.no) ? "Yes" : "No";
                                                if (response == "Yes")
                                                {
                                                    imv_addmedimage.IsEnabled = false;
                                                    btn_add.IsEnabled = false;
                                                    await SaveMedicineMethod();
                                                }
                                            }
                                            else
                                            {
                                                imv_addmedimage.IsEnabled = false;
                                                btn_add.IsEnabled = false;
                                                await SaveMedicineMethod();
                                            }
                                        }
                                        else
                                        {
                                            await DisplayAlert(AppResources.alert, AppResources.plsseltimgalert, AppResources.ok);
                                        }

                                    }
                                    else
                                    {
                                        await DisplayAlert(AppResources.alert, AppResources.plsentcrsedurtnalert, AppResources.ok);
                                    }

                                }
                                else
                                {
                                    await DisplayAlert(AppResources.alert, AppResources.plsselcrseduralert, AppResources.ok);
                                }

                            }
                            else
                            {
                                await DisplayAlert(AppResources.alert, AppResources.plsselmedfreqalert, AppResources.ok);
                            }

                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert, AppResources.plsselmedstrdtalert, AppResources.ok);
                        }

                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plsentmednmealert, AppResources.ok);
                    }
                }
            }
            else
            {
                // No medicine type selected, so none of the other fields are checked.
                await DisplayAlert(AppResources.alert, AppResources.plsselmedtypealert, AppResources.ok);
            }
        }
        #endregion

        #region onclose click
        /// <summary>
        /// Always goes through GotoViewClose, so unlike back navigation from "AddMedicine", closing
        /// here never asks about unsaved input.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            GotoViewClose();
            
        }
        #endregion


        /// <summary>
        /// Opens CameraGalleryPopup inside a NavigationPage as a modal page with animation turned
        /// off; the push is not awaited.
        /// </summary>
        public void AddPhotoscamgal()
        {
            Navigation.PushModalAsync(new NavigationPage(new CameraGalleryPopup()), false);
        }
    }
}

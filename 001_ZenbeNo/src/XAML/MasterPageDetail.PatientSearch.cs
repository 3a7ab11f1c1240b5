/*
 * Builds and drives the patient-search rows and patient-list row buttons of a Xamarin.Forms doctor
 * page. GetSearchPatientsfromDB gives each search result its button visibility, platform-specific
 * image paths and localized labels based on PatientStatus and ConnectionStatusID. It then sorts
 * the results by UserName and binds them to lv_searchpatiList. Row taps and image clicks route
 * each row by its ConnectionStatusID to methods that confirm with the user and post a JObject
 * through DoctorinfoApiServices.SaveDetails. Those async methods share the page's Response member
 * and the ai_patloader spinner, check connectivity before posting, reload the patient list after
 * success and report every outcome with DisplayAlert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using ZenbeNo.XAML;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        #region new

        /// <summary>
        /// Prepares every search result for display and binds the list. Nothing is returned: the
        /// items are changed in place and lv_searchpatiList is updated. A null SearchList throws at
        /// Count and lands in the catch, which only clears the busy flag.
        /// </summary>
        public void GetSearchPatientsfromDB(IList<ObjSearchPatientsList> SearchList)
        {
            try
            {
                // isBusy backs the IsBusy property, and raising the change by that name makes
                // bindings on IsBusy refresh. Every exit path below, including the catch, sets it
                // back to false.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                if (SearchList.Count > 0)
                {
                    lv_searchpatiList.IsVisible = true;
                    foreach (var item in SearchList)
                    {

                        // Each row has two slots, a main button and a reject button. For active
                        // patients, statuses 2 and 7 show connect plus reject, and status 8 shows
                        // reconnect plus remove.
                        if (item.PatientStatus == true)
                        {
                            if (item.ConnectionStatusID == 2)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;

                                // Android and iOS use bare image file names, while WPF and UWP use
                                // an "Assets/" prefix. On any other RuntimePlatform only the
                                // visibility flags are set, and images and labels keep their
                                // previous values.
                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "connect_green.png";
                                    item.RejectImage = "reject_red.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/connect_green.png";
                                    item.RejectImage = "Assets/reject_red.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }

                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "connect_green.png";
                                    item.RejectImage = "reject_red.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }

                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/connect_green.png";
                                    item.RejectImage = "Assets/reject_red.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 8)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "reconnect_green.png";
                                    item.RejectImage = "cancel_icon.png";
                                    item.ButtonText = Resx.AppResources.reconnect;
                                    item.RejectText = Resx.AppResources.remove;
                                }

                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/reconnect_green.png";
                                    item.RejectImage = "Assets/cancel_icon.png";
                                    item.ButtonText = Resx.AppResources.reconnect;
                                    item.RejectText = Resx.AppResources.remove;
                                }


                            }
                            else
                            {
                                // Any other status on an active patient hides the main button and
                                // reuses the reject slot to show the connect image and label.
                                // OnRejectClicked sends these statuses to SendOTPtoPatient, so
                                // tapping that slot connects rather than rejects.
                                item.Buttonvisible = false;
                                item.Rejectvisible = true;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.RejectImage = "connect_green.png";
                                    item.RejectText = Resx.AppResources.connect;
                                }

                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.RejectImage = "Assets/connect_green.png";
                                    item.RejectText = Resx.AppResources.connect;
                                }
                            }

                        }
                        // For inactive patients, statuses 2 and 7 look the same as for active
                        // ones. Status 8 and every other status show only the connect button, with
                        // the reject slot hidden.
                        if (item.PatientStatus == false)
                        {
                            if (item.ConnectionStatusID == 2)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "connect_green.png";
                                    item.RejectImage = "reject_red.png";

                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }
                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/connect_green.png";
                                    item.RejectImage = "Assets/reject_red.png";

                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "connect_green.png";
                                    item.RejectImage = "reject_red.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }

                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/connect_green.png";
                                    item.RejectImage = "Assets/reject_red.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                    item.RejectText = Resx.AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 8)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = false;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "connect_green.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                }

                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/connect_green.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                }


                            }
                            else
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = false;

                                if (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS")
                                {
                                    item.ButtonImage = "connect_green.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                }

                                if (Device.RuntimePlatform == "WPF" || Device.RuntimePlatform == "UWP")
                                {
                                    item.ButtonImage = "Assets/connect_green.png";
                                    item.ButtonText = Resx.AppResources.connect;
                                }
                            }

                        }

                    }
                    // OrderBy builds a new list that holds the same item objects changed above,
                    // sorted by UserName with the default string comparer.
                    SearchList = SearchList.OrderBy(x => x.UserName).ToList();
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // On phones the list gets an explicit height of 115 units per row (105 for
                        // the row plus 10 spacing). For example, 3 results give 3*105 + 3*10 =
                        // 345. On other idioms the height is left to the layout.
                        lv_searchpatiList.HeightRequest = (SearchList.Count * 105) + (SearchList.Count * 10);
                    }
                    lv_searchpatiList.ItemsSource = SearchList;
                    lv_searchpatiList.ScrollTo(SearchList, ScrollToPosition.Start, false);
                    // Removing the handler before adding it keeps exactly one subscription. This
                    // method runs again for each search, and without the removal every run would
                    // add another call per selection.
                    lv_searchpatiList.ItemSelected -= SearchPatien_ItemSelected;
                    lv_searchpatiList.ItemSelected += SearchPatien_ItemSelected;
                }
                else
                {
                    // With no results, an empty source is bound so the earlier results disappear.
                    // lv_searchpatiList.IsVisible is left as it was.
                    SearchList.Clear();
                    lv_searchpatiList.ItemsSource = SearchList;
                }
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }

        }
        /// <summary>
        /// Handles a tap on a search row. Statuses 2, 7 and 8 are stopped with the same
        /// patcondealert message, and every other status goes to SendOTPtoPatient.
        /// </summary>
        void SearchPatien_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ObjSearchPatientsList;
            // Clearing SelectedItem below raises ItemSelected again with a null item, and this
            // check turns that second call into a no-op.
            if (e.SelectedItem != null)
            {
                if (item.ConnectionStatusID == 2)
                {
                    // Deselecting lets the same row raise ItemSelected again on the next tap,
                    // because the event fires only when the selection changes.
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patcondealert, Resx.AppResources.ok);
                    return;
                }
                else if(item.ConnectionStatusID == 8)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patcondealert, Resx.AppResources.ok);
                    return;
                }
                else if(item.ConnectionStatusID == 7)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patcondealert, Resx.AppResources.ok);
                    return;
                }
                else
                {
                    // No deselection happens on this path, so the row stays selected after
                    // SendOTPtoPatient is started.
                    SendOTPtoPatient(item);
                }

            }
        }
        /// <summary>
        /// Click handler for an Image whose BindingContext is a patientslist row. Status 2 is
        /// connected directly through AddPatientwithoutOTP, status 8 goes through SendOTPPatient,
        /// and other statuses do nothing. The as-casts mean a sender that is not an Image, or a
        /// context of another type, throws at the property read.
        /// </summary>
        public void OnButtonClicked(object sender, EventArgs e)
        {
            var item = (sender as Image).BindingContext as patientslist;
            if (item.ConnectionStatusID == 2)
            {
                AddPatientwithoutOTP(item);
                return;
            }
            if(item.ConnectionStatusID == 8)
            {
                SendOTPPatient(item);
            }
        }
        /// <summary>
        /// Same routing as OnButtonClicked, except that status 7 also goes to AddPatientwithoutOTP,
        /// where it gets the reconnect wording.
        /// </summary>
        public void OnCheckButtonClicked(object sender, EventArgs e)
        {
            var item = (sender as Image).BindingContext as patientslist;
            if (item.ConnectionStatusID == 2)
            {
                AddPatientwithoutOTP(item);
                return;
            }
            if(item.ConnectionStatusID == 8)
            {
                SendOTPPatient(item);
                return;
            }
            if(item.ConnectionStatusID == 7)
            {
                AddPatientwithoutOTP(item);
            }
        }
        /// <summary>
        /// Because this is async void, callers cannot await it or see its exceptions, so every
        /// failure ends as an alert here. The flow is: confirm, check login and network, post,
        /// reload the list, report.
        /// </summary>
        public async void AddPatientwithoutOTP(patientslist objpatient)
        {
            try
            {
                bool answer = false;
                // Status 7 gets the patrecoaler question and later the patrecosuale or
                // patrecofaale message. Every other status uses the add wording.
                if (objpatient.ConnectionStatusID == 7)
                {
                    answer = await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patrecoaler, Resx.AppResources.yes, Resx.AppResources.no);
                }
                else
                {
                    answer = await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.conpatalert, Resx.AppResources.yes, Resx.AppResources.no);
                }
                // If the user declines, or no doctor is logged in (LoginDoctorID 0 or less), the
                // method ends silently with no request and no alert.
                if (answer == true && ApiConstants.LoginDoctorID > 0)
                {
                    var url = ApiConstants.UpdatePatientConnectionStatusByDoctorID;
                    // The body carries the patient's UserID and MyDoctorsID and the logged-in
                    // DoctorID, posted to the UpdatePatientConnectionStatusByDoctorID endpoint.
                    JObject param = new JObject();
                    param.Add("UserID", objpatient.UserID);
                    param.Add("DoctorID", ApiConstants.LoginDoctorID);
                    param.Add("MyDoctorsID", objpatient.MyDoctorsID);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // The spinner starts only after the network check has passed, so the
                            // offline branch below hides a spinner this call never started.
                            ai_patloader.IsRunning = true;
                            ai_patloader.IsVisible = true;
                            ai_patloader.IsEnabled = true;
                            // Response is a page member rather than a local, so it holds the
                            // result of whichever SaveDetails call finished last. It is read
                            // straight after the await.
                            Response = await DoctorinfoApiServices.SaveDetails(param, url);
                            if (Response.IsSuccessful)
                            {
                                // The list is reloaded before the spinner is hidden, so the
                                // spinner covers both the update and the refresh; the success
                                // alert comes afterwards.
                                await GetPatientList();
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                if (objpatient.ConnectionStatusID == 7)
                                {
                                    await DisplayAlert(Resx.AppResources.success, Resx.AppResources.patrecosuale, Resx.AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(Resx.AppResources.success, Resx.AppResources.pataddalert, Resx.AppResources.ok);
                                }

                            }
                            else
                            {
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                // When the server reports failure, the alert shows the
                                // ErrorMessage carried in Response instead of a localized text.
                                await DisplayAlert(Resx.AppResources.error, Response.ErrorMessage.ToString(), Resx.AppResources.ok);

                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            // In this path the failure alert is awaited before the spinner is
                            // hidden, so the spinner stays visible until the user dismisses the
                            // alert.
                            if (objpatient.ConnectionStatusID == 7)
                            {
                                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patrecofaale, Resx.AppResources.ok);
                            }
                            else
                            {
                                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patadfaialert, Resx.AppResources.ok);
                            }
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;
                            return;
                        }
                    }
                    else
                    {
                        ai_patloader.IsRunning = false;
                        ai_patloader.IsVisible = false;
                        ai_patloader.IsEnabled = false;

                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok); ;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // The outer catch covers failures outside the request, such as the confirmation
                // dialog or building the parameters. It always uses the add-failure text, even for
                // status 7.
                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.patadfaialert, Resx.AppResources.ok);
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
            }
        }
        /// <summary>
        /// Starts the OTP step for a patientslist row and, on success, opens SendOTPPopup modally
        /// with a copy of the row. It follows the same confirm, login-check, network-check and
        /// spinner pattern as AddPatientwithoutOTP, but the prompt always uses conpatalert whatever
        /// the status.
        /// </summary>
        public async void SendOTPPatient(patientslist objpatient)
        {
            try
            {

                bool answer = await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.conpatalert, Resx.AppResources.yes, Resx.AppResources.no);
                if (answer == true && ApiConstants.LoginDoctorID > 0)
                {
                    var url = ApiConstants.SaveSendOtp;
                    JObject param = new JObject();
                    if (objpatient.OTP == 0)
                    {
                        objpatient.OTP = 0;
                    }
                    // The request carries the patient's UserID, MyDoctorsID, IsHS flag, contact
                    // number, current ConnectionStatusID, communication offering and type ids, and
                    // OTP. DoctorID and createdBy are both the logged-in doctor.
                    param.Add("UserID", objpatient.UserID);
                    param.Add("DoctorID", ApiConstants.LoginDoctorID);
                    param.Add("MyDoctorsID", objpatient.MyDoctorsID);
                    param.Add("IsHS", objpatient.IsHS);
                    param.Add("ContactNumber", objpatient.ContactNumber);
                    param.Add("ConnectionStatusID", objpatient.ConnectionStatusID);
                    param.Add("CommunicationOfferingTypeID", objpatient.CommunicationOfferingTypeID);
                    param.Add("CommunicationTypeID", objpatient.CommunicationTypeID);
                    param.Add("createdBy", ApiConstants.LoginDoctorID);
                    param.Add("OTP", objpatient.OTP);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            ai_patloader.IsRunning = true;
                            ai_patloader.IsVisible = true;
                            ai_patloader.IsEnabled = true;
                            Response = await DoctorinfoApiServices.SaveDetails(param, url);
                            if (Response.IsSuccessful)
                            {

                                // After the list reloads, lv_patientsList is hidden before the
                                // popup is opened.
                                await GetPatientList();
                                lv_patientsList.IsVisible = false;
                                // SendOTPPopup takes an ObjSearchPatientsList, so the patientslist
                                // fields are copied into a new object. Its DoctorID is the
                                // logged-in doctor, while CreatedBy comes from the row's own
                                // DoctorID.
                                var objpatients = new ObjSearchPatientsList();
                                objpatients.UserID = objpatient.UserID;
                                objpatients.DoctorID = ApiConstants.LoginDoctorID;
                                objpatients.MyDoctorsID = objpatient.MyDoctorsID;
                                objpatients.IsHS = objpatient.IsHS;
                                objpatients.CommunicationOfferingTypeID = objpatient.CommunicationOfferingTypeID;
                                objpatients.ContactNumber = objpatient.ContactNumber;
                                objpatients.ConnectionStatusID = objpatient.ConnectionStatusID;
                                objpatients.CommunicationTypeID = objpatient.CommunicationTypeID;
                                objpatients.CreatedBy = objpatient.DoctorID;
                                objpatients.OTP = objpatient.OTP;
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                // The popup is wrapped in a NavigationPage and pushed without
                                // animation. The await completes once the page is pushed, not when
                                // it is closed.
                                await Navigation.PushModalAsync(new NavigationPage(new SendOTPPopup(objpatients)), false);


                            }
                            else
                            {
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                await DisplayAlert(Resx.AppResources.error, Response.ErrorMessage.ToString(), Resx.AppResources.ok);

                            }
                        }

                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            {
                                // Request failures in this method hide the spinner first and then
                                // report otpfaialert, ending the call.
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.otpfaialert, Resx.AppResources.ok);
                            }
                            return;
                        }
                    }
                    else
                    {
                        ai_patloader.IsRunning = false;
                        ai_patloader.IsVisible = false;
                        ai_patloader.IsEnabled = false;

                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok); ;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // The outer catch handles failures before or around the request, such as the
                // confirmation dialog, and reports the same otpfaialert text.
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;

                await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.otpfaialert, Resx.AppResources.ok);
            }
        }
        /// <summary>
        /// Main-button handler for a search row bound to ObjSearchPatientsList. Statuses 2 and 7 go
        /// to AddPatient, while status 8 and any other status go to SendOTPtoPatient, so the
        /// explicit status 8 branch ends the same way as the fallthrough.
        /// </summary>
        public void OnAddClicked(object sender, EventArgs e)
        {
            var item = (sender as Image).BindingContext as ObjSearchPatientsList;
            if (item.ConnectionStatusID == 2)
            {
                AddPatient(item);
                return;
            }
            if(item.ConnectionStatusID == 7)
            {
                AddPatient(item);
                return;
            }
            if(item.ConnectionStatusID == 8)
            {
                SendOTPtoPatient(item);
                return;
            }
            SendOTPtoPatient(item);
        }
        /// <summary>
        /// Second-slot handler for patientslist rows. Statuses 2 and 7 go to
        /// UpdateConnectionStatustoRejected, 8 to DeletePatientRecord and 1 to
        /// UpdatePatientStatustoArchive. Any other status does nothing.
        /// </summary>
        public void OnCheckArchiveClicked(object sender,EventArgs e)
        {
            var item = (sender as Image).BindingContext as patientslist;
            if (item.ConnectionStatusID == 2)
            {
                UpdateConnectionStatustoRejected(item);
                return;
            }
            if(item.ConnectionStatusID == 8)
            {
                DeletePatientRecord(item);
                return;
            }
            if(item.ConnectionStatusID == 7)
            {
                UpdateConnectionStatustoRejected(item);
                return;
            }
            if(item.ConnectionStatusID == 1)
            {
                UpdatePatientStatustoArchive(item);
            }
        }
        /// <summary>
        /// Reject-slot handler for search rows. Statuses 2 and 7 go to
        /// UpdateConnectionStatoRejected, 8 to DeletePatientRecordInSearch, and any other status to
        /// SendOTPtoPatient. This matches the layout where active patients with those other
        /// statuses show connect in the reject slot.
        /// </summary>
        void OnRejectClicked(object sender, EventArgs e)
        {
            var item = (sender as Image).BindingContext as ObjSearchPatientsList;
            if (item.ConnectionStatusID == 2)
            {
                UpdateConnectionStatoRejected(item);
                return;
            }
            if(item.ConnectionStatusID == 7)
            {
                UpdateConnectionStatoRejected(item);
                return;
            }
            if(item.ConnectionStatusID == 8)
            {
                DeletePatientRecordInSearch(item);
                return;
            }
            SendOTPtoPatient(item);
        }
        /// <summary>
        /// Asks for confirmation, then posts the row's MyDoctorsID to the DeletePatientByDoctorID
        /// endpoint. Unlike the add and OTP paths, there is no LoginDoctorID check, and the body
        /// carries no other field.
        /// </summary>
        public async void DeletePatientRecordInSearch(ObjSearchPatientsList objdetails)
        {
            try
            {
                bool answer = await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.patremoalert, Resx.AppResources.yes,Resx.AppResources.no);
                if (answer == true)
                {
                    var url = ApiConstants.DeletePatientByDoctorID;
                    JObject param = new JObject();
                    // A MyDoctorsID of 0 or less means nothing is sent and nothing is shown, even
                    // after the user has said yes.
                    if (objdetails.MyDoctorsID > 0)
                    {
                        param.Add("MyDoctorsID", objdetails.MyDoctorsID);
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                // The spinner is turned on only after both the id check and the
                                // network check have passed.
                                ai_patloader.IsRunning = true;
                                ai_patloader.IsVisible = true;
                                ai_patloader.IsEnabled = true;
                                Response = await DoctorinfoApiServices.SaveDetails(param, url);
                                if (Response.IsSuccessful)
                                {
                                    // Success reloads the list through GetPatientListAPI, unlike
                                    // the GetPatientList call in the other methods, then hides the
                                    // spinner and shows repatsualer under the alert title.
                                    await GetPatientListAPI();
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;

                                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.repatsualer, Resx.AppResources.ok);

                                }
                                else
                                {
                                    ai_patloader.IsRunning = false;
                                    ai_patloader.IsVisible = false;
                                    ai_patloader.IsEnabled = false;
                                    await DisplayAlert(Resx.AppResources.error, Response.ErrorMessage.ToString(), Resx.AppResources.ok);

                                }
                            }
                            catch (Exception ex)
                            {

                                ex.Message.ToString();
                                // A request failure hides the spinner before awaiting the
                                // repatfaler alert, the reverse of the order used in
                                // AddPatientwithoutOTP.
                                ai_patloader.IsRunning = false;
                                ai_patloader.IsVisible = false;
                                ai_patloader.IsEnabled = false;
                                 await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.repatfaler, Resx.AppResources.ok);
                                return;
                            }
                        }
                        else
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            ai_patloader.IsEnabled = false;

                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);

                            return;}
                    }
                }
                else
                {
                    // Declining hides the spinner, which this method has not shown at that point.
                    ai_patloader.IsRunning = false;
                    ai_patloader.IsVisible = false;
                    ai_patloader.IsEnabled = false;

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // The outer catch covers failures in the confirmation dialog or parameter building
                // and reports the same repatfaler text as a request failure.
                ai_patloader.IsRunning = false;
                ai_patloader.IsVisible = false;
                ai_patloader.IsEnabled = false;
                 await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.repatfaler, Resx.AppResources.ok);
                return;
            }
        }
        #endregion
    }
}

/*
 * Prepares patient search results for a list, reacts to taps on them, and sends a request linking
 * a patient to the logged-in doctor. GetSearchPatientsfromDB sets each item's button visibility,
 * images and labels from PatientStatus and ConnectionStatusID. It sorts the results by UserName,
 * binds them to lv_searchpatiList and subscribes SearchPatien_ItemSelected. That handler either
 * blocks the tap with an alert or passes the item to SendOTPtoPatient. AddPatient posts the
 * patient and doctor IDs as JSON behind a loading overlay, then refreshes the patient list on
 * success. The shared isBusy/IsBusy pair brackets list preparation, and the Response field holds
 * the last API reply.
 */
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Resx;
using System.ComponentModel;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Mutates each item in place before sorting, so the caller's objects carry the new display
        /// values even though the caller's list stays unsorted. A null SearchList throws at Count
        /// and lands in the catch, which only clears the busy state.
        /// </summary>
        public void GetSearchPatientsfromDB(IList<ObjSearchPatientsList> SearchList)
        {
            try
            {
                // The field is set and the IsBusy notification raised as a pair so bindings see
                // the change; the same pair is repeated at the end and in the catch so busy is
                // cleared on both exits.
                isBusy = true;
                OnPropertyChanged("IsBusy");
                if (SearchList.Count > 0)
                {
                    lv_searchpatiList.IsVisible = true;
                    // Display rules per item: active patient with status 2 or 7 shows connect plus
                    // reject, 8 shows reconnect plus remove, and any other status hides the main
                    // button and reuses the reject slot for connect. Inactive patient with 2 or 7
                    // is the same as active; 8 or any other status shows only the main connect
                    // button.
                    foreach (ObjSearchPatientsList item in SearchList)
                    {
                        if (item.PatientStatus == true)
                        {
                            if (item.ConnectionStatusID == 2)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;
                                // Android and iOS use bare image file names. On a platform
                                // matching neither this check nor the desktop one, the visibility
                                // flags are still set but images and text keep their previous
                                // values.
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "connect_green.png";
                                    string rejectimage = "reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                                // WPF and UWP get the same image names prefixed with the Assets/
                                // folder path; labels come from the same resources as on mobile.
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/connect_green.png";
                                    string rejectimage = "Assets/reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                // Status 7 gets exactly the same buttons, images and labels as
                                // status 2.
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "connect_green.png";
                                    string rejectimage = "reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/connect_green.png";
                                    string rejectimage = "Assets/reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 8)
                            {
                                // For an active patient at status 8 both slots stay visible but
                                // switch to reconnect and remove images and labels.
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "reconnect_green.png";
                                    string rejectimage = "cancel_icon.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.reconnect;
                                    item.RejectText = AppResources.remove;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/reconnect_green.png";
                                    string rejectimage = "Assets/cancel_icon.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.reconnect;
                                    item.RejectText = AppResources.remove;
                                }
                            }
                            else
                            {
                                // Only the second slot is shown here, and it carries the connect
                                // image and label; ButtonImage and ButtonText are left untouched
                                // because that button is hidden.
                                item.Buttonvisible = false;
                                item.Rejectvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string rejectimage = "connect_green.png";
                                    item.RejectImage = rejectimage;
                                    item.RejectText = AppResources.connect;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string rejectimage = "Assets/connect_green.png";
                                    item.RejectImage = rejectimage;
                                    item.RejectText = AppResources.connect;
                                }
                            }
                        }
                        // A separate check rather than an else; a bool value can match only one of
                        // the two, so each item takes one branch set.
                        if (item.PatientStatus == false)
                        {
                            if (item.ConnectionStatusID == 2)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "connect_green.png";
                                    string rejectimage = "reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/connect_green.png";
                                    string rejectimage = "Assets/reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 7)
                            {
                                item.Buttonvisible = true;
                                item.Rejectvisible = true;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "connect_green.png";
                                    string rejectimage = "reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/connect_green.png";
                                    string rejectimage = "Assets/reject_red.png";
                                    item.ButtonImage = connectimage;
                                    item.RejectImage = rejectimage;
                                    item.ButtonText = AppResources.connect;
                                    item.RejectText = AppResources.reject;
                                }
                            }
                            else if (item.ConnectionStatusID == 8)
                            {
                                // Inactive patient at status 8: only the main button shows,
                                // labelled connect, and the hidden reject slot keeps whatever
                                // image and text it had.
                                item.Buttonvisible = true;
                                item.Rejectvisible = false;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "connect_green.png";
                                    item.ButtonImage = connectimage;
                                    item.ButtonText = AppResources.connect;
                                }

                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/connect_green.png";
                                    item.ButtonImage = connectimage;
                                    item.ButtonText = AppResources.connect;
                                }
                            }
                            else
                            {
                                // Every other status for an inactive patient is treated the same
                                // as status 8 above.
                                item.Buttonvisible = true;
                                item.Rejectvisible = false;
                                if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                                {
                                    string connectimage = "connect_green.png";
                                    item.ButtonImage = connectimage;
                                    item.ButtonText = AppResources.connect;
                                }
                                if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                                {
                                    string connectimage = "Assets/connect_green.png";
                                    item.ButtonImage = connectimage;
                                    item.ButtonText = AppResources.connect;
                                }
                            }
                        }
                    }

                    // Reassigning the parameter sorts a new list and leaves the caller's list
                    // order alone. OrderBy is stable, so equal names keep their input order, and
                    // null names sort first under the default string comparer.
                    SearchList = SearchList.OrderBy(x => x.UserName).ToList();
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // On phones the list is sized to fit every row, so it does not scroll on
                        // its own: 105 per row plus 10 spacing, e.g. 3 results give 3*105 + 3*10 =
                        // 345. Other idioms keep their existing height request.
                        lv_searchpatiList.HeightRequest = (SearchList.Count * 105) + (SearchList.Count * 10);
                    }
                    lv_searchpatiList.ItemsSource = SearchList;
                    lv_searchpatiList.ScrollTo(SearchList, ScrollToPosition.Start, false);
                    // Removing before adding keeps a single subscription across repeated searches;
                    // removing a handler that was never attached does nothing.
                    lv_searchpatiList.ItemSelected -= SearchPatien_ItemSelected;
                    lv_searchpatiList.ItemSelected += SearchPatien_ItemSelected;
                }
                else
                {
                    // The list is already empty here; binding it anyway replaces any earlier
                    // results still shown.
                    SearchList.Clear();
                    lv_searchpatiList.ItemsSource = SearchList;
                }
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
            catch (Exception ex)
            {
                // The exception text is read and discarded. Items processed before the failure may
                // already be changed, and the list keeps its previous binding.
                ex.Message.ToString();
                isBusy = false;
                OnPropertyChanged("IsBusy");
            }
        }
        /// <summary>
        /// Clearing SelectedItem below raises ItemSelected again with a null selection, which the
        /// null check turns into a no-op instead of a second alert.
        /// </summary>
        private void SearchPatien_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ObjSearchPatientsList;
            if (e.SelectedItem != null)
            {
                // Statuses 2, 8 and 7 all get the same treatment: the selection is cleared so the
                // row can be tapped again, and an alert is shown instead of any action.
                if (item.ConnectionStatusID == 2)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;

                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    // The alert task is not awaited, so the handler returns while the dialog is
                    // still open.
                    DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
                else if (item.ConnectionStatusID == 8)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;

                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
                else if (item.ConnectionStatusID == 7)
                {
                    try
                    {
                        ((ListView)sender).SelectedItem = null;

                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    DisplayAlert(AppResources.alert, AppResources.patcondealert, AppResources.ok);
                }
                else
                {
                    // Any other status goes on to SendOTPtoPatient without clearing the selection,
                    // so tapping the same row again does not raise ItemSelected until another row
                    // is chosen.
                    SendOTPtoPatient(item);
                }
            }
        }


        /// <summary>
        /// Async void, so callers cannot await or observe failures; every error is handled inside
        /// with an alert. Nothing happens at all when LoginDoctorID is zero or negative.
        /// </summary>
        public async void AddPatient(ObjSearchPatientsList objpatient)
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    string strUrl = ApiConstants.UpdatePatientConnectionStatusByDoctorID;
                    // Request body is a JSON object with three properties: UserID and MyDoctorsID
                    // from the selected patient, and DoctorID from the logged-in doctor.
                    JObject objpat = new JObject();
                    objpat.Add("UserID", objpatient.UserID);
                    objpat.Add("DoctorID", ApiConstants.LoginDoctorID);
                    objpat.Add("MyDoctorsID", objpatient.MyDoctorsID);
                    // Connectivity is checked before the overlay appears, so an offline device
                    // never sees the loading state.
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // The overlay is made of four elements, the background, the layer, the
                            // indicator and the label text, and every exit below hides the same
                            // set again.
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            lbl_loatext.Text = AppResources.addpatmsg;
                            // The reply is stored in the page's shared Response field, so other
                            // members reading it see the result of this call.
                            Response = await DoctorinfoApiServices.SaveDetails(objpat, strUrl);
                            if (Response.IsSuccessful == true)
                            {
                                // The patient list refresh is awaited while the overlay is still
                                // up, and the refresh flag is set to 1 only after it completes. A
                                // failure inside the refresh drops into the catch below, so the
                                // success alert is not shown.
                                await GetPatientList();
                                ApiConstants.PatientListRefresh = 1;
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await DisplayAlert(AppResources.success, AppResources.pataddalert, AppResources.ok);
                            }
                            else
                            {
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // Shows the server's error text. If ErrorMessage is null, ToString
                                // throws and the catch below shows the generic failure alert
                                // instead.
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Handles failures from the request, the list refresh or the alerts.
                            // It hides the overlay and shows the add-failed message.
                            ex.Message.ToString();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
                            return;
                        }
                    }
                    else
                    {
                        // The overlay was never shown on this path; resetting it keeps the page
                        // state uniform before the connectivity alert.
                        ai_indicator.IsRunning = false;
                        ai_indicator.IsVisible = false;
                        ai_indicator.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures before the request starts, such as a null objpatient while
                // building the JSON body. It uses the same reset and failure alert as the inner
                // catch.
                ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
                return;
            }
        }
    }
}

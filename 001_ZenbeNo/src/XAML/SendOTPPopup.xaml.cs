/*
 * Confirms adding a patient to the logged-in doctor's list with a one-time code, for the patient
 * record passed to the constructor. Tapping add checks the entry and posts UserID, DoctorID and
 * the code. On success, GetPatientList pulls changes made since the stored refresh time for API ID
 * 113, saves new profiles locally, removes deleted doctor links, and then the page closes. Resend
 * posts the same patient's UserID and ContactNumber to ask for a new code. Every exit through
 * GoToPage sets ApiConstants.DoctorDBRefresh to 5 before popping the modal, and the ai_loader
 * spinner is switched on and off together with the add and resend controls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using PCLStorage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendOTPPopup : ContentPage
    {
        public int UserID;
        public int DoctorID;

        /// <summary>
        /// Holds the latest add-patient reply; AddPatient reads IsSuccessful and ErrorMessage from
        /// it.
        /// </summary>
        WebAPICommonResponse Response = new WebAPICommonResponse();

        /// <summary>
        /// Holds the latest resend reply; SendOTPPatient counts it as a success only when
        /// IsSuccessful is true and OTP is nonzero.
        /// </summary>
        ResendOTPResponse ResendOtpResponse = new ResendOTPResponse();
        public ObjSearchPatientsList ObjSendOTP = new ObjSearchPatientsList();
        public SendOTPPopup(ObjSearchPatientsList sendotp)
        {
            InitializeComponent();
            BindingContext = this;
            // Every request on this page reads UserID and ContactNumber from this object, so the
            // default instance above is replaced before any button can fire.
            ObjSendOTP = sendotp;
            var title = AppResources.sendotp;
            // Upper-cases the title with the current culture's casing rules; if that throws, the
            // title falls back to the resource text as it is.
            try
            {
                Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = title;
            }


            // The bar is hidden because the page supplies its own cancel label and back button,
            // and both are wired below to GoToPage.
            NavigationPage.SetHasNavigationBar(this, false);

            TapGestureRecognizer cancel = new TapGestureRecognizer();
            cancel.Tapped += (s, e) =>
            {
                GoToPage();
            };
            lbl_cancel.GestureRecognizers.Add(cancel);
            imv_back.Clicked += (s, e) =>
            {
                GoToPage();
            };
        }

        public void GoToDashboard()
        {
            // Writes 6, not the 5 that GoToPage writes, so a reader of DoctorDBRefresh can tell
            // the two exits apart.
            ApiConstants.DoctorDBRefresh = 6;
            Navigation.PopModalAsync();
        }

        public void GoToPage()
        {
            // Disabling cancel stops a second tap from popping again while the modal closes;
            // OnAppearing turns it back on.
            lbl_cancel.IsEnabled = false;
            ApiConstants.DoctorDBRefresh = 5;
            Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true suppresses the default back handling, and the pop is queued through
            // GoToPage so the same refresh flag is set.
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToPage();
            });
            return true;
        }

        void OnAddClicked(object sender, EventArgs e)
        {
            // Rejects null, empty and all-space input: "  " trims to "" and shows the alert. A
            // code such as " 12" keeps its leading space.
            if (cent_otpno.Text != null && cent_otpno.Text != "" && cent_otpno.Text.TrimEnd(' ') != "")
            {
                // Add stays disabled until AddPatient reaches an outcome; every branch in that
                // method turns it back on.
                btn_add.IsEnabled = false;
                if (Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<IAndroidToast>().KeyboardUnfocus();
                }

                // AddPatient is async void, so this returns at once and its exceptions are handled
                // inside it.
                AddPatient();
            }
            else
            {
                btn_add.IsEnabled = true;
                DisplayAlert(AppResources.alert, AppResources.entotplert, AppResources.ok);
                return;
            }
        }

        public async void SendOTPPatient()
        {
            try
            {
                // If either ID is zero or less, nothing happens: no request is sent and no alert
                // is shown.
                if (ApiConstants.LoginDoctorID > 0 && ObjSendOTP.UserID > 0)
                {
                    // Resend is disabled for the duration of the request; each branch below
                    // enables it again.
                    lbl_resend.IsEnabled = false;
                    string url = ApiConstants.ResendOtp;
                    JObject json = new JObject();

                    json.Add("UserID", ObjSendOTP.UserID);
                    json.Add("DoctorID", ApiConstants.LoginDoctorID);
                    json.Add("ContactNumber", ObjSendOTP.ContactNumber);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            ResendOtpResponse = await DoctorinfoApiServices.ResendOtpDetails(json, url);
                            // A reply with IsSuccessful true but OTP 0 still takes the error
                            // branch.
                            if (ResendOtpResponse.IsSuccessful == true && ResendOtpResponse.OTP != 0)
                            {
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                lbl_resend.IsEnabled = true;
                                await DisplayAlert(AppResources.success, AppResources.otpsucalert, AppResources.ok);
                            }
                            else
                            {
                                lbl_resend.IsEnabled = true;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                await DisplayAlert(AppResources.error, AppResources.otpnofaialer, AppResources.ok);

                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the request or the alerts land here; the outer catch
                            // covers failures while the JSON body is built.
                            ex.Message.ToString();
                            lbl_resend.IsEnabled = true;
                            await DisplayAlert(AppResources.failed, AppResources.otpsefaialer, AppResources.ok);
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                        }
                    }
                    else
                    {
                        lbl_resend.IsEnabled = true;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;

                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                lbl_resend.IsEnabled = true;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                await DisplayAlert(AppResources.failed, AppResources.otpsefaialer, AppResources.ok);
            }
        }

        public async void AddPatient()
        {
            try
            {
                string url = ApiConstants.UpdateAddPatients;
                JObject json = new JObject();
                json.Add("UserID", ObjSendOTP.UserID);
                json.Add("DoctorID", ApiConstants.LoginDoctorID);
                // Only trailing spaces are stripped, matching the check in OnAddClicked, which has
                // already ruled out null text.
                json.Add("Otp", cent_otpno.Text.TrimEnd(' ').ToString());
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        ai_loader.IsRunning = true;
                        ai_loader.IsVisible = true;
                        ai_loader.IsEnabled = true;
                        Response = await DoctorinfoApiServices.SaveDetails(json, url);
                        if (Response.IsSuccessful == true)
                        {
                            // The local patient list is synced before the page closes. A false
                            // result from GetPatientList is not checked, so the page closes even
                            // if the sync saved nothing.
                            await GetPatientList();
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_add.IsEnabled = true;
                            GoToPage();
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            // Clears the field so a rejected code must be typed again, then shows
                            // the server's own error text.
                            cent_otpno.Text = "";
                            btn_add.IsEnabled = true;
                            await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception e)
                    {
                        cent_otpno.Text = "";
                        e.Message.ToString();
                        btn_add.IsEnabled = true;
                        await DisplayAlert(AppResources.error, AppResources.patadfaialert, AppResources.ok);
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                    }
                }
                else
                {
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    btn_add.IsEnabled = true;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                btn_add.IsEnabled = true;
                await DisplayAlert(AppResources.error, AppResources.patadfaialert, AppResources.ok);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
            }
        }

        /// <summary>
        /// Runs an incremental patient sync and returns true only when new profiles were inserted
        /// and the insert reported success. Every other case returns false, including no changes,
        /// deletions only, no connection and any exception.
        /// </summary>
        public async Task<bool> GetPatientList()
        {
            bool InsertStatus = false;

            try
            {
                // If no row exists for API ID 113, indexing [0] below throws and the outer catch
                // returns false.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(113);

                if (ApiConstants.LoginDoctorID > 0)
                {
                    string urlpull = ApiConstants.GetMyPatients;
                    JObject jsonpull = new JObject();
                    jsonpull.Add("DoctorID", ApiConstants.LoginDoctorID);
                    jsonpull.Add("LanguageType", "English");
                    // The stored timestamp tells the server to send only changes made after the
                    // last successful sync.
                    jsonpull.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        PatientDetailsModel PatientDetailsApi = await PatientsinfoApiServices.GetPatientDetailsFromAPI(jsonpull, urlpull);
                        // When both lists come back empty, nothing is written and the stored
                        // refresh time stays unchanged.
                        if (PatientDetailsApi.ObjUsersProfileList.Count > 0 || PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                        {
                            // The new timestamp comes from the first returned profile. If only
                            // deletions came back, the old timestamp is written back as it was, so
                            // the next pull starts from the same point.
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi()
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = PatientDetailsApi.ObjUsersProfileList.Count > 0 ? PatientDetailsApi.ObjUsersProfileList[0].RefreshDateTime : ObjLastRefresh[0].RefreshDateTime,
                            });

                            if (PatientDetailsApi.ObjUsersProfileList.Count > 0)
                            {
                                IFolder PatientsFolder = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("PatientPhoto");
                                InsertStatus = await PatientsinfoDBServices.InsertPatientDetailstoDB(PatientDetailsApi.ObjUsersProfileList, PatientsFolder);
                            }
                                // Failures while deleting are swallowed here so that
                                // GetPatiDetails below still runs.
                                try
                                {
                                    if (PatientDetailsApi.ObjDeleteDoctorList.Count > 0)
                                    {
                                        await DeleteDoctorList(PatientDetailsApi.ObjDeleteDoctorList);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ex.Message.ToString();
                                }

                                // Reloads the doctor's patient details from the local database
                                // after inserts and deletes have been applied.
                                await PatientsinfoDBServices.GetPatiDetails(ApiConstants.LoginDoctorID);
                        }
                    }
                    else
                    {
                        // Unlike AddPatient, this no-connection branch only shows the alert and
                        // leaves the spinner as it is.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        InsertStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                InsertStatus = false;
            }
            return InsertStatus;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resets the controls that GoToPage and the requests may have left disabled or running
            // when the page is shown again.
            lbl_cancel.IsEnabled = true;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
        }

        void OnResendOTPClicked(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "Android")
            {
                DependencyService.Get<IAndroidToast>().KeyboardUnfocus();
            }

            // SendOTPPatient is async void and handles its own errors and alerts.
            SendOTPPatient();
        }

        /// <summary>
        /// Deletes local patientslist rows for each MyDoctorsID, running one statement per item in
        /// list order. It returns true only if every delete ran; if one throws, the earlier deletes
        /// stay applied and it returns false. An empty list returns true.
        /// </summary>
        public async Task<bool> DeleteDoctorList(IList<ObjDeleteDoctorList> objDeleteDoctorList)
        {
            bool Status = false;
            try
            {
                for (int i = 0; i < objDeleteDoctorList.Count; i++)
                {
                    // The ? placeholder binds MyDoctorsID as a parameter rather than splicing it
                    // into the SQL text.
                    await App.Database.DBConnection().ExecuteAsync("delete from " + "patientslist" + " where " + "MyDoctorsID" + " = ?", objDeleteDoctorList[i].MyDoctorsID);
                }
                Status = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Status = false;
            }
            return Status;
        }
    }
}

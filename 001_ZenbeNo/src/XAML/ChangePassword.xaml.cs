/*
 * Lets a signed-in doctor change a four-digit PIN, or ask the server to send a forgotten one. The
 * constructor wires up the entries, the eye icons and the cancel and back actions. Save runs
 * OnSaveClicked, then VerifyPassword, which checks the typed old PIN against the stored decrypted
 * one and validates the new pair. It then runs UpdatePassword, which posts the change, and
 * GetLoginDetails, which re-fetches the user record with the new PIN and stores it locally.
 * GoBacPage then marks the doctor logged out and opens LoginPage. The LoginDetails field is
 * reloaded from the local database at each step, and a loader overlay covers the page during every
 * server call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ZenbeNo.CustomRenders;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models.WebAPIModelsAsync;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        /// <summary>
        /// Local login rows. VerifyPassword, UpdatePassword, GetLoginDetails and
        /// ForgotPwdClickMethod each reload them, and row 0 supplies the user name, role and stored
        /// PIN used by every request and check on this page.
        /// </summary>
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// Reply from the most recent change-PIN or forgot-PIN call; its IsSuccessful and
        /// ErrorMessage decide which alert the user sees.
        /// </summary>
        WebAPICommonResponse Response = new WebAPICommonResponse();
        /// <summary>
        /// User record returned by GetHsUsers after a successful change; only its objHsUsersList is
        /// read.
        /// </summary>
        LoginDetailModel UpdatedLoginResponse = new LoginDetailModel();

        public ChangePassword()
        {
            InitializeComponent();
            // Binding the page to itself lets the XAML bind directly to page members.
            BindingContext = this;

            // The title is uppercased with the current culture's casing rules; if that throws, the
            // plain resource string is used, so the page always gets a title.
            string StrPageName = Resx.AppResources.changepwd;
            try
            {
                Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(StrPageName);
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
                Title = StrPageName;
            }

            // Pressing return moves focus from old to new to confirm; on the confirm entry it just
            // drops focus, closing the keyboard.
            cent_oldpassw.Completed += (sender, e) => { cent_newpassw.Focus(); };

            cent_newpassw.Completed += (sender, e) => { cent_Cfmewpassw.Focus(); };

            cent_Cfmewpassw.Completed += (sender, e) => { cent_Cfmewpassw.Unfocus(); };

            // The header back button, the Cancel label and the hardware back button
            // (OnBackButtonPressed) all go through GoToBackPage, so the discard prompt applies to
            // every way out.
            imv_back.Clicked += (object sender, EventArgs e) =>
            {
                GoToBackPage();
            };

            var tap1 = new TapGestureRecognizer();
            tap1.Tapped += (s, e) => {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(tap1);

            // Each eye icon toggles masking only for its own entry, through EyeTouchOld,
            // EyeTouchNew or EyeTouchCnfm.
            var tap2 = new TapGestureRecognizer();
            tap2.Tapped += (s, e) => {
                EyeTouchOld();
            };
            imv_eyeicon_old.GestureRecognizers.Add(tap2);

            var tap3 = new TapGestureRecognizer();
            tap3.Tapped += (s, e) => {
                EyeTouchNew();
            };
            imv_eyeicon_new.GestureRecognizers.Add(tap3);

            var tap4 = new TapGestureRecognizer();
            tap4.Tapped += (s, e) => {
                EyeTouchCnfm();
            };
            imv_eyeicon_cnfm.GestureRecognizers.Add(tap4);

            var tap5 = new TapGestureRecognizer();
            tap5.Tapped += (s, e) => {
                ForgotPwdClickMethod();
            };
            // Tapping the forgot label starts the forgot-PIN request straight away, with no
            // confirmation dialog.
            lbl_forgotpin.GestureRecognizers.Add(tap5);

            // The TextChanged handler is attached when the entry gains focus; once the text
            // reaches four characters, focus jumps to the next entry, matching the four-digit
            // length VerifyPassword requires.
            cent_oldpassw.Focused += (sender, e) =>
            {
                cent_oldpassw.TextChanged += (sendr, xe) =>
                {
                    if (cent_oldpassw.Text.Length == 4)
                    {
                        cent_newpassw.Focus();
                    }
                };
            };
            cent_newpassw.Focused += (sender, e) =>
            {
                cent_newpassw.TextChanged += (sendr, xe) =>
                {
                    if (cent_newpassw.Text.Length == 4)
                    {
                        cent_Cfmewpassw.Focus();
                    }
                };
            };    
            // The confirm entry drops focus at four characters instead of moving on, which closes
            // the keyboard once the last PIN is complete.
            cent_Cfmewpassw.Focused += (sender, e) =>
            {
                cent_Cfmewpassw.TextChanged += (sendr, xe) =>
                {
                    if (cent_Cfmewpassw.Text.Length == 4)
                    {
                        cent_Cfmewpassw.Unfocus();
                    }
                };
            };
        }

        public async void GoToBackPage()
        {
            // Cancel stays disabled while the prompt is open, so repeated taps cannot stack
            // dialogs. It is re-enabled only if the user answers no and stays on the page.
            lbl_cancel.IsEnabled = false;
            // The prompt appears only if any of the three entries holds text. Null and empty count
            // alike, so a blank form leaves at once, and a yes discards what was typed.
            if ((cent_oldpassw.Text != null && cent_oldpassw.Text != "") || (cent_newpassw.Text != null && cent_newpassw.Text != "") || (cent_Cfmewpassw.Text != null && cent_Cfmewpassw.Text != ""))
            {
                if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.donyouclosealert,Resx.AppResources.yes, Resx.AppResources.no))
                {
                    GoBackPage();
                }
                else
                {
                    lbl_cancel.IsEnabled = true;
                }
            }
            else
            {
                GoBackPage();
            }
        }

        /// <summary>
        /// Leaves without changing the PIN: sets the shared ApiConstants.DoctorDBRefresh to 8, pops
        /// this modal and pushes MasterPage without animation.
        /// </summary>
        public void GoBackPage()
        {
			ApiConstants.DoctorDBRefresh = 8;
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new MasterPage(), false);
        }
        /// <summary>
        /// Used only after a successful change. It flags the local login as logged out, then
        /// replaces this page with LoginPage so the doctor signs in again with the new PIN.
        /// </summary>
        public void GoBacPage()
        {
            UpdateDoctorLoginDetails();
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new LoginPage(), false);
        }

        /// <summary>
        /// Runs a SQL update that sets IsLogout to '1' on the local row matching LoginDoctorID.
        /// Status only tells whether issuing the statement threw, and GoBacPage discards it.
        /// </summary>
        public bool UpdateDoctorLoginDetails()
        {
            bool Status = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update doctorlogindetails set IsLogout ='1' where DoctorID=?", PCLUtils.ApiConstants.LoginDoctorID);
                Status = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Status = false;
            }
            return Status;
        }

        /// <summary>
        /// Returning true stops the platform's own back navigation. GoToBackPage runs on the main
        /// thread because it shows an alert and navigates.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToBackPage();
            });
            return true;
        }

        /// <summary>
        /// On Android the icon swaps between the two images, chosen by comparing the current file
        /// name. Other platforms keep the same icon and only the masking changes.
        /// </summary>
        public void EyeTouchOld()
        {
            string sourceStr = imv_eyeicon_old.Source as FileImageSource;
            if (Device.RuntimePlatform == "Android")
            {
                if (String.Equals(sourceStr, "visibility_off.png"))
                {
                    imv_eyeicon_old.Source = "password_eye_icon.png";
                }
                else
                {
                    imv_eyeicon_old.Source = "visibility_off.png";
                }

            }
            cent_oldpassw.IsPassword = !cent_oldpassw.IsPassword;

        }
        public void EyeTouchNew()
        {
            string sourceStr = imv_eyeicon_new.Source as FileImageSource;
            if (Device.RuntimePlatform == "Android")
            {
                if (String.Equals(sourceStr, "visibility_off.png"))
                {
                    imv_eyeicon_new.Source = "password_eye_icon.png";
                }
                else
                {
                    imv_eyeicon_new.Source = "visibility_off.png";
                }

            }
            cent_newpassw.IsPassword = !cent_newpassw.IsPassword;

        }
        public void EyeTouchCnfm()
        {
            string sourceStr = imv_eyeicon_cnfm.Source as FileImageSource;
            if (Device.RuntimePlatform == "Android")
            {
                if (String.Equals(sourceStr, "visibility_off.png"))
                {
                    imv_eyeicon_cnfm.Source = "password_eye_icon.png";
                }
                else
                {
                    imv_eyeicon_cnfm.Source = "visibility_off.png";
                }

            }
            cent_Cfmewpassw.IsPassword = !cent_Cfmewpassw.IsPassword;

        }

        /// <summary>
        /// Connectivity is checked here first; VerifyPassword and UpdatePassword check again before
        /// their own network steps.
        /// </summary>
        public void OnSaveClicked(object sender, EventArgs e)
        {
            if (Utils.CheckInternet.IsConnecttoNET())
            {
                VerifyPassword();
            }
            else
            {
                DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
            }
        }

        /// <summary>
        /// Rules run in a fixed order and the first failure shows its alert and stops: old PIN
        /// present, old PIN equal to the stored one, new present, confirm present, new is 4
        /// characters, confirm is 4 characters, new equals confirm, new differs from old. Example:
        /// stored "1234", old "1234", new "5678", confirm "5679" passes every length check and
        /// stops at nomancpinalert. Nothing happens when LoginDoctorID is not positive.
        /// </summary>
        public async void VerifyPassword()
        {
            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
            if (PCLUtils.ApiConstants.LoginDoctorID > 0)
            {
                if (Utils.CheckInternet.IsConnecttoNET())
                {
                    if (cent_oldpassw.Text != null && cent_oldpassw.Text != "")
                    {
                        // The comparison is exact and case-sensitive against the decrypted
                        // password held in the first local login row.
                        if (!LoginDetails[0].DecryptedPassword.Equals(cent_oldpassw.Text))
                        {
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.ploldpinalert, Resx.AppResources.ok);
                        }
                        else if (cent_newpassw.Text != null && cent_newpassw.Text != "")
                        {
                            if (cent_Cfmewpassw.Text != null && cent_Cfmewpassw.Text != "")
                            {
                                if (cent_newpassw.Text.Length == 4)
                                {
                                    if (cent_Cfmewpassw.Text.Length == 4)
                                    {
                                        // Both lengths are already known to be 4 here, so the
                                        // string equality alone decides this branch.
                                        if (cent_newpassw.Text.Length == cent_Cfmewpassw.Text.Length && cent_newpassw.Text == cent_Cfmewpassw.Text)
                                        {
                                            // Reusing the current PIN is rejected: old "1234" and
                                            // new "1234" shows oldnnewpinalert instead of calling
                                            // the server.
                                            if (cent_oldpassw.Text != cent_newpassw.Text)
                                            {
                                                UpdatePassword();
                                            }
                                            else
                                            {
                                                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.oldnnewpinalert, Resx.AppResources.ok);
                                            }
                                        }
                                        else
                                        {
                                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.nomancpinalert, Resx.AppResources.ok);
                                        }
                                    }
                                    else
                                    {
                                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plcndigipinalert, Resx.AppResources.ok);
                                    }
                                }
                                else
                                {
                                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.pldigitpinalert, Resx.AppResources.ok);
                                }
                            }
                            else
                            {
                                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plconfpinalert, Resx.AppResources.ok);
                            }
                        }
                        else
                        {
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plnewpinalert, Resx.AppResources.ok);
                        }
                    }
                    else
                    {
                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plprooldpinalert, Resx.AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
        }

        /// <summary>
        /// Sends EntityID (the stored user name), the typed old and new PINs and the stored RoleID
        /// to the UpdateChangePin endpoint. Nothing is sent when there is no local login row.
        /// </summary>
        public async void UpdatePassword()
        {
            try
            {
                LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                if (LoginDetails.Count > 0)
                {
                    string APIURL = PCLUtils.ApiConstants.UpdateChangePin;
                    JObject JOUpdatePasswordInput = new JObject();
                    JOUpdatePasswordInput.Add("EntityID", LoginDetails[0].UserName);
                    JOUpdatePasswordInput.Add("OldPassword",  cent_oldpassw.Text);
                    JOUpdatePasswordInput.Add("NewPassword",  cent_newpassw.Text);
                    JOUpdatePasswordInput.Add("RoleID", LoginDetails[0].RoleID);

                    if (Utils.CheckInternet.IsConnecttoNET())
                    {
                        try
                        {
                            // The overlay is actIndview, st_layer and ai_loader together, and
                            // every exit path below hides all of them again.
                            actIndview.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            lbl_loatext.Text = Resx.AppResources.updatamsg;

                            Response = await DoctorinfoApiServices.SaveDoctorDetailsApi(JOUpdatePasswordInput, APIURL);
                            // On success the local record is refreshed with the new PIN before the
                            // overlay is hidden. The success alert is awaited before GoBacPage
                            // leaves, so the user sees it first.
                            if (Response.IsSuccessful)
                            {
                                await GetLoginDetails();
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                actIndview.IsVisible = false;

                                await DisplayAlert(Resx.AppResources.success, Resx.AppResources.pinchsucalert, Resx.AppResources.ok);
                                GoBacPage();
                            }
                            else
                            {
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                actIndview.IsVisible = false;

                                // On failure the server's own ErrorMessage is shown, and the user
                                // stays on the page to try again.
                                await DisplayAlert(Resx.AppResources.failed, Response.ErrorMessage.ToString(), Resx.AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            await DisplayAlert(Resx.AppResources.error, Resx.AppResources.pinchafaialert, Resx.AppResources.ok);
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            actIndview.IsVisible = false;
                        }
                    }
                    else
                    {
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        actIndview.IsVisible = false;
                        await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                    }

                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert(Resx.AppResources.error, Resx.AppResources.pinchafaialert, Resx.AppResources.ok);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                actIndview.IsVisible = false;
            }
        }

        /// <summary>
        /// Re-fetches the user from GetHsUsers with the stored user name and the new PIN.
        /// RefreshDateTime comes from this user's refresh row for API id 160 when one exists,
        /// otherwise from the general row for that id.
        /// </summary>
        public async Task<bool> GetLoginDetails()
        {
            bool UpdateStatus = false;

            try
            {
                string APIURL = PCLUtils.ApiConstants.GetHsUsers;
                string Password = cent_newpassw.Text;
                string DateTime = "";

                List<lastrefreshapi> objRefresh = await LastRefreshDBServices.SelectWithApiID(160);
                List<loginlastrefreshapi> loginRefresh = await LastRefreshDBServices.LoginSelectWithApiID(160, LoginDetails[0].UserName);
                if (loginRefresh.Count > 0 && loginRefresh != null)
                {
                    DateTime = loginRefresh[0].RefreshDateTime;
                }
                else
                {
                    DateTime = objRefresh[0].RefreshDateTime;
                }

                JObject JOLoginDetails = new JObject();
                JOLoginDetails.Add("IN_UserName", LoginDetails[0].UserName);
                JOLoginDetails.Add("IN_Password", Password);
                JOLoginDetails.Add("RefreshDateTime", DateTime);

                if (Utils.CheckInternet.IsConnecttoNET())
                {
                    UpdatedLoginResponse = await DoctorinfoApiServices.GetDoctorLoginDetailsFromAPI(JOLoginDetails, APIURL);
                    // When at least one user comes back, the per-user refresh row is saved with
                    // the general row's ID and ApiName plus the server's new RefreshDateTime. The
                    // returned users are then inserted locally, and LoginDetails is reloaded only
                    // if the insert reports success.
                    if (UpdatedLoginResponse.objHsUsersList.Count > 0)
                    {
                        await LastRefreshDBServices.LoginUpdateLastRefreshapi(new loginlastrefreshapi()
                        {
                            ID = objRefresh[0].ID,
                            ApiName = objRefresh[0].ApiName,
                            UserName = LoginDetails[0].UserName,
                            RefreshDateTime = UpdatedLoginResponse.objHsUsersList[0].RefreshDateTime
                        });
                        UpdateStatus = await DoctorinfoDBServices.InsertDoctorLoginDetailsToDB(UpdatedLoginResponse.objHsUsersList);
                        if (UpdateStatus)
                        {
                            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                        }
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Any exception yields false; otherwise the result is the insert's status.
                // UpdatePassword awaits this method but ignores what it returns.
                UpdateStatus = false;
            }

            return UpdateStatus;
        }

        /// <summary>
        /// Forgot-PIN request. The overlay shows the SMS loading label (lbl_loatextsms) in place of
        /// lbl_loatext. It then sends the stored user name with a fixed RoleID of 2 to
        /// DocForgotPassword.
        /// </summary>
        public async void ForgotPwdClickMethod()
        {
            lbl_loatext.IsVisible = false;
            lbl_loatextsms.IsVisible = true;

            actIndview.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsRunning = true;
            ai_loader.IsVisible = true;
            ai_loader.IsEnabled = true;
            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
            if (PCLUtils.ApiConstants.LoginDoctorID > 0)
            {
                string APIURL = PCLUtils.ApiConstants.DocForgotPassword;
                JObject JOUpdatePasswordInput = new JObject();
                JOUpdatePasswordInput.Add("Username", LoginDetails[0].UserName);
                JOUpdatePasswordInput.Add("RoleID", 2);
                WebAPICommonResponse Obj = new WebAPICommonResponse();

                if (Utils.CheckInternet.IsConnecttoNET())
                {
                    Response = await DoctorinfoApiServices.SaveDoctorDetailsApi(JOUpdatePasswordInput, APIURL);
                    // Every outcome of the server call swaps the two loading labels back and hides
                    // the overlay before showing its alert.
                    if (Response.IsSuccessful)
                    {
                        lbl_loatext.IsVisible = true;
                        lbl_loatextsms.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        actIndview.IsVisible = false;
                        await DisplayAlert(Resx.AppResources.success, Resx.AppResources.pinsentregmobalert, Resx.AppResources.ok);
                    }
                    else
                    {
                        lbl_loatext.IsVisible = true;
                        lbl_loatextsms.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        actIndview.IsVisible = false;
                        // The server's message is shown when it is non-empty; otherwise the
                        // generic invpinplsagnalert resource is shown.
                        if (Response.ErrorMessage != ""  && Response.ErrorMessage != null)
                        {
                            await DisplayAlert(Resx.AppResources.failed, Response.ErrorMessage.ToString(), Resx.AppResources.ok);

                        }else
                        {
                            await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.invpinplsagnalert, Resx.AppResources.ok);
                        }
                    }
                }
                else
                {
                    lbl_loatext.IsVisible = true;
                    lbl_loatextsms.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    actIndview.IsVisible = false;
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
        }
    }
}

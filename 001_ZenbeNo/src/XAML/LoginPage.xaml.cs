/*
 * Runs the doctor sign-in screen. A ten-character login ID and a PIN split over four one-character
 * boxes are checked, sent to a web API, and matched against the locally stored login row before
 * the MasterPage is opened modally. When the page is built, it seeds the last-refresh table if
 * that table is empty. It also goes straight to the dashboard when the stored login row is not
 * marked as logged out. Results reach other pages through static ApiConstants values set just
 * before navigation. A busy overlay (cnt_actBackgnd, st_Layer, ai_loader) covers the page while
 * the request runs and is hidden again when the response has been handled.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms.Xaml;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;

using System;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.DBInterfaces;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Static backing fields, so the values are shared by every LoginPage instance and survive
        /// the page; GetSMS writes both directly.
        /// </summary>
        public static string _password;
        public static string _username;       

        public static string Password                   //Verification code of Doctors logged in App from SMS
        {
            get { return _password; }
            set { _password = value; }
        }

        public static string UserName                   //Informs user who logged in to the App
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Holds the most recent read of the local doctorlogindetails table; both startup and
        /// GetDoctorLogin only ever look at element 0.
        /// </summary>
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        /// <summary>
        /// Server response from the last login request; GetDoctorLogin reads objHsUsersList from it
        /// even when the request was skipped because the device was offline.
        /// </summary>
        LoginDetailModel ObjLoginResponse = new LoginDetailModel();
        List<lastrefreshapi> lastrefreshListitems = new List<lastrefreshapi>();
        public LoginPage()
        {
            // InitializeComponent must run first, because every named control used below
            // (lbl_loginid, cent_pinone, ai_loader and others) is created by it.
            InitializeComponent();
            BindingContext = this;

            //-----------------------------------Grt Create LastRefresh API-----------------------------
            GetCreateLastRefresh();

            // Wires tap and focus handlers after the stored-login check has been started; if that
            // check navigates away, the handlers are still attached to this page.
            InitializingLabels();
            //Device Specific Layout
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // Phone layout uses tight side margins and a negative top margin on st_border,
                // pulling the form up under a smaller logo; idioms other than phone, tablet and
                // desktop keep the XAML values.
                lbl_loginid.Margin = new Thickness(10, 3, 10, 0);
                cent_loginid.Margin = new Thickness(10, 0, 10, 3);
                lbl_pwd.Margin = new Thickness(10, 0, 10, 0);
                st_border.Margin = new Thickness(10, -30, 10, 0);
                Iv_DshLogo.HeightRequest = 120;
                Iv_DshLogo.WidthRequest = 70;
            }
            else if (Device.Idiom == TargetIdiom.Tablet)
            {
                lbl_loginid.Margin = new Thickness(10, 3, 10, 3);
                cent_loginid.Margin = new Thickness(10, 3, 10, 3);
                lbl_pwd.Margin = new Thickness(10, 3, 10, 3);
                st_border.Margin = new Thickness(50, 0, 50, 0);
                Iv_DshLogo.HeightRequest = 200;
                Iv_DshLogo.WidthRequest = 120;
            }
            else if (Device.Idiom == TargetIdiom.Desktop)
            {
                lbl_loginid.Margin = new Thickness(10, 3, 10, 3);
                cent_loginid.Margin = new Thickness(10, 3, 10, 3);
                lbl_pwd.Margin = new Thickness(10, 3, 10, 3);
                st_border.Margin = new Thickness(200, 0, 200, 0);
                Iv_DshLogo.HeightRequest = 300;
                Iv_DshLogo.WidthRequest = 180;
            }

            // Starts with the busy overlay hidden so the form can be used; GetDoctorLogin shows it
            // again while a request runs.
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            ai_loader.IsRunning = false;
            cnt_actBackgnd.IsVisible = false;
            st_Layer.IsVisible = false;
        }

        /// <summary>
        /// Auto-login path: the first two database reads block through .Result, so the constructor
        /// waits for them before the async insert or navigation continues. Any exception is
        /// swallowed, leaving the user on the login form.
        /// </summary>
        public async void GetCreateLastRefresh()
        {
            try
            {
                //---------------------------- If Login Already by logout---------------------------------------
                lastrefreshListitems = LastRefreshDBServices.GetLastrefreshapi().Result;
                // An empty last-refresh table is filled with the default list, so later refresh
                // logic always finds rows to read.
                if (lastrefreshListitems.Count == 0)
                {
                    await LastRefreshDBServices.Insertapi(LastRefreshDBServices.LastrefreshDefaultList());
                }

                LoginDetails = DoctorinfoDBServices.GetDoctorLoginDetails().Result;
                // A stored row whose IsLogout is false means the doctor never signed out, so the
                // PIN prompt is skipped. IsFirstTimeLogin 0 marks this as a returning session.
                if (LoginDetails != null && LoginDetails.Count > 0 && LoginDetails[0].IsLogout == false)
                {
                    ApiConstants.IsFirstTimeLogin = 0;
                    GoToDashboard(LoginDetails[0]);
                }
                //-------------------------------------------------------------------------------------
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
            }
        }
       
        public void InitializingLabels()
        {
            // To popup new page while clicking the label
            var resendPinTap = new TapGestureRecognizer();
            // Tapping the resend-PIN label opens ResendPinPage modally through GoToForgotPwd.
            resendPinTap.Tapped += (s, e) =>
            {
                GoToForgotPwd();
            };
            lbl_resendpin.GestureRecognizers.Add(resendPinTap);

            #region Avoid black Spot in cent_pinone
            // Auto-advance for the PIN boxes: the TextChanged handler is attached each time the
            // box gains focus, and once the box holds exactly one character focus jumps to the
            // next box. An empty or cleared box leaves focus where it is.
            cent_pinone.Focused += (object sender, FocusEventArgs e) =>
            {
                cent_pinone.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    if (cent_pinone.Text != null && cent_pinone.Text != "" && cent_pinone.Text.Length == 1)
                    {
                        cent_pintwo.Focus();
                    }
                };
            };
            #endregion

            #region Avoid black Spot in cent_pintwo
            cent_pintwo.Focused += (object sender, FocusEventArgs e) =>
            {
                cent_pintwo.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    if (cent_pintwo.Text != null && cent_pintwo.Text != "" && cent_pintwo.Text.Length == 1)
                    {
                        cent_pinthree.Focus();
                    }

                };
            };
            #endregion

            #region Avoid black Spot in cent_pinthree
            cent_pinthree.Focused += (object sender, FocusEventArgs e) =>
            {
                cent_pinthree.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    if (cent_pinthree.Text != null && cent_pinthree.Text != "" && cent_pinthree.Text.Length == 1)
                    {
                        cent_pinfour.Focus();
                    }

                };
            };
            #endregion

            #region Avoid black Spot in cent_pinfour
            cent_pinfour.Focused += (object sender, FocusEventArgs e) =>
            {
                // The last PIN box drops focus and moves it to the sign-in button rather than to
                // another entry, so a full PIN leaves the cursor ready to submit.
                cent_pinfour.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    if (cent_pinfour.Text != null && cent_pinfour.Text != "" && cent_pinfour.Text.Length == 1)
                    {
                        cent_pinfour.Unfocus();
                        btn_signin.Focus();
                    }

                };
            };
            #endregion

            #region Avoid black Spot in doctor login ID
            cent_loginid.Focused += (object sender, FocusEventArgs e) =>
            {
                cent_loginid.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    // Ten characters is the same length LoginValidations demands, so focus moves
                    // to the first PIN box only when the ID is complete.
                    if (cent_loginid.Text != null && cent_loginid.Text != "" && cent_loginid.Text.Length == 10)
                    {
                        cent_pinone.Focus();
                    }

                };
            };
            #endregion

            // To popup new page while clicking the label
            var eyeIconTap = new TapGestureRecognizer();
            eyeIconTap.Tapped += (s, e) =>
            {
                GoToEyeTouch();
            };
            imv_eyeicon.GestureRecognizers.Add(eyeIconTap);

        }

        /// <summary>
        /// Toggles PIN visibility. The icon file name is compared with visibility_off.png to decide
        /// which image to show next, and each of the four boxes flips its own IsPassword flag.
        /// </summary>
        public void GoToEyeTouch()
        {
            var valimg = (imv_eyeicon.Source as FileImageSource);

            var value = (string)valimg;
            // The icon is swapped only on Android and iOS; on other platforms the masking still
            // toggles but the image stays the same.
            if (Device.RuntimePlatform == "Android")
            {
                if (String.Equals(value, "visibility_off.png"))
                {
                    imv_eyeicon.Source = "password_eye_icon.png";
                }
                else { imv_eyeicon.Source = "visibility_off.png"; }

            }
            if (Device.RuntimePlatform == "iOS")
            {
                if (String.Equals(value, "visibility_off.png"))
                {
                    imv_eyeicon.Source = "password_eye_icon.png";
                }
                else { imv_eyeicon.Source = "visibility_off.png"; }
            }
            // Each box is flipped independently rather than set from one shared state, so the
            // boxes stay in step only if they start with the same IsPassword value.
            cent_pinone.IsPassword = (cent_pinone.IsPassword) ? false : true;
            cent_pintwo.IsPassword = (cent_pintwo.IsPassword) ? false : true;
            cent_pinthree.IsPassword = (cent_pinthree.IsPassword) ? false : true;
            cent_pinfour.IsPassword = (cent_pinfour.IsPassword) ? false : true;
        }

        public void GoToSignup()
        {
           
        }

        public void GoToForgotPwd()
        {
            // Opened without animation inside its own NavigationPage, so ResendPinPage gets a
            // navigation bar of its own.
            Navigation.PushModalAsync(new NavigationPage(new ResendPinPage()), false);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the login page is never popped. The
        /// exit question runs on the main thread, and only on Android does a Yes answer close the
        /// app through the IAndroidToast service.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var answer = await DisplayAlert(ZenbeNo.Resx.AppResources.alert, ZenbeNo.Resx.AppResources.appexitmsg, ZenbeNo.Resx.AppResources.yes, ZenbeNo.Resx.AppResources.no);
                if (answer)
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        DependencyService.Get<IAndroidToast>().CloseApp();
                    }
                }
            });
            return true;
        }

        #region LoginPage UI Launch to MasterPage
        private void OnLogInClicked(object sender, EventArgs args)
        {
            LoginValidations();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each with its own alert. First the
        /// login ID must be exactly ten characters. Next, each PIN box must hold something other
        /// than only spaces. Then each box must be exactly one character, and finally the device
        /// must be online. For example, the ID 9876543210 with boxes 1,2,3,4 passes every check.
        /// </summary>
        public void LoginValidations()
        {
            if (cent_loginid.Text != null && cent_loginid.Text != "" && cent_loginid.Text.Length == 10)
            {
                if (cent_pinone.Text != null && cent_pinone.Text.TrimEnd(' ') != "" && cent_pintwo.Text != null && cent_pintwo.Text.TrimEnd(' ') != "" && cent_pinthree.Text != null && cent_pinthree.Text.TrimEnd(' ') != "" && cent_pinfour.Text != null && cent_pinfour.Text.TrimEnd(' ') != "")
                {
                    // A box with two characters, such as one pasted into a single entry, fails
                    // here even though it passed the emptiness check above.
                    if (cent_pinone.Text.Length == 1 && cent_pintwo.Text.Length == 1 && cent_pinthree.Text.Length == 1 && cent_pinfour.Text.Length == 1)
                    {
                        if (CheckInternet.IsConnecttoNET())                                 //To check Internet is connectd or not at the time of login
                        {
                            // The sign-in button is disabled before the request so a second tap
                            // cannot start a parallel login; error paths turn it back on, and
                            // OnAppearing does too.
                            btn_signin.IsEnabled = false;
                            if (Device.RuntimePlatform == "Android")
                            {
                                DependencyService.Get<IAndroidToast>().KeyboardUnfocus();
                            }
                            GetDoctorLogin();
                        }
                        else
                        {
                            btn_signin.IsEnabled = true;
                            DisplayAlert(ZenbeNo.Resx.AppResources.alert, ZenbeNo.Resx.AppResources.plscheckinter, ZenbeNo.Resx.AppResources.ok);
                        }
                    }
                    else { DisplayAlert(ZenbeNo.Resx.AppResources.alert, ZenbeNo.Resx.AppResources.plsenloginid, ZenbeNo.Resx.AppResources.ok); }
                }
                else { DisplayAlert(ZenbeNo.Resx.AppResources.alert, ZenbeNo.Resx.AppResources.plsenterpin, ZenbeNo.Resx.AppResources.ok); }
            }
            else { DisplayAlert(ZenbeNo.Resx.AppResources.alert, ZenbeNo.Resx.AppResources.plsenloginid, ZenbeNo.Resx.AppResources.ok); }
        }

        /// <summary>
        /// Builds the request and shows the overlay, then compares the server's user with the
        /// stored row, choosing one of four outcomes. The same user with changed credentials is
        /// updated locally. The same user with unchanged credentials is simply signed in again. A
        /// different user triggers a wipe of all tables and a fresh insert. With no stored row, the
        /// user is inserted. Each outcome ends in GoToDashboard.
        /// </summary>
        public async void GetDoctorLogin()
        {
            try
            {
                /////-------------------------Api to find User's Login Authentication-------------------------
                string url = ApiConstants.GetHsUsers;
                // The four one-character boxes are joined in order, so boxes 1,2,3,4 give the PIN
                // 1234.
                string pin = cent_pinone.Text + cent_pintwo.Text + cent_pinthree.Text + cent_pinfour.Text;
                JObject jobj = new JObject();
                jobj.Add("IN_UserName", cent_loginid.Text.TrimEnd(' '));
                jobj.Add("IN_Password", pin.TrimEnd(' '));
                // RefreshDateTime is sent as a fixed string, so the value does not depend on the
                // local last-refresh rows.
                jobj.Add("RefreshDateTime", "2015-01-01");
                cnt_actBackgnd.IsVisible = true;
                st_Layer.IsVisible = true;
                ai_loader.IsRunning = true;
                ai_loader.IsVisible = true;
                ai_loader.IsEnabled = true;
                // Connectivity is checked again because it may have dropped since
                // LoginValidations. When offline, the alert is shown, but execution still
                // continues to the response check below.
                if (CheckInternet.IsConnecttoNET())                 //To check Internet is connectd or not at the time of login
                {
                    ObjLoginResponse = await DoctorinfoApiServices.GetDoctorLoginDetailsFromAPI(jobj, url);
                }
                else
                {
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_Layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    btn_signin.IsEnabled = true;
                    await DisplayAlert(ZenbeNo.Resx.AppResources.alert, ZenbeNo.Resx.AppResources.plscheckinter, ZenbeNo.Resx.AppResources.ok);
                }

                // An empty or missing user list is treated as invalid credentials: the inputs are
                // cleared and the invalid-user alert is shown.
                if (ObjLoginResponse.objHsUsersList != null && ObjLoginResponse.objHsUsersList.Count > 0)
                {
                    try
                    {
                        #region Login Validation
                        LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                        if (LoginDetails.Count > 0)
                        {
                            // Matching on HsUserID decides whether the stored local data belongs
                            // to the doctor now signing in.
                            if (LoginDetails[0].HsUserID == ObjLoginResponse.objHsUsersList[0].HsUserID)          //---Edit Login Valdn---
                            {
                                //-------------------------If Doctor override the Login Credentials at Server-------------------------------
                                if (ObjLoginResponse.objHsUsersList[0].UserName != LoginDetails[0].UserName || ObjLoginResponse.objHsUsersList[0].Password != LoginDetails[0].Password)
                                {
                                    try
                                    {
                                        await DoctorinfoDBServices.UpdateDoctorLoginDetailsToDB(ObjLoginResponse.objHsUsersList);
                                    }
                                    catch (Exception ex)
                                    {
                                        var message = ex.Message.ToString();
                                    }
                                    // The row is re-read even if the update threw, because that
                                    // exception is swallowed; navigation then uses whatever the
                                    // table now holds.
                                    LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                                    if (LoginDetails.Count > 0)
                                    {
                                        ApiConstants.IsFirstTimeLogin = 1;
                                        GoToDashboard(LoginDetails[0]);
                                    }
                                }
                                else
                                {
                                    ApiConstants.IsFirstTimeLogin = 0;
                                    // Clears the IsLogout flag so the next launch can auto-login
                                    // through GetCreateLastRefresh.
                                    UpdateDoctorLoginDetails(LoginDetails[0]);
                                    GoToDashboard(LoginDetails[0]);
                                }
                            }
                            else/// Doctor login other Doctor
                            {
                                // A different doctor is signing in on this device. All tables are
                                // wiped first so no data from the previous doctor survives. The
                                // last-refresh defaults are then reseeded, because the wipe may
                                // have emptied that table.
                                await DoctorinfoDBServices.DeleteALLTables();
                                lastrefreshListitems = await LastRefreshDBServices.GetLastrefreshapi();
                                if (lastrefreshListitems.Count == 0)
                                {
                                    await LastRefreshDBServices.Insertapi(LastRefreshDBServices.LastrefreshDefaultList());
                                }
                                try
                                {
                                    await DoctorinfoDBServices.InsertDoctorLoginDetailsToDB(ObjLoginResponse.objHsUsersList);
                                }
                                catch (Exception ex)
                                {
                                    var message = ex.Message.ToString();
                                }
                                LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                                if (LoginDetails.Count > 0)
                                {
                                    ApiConstants.IsFirstTimeLogin = 1;
                                    GoToDashboard(LoginDetails[0]);
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // First login on this device: the server rows are stored, and the
                                // dashboard is opened only if the re-read finds at least one row.
                                await DoctorinfoDBServices.InsertDoctorLoginDetailsToDB(ObjLoginResponse.objHsUsersList);
                            }
                            catch (Exception ex)
                            {
                                var message = ex.Message.ToString();
                            }
                            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                            if (LoginDetails.Count > 0)
                            {
                                ApiConstants.IsFirstTimeLogin = 1;
                                GoToDashboard(LoginDetails[0]);
                            }
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Any local-database failure is handled like a failed login. The inputs
                        // are cleared, the failure alert is shown, and the button is re-enabled.
                        var ExceptionMsg = ex.Message.ToString();

                        cent_loginid.Text = "";
                        cent_pinone.Text = "";
                        cent_pintwo.Text = "";
                        cent_pinthree.Text = "";
                        cent_pinfour.Text = "";

                        await DisplayAlert(ZenbeNo.Resx.AppResources.failed, ZenbeNo.Resx.AppResources.loginfaialert, ZenbeNo.Resx.AppResources.ok);
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_Layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        btn_signin.IsEnabled = true;
                    }
                    // The overlay is hidden after a successful sign-in too, but the button stays
                    // disabled until OnAppearing runs again.
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_Layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                }
                else//-------------------If User Login Lost Valdn-------------------
                {
                    cent_loginid.Text = "";
                    cent_pinone.Text = "";
                    cent_pintwo.Text = "";
                    cent_pinthree.Text = "";
                    cent_pinfour.Text = "";

                    await DisplayAlert(ZenbeNo.Resx.AppResources.invaliduser, ZenbeNo.Resx.AppResources.mopialert, ZenbeNo.Resx.AppResources.ok);
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_Layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    btn_signin.IsEnabled = true;
                }

            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
                await DisplayAlert(ZenbeNo.Resx.AppResources.failed, ZenbeNo.Resx.AppResources.loginfaialert, ZenbeNo.Resx.AppResources.ok);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_Layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                btn_signin.IsEnabled = true;

            }
        }

        /// <summary>
        /// Marks the given doctor's row as not logged out. ExecuteAsync is started without being
        /// awaited, so true only means the call was issued, and GetDoctorLogin ignores the result.
        /// </summary>
        public bool UpdateDoctorLoginDetails(doctorlogindetails objdoctor)
        {
            bool Isupdate = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("update doctorlogindetails set IsLogout = ? where DoctorID = ?", false, objdoctor.DoctorID);
                Isupdate = true;
            }
            catch (Exception ex)
            {
                var ExceptionMsg = ex.Message.ToString();
                Isupdate = false;
            }
            return Isupdate;
        }

        //---------Go to Dashboard when login is success--------
        public async void GoToDashboard(doctorlogindetails objlogin)
        {
            // Role and doctor IDs are published through static ApiConstants before MasterPage is
            // created, so the new page can read them. DoctorDBRefresh is reset to 0 at the same
            // time.
            ApiConstants.LoginDoctorRoleID = objlogin.RoleID;
            ApiConstants.LoginDoctorID = objlogin.DoctorID;
            ApiConstants.DoctorDBRefresh = 0;
            // MasterPage is pushed modally on top of this page, which stays underneath it on the
            // modal stack.
            await Navigation.PushModalAsync(new MasterPage(), false);
        }
        #endregion

        #region Set VerificationCode of Doctors to Login
        /// <summary>
        /// Copies the verification code and sign-in user ID from ApiConstants into the shared
        /// static fields behind Password and UserName.
        /// </summary>
        public static void GetSMS()
        {
            _password = ApiConstants.verificationCode;
            _username = ApiConstants.LoginUserIDinSignIn;
        }
        #endregion
        /// <summary>
        /// Each time the page becomes visible, for example after a modal page closes, the button is
        /// re-enabled and the overlay is hidden. This undoes the state left by a sign-in.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            btn_signin.IsEnabled = true;
            cnt_actBackgnd.IsVisible = false;
            st_Layer.IsVisible = false;
            ai_loader.IsRunning = false;
            ai_loader.IsVisible = false;
            ai_loader.IsEnabled = false;
            // Recentres the main stack vertically.
            st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
        }
    }

}

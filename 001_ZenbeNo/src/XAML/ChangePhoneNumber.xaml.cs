/*
 * Lets the signed-in user replace the mobile number stored for their account, with an optional
 * privacy setting for that number. The constructor starts loading country codes (cached rows
 * first, then a server refresh) and wires focus chaining and back and cancel handling. When the
 * old number reaches ten characters, the local profile is checked against it and its privacy value
 * is copied onto the switch. Save runs VerifyPhoneNumber, and then UpdatePhoneNumber, which posts
 * to the server, rewrites the local profile row, marks the login as logged out and opens the login
 * page. The selected country fields, IsPrivacy and LoginDetails are shared state that these steps
 * read and write.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI.WebApiServices;
using System.Collections.ObjectModel;
using ZenbeNo.Utils;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models;
using System.Globalization;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.DBServices;
using Plugin.Connectivity;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePhoneNumber : ContentPage
    {

        /// <summary>
        /// Binds the page to itself, builds the upper-cased title, starts the country code load and
        /// attaches every entry, picker and cancel handler.
        /// </summary>
        public ChangePhoneNumber()
        {
            InitializeComponent();
            BindingContext = this;


            string title = AppResources.changephno;
            try
            {
                // Upper-cases using the current culture's casing rules; if that throws, the title
                // is shown as the resource gives it.
                Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Title = title;
            }

            // GetCountryCodeAPI is async void, so the constructor carries on before the pickers
            // hold any items; they are filled later when the database read completes.
            GetCountryCodeAPI();
            // The back image, the cancel label and the hardware back button all go through
            // GoToBackPage, which asks for confirmation when anything has been entered.
            imv_back.Clicked += delegate
            {
                GoToBackPage();
            };
            // Pressing return in the old number entry moves the cursor to the new number entry.
            cent_oldphno.Completed += (sender, e) =>
            {
                cent_newphno.Focus();
            };
            cent_newphno.Completed += (sender, e) =>
            {
                cent_newphno.Unfocus();
            };

            cent_cnfmphno.Completed += (sender, e) =>
            {
                cent_newphno.Unfocus();
            };

            TapGestureRecognizer tapGesturerecognizerback = new TapGestureRecognizer();
            tapGesturerecognizerback.Tapped += delegate {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(tapGesturerecognizerback);

            // Gives the same empty collection the field declaration already creates;
            // GetCountryCodeListFromDB clears and refills it.
            CountryCodeMastersList = new ObservableCollection<MasterDataModel>();
            // These handlers are also removed and re-added in GetCountryCodeListFromDB while the
            // picker items are cleared.
            cpic_countrycode.SelectedIndexChanged += Cpic_countrycode_SelectedIndexChanged;
            cpic_countrycodecnfm.SelectedIndexChanged += cpic_countrycodecnfm_SelectedIndexChanged;
            // call getdetails
            cent_oldphno.Focused += (object sender, FocusEventArgs e) =>
            {
                // The length check is attached from inside the Focused handler, so it only starts
                // acting once the entry has gained focus.
                cent_oldphno.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    // Fires only at exactly ten characters: typing the tenth digit of 9876543210
                    // starts the profile lookup, while a nine- or eleven-character value does not.
                    if (cent_oldphno.Text.Length == 10)
                    {
                        GetDoctorDetailsFromDb();
                    }
                };
            };

            //focus cnfm number 
            cent_newphno.Focused += (object sender, FocusEventArgs e) =>
            {
                // As soon as the new number reaches ten characters, focus jumps to the confirm
                // entry so the user can continue typing without tapping.
                cent_newphno.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    if (cent_newphno.Text.Length == 10)
                    {
                        cent_cnfmphno.Focus();
                    }
                };
            };


            //unfocus cnfm number
            cent_cnfmphno.Focused += (object sender, FocusEventArgs e) =>
            {
                // At ten characters the confirm entry is unfocused, which closes the keyboard.
                cent_cnfmphno.TextChanged += (object sendr, TextChangedEventArgs xe) =>
                {
                    if (cent_cnfmphno.Text.Length == 10)
                    {
                        cent_cnfmphno.Unfocus();
                    }
                };
            };
        }

        /// <summary>
        /// Filled from the local database by VerifyPhoneNumber; row 0 is treated as the signed-in
        /// user and is read again by UpdatePhoneNumber and GetLoginDetails.
        /// </summary>
        List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();

        AllMasterDataModel CountryCodeMastersApi = new AllMasterDataModel();
        /// <summary>
        /// Rows read from the local country code table; each row becomes one item in both pickers.
        /// </summary>
        public List<countrycodemasters> CountryCodeListDb = new List<countrycodemasters>();

        //country codes

        private void Cpic_countrycode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the selected picker text back to its ID by matching Title in
            // CountryCodeMastersList; the first match wins, and if nothing matches, the previous
            // selection is kept.
            var selectedindex = cpic_countrycode.SelectedIndex;
            string selectedValue = cpic_countrycode.Items[selectedindex];

            foreach (MasterDataModel x in CountryCodeMastersList)
            {
                if (x.Title == selectedValue)
                {
                    this.SelectedCountryCodeID = x.ID;
                    this.SelectedCountryCode = x.Title;
                    return;
                }
            }
        }

        /// <summary>
        /// Does the same for the confirm picker; VerifyPhoneNumber later requires both IDs to be
        /// equal.
        /// </summary>
        private void cpic_countrycodecnfm_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedindex = cpic_countrycodecnfm.SelectedIndex;
            string selectedValue = cpic_countrycodecnfm.Items[selectedindex];

            foreach (MasterDataModel x in CountryCodeMastersList)
            {
                if (x.Title == selectedValue)
                {
                    this.SelectedCountryCodeIDcnfm = x.ID;
                    this.SelectedCountryCodecnfm = x.Title;
                    return;
                }
            }
        }

        /// <summary>
        /// Kept parallel to the picker items, because both are appended in the same loop, so the
        /// item at index i in a picker describes entry i here.
        /// </summary>
        public ObservableCollection<MasterDataModel> CountryCodeMastersList = new ObservableCollection<MasterDataModel>();


        /// <summary>
        /// Zero means no code is chosen, and VerifyPhoneNumber rejects that; loading the list sets
        /// these fields to the first row.
        /// </summary>
        public int SelectedCountryCodeID = 0;
        public string SelectedCountryCode = "";

        public int SelectedCountryCodeIDcnfm = 0;
        public string SelectedCountryCodecnfm = "";
        /// <summary>
        /// "false" means the switch was never touched; the switch sets "All" or "None". Any other
        /// value counts as unsaved input in GoToBackPage and is sent to the server and to the
        /// profile row.
        /// </summary>
        public string IsPrivacy = "false";


        /// <summary>
        /// Disables the cancel label so that repeated taps cannot stack dialogs; it is enabled
        /// again only if the user chooses to stay.
        /// </summary>
        public async void GoToBackPage()
        {
            lbl_cancel.IsEnabled = false;

            // A non-empty entry or a changed privacy value means there is input to lose, so the
            // user is asked before leaving.
            if ((cent_oldphno.Text != null && cent_oldphno.Text != "") ||
                (cent_newphno.Text != null && cent_newphno.Text != "") ||
                (cent_cnfmphno.Text != null && cent_cnfmphno.Text != "") || IsPrivacy != "false")
            {
                if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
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
        /// Sets the shared refresh constant, then replaces this modal page with MasterPage. Neither
        /// navigation call is awaited, so the push begins while the pop is still running.
        /// </summary>
        public void GoBackPage()
        {

            ApiConstants.DoctorDBRefresh = 7;

            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new MasterPage(), false);
        }

        /// <summary>
        /// Used after a successful change: the local login row is flagged as logged out and the
        /// login page is shown, so the user must sign in again with the new number.
        /// </summary>
        public void GoBacPage()
        {
            UpdateDoctorLoginDetails();
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new LoginPage(), false);
        }

        public bool UpdateDoctorLoginDetails()
        {
            bool Update;
            try
            {
                // Sets IsLogout to '1' on the login row of the doctor ID currently held in
                // ApiConstants.
                App.Database.DBConnection().ExecuteAsync("update doctorlogindetails set IsLogout ='1' where DoctorID=? ", ApiConstants.LoginDoctorID);
                Update = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                Update = false;
            }
            return Update;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press so the platform does not pop the
            // page; GoToBackPage runs on the main thread because it shows an alert and navigates.
            Device.BeginInvokeOnMainThread(
            () =>
            {
                GoToBackPage();
            });
            return true;
        }

        /// <summary>
        /// Holds the result of the last SaveDoctorDetails call made by UpdatePhoneNumber.
        /// </summary>
        WebAPICommonResponse Response = new WebAPICommonResponse();

        public void OnSaveClicked(object sender, EventArgs e)
        {
            // Checks connectivity before any validation; VerifyPhoneNumber checks it again after
            // its database read.
            if (CheckInternet.IsConnecttoNET())
            {
                VerifyPhoneNumber();
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
        }

        /// <summary>
        /// Reloads the login row, then checks the fields in a fixed order and shows only the first
        /// failure. The order is: old number present, ten long, equal to the stored number; country
        /// code chosen; new number present, ten long; confirm code chosen; confirm number present,
        /// ten long; both codes equal; new equals confirm; new differs from old. Example: stored
        /// 9876543210, with new and confirm both 9876543211 under one code, reaches
        /// UpdatePhoneNumber. With no login rows, nothing is shown.
        /// </summary>
        public async void VerifyPhoneNumber()
        {
            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();

            if (LoginDetails.Count > 0)
            {
                if (CheckInternet.IsConnecttoNET())
                {
                    //checking entered  mobilenumber and db mobilenumber
                    if (cent_oldphno.Text != null && cent_oldphno.Text != "")
                    {
                        if (cent_oldphno.Text.Length == 10)
                        {
                            // Compares against the MobileNumber of the login row, not the profile
                            // row that GetDoctorDetailsFromDb compares against.
                            if (!LoginDetails[0].MobileNumber.Equals(cent_oldphno.Text))
                            {
                                await DisplayAlert(AppResources.alert, AppResources.plprooldphalert, AppResources.ok);
                            }
                            else
                            {
                                //countrycodde
                                if (SelectedCountryCodeID != 0)
                                {
                                    //check new pone no
                                    if (cent_newphno.Text != null && cent_newphno.Text != "")
                                    {
                                        if (cent_newphno.Text.Length == 10)
                                        {
                                            //country codde confirm
                                            if (SelectedCountryCodeIDcnfm != 0)
                                            {
                                                //check cnfm no
                                                if (cent_cnfmphno.Text != null && cent_cnfmphno.Text != "")
                                                {
                                                    if (cent_cnfmphno.Text.Length == 10)
                                                    {
                                                        //check country codes are equal
                                                        if (SelectedCountryCodeID == SelectedCountryCodeIDcnfm)
                                                        {
                                                            //check new mobileno and cnfm is match 
                                                            if (cent_newphno.Text == cent_cnfmphno.Text && cent_newphno.Text.Length == cent_cnfmphno.Text.Length)
                                                            {
                                                                //check mobile number is old or not
                                                                if (cent_oldphno.Text != cent_newphno.Text)
                                                                {
                                                                    // UpdatePhoneNumber is async void, so this method
                                                                    // ends without waiting for the server call.
                                                                    UpdatePhoneNumber(LoginDetails[0]);
                                                                }
                                                                else
                                                                {
                                                                    await DisplayAlert(AppResources.alert, AppResources.olnnephalert, AppResources.ok);
                                                                }

                                                            }
                                                            else
                                                            {
                                                                await DisplayAlert(AppResources.alert, AppResources.newphmatalert, AppResources.ok);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            await DisplayAlert(AppResources.alert, AppResources.notmatcodalert, AppResources.ok);
                                                        }

                                                    }
                                                    else
                                                    {
                                                        await DisplayAlert(AppResources.alert, AppResources.plcondiphalert, AppResources.ok);
                                                    }

                                                }
                                                else
                                                {
                                                    await DisplayAlert(AppResources.alert, AppResources.plconphnalert, AppResources.ok);
                                                }

                                            }
                                            else
                                            {
                                                await DisplayAlert(AppResources.alert, AppResources.plconcounalert, AppResources.ok);
                                            }

                                        }
                                        else
                                        {
                                            await DisplayAlert(AppResources.alert, AppResources.plnewdiphdalert, AppResources.ok);
                                        }

                                    }
                                    else
                                    {
                                        await DisplayAlert(AppResources.alert, AppResources.plnewphalert, AppResources.ok);
                                    }

                                }
                                else
                                {
                                    await DisplayAlert(AppResources.alert, AppResources.plscntrycodalert, AppResources.ok);
                                }


                            }
                        }
                        else
                        {

                            await DisplayAlert(AppResources.alert, AppResources.ploldphdialert, AppResources.ok);
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.ploldphnoalert, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }



        }

        /// <summary>
        /// Reads the last refresh record, shows the cached codes at once, then asks the server for
        /// the changes since that record's RefreshDateTime. If rows come back, it moves the refresh
        /// time forward, stores the rows and rebuilds the pickers. If there is no connection, an
        /// alert is shown and only the cached list is available. An empty refresh record list ends
        /// in the outer catch after the cached load has already started.
        /// </summary>
        public async void GetCountryCodeAPI()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(102);

            // Runs before the request, so the pickers work offline; it is not awaited.
            GetCountryCodeListFromDB();
            try
            {
                String Url = ApiConstants.GetCountryCodeMaster;

                var jsonWriter = new JObject();
                // CountryID 0 and LanguageType English are sent on every request.
                jsonWriter.Add("CountryID", 0);
                jsonWriter.Add("LanguageType", "English");
                jsonWriter.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    CountryCodeMastersApi = await MasterApiServices.GetAllMasterDataAsync(jsonWriter, Url);
                    try
                    {
                        if (CountryCodeMastersApi.objCountryCodeList.Count > 0)
                        {
                            // The new refresh time is taken from the first returned row.
                            var response = await LastRefreshDBServices.UpdateLastRefreshapi(
                             new lastrefreshapi
                             {
                                 ID = ObjLastRefresh[0].ID,
                                 ApiName = ObjLastRefresh[0].ApiName,
                                 RefreshDateTime = CountryCodeMastersApi.objCountryCodeList[0].RefreshDateTime,
                             });

                            await MasterDBServices.InsertCountryCodeAsync(CountryCodeMastersApi.objCountryCodeList);
                            // Rebuilding the pickers resets both selections to the first row.
                            GetCountryCodeListFromDB();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Leaves the pickers untouched when the table is empty. Otherwise it clears and refills
        /// both pickers and CountryCodeMastersList from the table, and preselects the first row in
        /// both selection pairs, replacing any earlier choice.
        /// </summary>
        public async void GetCountryCodeListFromDB()
        {
            CountryCodeListDb = await MasterDBServices.GetCountryCodeDetails();
            if (CountryCodeListDb.Count > 0)
            {
                // Handlers are detached while the items are cleared, because clearing changes
                // SelectedIndex and the handlers would then index Items with it.
                cpic_countrycode.SelectedIndexChanged -= Cpic_countrycode_SelectedIndexChanged;
                cpic_countrycodecnfm.SelectedIndexChanged -= cpic_countrycodecnfm_SelectedIndexChanged;
                cpic_countrycode.Items.Clear();
                cpic_countrycodecnfm.Items.Clear();
                this.CountryCodeMastersList.Clear();
                cpic_countrycode.SelectedIndexChanged += Cpic_countrycode_SelectedIndexChanged;
                cpic_countrycodecnfm.SelectedIndexChanged += cpic_countrycodecnfm_SelectedIndexChanged;
                for (int i = 0; i < CountryCodeListDb.Count; i++)
                {
                    // Both pickers become enabled only when at least one row exists.
                    cpic_countrycode.IsEnabled = true;
                    cpic_countrycodecnfm.IsEnabled = true;
                    MasterDataModel MastToList = new MasterDataModel();
                    MastToList.ID = CountryCodeListDb[i].CountryID;
                    MastToList.Title = CountryCodeListDb[i].CountryCodes;
                    if (i == 0)
                    {
                        SelectedCountryCodeID = CountryCodeListDb[0].CountryID;
                        SelectedCountryCode = CountryCodeListDb[0].CountryCodes;

                        SelectedCountryCodeIDcnfm = CountryCodeListDb[0].CountryID;
                        SelectedCountryCodecnfm = CountryCodeListDb[0].CountryCodes;

                        // The first code is shown as the picker title without setting
                        // SelectedIndex. The selection fields already hold that row, so Save
                        // passes the country code checks even if the user never opens a picker.
                        cpic_countrycode.Title = CountryCodeListDb[0].CountryCodes;
                        cpic_countrycodecnfm.Title = CountryCodeListDb[0].CountryCodes;
                    }
                    cpic_countrycode.Items.Add(MastToList.Title);
                    cpic_countrycodecnfm.Items.Add(MastToList.Title);
                    this.CountryCodeMastersList.Add(MastToList);
                }

            }
        }

        LoginDetailModel UpdatedDetailsResponse = new LoginDetailModel();

        /// <summary>
        /// Posts the username and the stored decrypted password to the user endpoint. If users come
        /// back, they are saved and LoginDetails is reloaded; if none come back, LoginDetails is
        /// reloaded from the database anyway. Returns true only when the insert reports success. An
        /// empty LoginDetails throws on index 0 and returns false.
        /// </summary>
        public async Task<bool> GetLoginDetails(string username)
        {
            bool UpdateStatus = false;
            try
            {
                String Url = ApiConstants.GetHsUsers;
                string password = LoginDetails[0].DecryptedPassword;

                var jsonWriter = new JObject();
                jsonWriter.Add("IN_UserName", username);
                jsonWriter.Add("IN_Password", password);

                if (CheckInternet.IsConnecttoNET())
                {
                    UpdatedDetailsResponse = await DoctorinfoApiServices.GetDoctorLoginDetailsFromAPI(jsonWriter, Url);

                    if (UpdatedDetailsResponse.objHsUsersList.Count > 0)
                    {
                        UpdateStatus = await DoctorinfoDBServices.InsertDoctorLoginDetailsToDB(UpdatedDetailsResponse.objHsUsersList);
                        if (UpdateStatus)
                        {
                            LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                        }
                    }
                    else
                    {
                        LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                UpdateStatus = false;
            }

            return UpdateStatus;
        }

        /// <summary>
        /// A single SQL update writes the number, the country code, the country ID and the current
        /// IsPrivacy to the profile row of doctorid. IsPrivacy is written as it stands, including
        /// "false" if the switch was never touched. Returns false only when the update throws.
        /// </summary>
        public async Task<bool> UpdateDoctorProfile(int doctorid, string phno, string countrycode, int countryid)
        {
            bool IsUpdated = false;
            try
            {
                await App.Database.DBConnection().ExecuteAsync("update doctorprofiledetails set MobileNumber =?,CountryCode =?,CountryID =?,Privacy =? where DoctorID =? ", phno, countrycode, countryid, IsPrivacy, doctorid);
                IsUpdated = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return IsUpdated;
        }

        /// <summary>
        /// Builds the payload from the login row and the entries and shows the loading overlay. On
        /// success it updates the local profile, hides the overlay, confirms and returns to the
        /// login page; on failure it shows the server's ErrorMessage. Only the first picker's
        /// country ID is sent, which VerifyPhoneNumber has already checked against the confirm
        /// picker.
        /// </summary>
        public async void UpdatePhoneNumber(doctorlogindetails objdoctor)
        {
            try
            {
                String Url = ApiConstants.UpdateDoctorChangePhoneNumber;
                var jsonWriter = new JObject();
                jsonWriter.Add("EntityID", objdoctor.DoctorID);
                jsonWriter.Add("Password", objdoctor.DecryptedPassword);
                jsonWriter.Add("OldPhoneNumber", cent_oldphno.Text);
                jsonWriter.Add("NewPhoneNumber", cent_newphno.Text);
                jsonWriter.Add("CountryID", SelectedCountryCodeID);
                jsonWriter.Add("Privacy", IsPrivacy);

                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // The overlay is made of these five controls, and every exit path below
                        // hides the same five.
                        actIndview.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_loader.IsRunning = true;
                        ai_loader.IsVisible = true;
                        ai_loader.IsEnabled = true;
                        lbl_loatext.Text = AppResources.updatamsg;

                        Response = await DoctorinfoApiServices.SaveDoctorDetails(jsonWriter, Url);
                        if (Response.IsSuccessful)
                        {
                            // DoctorID comes from the LoginDetails field rather than objdoctor;
                            // when called from VerifyPhoneNumber, both are the same row.
                            var DoctorID = LoginDetails[0].DoctorID;
                            var NewMobileNumber = cent_newphno.Text;
                            // The result of UpdateDoctorProfile is not checked, so the success
                            // alert appears even if the local update failed.
                            await UpdateDoctorProfile(DoctorID, NewMobileNumber, SelectedCountryCode, SelectedCountryCodeID);

                            actIndview.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;

                            await DisplayAlert(AppResources.success, AppResources.sucphnoalert, AppResources.ok);
                            GoBacPage();

                        }
                        else
                        {
                            actIndview.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        actIndview.IsVisible = false;
                        st_layer.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        await DisplayAlert(AppResources.failed, AppResources.chphnofailalert, AppResources.ok);
                    }
                }
                else
                {
                    actIndview.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception e)
            {
                e.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.chphnofailalert, AppResources.ok);
                actIndview.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;

            }
        }

        /// <summary>
        /// Turning the switch on asks for confirmation through SwitchPrivacy; turning it off sets
        /// "None" directly.
        /// </summary>
        private void OnSwitchToggled(object sender, ToggledEventArgs e)
        {
            if (e.Value != false)
            {
                SwitchPrivacy();
            }
            else
            {
                IsPrivacy = "None";
            }
        }

        public async void SwitchPrivacy()
        {
            // Yes stores "All". No stores "None" and turns the switch back off, which raises
            // Toggled again with false and stores "None" a second time.
            if (await DisplayAlert(AppResources.alert, AppResources.dwntshwphnumtoregusr, AppResources.yes, AppResources.no))
            {
                IsPrivacy = "All";
                swi_priva.IsToggled = true;
            }
            else
            {
                IsPrivacy = "None";
                swi_priva.IsToggled = false;
            }
        }

        List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();

        /// <summary>
        /// Runs only while a doctor is logged in. If the stored profile number equals the old
        /// number entry, focus moves on and the stored Privacy is copied to IsPrivacy and the
        /// switch; for example, a stored value of "All" turns the switch on, which opens the
        /// confirmation dialog through OnSwitchToggled. If the numbers differ, the note label
        /// appears and focus returns to the old number entry.
        /// </summary>
        public async void GetDoctorDetailsFromDb()
        {
            if (ApiConstants.LoginDoctorID > 0)
            {
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                if (ProfileDetails.Count > 0)
                {
                    if (ProfileDetails[0].MobileNumber == cent_oldphno.Text)
                    {
                        cent_newphno.Focus();
                        if (ProfileDetails[0].Privacy == "All")
                        {
                            swi_priva.IsToggled = true;
                            IsPrivacy = ProfileDetails[0].Privacy.ToString();
                        }
                        else
                        {
                            swi_priva.IsToggled = false;
                            IsPrivacy = ProfileDetails[0].Privacy.ToString();
                        }
                    }
                    else
                    {
                        // Nothing in this page hides the note again, so it stays visible after a
                        // later match.
                        lbl_swtnote.IsVisible = true;
                        cent_oldphno.Focus();
                    }

                }
            }
        }

    }
}

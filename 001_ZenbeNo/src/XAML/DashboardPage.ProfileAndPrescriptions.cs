/*
 * Sends a connection OTP to a patient and shows and syncs one patient's profile and prescriptions
 * on the doctor dashboard. The sync methods share one pattern. They first start painting from the
 * local database, then pick a refresh time: the patient's own row for that API if present, else
 * the API-wide row. They post that time with the user ID to the web API, store any returned rows
 * with a new per-patient refresh time, and repaint from the database. Results are kept on page
 * members such as PatientsListByUser, PatientProfile, PatientDetailsApi and
 * PatientPrescriptionDetailsApi. The repaint helpers are async void, so callers start them without
 * waiting for them to finish.
 */
using Newtonsoft.Json.Linq;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.XAML;
using Plugin.Connectivity;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Utils;
using static Xamarin.Forms.DataTemplate;
using ZenbeNo;
using static ZenbeNo.PCLUtils.ApiConstants;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Posts an OTP request for the given patient on behalf of the logged-in doctor and, on
        /// success, opens the OTP popup for that patient. Nothing happens when LoginDoctorID is 0
        /// or less. Being async void, a caller can't await it or catch its exceptions. Every exit
        /// path instead clears the loading screen itself and shows an alert.
        /// </summary>
        public async void SendOTPPatient(patientslist objpatient)
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    string url = ApiConstants.SaveSendOtp;
                    // The payload mixes patient fields with the logged-in doctor's ID, which goes
                    // out twice, as DoctorID and as createdBy.
                    JObject jObject = new JObject();
                    if (objpatient.OTP == 0)
                    {
                        objpatient.OTP = 0;
                    }

                    jObject.Add("UserID", objpatient.UserID);
                    jObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                    jObject.Add("MyDoctorsID", objpatient.MyDoctorsID);
                    jObject.Add("IsHS", objpatient.IsHS);
                    jObject.Add("ContactNumber", objpatient.ContactNumber);
                    jObject.Add("ConnectionStatusID", objpatient.ConnectionStatusID);
                    jObject.Add("CommunicationOfferingTypeID", objpatient.CommunicationOfferingTypeID);
                    jObject.Add("CommunicationTypeID", objpatient.CommunicationTypeID);
                    jObject.Add("createdBy", ApiConstants.LoginDoctorID);
                    jObject.Add("OTP", objpatient.OTP);
                    // Connectivity is checked before the loading screen is shown, so the offline
                    // branch below only resets controls that are still hidden and then alerts.
                    bool isconnected = Utils.CheckInternet.IsConnecttoNET();
                    if (isconnected)
                    {
                        try
                        {
                            // The overlay, the layer and the spinner make up the loading screen;
                            // the same five controls are reset on every path out of this block.
                            cnt_actBackgnd.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_indicator.IsRunning = true;
                            ai_indicator.IsVisible = true;
                            ai_indicator.IsEnabled = true;
                            lbl_loatext.Text = AppResources.addpatmsg;

                            // Response is kept on the page, not in a local, so its result stays
                            // readable after this method returns.
                            Response = await ZenbeNo.Services.WebAPI.WebApiServices.DoctorinfoApiServices.SaveDetails(jObject, url);

                            if (Response.IsSuccessful == true)
                            {
                                // The patient list is reloaded and the shared PatientListRefresh
                                // flag is set to 1 before the popup opens; both list views are
                                // then hidden.
                                await GetPatientList();
                                ApiConstants.PatientListRefresh = 1;
                                lv_patientsList.IsVisible = false;
                                lv_patdetaiList.IsVisible = false;

                                // The popup gets its own object built from the patient fields,
                                // including the OTP value sent above. Its CreatedBy is the patient
                                // record's DoctorID, not LoginDoctorID.
                                ObjSearchPatientsList objsea = new ObjSearchPatientsList();

                                objsea.UserID = objpatient.UserID;
                                objsea.DoctorID = objpatient.DoctorID;
                                objsea.MyDoctorsID = objpatient.MyDoctorsID;
                                objsea.IsHS = objpatient.IsHS;
                                objsea.CommunicationOfferingTypeID = objpatient.CommunicationOfferingTypeID;
                                objsea.ContactNumber = objpatient.ContactNumber;
                                objsea.ConnectionStatusID = objpatient.ConnectionStatusID;
                                objsea.CommunicationTypeID = objpatient.CommunicationTypeID;
                                objsea.CreatedBy = objpatient.DoctorID;
                                objsea.OTP = objpatient.OTP;
                                // The loading screen is cleared before the modal push so it is not
                                // left running under the popup.
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                await Navigation.PushModalAsync(new NavigationPage(new SendOTPPopup(objsea)), false);
                            }
                            else
                            {
                                ai_indicator.IsRunning = false;
                                ai_indicator.IsVisible = false;
                                ai_indicator.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                // When the call returns but reports failure, the server's own
                                // error text is shown.
                                await DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                            }
                        }
                        catch (Exception ex)
                        {
                            string error = ex.Message.ToString();
                            ai_indicator.IsRunning = false;
                            ai_indicator.IsVisible = false;
                            ai_indicator.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            // A thrown exception, unlike a server-reported failure, shows the
                            // generic add-patient failure text.
                            await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
                        }
                    }
                    else
                    {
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
                // Catches anything thrown while building the payload or checking connectivity,
                // with the same reset and message as the inner catch.
                string error = ex.Message.ToString();
                ai_indicator.IsRunning = false;
                ai_indicator.IsVisible = false;
                ai_indicator.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                await DisplayAlert(AppResources.failed, AppResources.patadfaialert, AppResources.ok);
            }
        }


        /// <summary>
        /// Syncs one patient's profile: it starts a repaint from the database, asks the server for
        /// changes since the stored refresh time, saves what comes back and repaints again. It
        /// returns the database insert result. The result is false when offline, when the server
        /// returns no profile rows, or on any exception, which is swallowed here.
        /// </summary>
        public async Task<bool> GetPatientProfileByID(int id)
        {
            bool InsertStatus = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited: the cached profile starts painting while the refresh lookups run,
                // so local data can appear even if the network call later fails.
                GetPatientProfilefromDB(id);
                // API ID 115 is used for both lookups. The API-wide row is the fallback time and
                // also supplies ID and ApiName for the per-patient row written after a successful
                // call.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(115);

                var PatientListLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(115, id);
                // The per-patient time wins over the API-wide one; with neither row,
                // RefreshDateTime stays empty and that empty value is what gets sent.
                if (PatientListLastRefresh.Count > 0 && PatientListLastRefresh != null)
                {
                    RefreshDateTime = PatientListLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                string url = ApiConstants.GetPatientProfile;
                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                // LanguageType is always sent as English, independent of the app's resource
                // language.
                jObject.Add("LanguageType", "English");
                jObject.Add("RefreshDateTime", RefreshDateTime);



                bool isconnected = CheckInternet.IsConnecttoNET();

                if (isconnected)
                {
                    PatientDetailsApi = await ZenbeNo.Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetPatientProfileFromAPI(jObject, url);
                    // The new refresh time is taken from the first returned profile row and is
                    // stored before the rows themselves are inserted.
                    if (PatientDetailsApi != null && PatientDetailsApi.ObjPatientProfieList.Count > 0 && PatientDetailsApi.ObjPatientProfieList != null)
                    {
                        await LastRefreshDBServices.UpdatePatientLastRefreshApi(new patientlastrefreshapi()
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            UserID = id,
                            RefreshDateTime = PatientDetailsApi.ObjPatientProfieList[0].RefreshDateTime
                        });
                        InsertStatus = await ZenbeNo.Services.DataBase.DBServices.PatientsinfoDBServices.InsertPatientProfiletoDB(PatientDetailsApi.ObjPatientProfieList);
                        // A second repaint so the screen shows the rows just stored, not only what
                        // was cached before the call.
                        GetPatientProfilefromDB(id);
                    }
                    else
                    {
                        InsertStatus = false;
                    }
                }

                else
                {

                    // Offline: whatever the first repaint put on screen stays there, and the user
                    // is asked to check the connection.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    InsertStatus = false;

                }
            }
            catch (Exception ex)
            {
                string error = ex.Message.ToString();
            }
            return InsertStatus;

        }

        /// <summary>
        /// Fills the profile panel from the local database. Photo and phone come from the patients
        /// table; name, age, height, weight and the BP, cholesterol and diabetes texts come from
        /// the profile table. Each table is checked for rows before use, so an ID with no rows
        /// leaves those controls unchanged.
        /// </summary>
        public async void GetPatientProfilefromDB(int id)
        {

            PatientsListByUser = await ZenbeNo.Services.DataBase.DBServices.PatientsinfoDBServices.GetPatientsByID(id);
            if (PatientsListByUser.Count > 0)
            {
                // On Android and iOS the local file path is shown even when PhotoPath is empty;
                // only the image's enabled state differs.
                if ((Device.RuntimePlatform == "Android") || (Device.RuntimePlatform == "iOS"))
                {
                    if (PatientsListByUser[0].PhotoPath == "")
                    {
                        // A disabled image takes no input, so with no PhotoPath the photo can't be
                        // tapped.
                        imv_patientphoto.IsEnabled = false;
                        imv_patientphoto.Source = (PatientsListByUser[0].LocalFilePath).ToString();
                    }
                    else
                    {
                        imv_patientphoto.Source = (PatientsListByUser[0].LocalFilePath).ToString();
                        imv_patientphoto.IsEnabled = true;
                    }
                }
                // On WPF and UWP an empty PhotoPath shows the bundled placeholder image instead of
                // the local path.
                if ((Device.RuntimePlatform == "WPF") || (Device.RuntimePlatform == "UWP"))
                {

                    if (PatientsListByUser[0].PhotoPath == "")
                    {
                        imv_patientphoto.IsEnabled = false;
                        string picpath = "Assets/user.png";
                        imv_patientphoto.Source = picpath;
                    }
                    else
                    {
                        imv_patientphoto.Source = (PatientsListByUser[0].LocalFilePath).ToString();
                        imv_patientphoto.IsEnabled = true;
                    }
                }

                lbl_phone.Text = PatientsListByUser[0].MobileNumber;

            }

            PatientProfile = await ZenbeNo.Services.DataBase.DBServices.PatientsinfoDBServices.GetPatientProfile(id);
            if (PatientProfile.Count > 0)
            {
                st_patientpro.IsVisible = true;

                // Value and unit symbol are joined with no space, so a height of 170 with symbol
                // cm shows as 170cm.
                string Height = PatientProfile[0].Height.ToString() + PatientProfile[0].HeightUomSymbol;
                string Weight = PatientProfile[0].weight.ToString() + PatientProfile[0].WeightUomSymbol;
                string Age = "";
                try
                {
                    // DOB may be empty, the text null, or a real null; all three give an age of 0.
                    if (PatientProfile[0].DOB != "" && PatientProfile[0].DOB != "null" && PatientProfile[0].DOB != null)
                    {
                        // DOB must be day-month-year with dashes. The null provider means the
                        // current culture is used. A parse failure drops to the catch, which shows
                        // the stored Age text instead.
                        DateTime dtDob = DateTime.ParseExact(PatientProfile[0].DOB, "dd-MM-yyyy", null);
                        DateTime now = DateTime.Today;
                        // The age text comes from CalculateYourAge, so it already carries its
                        // unit, for example 2 Yr(s).
                        Age = CalculateYourAge(dtDob).ToString();
                    }
                    else
                    {
                        Age = "0";
                    }
                }
                catch(Exception ex)
                {
                    string Error = ex.Message.ToString();
                    Age = PatientProfile[0].Age;
                }
                // Each value is written to two sets of labels; the lbl_h and lbl_his ones repeat
                // the main panel's texts.
                lbl_agename.Text = Age;
                lbl_isbp.Text = PatientProfile[0].BpInfo;
                lbl_ischole.Text = PatientProfile[0].CholestrolInfo;
                lbl_isdiabet.Text = PatientProfile[0].DiabetiesInfo;
                lbl_height.Text = Height;
                lbl_weig.Text = Weight;
                lbl_patname.Text = PatientProfile[0].PatientName;
                lbl_hisbp.Text = PatientProfile[0].BpInfo;
                lbl_hischole.Text = PatientProfile[0].CholestrolInfo;
                lbl_hisdiabet.Text = PatientProfile[0].DiabetiesInfo;
                lbl_hheight.Text = Height;
                lbl_hweig.Text = Weight;
            }

        }
        /// <summary>
        /// Turns a birth date into text with one unit: whole years if at least one, else whole
        /// months, else days. Any exception leaves the empty string as the result.
        /// </summary>
        private string CalculateYourAge(DateTime Dob)
        {
            string Age = "";
            try
            {
                DateTime Now = DateTime.Now;
                // The elapsed ticks, read as a DateTime counted from year 1, give a Year one above
                // the count of whole years. A birth date 2 years and 3 months back gives years 2.
                int years = new DateTime(DateTime.Now.Subtract(Dob).Ticks).Year - 1;
                DateTime pastYearDate = Dob.AddYears(years);
                int months = 0;
                // Steps month by month from the last birthday until a step reaches now. At 3
                // months and some days past the birthday, steps 1 to 3 are earlier and step 4 is
                // later, so months becomes 3. An exact match counts that month in full.
                for (int i = 1; i <= 12; i++)
                {
                    if (pastYearDate.AddMonths(i) == Now)
                    {
                        months = i;
                        break;
                    }
                    else if (pastYearDate.AddMonths(i) >= Now)
                    {
                        months = i - 1;
                        break;
                    }
                }
                // Days left after the last whole month; 10 days after birth gives years 0, months
                // 0, days 10.
                int days = Now.Subtract(pastYearDate.AddMonths(months)).Days;
                // Only the largest non-zero unit is returned, and the texts keep their padding
                // spaces. For example, 2 years 3 months gives 2 Yr(s) with a trailing space, and 5
                // months gives 5 Month(s) with a space on both sides.
                if (years == 0 && months == 0)
                {
                    Age = string.Format(" {0} Day(s)", days);
                }
                else if (years == 0 && months != 0)
                {
                    Age = string.Format(" {0} Month(s) ", months);
                }
                else
                {
                    Age = string.Format("{0} Yr(s) ", years);
                }
            }
            catch(Exception ex)
            {
                string message = ex.Message.ToString();
            }
            return Age;
        }
        ////// Patient Profile Image  View //////

        public async void ProfileImageView(int id)
        {

            // Opens the large photo view only for a patient whose row has a non-empty PhotoPath;
            // with no rows or an empty path nothing happens.
            PatientsListByUser = await ZenbeNo.Services.DataBase.DBServices.PatientsinfoDBServices.GetPatientsByID(id);

            if (PatientsListByUser.Count > 0)
            {
                if (PatientsListByUser[0].PhotoPath != "")
                {
                    // The image is disabled around the call, but ProfileLargeImage does not await
                    // its push, so the image is enabled again right after the push starts.
                    imv_patientphoto.IsEnabled = false;
                    string fullpath = PatientsListByUser[0].PhotoPath;
                    int userid = PatientsListByUser[0].UserID;
                    string Name = "Patient";
                    // NavigationName is cleared, and the fixed text Patient is passed as the name
                    // for the large view.
                    NavigationName = "";
                    ProfileLargeImage(fullpath, userid, Name);
                    imv_patientphoto.IsEnabled = true;
                }

            }

        }

        /// <summary>
        /// Sets three shared ApiConstants values, then pushes LargeImageView inside a
        /// NavigationPage as a modal without animation. The push is not awaited, so the method
        /// returns before the page appears.
        /// </summary>
        public void ProfileLargeImage(string filename, int userid, string Name)
        {
            ApiConstants.BackNavigation = true;
            ApiConstants.PatientDBRefresh = 0;
            ApiConstants.PatiDBRefName = "PatImage";
            Navigation.PushModalAsync(new NavigationPage(new LargeImageView(filename, userid, Name)), false);
        }



        /// <summary>
        /// Full prescription sync for one patient, keyed by the GetUserPrescriptionsAsyncApi type.
        /// The server answers with three lists: added, updated and deleted rows. Anything in any
        /// list causes a database write and a repaint. It returns the insert result; it returns
        /// false on exception, and offline shows an alert and returns false.
        /// </summary>
        public async Task<bool> GetUserPrescriptionsAsync(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                // Not awaited, so cached prescriptions start painting before the network round
                // trip.
                GetUserPrescriptionsFromDb(id);
                
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi);
              
                
                var PatientListLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi, id);
                // Per-patient time first, API-wide time second; empty if neither row exists.
                if (PatientListLastRefresh.Count > 0 && PatientListLastRefresh != null)
                {
                    RefreshDateTime = PatientListLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }


                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("LanguageType", "English");
                jObject.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPatientPrescriptions;
                bool isconnected = CheckInternet.IsConnecttoNET();
                if (isconnected)
                {
                    try
                    {

                        PatientPrescriptionDetailsApi = await ZenbeNo.Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserPrescriptionsListAPI(jObject, url);

                        // When all three lists are empty nothing is written, so the stored refresh
                        // time stays as it was and the next call asks from the same point.
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objpatume = new patientlastrefreshapi();
                            // The per-patient row takes its ID and ApiName from the API-wide row.
                            objpatume.ID = ObjLastRefresh[0].ID;
                            objpatume.ApiName = ObjLastRefresh[0].ApiName;
                            objpatume.UserID = id;
                            // Only the added list supplies a new time, from its first row. An
                            // answer with only updates or deletes keeps the old refresh time.
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList.Count > 0)
                            {
                                objpatume.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatume);

                            }
                            // The insert runs even when the added list is empty. Its result is
                            // what the method returns, whatever the update and delete steps do.
                            insertresult = await PatientsinfoDBServices.InserPatientPrescriptions(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList);
                            // Updates and deletes each sit in their own try, so a failure in one
                            // still lets the other run and the repaint happen.
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }

                            }
                            catch (Exception ex)
                            {
                                string Error = ex.Message.ToString();
                            }
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Error = ex.Message.ToString();
                            }
                            // Repaint after all three lists are applied so the screen reflects
                            // inserts, updates and deletes together.
                            GetUserPrescriptionsFromDb(id);
                        }

                    }

                    catch (Exception ex)
                    {
                        string Error = ex.Message.ToString();
                        insertresult = false;

                    }



                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message.ToString();
                insertresult = false;
               

            }
            return insertresult;
        }

        /// <summary>
        /// Same sync as GetUserPrescriptionsAsync, but the caller supplies the refresh time and the
        /// API-wide row, and nothing is painted before the call. The repaint after a change is the
        /// only screen update made here.
        /// </summary>
        public async Task<bool> GetUserLatestPrescriptionsAsync(int id, string RefreshDate, lastrefreshapi ObjLastRefresh)
        {
            bool insertresult = false;
            try
            {
                string DateRefresh = null;
                // RefreshDate is sent exactly as given, with no fallback lookup from the database.
                DateRefresh = RefreshDate;


                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("LanguageType", "English");
                jObject.Add("RefreshDateTime", DateRefresh);

                string url = ApiConstants.GetPatientPrescriptions;
                bool isconnected = CheckInternet.IsConnecttoNET();
                if (isconnected)
                {
                    try
                    {

                        PatientPrescriptionDetailsApi = await ZenbeNo.Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserPrescriptionsListAPI(jObject, url);

                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objpatume = new patientlastrefreshapi();
                            // ID and ApiName come from the row the caller passed in rather than
                            // from a fresh database lookup.
                            objpatume.ID = ObjLastRefresh.ID;
                            objpatume.ApiName = ObjLastRefresh.ApiName;
                            objpatume.UserID = id;
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList.Count > 0)
                            {
                                objpatume.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatume);
                            }
                            // As in the full sync, the insert result is the return value, and the
                            // update and delete steps below can't change it.
                            insertresult = await PatientsinfoDBServices.InserPatientPrescriptions(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList);
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }

                            }
                            catch (Exception ex)
                            {
                                string Error = ex.Message.ToString();
                            }

                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Error = ex.Message.ToString();
                            }
                            // Repaint only when the server reported changes; an empty answer
                            // leaves the screen untouched.
                            GetUserPrescriptionsFromDb(id);
                        }

                    }

                    catch (Exception ex)
                    {
                        string Error = ex.Message.ToString();
                        insertresult = false;

                    }



                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message.ToString();
                insertresult = false;


            }
            return insertresult;
        }

        /// <summary>
        /// Prescription sync that skips the initial paint. After a successful round trip it always
        /// repaints from the database, whether or not there were changes, then stops the
        /// ai_mainpres spinner. The spinner is switched off in both result branches.
        /// </summary>
        public async Task<bool> GetUserPrescRefrAsync(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
              // Looked up first because both the fallback time and the per-patient row's ID and
              // ApiName depend on it.
              var  ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi);

                var PatientListLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID((int)PCLUtils.APIType.GetUserPrescriptionsAsyncApi, id);
                if (PatientListLastRefresh.Count > 0 && PatientListLastRefresh != null)
                {
                    RefreshDateTime = PatientListLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }


                JObject jObject = new JObject();
                jObject.Add("UserId", id);
                jObject.Add("LanguageType", "English");
                jObject.Add("RefreshDateTime", RefreshDateTime);
                string url = ApiConstants.GetPatientPrescriptions;
                bool isconnected = CheckInternet.IsConnecttoNET();
                if (isconnected)
                {
                    try
                    {
                        PatientPrescriptionDetailsApi = await ZenbeNo.Services.WebAPI.WebApiServices.PatientsinfoApiServices.GetUserPrescriptionsListAPI(jObject, url);
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objpatume = new patientlastrefreshapi();
                            objpatume.ID = ObjLastRefresh[0].ID;
                            objpatume.ApiName = ObjLastRefresh[0].ApiName;
                            objpatume.UserID = id;
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList.Count > 0)
                            {
                                objpatume.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatume);
                            }
                            insertresult = await PatientsinfoDBServices.InserPatientPrescriptions(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescriptionList);
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }

                            }
                            catch (Exception ex)
                            {
                                string Error = ex.Message.ToString();
                            }

                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string Error = ex.Message.ToString();
                            }
                            // The repaint is started before the spinner stops, but it is not
                            // awaited, so the spinner can stop before the new rows appear.
                            GetUserPrescriptionsFromDb(id);
                            ai_mainpres.IsRunning = false;
                            ai_mainpres.IsEnabled = false;
                            ai_mainpres.IsVisible = false;

                        }
                        else
                        {
                            // With no changes the cached rows are still repainted and the spinner
                            // stopped, so the screen shows local data.
                            GetUserPrescriptionsFromDb(id);
                            ai_mainpres.IsRunning = false;
                            ai_mainpres.IsEnabled = false;
                            ai_mainpres.IsVisible = false;
                        }

                    }

                    catch (Exception ex)
                    {
                        string Error = ex.Message.ToString();
                        insertresult = false;

                    }



                }
                else
                {
                    // Offline: the alert is shown and the method returns false.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                string Error = ex.Message.ToString();
                insertresult = false;


            }
            return insertresult;
        }



    }


}

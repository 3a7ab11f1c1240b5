/*
 * Shows a patient's blood-pressure, diabetic, cholesterol and allergy readings on the dashboard
 * from the local database, and for the diabetic, cholesterol and allergy data it first pulls newer
 * records from the web API. Each Get...fromDB method reads the rows for a user id and switches
 * between a results panel and an empty panel. It then writes the readings into labels and colours
 * each result badge from a stored hex code, falling back to "-" on white. Each GetUser...Details
 * method shows cached rows at once and picks a refresh timestamp from the last-refresh table. It
 * posts that timestamp with the user id, then saves the returned timestamp, stores the new rows
 * and redraws. The IsBusy_v notification is raised when each local load starts and again when it
 * finishes, and the loading methods catch their own exceptions so none reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Fills the blood-pressure panel for a user id from locally stored rows, using only the
        /// first row returned. Being async void, callers cannot await it, so the labels may still
        /// be updating after the call returns.
        /// </summary>
        public async void GetBPDetailsfromDB(int id)
        {
            try
            {
                // The busy flag is raised before the database await so the change is announced for
                // the whole time the query runs.
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // The rows are kept in the shared UserBPDetails field, so other members of the
                // page see the same list.
                UserBPDetails = await PatientsinfoDBServices.GetBPDetailsByID(id);

                // Any row switches to the results panel; an empty list shows the no-data panel and
                // leaves the labels untouched.
                if (UserBPDetails.Count > 0)
                {
                    st_isbp.IsVisible = true;
                    st_nobp.IsVisible = false;
                    // The numeric value is always shown, even when it is 0; only the category and
                    // colour depend on it being positive.
                    lbl_systolicvalue.Text = UserBPDetails[0].Systolic.ToString();
                    // This inner try keeps a failure in the systolic badge from skipping the
                    // diastolic values below.
                    try
                    {
                        // For example, Systolic 0 shows "0" with a "-" badge on white, while 130
                        // shows the stored Category with its stored colour.
                        if (UserBPDetails[0].Systolic > 0)
                        {
                            lbl_systolicresult.Text = UserBPDetails[0].Category;
                            var colorcode = UserBPDetails[0].ColourCodes;
                            // Trailing spaces are trimmed before parsing, so a padded value such
                            // as "#ff0000  " becomes "#ff0000". A null ColourCodes makes TrimEnd
                            // throw, which lands in the catch below.
                            st_systolicresult.BackgroundColor =
                                Color.FromHex(colorcode.TrimEnd(' '));
                        }
                        else
                        {
                            // The char '-' becomes the string "-" through ToString.
                            var resultvalue = '-';
                            lbl_systolicresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_systolicresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception ex1)
                    {
                        // Any failure while reading the category or parsing the colour ends with
                        // the same "-" on white as a zero reading.
                        ex1.Message.ToString();
                        var resultvalue = '-';
                        lbl_systolicresult.Text = resultvalue.ToString();
                        st_systolicresult.BackgroundColor =
                            Color.White;
                    }

                    // Diastolic follows the same rules as systolic but reads DiastolicCategory and
                    // DiastolicColourCodes.
                    lbl_diastolicvalue.Text = UserBPDetails[0].Diastolic.ToString();
                    try
                    {
                        if (UserBPDetails[0].Diastolic > 0)
                        {
                            lbl_diastolicresult.Text = UserBPDetails[0].DiastolicCategory;
                            var diastoliccolorcode =
                                UserBPDetails[0].DiastolicColourCodes;
                            st_diastolicresult.BackgroundColor =
                                Color.FromHex(diastoliccolorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_diastolicresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_diastolicresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        var resultvalue = '-';
                        lbl_diastolicresult.Text = resultvalue.ToString();
                        st_diastolicresult.BackgroundColor =
                            Color.White;
                    }

                    // The observation date is shown as the stored DateFormat text, without
                    // parsing.
                    lbl_bpobservedate.Text = UserBPDetails[0].DateFormat;
                }
                else
                {
                    // With no rows, the panels are swapped and the earlier label contents stay in
                    // place, hidden.
                    st_isbp.IsVisible = false;
                    st_nobp.IsVisible = true;
                }

                // The flag is cleared both here and in the outer catch, so a failed query does not
                // leave the page marked busy.
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                // This catches a failed query or a null list; the busy flag is still cleared.
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Syncs diabetic readings for a user id and returns true only when new rows were fetched
        /// and the insert reported success. Going offline, getting an empty result, or any
        /// exception gives false.
        /// </summary>
        public async Task<bool> GetUserDiabeticDetails(int id)
        {
            // Only the insert result can turn this to true; every other path keeps false.
            var insertstatus = false;
            var RefreshDateTime = "";
            try
            {
                // This call is not awaited, so cached readings start drawing while the refresh
                // lookup continues.
                GetDiabeticsDetailsfromDB(id);

                // The general last-refresh row for API id 119 also supplies the ID and ApiName
                // used when the timestamp is saved later.
                var ObjLastRefresh =
                        await LastRefreshDBServices.SelectWithApiID(119);

                // The patient-specific row for the same API id and this user.
                var LastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(119, id);

                // The patient's own timestamp wins. Without it, the general row's timestamp is
                // used; without either, an empty string is sent.
                if (LastRefresh.Count > 0 && LastRefresh != null)
                {
                    RefreshDateTime = LastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }


                // The body carries UserId, a fixed "English" language and the chosen timestamp.
                var url = ApiConstants.GetDiabeticInfo;
                JObject json = new JObject();
                json.Add("UserId", id);
                json.Add("LanguageType", "English");
                json.Add("RefreshDateTime", RefreshDateTime);


                // When offline, the user is alerted and false is returned, leaving local data as
                // it is.
                if (CheckInternet.IsConnecttoNET())
                {
                    // The response is kept in the page field PatientDiabeticDetailsApi.
                    PatientDiabeticDetailsApi =
                         await PatientsinfoApiServices.GetUserDiabeticListAPI(json, url);
                    // An empty list changes nothing locally and the method returns false.
                    if (PatientDiabeticDetailsApi.objDiabeticInfoList.Count > 0 &&
                        PatientDiabeticDetailsApi.objDiabeticInfoList != null)
                    {
                        // The general last-refresh row must exist here; if ObjLastRefresh is
                        // empty, the index throws and the outer catch returns false.
                        var rcm = new patientlastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            UserID = id
                        };
                        if (PatientDiabeticDetailsApi.objDiabeticInfoList.Count > 0 &&
                            PatientDiabeticDetailsApi.objDiabeticInfoList != null)
                        {
                            // The first returned item's RefreshDateTime is stored, so the next
                            // call for this user sends that value.
                            rcm.RefreshDateTime =
                                PatientDiabeticDetailsApi.objDiabeticInfoList[0].RefreshDateTime;
                            // The timestamp is saved before the local rows are replaced.
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(rcm);
                        }

                        if (PatientDiabeticDetailsApi.objDiabeticInfoList.Count > 0 &&
                            PatientDiabeticDetailsApi.objDiabeticInfoList != null)
                        {
                            // The current local rows for this id are read again so each can be
                            // deleted, leaving only the API's list after the insert.
                            UserDiabeticDetails =
                               await PatientsinfoDBServices.GetDiabeticDetailsByID(id);
                            if (UserDiabeticDetails.Count > 0)
                            {
                                foreach (var _diabetic in UserDiabeticDetails)
                                {
                                    await App.Database.DBConnection().DeleteAsync(_diabetic);
                                }
                            }
                            // Whatever the insert reports becomes the method's return value.
                            insertstatus = await PatientsinfoDBServices.InsertDiabeticsDetailsAsync(PatientDiabeticDetailsApi.objDiabeticInfoList);
                            // Redraws the panel from the newly stored rows.
                            GetDiabeticsDetailsfromDB(id);
                        }
                    }
                }
                else
                {
                    // The alert is awaited, so the method returns only after the user dismisses
                    // it.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    insertstatus = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the API call or the database, yields false.
                ex.Message.ToString();
                insertstatus = false;
            }

            return insertstatus;
        }
        /// <summary>
        /// Fills the diabetic panel for a user id from the first stored row, using the same
        /// zero-and-colour rules as the blood-pressure panel. It is async void and is started
        /// without waiting by GetUserDiabeticDetails.
        /// </summary>
        public async void GetDiabeticsDetailsfromDB(int id)
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // The result replaces the shared UserDiabeticDetails list that
                // GetUserDiabeticDetails also reads and overwrites.
                UserDiabeticDetails = await PatientsinfoDBServices.GetDiabeticDetailsByID(id);

                if (UserDiabeticDetails.Count > 0)
                {
                    st_isdiabetic.IsVisible = true;
                    st_nodiabetics.IsVisible = false;
                    // The fasting value is shown even when 0; the level and colour need a positive
                    // reading.
                    lbl_fastingvalue.Text = UserDiabeticDetails[0].FastingReading.ToString();
                    try
                    {
                        if (UserDiabeticDetails[0].FastingReading > 0)
                        {
                            lbl_fastingresult.Text = UserDiabeticDetails[0].Level;
                            var colorcode = UserDiabeticDetails[0].ColorCodes;
                            // ColorCodes is trimmed of trailing spaces before FromHex; a null or
                            // unparsable value falls to the catch below.
                            st_fastingresult.BackgroundColor =
                                Color.FromHex(colorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_fastingresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_fastingresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception ex1)
                    {
                        // On failure the fasting badge shows "-" on white and the postprandial
                        // reading is still processed.
                        ex1.Message.ToString();
                        var resultvalue = '-';
                        lbl_fastingresult.Text = resultvalue.ToString();
                        st_fastingresult.BackgroundColor =
                            Color.White;
                    }

                    // The postprandial reading uses PPLevel and PPColorCodes under the same rules
                    // in its own try.
                    lbl_postprandialvalue.Text = UserDiabeticDetails[0].PPReading.ToString();
                    try
                    {
                        if (UserDiabeticDetails[0].PPReading > 0)
                        {
                            lbl_postprandialresult.Text = UserDiabeticDetails[0].PPLevel;
                            var diastoliccolorcode =
                                UserDiabeticDetails[0].PPColorCodes;
                            st_postprandialresult.BackgroundColor =
                                Color.FromHex(diastoliccolorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_postprandialresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_postprandialresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        var resultvalue = '-';
                        lbl_postprandialresult.Text = resultvalue.ToString();
                        st_postprandialresult.BackgroundColor =
                            Color.White;
                    }

                    // The observation date text comes from the first row's DateFormat.
                    lbl_diabeticobservedate.Text = UserDiabeticDetails[0].DateFormat;
                }
                else
                {
                    // No rows: the empty diabetic panel is shown.
                    st_isdiabetic.IsVisible = false;
                    st_nodiabetics.IsVisible = true;
                }

                // The busy flag is cleared on both the success path and the failure path.
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Syncs cholesterol readings the same way the diabetic sync does, using API id 120 and the
        /// cholesterol tables. It returns true only when new rows were fetched and inserted.
        /// </summary>
        public async Task<bool> GetUserCholesterolDetails(int id)
        {
            var insertstatus = false;
            var RefreshDateTime = "";
            try
            {
                // Not awaited: the cached cholesterol rows begin drawing while the lookups run.
                GetCholesterolDetailsfromDB(id);
                // The general row for API id 120 provides ID and ApiName for the later update, so
                // it must exist for a non-empty response to be saved.
                var ObjLastRefresh =
                       await LastRefreshDBServices.SelectWithApiID(120);

                var LastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(120, id);

                // The patient's timestamp takes precedence over the general one; if neither
                // exists, an empty string is sent.
                if (LastRefresh.Count > 0 && LastRefresh != null)
                {
                    RefreshDateTime = LastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                // The request body uses the key "UserId", like the diabetic request.
                var url = ApiConstants.GetCholesterolInfo;
                JObject json = new JObject();
                json.Add("UserId", id);
                json.Add("LanguageType", "English");
                json.Add("RefreshDateTime", RefreshDateTime);


                // When offline, an alert is shown and the method returns false.
                if (CheckInternet.IsConnecttoNET())
                {
                    PatientCholesterolDetailsApi = await PatientsinfoApiServices.GetUserCholesterolDetailsAPI(json, url);
                    // An empty cholesterol list leaves the stored timestamp and rows unchanged.
                    if (PatientCholesterolDetailsApi.objCholesterolInfoList.Count > 0 &&
                        PatientCholesterolDetailsApi.objCholesterolInfoList != null)
                    {
                        var rcm = new patientlastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            UserID = id
                        };
                        if (PatientCholesterolDetailsApi.objCholesterolInfoList.Count > 0 &&
                           PatientCholesterolDetailsApi.objCholesterolInfoList != null)
                        {
                            // The next request for this user sends the first returned item's
                            // RefreshDateTime.
                            rcm.RefreshDateTime =
                                PatientCholesterolDetailsApi.objCholesterolInfoList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(rcm);
                        }

                        if (PatientCholesterolDetailsApi.objCholesterolInfoList.Count > 0 &&
                           PatientCholesterolDetailsApi.objCholesterolInfoList != null)
                        {
                            // Every locally stored cholesterol row for this id is deleted, one
                            // call per row, before the new list is inserted.
                            UserCholesterolDetails = await PatientsinfoDBServices.GetCholesterolDetailsByID(id);
                            if (UserCholesterolDetails.Count > 0)
                            {
                                foreach (var _cholestrolDetils in UserCholesterolDetails)
                                {

                                    await App.Database.DBConnection().DeleteAsync(_cholestrolDetils);
                                }
                            }

                            // The insert result is returned to the caller.
                            insertstatus = await PatientsinfoDBServices.InsertCholesterolDetailsAsync(PatientCholesterolDetailsApi.objCholesterolInfoList);
                            // Redraws from the replaced rows.
                            GetCholesterolDetailsfromDB(id);
                        }
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    insertstatus = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception gives false.
                ex.Message.ToString();
                insertstatus = false;
            }

            return insertstatus;
        }
        /// <summary>
        /// Fills the cholesterol panel for a user id from the first stored row, showing four
        /// readings. Each reading has its own try, so a bad colour on one leaves the others
        /// unaffected.
        /// </summary>
        public async void GetCholesterolDetailsfromDB(int id)
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                UserCholesterolDetails = await PatientsinfoDBServices.GetCholesterolDetailsByID(id);

                if (UserCholesterolDetails.Count > 0)
                {
                    st_ischolesterol.IsVisible = true;
                    st_nocholesterol.IsVisible = false;
                    // The HDL value is always shown; HDLRange and HDLColorCodes are used only when
                    // it is positive.
                    lbl_hdlvalue.Text = UserCholesterolDetails[0].HDLCholesterol.ToString();
                    try
                    {
                        if (UserCholesterolDetails[0].HDLCholesterol > 0)
                        {
                            lbl_hdlresult.Text = UserCholesterolDetails[0].HDLRange;
                            var colorcode = UserCholesterolDetails[0].HDLColorCodes;
                            // Trailing spaces are trimmed before parsing; a null or malformed code
                            // ends in "-" on white.
                            st_hdlresult.BackgroundColor =
                                Color.FromHex(colorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_hdlresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_hdlresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception ex1)
                    {
                        ex1.Message.ToString();
                        var resultvalue = '-';
                        lbl_hdlresult.Text = resultvalue.ToString();
                        st_hdlresult.BackgroundColor =
                            Color.White;
                    }

                    // LDL follows the same pattern, using LDLRange and LDLColorCodes.
                    lbl_ldlvalue.Text = UserCholesterolDetails[0].LDlCholesterol.ToString();
                    try
                    {
                        if (UserCholesterolDetails[0].LDlCholesterol > 0)
                        {
                            lbl_ldlresult.Text = UserCholesterolDetails[0].LDLRange;
                            var diastoliccolorcode =
                                UserCholesterolDetails[0].LDLColorCodes;
                            st_ldlresult.BackgroundColor =
                                Color.FromHex(diastoliccolorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_ldlresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_ldlresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        var resultvalue = '-';
                        lbl_ldlresult.Text = resultvalue.ToString();
                        st_ldlresult.BackgroundColor =
                            Color.White;
                    }

                    // Triglycerides use TGRange and TGColorCodes.
                    lbl_triglyceridesvalue.Text = UserCholesterolDetails[0].TriglycerIdes.ToString();
                    try
                    {
                        if (UserCholesterolDetails[0].TriglycerIdes > 0)
                        {
                            lbl_triglyeridesresult.Text = UserCholesterolDetails[0].TGRange;
                            var diastoliccolorcode =
                                UserCholesterolDetails[0].TGColorCodes;
                            st_triglyeridesresult.BackgroundColor =
                                Color.FromHex(diastoliccolorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_triglyeridesresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_triglyeridesresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        var resultvalue = '-';
                        lbl_triglyeridesresult.Text = resultvalue.ToString();
                        st_triglyeridesresult.BackgroundColor =
                            Color.White;
                    }

                    // Total cholesterol uses the unprefixed Range and ColorCodes fields.
                    lbl_totalcholesterolvalue.Text = UserCholesterolDetails[0].TotaCholesterol.ToString();
                    try
                    {
                        if (UserCholesterolDetails[0].TotaCholesterol > 0)
                        {
                            lbl_totalcholeresult.Text = UserCholesterolDetails[0].Range;
                            var diastoliccolorcode =
                                UserCholesterolDetails[0].ColorCodes;
                            st_totalcholeresult.BackgroundColor =
                                Color.FromHex(diastoliccolorcode.TrimEnd(' '));
                        }
                        else
                        {
                            var resultvalue = '-';
                            lbl_totalcholeresult.Text = resultvalue.ToString();
                            var color = "#ffffff";
                            st_totalcholeresult.BackgroundColor =
                                Color.FromHex(color.TrimEnd(' '));
                        }
                    }
                    catch (Exception exc)
                    {
                        exc.Message.ToString();
                        var resultvalue = '-';
                        lbl_totalcholeresult.Text = resultvalue.ToString();
                        st_totalcholeresult.BackgroundColor =
                            Color.White;
                    }

                    // The date text comes from the first row's DateFormat.
                    lbl_choleobservedate.Text = UserCholesterolDetails[0].DateFormat;
                }
                else
                {
                    // No rows: the empty cholesterol panel is shown instead.
                    st_ischolesterol.IsVisible = false;
                    st_nocholesterol.IsVisible = true;
                }

                // The busy flag is cleared here and in the outer catch.
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
        }

        /// <summary>
        /// Syncs allergy records for a user id using API id 146. It returns true only when the API
        /// returned rows and the insert reported success. Unlike the diabetic and cholesterol
        /// paths, no stored rows are deleted before the insert.
        /// </summary>
        public async Task<bool> GetUserAllergiesDetails(int id)
        {
            var insertstatus = false;
            var RefreshDateTime = "";
            try
            {
                // Not awaited: the cached allergy list starts drawing while the lookup continues.
                GetAllegiesDetailsfromDB(id);
                var ObjLastRefresh =
                      await LastRefreshDBServices.SelectWithApiID(146);

                var LastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(146, id);

                // The patient's timestamp wins over the general one; with neither, an empty string
                // is sent.
                if (LastRefresh.Count > 0 && LastRefresh != null)
                {
                    RefreshDateTime = LastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                var url = ApiConstants.GetAllergiesInfo;
                JObject json = new JObject();
                // This request uses the key "UserID", unlike the "UserId" key in the other two
                // requests.
                json.Add("UserID", id);
                json.Add("LanguageType", "English");
                json.Add("RefreshDateTime", RefreshDateTime);

                // The inner try covers only the network and storage steps; both catches set false.
                try
                {
                    if (CheckInternet.IsConnecttoNET())
                    {
                        PatientAllergiesDetailsApi =
                            await PatientsinfoApiServices.GetUserAllergiesDetailsAPI(json, url);
                        // An empty list skips the timestamp update, the insert and the redraw.
                        if (PatientAllergiesDetailsApi.objAllergiesInfoList.Count > 0 &&
                            PatientAllergiesDetailsApi.objAllergiesInfoList != null)
                        {
                            // Built from the general row for API id 146, which must be present or
                            // the index throws.
                            var rcm = new patientlastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                UserID = id
                            };
                            if (PatientAllergiesDetailsApi.objAllergiesInfoList.Count > 0 &&
                                PatientAllergiesDetailsApi.objAllergiesInfoList != null)
                            {
                                // The allergy item's timestamp property is named Refreshdatetime,
                                // not RefreshDateTime.
                                rcm.RefreshDateTime =
                                    PatientAllergiesDetailsApi.objAllergiesInfoList[0].Refreshdatetime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(rcm);
                            }
                            if (PatientAllergiesDetailsApi.objAllergiesInfoList.Count > 0 &&
                                PatientAllergiesDetailsApi.objAllergiesInfoList != null)
                            {
                                // The returned list is passed directly to the insert, and its
                                // result is returned.
                                insertstatus =
                                    await PatientsinfoDBServices.InsertUserAllergiesDetailsAsync(
                                        PatientAllergiesDetailsApi.objAllergiesInfoList);
                            }

                            // This redraw runs only after a non-empty response.
                            GetAllegiesDetailsfromDB(id);
                        }
                    }
                    else
                    {
                        // The offline alert is awaited; insertstatus is still false here.
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the request or storage steps returns false.
                    insertstatus = false;
                    ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                // Reached for failures in the initial lookups or in building the request.
                ex.Message.ToString();
                insertstatus = false;
            }

            return insertstatus;
        }

        /// <summary>
        /// Shows up to three allergy records for a user id in lv_allergies, newest id first, with a
        /// more button when there are additional records. It also wires the selection handler that
        /// opens an allergy's details.
        /// </summary>
        public async void GetAllegiesDetailsfromDB(int id)
        {
            try
            {
                isBusy_v = true;
                OnPropertyChanged("IsBusy_v");
                // The full list is kept in UserAllergiesDetails, so it still holds every record
                // when only three are displayed.
                UserAllergiesDetails = await PatientsinfoDBServices.GetAllergiesDetailsByID(id);

                if (UserAllergiesDetails.Count > 0)
                {
                    st_isallergy.IsVisible = true;
                    st_noallergy.IsVisible = false;
                    lv_allergies.IsVisible = true;
                    // Sorted by AllergiesInfoId, highest first; for example, ids 5, 9, 2, 7 become
                    // 9, 7, 5, 2.
                    UserAllergiesDetails = UserAllergiesDetails.OrderByDescending(x => x.AllergiesInfoId).ToList();
                    var LimitedAllergiesDetails = new List<userallergiesdetails>();
                    // More than three records shows the more button and limits the list; with
                    // three or fewer, all are shown.
                    if (UserAllergiesDetails.Count > 3)
                    {
                        btn_allermore.IsVisible = true;
                        try
                        {
                            // With the ids 9, 7, 5, 2, the records with ids 9, 7 and 5 are
                            // displayed.
                            LimitedAllergiesDetails = UserAllergiesDetails.Take(3).ToList();
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }
                    }
                    else
                    {
                        btn_allermore.IsVisible = false;
                        // The displayed list is the same list object as the shared field.
                        LimitedAllergiesDetails = UserAllergiesDetails;
                    }

                    lv_allergies.ItemsSource = LimitedAllergiesDetails;
                    // Each row is allotted 60 plus 10, so three rows request a height of 210 and
                    // one row requests 70.
                    lv_allergies.HeightRequest = (LimitedAllergiesDetails.Count * 60) + ((LimitedAllergiesDetails.Count * 10));
                }
                else
                {
                    // No records: the empty panel is shown and the list is given a new empty
                    // source, so no earlier rows remain.
                    st_isallergy.IsVisible = false;
                    st_noallergy.IsVisible = true;
                    btn_allermore.IsVisible = false;
                    lv_allergies.IsVisible = true;
                    UserAllergiesDetails = new List<userallergiesdetails>();
                    lv_allergies.ItemsSource = UserAllergiesDetails;
                }
                // Removing the handler before adding it keeps exactly one subscription, however
                // many times this method runs; otherwise one tap would fire once per load.
                lv_allergies.ItemSelected -= Lv_allergies_ItemSelected;
                lv_allergies.ItemSelected += Lv_allergies_ItemSelected;
                // The busy flag is cleared here and in the catch.
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                isBusy_v = false;
                OnPropertyChanged("IsBusy_v");
            }
           
        }

        /// <summary>
        /// Opens the allergy detail page for the tapped record, passing its AllergiesInfoId, the
        /// page's UserID and the "ViewAllergies" page name.
        /// </summary>
        private void Lv_allergies_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var tr = e.SelectedItem as userallergiesdetails;
            // Clearing the selection below raises this event again with a null item, and this
            // check makes that second call do nothing.
            if (e.SelectedItem != null)
            {
                var id = tr.AllergiesInfoId;
                var pageName = "ViewAllergies";
                var userid = UserID;
                // The flag is set before the push, so it is already true when the allergy page is
                // built.
                ApiConstants.BackNavigation = true;
                // The page opens modally inside its own NavigationPage with no animation; the push
                // is not awaited.
                Navigation.PushModalAsync(new NavigationPage(new XAML.PatientAllergiesPage(id, userid, pageName)), false);
                // Resetting the selection lets the same row be tapped again to reopen the page.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }
    }
}

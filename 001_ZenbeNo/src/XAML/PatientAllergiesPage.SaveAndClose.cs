/*
 * Loads severity choices for the allergy form, checks and posts a new patient allergy to the web
 * API, syncs the stored allergy list, and closes the modal page. A save runs from OnSaveClicked
 * through SaveValidations to SaveAllergyDetails. On success that calls GetPatientAllergyDetails,
 * then GoToDashboardPage. The methods share the page's selection fields (AllergySelectID/Name,
 * SeveritySelectID/Name), UserID, the observed-date text and the loading overlay controls. Closing
 * paths also set the shared ApiConstants.PatiDBRefName when ApiConstants.PatientDBRefresh is 15.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZenbeNo.Models;
using Newtonsoft.Json.Linq;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models.WebAPIModelsAsync;
using System.Threading.Tasks;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.DBServices;

namespace ZenbeNo.XAML
{
    public partial class PatientAllergiesPage : ContentPage
    {
        /// <summary>
        /// Rebuilds the severity picker and SeverityMasterList together from the local master
        /// table. Both are emptied first and filled in the same order, so picker item i matches
        /// SeverityMasterList[i]. The picker is enabled only if at least one row is read. Being
        /// async void, callers cannot await it or see its errors.
        /// </summary>
        private async void GetSeverityListFromDB()
        {
            try
            {
                SeverityListfrmDB = await MasterDBServices.GetSeverityMastersDb();
                cpic_severity.Items.Clear();

                // Loops over a ToList snapshot because removing items from the collection while
                // enumerating it directly would throw.
                foreach (var remove_item in SeverityMasterList.ToList())
                    SeverityMasterList.Remove(remove_item);

                foreach (var val in SeverityListfrmDB)
                {
                    cpic_severity.IsEnabled = true;

                    MasterDataModel ObjAllegaList = new MasterDataModel();
                    ObjAllegaList.ID = val.SeverityId;
                    ObjAllegaList.Title = val.SeverityName;

                    cpic_severity.Items.Add(ObjAllegaList.Title);
                    SeverityMasterList.Add(ObjAllegaList);

                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        public void OnSaveClicked(object sender, EventArgs args)
        {
            SaveValidations();
        }

        #region Validations and Save
        /// <summary>
        /// Checks allergy, then observed date, then severity; the first missing value shows its own
        /// alert and nothing is saved. A date counts as missing while the entry still shows the
        /// "Select Date" placeholder text.
        /// </summary>
        private void SaveValidations()
        {
            if (AllergySelectID != 0 && AllergySelectName != "")
            {
                if (cent_addobservedate.Text != "Select Date")
                {
                    if (SeveritySelectID != 0 && SeveritySelectName != "")
                    {
                        SaveAllergyDetails();
                    }
                    else
                    {
                        DisplayAlert(AppResources.alert, AppResources.plsselsevtyalert, AppResources.ok);
                    }
                }
                else
                {
                    DisplayAlert(AppResources.alert, AppResources.plsselctdatealert, AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsselallegalert, AppResources.ok);
            }
            
        }
        private async void SaveAllergyDetails()
        {
            try
            {
                string WebServiceUrl = ApiConstants.SaveAllergiesInfo;

                // AllergiesInfoId and UpdatedBy are sent as 0 for the new record, and CreatedBy
                // comes from the logged-in doctor ID.
                var Jsonval = new JObject()
                {
                    { "AllergiesInfoId", 0 },
                    { "UserId",UserID},
                    { "AllergyId",AllergySelectID},
                    { "SeverityId",SeveritySelectID},
                    { "FirstObservedDate",cent_addobservedate.Text = Convert.ToDateTime(dp_addobservedate.Date).ToString("yyyy-MM-dd") },
                    { "Remarks",cent_remarks.Text != "" && cent_remarks.Text != null ?cent_remarks.Text.TrimEnd(' '):"" },
                    { "CreatedBy", ApiConstants.LoginDoctorID},
                    { "UpdatedBy", 0},
                };

                // When offline no request is made; the overlay is hidden and the save button
                // re-enabled before the internet alert is shown.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        // The overlay is shown and the save button disabled while the request
                        // runs, so the user cannot start a second save.
                        cnt_actBackgnd.IsVisible = true;
                        ai_loader.IsRunning = true;
                        ai_loader.IsVisible = true;
                        ai_loader.IsEnabled = true;
                        st_layer.IsVisible = true;
                        lbl_loatext.Text = AppResources.savedatamsg;
                        btn_save.IsEnabled = false;

                        // The payload is posted to the SaveAllergiesInfo URL through this call;
                        // its result is kept in the page's Response field.
                        Response = await PatientsinfoApiServices.SaveMedicineNewSchedule(Jsonval, WebServiceUrl);

                        if (Response.IsSuccessful)
                        {
                            // The stored allergy list is synced before the overlay is removed and
                            // the page is closed.
                            await GetPatientAllergyDetails();

                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            cnt_actBackgnd.IsVisible = false;
                            st_layer.IsVisible = false;
                            btn_save.IsEnabled = true;
                            // NewID decides the success message: 0 shows the "updated" text and
                            // any other value shows the "added" text.
                            GoToDashboardPage(Response.NewID);
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            cnt_actBackgnd.IsVisible = false;
                            st_layer.IsVisible = false;
                            btn_save.IsEnabled = true;
                            await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        cnt_actBackgnd.IsVisible = false;
                        st_layer.IsVisible = false;
                        btn_save.IsEnabled = true;
                    }
                }
                else
                {
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    cnt_actBackgnd.IsVisible = false;
                    st_layer.IsVisible = false;
                    btn_save.IsEnabled = true;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                // The outer catch also covers failures while building the payload, before the
                // overlay was shown; it shows a generic failure alert and then resets the
                // controls.
                ex.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.allgaddfailagnalert, AppResources.ok);
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                cnt_actBackgnd.IsVisible = false;
                st_layer.IsVisible = false;
                btn_save.IsEnabled = true;
            }
        }
        /// <summary>
        /// Syncs allergies using the refresh mark stored for API ID 146. It sends that mark's
        /// RefreshDateTime to the server. When rows come back, it saves the first row's
        /// Refreshdatetime as the new mark, inserts the rows and re-reads them. It returns true
        /// only when the insert reports success. Offline, an empty reply, no stored mark (indexing
        /// [0] throws and is caught) or any other exception gives false.
        /// </summary>
        public async Task<bool> GetPatientAllergyDetails()
        {
            bool InsertStatus = false;
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(146);
                // The local list is read before any network call, so PatientAllergiesDetails holds
                // cached rows even when offline or when the request fails.
                PatientAllergiesDetails = await PatientsinfoDBServices.GetAllergiesDetailsByID(UserID);
                var WebServiceUrl = ApiConstants.GetAllergiesInfo;

                var Jsonval = new JObject()
                        {
                            { "UserID", UserID },
                            { "LanguageType", "English" },
                            { "RefreshDateTime", ObjLastRefresh[0].RefreshDateTime}
                        };

                if (CheckInternet.IsConnecttoNET())
                {

                        ObjAllergiesDetails = await PatientsinfoApiServices.GetUserAllergiesDetailsAPI(Jsonval, WebServiceUrl);

                        if (ObjAllergiesDetails.objAllergiesInfoList.Count > 0)
                        {
                            // The new mark is taken from the first returned row only, and is
                            // written before the rows are inserted.
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi()
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = ObjAllergiesDetails.objAllergiesInfoList[0].Refreshdatetime
                            });

                            if (ObjAllergiesDetails.objAllergiesInfoList.Count > 0)
                            {
                                InsertStatus = await PatientsinfoDBServices.InsertUserAllergiesDetailsAsync(ObjAllergiesDetails.objAllergiesInfoList);
                                PatientAllergiesDetails = await PatientsinfoDBServices.GetAllergiesDetailsByID(UserID);
                            }
                        }
                }
                else
                {
                    // This alert is awaited, so a save that reaches this point waits for the user
                    // before the page closes.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }

        #endregion

        #region GoTo...
        /// <summary>
        /// Disables the cancel label at once so repeated taps do not stack dialogs. In the
        /// AddAllergy view, touching any field asks for confirmation first. Any non-null remarks
        /// text, even an empty one, counts as a change. Choosing No re-enables the label.
        /// </summary>
        public async void GoToClose()
        {
            lbl_cancel.IsEnabled = false;
            if (ViewName== "AddAllergy")
            {
                if (cent_addobservedate.Text!= "Select Date" || SeveritySelectID != 0 || SeveritySelectName != "" || AllergySelectID != 0 || AllergySelectName != "" || cent_remarks.Text!=null)
                {
                    bool answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer)
                    {
                        GoToCancel();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    GoToCancel();
                }
            }
        else
            {
                GoToCancel();
            }
        }
        /// <summary>
        /// With PatientDBRefresh at 15, "HealTabCancel" is stored in the shared PatiDBRefName
        /// before the pop; both branches pop the modal page without awaiting it.
        /// </summary>
        public void GoToCancel()
        {
            if (ApiConstants.PatientDBRefresh == 15)
            {
                ApiConstants.PatiDBRefName = "HealTabCancel";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }
        /// <summary>
        /// The success alert is not awaited, so the modal pop starts right away. With
        /// PatientDBRefresh at 15, "HealTabAdd" is stored in PatiDBRefName first.
        /// </summary>
        public void GoToDashboardPage(int id)
        {
            if (id == 0)
            {
                DisplayAlert(AppResources.success, AppResources.allgupdtsucsalert, AppResources.ok);
            }
            else
            {
                DisplayAlert(AppResources.success,AppResources.allgaddsucsalert, AppResources.ok);
            }

            if (ApiConstants.PatientDBRefresh == 15)
            {
                ApiConstants.PatiDBRefName = "HealTabAdd";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
         
        }
        #endregion
    }
}

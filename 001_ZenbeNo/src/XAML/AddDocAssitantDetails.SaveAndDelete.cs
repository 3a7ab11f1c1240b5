/*
 * Saves and deletes one assistant of the logged-in doctor through the web API, then brings the
 * local doctorassitantdetails table back in step with the server. IsNavigation ("Edit", "View" or
 * empty) is shared page state: it decides whether a save updates AssId or creates a new record,
 * and which title OnAppearing shows. A save runs the API call, then GetDoctorAssitantDetails
 * (which fetches changes since the stored refresh time, inserts new rows, deletes removed ones and
 * reloads DoctorAssitantList), then closes the modal page through GotoDocProfile. A delete asks
 * for confirmation, calls the API, removes the local row and reloads from the database. While a
 * call runs, the same group of loader controls is shown and the action button is disabled; each
 * exit path hides them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.WebAPI;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Resx;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using PCLStorage;
using System.Globalization;
using WebApiServices = ZenbeNo.Services.WebAPI.WebApiServices;
namespace ZenbeNo.XAML
{
    public partial class AddDocAssitantDetails : ContentPage
    {
        #region Button Events
        /// <summary>
        /// async void, so every exception must be caught here; the outer catch covers failures
        /// while building the request, such as a null entry Text, where TrimEnd throws and the user
        /// sees the generic add-failed alert.
        /// </summary>
        public async void SaveAssitantDetails()
        {
            try
            {
                string APIMethodName = ApiConstants.SaveDoctorAssistantDetails;
                JObject jObject = new JObject();
                // In "Edit" mode the request carries the existing AssId; in any other mode AssId
                // is reset to 0 first, so the request goes out with ID 0 and a stale id from an
                // earlier edit is not reused.
                int doctorid = 0;
                // With no logged-in doctor (ID 0 or below) nothing is sent and no message is
                // shown.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    if (IsNavigation == "Edit")
                    {
                        doctorid = AssId;
                    }
                    else
                    {
                        AssId = 0;
                        doctorid = AssId;
                    }

                    // The same id value is sent as both AssistantID and UserID.
                    jObject.Add("AssistantID", doctorid);
                    jObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                    // TrimEnd(' ') removes only trailing spaces, so "Anna  " is sent as "Anna"
                    // while leading spaces are kept.
                    jObject.Add("AssistantName", cent_assitname.Text.TrimEnd(' '));
                    jObject.Add("CountryID", SelectedCountryCodeID);
                    jObject.Add("UserID", doctorid);
                    jObject.Add("PhoneNumber", cent_mobile.Text.TrimEnd(' '));
                    jObject.Add("CreatedBy", ApiConstants.LoginDoctorID);
                    jObject.Add("UpdatedBy", SelectedCountryCodeID);
                    jObject.Add("ImageName", "");
                    jObject.Add("ThumbnailBytes", "");
                    // Connectivity is checked once, before the loader appears; when offline, the
                    // else branch only resets the controls and shows the check-internet alert.
                    bool Istatus = CheckInternet.IsConnecttoNET();
                    if (Istatus)
                    {
                        try
                        {
                            // Shows the blocking overlay and disables the add button so a second
                            // tap cannot send a duplicate save while the request is pending.
                            this.actIndview.IsVisible = true;
                            st_layer.IsVisible = true;
                            ai_loader.IsRunning = true;
                            ai_loader.IsVisible = true;
                            ai_loader.IsEnabled = true;
                            btn_addnew.IsEnabled = false;
                            lbl_loatext.Text = AppResources.savedatamsg;
                            Response = await WebApiServices.DoctorinfoApiServices.SaveDoctorDetails(jObject, APIMethodName);
                            if (Response.IsSuccessful == true)
                            {
                                // Runs the incremental sync before the overlay is hidden, so the
                                // local list already holds the saved assistant when the page
                                // closes.
                                await GetDoctorAssitantDetails();
                                this.actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                // Clearing the mode means a later appearance of this page is
                                // titled as a new add.
                                IsNavigation = "";
                                // The server's NewID picks the message: 0 is taken as an update of
                                // an existing record, any other value as a newly created
                                // assistant.
                                if (Response.NewID == 0)
                                {
                                    await DisplayAlert(AppResources.success, AppResources.assupdtsucalert, AppResources.ok);
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.success, AppResources.assaddsucalert, AppResources.ok);
                                }

                                // The add button is left disabled on success because the modal
                                // page is popped here.
                                GotoDocProfile();


                            }
                            else
                            {
                                this.actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                // On a reported failure the button is re-enabled so the user can
                                // correct the input and retry; the server's ErrorMessage is shown
                                // as it is.
                                btn_addnew.IsEnabled = true;
                                await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);

                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure during the API call or the sync only resets the controls;
                            // no alert is shown on this path.
                            string errorMessage = ex.Message.ToString();

                            this.actIndview.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_addnew.IsEnabled = true;
                        }
                    }
                    else
                    {
                        this.actIndview.IsVisible = false;
                        st_layer.IsVisible = false;
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        btn_addnew.IsEnabled = true;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error alert is awaited before the loader is hidden, so the overlay stays
                // visible behind the dialog until it is dismissed.
                string errorMessage = ex.Message.ToString();
                await DisplayAlert(AppResources.error, AppResources.assaddfailalert, AppResources.ok);
                this.actIndview.IsVisible = false;
                st_layer.IsVisible = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                btn_addnew.IsEnabled = true;
            }
        }

        /// <summary>
        /// Disabling btn_close stops a second tap from popping twice; OnAppearing re-enables it.
        /// The refresh flag is set to 6 here, against 4 in GotoDocProfile, before the modal is
        /// popped without awaiting.
        /// </summary>
        public void GotoProfile()
        {
            btn_close.IsEnabled = false;
            this.ToolbarItems.Clear();
            ApiConstants.DoctorProfileRefresh = 6;
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Clears the toolbar, sets the shared refresh flag to 4 and pops the modal page; the pop
        /// is started but not awaited.
        /// </summary>
        public void GotoDocProfile()
        {
            this.ToolbarItems.Clear();
            ApiConstants.DoctorProfileRefresh = 4;
            Navigation.PopModalAsync();
        }
        /// <summary>
        /// Re-enables the cancel and close controls, since GotoProfile disables btn_close before
        /// leaving.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_cancel.IsEnabled = true;
            btn_close.IsEnabled = true;
            // "View" and "Edit" get their own titles; any other value, including the empty string
            // set after a save, gets the add title.
            if (IsNavigation == "View")
            {
                string title = AppResources.docassitant;
                try
                {
                    // Upper-cases with the current culture's casing rules; if that throws, the
                    // resource text is used unchanged.
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message.ToString();
                    Title = title;
                }
            }
            else if (IsNavigation == "Edit")
            {
                string title = AppResources.editassi;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message.ToString();
                    Title = title;
                }
            }
            else
            {
                string title = AppResources.addassi;
                try
                {
                    Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(title);
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message.ToString();
                    Title = title;
                }
            }
        }
        #endregion
        #region Helper Methods

        /// <summary>
        /// Returns true only when new or changed assistants were written to the database; it
        /// returns false when there was nothing to insert, when offline, or when any step threw,
        /// since the outer catch swallows all errors.
        /// </summary>
        public async Task<bool> GetDoctorAssitantDetails()
        {
            bool InsertStatus = false;
            try
            {
                // The stored refresh row must exist: an empty result makes ObjLastRefresh[0]
                // throw, and the method then returns false without contacting the server.
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(126);
                // The list is loaded from the local database first, so it holds cached data even
                // if the device is offline or the web call fails.
                DoctorAssitantList = await DoctorinfoDBServices.GetDoctorAssitantDetails(ApiConstants.LoginDoctorID);
                string APIMethodName = ApiConstants.GetDoctorAssistantDetails;
                JObject jObject = new JObject();
                jObject.Add("DoctorID", ApiConstants.LoginDoctorID);
                jObject.Add("LanguageType", "English");
                // The stored refresh time is sent with the request, and a new time is saved after
                // each sync that brings changed rows.
                jObject.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                bool Istatus = CheckInternet.IsConnecttoNET();
                if (Istatus)
                {
                    objDoctorDetails = await WebApiServices.DoctorinfoApiServices.GetDoctorDetailsAPI(jObject, APIMethodName);
                    // Nothing is written when both the changed list and the deleted list are
                    // empty.
                    if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0 || objDoctorDetails.objDocAssistantDeleteList.Count > 0)
                    {
                        // A fresh record that keeps the stored row's ID and ApiName, so the update
                        // overwrites that same row.
                        lastrefreshapi recordinst = new lastrefreshapi();
                        recordinst.ID = ObjLastRefresh[0].ID;
                        recordinst.ApiName = ObjLastRefresh[0].ApiName;

                        // The refresh time is advanced only when changed assistants arrive, taken
                        // from the first item; a response with deletions only leaves the stored
                        // time as it was.
                        if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0)
                        {
                            recordinst.RefreshDateTime = objDoctorDetails.ObjDoctorsAssistantList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(recordinst);
                        }
                        if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0 || objDoctorDetails.objDocAssistantDeleteList.Count > 0)
                        {
                            if (objDoctorDetails.ObjDoctorsAssistantList.Count > 0)
                            {
                                // Assistant images go into the "AssitantPhoto" folder, which is
                                // passed to the insert.
                                IFolder rootFoldr = await PCLImageFilePath.CreateThumbnailBytesImagesFolder("AssitantPhoto");

                                InsertStatus = await DoctorinfoDBServices.InsertDocAssitantDetailstoDB(objDoctorDetails.ObjDoctorsAssistantList, rootFoldr);
                            }

                            // Deletions have their own try, so a failure there does not skip the
                            // reload of the list below.
                            try
                            {
                                if (objDoctorDetails.objDocAssistantDeleteList.Count > 0)
                                {
                                    await DeleteAssList(objDoctorDetails.objDocAssistantDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                string errorMessage = ex.Message.ToString();
                            }

                            // Reloads from the database, so the list reflects both inserts and
                            // deletions.
                            DoctorAssitantList = await DoctorinfoDBServices.GetDoctorAssitantDetails(ApiConstants.LoginDoctorID);
                        }


                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message.ToString();
            }

            return InsertStatus;
        }

        /// <summary>
        /// Removes each listed AssistantID from the local table with a parameterised query. Returns
        /// true once at least one delete has finished, and false for an empty list; if a delete
        /// throws, the loop stops there and rows already deleted stay deleted.
        /// </summary>
        public async Task<bool> DeleteAssList(IList<ObjDocAssistantDeleteList> asslist)
        {
            bool Istatus = false;
            try
            {
                for (int i = 0; i < asslist.Count; i++)
                {
                    await App.Database.DBConnection().ExecuteAsync("delete from doctorassitantdetails where AssistantID = ?", asslist[i].AssistantID);
                    Istatus = true;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message.ToString();
            }
            return Istatus;
        }

        /// <summary>
        /// Returning true consumes the hardware back press; GoToBackPage is queued on the main
        /// thread instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToBackPage();
            });
            return true;
        }
        #endregion

        /// <summary>
        /// Deletes the local row for the id. The ExecuteAsync task is not awaited, so true is
        /// returned as soon as the delete starts, and an error raised inside that task does not
        /// reach this catch.
        /// </summary>
        public bool UpdateAssitantDetails(int id)
        {
            bool Istatus = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("delete from doctorassitantdetails where AssistantID = ?", id);

                Istatus = true;
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message.ToString();
                Istatus = false;
            }
            return Istatus;
        }

        /// <summary>
        /// Nothing happens unless the user confirms with yes.
        /// </summary>
        public async void DeleteClicked()
        {
            if (await DisplayAlert(AppResources.alert, AppResources.doyudelassalert, AppResources.yes, AppResources.no))
            {
                try
                {
                    // The assistant is looked up locally by AssId; if no row is found, the method
                    // ends silently with no request and no message.
                    DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
                    string APIMethodName = ApiConstants.DeleteDoctorAssistant;
                    JObject jObject = new JObject();
                    if (DoctorAssitantListByID.Count > 0)
                    {
                        // The id sent is the one read from the local row.
                        jObject.Add("AssistantID", DoctorAssitantListByID[0].AssistantID);
                        bool Istatus = CheckInternet.IsConnecttoNET();
                        if (Istatus)
                        {
                            try
                            {
                                this.actIndview.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_loader.IsRunning = true;
                                ai_loader.IsVisible = true;
                                ai_loader.IsEnabled = true;
                                lbl_loatext.Text = AppResources.deldatamsg;
                                btn_delte.IsEnabled = false;
                                Response = await WebApiServices.DoctorinfoApiServices.SaveDetails(jObject, APIMethodName);
                                if (Response.IsSuccessful == true)
                                {
                                    // The local row is removed only after the server confirms the
                                    // delete, so a failed request keeps the local copy.
                                    UpdateAssitantDetails(DoctorAssitantListByID[0].AssistantID);
                                    this.actIndview.IsVisible = false;
                                    st_layer.IsVisible = false;
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    btn_delte.IsEnabled = true;
                                    // Switching to "View" and clearing AssId means a later save is
                                    // treated as a new assistant.
                                    IsNavigation = "View";
                                    AssId = 0;
                                    await DisplayAlert(AppResources.success, AppResources.Assdelsucalert, AppResources.ok);
                                    // Refreshes the page from the local database after the delete.
                                    GetAssitantDetailsfromDB();


                                }
                                else
                                {
                                    this.actIndview.IsVisible = false;
                                    st_layer.IsVisible = false;
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    btn_delte.IsEnabled = true;
                                    await DisplayAlert(AppResources.failed, Response.ErrorMessage.ToString(), AppResources.ok);

                                }
                            }
                            catch (Exception ex)
                            {
                                string errorMessage = ex.Message.ToString();
                                this.actIndview.IsVisible = false;
                                st_layer.IsVisible = false;
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_delte.IsEnabled = true;
                            }
                        }
                        else
                        {
                            this.actIndview.IsVisible = false;
                            st_layer.IsVisible = false;
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_delte.IsEnabled = true;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures of the local lookup and of the alert flow; the error alert
                    // is shown before the loader controls are hidden.
                    string errorMessage = ex.Message.ToString();
                    await DisplayAlert(AppResources.error, AppResources.assdelfailalert, AppResources.ok);
                    this.actIndview.IsVisible = false;
                    st_layer.IsVisible = false;
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;

                }
            }
        }
    }
}

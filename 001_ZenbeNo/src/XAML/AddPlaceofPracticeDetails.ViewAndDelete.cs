/*
 * Shows, deletes and navigates away from one place of practice on this page.
 * GetPlcPracticetDetailsDb reads a practice and its weekly time slots from the local database by
 * id into two shared list fields, then fills the view labels and per-day grids.
 * DeletePracticeetails reloads the record for PoPracticeID, posts its id to the web API and, only
 * on success, removes the local rows through UpdateDoctorPracticeDetailsDetails. It then resets
 * IsNavigation and PoPracticeID and reloads the list. GotoDoctorProfile reads IsNavigation to
 * choose how to return to the profile page.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ZenbeNo.PCLUtils.ApiConstants;

namespace ZenbeNo.XAML
{
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions; any failure in
        /// either query or in filling the labels ends in an alert showing the exception message.
        /// Both lists are stored in page fields before use. If the detail list is empty, no label
        /// is touched, even when day rows exist.
        /// </summary>
        public async void GetPlcPracticetDetailsDb(int practiceid)
        {
            try
            {
                ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(practiceid);
                ObjPlcPracticeDaysbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(practiceid);
                // Only the first detail row is shown; any further rows for the same id are
                // ignored.
                if (ObjPlcPracticeListbyID.Count > 0)
                {
                    view_docprctypename.Text = ObjPlcPracticeListbyID[0].DocPracticeTypeName;
                    view_hsptlnme.Text = ObjPlcPracticeListbyID[0].DoctorHospitalName;
                    view_addrname.Text = ObjPlcPracticeListbyID[0].Location;
                    // The phone row is shown only for a non-null, non-empty number, and the
                    // country code is joined with one space, so "+1" and "5550100" display as "+1
                    // 5550100".
                    if (ObjPlcPracticeListbyID[0].MobileNumber != null && ObjPlcPracticeListbyID[0].MobileNumber != "")
                    {
                        Gd_phnoview.IsVisible = true;
                        view_mobnumber.Text = ObjPlcPracticeListbyID[0].CountryCode + " " + ObjPlcPracticeListbyID[0].MobileNumber;
                    }
                    else
                    {
                        Gd_phnoview.IsVisible = false;
                    }
                    // With no day rows, the schedule labels and grids keep whatever an earlier
                    // call left in them.
                    if (ObjPlcPracticeDaysbyID.Count > 0)
                    {
                        // Clearing every label first matters because the loop below picks the
                        // first or second slot by checking whether the primary labels are empty.
                        // Text left from an earlier load would push a day's first slot into the
                        // additional row.
                        view_fromtimeM.Text = ""; view_totimeM.Text = ""; view_frmtmeAM.Text = ""; view_totmeAM.Text = "";
                        view_fromtimeT.Text = ""; view_totimeT.Text = ""; view_frmtmeAT.Text = ""; view_totmeAT.Text = "";
                        view_fromtimeW.Text = ""; view_totimeW.Text = ""; view_frmtmeAW.Text = ""; view_totmeAW.Text = "";
                        view_fromtimeTH.Text = ""; view_totimeTH.Text = ""; view_frmtmeATH.Text = ""; view_totmeATH.Text = "";
                        view_fromtimeF.Text = ""; view_totimeF.Text = ""; view_frmtmeAF.Text = ""; view_totmeAF.Text = "";
                        view_fromtimeS.Text = ""; view_totimeS.Text = ""; view_frmtmeAS.Text = ""; view_totmeAS.Text = "";
                        view_fromtimeSU.Text = ""; view_totimeSU.Text = ""; view_frmtmeASU.Text = ""; view_totmeASU.Text = "";
                        // All fourteen grids start hidden, and only days that appear in the rows
                        // are shown again below.
                        Gd_View_mon.IsVisible = false; Gd_View_monAd.IsVisible = false;
                        Gd_View_tue.IsVisible = false; Gd_View_tueAd.IsVisible = false;
                        Gd_View_wed.IsVisible = false; Gd_View_wedAd.IsVisible = false;
                        Gd_View_thu.IsVisible = false; Gd_View_thuAd.IsVisible = false;
                        Gd_View_fri.IsVisible = false; Gd_View_friAd.IsVisible = false;
                        Gd_View_sat.IsVisible = false; Gd_View_satAd.IsVisible = false;
                        Gd_View_sun.IsVisible = false; Gd_View_sunAd.IsVisible = false;
                        string p = "";
                        // Rows are taken in list order. The first row for a day fills that day's
                        // primary from/to labels, and a later row fills the additional labels and
                        // shows its "Ad" grid. For example, Mon 09:00–12:00 followed by Mon
                        // 16:00–19:00 gives primary 09:00–12:00 and additional 16:00–19:00. A
                        // third Monday row overwrites the additional slot.
                        for (int i = 0; i < ObjPlcPracticeDaysbyID.Count; i++)
                        {
                            p = ObjPlcPracticeDaysbyID[i].DaySymbol;
                            // Matching is exact and case-sensitive on the seven three-letter
                            // symbols; a row with any other DaySymbol changes nothing.
                            if (p == "Mon")
                            {
                                Gd_View_mon.IsVisible = true;
                                // Both labels are tested. If the first row for a day had an empty
                                // or null Fromtime or Totime, the next row for that day is written
                                // to the primary labels again instead of the additional ones.
                                if (view_fromtimeM.Text == null || view_fromtimeM.Text == "" || view_totimeM.Text == null || view_totimeM.Text == "")
                                {
                                    Gd_View_monAd.IsVisible = false;
                                    view_fromtimeM.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeM.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_monAd.IsVisible = true;
                                    view_frmtmeAM.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeAM.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                            else if (p == "Tue")
                            {
                                Gd_View_tue.IsVisible = true;
                                if (view_fromtimeT.Text == null || view_fromtimeT.Text == "" || view_totimeT.Text == null || view_totimeT.Text == "")
                                {
                                    Gd_View_tueAd.IsVisible = false;
                                    view_fromtimeT.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeT.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_tueAd.IsVisible = true;
                                    view_frmtmeAT.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeAT.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                            else if (p == "Wed")
                            {
                                Gd_View_wed.IsVisible = true;
                                if (view_fromtimeW.Text == null || view_fromtimeW.Text == "" || view_totimeW.Text == null || view_totimeW.Text == "")
                                {
                                    Gd_View_wedAd.IsVisible = false;
                                    view_fromtimeW.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeW.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_wedAd.IsVisible = true;
                                    view_frmtmeAW.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeAW.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                            else if (p == "Thu")
                            {
                                Gd_View_thu.IsVisible = true;
                                if (view_fromtimeTH.Text == null || view_fromtimeTH.Text == "" || view_totimeTH.Text == null || view_totimeTH.Text == "")
                                {
                                    Gd_View_thuAd.IsVisible = false;
                                    view_fromtimeTH.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeTH.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_thuAd.IsVisible = true;
                                    view_frmtmeATH.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeATH.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                            else if (p == "Fri")
                            {
                                Gd_View_fri.IsVisible = true;
                                if (view_fromtimeF.Text == null || view_fromtimeF.Text == "" || view_totimeF.Text == null || view_totimeF.Text == "")
                                {
                                    Gd_View_friAd.IsVisible = false;
                                    view_fromtimeF.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeF.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_friAd.IsVisible = true;
                                    view_frmtmeAF.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeAF.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                            else if (p == "Sat")
                            {
                                Gd_View_sat.IsVisible = true;
                                if (view_fromtimeS.Text == null || view_fromtimeS.Text == "" || view_totimeS.Text == null || view_totimeS.Text == "")
                                {
                                    Gd_View_satAd.IsVisible = false;
                                    view_fromtimeS.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeS.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_satAd.IsVisible = true;
                                    view_frmtmeAS.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeAS.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                            else if (p == "Sun")
                            {
                                Gd_View_sun.IsVisible = true;
                                if (view_fromtimeSU.Text == null || view_fromtimeSU.Text == "" || view_totimeSU.Text == null || view_totimeSU.Text == "")
                                {
                                    Gd_View_sunAd.IsVisible = false;
                                    view_fromtimeSU.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totimeSU.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                                else
                                {
                                    Gd_View_sunAd.IsVisible = true;
                                    view_frmtmeASU.Text = ObjPlcPracticeDaysbyID[i].Fromtime;
                                    view_totmeASU.Text = ObjPlcPracticeDaysbyID[i].Totime;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the database calls or label updates ends here, and the user
                // sees its raw message.
                await DisplayAlert(Resx.AppResources.alert, ex.Message, Resx.AppResources.ok);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press. GoToBackPage is instead queued to run
        /// on the main thread after this method returns.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(delegate
            {
                GoToBackPage();
            });
            return true;
        }

        /// <summary>
        /// Answering no to the confirmation does nothing. The record is reloaded by PoPracticeID
        /// rather than taken from the list already on screen, so the current id decides what is
        /// deleted. If no row is found, nothing is posted and no message appears.
        /// </summary>
        public async void DeletePracticeetails()
        {
            if (await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.doyudeldetalert, Resx.AppResources.yes, Resx.AppResources.no))
            {
                try
                {
                    ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);
                    var weburl = DeleteDoctorPlaceOfPractice;
                    // The request body holds a single property, the practice id from the local
                    // row.
                    JObject postData = new JObject();
                    if (ObjPlcPracticeListbyID.Count > 0)
                    {
                        postData.Add("DocplaceOfPracticeId", ObjPlcPracticeListbyID[0].DocplaceOfPracticeId);
                        // When there is no connection, nothing is sent, the overlay controls are
                        // reset and the user is asked to check the internet.
                        if (Utils.CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                // The loading overlay is shown and the add button is disabled
                                // while the request runs. Every exit path below resets these same
                                // five controls and re-enables the button.
                                actIndview.IsVisible = true; st_layer.IsVisible = true; ai_loader.IsRunning = true; ai_loader.IsVisible = true; ai_loader.IsEnabled = true;
                                lbl_loatext.Text = Resx.AppResources.deldatamsg;
                                btn_addnew.IsEnabled = false;
                                // The delete endpoint is called through SaveDoctorDetails with the
                                // delete URL, and the result goes into the shared Response field.
                                Response = await DoctorinfoApiServices.SaveDoctorDetails(postData, weburl);
                                if (Response.IsSuccessful)
                                {
                                    // Local rows are removed only after the server reports
                                    // success. The boolean this returns is not checked.
                                    UpdateDoctorPracticeDetailsDetails(ObjPlcPracticeListbyID[0].DocplaceOfPracticeId);
                                    actIndview.IsVisible = false; st_layer.IsVisible = false; ai_loader.IsRunning = false; ai_loader.IsVisible = false; ai_loader.IsEnabled = false; btn_addnew.IsEnabled = true;
                                    // Setting IsNavigation to "View" makes a later
                                    // GotoDoctorProfile take the pop-only branch, and zeroing
                                    // PoPracticeID stops the page from referring to the record
                                    // just deleted.
                                    IsNavigation = "View"; PoPracticeID = 0;
                                    await DisplayAlert(Resx.AppResources.success, Resx.AppResources.plprdelsucalert, Resx.AppResources.ok);
                                    GetPlaceofPracticeDetailsfromDB();
                                }
                                else
                                {
                                    actIndview.IsVisible = false; st_layer.IsVisible = false; ai_loader.IsRunning = false; ai_loader.IsVisible = false; ai_loader.IsEnabled = false; btn_addnew.IsEnabled = true;
                                    // The server's error text is shown as is, and the local rows
                                    // stay in place.
                                    await DisplayAlert(Resx.AppResources.failed, Response.ErrorMessage.ToString(), Resx.AppResources.ok);

                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure during the request only hides the overlay; no message
                                // is shown here.
                                ex.Message.ToString();
                                actIndview.IsVisible = false; st_layer.IsVisible = false; ai_loader.IsRunning = false; ai_loader.IsVisible = false; ai_loader.IsEnabled = false; btn_addnew.IsEnabled = true;
                            }
                        }
                        else
                        {
                            actIndview.IsVisible = false; st_layer.IsVisible = false; ai_loader.IsRunning = false; ai_loader.IsVisible = false; ai_loader.IsEnabled = false; btn_addnew.IsEnabled = true;
                            await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached when reloading the record or showing an alert fails. A generic
                    // delete-failure message is shown, and the overlay is reset after it is
                    // dismissed.
                    ex.Message.ToString();
                    await DisplayAlert(Resx.AppResources.error, Resx.AppResources.plprdelfailalert, Resx.AppResources.ok);
                    actIndview.IsVisible = false; st_layer.IsVisible = false; ai_loader.IsRunning = false; ai_loader.IsVisible = false; ai_loader.IsEnabled = false; btn_addnew.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Deletes the practice row and its day rows with the same id, which is bound through the
        /// "?" placeholder. The returned tasks are not awaited, so true means both statements were
        /// started. The catch only sees exceptions thrown before a task is returned.
        /// </summary>
        public bool UpdateDoctorPracticeDetailsDetails(int id)
        {
            bool b = false;
            try
            {
                App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpractice where DocplaceOfPracticeId = ?", id);
                App.Database.DBConnection().ExecuteAsync("delete from doctorplaceofpracticedays where DocplaceOfPracticeId = ?", id);

                b = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                b = false;
            }
            return b;
        }
        /// <summary>
        /// Both branches clear the toolbar and close this modal page, but they give
        /// DoctorProfileRefresh different values. When IsNavigation is "View", the value is 6 and
        /// the page is only popped. Otherwise the value is 3, and a new DoctorProfile is pushed
        /// inside a NavigationPage without animation. Neither navigation call is awaited, so the
        /// push starts right after the pop begins.
        /// </summary>
        public void GotoDoctorProfile()
        {
            if (IsNavigation == "View")
            {
                ToolbarItems.Clear();
                DoctorProfileRefresh = 6;
                Navigation.PopModalAsync();
            }
            else
            {
                ToolbarItems.Clear();
                DoctorProfileRefresh = 3;
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
            }
        }
    }
}

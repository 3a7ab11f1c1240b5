/*
 * Handles leaving the add or edit prescription form, refreshing the local prescription and
 * hospital tables from the web API, and a few form helpers. The form's draft (hospital, date,
 * problem text, photos) is kept in static ApiConstants fields while the image slider is open, so
 * it can be restored afterwards. GotoDashboard checks whether the draft changed, asks before
 * discarding it, clears those fields and the photo collections, and then calls GotoBackPage. The
 * sync methods send the saved refresh time, apply inserts, updates and deletes to SQLite, and
 * store the new refresh time. PatientDBRefresh and NavigationName choose the page to return to and
 * the flag left for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZenbeNo.Resx;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Plugin.CrossPlacePicker;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using PCLStorage;

namespace ZenbeNo.XAML
{
    public partial class PatientPrescriptionDetails : ContentPage
    {

        //Back to Dashboard
        public async void GotoDashboard()
        {
            // Disabling the cancel label blocks a second tap while the confirm alert is open. It
            // is enabled again only when the user answers no; on yes or a direct close the page is
            // popped and the label stays disabled.
            lbl_cancel.IsEnabled = false;
            if (IsNavigation == "Edit")
            {

                // Edit mode treats the form as unchanged when hospital name, date text and problem
                // text equal the first loaded prescription and the photo counts match. In that
                // case it closes without asking. Only the counts of photos are compared, so
                // replacing one photo with another still counts as unchanged.
                if (SelectedHospitalName == PrescriptionsListByID[0].HospitalName && cent_addprescrdate.Text == PrescriptionsListByID[0].DateOfPrescription && cedt_adddprblmname.Text == PrescriptionsListByID[0].ProblemDetails && Images.Count == PrescriptionsPhotos.Count)
                {
                    // These shared draft fields are filled by OnAddImageClick before the slider
                    // opens, and they are cleared here so the next form does not start from this
                    // draft.
                    ApiConstants.HospitalNameID = 0;
                    ApiConstants.HospitalName = "";
                    ApiConstants.DateofPrescription = "";
                    ApiConstants.ProblemDetails = "";


                    // ToList takes a snapshot so that items can be removed from the live
                    // collection while looping, which would otherwise throw. Each item is removed
                    // from all three collections that may hold it.
                    foreach (var item in ApiConstants.AddPrescrptPhotos.ToList())
                    {
                        ApiConstants.AddPrescrptPhotos.Remove(item);
                        AddPhotos.Remove(item);
                        AddPrescriptionImages.Remove(item);
                    }

                    // Photos kept for the edit flow are cleared from the shared list and from both
                    // collections of existing prescription images.
                    foreach (var item1 in ApiConstants.EditPrescrptPhotos.ToList())
                    {
                        ApiConstants.EditPrescrptPhotos.Remove(item1);
                        Images.Remove(item1);
                        PrescriptionImages.Remove(item1);

                    }

                    // A second pass clears any added photos that were not in the shared list.
                    // Exceptions from it are swallowed so that navigation still happens.
                    try
                    {
                        foreach (var item in AddPhotos.ToList())
                        {
                            AddPhotos.Remove(item);
                            AddPrescriptionImages.Remove(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }
                    GotoBackPage();
                }
                else
                {
                    //Alert-Do you want to close...?
                    bool answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    // Yes discards the draft and leaves the page; no keeps the page open and
                    // enables cancel again.
                    if (answer == true)
                    {
                        ApiConstants.HospitalNameID = 0;
                        ApiConstants.HospitalName = "";
                        ApiConstants.DateofPrescription = "";
                        ApiConstants.ProblemDetails = "";


                        foreach (var item in ApiConstants.AddPrescrptPhotos.ToList())
                        {
                            ApiConstants.AddPrescrptPhotos.Remove(item);
                            AddPhotos.Remove(item);
                            AddPrescriptionImages.Remove(item);
                        }

                        foreach (var item1 in ApiConstants.EditPrescrptPhotos.ToList())
                        {
                            ApiConstants.EditPrescrptPhotos.Remove(item1);
                            Images.Remove(item1);
                            PrescriptionImages.Remove(item1);

                        }

                        try
                        {
                            foreach (var item in AddPhotos.ToList())
                            {
                                AddPhotos.Remove(item);
                                AddPrescriptionImages.Remove(item);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }

                        GotoBackPage();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }

            }
            else
            {
                // Add mode counts the form as dirty when a hospital ID is set, the date is no
                // longer the "Select Date" placeholder, the problem text is not null or empty, or
                // any photo was added. For example, a form with only one photo added still asks
                // before closing.
                if (SelectedHospitalNameID != 0 || cent_addprescrdate.Text != "Select Date" || ((cedt_adddprblmname.Text != "" && cedt_adddprblmname.Text != null) || AddPhotos.Count > 0))
                {
                    //Alert-Do you want to close...?
                    bool answer = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);
                    if (answer == true)
                    {
                        ApiConstants.HospitalNameID = 0;
                        ApiConstants.HospitalName = "";
                        ApiConstants.DateofPrescription = "";
                        ApiConstants.ProblemDetails = "";

                        foreach (var item in ApiConstants.AddPrescrptPhotos.ToList())
                        {
                            ApiConstants.AddPrescrptPhotos.Remove(item);
                            AddPhotos.Remove(item);
                            AddPrescriptionImages.Remove(item);
                        }

                        foreach (var item1 in ApiConstants.EditPrescrptPhotos.ToList())
                        {
                            ApiConstants.EditPrescrptPhotos.Remove(item1);
                            Images.Remove(item1);
                            PrescriptionImages.Remove(item1);

                        }

                        try
                        {
                            foreach (var item in AddPhotos.ToList())
                            {
                                AddPhotos.Remove(item);
                                AddPrescriptionImages.Remove(item);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                        }

                        GotoBackPage();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    // Nothing was entered, so the page closes at once after the same cleanup.
                    ApiConstants.HospitalNameID = 0;
                    ApiConstants.HospitalName = "";
                    ApiConstants.DateofPrescription = "";
                    ApiConstants.ProblemDetails = "";


                    foreach (var item in ApiConstants.AddPrescrptPhotos.ToList())
                    {
                        ApiConstants.AddPrescrptPhotos.Remove(item);
                        AddPhotos.Remove(item);
                        AddPrescriptionImages.Remove(item);
                    }

                    foreach (var item1 in ApiConstants.EditPrescrptPhotos.ToList())
                    {
                        ApiConstants.EditPrescrptPhotos.Remove(item1);
                        Images.Remove(item1);
                        PrescriptionImages.Remove(item1);

                    }

                    try
                    {
                        foreach (var item in AddPhotos.ToList())
                        {
                            AddPhotos.Remove(item);
                            AddPrescriptionImages.Remove(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    GotoBackPage();
                }

            }
        }

        //on click goto view prescription Details
        public void GotoBackPage()
        {
            var UID = UserID;
            // PatientDBRefresh is checked before NavigationName, so a value of 3 or 4 decides the
            // result even when the page was opened from the schedule or FAI flow. The string set
            // here tells the caller that the user cancelled.
            if (ApiConstants.PatientDBRefresh == 3)
            {
                ApiConstants.PatiDBRefName = "HTabCancel";
                Navigation.PopModalAsync();
            }
            else if (ApiConstants.PatientDBRefresh == 4)
            {
                ApiConstants.PatiDBRefName = "PreTabCancel";
                Navigation.PopModalAsync();
            }
            else if (NavigationName == "ScheduleAddPres")
            {
                // The flag tells the schedule page that the user cancelled rather than added a
                // prescription.
                ApiConstants.ScheduleNavig = "Cancel";
                Navigation.PopModalAsync();
            }
            else if (NavigationName == "FAIAddPres")
            {
                ApiConstants.FAINavig = "Cancel";
                Navigation.PopModalAsync();
            }
            else
            {
                // With no known caller, the page is only popped.
                Navigation.PopModalAsync();
            }
        }

        //on click goto Dashboard page
        public void GotoDasPage()
        {
            var UID = UserID;
            var navpage = "AddPrescriptionView";
            // Shows the success alert, then returns to the page that opened the form. For
            // dashboard callers this pops two modal pages and pushes a new DashboardPage with a
            // tag that names the tab.
            DisplayAlert(AppResources.alert, AppResources.prscaddsucsalert, AppResources.ok);
            if (ApiConstants.PatientDBRefresh == 3)
            {
                ApiConstants.PatiDBRefName = "HTabAdd";
                // navpage is passed to the new DashboardPage so it can tell that a prescription
                // was added from the health tab. The "PreTabAdd" branch below does the same for
                // the prescription tab.
                navpage = "HTabAdd";
                //Pop To ViewPrescription Page
                Navigation.PopModalAsync();
                //Pop To HealthInfoPatientDetailsPage Page
                Navigation.PopModalAsync();
                //Push To DashboardPage
                Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UID, navpage)), false);
            }
            else if (ApiConstants.PatientDBRefresh == 4)
            {
                ApiConstants.PatiDBRefName = "PreTabAdd";
                
                navpage = "PreTabAdd";

                //Pop To ViewPrescription Page
                Navigation.PopModalAsync();
                //Pop To HealthInfoPatientDetailsPage Page
                Navigation.PopModalAsync();
                //Push To DashboardPage
                Navigation.PushModalAsync(new NavigationPage(new DashboardPage(UID, navpage)), false);
            }
            else if (NavigationName == "ScheduleAddPres")
            {
                // The schedule flow is rebuilt by popping two pages and pushing a new
                // AddNewSchedulePage, with ScheduleNavig set to "Add".
                ApiConstants.ScheduleNavig = "Add";

                //Pop To ViewPrescription Page
                Navigation.PopModalAsync();

                //Pop To AddNewSchedulePage
                Navigation.PopModalAsync();

                //Push To AddNewSchedulePage
                Navigation.PushModalAsync(new NavigationPage(new AddNewSchedulePage(UID)), false);
            }
            else if (NavigationName == "FAIAddPres")
            {
                ApiConstants.FAINavig = "AddPrescList";

                Navigation.PopModalAsync();
                // Navip is passed to the new AddFinanInvePage, which is pushed after two pops,
                // just as in the branches above.
                var Navip = "AddFinandInv";

                //Pop To AddFinancialInvestigation Page
                Navigation.PopModalAsync();

                //Push To AddFinancialInvestigation
                Navigation.PushModalAsync(new NavigationPage(new AddFinanInvePage(UID, Navip)), false);
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }

        //Binding AddImages.
        public void ImagesBinding()
        {
            // Clears both the added-photo collections and the existing-image collections from
            // snapshots, then refills them from the shared ApiConstants lists, for example after
            // coming back from the slider.
            var allimg = AddPrescriptionImages.ToList();
            if (allimg.Count > 0)
            {
                foreach (var item in allimg)
                {
                    AddPrescriptionImages.Remove(item);
                    AddPhotos.Remove(item);
                }
            }

            var dbimg = PrescriptionImages.ToList();
            if (dbimg.Count > 0)
            {
                foreach (var itme in dbimg)
                {
                    PrescriptionImages.Remove(itme);
                    Images.Remove(itme);
                }
            }

            // Images is replaced only when the shared list has items; otherwise it stays cleared.
            if (ApiConstants.PrescrptImages.Count > 0)
            {
                Images = ApiConstants.PrescrptImages;
            }

            if (ApiConstants.AddPrescrptPhotos.Count > 0)
            {
                // Positions are renumbered by index in the shared list, so three photos get 0, 1
                // and 2. OnAddImageClick reads this Position to tell the slider which photo to
                // open. ObjAddImages gets the object and AddPhotos gets a separate copy.
                for (int i = 0; i < ApiConstants.AddPrescrptPhotos.Count; i++)
                {
                    var objp = new AddImages();
                    objp.ImagePath = ApiConstants.AddPrescrptPhotos[i].ImagePath;
                    objp.ImageBytes = ApiConstants.AddPrescrptPhotos[i].ImageBytes;
                    objp.Position = i;
                    ObjAddImages.Add(objp);
                    AddPhotos.Add(new AddImages() { ImagePath = objp.ImagePath, ImageBytes = objp.ImageBytes, Position = objp.Position });
                }
            }
        }

        //Large ImageSlider.
        private void OnAddImageClick(object sender, EventArgs e)
        {
            // The whole form is saved into ApiConstants before this page is popped, because the
            // slider pushes a new page and the draft must survive until the form is built again.
            try
            {

                // A null or empty text is set to an empty string, so the shared fields never hold
                // null from these entries.
                if (cent_addprescrdate.Text == null || cent_addprescrdate.Text == "")
                {
                    cent_addprescrdate.Text = "";
                }
                if (SelectedHospitalNameID == 0 && SelectedHospitalName == "" && SelectedHospitalName == null)
                {
                    SelectedHospitalName = "";
                }
                if (cent_addhsptlothername.Text == null || cent_addhsptlothername.Text == "")
                {
                    cent_addhsptlothername.Text = "";
                }
                if (cedt_adddprblmname.Text == null || cedt_adddprblmname.Text == "")
                {
                    cedt_adddprblmname.Text = "";
                }
                ApiConstants.DateofPrescription = cent_addprescrdate.Text;
                ApiConstants.HospitalNameID = SelectedHospitalNameID;
                ApiConstants.HospitalName = SelectedHospitalName;
                ApiConstants.ProblemDetails = cedt_adddprblmname.Text;
                ApiConstants.AddPrescrptPhotos = AddPhotos;
                // The tapped Image's BindingContext must be an AddImages. If the sender is not an
                // Image or the context is another type, this throws, the catch below swallows it
                // and no navigation happens.
                var selectedImageP = (sender as Image).BindingContext as AddImages;
                var pos = selectedImageP.Position;

                var UID = UserID;
                // Edit mode opens the edit slider with the current PrescriptionID. Add mode opens
                // the preview slider with ID 0, since nothing is saved yet.
                if (IsNavigation == "Edit")
                {
                    var ID = PrescriptionID;
                    var Nav = "EditPrescription";
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderForEdit(pos, UID, ID, Nav)), false);
                }
                else
                {
                    var ID = 0;
                    var Nav = "AddPrescription";
                    Navigation.PopModalAsync();
                    Navigation.PushModalAsync(new NavigationPage(new LargeImageSliderPreview(pos, UID, ID, Nav)), false);
                }
            }
            catch (Exception exp)
            {
                exp.Message.ToString();
            }
        }

        //Get Active Prescriptions
        public async Task<bool> GetActivePrescriptionsList(int id)
        {
            // Syncs active prescriptions for API ID 138. A patient-specific refresh time comes
            // first, then the general one, and otherwise an empty string is sent. The return value
            // is true only when the insert step reports success.
            var insertresult = false;
            String RefreshDateTime = "";
            var refresh = await LastRefreshDBServices.SelectWithApiID(138);
            var patrefresh = await LastRefreshDBServices.SelectPatientWithApiID(138, id);
            try
            {
                if (patrefresh.Count > 0)
                {
                    RefreshDateTime = patrefresh[0].RefreshDateTime;
                }
                else if (refresh.Count > 0)
                {
                    RefreshDateTime = refresh[0].RefreshDateTime;
                }

                // The request body sends user ID, language and refresh time, so the API can return
                // only the changes made since that time.
                JObject prescriptionsRequest = new JObject();
                prescriptionsRequest.Add("UserId", id);
                prescriptionsRequest.Add("languagetype", "English");
                prescriptionsRequest.Add("RefreshDateTime", RefreshDateTime);

                var Uri = ApiConstants.GetPatientPrescriptionDetails_Active;
                // When offline, an alert is shown and false is returned with no database changes.
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        var PatientPrescriptionDetailsApi = await PatientsinfoApiServices.GetUserPrescriptionsListAPI(prescriptionsRequest, Uri);

                        // Local data is changed only if the response has an active, updated or
                        // deleted entry.
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                        {
                            var objpatapi = new patientlastrefreshapi();
                            // ID and ApiName come from the general refresh row. If that row is
                            // missing, this indexing throws, the catch below swallows it, and
                            // false is returned with nothing saved.
                            objpatapi.ID = refresh[0].ID;
                            objpatapi.ApiName = refresh[0].ApiName;
                            objpatapi.UserID = id;

                            // The patient's stored refresh time is moved forward only when active
                            // rows arrive, using the time of the first one. A response that has
                            // only updates or deletes leaves it unchanged.
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0)
                            {
                                objpatapi.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objpatapi);
                            }

                            insertresult = await PatientsinfoDBServices.InsertActivePrescriptionsAsync(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList);

                            // Updates and deletes each have their own try, so a failed update does
                            // not stop the deletes, and neither one changes insertresult.
                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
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
                                ex.Message.ToString();
                            }

                            // Reloads the active prescriptions for this user after the changes;
                            // the returned value is not used here.
                            await PatientsinfoDBServices.GetActivePrescriptions(id);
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
            return insertresult;
        }

        //Update Prescription List Status
        public async Task<bool> UpdatePrescList(IList<ObjPrescriptionUpdateList> preslist)
        {
            // Sets status name and status ID on each local row whose MyMedicineId matches, using
            // SQL parameters. Rows are handled in order, and result becomes true after the first
            // one succeeds. An empty list returns false.
            var result = false;
            try
            {
                for (int i = 0; i < preslist.Count; i++)
                {
                    var updstr = "update patientprescriptionlist set PrescriptionStatusName= ?, StatusID = ? where MyMedicineId = ?";
                    await App.Database.DBConnection().ExecuteAsync(updstr, preslist[i].PrescriptionStatusName, preslist[i].StatusID, preslist[i].MyMedicineId);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;

                // After any failure, the whole list is run again from the first item, with the
                // same values given as the other column order. false is returned only if this
                // second pass also throws.
                try
                {
                    for (int i = 0; i < preslist.Count; i++)
                    {
                        var updstr = "update patientprescriptionlist set StatusID = ?, PrescriptionStatusName= ? where MyMedicineId = ?";
                        await App.Database.DBConnection().ExecuteAsync(updstr, preslist[i].StatusID, preslist[i].PrescriptionStatusName, preslist[i].MyMedicineId);
                        result = true;
                    }
                }
                catch (Exception exp)
                {
                    exp.Message.ToString();
                    result = false;
                }

            }
            return result;
        }

        //Delete Prescription List
        public async Task<bool> DeletePrescList(IList<ObjPrescriptionDeleteList> preslist)
        {
            // Deletes local rows by MyMedicineId, one per item. The first failure stops the loop:
            // rows already deleted stay deleted, and false is returned. An empty list returns
            // false.
            var result = false;
            try
            {
                for (int i = 0; i < preslist.Count; i++)
                {
                    var Delstr = "Delete from patientprescriptionlist where MyMedicineId = ?";
                    await App.Database.DBConnection().ExecuteAsync(Delstr, preslist[i].MyMedicineId);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;

            }
            return result;
        }

        //Create Dialog Box
        public void OnCreateDialog()
        {
            // On Android and iOS the DatePicker replaces the date text entry, and Focus opens the
            // native picker at once. On other platforms only the picker is hidden, and the entry
            // is left as it is.
            if (Device.RuntimePlatform == "Android")
            {
                dp_addprescrdate.IsVisible = true;
                dp_addprescrdate.IsEnabled = true;
                cent_addprescrdate.IsVisible = false;
                cent_addprescrdate.IsEnabled = false;
                dp_addprescrdate.Focus();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                dp_addprescrdate.IsVisible = true;
                dp_addprescrdate.IsEnabled = true;
                cent_addprescrdate.IsVisible = false;
                cent_addprescrdate.IsEnabled = false;
                dp_addprescrdate.Focus();
            }
            else
            {
                dp_addprescrdate.IsVisible = false;
                dp_addprescrdate.IsEnabled = false;
            }
        }

        //Get Hospital List from API
        public async Task<bool> GetDoctorHospitalApiList()
        {
            var InsertStatus = false;
            try
            {

                // Calls GetDocHoslListFrmDB before the network request, and the refresh row for
                // API ID 151 is then read. If that row is missing, LastRefresh[0] throws, the
                // outer catch swallows it and false is returned.
                GetDocHoslListFrmDB();

                var LastRefresh = await LastRefreshDBServices.SelectWithApiID(151);

                var Uri = ApiConstants.GetDoctorHospitalList;
                JObject doctorinformationbyid = new JObject();
                doctorinformationbyid.Add("DoctorId", ApiConstants.LoginDoctorID);
                doctorinformationbyid.Add("LanguageType", "English");
                doctorinformationbyid.Add("RefreshDateTime", LastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    // The response is stored in the hospitalListApi field, not in a local
                    // variable, so other members of the page can read it.
                    hospitalListApi = await DoctorinfoApiServices.GetDoctorDetailsAPI(doctorinformationbyid, Uri);
                    try
                    {
                        // With no rows returned, the refresh time is left unchanged and false is
                        // returned. Otherwise the first row's refresh time is saved, the rows are
                        // inserted, and the insert result becomes the return value.
                        if (hospitalListApi.objDoctorHospitalList.Count > 0)
                        {
                            var objapirefresh = new lastrefreshapi();
                            objapirefresh.ID = LastRefresh[0].ID;
                            objapirefresh.ApiName = LastRefresh[0].ApiName;
                            objapirefresh.RefreshDateTime = hospitalListApi.objDoctorHospitalList[0].RefreshDateTime;
                            await LastRefreshDBServices.UpdateLastRefreshapi(objapirefresh);

                            InsertStatus = await DoctorinfoDBServices.InsertDocHsptlListtoDB(hospitalListApi.objDoctorHospitalList);

                            // Calls GetDocHosptlListFrmDB, which is a separate method from the one
                            // called at the start, after the new rows are inserted.
                            GetDocHosptlListFrmDB();
                        }
                    }
                    catch (Exception exps)
                    {
                        InsertStatus = false;
                        exps.Message.ToString();
                    }
                }
                else
                {
                    // When offline, the user is alerted and false is returned.
                    InsertStatus = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                InsertStatus = false;
                ex.Message.ToString();
            }
            return InsertStatus;
        }
    }
}

/*
 * Collects the details of a new patient report on this page and sends them to the server.
 * AddReportDetails shows a loading overlay while the report-test and diagnostic-centre masters
 * sync, then refills the form from static ApiConstants fields. The Add button runs
 * SaveDetailsValidation, which checks the inputs in a fixed order before SaveReportDetails builds
 * a JObject and posts it. On success the ApiConstants form fields are cleared and the page
 * navigates back. AddReportAttachements adds photos through PickPictureAsync or TakePictureAsync:
 * on Android they go to a crop activity through ApiConstants.ImageDetailList, and on other
 * platforms they go straight into AddPhotos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.WebAPI.WebApiServices;
using System.Globalization;
using System.IO;
using ZenbeNo.Utils;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Resx;

namespace ZenbeNo.XAML
{
    public partial class PatientReportDetails : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true only when the API returns at least one centre and the database insert
        /// reports success. Being offline, an empty response, or any exception leaves the result
        /// false.
        /// </summary>
        public async Task<bool> GetDiagnosticMasters()
        {
            bool res = false;
            try
            {
                // Loads the list from the local database before any network work, so the picker
                // has data even if the sync below is skipped or fails.
                GetDiagonsticTypeListDB();
                // Row 150 of the last-refresh table holds the previous sync time. If no row comes
                // back, the [0] index throws, and the outer catch turns that into a false result.
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(150);
                string APIName = ApiConstants.GetDiagnosticCenterMaster;
                JObject PostData = new JObject();
                // The stored RefreshDateTime is sent as it is, next to a centre ID of 0 and an
                // English language type.
                PostData.Add("DiagnosticCentreID", 0);
                PostData.Add("LanguageType", "English");
                PostData.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        DiagonsticTypeMasterApi = await MasterApiServices.GetAllMasterDataAsyncSta(PostData, APIName);

                        // Only a non-empty response moves the stored timestamp forward. The new
                        // value is taken from the RefreshDateTime of the first returned item.
                        if (DiagonsticTypeMasterApi.objDiagnosticCenterMasterList.Count > 0)
                        {
                            // The timestamp row is written before the centres are inserted,
                            // reusing the existing ID and ApiName, so only RefreshDateTime
                            // changes.
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                               ID= ObjLastRefresh[0].ID,
                                ApiName=ObjLastRefresh[0].ApiName,
                                RefreshDateTime = DiagonsticTypeMasterApi.objDiagnosticCenterMasterList[0].RefreshDateTime
                            });
                            // The insert result becomes this method's return value.
                            res = await MasterDBServices.InsertDiagonsticTypeMasterAsync(DiagonsticTypeMasterApi.objDiagnosticCenterMasterList);
                            // Reloads from the database so the picker shows the rows just
                            // inserted.
                            GetDiagonsticTypeListDB();
                        }
                    }
                    catch (Exception ex)
                    {
                        // API and insert exceptions are swallowed here, so the result stays false
                        // and the caller only sees the boolean.
                        ex.Message.ToString();
                    }
                }
                else
                {
                    // Offline, the user gets an alert and nothing touches the database. The centre
                    // list from the first local load stays in place.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return res;
        }
        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions. It shows the
        /// overlay, syncs both masters one after the other, hides the overlay, then restores any
        /// earlier selections kept in ApiConstants.
        /// </summary>
        public async void AddReportDetails()
        {
            cnt_actBackgnd.IsVisible = true;
            st_layer.IsVisible = true;
            ai_loader.IsVisible = true;
            ai_loader.IsEnabled = true;
            ai_loader.IsRunning = true;
            lbl_loatext.Text = AppResources.fetchdata;
            // Report-test masters are fetched first and centres second. The two calls run in
            // sequence, not in parallel.
            bool result = await GetReportTestMasters();
            bool res = await GetDiagnosticMasters();
            // Both branches hide the same overlay controls, so the overlay is dismissed whatever
            // the two sync results are.
            if (result == true || res == true)
            {
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            else
            {
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
            }
            // The doctor name is upper-cased with the current culture's TextInfo. An empty profile
            // list leaves the label unchanged.
            ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ProfileDetails.Count > 0)
            {
                clab_adddocname.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(ProfileDetails[0].DoctorFullName);
            }
            // A non-empty ReportType means an earlier selection is kept in ApiConstants. The
            // picker title, ReportTypeID and ReportTypeName are restored from it in both branches.
            if (ApiConstants.ReportType != null && ApiConstants.ReportType != "")
            {
                // A type name starting with "Others" shows the free-text entry and refills it with
                // UserReportType. Any other type hides the entry and clears UserReportType, so old
                // typed text cannot be sent later.
                if (ApiConstants.ReportType.StartsWith("Others"))
                {
                    cent_addreptypename.IsVisible = true;
                    cent_addreptypename.IsEnabled = true;
                    cent_addreptypename.Text = ApiConstants.UserReportType;
                    cpic_addreptypename.Title = ApiConstants.ReportType;
                    ReportTypeID = ApiConstants.ReportTypeID;
                    ReportTypeName = ApiConstants.ReportType;
                }
                else
                {
                    cent_addreptypename.IsVisible = false;
                    cent_addreptypename.IsEnabled = false;
                    ApiConstants.UserReportType = "";
                    cent_addreptypename.Text = ApiConstants.UserReportType;
                    cpic_addreptypename.Title = ApiConstants.ReportType;
                    ReportTypeID = ApiConstants.ReportTypeID;
                    ReportTypeName = ApiConstants.ReportType;
                }
            }
            // Follows the same pattern for the diagnostic centre: "Others" shows cent_adddiagon
            // with UserReDiagonsticType, and any other centre hides it and clears that value.
            if (ApiConstants.ReDiagonsticType != null && ApiConstants.ReDiagonsticType != "")
            {
                if (ApiConstants.ReDiagonsticType.StartsWith("Others"))
                {
                    cent_adddiagon.IsVisible = true;
                    cent_adddiagon.IsEnabled = true;
                    cpic_adddiagon.Title = ApiConstants.ReDiagonsticType;
                    DiagonsticCenterID = ApiConstants.ReDiagonsticTypeID;
                    DiagonsticCenterName = ApiConstants.ReDiagonsticType;
                    cent_adddiagon.Text = ApiConstants.UserReDiagonsticType;
                }
                else
                {
                    cent_adddiagon.IsVisible = false;
                    cent_adddiagon.IsEnabled = false;
                    DiagonsticCenterID = ApiConstants.ReDiagonsticTypeID;
                    DiagonsticCenterName = ApiConstants.ReDiagonsticType;
                    cpic_adddiagon.Title = ApiConstants.ReDiagonsticType;
                    ApiConstants.UserReDiagonsticType = "";
                    cent_adddiagon.Text = ApiConstants.UserReDiagonsticType;
                }
            }
            // DateofReport is kept as text in the exact "dd/MM/yyyy" format, day first. Any other
            // shape makes ParseExact throw a FormatException, which escapes this async void
            // method.
            if (ApiConstants.DateofReport != null && ApiConstants.DateofReport != "")
            {
                cent_addrepdate.IsVisible = true;
                cent_addrepdate.IsEnabled = true;
                cent_addrepdate.Text = ApiConstants.DateofReport;
                dp_addrepdate.Date = DateTime.ParseExact(ApiConstants.DateofReport, "dd/MM/yyyy", null);
            }
        }
        /// <summary>
        /// Only hands off to validation; the save itself starts from there.
        /// </summary>
        private void OnAddButtonClicked(object sender, EventArgs e)
        {
            SaveDetailsValidation();
        }
        /// <summary>
        /// Checks run in this order: report type chosen, date chosen, custom type name when the
        /// type is "Others", at least one photo in AddReportsPhotos, then the diagnostic centre.
        /// The first failed check shows its alert and stops. btn_add is disabled just before each
        /// save so repeated taps do not post twice. SaveReportDetails turns it back on in every
        /// path that reaches its alerts or navigation.
        /// </summary>
        public async void SaveDetailsValidation()
        {
            // A ReportTypeID of 0 means no report type has been picked yet.
            if (ReportTypeID != 0)
            {
                // The date label is compared with its literal placeholder text. Any other text
                // counts as a chosen date.
                if (cent_addrepdate.Text != "Select Date")
                {
                    // Uses Contains, so a type name with "Others" anywhere in it needs the typed
                    // name.
                    if (ReportTypeName.Contains("Others"))
                    {
                        if (cent_addreptypename.Text != null && cent_addreptypename.Text != "")
                        {
                            if (AddReportsPhotos.Count > 0)
                            {
                                // A diagnostic centre is optional. An ID of 0 means none was
                                // picked, and saving goes ahead without asking for a centre name.
                                if (DiagonsticCenterID == 0)
                                {
                                    btn_add.IsEnabled = false;
                                    await SaveReportDetails();
                                }
                                else if (DiagonsticCenterID != 0)
                                {
                                    // A picked centre whose name contains "Others" also needs text
                                    // in cent_adddiagon. Any other centre saves as it is.
                                    if (DiagonsticCenterName.Contains("Others"))
                                    {
                                        if (cent_adddiagon.Text != null && cent_adddiagon.Text != "")
                                        {
                                            btn_add.IsEnabled = false;
                                            await SaveReportDetails();
                                        }
                                        else
                                        {
                                            await DisplayAlert(AppResources.alert,AppResources.plsentdigctrnmealert,AppResources.ok);
                                        }
                                    }
                                    else
                                    {
                                        btn_add.IsEnabled = false;
                                        await SaveReportDetails();
                                    }
                                }
                            }
                            else
                            {
                                await DisplayAlert(AppResources.alert,AppResources.plsupldonerepimgalert, AppResources.ok);
                            }
                        }
                        else
                        {
                            await DisplayAlert(AppResources.alert,AppResources.plsentreptypnmealert,AppResources.ok);
                        }
                    }
                    else if (AddReportsPhotos.Count > 0)
                    {
                        if (DiagonsticCenterID == 0)
                        {
                            btn_add.IsEnabled = false;
                            await SaveReportDetails();
                        }
                        else if (DiagonsticCenterID != 0)
                        {
                            if (DiagonsticCenterName.Contains("Others"))
                            {
                                if (cent_adddiagon.Text != null && cent_adddiagon.Text != "")
                                {
                                    btn_add.IsEnabled = false;
                                    await SaveReportDetails();
                                }
                                else
                                {
                                    await DisplayAlert(AppResources.alert, AppResources.plsentdigctrnmealert, AppResources.ok);
                                }
                            }
                            else
                            {
                                btn_add.IsEnabled = false;
                                await SaveReportDetails();
                            }
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plsupldonerepimgalert, AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plsseldteofreptalert, AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert,AppResources.plsselrepttypalert, AppResources.ok);
            }
        }
        /// <summary>
        /// Runs only when ApiConstants.LoginDoctorID and UserID are both positive. Otherwise it
        /// sends nothing and shows no alert. The attachment step comes first, then the payload is
        /// built, then it checks connectivity and posts.
        /// </summary>
        public async Task<bool> SaveReportDetails()
        {
            bool res = false;
            try
            {
                JArray ApiJArrUserDoctorList = new JArray();
                if (ApiConstants.LoginDoctorID > 0 && UserID > 0)
                {
                    // The photo array posted below is JArrReportPhotos. A false result here shows
                    // the "attach one report" alert instead of posting.
                    if (await PhotosAttachment())
                    {
                        var ReportDateOfReport = "";
                        try
                        {
                            // The picker date is sent in ISO form, year first. For example, day 5
                            // of month 3 becomes "…-03-05". If formatting fails, the date goes out
                            // as an empty string.
                            ReportDateOfReport = dp_addrepdate.Date.ToString("yyyy-MM-dd");
                        }
                        catch(Exception ex)
                        {
                            ex.Message.ToString();
                        }
                        // Turns null entry text into an empty string, so the "Others" branches
                        // below never assign null to the payload.
                        if (cent_adddiagon.Text == null || cent_adddiagon.Text == "")
                        {
                            cent_adddiagon.Text = "";
                        }
                        if (cent_addreptypename.Text == null || cent_addreptypename.Text == "")
                        {
                            cent_addreptypename.Text = "";
                        }
                        var UserDefinedReportName = "";
                        // For an "Others" type the typed name is sent; otherwise the picker name
                        // is sent. For example, ReportTypeName "Others" with the entry "Thyroid
                        // panel" sends UserDefinedReportName "Thyroid panel".
                        if (ReportTypeName.StartsWith("Others"))
                        {
                            UserDefinedReportName = cent_addreptypename.Text;
                        }
                        else
                        {
                            UserDefinedReportName = ReportTypeName;
                        }
                        var UserDefinedDiagnosticCenterName = "";
                        // Follows the same rule for the centre. When no centre is chosen,
                        // DiagonsticCenterName must still be non-null here, or StartsWith throws
                        // into the outer catch.
                        if (DiagonsticCenterName.StartsWith("Others"))
                        {
                            UserDefinedDiagnosticCenterName = cent_adddiagon.Text;
                        }
                        else
                        {
                            UserDefinedDiagnosticCenterName = DiagonsticCenterName;
                        }
                        string APIName = ApiConstants.SaveMyReports;
                        JObject PostData = new JObject();
                        // ReportId 0 goes with every request built here. Both "OtherCode" flags
                        // are false and DiagnosticCenterName is empty. The chosen or typed centre
                        // name travels only in DiagnosticUserDefinedName.
                        PostData.Add("ReportId", 0);
                        PostData.Add("UserId", UserID);
                        PostData.Add("TestId", ReportTypeID);
                        PostData.Add("DoctorId", ApiConstants.LoginDoctorID);
                        PostData.Add("UserDefinedReportName", UserDefinedReportName);
                        PostData.Add("TestOtherCode", false);
                        PostData.Add("DateOfReport", ReportDateOfReport);
                        PostData.Add("DiagnosticCenterId", DiagonsticCenterID);
                        PostData.Add("DiagnosticOtherCode", false);
                        PostData.Add("DiagnosticCenterName", "");
                        PostData.Add("DiagnosticUserDefinedName", UserDefinedDiagnosticCenterName);
                        PostData.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        PostData.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                        PostData.Add("ObjMyReportPhotosList", JArrReportPhotos);
                        // The user-doctor list is always sent as an empty array.
                        PostData.Add("ObjUserDoctorList", ApiJArrUserDoctorList);
                        // Connectivity is checked after the payload is built. Offline, the button
                        // is turned back on and an alert is shown, and nothing is posted.
                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                cnt_actBackgnd.IsVisible = true;
                                st_layer.IsVisible = true;
                                ai_loader.IsRunning = true;
                                ai_loader.IsVisible = true;
                                ai_loader.IsEnabled = true;
                                lbl_loatext.Text = AppResources.savedatamsg;
                                // Posts to the SaveMyReports endpoint through the SaveDoctorImage
                                // service method.
                                var ResponseObj = await DoctorinfoApiServices.SaveDoctorImage(PostData, APIName);
                                if (ResponseObj.IsSuccessful)
                                {
                                    try
                                    {
                                        // Success resets every ApiConstants value that
                                        // AddReportDetails reads, so the next report form opens
                                        // empty.
                                        ApiConstants.DateofReport = "";
                                        ApiConstants.ReportTypeID = 0;
                                        ApiConstants.ReportType = "";
                                        ApiConstants.UserReportType = "";
                                        ApiConstants.ReDiagonsticType = "";
                                        ApiConstants.UserReDiagonsticType = "";
                                        ApiConstants.ReDiagonsticTypeID = 0;
                                        // Removes the items through a ToList copy, because
                                        // removing from the collection while iterating over it
                                        // would throw.
                                        var ListItems = ApiConstants.AddReportPhotos.ToList();
                                        foreach (var item in ListItems)
                                        {
                                            ApiConstants.AddReportPhotos.Remove(item);
                                        }
                                        ai_loader.IsRunning = false;
                                        ai_loader.IsVisible = false;
                                        ai_loader.IsEnabled = false;
                                        st_layer.IsVisible = false;
                                        cnt_actBackgnd.IsVisible = false;
                                        btn_add.IsEnabled = true;
                                        // In the "FAIAddReport" flow, the server's NewID is stored
                                        // in ApiConstants.FAIRepID for whichever code reads it
                                        // next.
                                        if (NavigationName == "FAIAddReport")//fai add report
                                        {
                                            ApiConstants.FAIRepID = ResponseObj.NewID;
                                        }
                                        // Navigation happens only after the shared state and the
                                        // overlay are reset.
                                        GotoDashBackPage();
                                    }
                                    catch (Exception ex)
                                    {
                                        ai_loader.IsRunning = false;
                                        ai_loader.IsVisible = false;
                                        ai_loader.IsEnabled = false;
                                        st_layer.IsVisible = false;
                                        cnt_actBackgnd.IsVisible = false;
                                        btn_add.IsEnabled = true;
                                        // An exception while clearing state or navigating shows
                                        // the generic failure alert, even though the server
                                        // already accepted the report.
                                        await DisplayAlert(AppResources.error, AppResources.repaddfailagnalert, AppResources.ok);
                                        ex.Message.ToString();
                                    }
                                }
                                else
                                {
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    st_layer.IsVisible = false;
                                    cnt_actBackgnd.IsVisible = false;
                                    btn_add.IsEnabled = true;
                                    // A rejected save shows the server's own ErrorMessage.
                                    // ToString throws if that message is null, which lands in the
                                    // catch below.
                                    await DisplayAlert(AppResources.alert, ResponseObj.ErrorMessage.ToString(), AppResources.ok);
                                }
                            }
                            catch (Exception ex)
                            {
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                st_layer.IsVisible = false;
                                cnt_actBackgnd.IsVisible = false;
                                btn_add.IsEnabled = true;
                                ex.Message.ToString();
                                // Network or service exceptions reset the overlay and button
                                // before the alert, so the user can retry.
                                await DisplayAlert(AppResources.error, AppResources.repaddfailagnalert, AppResources.ok);
                            }
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            btn_add.IsEnabled = true;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }
                    }
                    else
                    {
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        btn_add.IsEnabled = true;
                        // Reached when the attachment step returns false. Nothing is posted.
                        await DisplayAlert(AppResources.alert, AppResources.plsatthonerepalert, AppResources.ok);
                    }
                }
            }
            catch (Exception ex)
            {
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                btn_add.IsEnabled = true;
                ex.Message.ToString();
                // Catches anything thrown while building the payload, including a null
                // ReportTypeName or DiagonsticCenterName.
                await DisplayAlert(AppResources.error, AppResources.repaddfailagnalert, AppResources.ok);
            }
            return res;
        }
        /// <summary>
        /// Offers a choice of gallery or camera, with a limit of 10 photos. In "EditReport" mode
        /// the limit counts the existing ApiConstants.ReportImages plus AddPhotos, so 7 existing
        /// and 3 new photos (10) block another. In other modes only AddPhotos is counted. The add
        /// icon is disabled during the pick and enabled again at the end.
        /// </summary>
        public async void AddReportAttachements()
        {
            if (NavigationName == "EditReport")
            {
                // Cancel or a dismissed sheet matches neither option, so no picture is taken. The
                // refresh tag below is still set.
                var photo = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
                if (photo == "From Gallery")
                {
                    imv_addrepphoto.IsEnabled = false;
                    // The limit check uses less-than: a combined count of 9 still allows one more
                    // photo.
                    if (ApiConstants.ReportImages.Count + AddPhotos.Count < 10)
                    {
                        var imagename = await PickPictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddtenphtoalert, AppResources.ok);
                    }
                }
                else if (photo == "Take Photo")
                {
                    imv_addrepphoto.IsEnabled = false;
                    if (ApiConstants.ReportImages.Count + AddPhotos.Count < 10)
                    {
                        var imagename = await TakePictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddtenphtoalert, AppResources.ok);
                    }
                }
                // PatientDBRefresh 1 tags the cancel as "HTabCancel" and 2 as "RepTabCancel". Any
                // other value leaves PatiDBRefName unchanged.
                if (ApiConstants.PatientDBRefresh == 1)
                {
                    ApiConstants.PatiDBRefName = "HTabCancel";
                }
                else if (ApiConstants.PatientDBRefresh == 2)
                {
                    ApiConstants.PatiDBRefName = "RepTabCancel";
                }
                // Turns the icon back on even when a pick path already did.
                imv_addrepphoto.IsEnabled = true;
            }
            else
            {
                var photo = await DisplayActionSheet("Select", "Cancel", "", "From Gallery", "Take Photo");
                if (photo == "From Gallery")
                {
                    imv_addrepphoto.IsEnabled = false;
                    // Outside edit mode, only photos added on this page count towards the limit of
                    // 10.
                    if (AddPhotos.Count < 10)
                    {
                        var imagename = await PickPictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddtenphtoalert, AppResources.ok);
                    }
                }
                else if (photo == "Take Photo")
                {
                    imv_addrepphoto.IsEnabled = false;
                    if (AddPhotos.Count < 10)
                    {
                        var imagename = await TakePictureAsync();
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.yucnaddtenphtoalert, AppResources.ok);
                    }
                }
                if (ApiConstants.PatientDBRefresh == 1)
                {
                    ApiConstants.PatiDBRefName = "HTabCancel";
                }
                else if (ApiConstants.PatientDBRefresh == 2)
                {
                    ApiConstants.PatiDBRefName = "RepTabCancel";
                }
                imv_addrepphoto.IsEnabled = true;
            }
        }
        /// <summary>
        /// Returns null when the user cancels or an error occurs. Otherwise it returns imagename,
        /// which stays empty. On Android the photo is not added to AddPhotos here; it is queued for
        /// the crop activity instead.
        /// </summary>
        public async Task<string> PickPictureAsync()
        {
            Plugin.Media.Abstractions.MediaFile file = null;
            string _strFilePath = string.Empty;
            string imagename = string.Empty;
            try
            {
                file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();
                if (file == null) return null;
                _strFilePath = file.Path;
                // Shows the attachments list as soon as a file is chosen, before it is processed.
                lv_addreports.IsVisible = true;
                if (Device.RuntimePlatform == "Android")
                {
                    // Queues the original path as both source and crop path, with Navigation
                    // "DoctorProfile" and Scale true. It then starts the crop activity through the
                    // IAndroidToast dependency service.
                    ImageDetails imgobj = new ImageDetails();
                    imgobj.Image_path = _strFilePath.ToString();
                    imgobj.Cropimage_path = _strFilePath.ToString();
                    imgobj.Navigation = "DoctorProfile";
                    imgobj.Scale = true;
                    ApiConstants.ImageDetailList.Add(imgobj);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    AddReportImages objimage = new AddReportImages();
                    objimage.ImagePath = _strFilePath;
                    // Reads the image bytes into the ProfileBytes field, which is overwritten by
                    // each new pick.
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.ImagePath);
                    objimage.ImageBytes = ProfileBytes;
                    ObjAddImages.Add(objimage);
                    // When the loop ends, Position equals ObjAddImages.Count - 1. For example, the
                    // third image added gets Position 2.
                    for (int PositionID = 0; PositionID < ObjAddImages.Count; PositionID++)
                    {
                        objimage.Position = PositionID;
                    }
                    // AddPhotos gets a separate copy with the same path, bytes and position.
                    AddPhotos.Add(new AddReportImages
                    {
                        ImagePath = objimage.ImagePath,
                        ImageBytes = ProfileBytes,
                        Position = objimage.Position
                    });
                    imv_addrepphoto.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                imv_addrepphoto.IsEnabled = true;
                ex.Message.ToString();
                return null;
            }
            finally
            {
                // The media file is disposed on every path after a file was obtained, including
                // the early-return and error paths.
                if (file != null)
                {
                    file.Dispose();
                }
            }
            return imagename;
        }
        /// <summary>
        /// Works like PickPictureAsync but uses the rear camera at compression quality 92. It does
        /// not make the attachments list visible.
        /// </summary>
        public async Task<string> TakePictureAsync()
        {
            Plugin.Media.Abstractions.MediaFile file = null;
            string _strFilePath = string.Empty;
            string imageName = string.Empty;
            try
            {
                file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear,
                    CompressionQuality = 92
                });
                // A null file means the user closed the camera without taking a picture.
                if (file == null) return null;
                _strFilePath = file.Path;
                if (Device.RuntimePlatform == "Android")
                {
                    // Android photos take the same crop route as gallery picks, through
                    // ApiConstants.ImageDetailList and the crop activity.
                    ImageDetails imgobj = new ImageDetails();
                    imgobj.Image_path = _strFilePath.ToString();
                    imgobj.Cropimage_path = _strFilePath.ToString();
                    imgobj.Navigation = "DoctorProfile";
                    imgobj.Scale = true;
                    ApiConstants.ImageDetailList.Add(imgobj);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    AddReportImages objimage = new AddReportImages();
                    objimage.ImagePath = _strFilePath;
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(objimage.ImagePath);
                    objimage.ImageBytes = ProfileBytes;
                    ObjAddImages.Add(objimage);
                    // As with gallery picks, the loop leaves Position at ObjAddImages.Count - 1.
                    for (int PositionID = 0; PositionID < ObjAddImages.Count; PositionID++)
                    {
                        objimage.Position = PositionID;
                    }
                    AddPhotos.Add(new AddReportImages
                    {
                        ImagePath = objimage.ImagePath,
                        ImageBytes = ProfileBytes,
                        Position = objimage.Position
                    });
                    imv_addrepphoto.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // Turns the add icon back on so the user can try again after a camera or file-read
                // failure.
                imv_addrepphoto.IsEnabled = true;
                ex.Message.ToString();
                return null;
            }
            finally
            {
                if (file != null)
                {
                    file.Dispose();
                }
            }
            return imageName;
        }
    }
}

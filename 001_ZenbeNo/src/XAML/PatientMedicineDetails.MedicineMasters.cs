/*
 * Loads the medicine master lists (medicine types, dosage and power units, frequencies and dose
 * timings) for the patient medicine page, and lets the user pick or capture a medicine photo. Most
 * Get...Masters methods first show what local storage already holds. They then read a stored
 * last-refresh time, post it to a web API, store any rows that come back, advance the stored time
 * to the first returned row's time and reload the local list. The loaders rebuild a list of
 * MedicineMasterDataModel and the matching control's Items in the same order, so an index in one
 * names the same entry in the other. Offline calls show an alert and return false, and most
 * exceptions are swallowed and reported as false.
 */
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBInterfaces;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class PatientMedicineDetails : ContentPage
    {
        /// <summary>
        /// Rebuilds the dosage unit choices for one medicine type. It reads the rows for rxtypeid
        /// from local storage. Only if at least one row exists does it clear DosageUOMMastersDB and
        /// cpic_adddosunit's Items and refill both in the same order, so Items[n] and
        /// DosageUOMMastersDB[n] describe the same unit. If no row matches, the previous choices
        /// stay. Because it is async void, callers cannot await it, and the lists change only after
        /// the storage read completes.
        /// </summary>
        public async void GetDosageUOMValuesBYMedType(int rxtypeid)
        {
            DosageUOMListDB = await MasterDBServices.GetDosageUomMasterDBByID(rxtypeid);
            if (DosageUOMListDB.Count > 0)
            {
                // ToList takes a snapshot so entries can be removed from DosageUOMMastersDB while
                // looping; removing from the collection being enumerated would throw.
                foreach (var v in DosageUOMMastersDB.ToList())
                {
                    DosageUOMMastersDB.Remove(v);
                }
                cpic_adddosunit.Items.Clear();
                foreach (dosageuommasters cur in DosageUOMListDB)
                {
                    // Set on every pass, so the control ends up enabled exactly when at least one
                    // unit was added.
                    cpic_adddosunit.IsEnabled = true;
                    MedicineMasterDataModel ObjAccounttypemast = new MedicineMasterDataModel();
                    ObjAccounttypemast.ID = cur.DosageuomId;
                    ObjAccounttypemast.RxTypeID = cur.RxtypeId;
                    ObjAccounttypemast.Title = cur.DosageuomName;
                    cpic_adddosunit.Items.Add(ObjAccounttypemast.Title);
                    DosageUOMMastersDB.Add(ObjAccounttypemast);
                }
            }
        }
        /// <summary>
        /// Performs the same rebuild as the dosage version, but for power units. It filters by
        /// rxtypeid and replaces PowerUOMMastersDB and cpic_addpoweunit's Items together only when
        /// the query returns rows. When the query returns none, the old choices remain.
        /// </summary>
        public async void GetPowerUOMValuesByMedType(int rxtypeid)
        {
            PowerUOMListDB = await MasterDBServices.GetPowerUOMMasterDBBYID(rxtypeid);
            if (PowerUOMListDB.Count > 0)
            {
                foreach (var v in PowerUOMMastersDB.ToList())
                {
                    PowerUOMMastersDB.Remove(v);
                }
                cpic_addpoweunit.Items.Clear();
                foreach (poweruommasters cur in PowerUOMListDB)
                {
                    cpic_addpoweunit.IsEnabled = true;
                    MedicineMasterDataModel ObjAccounttypemast = new MedicineMasterDataModel();
                    ObjAccounttypemast.ID = cur.PowerUomID;
                    ObjAccounttypemast.RxTypeID = cur.RxTypeID;
                    ObjAccounttypemast.Title = cur.PowerUomName;
                    cpic_addpoweunit.Items.Add(ObjAccounttypemast.Title);
                    PowerUOMMastersDB.Add(ObjAccounttypemast);
                }
            }
        }
        /// <summary>
        /// Runs a delta sync of dosage units. It shows the cached list first, without awaiting it,
        /// then uses the last-refresh row for API id 152 to supply the time sent to the server.
        /// Only when the server returns rows does it advance that time, insert the rows and reload
        /// the list. The result is the insert's outcome, and false when offline, on an empty reply
        /// or on a caught exception.
        /// </summary>
        public async Task<bool> GetDosageUOMMasters()
        {
            GetDosageUOMMastersDB();
            // At least one row is required here, because ObjLastRefresh[0] is read before the try;
            // an empty result throws to the caller instead of returning false.
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(152);

            bool isSuccess = false;
            string strappUrlSite = ApiConstants.GetDosageUomMaster;

            JObject ObjJOSubmit = new JObject();
            ObjJOSubmit.Add("RxtypeId", 0);

            ObjJOSubmit.Add("languagetype", "English");
            // The stored time goes out with every request and is replaced below only after a
            // non-empty reply, so an empty reply leaves the next request sending the same time.
            ObjJOSubmit.Add("Refreshdatetime", ObjLastRefresh[0].RefreshDateTime);
            AllMasterDataModel GetAllMasters = new AllMasterDataModel();

            try
            {
                bool isInternet = CheckInternet.IsConnecttoNET();
                if (isInternet == true)
                {
                    // Each master in this page calls its own MasterApiServices method and reads
                    // its own list property from the returned AllMasterDataModel; this one uses
                    // GetAllMasterDataforMedicine and objDosageUomMasterList.
                    GetAllMasters = await MasterApiServices.GetAllMasterDataforMedicine(ObjJOSubmit, strappUrlSite);

                    if (GetAllMasters.objDosageUomMasterList.Count > 0)
                    {
                        // The new time comes from the first returned row only, and the stored
                        // row's ID and ApiName are passed back unchanged so that the same record
                        // is overwritten.
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = GetAllMasters.objDosageUomMasterList[0].RefreshDateTime
                        });
                        isSuccess = await MasterDBServices.InsertDosageUOMMasters(GetAllMasters.objDosageUomMasterList);
                        // Reloads after the insert so cpic_adddosunit shows the merged rows; this
                        // call is async void and may finish after this method has returned.
                        GetDosageUOMMastersDB();
                    }
                }
                else
                {
                    isSuccess = false;
                    // Without a connection the user is told, and neither the stored time nor the
                    // stored rows change.
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception Ex)
            {
                isSuccess = false;
                Ex.Message.ToString();
            }
            return isSuccess;
        }
        /// <summary>
        /// Lets the user choose an existing photo. It returns null when the pick is cancelled or
        /// anything throws, and otherwise returns imagename, which nothing here assigns, so success
        /// yields the empty string. On Android the path is queued for cropping rather than
        /// displayed; on other platforms the image is shown at once and its bytes are kept in
        /// ProfileBytes.
        /// </summary>
        public async Task<string> PickPictureAsync()
        {
            MediaFile file = null;
            string picturepath = string.Empty;
            string imagename = string.Empty;
            try
            {
                file = await CrossMedia.Current.PickPhotoAsync();
                // A cancelled pick yields a null file; returning here still runs the finally
                // block, which then has nothing to dispose.
                if (file == null)
                    return null;
                picturepath = file.Path;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // The picked path is used as both the source path and the crop path, tagged
                    // with the DoctorProfile navigation value and Scale set. It is appended to the
                    // shared ApiConstants.ImageDetailList before IAndroidToast starts the crop
                    // activity. imv_addmedimage and ProfileBytes are not touched on this branch.
                    ImageDetails Objimagedetails = new ImageDetails();
                    Objimagedetails.Image_path = picturepath.ToString();
                    Objimagedetails.Cropimage_path = picturepath.ToString();
                    Objimagedetails.Navigation = Enums.Navigation.DoctorProfile.ToString();
                    Objimagedetails.Scale = true;
                    ApiConstants.ImageDetailList.Add(Objimagedetails);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    imv_addmedimage.Source = picturepath;
                    // Reads the file's bytes while the path is still valid, because the MediaFile
                    // is disposed in the finally block.
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(picturepath);
                }
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
                return null;
            }
            finally
            {
                // Runs after both successful and failed attempts; file stays null when the picker
                // returned nothing or threw before the assignment.
                if (file != null)
                    file.Dispose();
            }
            return imagename;
        }
        /// <summary>
        /// Follows the same flow as PickPictureAsync but captures a new photo, asking for the rear
        /// camera. The return values, the Android crop queue and the direct display on other
        /// platforms are identical.
        /// </summary>
        public async Task<string> TakePictureAsync()
        {
            MediaFile file = null;
            string picturepath = string.Empty;
            string imageName = string.Empty;
            try
            {
                // If the capture throws, for example when no camera is available, the catch below
                // returns null.
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                });

                if (file == null)
                    return null;

                picturepath = file.Path;
                if (Device.RuntimePlatform == Device.Android)
                {
                    ImageDetails Objimagedetails = new ImageDetails();
                    Objimagedetails.Image_path = picturepath.ToString();
                    Objimagedetails.Cropimage_path = picturepath.ToString();
                    Objimagedetails.Navigation = Enums.Navigation.DoctorProfile.ToString();
                    Objimagedetails.Scale = true;
                    ApiConstants.ImageDetailList.Add(Objimagedetails);
                    DependencyService.Get<IAndroidToast>().StartCropActivity();
                }
                else
                {
                    imv_addmedimage.Source = picturepath;
                    ProfileBytes = await PCLImageFilePath.GetBytesFromImagePath(picturepath);
                }
            }
            catch (Exception Ex)
            {
                Ex.Message.ToString();
                return null;
            }
            finally
            {
                if (file != null)
                    file.Dispose();
            }
            return imageName;
        }
        /// <summary>
        /// Loads every stored dosage unit, without the medicine type filter used by
        /// GetDosageUOMValuesBYMedType, into DosageUOMMastersDB and cpic_adddosunit in matching
        /// order. Both are cleared before either is refilled, so the pairing holds even though
        /// Items is cleared first here. Empty storage keeps the current choices, and exceptions
        /// raised in this method are swallowed.
        /// </summary>
        public async void GetDosageUOMMastersDB()
        {
            try
            {
                DosageUOMListDB = await MasterDBServices.GetDosageUomMasterDB();
                if (DosageUOMListDB.Count > 0)
                {
                    cpic_adddosunit.Items.Clear();
                    foreach (var v in DosageUOMMastersDB.ToList())
                    {
                        DosageUOMMastersDB.Remove(v);
                    }

                    foreach (dosageuommasters cur in DosageUOMListDB)
                    {
                        cpic_adddosunit.IsEnabled = true;
                        MedicineMasterDataModel ObjAccounttypemast = new MedicineMasterDataModel();
                        ObjAccounttypemast.ID = cur.DosageuomId;
                        ObjAccounttypemast.RxTypeID = cur.RxtypeId;
                        ObjAccounttypemast.Title = cur.DosageuomName;
                        cpic_adddosunit.Items.Add(ObjAccounttypemast.Title);
                        DosageUOMMastersDB.Add(ObjAccounttypemast);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Runs a delta sync of medicine frequencies against the refresh row for API id 142. It
        /// follows the same order as GetDosageUOMMasters: show cached rows, send the time, store
        /// the rows, advance the time, reload. The refresh-row read sits inside the outer try, so
        /// an empty row set yields false instead of throwing. The inner catch leaves isSuccess at
        /// whatever it last held.
        /// </summary>
        public async Task<bool> GetMedicineFrequencyMasters()
        {
            bool isSuccess = false;
            try
            {
                GetMedicineFrequencyMastersDB();
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(142);
                string strappUrlSite = ApiConstants.GetMedicineFrequencyMaster;

                JObject ObjJOSubmit = new JObject();
                ObjJOSubmit.Add("MedicineFrequencyId", 0);

                ObjJOSubmit.Add("languagetype", "English");
                ObjJOSubmit.Add("Refreshdatetime", ObjLastRefresh[0].RefreshDateTime);
                AllMasterDataModel GetAllMasters = new AllMasterDataModel();
                try
                {
                    bool isInternet = CheckInternet.IsConnecttoNET();
                    if (isInternet == true)
                    {
                        // This master is fetched through GetAllMasterDataforMedicineSt and read
                        // from objMedicineFrequencyMasterList.
                        GetAllMasters = await MasterApiServices.GetAllMasterDataforMedicineSt(ObjJOSubmit, strappUrlSite);

                        if (GetAllMasters.objMedicineFrequencyMasterList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = GetAllMasters.objMedicineFrequencyMasterList[0].RefreshDateTime
                            });
                            isSuccess = await MasterDBServices.InsertMedicineFrequencyMaster(GetAllMasters.objMedicineFrequencyMasterList);
                            GetMedicineFrequencyMastersDB();
                        }
                    }
                    else
                    {
                        isSuccess = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception Ex)
                {
                    Ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return isSuccess;
        }
        /// <summary>
        /// Refills FrequencyTypeMastersDB and cpic_addfrequ, index-aligned, from all stored
        /// frequency rows. RxTypeID is left unset on these models because frequencies are not
        /// filtered by medicine type here. With no stored rows the old choices remain.
        /// </summary>
        public async void GetMedicineFrequencyMastersDB()
        {
            try
            {
                FrequencyTypeListDB = await MasterDBServices.GetFrequencyTypeMasterDB();
                if (FrequencyTypeListDB.Count > 0)
                {
                    cpic_addfrequ.Items.Clear();
                    foreach (var v in FrequencyTypeMastersDB.ToList())
                    {
                        FrequencyTypeMastersDB.Remove(v);
                    }

                    foreach (medicinefrequencytypemasters cur in FrequencyTypeListDB)
                    {
                        cpic_addfrequ.IsEnabled = true;
                        MedicineMasterDataModel ObjAccounttypemast = new MedicineMasterDataModel();
                        ObjAccounttypemast.ID = cur.MedicineFrequencyId;
                        ObjAccounttypemast.Title = cur.MedicineFrequencyName;
                        cpic_addfrequ.Items.Add(ObjAccounttypemast.Title);
                        FrequencyTypeMastersDB.Add(ObjAccounttypemast);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Runs a delta sync of medicine types for API id 154, in the same order as the other
        /// masters. It fetches with GetAllMasterDataMedicines and reloads cpic_addmedtype through
        /// GetMedicineTypeListFromDB both before and after the store.
        /// </summary>
        public async Task<bool> GetMedicineTypeMasters()
        {
            bool isSuccess = false;
            try
            {
                GetMedicineTypeListFromDB();
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(154);
                string strappUrlSite = ApiConstants.GetRxTypeMaster;

                JObject ObjJOSubmit = new JObject();
                ObjJOSubmit.Add("RxtypeId", 0);

                ObjJOSubmit.Add("languagetype", "English");
                ObjJOSubmit.Add("Refreshdatetime", ObjLastRefresh[0].RefreshDateTime);
                AllMasterDataModel GetAllMasters = new AllMasterDataModel();
                try
                {
                    bool isInternet = CheckInternet.IsConnecttoNET();
                    if (isInternet == true)
                    {
                        GetAllMasters = await MasterApiServices.GetAllMasterDataMedicines(ObjJOSubmit, strappUrlSite);

                        if (GetAllMasters.objRxTypeMasterList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = GetAllMasters.objRxTypeMasterList[0].RefreshDateTime
                            });
                            isSuccess = await MasterDBServices.InsertTypeOfMedicineMasters(GetAllMasters.objRxTypeMasterList);
                            GetMedicineTypeListFromDB();
                        }
                    }
                    else
                    {
                        isSuccess = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception Ex)
                {
                    isSuccess = false;
                    Ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                ex.Message.ToString();
            }
            return isSuccess;
        }

        /// <summary>
        /// Maps each stored type's RxTypeId and RxTypeName into MedicineRxTypeMasterDB and
        /// cpic_addmedtype, keeping the two index-aligned. An empty table keeps the current
        /// choices, and exceptions are swallowed.
        /// </summary>
        public async void GetMedicineTypeListFromDB()
        {
            try
            {
                MedicineRxTypeListDB = await MasterDBServices.GetMedicineTypeMasterDB();
                if (MedicineRxTypeListDB.Count > 0)
                {
                    cpic_addmedtype.Items.Clear();
                    foreach (var v in MedicineRxTypeMasterDB.ToList())
                    {
                        MedicineRxTypeMasterDB.Remove(v);
                    }

                    foreach (patientmedicinemasters cur in MedicineRxTypeListDB)
                    {
                        cpic_addmedtype.IsEnabled = true;
                        MedicineMasterDataModel ObjAccounttypemast = new MedicineMasterDataModel();
                        ObjAccounttypemast.ID = cur.RxTypeId;
                        ObjAccounttypemast.Title = cur.RxTypeName;
                        cpic_addmedtype.Items.Add(ObjAccounttypemast.Title);
                        MedicineRxTypeMasterDB.Add(ObjAccounttypemast);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Runs a delta sync of rx timings for API id 153. Unlike the other masters, it neither
        /// shows cached rows first nor reloads any list after the insert, so it only updates local
        /// storage and the stored refresh time.
        /// </summary>
        public async Task<bool> GetRxTimingsMasters()
        {
            bool isSuccess = false;
            try
            {
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(153);
                string strappUrlSite = ApiConstants.GetRxTimingsMaster;

                JObject ObjJOSubmit = new JObject();
                ObjJOSubmit.Add("RxTimingId", 0);
                ObjJOSubmit.Add("LanguageType", "English");
                // These request keys are cased LanguageType and RefreshDateTime, unlike the
                // languagetype and Refreshdatetime keys the other masters send; each is sent
                // exactly as spelled.
                ObjJOSubmit.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                try
                {
                    AllMasterDataModel GetAllMasters = new AllMasterDataModel();
                    bool isInternet = CheckInternet.IsConnecttoNET();
                    if (isInternet == true)
                    {
                        GetAllMasters = await MasterApiServices.GetAllMasterDataAsync(ObjJOSubmit, strappUrlSite);

                        if (GetAllMasters.objRxTimingsMasterList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = GetAllMasters.objRxTimingsMasterList[0].RefreshDateTime
                            });
                            isSuccess = await MasterDBServices.InsertRxTimingsMasters(GetAllMasters.objRxTimingsMasterList);
                        }
                    }
                    else
                    {
                        isSuccess = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception Ex)
                {
                    isSuccess = false;
                    Ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                ex.Message.ToString();
            }
            return isSuccess;
        }
        /// <summary>
        /// Runs a per-user delta sync of rx timings. The time sent comes from this user's own
        /// patient refresh row for API id 155 when one exists, else from the shared row, else the
        /// empty string. For example, user 7 with no patient row but a shared row holding time T
        /// sends T. The fetch and the store sit in separate try blocks, so the store block runs
        /// even when the fetch was skipped or threw.
        /// </summary>
        public async Task<bool> GetUserRxTimingsMasters(int userid)
        {
            bool isSuccess = false;
            try
            {
                GetUserRxTimingsListFromDB(userid);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(155);
                List<patientlastrefreshapi> objpatientdet = await LastRefreshDBServices.SelectPatientWithApiID(155, userid);
                string lastrefrshdate = "";
                // The patient-specific time takes precedence over the shared one, so each user
                // resumes from their own last sync.
                if (objpatientdet.Count > 0 && objpatientdet != null)
                {
                    lastrefrshdate = objpatientdet[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    lastrefrshdate = ObjLastRefresh[0].RefreshDateTime;
                }
                string strappUrlSite = ApiConstants.GetUserRxTimings;

                JObject ObjJOSubmit = new JObject();
                ObjJOSubmit.Add("UserID", userid);
                ObjJOSubmit.Add("LanguageType", "English");
                ObjJOSubmit.Add("RefreshDateTime", lastrefrshdate);
                AllMasterDataModel UserrxtimingsList = new AllMasterDataModel();
                try
                {
                    bool isInternet = CheckInternet.IsConnecttoNET();
                    if (isInternet == true)
                    {
                        UserrxtimingsList = await MasterApiServices.GetUserRxTimingsMaster(ObjJOSubmit, strappUrlSite);
                    }
                    else
                    {
                        isSuccess = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception Ex)
                {
                    Ex.Message.ToString();
                }
                try
                {
                    // When the fetch did not run, UserrxtimingsList is still the model created
                    // above. Any exception from reading its list is caught below and gives false.
                    if (UserrxtimingsList.objUserRxTimingsList.Count > 0)
                    {
                        // The patient record reuses the shared row's ID and ApiName together with
                        // this userid, so ObjLastRefresh must hold a row here even when the
                        // patient row supplied the time. An empty shared set throws and is caught
                        // as false.
                        await LastRefreshDBServices.UpdatePatientLastRefreshApi(new patientlastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            UserID = userid,
                            RefreshDateTime = UserrxtimingsList.objUserRxTimingsList[0].RefreshDateTime
                        });
                        isSuccess = await MasterDBServices.InsertUserRxTimingsMasters(UserrxtimingsList.objUserRxTimingsList);
                        // Reloads after the insert; the loader is called without await, so it may
                        // finish after this method returns.
                        GetUserRxTimingsListFromDB(userid);
                    }
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return isSuccess;
        }
        /// <summary>
        /// Performs the same per-user sync as GetUserRxTimingsMasters, using
        /// GetURxTimingsListFromDB for the loads before and after. The fetch, time update and
        /// insert share one try, so nothing is stored when offline or when the fetch throws.
        /// </summary>
        public async Task<bool> GetURxTimingsMasters(int userid)
        {
            bool isSuccess = false;
            try
            {
                GetURxTimingsListFromDB(userid);
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(155);
                List<patientlastrefreshapi> objpatientdet = await LastRefreshDBServices.SelectPatientWithApiID(155, userid);
                string lastrefrshdate = "";
                if (objpatientdet.Count > 0 && objpatientdet != null)
                {
                    lastrefrshdate = objpatientdet[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    lastrefrshdate = ObjLastRefresh[0].RefreshDateTime;
                }
                string strappUrlSite = ApiConstants.GetUserRxTimings;

                JObject ObjJOSubmit = new JObject();
                ObjJOSubmit.Add("UserID", userid);
                ObjJOSubmit.Add("LanguageType", "English");
                ObjJOSubmit.Add("RefreshDateTime", lastrefrshdate);
                AllMasterDataModel UserrxtimingsList = new AllMasterDataModel();
                try
                {
                    bool isInternet = CheckInternet.IsConnecttoNET();
                    if (isInternet == true)
                    {
                        UserrxtimingsList = await MasterApiServices.GetUserRxTimingsMaster(ObjJOSubmit, strappUrlSite);

                        if (UserrxtimingsList.objUserRxTimingsList.Count > 0)
                        {
                            // Storing the first returned row's time against this userid moves only
                            // this user's resume point; the shared row contributes just its ID and
                            // ApiName.
                            await LastRefreshDBServices.UpdatePatientLastRefreshApi(new patientlastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                UserID = userid,
                                RefreshDateTime = UserrxtimingsList.objUserRxTimingsList[0].RefreshDateTime
                            });
                            isSuccess = await MasterDBServices.InsertUserRxTimingsMasters(UserrxtimingsList.objUserRxTimingsList);
                            GetURxTimingsListFromDB(userid);
                        }
                    }
                    else
                    {
                        isSuccess = false;
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return isSuccess;
        }
    }
}

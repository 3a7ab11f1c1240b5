/*
 * Copies prescription attachments and medicines received from the web API into rows of local
 * tables, and reads prescription rows back for the dashboard. Incoming items are mapped field by
 * field into table objects. Null text fields are replaced with empty strings on both the row and
 * the caller's item. Base64 thumbnails are decoded and written as files into the caller's folder
 * through PCLImageFilePath, and each row stores the resulting path. Each row is first inserted and
 * is saved with an update when the insert throws. The query methods build filtered queries on
 * App.Database.DBConnection() and return the tasks without awaiting them.
 */
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Utils;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenbeNo.Services.DataBase.DBServices
{
    public partial class PatientsinfoDBServices
    {
        // for the dashboard details InsertPrescriptionPhotos inserted
        public static async Task<bool> InsertPrescriptionPhotos(IList<ObjMyPrescAttachmentsList> PhotoslistsaveDb, IFolder Folder)
        {
            // pstatus reflects only the save of the last row, because each iteration overwrites
            // it. An empty list skips the loop and returns false. An earlier failed row is not
            // reported if a later row saves.
            bool pstatus = false;
            if (PhotoslistsaveDb.Count > 0)
            {
                for (int i = 0; i < PhotoslistsaveDb.Count; ++i)
                {
                    var Objphotos = new patientprescriptionimages();
                    // The prescription id is stored in MyMedicineID, the column that
                    // GetPatientPrescritionPhotos filters on, which links each photo to its
                    // prescription.
                    Objphotos.MyMedicineID = PhotoslistsaveDb[i].PrescriptionID;
                    Objphotos.PrescriptionAttachmentID = PhotoslistsaveDb[i].PrescriptionAttachmentID;
                    Objphotos.UserId = PhotoslistsaveDb[i].UserId;
                    Objphotos.RefreshDateTime = PhotoslistsaveDb[i].RefreshDateTime;
                    Objphotos.PrescriptionImagename = PhotoslistsaveDb[i].PrescriptionImagename;
                    Objphotos.Flag = PhotoslistsaveDb[i].Flag;
                    Objphotos.CreatedBy = PhotoslistsaveDb[i].CreatedBy;
                    Objphotos.UpdatedBy = PhotoslistsaveDb[i].UpdatedBy;
                    // ImagePosition is the item's index in the incoming list: the first attachment
                    // gets 0, the second 1, and so on. This keeps the order in which the items
                    // arrived.
                    Objphotos.ImagePosition = i;
                    // Only the thumbnail is written to disk here, so the large image path starts
                    // empty.
                    Objphotos.LargeImageFilePath = "";
                    Objphotos.PreIsDeleted = PhotoslistsaveDb[i].PreIsDeleted;

                    try
                    {
                        Objphotos.PreIsDeleted = PhotoslistsaveDb[i].PreIsDeleted;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        // An empty string skips the file write and leaves LocalFilePath unset. A
                        // null string passes the first test and then throws on .Length, and the
                        // catch below sets an empty LocalFilePath. Malformed base64 makes
                        // Convert.FromBase64String throw FormatException, which is handled the
                        // same way.
                        if(PhotoslistsaveDb[i].PrescriptionThumbNailBytes != "" && PhotoslistsaveDb[i].PrescriptionThumbNailBytes.Length > 0)
                        {
                            // The decoded bytes are written into the caller's Folder, and the text
                            // form of the returned file becomes the stored local path.
                            var storageFile = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(PhotoslistsaveDb[i].PrescriptionThumbNailBytes));
                            Objphotos.LocalFilePath = storageFile.ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                        Objphotos.LocalFilePath = "";
                    }

                    try
                    {
                        // A null LanguageType becomes "" on both the incoming item and the row, so
                        // the caller's list is changed as a side effect.
                        if (PhotoslistsaveDb[i].LanguageType == null)
                        {
                            PhotoslistsaveDb[i].LanguageType = "";
                            Objphotos.LanguageType = "";
                        }
                        else
                            Objphotos.LanguageType = PhotoslistsaveDb[i].LanguageType;
                    }
                    catch (Exception ex)
                    {
                        Objphotos.LanguageType = "";
                        ex.Message.ToString();
                    }

                    try
                    {
                        // RefreshDateTime was already copied above. This block only turns a null
                        // into "" on both objects.
                        if (PhotoslistsaveDb[i].RefreshDateTime == null)
                        {
                            PhotoslistsaveDb[i].RefreshDateTime = "";
                            Objphotos.RefreshDateTime = "";
                        }
                        else
                            Objphotos.RefreshDateTime = PhotoslistsaveDb[i].RefreshDateTime;
                    }
                    catch (Exception ex)
                    {
                        Objphotos.RefreshDateTime = "";
                        ex.Message.ToString();
                    }

                    try
                    {
                        // .Wait() blocks until the insert completes. A failure arrives wrapped in
                        // an AggregateException, which this catch still receives because it
                        // catches Exception.
                        App.Database.DBConnection().InsertAsync(Objphotos).Wait();
                        pstatus = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        // An insert that throws, for example on an existing primary key, is
                        // retried as an update of the same row. Saving the same attachments again
                        // therefore refreshes the stored rows.
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(Objphotos).Wait();
                            pstatus = true;
                        }
                        catch (Exception s)
                        {
                            // The row counts as failed only when both the insert and the update
                            // throw.
                            pstatus = false;
                            s.Message.ToString();
                        }
                    }
                }
            }
            return pstatus;
        }

        // for the dashboard details GetPatientPrescription active list
        public static Task<List<patientprescriptionlist>> GetActivePrescriptions(int userid)
        {
            // The query task is returned unawaited. The try therefore catches only errors raised
            // while building the query; errors while running it surface when the caller awaits. If
            // building fails, null is returned, and awaiting it throws NullReferenceException. The
            // other query methods below work the same way.
            Task<List<patientprescriptionlist>> PData = null;
            try
            {
                // StatusID 1 is treated as active. GetInActivePrescriptions takes every other
                // value, so each row of a user falls into exactly one of the two lists.
                PData = App.Database.DBConnection().Table<patientprescriptionlist>().Where(x => (x.UserId == userid) && (x.StatusID == 1)).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the dashboard details GetPatientPrescription selected prescription
        public static Task<List<patientprescriptionlist>> GetPrescriptionsAID(int prescid)
        {
            // Same unawaited-task and null-on-error behaviour as GetActivePrescriptions.
            Task<List<patientprescriptionlist>> PData = null;
            try
            {
                // Matches on the prescription id rather than the user, and still requires StatusID
                // 1. An inactive prescription therefore yields an empty list.
                PData = App.Database.DBConnection().Table<patientprescriptionlist>().Where(x => (x.MyMedicineId == prescid && x.StatusID == 1)).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the dashboard details GetPatientPrescription inactive list
        public static Task<List<patientprescriptionlist>> GetInActivePrescriptions(int userid)
        {
            // Same unawaited-task and null-on-error behaviour as GetActivePrescriptions.
            Task<List<patientprescriptionlist>> PData = null;
            try
            {
                // Any StatusID other than 1, including 0 or negative values, counts as inactive
                // here.
                PData = App.Database.DBConnection().Table<patientprescriptionlist>().Where(x => (x.UserId == userid) && (x.StatusID != 1)).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the dashboard details GetPatientPrescription selected prescription
        public static Task<List<patientprescriptionlist>> GetPrescriptionsInAID(int prescid)
        {
            // Same unawaited-task and null-on-error behaviour as GetActivePrescriptions.
            Task<List<patientprescriptionlist>> PData = null;
            try
            {
                // Counterpart of GetPrescriptionsAID: the id must match, and the row's StatusID
                // must not be 1.
                PData = App.Database.DBConnection().Table<patientprescriptionlist>().Where(x => (x.MyMedicineId == prescid && x.StatusID != 1)).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the dashboard details PatientPrescription List
        public static Task<List<patientprescriptionlist>> GetPatientPrescriptions(int userid)
        {
            // Same unawaited-task and null-on-error behaviour as GetActivePrescriptions.
            Task<List<patientprescriptionlist>> PData = null;
            try
            {
                // Uses the same filter as GetActivePrescriptions: the given user and StatusID 1.
                PData = App.Database.DBConnection().Table<patientprescriptionlist>().Where(x => (x.UserId == userid) && (x.StatusID == 1)).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the GetPrescriptionById 
        public static Task<List<patientprescriptionlist>> GetPrescriptionById(int prescriptionid)
        {
            // Same unawaited-task and null-on-error behaviour as GetActivePrescriptions.
            Task<List<patientprescriptionlist>> PData = null;
            try
            {
                // There is no status filter, so the row is returned whatever its status. The
                // result is still a list, and it is empty when no row has the id.
                PData = App.Database.DBConnection().Table<patientprescriptionlist>().Where(x => (x.MyMedicineId == prescriptionid)).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the dashboard details patient prescription attachments
        public static Task<List<patientprescriptionimages>> GetPatientPrescritionPhotos(int id)
        {
            // Same unawaited-task and null-on-error behaviour as GetActivePrescriptions.
            Task<List<patientprescriptionimages>> PData = null;
            try
            {
                // Matches MyMedicineID, which InsertPrescriptionPhotos fills from PrescriptionID.
                // The query has no ordering, so ImagePosition is the only field that records the
                // received order.
                PData = App.Database.DBConnection().Table<patientprescriptionimages>().Where(x => x.MyMedicineID == id).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return PData;
        }

        // for the dashboard details insert patient regular and sos medicine
        public static async Task<bool> InsertPatientMedicines(IList<ObjPatientsRxRegularRxSosList> MedicineListsaveDb, IFolder Folder)
        {
            // As in InsertPrescriptionPhotos, the result reflects only the last row saved, and an
            // empty list returns false.
            bool pstatus = false;
            if (MedicineListsaveDb.Count > 0)
            {
                for (int i = 0; i < MedicineListsaveDb.Count; ++i)
                {
                    var Objmedicines = new patientmedicineslist();
                    Objmedicines.UserId = MedicineListsaveDb[i].UserId;
                    Objmedicines.ModeOfType = MedicineListsaveDb[i].ModeOfType;
                    Objmedicines.RxTypeId = MedicineListsaveDb[i].RxTypeId;
                    Objmedicines.MyMedicineId = MedicineListsaveDb[i].MyMedicineId;
                    Objmedicines.MedicineProductId = MedicineListsaveDb[i].MedicineProductId;
                    Objmedicines.PowerValue = MedicineListsaveDb[i].PowerValue;
                    Objmedicines.PowerUomId = MedicineListsaveDb[i].PowerUomId;
                    Objmedicines.PowerUomName = MedicineListsaveDb[i].PowerUomName;
                    // Dosage is stored as text. The display string built below compares this same
                    // text form against "0.00" and ".00".
                    Objmedicines.Dosage = MedicineListsaveDb[i].Dosage.ToString();
                    Objmedicines.DosageuomId = MedicineListsaveDb[i].DosageuomId;
                    Objmedicines.Duration = MedicineListsaveDb[i].Duration;
                    Objmedicines.DurationUomName = MedicineListsaveDb[i].DurationUomName;
                    Objmedicines.DurationUomId = MedicineListsaveDb[i].DurationUomId;
                    Objmedicines.SelectTop = MedicineListsaveDb[i].SelectTop;
                    // Local display fields start from a fixed state, MedStatus false and an empty
                    // Statusname, whatever the server sent.
                    Objmedicines.MedStatus = false;
                    Objmedicines.Statusname = "";
                    Objmedicines.MyRxIsUpdated = MedicineListsaveDb[i].MyRxIsUpdated;
                    Objmedicines.MyRxIsDeleted = MedicineListsaveDb[i].MyRxIsDeleted;

                    try
                    {
                        // The name shown is prefixed with the Rx type symbol and " ─ " only when
                        // both values are present: symbol "Tab" with name "X" gives "Tab ─ X".
                        // Otherwise the bare name is stored, and it may be null.
                        if (MedicineListsaveDb[i].MedicineName != null && MedicineListsaveDb[i].RxTypeSymbol != null)
                        {
                            Objmedicines.MedicineName = MedicineListsaveDb[i].RxTypeSymbol + " ─ " + MedicineListsaveDb[i].MedicineName;
                        }
                        else
                            Objmedicines.MedicineName = MedicineListsaveDb[i].MedicineName;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        // A null LanguageType becomes "" on both the incoming item and the row,
                        // which changes the caller's list.
                        if (MedicineListsaveDb[i].LanguageType == null)
                        {
                            MedicineListsaveDb[i].LanguageType = "";
                            Objmedicines.LanguageType = "";
                        }
                        else
                            Objmedicines.LanguageType = MedicineListsaveDb[i].LanguageType.ToString();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        // Same null-to-empty rule for ReasonName, again applied to both objects.
                        if (MedicineListsaveDb[i].ReasonName == null)
                        {
                            MedicineListsaveDb[i].ReasonName = "";
                            Objmedicines.ReasonName = "";
                        }
                        else
                            Objmedicines.ReasonName = MedicineListsaveDb[i].ReasonName.ToString();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        // Same null-to-empty rule for MedicineFrequencyName.
                        if (MedicineListsaveDb[i].MedicineFrequencyName == null)
                        {
                            MedicineListsaveDb[i].MedicineFrequencyName = "";
                            Objmedicines.MedicineFrequencyName = "";
                        }
                        else
                            Objmedicines.MedicineFrequencyName = MedicineListsaveDb[i].MedicineFrequencyName;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    Objmedicines.MedicineFrequencyId = MedicineListsaveDb[i].MedicineFrequencyId;
                    Objmedicines.CreatedBy = MedicineListsaveDb[i].CreatedBy;
                    Objmedicines.UpdatedBy = MedicineListsaveDb[i].UpdatedBy;
                    Objmedicines.RefreshDateTime = MedicineListsaveDb[i].RefreshDateTime;
                    Objmedicines.RxTypeName = MedicineListsaveDb[i].RxTypeName;
                    Objmedicines.RxTypeSymbol = MedicineListsaveDb[i].RxTypeSymbol;
                    Objmedicines.DosageUOMname = MedicineListsaveDb[i].DosageUOMname;
                    // The start and end dates copied here are assigned again after the null checks
                    // further down, and MedDates is built from those later values.
                    Objmedicines.MedicineStartDate = MedicineListsaveDb[i].MedicineStartDate;
                    Objmedicines.MedicineEndDate = MedicineListsaveDb[i].MedicineEndDate;
                    Objmedicines.IsSos = MedicineListsaveDb[i].IsSos;
                    Objmedicines.MyRxRegularId = MedicineListsaveDb[i].MyRxRegularId;
                    Objmedicines.ScheduleId = MedicineListsaveDb[i].ScheduleId;
                    Objmedicines.MyRxSosId = MedicineListsaveDb[i].MyRxSosId;
                    Objmedicines.SosText = MedicineListsaveDb[i].SosText;
                    Objmedicines.StatusID = MedicineListsaveDb[i].StatusID;
                    Objmedicines.MedicineStatusname = MedicineListsaveDb[i].MedicineStatusname;
                    Objmedicines.StatusDateTime = MedicineListsaveDb[i].StatusDateTime;
                    Objmedicines.EntityTypeID = MedicineListsaveDb[i].EntityTypeID;
                    Objmedicines.IsCustom = MedicineListsaveDb[i].IsCustom;
                    Objmedicines.MedicineImageName = MedicineListsaveDb[i].MedicineImageName;
                    Objmedicines.ReasonID = MedicineListsaveDb[i].ReasonID;

                    // Every saved row starts unchecked and enabled, with no large image path.
                    Objmedicines.LargeImageFilePath = "";
                    Objmedicines.ischeck = false;
                    Objmedicines.IsEnabled = true;

                    int id;
                    // The local Id puts a type digit in front of the server id: regular id 45
                    // becomes 145, and SOS id 45 becomes 245. Regular wins when both ids are
                    // positive. If neither id is positive, Id keeps its default. When the joined
                    // digits exceed int.MaxValue, for example a ten-digit regular id, int.Parse
                    // throws OverflowException. That exception is outside any try and ends the
                    // whole save.
                    if (MedicineListsaveDb[i].MyRxRegularId > 0)
                    {
                        id = int.Parse("1" + MedicineListsaveDb[i].MyRxRegularId);
                        Objmedicines.Id = id;
                    }
                    else if (MedicineListsaveDb[i].MyRxSosId > 0)
                    {
                        id = int.Parse("2" + MedicineListsaveDb[i].MyRxSosId);
                        Objmedicines.Id = id;
                    }

                    try
                    {
                        // ParseExact expects a day-month-year date with dashes and rewrites it
                        // with slashes. With a null provider the current culture is used, so "/"
                        // in the output becomes that culture's date separator. A null, empty or
                        // differently shaped start date throws, and the catch stores the raw text
                        // unchanged.
                        DateTime dta = DateTime.ParseExact(MedicineListsaveDb[i].MedicineStartDate, "dd-MM-yyyy", null);
                        Objmedicines.DateFormat = dta.ToString("dd/MM/yyyy");
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        Objmedicines.DateFormat = MedicineListsaveDb[i].MedicineStartDate;
                    }

                    try
                    {
                        // When a thumbnail is present it is decoded and written into Folder, and
                        // the path is used for both LocalFilePath and SourceImage. Otherwise a
                        // bundled placeholder is named: a plain file name on Android and iOS, and
                        // a path under Assets/ on WPF and UWP. On other platforms both fields stay
                        // unset.
                        if (MedicineListsaveDb[i].MedicinePhotoThumbnailBytes != null && MedicineListsaveDb[i].MedicinePhotoThumbnailBytes != "" && MedicineListsaveDb[i].MedicinePhotoThumbnailBytes.Length > 0)
                        {
                            var storageFile = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(MedicineListsaveDb[i].MedicinePhotoThumbnailBytes));
                            Objmedicines.LocalFilePath = storageFile.ToString();
                            Objmedicines.SourceImage = Objmedicines.LocalFilePath;
                        }
                        else
                        {
                            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                            {
                                var Source = "medicine_image.png";
                                Objmedicines.LocalFilePath = Source;
                                Objmedicines.SourceImage = Source;
                            }
                            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                            {
                                var Source = "Assets/medicine_image.png";
                                Objmedicines.LocalFilePath = Source;
                                Objmedicines.SourceImage = Source;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure only LocalFilePath is cleared. SourceImage keeps any value
                        // already assigned.
                        ex.Message.ToString();
                        Objmedicines.LocalFilePath = "";
                    }

                    string power = "";
                    string dosage = "";
                    string mode = "";
                    Objmedicines.Values = "";

                    // Power text has three cases. "0.00" or null shows as a bare "0" without a
                    // unit. A value containing ".00" is shown as a rounded whole number with its
                    // unit. Any other value keeps its text, followed by the unit and a tab-padded
                    // bar.
                    if (MedicineListsaveDb[i].PowerValue == "0.00" || MedicineListsaveDb[i].PowerValue == null)
                    {
                        power = "0";
                    }
                    else if (MedicineListsaveDb[i].PowerValue.Contains(".00"))
                    {
                        // Parsing uses the invariant culture, so "." is the decimal separator.
                        // "5.00" with PowerUomName "mg" gives "5 mg". Text that contains ".00" but
                        // is not a number throws FormatException here; this is outside any try and
                        // stops the save.
                        id = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[i].PowerValue, CultureInfo.InvariantCulture)));
                        power = id.ToString() + " " + MedicineListsaveDb[i].PowerUomName;
                    }
                    else
                    {
                        // Because Values adds its own " | " after this, "2.5" with unit "mg"
                        // produces "2.5 mg\t | \t | " before the dosage part.
                        power = MedicineListsaveDb[i].PowerValue + " " + MedicineListsaveDb[i].PowerUomName + "\t | \t";
                    }

                    // adding dosage
                    if (MedicineListsaveDb[i].Dosage.ToString() == "0.00" || MedicineListsaveDb[i].Dosage.ToString() == null)
                    {
                        dosage = "0";
                    }
                    else if (MedicineListsaveDb[i].Dosage.ToString().Contains(".00"))
                    {
                        id = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[i].Dosage.ToString())));
                        dosage = id.ToString() + " " + MedicineListsaveDb[i].DosageUOMname;
                    }
                    else
                    {
                        dosage = MedicineListsaveDb[i].Dosage.ToString() + " " + MedicineListsaveDb[i].DosageUOMname;
                    }

                    // adding modeoftype
                    if (MedicineListsaveDb[i].ModeOfType == "RxRegular")
                    {
                        mode = "REG";
                    }
                    else if (MedicineListsaveDb[i].ModeOfType == "RxSos")
                    {
                        mode = "SOS";
                    }
                    // For example, power "5 mg", dosage "1 tab" and mode REG give "5 mg | 1 tab |
                    // REG".
                    Objmedicines.Values = power + " | " + dosage + " | " + mode;

                    try
                    {
                        // The start date is normalized only after DateFormat has already used the
                        // raw value above. Null becomes "" on both objects.
                        if (MedicineListsaveDb[i].MedicineStartDate == null)
                        {
                            MedicineListsaveDb[i].MedicineStartDate = "";
                            Objmedicines.MedicineStartDate = "";
                        }
                        else
                            Objmedicines.MedicineStartDate = MedicineListsaveDb[i].MedicineStartDate;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        if (MedicineListsaveDb[i].MedicineEndDate == null)
                        {
                            MedicineListsaveDb[i].MedicineEndDate = "";
                            Objmedicines.MedicineEndDate = "";
                        }
                        else
                            Objmedicines.MedicineEndDate = MedicineListsaveDb[i].MedicineEndDate;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    // MedDates joins the normalized dates. A missing end date gives the start date
                    // followed by " | " and nothing after it.
                    Objmedicines.MedDates = Objmedicines.MedicineStartDate + " | " + Objmedicines.MedicineEndDate;

                    try
                    {
                        // This is the same blocking insert-then-update sequence as for photos.
                        // pstatus records only this row's outcome.
                        App.Database.DBConnection().InsertAsync(Objmedicines).Wait();
                        pstatus = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(Objmedicines).Wait();
                            pstatus = true;
                        }
                        catch (Exception ks)
                        {
                            ks.Message.ToString();
                            pstatus = false;
                        }
                    }
                }
            }
            return pstatus;
        }

        public static async Task<bool> InsertPatientMedicinesToDB(IList<ObjPatientsRxRegularRxSosList> MedicineListsaveDb)
        {
            // Builds the same medicine row as InsertPatientMedicines without writing any image
            // file, and awaits the database calls instead of blocking. As there, result reflects
            // only the last row, and an empty list returns false.
            bool result = false;
            if (MedicineListsaveDb.Count > 0)
            {
                for (int i = 0; i < MedicineListsaveDb.Count; ++i)
                {
                    var Objmedicines = new patientmedicineslist();
                    Objmedicines.UserId = MedicineListsaveDb[i].UserId;
                    Objmedicines.ModeOfType = MedicineListsaveDb[i].ModeOfType;
                    Objmedicines.RxTypeId = MedicineListsaveDb[i].RxTypeId;
                    Objmedicines.MyMedicineId = MedicineListsaveDb[i].MyMedicineId;
                    Objmedicines.MedicineProductId = MedicineListsaveDb[i].MedicineProductId;
                    Objmedicines.PowerValue = MedicineListsaveDb[i].PowerValue;
                    Objmedicines.PowerUomId = MedicineListsaveDb[i].PowerUomId;
                    Objmedicines.PowerUomName = MedicineListsaveDb[i].PowerUomName;
                    Objmedicines.Dosage = MedicineListsaveDb[i].Dosage.ToString();
                    Objmedicines.DosageuomId = MedicineListsaveDb[i].DosageuomId;
                    Objmedicines.Duration = MedicineListsaveDb[i].Duration;
                    Objmedicines.DurationUomName = MedicineListsaveDb[i].DurationUomName;
                    Objmedicines.DurationUomId = MedicineListsaveDb[i].DurationUomId;
                    Objmedicines.SelectTop = MedicineListsaveDb[i].SelectTop;
                    Objmedicines.MedStatus = false;
                    Objmedicines.Statusname = "";
                    Objmedicines.MyRxIsUpdated = MedicineListsaveDb[i].MyRxIsUpdated;
                    Objmedicines.MyRxIsDeleted = MedicineListsaveDb[i].MyRxIsDeleted;

                    try
                    {
                        if (MedicineListsaveDb[i].MedicineName != null && MedicineListsaveDb[i].RxTypeSymbol != null)
                        {
                            Objmedicines.MedicineName = MedicineListsaveDb[i].RxTypeSymbol + " ─ " + MedicineListsaveDb[i].MedicineName;
                        }
                        else
                            Objmedicines.MedicineName = MedicineListsaveDb[i].MedicineName;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        if (MedicineListsaveDb[i].LanguageType == null)
                        {
                            MedicineListsaveDb[i].LanguageType = "";
                            Objmedicines.LanguageType = "";
                        }
                        else
                            Objmedicines.LanguageType = MedicineListsaveDb[i].LanguageType.ToString();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        if (MedicineListsaveDb[i].ReasonName == null)
                        {
                            MedicineListsaveDb[i].ReasonName = "";
                            Objmedicines.ReasonName = "";
                        }
                        else
                            Objmedicines.ReasonName = MedicineListsaveDb[i].ReasonName.ToString();
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    try
                    {
                        if (MedicineListsaveDb[i].MedicineFrequencyName == null)
                        {
                            MedicineListsaveDb[i].MedicineFrequencyName = "";
                            Objmedicines.MedicineFrequencyName = "";
                        }
                        else
                            Objmedicines.MedicineFrequencyName = MedicineListsaveDb[i].MedicineFrequencyName;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                    }

                    Objmedicines.MedicineFrequencyId = MedicineListsaveDb[i].MedicineFrequencyId;
                    Objmedicines.CreatedBy = MedicineListsaveDb[i].CreatedBy;
                    Objmedicines.UpdatedBy = MedicineListsaveDb[i].UpdatedBy;
                    Objmedicines.RefreshDateTime = MedicineListsaveDb[i].RefreshDateTime;
                    Objmedicines.RxTypeName = MedicineListsaveDb[i].RxTypeName;
                    Objmedicines.RxTypeSymbol = MedicineListsaveDb[i].RxTypeSymbol;
                    Objmedicines.DosageUOMname = MedicineListsaveDb[i].DosageUOMname;
                    Objmedicines.MedicineStartDate = MedicineListsaveDb[i].MedicineStartDate;
                    Objmedicines.MedicineEndDate = MedicineListsaveDb[i].MedicineEndDate;
                    // MedDates is built before any null normalization. String concatenation treats
                    // a null date as empty, so the text matches what InsertPatientMedicines
                    // produces.
                    Objmedicines.MedDates = Objmedicines.MedicineStartDate + " | " + Objmedicines.MedicineEndDate;
                    Objmedicines.IsSos = MedicineListsaveDb[i].IsSos;
                    Objmedicines.MyRxRegularId = MedicineListsaveDb[i].MyRxRegularId;
                    Objmedicines.ScheduleId = MedicineListsaveDb[i].ScheduleId;
                    Objmedicines.MyRxSosId = MedicineListsaveDb[i].MyRxSosId;
                    Objmedicines.SosText = MedicineListsaveDb[i].SosText;
                    Objmedicines.StatusID = MedicineListsaveDb[i].StatusID;
                    Objmedicines.MedicineStatusname = MedicineListsaveDb[i].MedicineStatusname;
                    Objmedicines.StatusDateTime = MedicineListsaveDb[i].StatusDateTime;
                    Objmedicines.EntityTypeID = MedicineListsaveDb[i].EntityTypeID;
                    Objmedicines.IsCustom = MedicineListsaveDb[i].IsCustom;
                    Objmedicines.MedicineImageName = MedicineListsaveDb[i].MedicineImageName;
                    Objmedicines.ReasonID = MedicineListsaveDb[i].ReasonID;

                    Objmedicines.LargeImageFilePath = "";
                    Objmedicines.ischeck = false;
                    Objmedicines.IsEnabled = true;

                    int id;
                    if (MedicineListsaveDb[i].MyRxRegularId > 0)
                    {
                        // Same Id scheme as InsertPatientMedicines: a 1 prefix for regular and a 2
                        // prefix for SOS, with the same overflow outside any try.
                        id = int.Parse("1" + MedicineListsaveDb[i].MyRxRegularId);
                        Objmedicines.Id = id;
                    }
                    else if (MedicineListsaveDb[i].MyRxSosId > 0)
                    {
                        id = int.Parse("2" + MedicineListsaveDb[i].MyRxSosId);
                        Objmedicines.Id = id;
                    }

                    try
                    {
                        // Same date rewrite as above. Input that does not match day-month-year
                        // with dashes keeps its raw text.
                        DateTime dta = DateTime.ParseExact(MedicineListsaveDb[i].MedicineStartDate, "dd-MM-yyyy", null);
                        Objmedicines.DateFormat = dta.ToString("dd/MM/yyyy");
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        Objmedicines.DateFormat = MedicineListsaveDb[i].MedicineStartDate;
                    }

                    try
                    {
                        // No image is stored: both paths are empty. InsertPatientMedicines, by
                        // contrast, writes a thumbnail file or names a bundled placeholder.
                        Objmedicines.LocalFilePath = "";
                        Objmedicines.SourceImage = "";
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        Objmedicines.LocalFilePath = "";
                    }

                    string power = "";
                    string dosage = "";
                    string mode = "";
                    Objmedicines.Values = "";

                    if (MedicineListsaveDb[i].PowerValue == "0.00" || MedicineListsaveDb[i].PowerValue == null)
                    {
                        power = "0";
                    }
                    else if (MedicineListsaveDb[i].PowerValue.Contains(".00"))
                    {
                        id = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[i].PowerValue)));
                        power = id.ToString() + " " + MedicineListsaveDb[i].PowerUomName;
                    }
                    else
                    {
                        power = MedicineListsaveDb[i].PowerValue + " " + MedicineListsaveDb[i].PowerUomName + "\t | \t";
                    }

                    // adding dosage
                    if (MedicineListsaveDb[i].Dosage.ToString() == "0.00" || MedicineListsaveDb[i].Dosage.ToString() == null)
                    {
                        dosage = "0";
                    }
                    else if (MedicineListsaveDb[i].Dosage.ToString().Contains(".00"))
                    {
                        // Dosage is also parsed with the current culture, as in the other method.
                        id = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[i].Dosage.ToString())));
                        dosage = id.ToString() + " " + MedicineListsaveDb[i].DosageUOMname;
                    }
                    else
                    {
                        dosage = MedicineListsaveDb[i].Dosage.ToString() + " " + MedicineListsaveDb[i].DosageUOMname;
                    }

                    // adding modeoftype
                    if (MedicineListsaveDb[i].ModeOfType == "RxRegular")
                    {
                        mode = "REG";
                    }
                    else if (MedicineListsaveDb[i].ModeOfType == "RxSos")
                    {
                        mode = "SOS";
                    }
                    // The Values text is assembled exactly as in InsertPatientMedicines, for
                    // example "5 mg | 1 tab | SOS".
                    Objmedicines.Values = power + " | " + dosage + " | " + mode;

                    try
                    {
                        // Awaiting the insert gives the original exception rather than an
                        // AggregateException. A throw falls back to the update below.
                        await App.Database.DBConnection().InsertAsync(Objmedicines);
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(Objmedicines);
                            result = true;
                        }
                        catch (Exception s)
                        {
                            s.Message.ToString();
                            // result is false only when both the insert and the update for this
                            // row throw, and a later row can set it back to true.
                            result = false;
                        }
                    }
                }
            }
            return result;
        }
    }
}

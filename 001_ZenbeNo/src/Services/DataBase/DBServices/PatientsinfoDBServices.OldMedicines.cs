/*
 * Copies prescription items of type ObjPatientsRxRegularRxSosList into the local
 * patientoldmedicineslist table, and reads medicine rows back from that table and from
 * patientmedicineslist. Both insert methods walk the input list in order and build one row per
 * item. Each row gets display strings (a symbol-prefixed name, a power, dosage and mode summary, a
 * slash-formatted start date) and an Id whose leading digit marks the kind of prescription. The
 * row is then inserted, or updated if the insert throws. InsertOldMedicine also stores a decoded
 * thumbnail in the given folder and fills the end date and date summary, while
 * InsertOldMedicinetoDB leaves image paths blank and skips the end date. Every query method uses
 * App.Database.DBConnection() and returns a pending list task filtered on one column, or null if
 * building the query throws.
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
        /// <summary>
        /// Builds and saves one patientoldmedicineslist row per input item, awaiting each database
        /// write before the next item, and writes any non-empty base64 thumbnail into Folder
        /// through PCLImageFilePath. Input items whose LanguageType, ReasonName,
        /// MedicineFrequencyName, MedicineStartDate or MedicineEndDate is null are set to empty
        /// strings in place, so the caller's list changes too.
        /// </summary>
        public static async Task<bool> InsertOldMedicine(IList<ObjPatientsRxRegularRxSosList> MedicineListsaveDb, IFolder Folder)
        {
            // Overwritten by every item, so the result reflects only the last item: true if its
            // insert or update succeeded, false if both threw. An empty list returns false without
            // touching the database.
            bool medisort = false;
            // MedicineListsaveDb itself must not be null, since Count is read before anything
            // else.
            if (MedicineListsaveDb.Count > 0)
            {
                // Items are handled strictly one after another; a failure on one item does not
                // stop the loop, except for the steps below that sit outside any try block.
                for (int k = 0; k < MedicineListsaveDb.Count; k++)
                {
                    // A new row object is built for each item and filled field by field, so a
                    // field added to either type is not carried over unless it is copied here.
                    patientoldmedicineslist objMedicines = new patientoldmedicineslist();
                    objMedicines.UserId = MedicineListsaveDb[k].UserId;
                    objMedicines.ModeOfType = MedicineListsaveDb[k].ModeOfType;
                    objMedicines.RxTypeId = MedicineListsaveDb[k].RxTypeId;
                    objMedicines.MyMedicineId = MedicineListsaveDb[k].MyMedicineId;
                    objMedicines.MedicineProductId = MedicineListsaveDb[k].MedicineProductId;
                    objMedicines.PowerValue = MedicineListsaveDb[k].PowerValue;
                    objMedicines.PowerUomId = MedicineListsaveDb[k].PowerUomId;
                    objMedicines.PowerUomName = MedicineListsaveDb[k].PowerUomName;
                    // Dosage is stored as its string form; the same ToString result drives the
                    // dosage summary further down.
                    objMedicines.Dosage = MedicineListsaveDb[k].Dosage.ToString();
                    objMedicines.DosageuomId = MedicineListsaveDb[k].DosageuomId;
                    objMedicines.Duration = MedicineListsaveDb[k].Duration;
                    objMedicines.DurationUomName = MedicineListsaveDb[k].DurationUomName;
                    objMedicines.DurationUomId = MedicineListsaveDb[k].DurationUomId;
                    objMedicines.SelectTop = MedicineListsaveDb[k].SelectTop;

                    // Every saved row starts unchecked, enabled, with no status name and no large
                    // image path, whatever the input holds.
                    objMedicines.MedStatus = false;
                    objMedicines.Statusname = "";
                    objMedicines.MyRxIsUpdated = MedicineListsaveDb[k].MyRxIsUpdated;
                    objMedicines.MyRxIsDeleted = MedicineListsaveDb[k].MyRxIsDeleted;
                    try
                    {
                        // Prefixes the Rx type symbol only when both parts exist: symbol "T" and
                        // name "X" give "T ─ X", while a null symbol stores the bare name, which
                        // may itself be null.
                        if (MedicineListsaveDb[k].MedicineName != null && MedicineListsaveDb[k].RxTypeSymbol != null)
                        {
                            objMedicines.MedicineName = MedicineListsaveDb[k].RxTypeSymbol + " ─ " + MedicineListsaveDb[k].MedicineName;
                        }
                        else
                        {
                            objMedicines.MedicineName = MedicineListsaveDb[k].MedicineName;
                        }
                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    try
                    {
                        // The empty string is written back into the input item as well as the row,
                        // so later readers of the same list see "" instead of null.
                        if (MedicineListsaveDb[k].LanguageType == null)
                        {
                            MedicineListsaveDb[k].LanguageType = "";
                            objMedicines.LanguageType = "";
                        }
                        else
                        {
                            objMedicines.LanguageType = MedicineListsaveDb[k].LanguageType.ToString();
                        }


                    }
                    catch (Exception ex) { ex.Message.ToString(); }


                    try
                    {
                        // Same null-to-empty rule as LanguageType, applied to the reason name on
                        // both the input item and the row.
                        if (MedicineListsaveDb[k].ReasonName == null)
                        {
                            MedicineListsaveDb[k].ReasonName = "";
                            objMedicines.ReasonName = "";
                        }
                        else
                        {
                            objMedicines.ReasonName = MedicineListsaveDb[k].ReasonName.ToString();
                        }


                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    try
                    {

                        // Same null-to-empty rule for the frequency name; the frequency id below
                        // is copied unchanged.
                        if (MedicineListsaveDb[k].MedicineFrequencyName == null)
                        {
                            MedicineListsaveDb[k].MedicineFrequencyName = "";
                            objMedicines.MedicineFrequencyName = "";
                        }
                        else
                        {
                            objMedicines.MedicineFrequencyName = MedicineListsaveDb[k].MedicineFrequencyName;
                        }


                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    objMedicines.MedicineFrequencyId = MedicineListsaveDb[k].MedicineFrequencyId;
                    objMedicines.CreatedBy = MedicineListsaveDb[k].CreatedBy;
                    objMedicines.UpdatedBy = MedicineListsaveDb[k].UpdatedBy;

                    objMedicines.RefreshDateTime = MedicineListsaveDb[k].RefreshDateTime;
                    objMedicines.RxTypeName = MedicineListsaveDb[k].RxTypeName;
                    objMedicines.RxTypeSymbol = MedicineListsaveDb[k].RxTypeSymbol;
                    objMedicines.DosageUOMname = MedicineListsaveDb[k].DosageUOMname;
                    objMedicines.MedicineStartDate = MedicineListsaveDb[k].MedicineStartDate;
                    objMedicines.MedicineEndDate = MedicineListsaveDb[k].MedicineEndDate;
                    objMedicines.IsSos = MedicineListsaveDb[k].IsSos;
                    objMedicines.MyRxRegularId = MedicineListsaveDb[k].MyRxRegularId;
                    objMedicines.ScheduleId = MedicineListsaveDb[k].ScheduleId;
                    objMedicines.MyRxSosId = MedicineListsaveDb[k].MyRxSosId;
                    objMedicines.SosText = MedicineListsaveDb[k].SosText;
                    objMedicines.StatusID = MedicineListsaveDb[k].StatusID;
                    objMedicines.MedicineStatusname = MedicineListsaveDb[k].MedicineStatusname;
                    objMedicines.StatusDateTime = MedicineListsaveDb[k].StatusDateTime;
                    objMedicines.EntityTypeID = MedicineListsaveDb[k].EntityTypeID;

                    objMedicines.IsCustom = MedicineListsaveDb[k].IsCustom;
                    objMedicines.MedicineImageName = MedicineListsaveDb[k].MedicineImageName;
                    objMedicines.ReasonID = MedicineListsaveDb[k].ReasonID;
                    objMedicines.LargeImageFilePath = "";
                    objMedicines.ischeck = false;
                    objMedicines.IsEnabled = true;

                    // Id packs the prescription kind into a leading digit: "1" before regular ids
                    // and "2" before SOS ids. Regular 42 becomes 142 and SOS 42 becomes 242, so
                    // the two id ranges never share a value. A regular id wins when both are
                    // positive; when neither is, Id keeps its default. The prefixed digits must
                    // fit in an int for int.Parse to succeed, and this step is outside any try.
                    if (MedicineListsaveDb[k].MyRxRegularId > 0)
                    {
                        string id = "1" + MedicineListsaveDb[k].MyRxRegularId;
                        objMedicines.Id = int.Parse(id);
                    }
                    else if (MedicineListsaveDb[k].MyRxSosId > 0)
                    {
                        string id = "2" + MedicineListsaveDb[k].MyRxSosId;
                        objMedicines.Id = int.Parse(id);

                    }

                    try
                    {
                        // Rewrites a start date given as dd-MM-yyyy into dd/MM/yyyy, turning
                        // hyphens into slashes; any other shape, including null, throws and is
                        // handled by the catch.
                        DateTime startDate = DateTime.ParseExact(MedicineListsaveDb[k].MedicineStartDate, "dd-MM-yyyy", null);
                        objMedicines.DateFormat = startDate.ToString("dd/MM/yyyy");
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        // Falls back to the raw start string, so DateFormat may keep hyphens,
                        // another layout, or null.
                        objMedicines.DateFormat = MedicineListsaveDb[k].MedicineStartDate;
                    }

                    try
                    {
                        // Only a non-empty thumbnail string is decoded from base64 and saved into
                        // Folder; the returned path is used as both LocalFilePath and SourceImage.
                        if (MedicineListsaveDb[k].MedicinePhotoThumbnailBytes != null && MedicineListsaveDb[k].MedicinePhotoThumbnailBytes != "" && MedicineListsaveDb[k].MedicinePhotoThumbnailBytes.Length > 0)
                        {
                            string LocalFilePath = await PCLImageFilePath.StoreThumbnailImagesWithPath(Folder, Convert.FromBase64String(MedicineListsaveDb[k].MedicinePhotoThumbnailBytes));
                            objMedicines.LocalFilePath = LocalFilePath.ToString();
                            objMedicines.SourceImage = objMedicines.LocalFilePath;
                        }
                        else
                        {
                            // Without a thumbnail, a bundled placeholder is used: a plain file
                            // name on Android and iOS, and an Assets-relative path on WPF and UWP.
                            // On any other platform both paths stay unset.
                            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
                            {
                                string ipath = "medicine_image.png";
                                objMedicines.LocalFilePath = ipath;
                                objMedicines.SourceImage = ipath;

                            }
                            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
                            {
                                string ipath = "Assets/medicine_image.png";
                                objMedicines.LocalFilePath = ipath;
                                objMedicines.SourceImage = ipath;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // If decoding or storing fails, for example because the string is not
                        // valid base64, LocalFilePath is cleared while SourceImage keeps whatever
                        // it held.
                        ex.Message.ToString();
                        objMedicines.LocalFilePath = "";
                    }

                    var temppower = "";
                    var tempdosage = "";
                    var mode = "";
                    objMedicines.Values = "";
                    // Power text: "0.00" or null gives an empty part. A value containing ".00" is
                    // parsed with the invariant culture and rounded to a whole number. Anything
                    // else is kept as written. For example, "500.00" with unit "mg" gives "500 mg"
                    // and "2.50" gives "2.50 mg".
                    if (MedicineListsaveDb[k].PowerValue == "0.00" || MedicineListsaveDb[k].PowerValue == null)
                    {
                        temppower = "";
                    }
                    else if (MedicineListsaveDb[k].PowerValue.Contains(".00"))
                    {
                        int pow = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[k].PowerValue, CultureInfo.InvariantCulture)));
                        temppower = pow.ToString() + " " + MedicineListsaveDb[k].PowerUomName;
                    }
                    else
                    {
                        temppower = MedicineListsaveDb[k].PowerValue + " " + MedicineListsaveDb[k].PowerUomName;
                    }

                    // Dosage follows the same three cases as power, using DosageUOMname: a dosage
                    // printing as "1.00" with unit "tab" yields "1 tab", and "0.00" yields an
                    // empty part. This parse uses the current culture, not the invariant one.
                    if (MedicineListsaveDb[k].Dosage.ToString() == "0.00" || MedicineListsaveDb[k].Dosage.ToString() == null)
                    {
                        tempdosage = "";
                    }
                    else if (MedicineListsaveDb[k].Dosage.ToString().Contains(".00"))
                    {
                        int dos = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[k].Dosage.ToString())));
                        tempdosage = dos.ToString() + " " + MedicineListsaveDb[k].DosageUOMname;
                    }
                    else
                    {
                        tempdosage = MedicineListsaveDb[k].Dosage.ToString() + " " + MedicineListsaveDb[k].DosageUOMname;
                    }


                    // Only the exact strings "RxRegular" and "RxSos" map to a mode tag; any other
                    // ModeOfType leaves the last part empty.
                    if (MedicineListsaveDb[k].ModeOfType == "RxRegular")
                    {
                        mode = "REG";
                    }
                    else if (MedicineListsaveDb[k].ModeOfType == "RxSos")
                    {
                        mode = "SOS";
                    }
                    // Joined summary for the row, such as "500 mg | 1 tab | REG". Missing parts
                    // keep their separators, so a row with no power reads " | 1 tab | REG".
                    objMedicines.Values = (temppower + " | " + tempdosage + " | " + mode);


                    try
                    {
                        // These checks replace the dates copied earlier and run after DateFormat
                        // was computed, so they affect only MedicineStartDate, MedicineEndDate and
                        // MedDates.
                        if (MedicineListsaveDb[k].MedicineStartDate == null)
                        {
                            MedicineListsaveDb[k].MedicineStartDate = "";
                            objMedicines.MedicineStartDate = "";
                        }
                        else
                        {
                            objMedicines.MedicineStartDate = MedicineListsaveDb[k].MedicineStartDate;
                        }

                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    try
                    {
                        if (MedicineListsaveDb[k].MedicineEndDate == null)
                        {
                            MedicineListsaveDb[k].MedicineEndDate = "";
                            objMedicines.MedicineEndDate = "";
                        }
                        else
                        {
                            objMedicines.MedicineEndDate = MedicineListsaveDb[k].MedicineEndDate;
                        }

                    }
                    catch (Exception ex) { ex.Message.ToString(); }
                    // Start and end are joined as "start | end"; with both dates originally null
                    // it becomes " | ".
                    objMedicines.MedDates = objMedicines.MedicineStartDate + " | " + objMedicines.MedicineEndDate;
                    try
                    {
                        // If InsertAsync throws, the same object is written with UpdateAsync,
                        // which sqlite-net matches on the table's primary key. The item counts as
                        // failed only when both calls throw, and the loop moves on to the next
                        // item either way.
                        await App.Database.DBConnection().InsertAsync(objMedicines);
                        medisort = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objMedicines);
                            medisort = true;
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                            medisort = false;
                        }
                    }
                }
            }
            return medisort;
        }


        /// <summary>
        /// Same conversion as InsertOldMedicine but without a folder. No thumbnail is decoded, and
        /// LocalFilePath and SourceImage are set to empty strings. MedicineEndDate is not copied,
        /// MedDates is never assigned, and null start or end dates are not replaced. Null
        /// LanguageType, ReasonName and MedicineFrequencyName are still replaced with "" in the
        /// input items.
        /// </summary>
        public static async Task<bool> InsertOldMedicinetoDB(IList<ObjPatientsRxRegularRxSosList> MedicineListsaveDb)
        {
            // As in InsertOldMedicine, the flag reflects only the last item, and an empty list
            // returns false.
            bool medisort = false;
            if (MedicineListsaveDb.Count > 0)
            {
                for (int k = 0; k < MedicineListsaveDb.Count; k++)
                {
                    patientoldmedicineslist objMedicines = new patientoldmedicineslist();
                    objMedicines.UserId = MedicineListsaveDb[k].UserId;
                    objMedicines.ModeOfType = MedicineListsaveDb[k].ModeOfType;
                    objMedicines.RxTypeId = MedicineListsaveDb[k].RxTypeId;
                    objMedicines.MyMedicineId = MedicineListsaveDb[k].MyMedicineId;
                    objMedicines.MedicineProductId = MedicineListsaveDb[k].MedicineProductId;
                    objMedicines.PowerValue = MedicineListsaveDb[k].PowerValue;
                    objMedicines.PowerUomId = MedicineListsaveDb[k].PowerUomId;
                    objMedicines.PowerUomName = MedicineListsaveDb[k].PowerUomName;
                    objMedicines.Dosage = MedicineListsaveDb[k].Dosage.ToString();
                    objMedicines.DosageuomId = MedicineListsaveDb[k].DosageuomId;
                    objMedicines.Duration = MedicineListsaveDb[k].Duration;
                    objMedicines.DurationUomName = MedicineListsaveDb[k].DurationUomName;
                    objMedicines.DurationUomId = MedicineListsaveDb[k].DurationUomId;
                    objMedicines.SelectTop = MedicineListsaveDb[k].SelectTop;

                    objMedicines.MedStatus = false;
                    objMedicines.Statusname = "";
                    objMedicines.MyRxIsUpdated = MedicineListsaveDb[k].MyRxIsUpdated;
                    objMedicines.MyRxIsDeleted = MedicineListsaveDb[k].MyRxIsDeleted;
                    try
                    {
                        // Same symbol-prefix rule as InsertOldMedicine: both parts must be
                        // non-null to be joined with " ─ ".
                        if (MedicineListsaveDb[k].MedicineName != null && MedicineListsaveDb[k].RxTypeSymbol != null)
                        {
                            objMedicines.MedicineName = MedicineListsaveDb[k].RxTypeSymbol + " ─ " + MedicineListsaveDb[k].MedicineName;
                        }
                        else
                        {
                            objMedicines.MedicineName = MedicineListsaveDb[k].MedicineName;
                        }
                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    try
                    {
                        if (MedicineListsaveDb[k].LanguageType == null)
                        {
                            MedicineListsaveDb[k].LanguageType = "";
                            objMedicines.LanguageType = "";
                        }
                        else
                        {
                            objMedicines.LanguageType = MedicineListsaveDb[k].LanguageType.ToString();
                        }


                    }
                    catch (Exception ex) { ex.Message.ToString(); }


                    try
                    {
                        if (MedicineListsaveDb[k].ReasonName == null)
                        {
                            MedicineListsaveDb[k].ReasonName = "";
                            objMedicines.ReasonName = "";
                        }
                        else
                        {
                            objMedicines.ReasonName = MedicineListsaveDb[k].ReasonName.ToString();
                        }


                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    try
                    {

                        if (MedicineListsaveDb[k].MedicineFrequencyName == null)
                        {
                            MedicineListsaveDb[k].MedicineFrequencyName = "";
                            objMedicines.MedicineFrequencyName = "";
                        }
                        else
                        {
                            objMedicines.MedicineFrequencyName = MedicineListsaveDb[k].MedicineFrequencyName;
                        }


                    }
                    catch (Exception ex) { ex.Message.ToString(); }

                    objMedicines.MedicineFrequencyId = MedicineListsaveDb[k].MedicineFrequencyId;
                    objMedicines.CreatedBy = MedicineListsaveDb[k].CreatedBy;
                    objMedicines.UpdatedBy = MedicineListsaveDb[k].UpdatedBy;

                    objMedicines.RefreshDateTime = MedicineListsaveDb[k].RefreshDateTime;
                    objMedicines.RxTypeName = MedicineListsaveDb[k].RxTypeName;
                    objMedicines.RxTypeSymbol = MedicineListsaveDb[k].RxTypeSymbol;
                    objMedicines.DosageUOMname = MedicineListsaveDb[k].DosageUOMname;
                    // Copied as received, possibly null; here it feeds only the DateFormat step
                    // below and is never replaced by "".
                    objMedicines.MedicineStartDate = MedicineListsaveDb[k].MedicineStartDate;

                    objMedicines.IsSos = MedicineListsaveDb[k].IsSos;
                    objMedicines.MyRxRegularId = MedicineListsaveDb[k].MyRxRegularId;
                    objMedicines.ScheduleId = MedicineListsaveDb[k].ScheduleId;
                    objMedicines.MyRxSosId = MedicineListsaveDb[k].MyRxSosId;
                    objMedicines.SosText = MedicineListsaveDb[k].SosText;
                    objMedicines.StatusID = MedicineListsaveDb[k].StatusID;
                    objMedicines.MedicineStatusname = MedicineListsaveDb[k].MedicineStatusname;
                    objMedicines.StatusDateTime = MedicineListsaveDb[k].StatusDateTime;
                    objMedicines.EntityTypeID = MedicineListsaveDb[k].EntityTypeID;

                    objMedicines.IsCustom = MedicineListsaveDb[k].IsCustom;
                    objMedicines.MedicineImageName = MedicineListsaveDb[k].MedicineImageName;
                    objMedicines.ReasonID = MedicineListsaveDb[k].ReasonID;
                    objMedicines.LargeImageFilePath = "";
                    objMedicines.ischeck = false;
                    objMedicines.IsEnabled = true;

                    // Same Id scheme as InsertOldMedicine: "1" before a positive regular id,
                    // otherwise "2" before a positive SOS id, parsed back to int and outside any
                    // try.
                    if (MedicineListsaveDb[k].MyRxRegularId > 0)
                    {
                        string id = "1" + MedicineListsaveDb[k].MyRxRegularId;
                        objMedicines.Id = int.Parse(id);
                    }
                    else if (MedicineListsaveDb[k].MyRxSosId > 0)
                    {
                        string id = "2" + MedicineListsaveDb[k].MyRxSosId;
                        objMedicines.Id = int.Parse(id);

                    }

                    // Start-date rewrite as above: dd-MM-yyyy becomes dd/MM/yyyy, and anything
                    // else is copied unchanged by the catch.
                    try
                    {
                        DateTime startDate = DateTime.ParseExact(MedicineListsaveDb[k].MedicineStartDate, "dd-MM-yyyy", null);
                        objMedicines.DateFormat = startDate.ToString("dd/MM/yyyy");
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        objMedicines.DateFormat = MedicineListsaveDb[k].MedicineStartDate;
                    }

                    // Image paths are always cleared here rather than stored, so rows saved
                    // through this method carry no thumbnail or placeholder path.
                    try
                    {
                        objMedicines.LocalFilePath = "";
                        objMedicines.SourceImage = "";
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        objMedicines.LocalFilePath = "";
                    }

                    var temppower = "";
                    var tempdosage = "";
                    var mode = "";
                    objMedicines.Values = "";
                    // Same power, dosage and mode rules as InsertOldMedicine: "500.00" mg, a
                    // dosage of "1.00" tab and RxSos give "500 mg | 1 tab | SOS".
                    if (MedicineListsaveDb[k].PowerValue == "0.00" || MedicineListsaveDb[k].PowerValue == null)
                    {
                        temppower = "";
                    }
                    else if (MedicineListsaveDb[k].PowerValue.Contains(".00"))
                    {
                        int pow = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[k].PowerValue, CultureInfo.InvariantCulture)));
                        temppower = pow.ToString() + " " + MedicineListsaveDb[k].PowerUomName;
                    }
                    else
                    {
                        temppower = MedicineListsaveDb[k].PowerValue + " " + MedicineListsaveDb[k].PowerUomName;
                    }

                    if (MedicineListsaveDb[k].Dosage.ToString() == "0.00" || MedicineListsaveDb[k].Dosage.ToString() == null)
                    {
                        tempdosage = "";
                    }
                    else if (MedicineListsaveDb[k].Dosage.ToString().Contains(".00"))
                    {
                        int dos = Convert.ToInt32(Math.Round(Convert.ToDouble(MedicineListsaveDb[k].Dosage.ToString())));
                        tempdosage = dos.ToString() + " " + MedicineListsaveDb[k].DosageUOMname;
                    }
                    else
                    {
                        tempdosage = MedicineListsaveDb[k].Dosage.ToString() + " " + MedicineListsaveDb[k].DosageUOMname;
                    }


                    if (MedicineListsaveDb[k].ModeOfType == "RxRegular")
                    {
                        mode = "REG";
                    }
                    else if (MedicineListsaveDb[k].ModeOfType == "RxSos")
                    {
                        mode = "SOS";
                    }
                    objMedicines.Values = (temppower + " | " + tempdosage + " | " + mode);

                    try
                    {
                        // Same insert-then-update fallback as InsertOldMedicine; the value of
                        // medisort after the loop belongs to the last item.
                        await App.Database.DBConnection().InsertAsync(objMedicines);
                        medisort = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objMedicines);
                            medisort = true;
                        }
                        catch (Exception ex1)
                        {
                            ex1.Message.ToString();
                            medisort = false;
                        }
                    }
                }
            }
            return medisort;
        }

        //medicine all get
        public static Task<List<patientmedicineslist>> GetPatientMedicines(int userid)
        {
            // Stays null if building the query throws, so callers must check for null before
            // awaiting the result.
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // Returns only the user's rows whose StatusID equals 1, unlike
                // GetPatientLatesMedicines, which returns all of that user's rows.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.UserId == userid && x.StatusID == 1).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //medicine all get
        public static Task<List<patientmedicineslist>> GetPatientLatesMedicines(int userid)
        {
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // No status filter: every patientmedicineslist row for the user, whatever its
                // StatusID.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //medicine all get
        public static Task<List<patientoldmedicineslist>> GetInActiveMedicines(int userid)
        {
            Task<List<patientoldmedicineslist>> patientmedicinesList = null;
            try
            {
                // Reads the table filled by the two insert methods above and returns every stored
                // row for the user, with no status filter.
                patientmedicinesList = App.Database.DBConnection().Table<patientoldmedicineslist>().Where(x => x.UserId == userid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //medicine get by sch
        public static Task<List<patientmedicineslist>> GetMedicinesByScheduleID(int scheduleid)
        {
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // Same query as GetMediByScheID; both return every patientmedicineslist row with
                // that ScheduleId, or an empty list when none match.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.ScheduleId == scheduleid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //medicine details by id
        public static Task<List<patientmedicineslist>> GetMedicinesDetails(int id)
        {
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // Returns a list even though it filters on a single Id; an unknown id gives an
                // empty list rather than null.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.Id == id).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //Medicine get by scheduleid
        public static Task<List<patientmedicineslist>> GetMediByScheID(int scheduleid)
        {
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // Identical filter to GetMedicinesByScheduleID.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.ScheduleId == scheduleid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //get Medicine details by reg Id
        public static Task<List<patientmedicineslist>> GetMedicinesByRegID(int regularid)
        {
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // Filters on MyRxRegularId; passing 0 matches every row whose MyRxRegularId is 0.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.MyRxRegularId == regularid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //get Medicine details by Sos Id
        public static Task<List<patientmedicineslist>> GetMedicinesBySoSID(int sosid)
        {
            Task<List<patientmedicineslist>> patientmedicinesList = null;
            try
            {
                // SOS counterpart of GetMedicinesByRegID, matching on MyRxSosId.
                patientmedicinesList = App.Database.DBConnection().Table<patientmedicineslist>().Where(x => x.MyRxSosId == sosid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }

        /// <summary>
        /// Looks up rows saved by the insert methods by their raw MyRxRegularId column, not by the
        /// prefixed Id: regular id 42 is found here even though the row's Id is 142.
        /// </summary>
        public static Task<List<patientoldmedicineslist>> GetOldMedicinesByRegID(int regularid)
        {
            Task<List<patientoldmedicineslist>> patientmedicinesList = null;
            try
            {
                patientmedicinesList = App.Database.DBConnection().Table<patientoldmedicineslist>().Where(x => x.MyRxRegularId == regularid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
        //get Medicine details by Sos Id
        public static Task<List<patientoldmedicineslist>> GetOldMedicinesBySoSID(int sosid)
        {
            Task<List<patientoldmedicineslist>> patientmedicinesList = null;
            try
            {
                // Old-medicine counterpart of GetMedicinesBySoSID; it matches the raw MyRxSosId,
                // so SOS id 42 is found here even though the row's Id is 242.
                patientmedicinesList = App.Database.DBConnection().Table<patientoldmedicineslist>().Where(x => x.MyRxSosId == sosid).ToListAsync();
            }
            catch (Exception ex) { ex.Message.ToString(); }
            return patientmedicinesList;
        }
    }
}

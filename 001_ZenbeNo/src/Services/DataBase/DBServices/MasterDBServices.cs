/*
 * Copies master lists received as model objects into local database tables and reads them back as
 * query tasks. Every Insert method maps the items it keeps, field by field, onto a new table row
 * object. It tries an insert and falls back to an update when the insert throws, then reports a
 * bool taken from the last row written. Every Get method builds a query on the connection from
 * App.Database.DBConnection(), sometimes filtered on one column, and returns the task unawaited.
 * The two Rx timing insert methods also turn a 24-hour time into a padded 12-hour display string
 * before storing it. The class holds no state of its own; its methods share only that connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.Services.DataBase.MasterTables;

namespace ZenbeNo.Services.DataBase.DBServices
{
    // Master DB Services 
    public class MasterDBServices
    {
        // Country Code Master DB Insert 
        public static async Task<bool> InsertCountryCodeAsync(IList<ObjCountryCodeList> objCountryCodeDetails)
        {
            // status is reassigned for every row, so the value returned comes from the last row
            // processed, not from all of them. An empty list skips the loop and returns false. For
            // three items where the second fails both writes and the third inserts, the result is
            // true.
            bool status = false;

            // The list is read here with no null check, outside any try. A null argument throws at
            // this point, and because the method is async, the exception reaches the caller only
            // when the returned task is awaited.
            if (objCountryCodeDetails.Count > 0)
            {
                for (int i = 0; i < objCountryCodeDetails.Count; i++)
                {

                    // A new row object is built for each item, so each write gets its own
                    // instance. Only the fields copied below are set; any other member of the row
                    // keeps its default value.
                    countrycodemasters objCountryCode = new countrycodemasters();

                    objCountryCode.CountryID = objCountryCodeDetails[i].CountryID;
                    objCountryCode.CountryCodes = objCountryCodeDetails[i].CountryCodes;
                    objCountryCode.CountryName = objCountryCodeDetails[i].CountryName;
                    objCountryCode.RefreshDateTime = objCountryCodeDetails[i].RefreshDateTime;
                    // The insert is tried first. If it throws, the catch writes the same object
                    // with UpdateAsync, so an item that cannot be inserted is still stored as an
                    // update. Both writes are awaited one after another, so rows are written in
                    // list order.
                    try
                    {
                        await App.Database.DBConnection().InsertAsync(objCountryCode);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            // If the update also throws, this row sets status to false. The loop
                            // does not stop, and a later row that succeeds sets status back to
                            // true.
                            await App.Database.DBConnection().UpdateAsync(objCountryCode);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            // The caller gets no per-row outcome and no exception detail, only the flag left by
            // the final item.
            return status;
        }

        // Country Codes Get Details
        public static Task<List<countrycodemasters>> GetCountryCodeDetails()
        {
            Task<List<countrycodemasters>> Tasklist = null;

            try
            {
                // The query task is returned without being awaited, so the rows are read when the
                // caller awaits it. Only exceptions thrown while building the query are caught
                // here. In that case Tasklist stays null and the caller receives null instead of a
                // task. Errors raised while the query runs surface at the caller's await.
                Tasklist = App.Database.DBConnection().Table<countrycodemasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Social Network Master DB Insert 
        public static async Task<bool> InsertSocialNetworkAsync(IList<ObjSocialNetworkMasterList> objSoialDetails)
        {
            // status follows the same rule as the other inserts: false for an empty list,
            // otherwise the outcome of the last item's insert-or-update.
            bool status = false;

            if (objSoialDetails.Count > 0)
            {
                for (int i = 0; i < objSoialDetails.Count; i++)
                {

                    // The local variable is named objCountryCode but holds a socialnetworkmasters
                    // row. Four fields are copied from the item, including RefreshDatetime with
                    // its lower-case t.
                    socialnetworkmasters objCountryCode = new socialnetworkmasters();

                    objCountryCode.SocialNetworkID = objSoialDetails[i].SocialNetworkID;
                    objCountryCode.SocialNetworkName = objSoialDetails[i].SocialNetworkName;
                    objCountryCode.SocialNetworkPath = objSoialDetails[i].SocialNetworkPath;
                    objCountryCode.RefreshDatetime = objSoialDetails[i].RefreshDatetime;
                    try
                    {
                        // A failed insert falls through to UpdateAsync on the same row object, and
                        // the next item is handled only after this one finishes.
                        await App.Database.DBConnection().InsertAsync(objCountryCode);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objCountryCode);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            // A null list throws at the Count check before this point, so the faulted task carries
            // the exception and no bool is returned.
            return status;
        }

        // Social Network Get Details
        public static Task<List<socialnetworkmasters>> GetSocialNetworkDetails()
        {
            Task<List<socialnetworkmasters>> Tasklist = null;

            try
            {
                // The whole socialnetworkmasters table is read with no filter or ordering. The
                // caller receives null only if building the query throws synchronously.
                Tasklist = App.Database.DBConnection().Table<socialnetworkmasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Contact Type Master DB Insert 
        public static async Task<bool> InsertContactDetailsAsync(IList<ObjContactTypeList> objContactTypeDetails)
        {
            // This method starts false and ends with the last row's outcome, so a caller cannot
            // tell which contact types failed.
            bool status = false;

            if (objContactTypeDetails.Count > 0)
            {
                for (int i = 0; i < objContactTypeDetails.Count; i++)
                {

                    contacttypemasters objContact = new contacttypemasters();

                    objContact.ContactTypeID = objContactTypeDetails[i].ContactTypeID;
                    objContact.ContactTypeName = objContactTypeDetails[i].ContactTypeName;
                    objContact.RefreshDateTime = objContactTypeDetails[i].RefreshDateTime;
                    try
                    {
                        // Contact type rows carry three fields and no LanguageType. An insert that
                        // throws is retried as an update of the same object.
                        await App.Database.DBConnection().InsertAsync(objContact);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objContact);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Contact Type Get Details
        public static Task<List<contacttypemasters>> GetContactTypeDetailsDB()
        {
            Task<List<contacttypemasters>> Tasklist = null;

            try
            {
                // This returns every stored contact type in an unawaited task. It yields null
                // instead of a task only when DBConnection() or Table throws before the query
                // starts.
                Tasklist = App.Database.DBConnection().Table<contacttypemasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Specialization Master DB Insert 
        public static async Task<bool> InsertSpecializationMasterAsync(IList<ObjSpecializationMasterList> objSpecializDetails)
        {
            // The result is false for an empty list; otherwise it is whatever the last
            // specialization row's write produced.
            bool status = false;

            if (objSpecializDetails.Count > 0)
            {
                for (int i = 0; i < objSpecializDetails.Count; i++)
                {

                    // The ID and name are copied from item i, keeping the SpecilizationID and
                    // SpecilizationName spellings of both types.
                    specializationmasters objspecialization = new specializationmasters();

                    objspecialization.SpecilizationID = objSpecializDetails[i].SpecilizationID;
                    objspecialization.SpecilizationName = objSpecializDetails[i].SpecilizationName;
                    objspecialization.RefreshDateTime = objSpecializDetails[i].RefreshDateTime;

                    try
                    {
                        if (objSpecializDetails[0].LanguageType == null)
                        {
                            objSpecializDetails[0].LanguageType = "";
                            objspecialization.LanguageType = "";
                        }
                        else
                        {
                            objspecialization.LanguageType = objSpecializDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objspecialization.LanguageType = "";
                    }

                    try
                    {
                        if (objSpecializDetails[0].MasterType == null)
                        {
                            objSpecializDetails[0].MasterType = "";
                            objspecialization.MasterType = "";
                        }
                        else
                        {
                            objspecialization.MasterType = objSpecializDetails[0].MasterType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }
                    
                    try
                    {
                        // The insert is awaited before the next item is mapped. An exception
                        // switches this row to an update, and if the update also throws, status
                        // becomes false until a later row succeeds.
                        await App.Database.DBConnection().InsertAsync(objspecialization);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objspecialization);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                } 
            }

            return status;
        }

        // Specialization Get Details
        public static Task<List<specializationmasters>> GetSpecializationMastersDb()
        {
            Task<List<specializationmasters>> Tasklist = null;

            try
            {
                // This lists all specialization rows. Rows are not filtered by LanguageType or
                // MasterType here, so the caller gets every stored language and type together.
                Tasklist = App.Database.DBConnection().Table<specializationmasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Qualification Master DB Insert 
        public static async Task<bool> InsertQualificatioMasterAsync(IList<ObjQualificationList> objqualifiDetails)
        {
            // Qualification rows are written one by one. The returned flag reflects only the final
            // item, and an empty list returns false.
            bool status = false;

            if (objqualifiDetails.Count > 0)
            {
                for (int i = 0; i < objqualifiDetails.Count; i++)
                {

                    qualificationmaster objqualification = new qualificationmaster();

                    objqualification.QualificationID = objqualifiDetails[i].QualificationID;
                    objqualification.QualificationName = objqualifiDetails[i].QualificationName;
                    objqualification.RefreshDateTime = objqualifiDetails[i].RefreshDateTime;

                    try
                    {
                        if (objqualifiDetails[0].LanguageType == null)
                        {
                            objqualifiDetails[0].LanguageType = "";
                            objqualification.LanguageType = "";
                        }
                        else
                        {
                            objqualification.LanguageType = objqualifiDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objqualification.LanguageType = "";
                    }

                    try
                    {
                        // The insert falls back to UpdateAsync if it throws, so re-sending a
                        // qualification ends as an update instead of an error.
                        await App.Database.DBConnection().InsertAsync(objqualification);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objqualification);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Qualification Get Details
        public static Task<List<qualificationmaster>> GetQualificationMastersDb()
        {
            Task<List<qualificationmaster>> Tasklist = null;

            try
            {
                // The unawaited task reads the full qualification table. null is returned only
                // when the query cannot be built.
                Tasklist = App.Database.DBConnection().Table<qualificationmaster>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // HospitalName Master DB Insert 
        public static async Task<bool> InsertHospitalNameMasterAsync(IList<ObjHospitalNamesList> objHospitalNames)
        {
            // status is overwritten per row, so a true result does not mean every hospital name
            // was stored.
            bool status = false;

            if (objHospitalNames.Count > 0)
            {
                for (int i = 0; i < objHospitalNames.Count; i++)
                {

                    // Hospital items are written into the doctormasters table. Only HospitalID,
                    // HospitalName and RefreshDateTime are set, and no LanguageType is assigned.
                    doctormasters objnames = new doctormasters();

                    objnames.HospitalID = objHospitalNames[i].HospitalID;
                    objnames.HospitalName = objHospitalNames[i].HospitalName;
                    objnames.RefreshDateTime = objHospitalNames[i].RefreshDateTime;
                   
                    try
                    {
                        // Insert first, then an update of the same object if the insert throws.
                        // Only a row where both writes fail sets status to false.
                        await App.Database.DBConnection().InsertAsync(objnames);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objnames);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // HospitalName Get Details
        public static Task<List<doctormasters>> GetHospitalNameMastersDb()
        {
            Task<List<doctormasters>> Tasklist = null;

            try
            {
                // This reads every doctormasters row, which holds what
                // InsertHospitalNameMasterAsync wrote. The task is returned unawaited, or null if
                // building it throws.
                Tasklist = App.Database.DBConnection().Table<doctormasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Frequency Master DB Insert 
        public static async Task<bool> InsertFrequencyMasterAsync(IList<ObjMedicineFrequencyMasterList> objFrequencyDetails)
        {
            // This fills medifrequencymasters. InsertMedicineFrequencyMaster takes the same item
            // type but writes to medicinefrequencytypemasters, so the two tables are filled
            // separately.
            bool status = false;

            if (objFrequencyDetails.Count > 0)
            {
                for (int i = 0; i < objFrequencyDetails.Count; i++)
                {

                    // MedicineFrequencyPeriod is copied as received. Nothing here checks or
                    // converts its value.
                    medifrequencymasters objFrequency = new medifrequencymasters();

                    objFrequency.MedicineFrequencyId = objFrequencyDetails[i].MedicineFrequencyId;
                    objFrequency.MedicineFrequencyName = objFrequencyDetails[i].MedicineFrequencyName;
                    objFrequency.MedicineFrequencyPeriod = objFrequencyDetails[i].MedicineFrequencyPeriod;
                    objFrequency.RefreshDateTime = objFrequencyDetails[i].RefreshDateTime;

                    try
                    {
                        // A null or empty LanguageType on item i becomes "" on both the item and
                        // the row. This changes the caller's list as a side effect, so after the
                        // call no item in it has a null LanguageType. Any other value is stored
                        // unchanged.
                        if (objFrequencyDetails[i].LanguageType == null || objFrequencyDetails[i].LanguageType.ToString() == "")
                        {
                            objFrequencyDetails[i].LanguageType = "";
                            objFrequency.LanguageType = objFrequencyDetails[i].LanguageType;
                        }
                        else
                        {
                            objFrequency.LanguageType = objFrequencyDetails[i].LanguageType;
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // This step is awaited, unlike the Wait() calls used by the later
                        // Rx-related inserts. A throwing insert is retried as an update, and a
                        // failing update marks status false for this row.
                        await App.Database.DBConnection().InsertAsync(objFrequency);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objFrequency);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Frequency Get Details
        public static Task<List<medifrequencymasters>> GetFrequencyMasterDetails()
        {
            Task<List<medifrequencymasters>> Tasklist = null;

            try
            {
                // This returns all medifrequencymasters rows, not the medicinefrequencytypemasters
                // table read by GetFrequencyTypeMasterDB.
                Tasklist = App.Database.DBConnection().Table<medifrequencymasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // AddressType Master DB Insert 
        public static async Task<bool> InsertAddressTypeMasterAsync(IList<ObjAddressTypeList> objAdressDetails)
        {
            // The result is the last address type's outcome, or false when the list is empty.
            bool status = false;

            if (objAdressDetails.Count > 0)
            {
                for (int i = 0; i < objAdressDetails.Count; i++)
                {

                    addresstypemaster objaddresstype = new addresstypemaster();

                    objaddresstype.AddressTypeID = objAdressDetails[i].AddressTypeID;
                    objaddresstype.AddressTypeName = objAdressDetails[i].AddressTypeName;
                    objaddresstype.RefreshDateTime = objAdressDetails[i].RefreshDateTime;

                    try
                    {
                        if (objAdressDetails[0].LanguageType == null)
                        {
                            objAdressDetails[0].LanguageType = "";
                            objaddresstype.LanguageType = "";
                        }
                        else
                        {
                            objaddresstype.LanguageType = objAdressDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objaddresstype.LanguageType = "";
                    }

                    try
                    {
                        // Each address type row is inserted, or updated when the insert throws,
                        // before the loop moves on.
                        await App.Database.DBConnection().InsertAsync(objaddresstype);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objaddresstype);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // AddressType Get Details
        public static Task<List<addresstypemaster>> GetAddressTypeMastersDb()
        {
            Task<List<addresstypemaster>> Tasklist = null;

            try
            {
                // This reads all address type rows in one unawaited query task, or returns null if
                // the query cannot be created.
                Tasklist = App.Database.DBConnection().Table<addresstypemaster>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Practice Master DB Insert 
        public static async Task<bool> InsertPracticeMasterAsync(IList<ObjDoctorPraticeTypeList> objDetails)
        {
            // An empty list returns false; otherwise the flag belongs to the last practice type
            // written.
            bool status = false;

            if (objDetails.Count > 0)
            {
                for (int i = 0; i < objDetails.Count; i++)
                {

                    doctorpraticetypemasters objpractice = new doctorpraticetypemasters();

                    objpractice.DoctorPraticeTypeID = objDetails[i].DoctorPraticeTypeID;
                    objpractice.DoctorPraticeTypeName = objDetails[i].DoctorPraticeTypeName;
                    objpractice.RefreshDateTime = objDetails[i].RefreshDateTime;
                    try
                    {
                        if (objDetails[0].LanguageType == null)
                        {
                            objDetails[0].LanguageType = "";
                            objpractice.LanguageType = "";
                        }
                        else
                        {
                            objpractice.LanguageType = objDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objpractice.LanguageType = "";
                    }

                    try
                    {
                        // If the insert throws, the same doctorpraticetypemasters object is passed
                        // to UpdateAsync. A second failure only flips status to false.
                        await App.Database.DBConnection().InsertAsync(objpractice);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objpractice);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Practice Type Get Details
        public static Task<List<doctorpraticetypemasters>> GetPracticeMastersDb()
        {
            Task<List<doctorpraticetypemasters>> Tasklist = null;

            try
            {
                // The full doctorpraticetypemasters table is returned as a task for the caller to
                // await.
                Tasklist = App.Database.DBConnection().Table<doctorpraticetypemasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Reporttype Master DB Insert 
        public static async Task<bool> InsertReportTypeMasterAsync(IList<ObjTestMasterList> objReportDetails)
        {
            // Report test rows follow the same insert-or-update loop, and the last row decides the
            // bool returned.
            bool status = false;

            if (objReportDetails.Count > 0)
            {
                for (int i = 0; i < objReportDetails.Count; i++)
                {
                    // TestName, TestDescription and OtherCode are copied as given; none of them is
                    // checked for null or empty before storing.
                    reporttypetestmasters objReport = new reporttypetestmasters();
                    objReport.TestID = objReportDetails[i].TestID;
                    objReport.TestDescription = objReportDetails[i].TestDescription;
                    objReport.RefreshDateTime = objReportDetails[i].RefreshDateTime;
                    objReport.TestName = objReportDetails[i].TestName;
                    objReport.OtherCode = objReportDetails[i].OtherCode;

                    try
                    {
                        // A null or empty LanguageType is normalised to "", both on the stored row
                        // and on the caller's item. For example, a null becomes "" in both places,
                        // while "en" is stored unchanged.
                        if (objReportDetails[i].LanguageType == null || objReportDetails[i].LanguageType.ToString() == "")
                        {
                            objReportDetails[i].LanguageType = "";
                            objReport.LanguageType = objReportDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objReport.LanguageType = objReportDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // The write is awaited. A throwing insert becomes an update of the same
                        // row object, so existing tests are overwritten instead of rejected.
                        await App.Database.DBConnection().InsertAsync(objReport);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objReport);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Report Type Get Details
        public static Task<List<reporttypetestmasters>> GetReportTypeMaster()
        {
            Task<List<reporttypetestmasters>> Tasklist = null;

            try
            {
                // This reads every reporttypetestmasters row with no filter, returned unawaited or
                // null on a synchronous failure.
                Tasklist = App.Database.DBConnection().Table<reporttypetestmasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Diagonstictype Master DB Insert 
        public static async Task<bool> InsertDiagonsticTypeMasterAsync(IList<ObjDiagnosticCenterMasterList> objDiagonsticDetails)
        {
            // The flag starts false and tracks only the latest diagnostic centre write.
            bool status = false;

            if (objDiagonsticDetails.Count > 0)
            {
                for (int i = 0; i < objDiagonsticDetails.Count; i++)
                {

                    diagnosticcentermasters objDiagonstic = new diagnosticcentermasters();

                    objDiagonstic.DiagnosticCenterID = objDiagonsticDetails[i].DiagnosticCenterID;
                    objDiagonstic.DiagnosticCenterName = objDiagonsticDetails[i].DiagnosticCenterName;
                    objDiagonstic.RefreshDateTime = objDiagonsticDetails[i].RefreshDateTime;
                    objDiagonstic.OtherCode = objDiagonsticDetails[i].OtherCode;

                    try
                    {
                        // LanguageType comes from the same item i. null and "" both end up as "",
                        // and the item in the input list is changed to match.
                        if (objDiagonsticDetails[i].LanguageType == null || objDiagonsticDetails[i].LanguageType.ToString() == "")
                        {
                            objDiagonsticDetails[i].LanguageType = "";
                            objDiagonstic.LanguageType = objDiagonsticDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objDiagonstic.LanguageType = objDiagonsticDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // An insert that throws is followed by an update of the same diagnostic
                        // centre row. If both fail, the loop still continues with the next centre.
                        await App.Database.DBConnection().InsertAsync(objDiagonstic);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objDiagonstic);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Diagnostic Center Get Details
        public static Task<List<diagnosticcentermasters>> GetDiagonsticTypeMaster()
        {
            Task<List<diagnosticcentermasters>> Tasklist = null;

            try
            {
                // All diagnostic centre rows are returned through an unawaited task.
                Tasklist = App.Database.DBConnection().Table<diagnosticcentermasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }


        // Dosageuom Master DB Insert 
        public static async Task<bool> InsertDosageUOMMasters(IList<ObjDosageUomMasterList> objDosageDetails)
        {
            // This method contains no await. The whole loop therefore runs synchronously on the
            // caller's thread, and the task handed back is already complete when the method
            // returns.
            bool status = false;

            if (objDosageDetails.Count > 0)
            {
                for (int i = 0; i < objDosageDetails.Count; i++)
                {

                    dosageuommasters objDosage = new dosageuommasters();

                    objDosage.DosageuomId = objDosageDetails[i].DosageuomId;
                    objDosage.RxtypeId = objDosageDetails[i].RxtypeId;
                    objDosage.DosageuomName = objDosageDetails[i].DosageuomName;
                    objDosage.RefreshDateTime = objDosageDetails[i].RefreshDateTime;

                    try
                    {
                        // An empty or null LanguageType is stored as "" and also written back to
                        // the source item, so the caller's list no longer holds nulls there.
                        if (objDosageDetails[i].LanguageType == null || objDosageDetails[i].LanguageType.ToString() == "")
                        {
                            objDosageDetails[i].LanguageType = "";
                            objDosage. LanguageType = objDosageDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objDosage.LanguageType = objDosageDetails[i].LanguageType.ToString(); 
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // Wait() blocks until the insert finishes. An exception from the insert
                        // arrives wrapped in an AggregateException, which catch (Exception) still
                        // catches, so the update fallback runs as in the awaited versions.
                        App.Database.DBConnection().InsertAsync(objDosage).Wait();
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            // The update also blocks. If it throws, status becomes false for this
                            // row, but the next item is still processed.
                            App.Database.DBConnection().UpdateAsync(objDosage).Wait();
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Dosage Uom Get From DB
        public static Task<List<dosageuommasters>> GetDosageUomMasterDB()
        {
            Task<List<dosageuommasters>> tasklist = null;
            try
            {
                // This returns every dosage unit row regardless of RxtypeId.
                // GetDosageUomMasterDBByID gives the filtered view.
                tasklist = App.Database.DBConnection().Table<dosageuommasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Dosage Uom Get From DB BY Rx Type ID
        public static Task<List<dosageuommasters>> GetDosageUomMasterDBByID(int rxtypeid)
        {
            Task<List<dosageuommasters>> tasklist = null;
            try
            {
                // Only rows whose RxtypeId equals the argument are returned, as zero or more rows.
                // For example, passing 3 yields the dosage units stored with RxtypeId 3, and
                // passing a type with no rows yields an empty list, not null.
                tasklist = App.Database.DBConnection().Table<dosageuommasters>().Where(x => x.RxtypeId == rxtypeid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // FrequencyType Master DB Insert 
        public static async Task<bool> InsertMedicineFrequencyMaster(IList<ObjMedicineFrequencyMasterList> objFrequencyDetails)
        {
            // Like the dosage insert, this has no await, so it blocks the caller until every row
            // is written. The flag returned comes from the last row.
            bool status = false;

            if (objFrequencyDetails.Count > 0)
            {
                for (int i = 0; i < objFrequencyDetails.Count; i++)
                {

                    // This fills medicinefrequencytypemasters with the same four fields that
                    // InsertFrequencyMasterAsync copies into medifrequencymasters.
                    medicinefrequencytypemasters objFreqType = new medicinefrequencytypemasters();

                    objFreqType.MedicineFrequencyId = objFrequencyDetails[i].MedicineFrequencyId;
                    objFreqType.MedicineFrequencyPeriod = objFrequencyDetails[i].MedicineFrequencyPeriod;
                    objFreqType.RefreshDateTime = objFrequencyDetails[i].RefreshDateTime;
                    objFreqType.MedicineFrequencyName = objFrequencyDetails[i].MedicineFrequencyName;

                    try
                    {
                        // A null or "" LanguageType becomes "" on both the row and the input item;
                        // any other value passes through unchanged.
                        if (objFrequencyDetails[i].LanguageType == null || objFrequencyDetails[i].LanguageType.ToString() == "")
                        {
                            objFrequencyDetails[i].LanguageType = "";
                            objFreqType.LanguageType = objFrequencyDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objFreqType.LanguageType = objFrequencyDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // The blocking insert's exception, wrapped by Wait(), triggers a blocking
                        // update of the same object. Only a second failure sets status to false.
                        App.Database.DBConnection().InsertAsync(objFreqType).Wait();
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objFreqType).Wait();
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Frequency Type Get From DB
        public static Task<List<medicinefrequencytypemasters>> GetFrequencyTypeMasterDB()
        {
            Task<List<medicinefrequencytypemasters>> tasklist = null;
            try
            {
                // This reads every row of medicinefrequencytypemasters, the table filled by
                // InsertMedicineFrequencyMaster.
                tasklist = App.Database.DBConnection().Table<medicinefrequencytypemasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Medicine Type Master DB Insert 
        public static async Task<bool> InsertTypeOfMedicineMasters(IList<ObjRxTypeMasterList> objMedicineTypeDetails)
        {
            // The method runs synchronously despite being async, because every write uses Wait().
            // status ends as the outcome of the last medicine type.
            bool status = false;

            if (objMedicineTypeDetails.Count > 0)
            {
                for (int i = 0; i < objMedicineTypeDetails.Count; i++)
                {

                    patientmedicinemasters objMedType = new patientmedicinemasters();

                    objMedType.RxTypeId = objMedicineTypeDetails[i].RxTypeId;
                    objMedType.RxTypeName = objMedicineTypeDetails[i].RxTypeName;
                    objMedType.RxTypeSymbol = objMedicineTypeDetails[i].RxTypeSymbol;
                    objMedType.RefreshDateTime = objMedicineTypeDetails[i].RefreshDateTime;
                    try
                    {
                        // LanguageType is defaulted to "" when missing or empty, and the caller's
                        // item is updated the same way.
                        if (objMedicineTypeDetails[i].LanguageType == null || objMedicineTypeDetails[i].LanguageType.ToString() == "")
                        {
                            objMedicineTypeDetails[i].LanguageType = "";
                            objMedType.LanguageType = objMedicineTypeDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objMedType.LanguageType = objMedicineTypeDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // The insert blocks until done. On any exception the same
                        // patientmedicinemasters row is written with UpdateAsync instead.
                        App.Database.DBConnection().InsertAsync(objMedType).Wait();
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objMedType).Wait();
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Medicine Type Get From DB
        public static Task<List<patientmedicinemasters>> GetMedicineTypeMasterDB()
        {
            Task<List<patientmedicinemasters>> tasklist = null;
            try
            {
                // This returns every stored medicine type. RxTypeId on these rows is the value
                // that the by-ID dosage and power unit queries filter on.
                tasklist = App.Database.DBConnection().Table<patientmedicinemasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // RxTimingsMasters DB Insert 
        public static async Task<bool> InsertRxTimingsMasters(IList<ObjRxTimingsMasterList> objRxTimingsDetails)
        {
            // Items skipped by the "Custom" check below never touch status. A list made only of
            // items named "Custom" therefore returns false even though nothing failed.
            bool status = false;

            if (objRxTimingsDetails.Count > 0)
            {
                for (int i = 0; i < objRxTimingsDetails.Count; i++)
                {
                    // The comparison is ordinal and case-sensitive. An item named exactly "Custom"
                    // produces no row at all, while "custom" or "Custom " is stored like any other
                    // item.
                    if (objRxTimingsDetails[i].RxTimingName != "Custom")
                    {
                        rxtimingmasters objRxTimings = new rxtimingmasters();

                        // RxTimingIdP and RxTimingId both receive the source RxTimingId.
                        // GetRxTimingsByID filters on RxTimingId.
                        objRxTimings.RxTimingIdP = objRxTimingsDetails[i].RxTimingId;
                        objRxTimings.RxTimingId = objRxTimingsDetails[i].RxTimingId;
                        objRxTimings.RxTimingName = objRxTimingsDetails[i].RxTimingName;
                        objRxTimings.RefreshDateTime = objRxTimingsDetails[i].RefreshDateTime;
                        objRxTimings.RxTimingSymbol = objRxTimingsDetails[i].RxTimingSymbol;
                        objRxTimings.RxMasterTime = objRxTimingsDetails[i].RxMasterTime;
                        objRxTimings.IsCustom = objRxTimingsDetails[i].IsCustom;
                        objRxTimings.BeforeIntervalMins = objRxTimingsDetails[i].BeforeIntervalMins;
                        objRxTimings.AfterIntervalMins = objRxTimingsDetails[i].AfterIntervalMins;
                        // Rows from this list get UserRxTimingsID 0 here; the source item supplies
                        // no value for it.
                        objRxTimings.UserRxTimingsID = 0;
                        // MasterType comes from the IsCustom flag, not from the name check above.
                        // An item not named "Custom" but flagged IsCustom is still stored with
                        // MasterType "Custom". ToList()[i] reads the same element as
                        // objRxTimingsDetails[i].
                        if (objRxTimingsDetails.ToList()[i].IsCustom)
                        {
                            objRxTimings.MasterType = "Custom";
                        }
                        else
                        {
                            objRxTimings.MasterType = "System";
                        }
                        // timeFormat is replaced in both the try and the catch, so the empty
                        // starting value never reaches the row.
                        string timeFormat = "";
                        try
                        {
                            // ParseExact demands a two-digit hour from 00 to 23, then a colon and
                            // two-digit minutes. "7:30" or "07:30:00" throws and goes to the
                            // catch. The parsed time is formatted back to "HH:mm" and read as a
                            // TimeSpan to get its Hours and Minutes.
                            DateTime dt = DateTime.ParseExact(objRxTimingsDetails.ToList()[i].RxMasterTime, "HH:mm", null);
                            TimeSpan parsedTime = TimeSpan.Parse(dt.ToString("HH:mm"));
                            int hours = parsedTime.Hours;
                            int Minutes = parsedTime.Minutes;
                            string AMPM = "AM";
                            // Hour 0 becomes 12 and keeps AM, so "00:30" turns into 12:30 AM.
                            // Hours 1 to 11 stay as they are, with AM.
                            if (hours == 0)
                            {
                                hours = 12;
                            }
                            else if ((hours == 12))
                            {
                                // Noon keeps the value 12 but switches to PM, so "12:00" becomes
                                // 12:00 PM.
                                AMPM = "PM";
                            }
                            else if ((hours > 12))
                            {
                                // Hours 13 to 23 drop by 12 and take PM. For example, 13 becomes 1
                                // and 23 becomes 11.
                                hours = (hours - 12);
                                AMPM = "PM";
                            }


                            // Both parts are left-padded to two digits. "13:05" gives "01:05 PM"
                            // and "09:15" gives "09:15 AM".
                            timeFormat = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), Minutes.ToString().PadLeft(2, '0'), AMPM);
                        }
                        catch (Exception ex)
                        {
                            // When parsing fails, TimeFormat keeps the raw RxMasterTime, so "7:30"
                            // is stored as "7:30". A null time also lands here, leaving TimeFormat
                            // null.
                            timeFormat = objRxTimingsDetails.ToList()[i].RxMasterTime;
                            ex.Message.ToString();
                        }                        
                        // TimeFormat is set before the write, so every stored row carries either
                        // the 12-hour string or the raw time from the catch.
                        objRxTimings.TimeFormat = timeFormat;
                        try
                        {
                            // A null or "" LanguageType becomes "" on the stored row and on the
                            // source item in the caller's list.
                            if (objRxTimingsDetails[i].LanguageType == null || objRxTimingsDetails[i].LanguageType.ToString() == "")
                            {
                                objRxTimingsDetails[i].LanguageType = "";
                                objRxTimings.LanguageType = objRxTimingsDetails[i].LanguageType.ToString();
                            }
                            else
                            {
                                objRxTimings.LanguageType = objRxTimingsDetails[i].LanguageType.ToString();
                            }
                        }
                        catch (Exception ex)
                        { 
                            ex.Message.ToString();
                        }

                        try
                        {
                            // The write blocks with Wait(). The method has no await, so the caller
                            // is held until every timing is written, and the task it receives is
                            // already complete.
                            App.Database.DBConnection().InsertAsync(objRxTimings).Wait();
                            status = true;
                        }
                        catch (Exception ex)
                        {
                            ex.Message.ToString();
                            try
                            {
                                App.Database.DBConnection().UpdateAsync(objRxTimings).Wait();
                                status = true;
                            }
                            catch (Exception exe)
                            {
                                exe.Message.ToString();
                                status = false;
                            }
                        }
                    }
                }
            }

            // The flag is the outcome of the last non-"Custom" item written, or false when there
            // was none.
            return status;
        }

        // RxTimings Get From DB
        public static Task<List<rxtimingmasters>> GetRxTimingsMasterDB()
        {
            Task<List<rxtimingmasters>> tasklist = null;
            try
            {
                // This returns every rxtimingmasters row, with both "System" and "Custom"
                // MasterType values mixed in.
                tasklist = App.Database.DBConnection().Table<rxtimingmasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // RxTimings Get From DB BY name
        public static Task<List<rxtimingmasters>> GetRxTimingsByName(string timingname)
        {
            Task<List<rxtimingmasters>> tasklist = null;
            try
            {
                // The name must equal the stored RxTimingName exactly. Rows written by
                // InsertRxTimingsMasters never have the name "Custom", because those items are
                // skipped.
                tasklist = App.Database.DBConnection().Table<rxtimingmasters>().Where(x => x.RxTimingName == timingname).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // RxTimings Get From DB BY Time
        public static Task<List<rxtimingmasters>> GetRxTimingsByTime(string timing)
        {
            Task<List<rxtimingmasters>> tasklist = null;
            try
            {
                // This compares against RxMasterTime in the "HH:mm" form it arrived in, not
                // against TimeFormat. "07:30" can match, but "07:30 AM" does not.
                tasklist = App.Database.DBConnection().Table<rxtimingmasters>().Where(x => x.RxMasterTime == timing).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // RxTimings Get From DB BY ID
        public static Task<List<rxtimingmasters>> GetRxTimingsByID(int rxtimeid)
        {
            Task<List<rxtimingmasters>> tasklist = null;
            try
            {
                // This filters on RxTimingId. Since RxTimingIdP got the same source value on
                // insert, rows from this class hold equal values in both columns.
                tasklist = App.Database.DBConnection().Table<rxtimingmasters>().Where(x => x.RxTimingId == rxtimeid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // UserRxTiming Master DB Insert 
        public static async Task<bool> InsertUserRxTimingsMasters(IList<ObjUserRxTimingsList> objUserrxtimingsDetails)
        {
            // status starts false and is reassigned for each user timing, so the return value
            // reflects the last item only.
            bool status = false;

            if (objUserrxtimingsDetails.Count > 0)
            {
                for (int i = 0; i < objUserrxtimingsDetails.Count; i++)
                {
                    // Every item becomes a new userrxtimingmasters row, with no name filter,
                    // unlike the system timing insert above.
                    userrxtimingmasters objUserRxTimings = new userrxtimingmasters();

                    objUserRxTimings.UserRxTimingsID = objUserrxtimingsDetails[i].UserRxTimingsID;
                    objUserRxTimings.UserID = objUserrxtimingsDetails[i].UserID;
                    objUserRxTimings.RefreshDateTime = objUserrxtimingsDetails[i].RefreshDateTime;
                    objUserRxTimings.RxTimingID = objUserrxtimingsDetails[i].RxTimingID;
                    objUserRxTimings.UserRxTimingName = objUserrxtimingsDetails[i].UserRxTimingName;
                    objUserRxTimings.UserRxTiming = objUserrxtimingsDetails[i].UserRxTiming;
                    objUserRxTimings.IsCustom = objUserrxtimingsDetails[i].IsCustom;
                    objUserRxTimings.RxTimingName = objUserrxtimingsDetails[i].RxTimingName;
                    objUserRxTimings.CreatedBy = objUserrxtimingsDetails[i].CreatedBy;
                    objUserRxTimings.UpdatedBy = objUserrxtimingsDetails[i].UpdatedBy;
                    objUserRxTimings.IsEdit = objUserrxtimingsDetails[i].IsEdit;
                    // MasterType is derived from IsCustom: "Custom" when true, "System" otherwise.
                    // It is not read from the input.
                    if (objUserrxtimingsDetails.ToList()[i].IsCustom)
                    {
                        objUserRxTimings.MasterType = "Custom";
                    }
                    else
                    {
                        objUserRxTimings.MasterType = "System";
                    }


                    // timeFormat is always replaced, either by the 12-hour string or, in the
                    // catch, by the raw UserRxTiming.
                    string timeFormat = "";
                    try
                    {
                        // UserRxTiming must be "HH:mm:ss", for example "18:20:00". A value without
                        // seconds, such as "18:20", throws and is handled by the catch.
                        DateTime dt = DateTime.ParseExact(objUserrxtimingsDetails[i].UserRxTiming, "HH:mm:ss", null);
                        string showstr = dt.ToString("HH:mm");
                        // UserTiming is set only after a successful parse. If ParseExact throws,
                        // this line is skipped and UserTiming keeps its default value.
                        objUserRxTimings.UserTiming = showstr;
                        // The "HH:mm" string is read back as a TimeSpan so that hours and minutes
                        // can be taken as integers for the 12-hour conversion.
                        TimeSpan parsedTime = TimeSpan.Parse(showstr);
                        int hours = parsedTime.Hours;
                        int Minutes = parsedTime.Minutes;
                        string AMPM = "AM";
                        // Midnight hour 0 becomes 12 AM. Noon stays 12 and takes PM, and hours
                        // above 12 drop by 12 and take PM.
                        if (hours == 0)
                        {
                            hours = 12;
                        }
                        else if ((hours == 12))
                        {
                            AMPM = "PM";
                        }
                        else if ((hours > 12))
                        {
                            hours = (hours - 12);
                            AMPM = "PM";
                        }


                        // "18:20:00" yields "06:20 PM", "00:05:00" yields "12:05 AM", and
                        // "12:45:00" yields "12:45 PM".
                        timeFormat = string.Format("{0}:{1} {2}", hours.ToString().PadLeft(2, '0'), Minutes.ToString().PadLeft(2, '0'), AMPM);
                    }
                    catch (Exception ex)
                    {
                        // On a parse failure, TimeFormat holds the original UserRxTiming text
                        // unchanged, and UserTiming was never assigned.
                        timeFormat = objUserrxtimingsDetails[i].UserRxTiming;
                        ex.Message.ToString();
                    }
                    objUserRxTimings.TimeFormat = timeFormat;
                    
                    try
                    {
                        // A missing or empty LanguageType is stored as "", and the input item is
                        // set to "" as well.
                        if (objUserrxtimingsDetails[i].LanguageType == null || objUserrxtimingsDetails[i].LanguageType.ToString() == "")
                        {
                            objUserrxtimingsDetails[i].LanguageType = "";
                            objUserRxTimings.LanguageType = objUserrxtimingsDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objUserRxTimings.LanguageType = objUserrxtimingsDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // The insert blocks via Wait(). Any wrapped exception leads to a blocking
                        // UpdateAsync of the same object, so the loop stays sequential.
                        App.Database.DBConnection().InsertAsync(objUserRxTimings).Wait();
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objUserRxTimings).Wait();
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // User RxTimings Get From DB BY User ID
        public static Task<List<userrxtimingmasters>> GetUserRxTimingsMasterDB(int userid)
        {
            Task<List<userrxtimingmasters>> tasklist = null;
            try
            {
                // Only rows whose UserID equals the argument are returned, so one user's timings
                // are kept apart from another's. An unknown ID yields an empty list.
                tasklist = App.Database.DBConnection().Table<userrxtimingmasters>().Where(x => x.UserID == userid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // User RxTimings Get From DB BY name
        public static Task<List<userrxtimingmasters>> GetUserRxTimingsByName(string name)
        {
            Task<List<userrxtimingmasters>> tasklist = null;
            try
            {
                // This matches UserRxTimingName exactly, not RxTimingName, which is a separate
                // column on the same row.
                tasklist = App.Database.DBConnection().Table<userrxtimingmasters>().Where(x => x.UserRxTimingName == name).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // User RxTimings Get From DB BY Time
        public static Task<List<userrxtimingmasters>> GetUserRxTimingsByTime(string time)
        {
            Task<List<userrxtimingmasters>> tasklist = null;
            try
            {
                // This compares the raw UserRxTiming string in its "HH:mm:ss" form. "18:20:00" can
                // match, while "18:20" or "06:20 PM" do not, because those live in UserTiming and
                // TimeFormat.
                tasklist = App.Database.DBConnection().Table<userrxtimingmasters>().Where(x => x.UserRxTiming == time).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // User RxTimings Get From DB BY ID
        public static Task<List<userrxtimingmasters>> GetUserRxTimingsByID(int usertimeid)
        {
            Task<List<userrxtimingmasters>> tasklist = null;
            try
            {
                // This filters on UserRxTimingsID, zero or more rows. System timing rows written
                // by InsertRxTimingsMasters sit in a different table, so their UserRxTimingsID of
                // 0 is not searched here.
                tasklist = App.Database.DBConnection().Table<userrxtimingmasters>().Where(x => x.UserRxTimingsID == usertimeid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Duration Master DB Insert 
        public static async Task<bool> InsertDurationMasters(IList<ObjDurationMasterList> objDurationetails)
        {
            // The method has no await, so it runs to completion before returning. The flag is the
            // last duration row's result.
            bool status = false;

            if (objDurationetails.Count > 0)
            {
                for (int i = 0; i < objDurationetails.Count; i++)
                {
                    durationmasterslist objDuration = new durationmasterslist();

                    objDuration.DurationId = objDurationetails[i].DurationId;
                    objDuration.DurationName = objDurationetails[i].DurationName;
                    objDuration.RefreshDateTime = objDurationetails[i].RefreshDateTime;
                    objDuration.NoOfDays = objDurationetails[i].NoOfDays;

                    try
                    {
                        // An empty or null LanguageType is written as "" to both the row and the
                        // caller's item.
                        if (objDurationetails[i].LanguageType == null || objDurationetails[i].LanguageType.ToString() == "")
                        {
                            objDurationetails[i].LanguageType = "";
                            objDuration.LanguageType = objDurationetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objDuration.LanguageType = objDurationetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // The blocking insert is retried as a blocking update when it throws. Only
                        // a failed update sets status false for this row.
                        App.Database.DBConnection().InsertAsync(objDuration).Wait();
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objDuration).Wait();
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Duration Get From DB
        public static Task<List<durationmasterslist>> GetDurationMasterDB()
        {
            Task<List<durationmasterslist>> tasklist = null;
            try
            {
                // This returns all duration rows. NoOfDays is returned exactly as it was stored,
                // with no conversion.
                tasklist = App.Database.DBConnection().Table<durationmasterslist>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Power Uom Master DB Insert 
        public static async Task<bool> InsertPowerUOMMasters(IList<ObjPowerUomMaster> objPowerUOMDetails)
        {
            // All writes here block with Wait(), so the returned task is already finished. Its
            // bool comes from the final power unit.
            bool status = false;

            if (objPowerUOMDetails.Count > 0)
            {
                for (int i = 0; i < objPowerUOMDetails.Count; i++)
                {

                    poweruommasters objPowerUOM = new poweruommasters();

                    objPowerUOM.PowerUomID = objPowerUOMDetails[i].PowerUomID;
                    objPowerUOM.RxTypeID = objPowerUOMDetails[i].RxTypeID;
                    objPowerUOM.RefreshDateTime = objPowerUOMDetails[i].RefreshDateTime;
                    objPowerUOM.PowerUomName = objPowerUOMDetails[i].PowerUomName;

                    try
                    {
                        // LanguageType is defaulted to "" when null or empty, on both the source
                        // item and the stored row.
                        if (objPowerUOMDetails[i].LanguageType == null || objPowerUOMDetails[i].LanguageType.ToString() == "")
                        {
                            objPowerUOMDetails[i].LanguageType = "";
                            objPowerUOM.LanguageType = objPowerUOMDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objPowerUOM.LanguageType = objPowerUOMDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // An insert failure falls back to UpdateAsync on the same poweruommasters
                        // object. The loop then continues with the next unit either way.
                        App.Database.DBConnection().InsertAsync(objPowerUOM).Wait();
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            App.Database.DBConnection().UpdateAsync(objPowerUOM).Wait();
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Poweruom unit Get From DB
        public static Task<List<poweruommasters>> GetPowerUOMMasterDB()
        {
            Task<List<poweruommasters>> tasklist = null;
            try
            {
                // This returns every power unit row across all RxTypeID values.
                tasklist = App.Database.DBConnection().Table<poweruommasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Power uom Get From DB BY Rx Type ID
        public static Task<List<poweruommasters>> GetPowerUOMMasterDBBYID(int rxtypeid)
        {
            Task<List<poweruommasters>> tasklist = null;
            try
            {
                // Only units whose RxTypeID equals the argument are returned. For example, passing
                // 2 returns the power units stored for RxTypeID 2, or an empty list if there are
                // none.
                tasklist = App.Database.DBConnection().Table<poweruommasters>().Where(x => x.RxTypeID == rxtypeid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Health Comment Master DB Insert 
        public static async Task<bool> InsertHealthCommentMasters(IList<ObjHealthCommentMasterList> objCommentDetails)
        {
            // This is awaited per row like the earlier masters. status is false for an empty list
            // and otherwise the outcome of the last comment written.
            bool status = false;

            if (objCommentDetails.Count > 0)
            {
                for (int i = 0; i < objCommentDetails.Count; i++)
                {

                    healthcommentmasters objuom = new healthcommentmasters();

                    objuom.HealthCommentMasterId = objCommentDetails[i].HealthCommentMasterId;
                    objuom.HealthCommentName = objCommentDetails[i].HealthCommentName;
                    objuom.RefreshDatetime = objCommentDetails[i].RefreshDatetime;

                    try
                    {
                        // A null or "" LanguageType becomes "" on the row and on the item in the
                        // caller's list.
                        if (objCommentDetails[i].LanguageType == null || objCommentDetails[i].LanguageType.ToString() == "")
                        {
                            objCommentDetails[i].LanguageType = "";
                            objuom.LanguageType = objCommentDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objuom.LanguageType = objCommentDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // If inserting the comment throws, the same object is sent to UpdateAsync.
                        // Only a second failure sets status false.
                        await App.Database.DBConnection().InsertAsync(objuom);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objuom);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Health Comment Master Get From DB 
        public static Task<List<healthcommentmasters>> GetHealthCommentMasterDB()
        {
            Task<List<healthcommentmasters>> tasklist = null;
            try
            {
                // This returns every health comment row through an unawaited task.
                tasklist = App.Database.DBConnection().Table<healthcommentmasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Health Comments Get From DB on the basis of ID
        public static Task<List<healthcommentmasters>> GetHealCommentMasterDBByID(int masterid)
        {
            Task<List<healthcommentmasters>> tasklist = null;
            try
            {
                // This filters on HealthCommentMasterId and returns a list, empty when the ID is
                // not stored.
                tasklist = App.Database.DBConnection().Table<healthcommentmasters>().Where(x=>x.HealthCommentMasterId == masterid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Uom Master DB Insert 
        public static async Task<bool> InsertUOMMasters(IList<ObjUOMMasterList> objUOMDetails)
        {
            // The unit rows are written in order, and the last one's outcome becomes the returned
            // flag.
            bool status = false;

            if (objUOMDetails.Count > 0)
            {
                for (int i = 0; i < objUOMDetails.Count; i++)
                {

                    // StandardUOM and ConversionFactor are copied unchanged; no conversion is
                    // calculated here. GroupOfUOMID links the unit to the group rows written by
                    // InsertGroupUOMMasters.
                    uommasters objuom = new uommasters();

                    objuom.GroupOfUOMID = objUOMDetails[i].GroupOfUOMID;
                    objuom.UOMSymbol = objUOMDetails[i].UOMSymbol;
                    objuom.UnitsOfMeasurementID = objUOMDetails[i].UnitsOfMeasurementID;
                    objuom.UnitsOfMeasurementName = objUOMDetails[i].UnitsOfMeasurementName;
                    objuom.RefreshDateTime = objUOMDetails[i].RefreshDateTime;
                    objuom.StandardUOM = objUOMDetails[i].StandardUOM;
                    objuom.ConversionFactor = objUOMDetails[i].ConversionFactor;

                    try
                    {
                        // LanguageType becomes "" when null or empty, and the input item is
                        // changed to match.
                        if (objUOMDetails[i].LanguageType == null || objUOMDetails[i].LanguageType.ToString() == "")
                        {
                            objUOMDetails[i].LanguageType = "";
                            objuom.LanguageType = objUOMDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objuom.LanguageType = objUOMDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // Each unit is inserted, or updated if the insert throws, before the next
                        // one is built.
                        await App.Database.DBConnection().InsertAsync(objuom);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objuom);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Uom Master Get From DB 
        public static Task<List<uommasters>> GetUomMasterDB()
        {
            Task<List<uommasters>> tasklist = null;
            try
            {
                // This returns every unit row from all groups in one unawaited query.
                tasklist = App.Database.DBConnection().Table<uommasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Uom Get From DB on the basis of Group ID
        public static Task<List<uommasters>> GetUomMasterDBByID(int uomid)
        {
            Task<List<uommasters>> tasklist = null;
            try
            {
                // The argument is matched against GroupOfUOMID, not UnitsOfMeasurementID. Passing
                // a group ID returns all units in that group; passing a unit's own ID matches only
                // if it happens to equal a group ID.
                tasklist = App.Database.DBConnection().Table<uommasters>().Where(x=>x.GroupOfUOMID == uomid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Group Uom Master DB Insert 
        public static async Task<bool> InsertGroupUOMMasters(IList<ObjGroupUOMMasterList> objGUOMDetails)
        {
            // Group rows go through the same loop. The flag returned belongs to the last group
            // written, or is false for an empty list.
            bool status = false;

            if (objGUOMDetails.Count > 0)
            {
                for (int i = 0; i < objGUOMDetails.Count; i++)
                {

                    // Groups are stored in the healthmasters table. Only the group ID, name,
                    // refresh time and LanguageType are set.
                    healthmasters objuom = new healthmasters();

                    objuom.GroupOfUOMID = objGUOMDetails[i].GroupOfUOMID;
                    objuom.RefreshDateTime = objGUOMDetails[i].RefreshDateTime;
                    objuom.GroupOfUOMName = objGUOMDetails[i].GroupOfUOMName;

                    try
                    {
                        // A missing or empty LanguageType is normalised to "" on the group row and
                        // written back to the source item.
                        if (objGUOMDetails[i].LanguageType == null || objGUOMDetails[i].LanguageType.ToString() == "")
                        {
                            objGUOMDetails[i].LanguageType = "";
                            objuom.LanguageType = objGUOMDetails[i].LanguageType.ToString();
                        }
                        else
                        {
                            objuom.LanguageType = objGUOMDetails[i].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                    }

                    try
                    {
                        // A throwing insert is followed by an update of the same healthmasters
                        // object, and the loop continues whatever the outcome.
                        await App.Database.DBConnection().InsertAsync(objuom);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objuom);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Group Uom Master Get From DB 
        public static Task<List<healthmasters>> GetGroupUomMasterDB()
        {
            Task<List<healthmasters>> tasklist = null;
            try
            {
                // This returns every healthmasters row, the groups written by
                // InsertGroupUOMMasters.
                tasklist = App.Database.DBConnection().Table<healthmasters>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Group Uom Get From DB on the basis of ID
        public static Task<List<healthmasters>> GetGUomMasterDBByID(int uomid)
        {
            Task<List<healthmasters>> tasklist = null;
            try
            {
                // This filters healthmasters on GroupOfUOMID. The same value passed to
                // GetUomMasterDBByID returns that group's units, so the two calls together give a
                // group and its members.
                tasklist = App.Database.DBConnection().Table<healthmasters>().Where(x=>x.GroupOfUOMID == uomid).ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return tasklist;
        }

        // Consumption Master DB Insert 
        public static async Task<bool> InsertConsumptionMasterAsync(IList<ObjConsumptionMasterList> objConsumptionDetails)
        {
            // The consumption rows use the awaited insert-or-update loop, and the last row decides
            // the bool.
            bool status = false;

            if (objConsumptionDetails.Count > 0)
            {
                for (int i = 0; i < objConsumptionDetails.Count; i++)
                {

                    consumptionmaster objconsumption = new consumptionmaster();

                    objconsumption.ConsumptionID = objConsumptionDetails[i].ConsumptionID;
                    objconsumption.ConsumptionName = objConsumptionDetails[i].ConsumptionName;
                    objconsumption.RefreshDateTime = objConsumptionDetails[i].RefreshDateTime;
                    try
                    {
                        if (objConsumptionDetails[0].LanguageType == null)
                        {
                            objConsumptionDetails[0].LanguageType = "";
                            objconsumption.LanguageType = "";
                        }
                        else
                        {
                            objconsumption.LanguageType = objConsumptionDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objconsumption.LanguageType = "";
                    }
                    
                    try
                    {
                        // An insert that throws becomes an update of the same consumptionmaster
                        // object; if that fails too, status is false until a later row succeeds.
                        await App.Database.DBConnection().InsertAsync(objconsumption);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objconsumption);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Consumption Get Details
        public static Task<List<consumptionmaster>> GetConsumptionMastersDb()
        {
            Task<List<consumptionmaster>> Tasklist = null;

            try
            {
                // This returns all consumption rows as a task, or null only if creating the query
                // throws.
                Tasklist = App.Database.DBConnection().Table<consumptionmaster>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Allergies Master DB Insert 
        public static async Task<bool> InsertAllergiesMasterAsync(IList<ObjAllergyMasterList> objAllergiesDetails)
        {
            // status is false for an empty list; otherwise it records the last allergy's outcome.
            bool status = false;

            if (objAllergiesDetails.Count > 0)
            {
                for (int i = 0; i < objAllergiesDetails.Count; i++)
                {
                    allergymaster objallergies = new allergymaster();

                    objallergies.AllergyId = objAllergiesDetails[i].AllergyId;
                    objallergies.AllergyName = objAllergiesDetails[i].AllergyName;
                    objallergies.RefreshDateTime = objAllergiesDetails[i].RefreshDateTime;

                    try
                    {
                        if (objAllergiesDetails[0].LanguageType == null)
                        {
                            objAllergiesDetails[0].LanguageType = "";
                            objallergies.LanguageType = "";
                        }
                        else
                        {
                            objallergies.LanguageType = objAllergiesDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objallergies.LanguageType = "";
                    }

                    try
                    {
                        // Each allergy is inserted, or updated when the insert throws, one at a
                        // time in list order.
                        await App.Database.DBConnection().InsertAsync(objallergies);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objallergies);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Allergies Get Details
        public static Task<List<allergymaster>> GetAllergiesMastersDb()
        {
            Task<List<allergymaster>> Tasklist = null;

            try
            {
                // This reads every allergymaster row in an unawaited task.
                Tasklist = App.Database.DBConnection().Table<allergymaster>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }

        // Severity Master DB Insert 
        public static async Task<bool> InsertSeverityMasterAsync(IList<ObjSeverityMasterList> objSeverityDetails)
        {
            // The returned flag reflects only the last severity row written.
            bool status = false;

            if (objSeverityDetails.Count > 0)
            {
                for (int i = 0; i < objSeverityDetails.Count; i++)
                {

                    severitymaster objseverity = new severitymaster();

                    objseverity.SeverityId = objSeverityDetails[i].SeverityId;
                    objseverity.SeverityName = objSeverityDetails[i].SeverityName;
                    objseverity.RefreshDateTime = objSeverityDetails[i].RefreshDateTime;
                    try
                    {
                        if (objSeverityDetails[0].LanguageType == null)
                        {
                            objSeverityDetails[0].LanguageType = "";
                            objseverity.LanguageType = "";
                        }
                        else
                        {
                            objseverity.LanguageType = objSeverityDetails[0].LanguageType.ToString();
                        }
                    }
                    catch (Exception ex)
                    { 
                        ex.Message.ToString();
                        objseverity.LanguageType = "";
                    }
                                        
                    try
                    {
                        // A failed insert leads to UpdateAsync on the same severitymaster object.
                        // Only a failing update sets status to false.
                        await App.Database.DBConnection().InsertAsync(objseverity);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            await App.Database.DBConnection().UpdateAsync(objseverity);
                            status = true;
                        }
                        catch (Exception exe)
                        {
                            exe.Message.ToString();
                            status = false;
                        }
                    }
                }
            }

            return status;
        }

        // Severity Get Details
        public static Task<List<severitymaster>> GetSeverityMastersDb()
        {
            Task<List<severitymaster>> Tasklist = null;

            try
            {
                // This returns all severity rows, unfiltered, as a task for the caller to await.
                Tasklist = App.Database.DBConnection().Table<severitymaster>().ToListAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Tasklist;
        }
    }
}

/*
 * Mirrors patientmedicineslist as a separate sqlite-net table with the same columns except isasrx,
 * so a row copies property by property and only isasrx is dropped. The class name becomes the
 * table name and every public get/set property becomes a column, including the local-purpose ones,
 * since none carries [Ignore].
 */
namespace ZenbeNo.Services.DataBase.Tables
{
    using SQLite;

    public class patientoldmedicineslist
    {
        /// <summary>
        /// Id has no AutoIncrement, so callers supply it and an unset Id is 0. Duplicate Ids fail
        /// on Insert, while InsertOrReplace keeps only the last row written.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        public int MyMedicineId { get; set; }

        public int UserId { get; set; }

        public string ModeOfType { get; set; }

        public int RxTypeId { get; set; }

        public int MedicineProductId { get; set; }

        public string MedicineName { get; set; }

        public string PowerValue { get; set; }

        public int PowerUomId { get; set; }

        public string PowerUomName { get; set; }

        public string Dosage { get; set; }

        public int DosageuomId { get; set; }

        public int Duration { get; set; }

        public string DurationUomName { get; set; }

        public int DurationUomId { get; set; }

        public int MedicineFrequencyId { get; set; }

        public string MedicineFrequencyName { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string LanguageType { get; set; }

        public string RefreshDateTime { get; set; }

        public string RxTypeName { get; set; }

        public string RxTypeSymbol { get; set; }

        public string DosageUOMname { get; set; }

        /// <summary>
        /// Start and end dates are strings, so SQL comparisons on them are textual and depend on
        /// the stored format.
        /// </summary>
        public string MedicineStartDate { get; set; }

        public bool IsSos { get; set; }

        public int MyRxRegularId { get; set; }

        public int ScheduleId { get; set; }

        public int MyRxSosId { get; set; }

        public string SosText { get; set; }

        public int StatusID { get; set; }

        public string MedicineStatusname { get; set; }

        public string StatusDateTime { get; set; }

        public int EntityTypeID { get; set; }

        public int IsCustom { get; set; }

        public string MedicineImageName { get; set; }

        public int ReasonID { get; set; }

        public string ReasonName { get; set; }

        public string MedicinePhotoThumbnailBytes { get; set; }

        public string LocalFilePath { get; set; }

        public string LargeImageFilePath { get; set; }

        public string Values { get; set; }

        public int SelectTop { get; set; }

        public string SourceImage { get; set; }

        public string DateFormat { get; set; }

        //local purpose

        public bool ischeck { get; set; }

        public bool IsEnabled { get; set; }

        public string Statusname { get; set; }

        public bool MedStatus { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsUpdated { get; set; }

        public bool MyRxIsDeleted { get; set; }

        public bool MyRxIsUpdated { get; set; }

        public string MedDates { get; set; }

        /// <summary>
        /// MedicineEndDate is last here rather than next to MedicineStartDate. sqlite-net matches
        /// columns by name, so this order does not affect queries or copying.
        /// </summary>
        public string MedicineEndDate { get; set; }
    }
}

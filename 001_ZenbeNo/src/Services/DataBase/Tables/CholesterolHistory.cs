/*
 * Maps one cholesterol observation to the sqlite-net table cholesterolhistory, holding the HDL,
 * LDL, triglyceride and total readings plus a separate range and colour code for each of the HDL,
 * LDL and TG parts.
 */
using System;
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class cholesterolhistory
    {
        [PrimaryKey]
        public int CholesterolInfoId { get; set; }

        public int UserId { get; set; }

        /// <summary>
        /// sqlite-net stores decimal properties in a float column, so these readings come back as
        /// double-precision values converted to decimal rather than exact decimals.
        /// </summary>
        public decimal HDLCholesterol { get; set; }

        public decimal LDlCholesterol { get; set; }

        public decimal TriglycerIdes { get; set; }

        public decimal TotaCholesterol { get; set; }

        public int CholesterolId { get; set; }

        public string CholesterolName { get; set; }

        public string Range { get; set; }

        public int CholesterolReadingID { get; set; }

        public string ColorCodes { get; set; }

        public string RefreshDateTime { get; set; }

        public string Languagetype { get; set; }

        /// <summary>
        /// The observation date is kept as text, so SQLite orders it by characters, which matches
        /// date order only when the stored format puts the year first.
        /// </summary>
        public string DateofObservation { get; set; }

        public int CreatedBy { get; set; }

        public int UpdatedBy { get; set; }

        public string Comments { get; set; }

        public int CholestorolHDLID { get; set; }

        public int CholestorolLDLID { get; set; }

        public int CholestorolTGID { get; set; }

        public string HDLRange { get; set; }

        public string HDLColorCodes { get; set; }

        public string LDLRange { get; set; }

        public string LDLColorCodes { get; set; }

        public string TGRange { get; set; }

        public string TGColorCodes { get; set; }

        public string DateFormat { get; set; }
    }
}

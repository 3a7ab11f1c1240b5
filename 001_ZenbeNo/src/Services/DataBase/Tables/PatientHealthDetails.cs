/*
 * sqlite-net row class for patienthealthdetails, keyed by BMIInfoID. Height and Weight are
 * strings, and each has its own unit ID, name and symbol. BMIValue is stored as given, because
 * this class calculates nothing and does not keep it in step with Height or Weight.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class patienthealthdetails
    {
        /// <summary>
        /// The caller must supply a unique BMIInfoID, since no AutoIncrement is declared.
        /// </summary>
        [PrimaryKey]
        public int BMIInfoID { get; set; }
        public int UserID { get; set; }
        public string Height { get; set; }
        public string Weight { get; set; }
        public int HeightUomId { get; set; }
        public int WeightUomId { get; set; }
        public string HeightUomName { get; set; }
        public string WeightUomName { get; set; }
        public decimal BMIValue { get; set; }
        public string DateOfMeasurement { get; set; }
        public string WeightCategory { get; set; }
        public string AssociatedHealthRisk { get; set; }
        public string HeightUomSymbol { get; set; }
        public string WeightUomSymbol { get; set; }
        public string ColourCodes { get; set; }
        public int CreatedBy { get; set; }
        public int UpdatedBy { get; set; }
        public string RefreshDateTime { get; set; }
        public string Languagetype { get; set; }
        public string Comments { get; set; }
        public string DateFormat { get; set; }
    }
}

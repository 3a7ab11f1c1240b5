/*
 * Holds values as plain get/set properties with no validation, conversion or logic, so any rule
 * about the data lives in the code that fills and reads an instance.
 */
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZenbeNo.XAML
{
    /// <summary>
    /// A new instance starts with every int at 0, every string at null and every TimeSpan at
    /// TimeSpan.Zero until a caller sets it.
    /// </summary>
    public class AddDetails
    {
        /// <summary>
        /// Because 0 is the default, an unset ID cannot be told apart from an ID that was set to 0.
        /// </summary>
        public int TypeID { get; set; }
        public string TypeTitle { get; set; }
        public int HsplID { get; set; }
        public string HsptlName { get; set; }
        public string HsptlNameText { get; set; }
        public string PhNumber { get; set; }
        public int CountryID { get; set; }
        public string CountryCode { get; set; }
       
        /// <summary>
        /// These day entries are strings rather than bools, so whatever text the caller stores is
        /// kept as is and nothing here interprets it.
        /// </summary>
        public string IsMonday { get; set; }
        public string IsTuesday { get; set; }
        public string Iswednesday { get; set; }
        public string IsThursday { get; set; }
        public string IsFriday { get; set; }
        public string IsSaturday { get; set; }
        public string IsSunday { get; set; }
      
        /// <summary>
        /// Each TimeSpan is independent: nothing checks that one value comes before another, and a
        /// TimeSpan may be negative or exceed 24 hours.
        /// </summary>
        public TimeSpan tpic_frmtimemo { get; set; } 
        public TimeSpan tpic_totimemo { get; set; }
        public TimeSpan tpic_frmtimetu { get; set; }
        public TimeSpan tpic_totimetu { get; set; }
        public TimeSpan tpic_totimewe { get; set; }
        public TimeSpan tpic_frmtimewe { get; set; }
        public TimeSpan tpic_frmtimethur { get; set; }
        public TimeSpan tpic_totimethur { get; set; }
        public TimeSpan tpic_frmtimefri { get; set; }
        public TimeSpan tpic_totimefri { get; set; }
        public TimeSpan tpic_frmtimesat { get; set; }
        public TimeSpan tpic_totimesat { get; set; }
        public TimeSpan tpic_frmtimesun { get; set; }
        public TimeSpan tpic_totimesun { get; set; }


        /// <summary>
        /// This second set of TimeSpan properties has the same zero default and is likewise
        /// unchecked.
        /// </summary>
        public TimeSpan tpic_frmtimeAd_M { get; set; }
        public TimeSpan tpic_totimeAd_M { get; set; }
        public TimeSpan tpic_frmtimeAd_Tu { get; set; }
        public TimeSpan tpic_totimeAd_Tu { get; set; }
        public TimeSpan tpic_frmtimeAd_W { get; set; }
        public TimeSpan tpic_totimeAd_W { get; set; }
        public TimeSpan tpic_frmtimeAd_Th { get; set; }
        public TimeSpan tpic_totimeAd_Th { get; set; }
        public TimeSpan tpic_frmtimeAd_Fr { get; set; }
        public TimeSpan tpic_totimeAd_Fr { get; set; }
        public TimeSpan tpic_frmtimeAd_Sa { get; set; }
        public TimeSpan tpic_totimeAd_Sa { get; set; }
        public TimeSpan tpic_frmtimeAd_Su { get; set; }
        public TimeSpan tpic_totimeAd_Su { get; set; }

        /// <summary>
        /// These four TimeSpan properties also default to zero and have no checks.
        /// </summary>
        public TimeSpan tpic_frmtime { get; set; }
        public TimeSpan tpic_totime { get; set; }
        public TimeSpan tpic_frmtimeex { get; set; }
        public TimeSpan tpic_totimeex { get; set; }

    }
}

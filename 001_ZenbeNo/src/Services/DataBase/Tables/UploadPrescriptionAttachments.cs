/*
 * Maps a prescription attachment row to the sqlite-net table uploadprescriptionattachments,
 * holding thumbnail and large image data as strings alongside local file paths and created and
 * updated stamps.
 */
using SQLite;

namespace ZenbeNo.Services.DataBase.Tables
{
    public class uploadprescriptionattachments
    {
        [PrimaryKey]
        public int prescriptionattachmentid { get; set; }

        public int prescriptionid { get; set; }

        public int medicineid { get; set; }

        public int userid { get; set; }

        public string prescriptionthumbnailbytes { get; set; }

        public string prescriptionimagename { get; set; }

        public string largephotobytes { get; set; }

        public bool flag { get; set; }

        public string createddate { get; set; }

        public string lastupdated { get; set; }

        public int createdby { get; set; }

        public int updatedby { get; set; }

        /// <summary>
        /// isonline is text rather than bool, so callers must agree on which string values they
        /// store.
        /// </summary>
        public string isonline { get; set; }

        public string refreshdatetime { get; set; }
        public string photolargelocalfilepath { get; set; }

        public string PhotolocalPath { get; set; }

        public string Caption { get; set; }
    }
}

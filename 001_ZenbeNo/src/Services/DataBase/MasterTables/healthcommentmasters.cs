using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Health Comment Details Master Collect It self Sql
    /// </summary>
    public class healthcommentmasters
    {
        /// <summary>
        /// Gets or sets the health comment master I.
        /// </summary>
        /// <value>The health comment master I.</value>
        [PrimaryKey]
        public int HealthCommentMasterId { get; set; }

        /// <summary>
        /// Gets or sets the name of the health comment.
        /// </summary>
        /// <value>The name of the health comment.</value>
        public string HealthCommentName { get; set; }

        /// <summary>
        /// Gets or sets the type of the language.
        /// </summary>
        /// <value>The type of the language.</value>
        public string LanguageType { get; set; }

        /// <summary>
        /// Gets or sets the refresh datetime.
        /// </summary>
        /// <value>The refresh datetime.</value>
        public string RefreshDatetime { get; set; }

    }
}

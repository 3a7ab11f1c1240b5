using SQLite;
namespace ZenbeNo.Services.DataBase.MasterTables
{
    /// <summary>
    /// For Social Network Details In SQLite DataBase
    /// </summary>
    public class socialnetworkmasters
    {
        /// <summary>
        /// Gets or sets the social network I.
        /// </summary>
        /// <value>The social network I.</value>
        [PrimaryKey]
        public int SocialNetworkID { get; set; }

        /// <summary>
        /// Gets or sets the name of the social network.
        /// </summary>
        /// <value>The name of the social network.</value>
        public string SocialNetworkName { get; set; }

        /// <summary>
        /// Gets or sets the social network path.
        /// </summary>
        /// <value>The social network path.</value>
        public string SocialNetworkPath { get; set; }

        /// <summary>
        /// Gets or sets the refresh datetime.
        /// </summary>
        /// <value>The refresh datetime.</value>
        public string RefreshDatetime { get; set; }
    }
}

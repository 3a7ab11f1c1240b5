/*
 * Holds one social-network row from the web API. The refresh property is spelled RefreshDatetime,
 * with a lowercase t.
 */
namespace ZenbeNo.Models.WebAPIModelsAsync
{
    public class ObjSocialNetworkMasterList
    {
        public int SocialNetworkID { get; set; }
        public string SocialNetworkName { get; set; }
        public string SocialNetworkPath { get; set; }
        public string RefreshDatetime { get; set; }
    }
}

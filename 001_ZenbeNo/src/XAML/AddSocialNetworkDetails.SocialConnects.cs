/*
 * Builds a JSON array of the logged-in doctor's Facebook, LinkedIn and Twitter links from the
 * page's three entry fields. SaveSocialNetworks first loads the stored profile, the social network
 * master list and the doctor's saved social network rows. It then takes one of three paths: saved
 * rows exist, the profile holds a link but no rows exist, or the profile holds no link at all.
 * Each path puts at most one JObject per network into its own JArray and appends those arrays,
 * Facebook then LinkedIn then Twitter, to the shared JarrSocialConnects field. The caller gets a
 * success flag and reads the built payload from that field.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Services;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class AddSocialNetworkDetails : ContentPage
    {
        /// <summary>
        /// Returns true once JarrSocialConnects has been rebuilt for the logged-in doctor. It
        /// returns false in two cases: when LoginDoctorID is 0 or less, which leaves the array as
        /// it was, and when any step throws, which empties the array. Entries for saved rows reuse
        /// their DoctorSocialConnectsID, and new links go out with ID 0. The method also overwrites
        /// the page fields ProfileDetails, SocailNetFromDb and DoctorSocialNetwork, and may
        /// overwrite the Jobj fields and FBID, LinkID and TwitID, so code reading those afterwards
        /// sees this run's values.
        /// </summary>
        public async Task<bool> SaveSocialNetworks()
        {
            // Becomes true only as the last statement of each of the three building branches, so
            // it stays false on the not-logged-in path and in the catch.
            bool insertstatus = false;
            try
            {
                // Both lookups run first because every branch reads ProfileDetails[0] and the
                // master list. An empty profile list makes ProfileDetails[0] throw, and the catch
                // turns that into a false result.
                ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
                SocailNetFromDb = await MasterDBServices.GetSocialNetworkDetails();

                // NetworkID is shared by all three networks and changes only on a master-list name
                // match or a fallback. A network whose name is missing from a non-empty master
                // list therefore reuses whatever an earlier network left here, starting at 0.
                int NetworkID = 0;

                // Without a logged-in doctor nothing is built: JarrSocialConnects keeps its
                // previous contents and the method returns false.
                if (ApiConstants.LoginDoctorID > 0)
                {
                    // Only this doctor's saved rows are fetched, and their count picks between the
                    // first two branches below.
                    DoctorSocialNetwork = await DoctorinfoDBServices.GetDocSociDetails(ApiConstants.LoginDoctorID);
                    // Resetting the array here keeps the result from mixing in entries from an
                    // earlier call. Each per-network array holds at most one object and is
                    // appended in a fixed order at the end of its branch.
                    JarrSocialConnects = new JArray();
                    JArray jarrfacebook = new JArray();
                    JArray jarrtwitter = new JArray();
                    JArray jarrlinkdin = new JArray();

                    // True when at least one stored profile URL, with trailing spaces trimmed, is
                    // neither empty nor the text "null". && binds tighter than ||, so each
                    // network's three checks form one group. A null URL throws in TrimEnd and ends
                    // in the catch. Example: FacebookUrl "" and TwitterUrl "null" with LinkedinUrl
                    // "abc" takes this branch.
                    if (ProfileDetails[0].FacebookUrl.TrimEnd(' ') != "" && ProfileDetails[0].FacebookUrl.TrimEnd(' ') != null && ProfileDetails[0].FacebookUrl.TrimEnd(' ') != "null" || ProfileDetails[0].TwitterUrl.TrimEnd(' ') != "" && ProfileDetails[0].TwitterUrl.TrimEnd(' ') != null && ProfileDetails[0].TwitterUrl.TrimEnd(' ') != "null" || ProfileDetails[0].LinkedinUrl.TrimEnd(' ') != "" && ProfileDetails[0].LinkedinUrl.TrimEnd(' ') != null && ProfileDetails[0].LinkedinUrl.TrimEnd(' ') != "null")
                    {
                        // Saved rows exist. For each network, a matching saved row is updated;
                        // without one, a new entry is added only if the entry text is not blank.
                        if (DoctorSocialNetwork.Count > 0)
                        {
                            // Only persisted rows with a non-zero DoctorSocialConnectsID count.
                            // The name match is exact and case-sensitive, so a row named
                            // "Facebook" is not found here. If several rows match, the first one
                            // is used.
                            List<doctorsocialnetworks> FBid = DoctorSocialNetwork.Where(x => x.DoctorSocialConnectsID != 0 && x.SocialNetworkName == "facebook").ToList();
                            // Reset even when no object ends up built, so the field does not carry
                            // a Facebook entry from an earlier call.
                            Jobjfacebook = new JObject();

                            if (FBid.Count > 0)
                            {
                                // For a saved row, its ID and network values are reused so the
                                // entry points at that record. The Url comes from the entry field,
                                // so a cleared field is sent as an empty Url rather than dropped.
                                FBID = FBid[0].DoctorSocialConnectsID;
                                // The saved row holds SocialNetworkID as a string, so the JSON
                                // value here is a string, while new entries below carry a number.
                                string _NetworkID = FBid[0].SocialNetworkID;
                                Jobjfacebook = new JObject();
                                Jobjfacebook.Add("DoctorSocialConnectsID", FBID);
                                Jobjfacebook.Add("DoctorID", ApiConstants.LoginDoctorID);
                                Jobjfacebook.Add("SocialNetworkID", _NetworkID);
                                Jobjfacebook.Add("SocialNetworkName", FBid[0].SocialNetworkName);
                                // TrimEnd(' ') removes only trailing spaces; leading spaces, tabs
                                // and newlines stay in the Url.
                                Jobjfacebook.Add("Url", cent_fburl.Text.TrimEnd(' '));
                                // The logged-in doctor is written as both creator and updater,
                                // whether the entry is new or already saved.
                                Jobjfacebook.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                Jobjfacebook.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                jarrfacebook.Add(Jobjfacebook);
                            }
                            else
                            {

                                // With no saved Facebook row, a new entry is added only when the
                                // text has something besides trailing spaces. A null Text throws
                                // here and ends in the catch.
                                if (cent_fburl.Text.TrimEnd(' ') != "")
                                {
                                    if (cent_fburl.Text.Length > 0)
                                    {
                                        string networkName = "facebook";

                                        // The network ID comes from the master row whose name
                                        // exactly equals "facebook". The loop does not break, so
                                        // the last match wins. With an empty master list, the
                                        // fixed fallback 1 is used instead.
                                        if (SocailNetFromDb.Count > 0)
                                        {
                                            foreach (socialnetworkmasters item in SocailNetFromDb)
                                            {
                                                if (networkName == item.SocialNetworkName)
                                                {
                                                    FBID = 0;
                                                    NetworkID = item.SocialNetworkID;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            FBID = 0;
                                            NetworkID = 1;
                                        }

                                        Jobjfacebook = new JObject();
                                        // FBID is reset to 0 only by a master-name match or the
                                        // empty-list fallback. If neither happens, FBID keeps the
                                        // value it held before, possibly from an earlier call.
                                        Jobjfacebook.Add("DoctorSocialConnectsID", FBID);
                                        Jobjfacebook.Add("DoctorID", ApiConstants.LoginDoctorID);
                                        Jobjfacebook.Add("SocialNetworkID", NetworkID);
                                        Jobjfacebook.Add("SocialNetworkName", "facebook");
                                        Jobjfacebook.Add("Url", cent_fburl.Text.TrimEnd(' '));
                                        Jobjfacebook.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                        Jobjfacebook.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                        jarrfacebook.Add(Jobjfacebook);
                                    }
                                }
                            }


                            // Appended first, so Facebook always comes before LinkedIn and Twitter
                            // in the payload.
                            for (int i = 0; i < jarrfacebook.Count; i++)
                            {
                                JarrSocialConnects.Add(jarrfacebook[i]);
                            }

                            // Same pattern as Facebook, matched on the exact name "Linkedin".
                            List<doctorsocialnetworks> Linkid = DoctorSocialNetwork.Where(x => x.DoctorSocialConnectsID != 0 && x.SocialNetworkName == "Linkedin").ToList();
                            Jobjlinkedin = new JObject();
                            if (Linkid.Count > 0)
                            {
                                LinkID = Linkid[0].DoctorSocialConnectsID;
                                // As with Facebook, the saved ID is a string, so it is serialised
                                // as a JSON string.
                                string _NetworkID = Linkid[0].SocialNetworkID;
                                Jobjlinkedin = new JObject();
                                Jobjlinkedin.Add("DoctorSocialConnectsID", LinkID);
                                Jobjlinkedin.Add("DoctorID", ApiConstants.LoginDoctorID);
                                Jobjlinkedin.Add("SocialNetworkID", _NetworkID);
                                Jobjlinkedin.Add("SocialNetworkName", Linkid[0].SocialNetworkName);
                                // Uses the LinkedIn entry's current text, which may be empty when
                                // the field was cleared.
                                Jobjlinkedin.Add("Url", cent_linkurl.Text.TrimEnd(' '));
                                Jobjlinkedin.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                Jobjlinkedin.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                jarrlinkdin.Add(Jobjlinkedin);
                            }
                            else
                            {

                                // Text that is blank after trimming trailing spaces means no new
                                // LinkedIn entry is added.
                                if (cent_linkurl.Text.TrimEnd(' ') != "")
                                {
                                    if (cent_linkurl.Text.Length > 0)
                                    {
                                        string networkName = "Linkedin";

                                        // Last exact match on "Linkedin" wins; if no name matches,
                                        // NetworkID keeps the value left by the Facebook block.
                                        if (SocailNetFromDb.Count > 0)
                                        {
                                            foreach (socialnetworkmasters item in SocailNetFromDb)
                                            {
                                                if (networkName == item.SocialNetworkName)
                                                {
                                                    LinkID = 0;
                                                    NetworkID = item.SocialNetworkID;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            LinkID = 0;
                                            // Fallback ID used only when the master list is empty.
                                            NetworkID = 2;
                                        }

                                        Jobjlinkedin = new JObject();
                                        Jobjlinkedin.Add("DoctorSocialConnectsID", LinkID);
                                        Jobjlinkedin.Add("DoctorID", ApiConstants.LoginDoctorID);
                                        Jobjlinkedin.Add("SocialNetworkID", NetworkID);
                                        Jobjlinkedin.Add("SocialNetworkName", "Linkedin");
                                        Jobjlinkedin.Add("Url", cent_linkurl.Text.TrimEnd(' '));
                                        Jobjlinkedin.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                        Jobjlinkedin.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                        jarrlinkdin.Add(Jobjlinkedin);
                                    }
                                }
                            }

                            // Appended after Facebook and before Twitter.
                            for (int i = 0; i < jarrlinkdin.Count; i++)
                            {
                                JarrSocialConnects.Add(jarrlinkdin[i]);
                            }

                            // Twitter is handled last and matched on the exact name "Twitter".
                            List<doctorsocialnetworks> Twid = DoctorSocialNetwork.Where(x => x.DoctorSocialConnectsID != 0 && x.SocialNetworkName == "Twitter").ToList();
                            Jobjtwitter = new JObject();
                            if (Twid.Count > 0)
                            {
                                TwitID = Twid[0].DoctorSocialConnectsID;
                                // The string-typed saved ID again yields a JSON string value.
                                string _NetworkID = Twid[0].SocialNetworkID;
                                Jobjtwitter = new JObject();
                                Jobjtwitter.Add("DoctorSocialConnectsID", TwitID);
                                Jobjtwitter.Add("DoctorID", ApiConstants.LoginDoctorID);
                                Jobjtwitter.Add("SocialNetworkID", _NetworkID);
                                Jobjtwitter.Add("SocialNetworkName", Twid[0].SocialNetworkName);
                                Jobjtwitter.Add("Url", cent_twiurl.Text.TrimEnd(' '));
                                Jobjtwitter.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                Jobjtwitter.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                jarrtwitter.Add(Jobjtwitter);
                            }
                            else
                            {

                                // Text that is blank after trimming trailing spaces means no new
                                // Twitter entry is added.
                                if (cent_twiurl.Text.TrimEnd(' ') != "")
                                {
                                    if (cent_twiurl.Text.Length > 0)
                                    {
                                        string networkName = "Twitter";

                                        // Last exact match on "Twitter" wins; if no name matches,
                                        // NetworkID carries over from the earlier blocks.
                                        if (SocailNetFromDb.Count > 0)
                                        {
                                            foreach (socialnetworkmasters item in SocailNetFromDb)
                                            {
                                                if (networkName == item.SocialNetworkName)
                                                {
                                                    TwitID = 0;
                                                    NetworkID = item.SocialNetworkID;
                                                }
                                            }
                                        }
                                        else
                                        {

                                            TwitID = 0;
                                            // Fallback ID used only when the master list is empty.
                                            NetworkID = 3;
                                        }

                                        Jobjtwitter = new JObject();
                                        Jobjtwitter.Add("DoctorSocialConnectsID", TwitID);
                                        Jobjtwitter.Add("DoctorID", ApiConstants.LoginDoctorID);
                                        Jobjtwitter.Add("SocialNetworkID", NetworkID);
                                        Jobjtwitter.Add("SocialNetworkName", "Twitter");
                                        Jobjtwitter.Add("Url", cent_twiurl.Text.TrimEnd(' '));
                                        Jobjtwitter.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                        Jobjtwitter.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                        jarrtwitter.Add(Jobjtwitter);
                                    }
                                }
                            }
                            // Twitter goes last in the payload.
                            for (int i = 0; i < jarrtwitter.Count; i++)
                            {
                                JarrSocialConnects.Add(jarrtwitter[i]);
                            }

                            // Reports success even when nothing was added. Example: a doctor with
                            // saved rows but none matching the three names, and all fields blank,
                            // gets an empty array and true.
                            insertstatus = true;
                        }
                        else
                        {
                            //Facebook
                            if (cent_fburl.Text == null || cent_fburl.Text.TrimEnd(' ') == "null" || cent_fburl.Text.TrimEnd(' ').Contains(" ").ToString() == "")
                            {
                                // Clears the field when its text is null or the literal "null",
                                // and builds no Facebook entry.
                                cent_fburl.Text = "";
                                FBID = 0;
                            }
                            else
                            {
                                // Space-only text also reaches here. Because its Length is above
                                // 0, it is sent with an empty Url: "  " gives Url "". An empty
                                // string "" is skipped by the Length check.
                                string Contains = cent_fburl.Text.Contains(" ").ToString();
                                if (Contains != "" && cent_fburl.Text.Length > 0)
                                {
                                    string networkName = "facebook";

                                    if (SocailNetFromDb.Count > 0)
                                    {
                                        foreach (socialnetworkmasters item in SocailNetFromDb)
                                        {
                                            if (networkName == item.SocialNetworkName)
                                            {
                                                // No saved rows exist in this branch, so every entry
                                                // is new and carries ID 0.
                                                FBID = 0;
                                                NetworkID = item.SocialNetworkID;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        FBID = 0;
                                        // Fallback used only when the master list is empty.
                                        NetworkID = 1;
                                    }
                                    Jobjfacebook = new JObject();
                                    Jobjfacebook.Add("DoctorSocialConnectsID", FBID);
                                    Jobjfacebook.Add("DoctorID", ApiConstants.LoginDoctorID);
                                    Jobjfacebook.Add("SocialNetworkID", NetworkID);
                                    Jobjfacebook.Add("SocialNetworkName", "facebook");
                                    Jobjfacebook.Add("Url", cent_fburl.Text.TrimEnd(' '));
                                    Jobjfacebook.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                    Jobjfacebook.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                    // Held in its own array until all three networks are
                                    // processed, then appended in the fixed order.
                                    jarrfacebook.Add(Jobjfacebook);
                                }
                            }



                            //Linkedin
                            string lindinemptycheek = cent_linkurl.Text.TrimEnd(' ').Contains(" ").ToString();
                            // Unlike Facebook, LinkedIn is cleared when its text is blank after
                            // trimming trailing spaces. The TrimEnd call just above runs before
                            // the null test, so a null Text throws and ends in the catch.
                            if (lindinemptycheek == "null" || cent_linkurl.Text == null || cent_linkurl.Text.TrimEnd(' ') == "")
                            {
                                cent_linkurl.Text = "";
                                LinkID = 0;
                            }
                            else
                            {
                                string Contains = cent_linkurl.Text.Contains(" ").ToString();
                                // Any text left after the blank check becomes a new LinkedIn entry
                                // with ID 0.
                                if (Contains != "" && cent_linkurl.Text.Length > 0)
                                {
                                    string networkName = "Linkedin";

                                    if (SocailNetFromDb.Count > 0)
                                    {
                                        foreach (socialnetworkmasters item in SocailNetFromDb)
                                        {
                                            if (networkName == item.SocialNetworkName)
                                            {
                                                LinkID = 0;
                                                // Last exact match on "Linkedin" wins; without one,
                                                // NetworkID keeps its earlier value.
                                                NetworkID = item.SocialNetworkID;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        LinkID = 0;
                                        // Fallback used only when the master list is empty.
                                        NetworkID = 2;
                                    }
                                    Jobjlinkedin = new JObject();
                                    Jobjlinkedin.Add("DoctorSocialConnectsID", LinkID);
                                    Jobjlinkedin.Add("DoctorID", ApiConstants.LoginDoctorID);
                                    Jobjlinkedin.Add("SocialNetworkID", NetworkID);
                                    Jobjlinkedin.Add("SocialNetworkName", "Linkedin");
                                    Jobjlinkedin.Add("Url", cent_linkurl.Text.TrimEnd(' '));
                                    Jobjlinkedin.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                    Jobjlinkedin.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                    jarrlinkdin.Add(Jobjlinkedin);
                                }
                            }


                            //Twitter
                            string twiempycheek = cent_twiurl.Text.TrimEnd(' ').Contains(" ").ToString();
                            // Twitter is cleared under the same rule as LinkedIn: text blank after
                            // trimming. A null Text throws on the line above and ends in the
                            // catch.
                            if (twiempycheek == "null" || cent_twiurl.Text == null || cent_twiurl.Text.TrimEnd(' ') == "")
                            {
                                cent_twiurl.Text = "";
                                TwitID = 0;
                            }
                            else
                            {
                                string Contains = cent_twiurl.Text.Contains(" ").ToString();
                                // Any remaining text becomes a new Twitter entry with ID 0.
                                if (Contains != "" && cent_twiurl.Text.Length > 0)
                                {
                                    string networkName = "Twitter";

                                    if (SocailNetFromDb.Count > 0)
                                    {
                                        foreach (socialnetworkmasters item in SocailNetFromDb)
                                        {
                                            if (networkName == item.SocialNetworkName)
                                            {
                                                TwitID = 0;
                                                // Last exact match on "Twitter" wins; without one,
                                                // NetworkID carries over from the LinkedIn or
                                                // Facebook step.
                                                NetworkID = item.SocialNetworkID;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TwitID = 0;
                                        // Fallback used only when the master list is empty.
                                        NetworkID = 3;
                                    }
                                    Jobjtwitter = new JObject();
                                    Jobjtwitter.Add("DoctorSocialConnectsID", TwitID);
                                    Jobjtwitter.Add("DoctorID", ApiConstants.LoginDoctorID);
                                    Jobjtwitter.Add("SocialNetworkID", NetworkID);
                                    Jobjtwitter.Add("SocialNetworkName", "Twitter");
                                    Jobjtwitter.Add("Url", cent_twiurl.Text.TrimEnd(' '));
                                    Jobjtwitter.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                    Jobjtwitter.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                    jarrtwitter.Add(Jobjtwitter);
                                }
                            }



                            // All three arrays are appended only here, in Facebook, LinkedIn,
                            // Twitter order.
                            for (int i = 0; i < jarrfacebook.Count; i++)
                            {
                                JarrSocialConnects.Add(jarrfacebook[i]);
                            }
                            for (int i = 0; i < jarrlinkdin.Count; i++)
                            {
                                JarrSocialConnects.Add(jarrlinkdin[i]);
                            }
                            for (int i = 0; i < jarrtwitter.Count; i++)
                            {
                                JarrSocialConnects.Add(jarrtwitter[i]);
                            }

                            // Set after the appends, whether zero or three entries were built.
                            insertstatus = true;
                        }

                    }
                    else
                    {
                        // No stored profile URL. The entry checks match the branch above, plus
                        // each network is added only while its stored profile URL is empty or
                        // "null".
                        if (cent_fburl.Text == null || cent_fburl.Text.TrimEnd(' ') == "null" || cent_fburl.Text.TrimEnd(' ').Contains(" ").ToString() == "")
                        {
                            cent_fburl.Text = "";
                            FBID = 0;
                        }
                        else
                        {

                            // FacebookUrl is compared here without trimming, although reaching
                            // this branch already means its trimmed value is empty or "null". A
                            // stored value made only of spaces therefore skips the Facebook entry.
                            if (ProfileDetails[0].FacebookUrl == "" || ProfileDetails[0].FacebookUrl == null || ProfileDetails[0].FacebookUrl == "null")
                            {
                                string Contains = cent_fburl.Text.Contains(" ").ToString();
                                // Every entry built in this branch is new, so it carries ID 0 and
                                // a master-list or fallback network ID.
                                if (Contains != "" && cent_fburl.Text.Length > 0)
                                {
                                    string networkName = "facebook";

                                    if (SocailNetFromDb.Count > 0)
                                    {
                                        foreach (socialnetworkmasters item in SocailNetFromDb)
                                        {
                                            if (networkName == item.SocialNetworkName)
                                            {
                                                FBID = 0;
                                                // Last exact match on "facebook" wins.
                                                NetworkID = item.SocialNetworkID;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        FBID = 0;
                                        // Fallback used only when the master list is empty.
                                        NetworkID = 1;
                                    }
                                    Jobjfacebook = new JObject();
                                    Jobjfacebook.Add("DoctorSocialConnectsID", FBID);
                                    Jobjfacebook.Add("DoctorID", ApiConstants.LoginDoctorID);
                                    Jobjfacebook.Add("SocialNetworkID", NetworkID);
                                    Jobjfacebook.Add("SocialNetworkName", "facebook");
                                    Jobjfacebook.Add("Url", cent_fburl.Text.TrimEnd(' '));
                                    Jobjfacebook.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                    Jobjfacebook.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                    jarrfacebook.Add(Jobjfacebook);
                                }

                            }
                        }





                        // The TrimEnd here runs before the null test on the next line, so a null
                        // LinkedIn Text throws and ends in the catch.
                        string Containslink = cent_linkurl.Text.TrimEnd(' ').Contains(" ").ToString();
                        // Blank LinkedIn text after trimming clears the field. Unlike Facebook,
                        // the profile test below uses the trimmed stored URL, so a stored value of
                        // only spaces still lets the entry through.
                        if (Containslink == "null" || cent_linkurl.Text == null || cent_linkurl.Text.TrimEnd(' ') == "")
                        {
                            cent_linkurl.Text = "";
                            LinkID = 0;
                        }
                        else if (ProfileDetails[0].LinkedinUrl.TrimEnd(' ') == "" || ProfileDetails[0].LinkedinUrl.TrimEnd(' ') == null || ProfileDetails[0].LinkedinUrl.TrimEnd(' ') == "null")
                        {
                            // Only non-empty entry text reaches the build, since blank text was
                            // cleared above.
                            string Contains = cent_linkurl.Text.Contains(" ").ToString();
                            if (Contains != "" && cent_linkurl.Text.Length > 0)
                            {
                                string networkName = "Linkedin";
                                if (SocailNetFromDb.Count > 0)
                                {
                                    foreach (socialnetworkmasters item in SocailNetFromDb)
                                    {
                                        if (networkName == item.SocialNetworkName)
                                        {
                                            LinkID = 0;
                                            // Last exact match on "Linkedin" wins; without one,
                                            // NetworkID keeps its earlier value.
                                            NetworkID = item.SocialNetworkID;
                                        }
                                    }
                                }
                                else
                                {
                                    LinkID = 0;
                                    // Fallback used only when the master list is empty.
                                    NetworkID = 2;
                                }
                                Jobjlinkedin = new JObject();
                                Jobjlinkedin.Add("DoctorSocialConnectsID", LinkID);
                                Jobjlinkedin.Add("DoctorID", ApiConstants.LoginDoctorID);
                                Jobjlinkedin.Add("SocialNetworkID", NetworkID);
                                Jobjlinkedin.Add("SocialNetworkName", "Linkedin");
                                Jobjlinkedin.Add("Url", cent_linkurl.Text.TrimEnd(' '));
                                Jobjlinkedin.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                Jobjlinkedin.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                jarrlinkdin.Add(Jobjlinkedin);

                            }
                        }

                        // As with LinkedIn, a null Twitter Text throws in this TrimEnd before the
                        // null test below is reached.
                        string Containstwiter = cent_twiurl.Text.TrimEnd(' ').Contains(" ").ToString();
                        // Blank Twitter text after trimming clears the field. The profile test
                        // below again uses the trimmed stored URL.
                        if (Containstwiter == "null" || cent_twiurl.Text == null || cent_twiurl.Text.TrimEnd(' ') == "")
                        {
                            cent_twiurl.Text = "";
                            TwitID = 0;
                        }
                        else if (ProfileDetails[0].TwitterUrl.TrimEnd(' ') == "" || ProfileDetails[0].TwitterUrl.TrimEnd(' ') == null || ProfileDetails[0].TwitterUrl.TrimEnd(' ') == "null")
                        {
                            // Only non-empty entry text reaches the build.
                            string Contains = cent_twiurl.Text.Contains(" ").ToString();
                            if (Contains != "" && cent_twiurl.Text.Length > 0)
                            {
                                string networkName = "Twitter";
                                if (SocailNetFromDb.Count > 0)
                                {
                                    foreach (socialnetworkmasters item in SocailNetFromDb)
                                    {
                                        if (networkName == item.SocialNetworkName)
                                        {
                                            TwitID = 0;
                                            // Last exact match on "Twitter" wins; without one,
                                            // NetworkID carries over.
                                            NetworkID = item.SocialNetworkID;
                                        }
                                    }
                                }
                                else
                                {
                                    TwitID = 0;
                                    // Fallback used only when the master list is empty.
                                    NetworkID = 3;
                                }
                                Jobjtwitter = new JObject();
                                Jobjtwitter.Add("DoctorSocialConnectsID", TwitID);
                                Jobjtwitter.Add("DoctorID", ApiConstants.LoginDoctorID);
                                Jobjtwitter.Add("SocialNetworkID", NetworkID);
                                Jobjtwitter.Add("SocialNetworkName", "Twitter");
                                Jobjtwitter.Add("Url", cent_twiurl.Text.TrimEnd(' '));
                                Jobjtwitter.Add("CreatedBy", ApiConstants.LoginDoctorID);
                                Jobjtwitter.Add("UpdatedBy", ApiConstants.LoginDoctorID);
                                jarrtwitter.Add(Jobjtwitter);

                            }
                        }

                        // Same fixed order as the other branches: Facebook, LinkedIn, Twitter.
                        for (int i = 0; i < jarrfacebook.Count; i++)
                        {
                            JarrSocialConnects.Add(jarrfacebook[i]);
                        }
                        for (int i = 0; i < jarrlinkdin.Count; i++)
                        {
                            JarrSocialConnects.Add(jarrlinkdin[i]);
                        }
                        for (int i = 0; i < jarrtwitter.Count; i++)
                        {
                            JarrSocialConnects.Add(jarrtwitter[i]);
                        }

                        // Reports success even when all three fields were blank and the array is
                        // empty.
                        insertstatus = true;

                    }
                }
            }
            catch (Exception ex)
            {
                // The message is kept only in a local variable. Failure is reported through the
                // false result and an emptied array, so callers never read a partly built payload.
                string inst = ex.Message.ToString();
                JarrSocialConnects = new JArray();
            }
            // True only when one of the three branches ran to its end without throwing.
            return insertstatus;
        }
    }
}

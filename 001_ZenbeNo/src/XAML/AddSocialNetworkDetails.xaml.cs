/*
 * Builds the page that views, edits or adds the logged-in doctor's Facebook, LinkedIn and Twitter
 * links. The constructor takes a mode string. "View" shows read-only labels, "Edit" shows entries
 * prefilled from the local database, and any other value leaves both panels as the XAML sets them.
 * A stored social-network row is treated as Facebook, LinkedIn or Twitter only when its Url equals
 * that column in one of the local profile rows. Save runs SaveSocialNetworkDetails only if at
 * least one entry holds text. Cancel asks for confirmation when any entry is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddSocialNetworkDetails : ContentPage
    {
        /// <summary>
        /// DoctorSocialConnectsID values of the rows matched in Edit mode. Each stays 0 when no row
        /// matched.
        /// </summary>
        public int LinkID;
        public int TwitID;
        public int FBID;

        /// <summary>
        /// Master list of social networks that GetSocialNetMasterFromDB appends to. It is created
        /// in the constructor, before OnAppearing fills it.
        /// </summary>
        public ObservableCollection<MasterDataModel> SocialNetMastersList { get; set; }

        public List<socialnetworkmasters> SocailNetFromDb = new List<socialnetworkmasters>();
        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        private List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        private WebAPICommonResponse Response = new WebAPICommonResponse();
        private List<doctorsocialnetworks> DoctorSocialNetwork = new List<doctorsocialnetworks>();
        private DoctorDetailsModel objDoctorDetails = new DoctorDetailsModel();

        /// <summary>
        /// Urls copied from the matched rows in Edit mode. Each is an empty string when no row
        /// matched.
        /// </summary>
        public string FBURL = "";
        public string LinkURL = "";
        public string TwitterURL = "";

        /// <summary>
        /// JarrSocialConnects is the array that SaveSocialNetworkDetails sends under
        /// objDoctorSocialConnectsList.
        /// </summary>
        public JArray JarrSocialConnects = new JArray();
        public JObject Jobjfacebook = new JObject();
        public JObject Jobjlinkedin = new JObject();
        public JObject Jobjtwitter = new JObject();

        /// <summary>
        /// IsNavigation must be set before the mode branches read it. The loaders called in those
        /// branches are async void, so the constructor returns before their database reads finish,
        /// and the labels or entries are filled in afterwards.
        /// </summary>
        public AddSocialNetworkDetails(string name)
        {
            InitializeComponent();
            BindingContext = this;
            IsNavigation = name;
            SocialNetMastersList = new ObservableCollection<MasterDataModel>();

            if (IsNavigation == "View")
            {
                st_viewnetwork.IsVisible = true;
                st_addnetwork.IsVisible = false;
                GetDoctorNetworkDetailsDb();
                btn_delte.IsVisible = true;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;
                lbl_cancel.IsVisible = false;
                btn_addnew.IsVisible = false;
            }
            else if (IsNavigation == "Edit")
            {
                st_viewnetwork.IsVisible = false;
                st_addnetwork.IsVisible = true;
                GetDoctorNetworkDetails();
                btn_delte.IsVisible = false;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;
                lbl_cancel.IsVisible = true;
                btn_addnew.IsVisible = true;
            }

            // Tapping the cancel label goes through the same confirm-then-close path as the
            // hardware Back button.
            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += (s, e) =>
            {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(cancelTap);
        }

        /// <summary>
        /// Fills the view labels from the stored rows. For example, if a profile row's LinkedinUrl
        /// is "a" and a stored row's Url is "a", view_linkurlname shows "a". When several rows
        /// match, the first one wins. When none match, the label is left untouched, as is every
        /// label when no doctor is logged in.
        /// </summary>
        public async void GetDoctorNetworkDetailsDb()
        {
            ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ApiConstants.LoginDoctorID > 0)
            {
                DoctorSocialNetwork = await DoctorinfoDBServices.GetDocSociDetails(ApiConstants.LoginDoctorID);
                if (DoctorSocialNetwork.Count > 0)
                {
                    var facebookLinks = DoctorSocialNetwork.Where(x => ProfileDetails.Any(y => y.FacebookUrl == x.Url)).ToList();
                    if (facebookLinks.Count > 0)
                    {
                        view_fburlname.Text = facebookLinks[0].Url;
                    }

                    var linkedinLinks = DoctorSocialNetwork.Where(x => ProfileDetails.Any(y => y.LinkedinUrl == x.Url)).ToList();
                    if (linkedinLinks.Count > 0)
                    {
                        view_linkurlname.Text = linkedinLinks[0].Url;
                    }

                    var twitterLinks = DoctorSocialNetwork.Where(x => ProfileDetails.Any(y => y.TwitterUrl == x.Url)).ToList();
                    if (twitterLinks.Count > 0)
                    {
                        view_twiurlname.Text = twitterLinks[0].Url;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same matching as GetDoctorNetworkDetailsDb but fills the edit entries. It also
        /// records each match's Url and DoctorSocialConnectsID in the page fields. With no stored
        /// rows the loop body never runs, so the entries and ids keep their earlier values.
        /// </summary>
        public async void GetDoctorNetworkDetails()
        {
            ProfileDetails = await DoctorinfoDBServices.GetDoctorProfileDetails();
            if (ApiConstants.LoginDoctorID > 0)
            {
                DoctorSocialNetwork = await DoctorinfoDBServices.GetDocSociDetails(ApiConstants.LoginDoctorID);
                for (int i = 0; i < DoctorSocialNetwork.Count; i++)
                {
                    var facebookLinks = DoctorSocialNetwork.Where(x => ProfileDetails.Any(y => y.FacebookUrl == x.Url)).ToList();
                    if (facebookLinks.Count > 0)
                    {
                        cent_fburl.Text = facebookLinks[0].Url;
                        FBURL = facebookLinks[0].Url;
                        FBID = facebookLinks[0].DoctorSocialConnectsID;
                    }

                    var linkedinLinks = DoctorSocialNetwork.Where(x => ProfileDetails.Any(y => y.LinkedinUrl == x.Url)).ToList();
                    if (linkedinLinks.Count > 0)
                    {
                        cent_linkurl.Text = linkedinLinks[0].Url;
                        LinkID = linkedinLinks[0].DoctorSocialConnectsID;
                        LinkURL = linkedinLinks[0].Url;
                    }

                    var twitterLinks = DoctorSocialNetwork.Where(x => ProfileDetails.Any(y => y.TwitterUrl == x.Url)).ToList();
                    if (twitterLinks.Count > 0)
                    {
                        cent_twiurl.Text = twitterLinks[0].Url;
                        TwitID = twitterLinks[0].DoctorSocialConnectsID;
                        TwitterURL = twitterLinks[0].Url;
                    }
                }
            }
        }

        /// <summary>
        /// Disables lbl_cancel while deciding. It is enabled again only if the user answers no,
        /// because yes closes the page. When all three entries are null or empty, the page closes
        /// without asking.
        /// </summary>
        public async void GoToBackPage()
        {
            lbl_cancel.IsEnabled = false;
            if (!string.IsNullOrEmpty(cent_fburl.Text) || !string.IsNullOrEmpty(cent_linkurl.Text) || !string.IsNullOrEmpty(cent_twiurl.Text))
            {
                if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                {
                    GotoDoctorPage();
                }
                else
                {
                    lbl_cancel.IsEnabled = true;
                }
            }
            else
            {
                GotoDoctorPage();
            }
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            GoToBackPage();
        }

        /// <summary>
        /// Adds one MasterDataModel per stored master row, copying SocialNetworkID to ID and
        /// SocialNetworkName to Title. The existing items of SocialNetMastersList are kept, and new
        /// ones are appended after them.
        /// </summary>
        public async void GetSocialNetMasterFromDB()
        {
            SocailNetFromDb = await MasterDBServices.GetSocialNetworkDetails();
            foreach (var network in SocailNetFromDb)
            {
                var item = new MasterDataModel();
                item.ID = network.SocialNetworkID;
                item.Title = network.SocialNetworkName;
                SocialNetMastersList.Add(item);
            }
        }

        /// <summary>
        /// Starts filling the list from the local database, then asks the API for master changes
        /// since the refresh record selected with id 114. A non-empty answer moves that record's
        /// RefreshDateTime to the first returned row's value, inserts the rows and appends from the
        /// database again. It returns the insert result. Exceptions inside the try blocks are
        /// swallowed and leave the result false, and when offline an alert is shown.
        /// </summary>
        public async Task<bool> GetSocialNetworkMasters()
        {
            List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(114);
            bool InsertStatus = false;
            // Called without await, so the local read and the API request below run alongside each
            // other.
            GetSocialNetMasterFromDB();
            try
            {
                string url = ApiConstants.GetSocialNetworkMaster;
                var request = new JObject();
                request.Add("SocialNetworkID", 0);
                request.Add("LanguageType", "English");
                request.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);

                if (CheckInternet.IsConnecttoNET())
                {
                    AllMasterDataModel SocialDetailsApi = await MasterApiServices.GetAllMasterDataAsyncSta(request, url);
                    try
                    {
                        if (SocialDetailsApi.objSocialNetworkMasterList.Count > 0)
                        {
                            await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                            {
                                ID = ObjLastRefresh[0].ID,
                                ApiName = ObjLastRefresh[0].ApiName,
                                RefreshDateTime = SocialDetailsApi.objSocialNetworkMasterList[0].RefreshDatetime
                            });
                            InsertStatus = await MasterDBServices.InsertSocialNetworkAsync(SocialDetailsApi.objSocialNetworkMasterList);
                            GetSocialNetMasterFromDB();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception)
            {
            }
            return InsertStatus;
        }

        /// <summary>
        /// Switches the open page to edit mode in place. The entries keep whatever text they
        /// already had, because no loader runs here. IsNavigation becomes "Edit", which later title
        /// selection in OnAppearing reads.
        /// </summary>
        private void OnEditClicked(object sender, EventArgs e)
        {
            IsNavigation = "Edit";
            st_addnetwork.IsVisible = true;
            btn_addnew.IsVisible = true;
            lbl_cancel.IsVisible = true;
            btn_edit.IsVisible = false;
            btn_close.IsVisible = false;
            st_viewnetwork.IsVisible = false;
        }

        /// <summary>
        /// An entry counts as filled only when it is non-empty and not the literal text "null". For
        /// example, entries of "null", "" and "" leave all three flags false, so only the alert is
        /// shown, while "x", "" and "" starts the save. Neither call here is awaited.
        /// </summary>
        private void OnSaveClicked(object sender, EventArgs args)
        {
            bool hasFacebook = !string.IsNullOrEmpty(cent_fburl.Text) && cent_fburl.Text != "null";
            bool hasLinkedin = !string.IsNullOrEmpty(cent_linkurl.Text) && cent_linkurl.Text != "null";
            bool hasTwitter = !string.IsNullOrEmpty(cent_twiurl.Text) && cent_twiurl.Text != "null";

            if (hasFacebook || hasLinkedin || hasTwitter)
            {
                SaveSocialNetworkDetails();
            }
            else
            {
                DisplayAlert(AppResources.alert, AppResources.plsadayonurlalert, AppResources.ok);
            }
        }
    }
}

/*
 * Shows the logged-in doctor's profile and lets the user open each section's rows or its add and
 * edit pages. The constructor binds the page to itself and then starts the profile, experience,
 * hospital, contact and address loads, while DoctorsView starts the specialization, assistant,
 * social network, qualification and practice loads. The assistant, contact and address loaders
 * read rows for ApiConstants.LoginDoctorID from the local database, sort them newest-ID-first,
 * size and fill their ListView, and attach a selection handler. Tapping a row opens its detail
 * page modally with the row's ID and "View". The add and edit links open pages for a new or edited
 * entry. Exceptions are caught and discarded throughout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    //The members of DoctorProfile that its parts use and no part holds: the constructor that callers use, the page's fields,
    //the assistant, contact and address list loaders, the view-mode rebind, and the add links of the profile's sections
    //(the parts hold only the "more" links, which open the detail pages to view), and the links to the pages that no part opens.
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// These are static, so their values are shared by every DoctorProfile instance and stay
        /// set after a page is closed.
        /// </summary>
        public static string IsPrivacy = "false";
        public static string Result_Latitude = "";
        public static string Result_Longitude = "";
        public static string GooglePlaceId = "";
        public static bool IsEditLocation = false;
        bool isBusy, isStatus;
        public int SpecializationID;
        public string SpecializationName = "";
        public byte[] ProfileBytes;
        public JArray JarrSocialConnects = new JArray();
        WebAPICommonResponse Response = new WebAPICommonResponse();
        DoctorDetailsModel ObjDoctorDetails = new DoctorDetailsModel();
        public ObservableCollection<MasterDataModel> SpecializationMastersList = new ObservableCollection<MasterDataModel>();
        /// <summary>
        /// These lists hold the rows from the latest load; each loader replaces its list as a whole
        /// instead of adding to it.
        /// </summary>
        List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        List<doctorplaceofpractice> PracticeDetails = new List<doctorplaceofpractice>();
        List<doctorplaceofpracticedays> PracticeDaysDetails = new List<doctorplaceofpracticedays>();
        List<doctorqualificationdetails> QualificationDetails = new List<doctorqualificationdetails>();
        List<doctorspecializationdetails> SpecializationDetails = new List<doctorspecializationdetails>();
        List<doctorexperiencedetails> ExperienceDetails = new List<doctorexperiencedetails>();
        List<doctorhospassocdetails> HospitalDetails = new List<doctorhospassocdetails>();
        List<doctorsocialnetworks> SocialNetDetails = new List<doctorsocialnetworks>();
        List<doctorassitantdetails> AssitantDetails = new List<doctorassitantdetails>();
        List<doctorcontactdetails> ContactDetails = new List<doctorcontactdetails>();
        List<doctoraddressdetails> AddressDetails = new List<doctoraddressdetails>();

        /// <summary>
        /// BindingContext is set to the page before any load starts, so bindings resolve against
        /// this page's members. The shown loaders are async void, so the constructor returns before
        /// their lists are filled, and the lists fill in later.
        /// </summary>
        public DoctorProfile()
        {
            InitializeComponent();
            BindingContext = this;
            GetProfileDetails();
            GetExperienceDetailsfromDB();
            GetHospitalDetailsfromDB();
            GetContactDetailsfromDB();
            GetAddressDetailsfromDB();
        }

        /// <summary>
        /// These sections are not loaded by the constructor, so their lists stay empty until this
        /// method runs.
        /// </summary>
        public void DoctorsView()
        {
            GetSpecializationDetailsfromDB();
            GetAssitantDetailsfromDB();
            GetDoctorNetworkDetailsDb();
            GetQualificationDetailsfromDB();
            GetPlaceofPracticeDetailsfromDB();
        }

        /// <summary>
        /// Being async void, this cannot be awaited, and no exception reaches the caller. When
        /// LoginDoctorID is zero or less, nothing is read and the list keeps its earlier rows and
        /// height.
        /// </summary>
        public async void GetAssitantDetailsfromDB()
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    AssitantDetails = await DoctorinfoDBServices.GetDoctorAssitantDetails(ApiConstants.LoginDoctorID);
                    // Sorting by AssistantID descending puts the highest ID first, e.g. IDs 3, 7,
                    // 5 show as 7, 5, 3.
                    AssitantDetails = AssitantDetails.OrderByDescending(x => x.AssistantID).ToList();
                    // Each row takes 60 plus 10, so 70 units: 3 rows give 3*60 + 3*10 = 210, and
                    // an empty result gives a height of 0, which hides the list.
                    lv_assitantList.HeightRequest = (AssitantDetails.Count * 60) + (AssitantDetails.Count * 10);
                    lv_assitantList.ItemsSource = AssitantDetails;
                    // Removing the handler before adding it keeps one subscription when the loader
                    // runs more than once, so a tap opens one page instead of several. Removing a
                    // handler that is not attached does nothing.
                    lv_assitantList.ItemSelected -= AssitantList_ItemSelected;
                    lv_assitantList.ItemSelected += AssitantList_ItemSelected;
                }
            }
            catch (Exception ex)
            {
                // The error is dropped, so a failed read leaves the list as it was with no message
                // to the user.
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the tapped assistant row in "View" mode on a new modal navigation stack, with no
        /// animation.
        /// </summary>
        void AssitantList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorassitantdetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.AssistantID;
                var type = "View";
                // The push is not awaited, so the selection is cleared while the page is still
                // opening.
                Navigation.PushModalAsync(new NavigationPage(new AddDocAssitantDetails(itemid, type)), false);

                // Setting SelectedItem to null raises ItemSelected again with a null item, which
                // the null check above ignores. Clearing it lets the same row be tapped again.
                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Works like the assistant loader, but for contact rows: it checks the login ID, sorts by
        /// DoctorContactDetailsID descending, sets 70 units per row, and keeps one handler.
        /// </summary>
        public async void GetContactDetailsfromDB()
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    ContactDetails = await DoctorinfoDBServices.GetDoctorContactDetails(ApiConstants.LoginDoctorID);
                    ContactDetails = ContactDetails.OrderByDescending(x => x.DoctorContactDetailsID).ToList();
                    lv_contactList.HeightRequest = (ContactDetails.Count * 60) + (ContactDetails.Count * 10);
                    lv_contactList.ItemsSource = ContactDetails;
                    lv_contactList.ItemSelected -= ContactList_ItemSelected;
                    lv_contactList.ItemSelected += ContactList_ItemSelected;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the tapped contact row by its DoctorContactDetailsID in "View" mode, then clears
        /// the selection so the row can be tapped again.
        /// </summary>
        void ContactList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctorcontactdetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.DoctorContactDetailsID;
                var type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddContactDetails(itemid, type)), false);

                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Works like the assistant loader, but for address rows, sorted by DoctorAddressID
        /// descending. Two rows give a height of 140.
        /// </summary>
        public async void GetAddressDetailsfromDB()
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    AddressDetails = await DoctorinfoDBServices.GetDoctorAddressDetails(ApiConstants.LoginDoctorID);
                    AddressDetails = AddressDetails.OrderByDescending(x => x.DoctorAddressID).ToList();
                    lv_addressList.HeightRequest = (AddressDetails.Count * 60) + (AddressDetails.Count * 10);
                    lv_addressList.ItemsSource = AddressDetails;
                    lv_addressList.ItemSelected -= AddressList_ItemSelected;
                    lv_addressList.ItemSelected += AddressList_ItemSelected;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the tapped address row by its DoctorAddressID in "View" mode, then clears the
        /// selection so the row can be tapped again.
        /// </summary>
        void AddressList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as ZenbeNo.Services.DataBase.Tables.doctoraddressdetails;
            if (e.SelectedItem != null)
            {
                var itemid = item.DoctorAddressID;
                var type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddAddressDetails(itemid, type)), false);

                try
                {
                    ((ListView)sender).SelectedItem = null;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Each add handler passes ID 0 and an empty page string, where a row tap passes a real row
        /// ID and "View". The push is not awaited, so only errors thrown while the page is being
        /// built are caught here.
        /// </summary>
        void OnPracticeAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddPlaceofPracticeDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the qualification page with ID 0 and an empty page string.
        /// </summary>
        void OnQualiAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddQualificationDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the specialization page with ID 0 and an empty page string.
        /// </summary>
        void OnSpeciAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddSpecializationDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the same assistant page that row taps use, but with ID 0 and an empty string
        /// instead of a row ID and "View".
        /// </summary>
        void OnAssitantAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddDocAssitantDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the experience page with ID 0 and an empty page string.
        /// </summary>
        void OnExperienceAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddExperienceDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the hospital page with ID 0 and an empty page string.
        /// </summary>
        void OnHospitalAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddHospitalDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the same contact page that row taps use, but with ID 0 and an empty page string.
        /// </summary>
        void OnContactAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddContactDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the same address page that row taps use, but with ID 0 and an empty page string.
        /// </summary>
        void OnAddressAddClick(object sender, EventArgs e)
        {
            try
            {
                int WIntID = 0;
                string strPage = "";
                Navigation.PushModalAsync(new NavigationPage(new AddAddressDetails(WIntID, strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// The social network page takes only a page string, here "Edit", and no row ID.
        /// </summary>
        void OnSocialEditClick(object sender, EventArgs e)
        {
            try
            {
                string strPage = "Edit";
                Navigation.PushModalAsync(new NavigationPage(new AddSocialNetworkDetails(strPage)), false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
    }
}

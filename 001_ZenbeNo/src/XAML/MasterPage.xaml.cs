/*
 * A master-detail page that, once built, loads the stored doctor login records into shared static
 * lists and runs a connectivity check when any records exist. It also asks for confirmation before
 * closing the app when back is pressed. The constructor initializes the XAML first, binds the page
 * to itself, and then starts the login load without waiting for it.
 */
using System;
using System.Collections.Generic;
using ZenbeNo.Models.WebAPIModelsAsync;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Utils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Resx;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBInterfaces;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        /// <summary>
        /// Any code can read these public static lists, and GetLoginDetails replaces this one with
        /// whatever the database call returns.
        /// </summary>
        public static List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        public static DoctorDetailsModel ObjDoctorDetails = new DoctorDetailsModel();
        public static List<doctorprofiledetails> ProfileDetails = new List<doctorprofiledetails>();
        public static List<doctorcontactdetails> ContactDetails = new List<doctorcontactdetails>();
        public static List<doctorexperiencedetails> ExperienceDetails = new List<doctorexperiencedetails>();
        public static List<doctorhospassocdetails> HospitalDetails = new List<doctorhospassocdetails>();
        public static List<doctoraddressdetails> AddressDetails = new List<doctoraddressdetails>();
        public static List<doctorqualificationdetails> QualificationDetails = new List<doctorqualificationdetails>();
        public static List<doctorspecializationdetails> SpecializationDetails = new List<doctorspecializationdetails>();
        public static List<doctorsocialnetworks> SocialNetDetails = new List<doctorsocialnetworks>();
        public static List<doctorassitantdetails> AssitantDetails = new List<doctorassitantdetails>();
        public static List<doctorplaceofpractice> DoctorPracticeDetails = new List<doctorplaceofpractice>();
        public static List<doctorplaceofpracticedays> DoctorPracticeDaysList = new List<doctorplaceofpracticedays>();
        public MasterPage()
        {
            InitializeComponent();
            BindingContext = this;
            // Because GetLoginDetails is async void, the constructor returns before the login
            // records have loaded.
            GetLoginDetails();
        }
        public async void GetLoginDetails()
        { 
            try
            {
                // The result may be null, which is why the next line checks for null before
                // counting.
                LoginDetails = await DoctorinfoDBServices.GetDoctorLoginDetails();
                if(LoginDetails!=null && LoginDetails.Count > 0)
                {
                        // The connectivity check runs only when at least one login record exists,
                        // and its result is not used here.
                        CheckInternet.IsConnecttoNET();
                }
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // An override must return at once, so the awaited dialog runs in a lambda sent to the
            // main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert(AppResources.alert,AppResources.appexitmsg, AppResources.yes, AppResources.no))
                {
                    // Confirming the dialog on other platforms does nothing.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        ApiConstants.DoctorProfileRefresh = 0;
                        ApiConstants.DoctorDBRefresh = 0;
                        DependencyService.Get<IAndroidToast>().CloseApp();
                    }
                }
            });
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop or
            // close the page.
            return true;
        }
    }
}

/*
 * Code-behind for the doctor's main page: holds the page-wide lists and server response objects
 * that the partial-class files fill, lays the page out for phone or tablet, and builds the
 * toolbar. The constructor binds the page to itself, reshapes the layout by device idiom and ends
 * by calling GotoMasterPage. Each toolbar builder clears ToolbarItems and adds a fresh set. Taps
 * on those items lead to the patient dashboard, profile, logout or notifications list, and icon
 * paths are picked per platform.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using ZenbeNo.Models;
using System.Net.Http;
using PCLStorage;
using Plugin.Messaging;
using ZenbeNo.Services.DataBase.Tables;
using Newtonsoft.Json;
using System.Globalization;
using System.Windows.Input;
using System.Net.Http.Headers;
using ZenbeNo.Models.WebAPIModelsAsync;
using Plugin.Connectivity;
using ZenbeNo.Services.DataBase.MasterTables;
using ImageCircle.Forms.Plugin.Abstractions;
namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {

        /// <summary>
        /// Patient rows bound to lv_patientsList; the store loaders replace this list on each load
        /// instead of changing it in place.
        /// </summary>
        public List<patientslist> PatientsList = new List<patientslist>();
        /// <summary>
        /// Subset of PatientsList with ConnectionStatusID 1, used for the active-connections count
        /// in the header.
        /// </summary>
        List<patientslist> PatientsListO = new List<patientslist>();
       
        public List<threadslist> ThreadList = new List<threadslist>();

        ThreadDetailsModel ThreadDetails= new ThreadDetailsModel();
                
        AllMasterDataModel SocialDetailsApi = new AllMasterDataModel();
        /// <summary>
        /// Last patient response from the server, overwritten on each sync in GetPatientRefList.
        /// </summary>
        PatientDetailsModel PatientDetailsApi = new PatientDetailsModel();
        WebAPICommonResponse Response = new WebAPICommonResponse();

        public ObservableCollection<MasterDataModel> SocialNetMastersList { get; set; }

        List<patientslist> PatientsListDB = new List<patientslist>();

        GetNotifyListresponse NotifyListResponseApi= new GetNotifyListresponse();

        public static readonly Easing SpringIn = Easing.SpringIn;

        /// <summary>
        /// isBusy and isStatus are raised while the patient list loads and cleared on every exit
        /// from the loaders; their changes are announced under the IsBusy name.
        /// </summary>
        public bool isBusy = false;

        private bool isStatus = false;

        public List<socialnetworkmasters> SocailNetFromDb = new List<socialnetworkmasters>();

        private Command loadTweetsCommand;

        /// <summary>
        /// Builds the page from XAML, then adjusts it by device idiom; GotoMasterPage runs only
        /// after the layout changes below.
        /// </summary>
        public MasterPageDetail()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against the page's own members.
            BindingContext = this;
            // Created here so the property is non-null before InitializeLabels and GotoMasterPage
            // run.
            SocialNetMastersList = new ObservableCollection<MasterDataModel>();
            InitializeLabels();

            // On tablets the whole main stack is moved into a ScrollView with both scroll bars
            // hidden, so the page scrolls as one piece.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
               Content = new ScrollView
                {
                    Content = st_mainstack,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Never
                };
            }
            
            // Tablets place the list and detail areas side by side; phones stack them and let each
            // list and frame fill the remaining height.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                st_listdetails.Orientation = StackOrientation.Horizontal;
            }
            else
            {
                st_listdetails.Orientation = StackOrientation.Vertical;
                st_listdetails.VerticalOptions = LayoutOptions.FillAndExpand;

                fra_patientlist1.VerticalOptions = LayoutOptions.FillAndExpand;
                lv_patientsList.VerticalOptions = LayoutOptions.FillAndExpand;
                lv_InActPatientList.VerticalOptions = LayoutOptions.FillAndExpand;
                lv_searchpatiList.VerticalOptions = LayoutOptions.FillAndExpand;

                lv_ActiveList.VerticalOptions = LayoutOptions.FillAndExpand;
                lv_InActiveList.VerticalOptions = LayoutOptions.FillAndExpand;
                fra_DiscussionlistAc.VerticalOptions = LayoutOptions.FillAndExpand;

            }

            GotoMasterPage();

        }

        /// <summary>
        /// Builds three secondary items in priority order: the doctor's name in upper case (opens
        /// the profile), a page-title icon (opens the patient dashboard) and logout. objprofile
        /// must not be null, since its DoctorFullName is read. Calling it again replaces the items
        /// instead of adding to them.
        /// </summary>
        public async void PhoneToolbarV(doctorprofiledetails objprofile)
        {
            ToolbarItems.Clear();
            ToolbarItem objProfile = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,


            };

            ToolbarItem objPagetitle = new ToolbarItem()
            {
                Priority = 1,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objlogout = new ToolbarItem()
            {
                Priority = 2,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };



            // Android and iOS use bare image names, UWP and WPF need the Assets/ prefix; other
            // platforms get no icons.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                string defimageResourcName = "default_white.png";
                string logoutResourcName = "logout_white.png";

                objlogout.Icon = (FileImageSource)logoutResourcName;
                objPagetitle.Icon = (FileImageSource)defimageResourcName;

            }

            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                string defimageResourcName = "Assets/default_white.png";
                string logoutResourcName = "Assets/logout_white.png";

                objlogout.Icon = (FileImageSource)logoutResourcName;
                objPagetitle.Icon = (FileImageSource)defimageResourcName;

            }

            objPagetitle.Clicked += (s, e) =>
            {

                GotoPatientDashboard();

            };
           

            objlogout.Clicked += (s, e) =>
            {
                OnLogout();
            };


            // ToUpper uses the current culture's casing rules, so the name follows the device
            // locale.
            objProfile.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(objprofile.DoctorFullName);

            objProfile.Clicked += (s, e) =>
            {
                GotoProfile();
            };



            ToolbarItems.Add(objProfile);
            ToolbarItems.Add(objPagetitle);
            ToolbarItems.Add(objlogout);
        }

        /// <summary>
        /// Variant that adds five secondary items in this order: name, an empty bell slot, an empty
        /// back slot, page title and logout. The bell and back slots have no text, icon or handler.
        /// </summary>
        public void PhoneToolbarH(doctorprofiledetails objprofile)
        {
            ToolbarItems.Clear();
            ToolbarItem objProfile = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,


            };

            ToolbarItem objBell = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objPagetitle = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objback = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objidentity = new ToolbarItem()
            {
                Priority = 1,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objRefresh = new ToolbarItem()
            {
                Priority = 1,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

       

            ToolbarItem objlogout = new ToolbarItem()
            {
                Priority = 2,
                Order = ToolbarItemOrder.Secondary,
                Text = "logout"
            };

            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                string defimageResourcName = "default_white.png";
                string logoutResourcName = "logout_white.png";
                string ideResourcName = "notifybell.png";

                objlogout.Icon = (FileImageSource)logoutResourcName;
                objPagetitle.Icon = (FileImageSource)defimageResourcName;
                objidentity.Icon = (FileImageSource)ideResourcName;
            }

            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                string defimageResourcName = "Assets/default_white.png";
                string logoutResourcName = "Assets/logout_white.png";
                string ideResourcName = "Assets/notifybell.png";

                objlogout.Icon = (FileImageSource)logoutResourcName;
                objPagetitle.Icon = (FileImageSource)defimageResourcName;
                objidentity.Icon = (FileImageSource)ideResourcName;
            }


            objPagetitle.Clicked += (s, e) =>
            {
                GotoPatientDashboard();
            };

            objlogout.Clicked += (s, e) =>
            {
                OnLogout();
            };


            objProfile.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(objprofile.DoctorFullName);

            objProfile.Clicked += (s, e) =>
            {
                GotoProfile();
            };



            ToolbarItems.Add(objProfile);
            ToolbarItems.Add(objBell);
            ToolbarItems.Add(objback);
            ToolbarItems.Add(objPagetitle);
            ToolbarItems.Add(objlogout);
        }

        /// <summary>
        /// Tablet toolbar: the secondary menu gets the name, empty back, identity and refresh
        /// slots, the page title and logout. The bell and badge items keep the default Order
        /// instead of Secondary and carry the notification icon and the current Count text.
        /// </summary>
        public void TabToolbarV(doctorprofiledetails objprofile)
        {
            ToolbarItems.Clear();
            ToolbarItem objProfile = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,


            };

            ToolbarItem objPagetitle = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objback = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objidentity = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };

            ToolbarItem objRefresh = new ToolbarItem()
            {
                Priority = 0,
                Order = ToolbarItemOrder.Secondary,
                Text = ""
            };



            ToolbarItem objNotify = new ToolbarItem()
            {
                Priority = 2,
                Text = "Bell"
            };

            RelativeLayout objView = new RelativeLayout();






            ToolbarItem objBadgecount = new ToolbarItem()
            {
                Priority = 2,
                Text = ""
            };


            ToolbarItem objlogout = new ToolbarItem()
            {
                Priority = 3,
                Order = ToolbarItemOrder.Secondary,
                Text = "logout"
            };

            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                string defimageResourcName = "default_white.png";
                string logoutResourcName = "logout_white.png";
                string notificationResourcName = "notifybell.png";

                objlogout.Icon = (FileImageSource)logoutResourcName;
                objPagetitle.Icon = (FileImageSource)defimageResourcName;
                objNotify.Icon = (FileImageSource)notificationResourcName;
           
            }

            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                string defimageResourcName = "Assets/default_white.png";
                string logoutResourcName = "Assets/logout_white.png";
                string notificationResourcName = "Assets/notifybell.png";

                objlogout.Icon = (FileImageSource)logoutResourcName;
                objPagetitle.Icon = (FileImageSource)defimageResourcName;
                objNotify.Icon = (FileImageSource)notificationResourcName;

            }


            objPagetitle.Clicked += (s, e) =>
            {
                GotoPatientDashboard();
            };

            objlogout.Clicked += (s, e) =>
            {
                OnLogout();
            };


            // Tapping the bell goes through GotoNotifyList, which also clears Count.
            objNotify.Clicked += (s, e) =>
            {
                GotoNotifyList();
            };

            objProfile.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(objprofile.DoctorFullName);

            // The badge takes Count's value at build time; a later change to Count doesn't alter
            // this item's text, so the toolbar has to be rebuilt to show a new count.
            objBadgecount.Text = Count;

            objProfile.Clicked += (s, e) =>
            {
                GotoProfile();
            };


  
            // Items are added in this order; calling the method again clears and rebuilds the
            // whole set.
            ToolbarItems.Add(objProfile);
            ToolbarItems.Add(objback);
            ToolbarItems.Add(objidentity);
            ToolbarItems.Add(objRefresh);
            ToolbarItems.Add(objPagetitle);
            ToolbarItems.Add(objlogout);
            ToolbarItems.Add(objNotify);
            ToolbarItems.Add(objBadgecount);
        }

        /// <summary>
        /// Clears the badge count, then opens the notifications list modally inside its own
        /// NavigationPage without animation. The push is not awaited, so the method returns before
        /// the page appears.
        /// </summary>
        void GotoNotifyList()
        {
            Count = "";
            Navigation.PushModalAsync(new NavigationPage(new NotificationsListPage()), false);
        }
        
    }

}

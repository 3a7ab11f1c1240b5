/*
 * Backs a side-menu page whose bindable flags come from one online/offline state. The constructor
 * builds the XAML tree and then InitComponents starts the page offline, binds the page to itself,
 * copies Barcode.Value into the app-wide current ID, gives each menu button the accent color, and
 * subscribes a handler to PropertyChanged2. Setting IsOnline raises change notifications for every
 * derived flag so bound views refresh together. Setting CurrentUser writes the user's name and
 * avatar straight into named controls.
 */
using ZenbeNo.DataObjects;
using ZenbeNo.Pages.NavPages;
using ZenbeNo.Pages.Templates;
using ZenbeNo.Services;
using ZenbeNo.Utilities;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        private bool isOnline;
        private string syncMessage;
        private User mUser;
        public event PropertyChangedEventHandler PropertyChanged2;

        public MasterPageDetail()
        {

            // This must come before InitComponents, which reads the button and label fields that
            // the XAML creates.
            InitializeComponent();
            this.InitComponents();

        }

        public StackLayout StackBody
        {
            get { return this.stackBody; }
            set { }
        }

        private void InitComponents()
        {
            // The field already defaults to false, so the setter's equality check raises no
            // notifications here.
            this.IsOnline = false;

            // Binding to itself lets the XAML read the flag and profile properties on this page
            // directly.
            this.BindingContext = this;
            // The assignment goes through the CurrentID setter, which stores the value in
            // AppSettings.
            CurrentID = Barcode.Value;

            this.BtnDashboard.SelectedBackgroundColor = AppSettings.AccentColor;
            this.BtnNewList.SelectedBackgroundColor = AppSettings.AccentColor;
            this.BtnScheduled.SelectedBackgroundColor = AppSettings.AccentColor;
            this.BtnClients.SelectedBackgroundColor = AppSettings.AccentColor;
            this.BtnProfile.SelectedBackgroundColor = AppSettings.AccentColor;
            this.BtnSettings.SelectedBackgroundColor = AppSettings.AccentColor;
            this.BtnLogout.SelectedBackgroundColor = AppSettings.AccentColor;

            this.PropertyChanged2 += HandlePropertyChanged;

        }


        public string ProfileAttributes
        {
            get
            {
                // With ShortName "Ann" and TagLine "Dev" this yields "Ann  - Dev"; with an empty
                // TagLine it yields "Ann" followed by two spaces.
                return $"{Barcode.ShortName} {(string.IsNullOrEmpty(Barcode.TagLine) ? " " : " - " + Barcode.TagLine)}";
            }
        }

        public string CurrentID
        {
            get
            {
                return AppSettings.CurrentID;
            }
            set
            {
                AppSettings.CurrentID = value;
                OnPropertyChanged("ContextID");
 
            }
        }

        public User CurrentUser
        {
            get
            {
                return mUser;
            }
            set
            {
                if (mUser != value)
                {
                    mUser = value;
                    OnPropertyChanged();
                }


                // The labels refresh on every set, even when the same user is assigned again;
                // assigning null leaves the previous name and avatar showing.
                if (CurrentUser != null)
                {
                    CrmUser User = new CrmUser(CurrentUser) ;
                    this.lblName.Text = User.FullName;
                    this.imgUser.Source = User.AvatarImageSlim;
                }
            }
        }

        public bool IsOnline
        {
            get
            {
                return isOnline;
            }
            set
            {
                // Only a real change notifies, so repeated assignments of the same state stay
                // silent.
                if (isOnline != value)
                {
                    isOnline = value;
                    OnPropertyChanged("isOnline");
                    OnPropertyChanged("IsOffline");

                    OnPropertyChanged("IsConnected");
                    OnPropertyChanged("IsDisconnected");

                    OnPropertyChanged("IsOfflineData");
                    OnPropertyChanged("IsOfflineDataAvail");
                    OnPropertyChanged("IgnoreInternet");
                }
            }
        }

        /// <summary>
        /// IsConnected is the only flag that mirrors IsOnline; the rest are its negation.
        /// </summary>
        public bool IsConnected { get { return this.IsOnline == true; } }

        public bool IsDisconnected { get { return this.IsOnline == false; } }
        public bool IsOffline { get { return this.IsOnline == false; } }

        public bool IgnoreInternet { get { return this.IsOnline == false; } }
        public bool IsOfflineData
        {
            get
            {
                if (IsOnline == false)
                {
                    return true;
                }
                else
                    return false;

            }
        }
        public bool IsOfflineDataAvail
        {
            get
            {
                if (IsOnline == false)
                {
                    // While offline this queries the local store each time a binding reads it;
                    // online it is always false.
                    return App.LocalDataStore.RecordsExist();
                }
                else
                    return false;

            }
        }
    }
}

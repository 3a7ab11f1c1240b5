/*
 * Builds the page's layout in code and drives it from server responses. The layout has two rounded
 * cards and a translucent loading overlay. The patients card holds a numeric search box,
 * Active/Inactive tabs and several lists; the discussions card has its own tabs and lists. The
 * constructor must call InitializeComponent before anything else, then styles the tab underlines,
 * starts a fetch of the logged-in patient's data and hooks the tap, selection and app-link
 * handlers. OnAppearing decides on each return whether to reload lists, rerun a search or rebuild
 * state after going offline. The Process* methods take raw response strings, parse them with
 * Newtonsoft JSON on the main thread and turn patient rows into a tag-grouped list that the list
 * views bind to, while SearchPatient looks typed text up in prebuilt indexes on a worker task and
 * posts matches back.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterPageDetail : ContentPage,INotifyPropertyChanged
	{
        /// <summary>
        /// Shared request sender used by the clear-icon tap, OnAppearing and the popup. OnAppearing
        /// and UtilityObj_OnAppLink replace it with a new instance before refetching, so later
        /// calls go through the newest one.
        /// </summary>
        HttpSend httpsend = new HttpSend();
        /// <summary>
        /// Local store that OnAppearing reads for the tag count and master data passed to the
        /// patient popup.
        /// </summary>
        VelvaTorDatabase database = new VelvaTorDatabase();

        int NewY; int PreviousY; int NewX; int PreviousX;
        bool immobile = false;
        bool flagSearch;

        /// <summary>
        /// Control references assigned only inside InitializeComponent; they are null until it
        /// runs, so any code touching them must run after that call.
        /// </summary>
        private ToolbarItem cnt_pagetitle;
        private ToolbarItem imv_patient;
        private ToolbarItem imv_logout;
        private StackLayout st_mainstack;
        private StackLayout st_listdetails;
        private Frame fra_patientlist1;
        private Grid gri_searchpatient;
        private Entry ent_search;
        private Image imv_search;
        private Image imv_clear;
        private StackLayout st_mypatients;
        private Label lbl_mypatients;
        private Image imv_patientsrefresh;
        private Button btn_active_arch;
        private BoxView bv_active_arch;
        private Button btn_inactive_arch;
        private BoxView bv_inactive_arch;
        private ActivityIndicator ai_patloader;
        private ListView lv_patientsList;
        private ListView lv_InActPatientList;
        private ListView lv_checkpatList;
        private ListView lv_searchpatiList;
        private Label lbl_nopatients;
        private Frame fra_DiscussionlistAc;
        private Label lbl_discussionlist;
        private Image imv_refresh;
        private Button btn_active;
        private BoxView bv_active;
        private Button btn_inactive;
        private BoxView bv_inactive;
        private ActivityIndicator ai_indicator;
        private ListView lv_ActiveList;
        private ListView lv_InActiveList;
        private Label lbl_nodiscu;
        private ContentView actIndBackground;
        private StackLayout st_layer;
        private ActivityIndicator actInd;
        private Label lbl_loatext;

        /// <summary>
        /// Resolves a translation key from code rather than XAML by building a TranslateExtension
        /// and calling ProvideValue with no service provider. The result is cast to string, so the
        /// extension must return text for that call; it is used for placeholders, tab captions and
        /// empty-list messages.
        /// </summary>
        private static string TranslateText(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Builds the whole tree: three per-platform font families registered as resources Name,
        /// Phone and Normal, three toolbar items, then a one-cell root grid. The patients card
        /// holds the search entry, whose search and clear icons share one grid cell,
        /// Active/Inactive tab buttons with 3-unit underline bars, a loader, four list views (only
        /// lv_patientsList visible at start) and a hidden empty label. The discussions card has the
        /// same layout with two lists. The overlay background and spinner row are added last to the
        /// same cell, so they draw over the cards when made visible.
        /// </summary>
        private void InitializeComponent()
        {
            var nameFont = new OnPlatform<string>();
            nameFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "Fonts/Roboto-Medium.ttf#Roboto-Medium" });
            nameFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "Roboto-Medium" });
            nameFont.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = "/Assets/Roboto-Medium.ttf#Roboto-Medium" });

            var phoneFont = new OnPlatform<string>();
            phoneFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "Fonts/Roboto-Light.ttf#Roboto-Light" });
            phoneFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "Roboto-Light" });
            phoneFont.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = "/Assets/Roboto-Light.ttf#Roboto-Light" });

            var normalFont = new OnPlatform<string>();
            normalFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular" });
            normalFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "RobotoCondensed-Regular" });
            normalFont.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular" });

            Resources = new ResourceDictionary();
            Resources.Add("Name", nameFont);
            Resources.Add("Phone", phoneFont);
            Resources.Add("Normal", normalFont);

            Color themeBlue = Color.FromHex("#3F5E9B");
            Color lightGrey = Color.FromHex("#E8E8E8");
            Color pageGrey = Color.FromHex("#F2F2F2");
            Color textGrey = Color.FromHex("#7A7A7A");

            BackgroundColor = Color.White;

            cnt_pagetitle = new ToolbarItem { Priority = 0 };
            ToolbarItems.Add(cnt_pagetitle);

            imv_patient = new ToolbarItem
            {
                Priority = 0,
                Icon = new OnPlatform<FileImageSource> { iOS = "default_white.png", Android = "default_white.png", WinPhone = "Assets/default_white.png" }
            };
            ToolbarItems.Add(imv_patient);

            imv_logout = new ToolbarItem
            {
                Priority = 2,
                Icon = new OnPlatform<FileImageSource> { iOS = "logout_white.png", Android = "logout_white.png", WinPhone = "Assets/logout_white.png" }
            };
            ToolbarItems.Add(imv_logout);

            var rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            st_mainstack = new StackLayout
            {
                BackgroundColor = pageGrey,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            st_listdetails = new StackLayout();

            // patients frame
            fra_patientlist1 = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(4),
                Padding = new Thickness(15, 15, 15, 5)
            };
            var patientFrameStack = new StackLayout { Orientation = StackOrientation.Vertical };

            gri_searchpatient = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            gri_searchpatient.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gri_searchpatient.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gri_searchpatient.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            ent_search = new Entry
            {
                Keyboard = Keyboard.Numeric,
                FontFamily = normalFont,
                PlaceholderColor = Color.LightGray,
                Placeholder = TranslateText("seapatmobnumber"),
                Margin = new Thickness(1, 1, 0, 0)
            };
            gri_searchpatient.Children.Add(ent_search, 0, 0);

            imv_search = new Image
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(1, 1, 0, 0),
                Source = new OnPlatform<ImageSource> { iOS = "search_green.png", Android = "search_green.png", WinPhone = "Assets/search_green.png" }
            };
            gri_searchpatient.Children.Add(imv_search, 1, 0);

            imv_clear = new Image
            {
                IsVisible = false,
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(1, 1, 0, 0),
                Source = new OnPlatform<ImageSource> { iOS = "cancel_icon.png", Android = "cancel_icon.png", WinPhone = "Assets/cancel_icon.png" }
            };
            gri_searchpatient.Children.Add(imv_clear, 1, 0);
            patientFrameStack.Children.Add(gri_searchpatient);

            st_mypatients = new StackLayout();

            var patientsHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            var patientsHeaderRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            lbl_mypatients = new Label
            {
                TextColor = themeBlue,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = nameFont,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(1, 0, 0, 0)
            };
            patientsHeaderRow.Children.Add(lbl_mypatients);
            imv_patientsrefresh = new Image
            {
                Scale = 1,
                HeightRequest = 25,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = new OnPlatform<ImageSource> { iOS = "refresh_hover.png", Android = "refresh_hover.png", WinPhone = "Assets/refresh_hover.png" }
            };
            patientsHeaderRow.Children.Add(imv_patientsrefresh);
            patientsHeader.Children.Add(patientsHeaderRow);
            st_mypatients.Children.Add(patientsHeader);

            st_mypatients.Children.Add(new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 3),
                Color = lightGrey
            });

            var patientsTabs = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(-7, -10, -7, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            patientsTabs.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            patientsTabs.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            patientsTabs.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var activeArchStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1, 0, -1, 0)
            };
            btn_active_arch = new Button
            {
                Text = TranslateText("active"),
                TextColor = themeBlue,
                BackgroundColor = Color.Transparent,
                FontFamily = normalFont,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            btn_active_arch.Clicked += OnActiveArchClick;
            activeArchStack.Children.Add(btn_active_arch);
            bv_active_arch = new BoxView
            {
                HeightRequest = 3,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(7, -12, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = themeBlue,
                IsVisible = true
            };
            activeArchStack.Children.Add(bv_active_arch);
            patientsTabs.Children.Add(activeArchStack, 0, 0);

            var inactiveArchOuter = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-1, 0, 1, 0)
            };
            inactiveArchOuter.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
                Margin = new Thickness(0, 0, 0, 3),
                HorizontalOptions = LayoutOptions.Center,
                Color = lightGrey
            });
            var inactiveArchStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            btn_inactive_arch = new Button
            {
                Text = TranslateText("inactive"),
                TextColor = textGrey,
                BackgroundColor = Color.Transparent,
                FontFamily = normalFont,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            btn_inactive_arch.Clicked += OnInActiveArchClick;
            inactiveArchStack.Children.Add(btn_inactive_arch);
            bv_inactive_arch = new BoxView
            {
                HeightRequest = 3,
                VerticalOptions = LayoutOptions.End,
                IsVisible = false,
                Margin = new Thickness(-6, -12, 7, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = themeBlue
            };
            inactiveArchStack.Children.Add(bv_inactive_arch);
            inactiveArchOuter.Children.Add(inactiveArchStack);
            patientsTabs.Children.Add(inactiveArchOuter, 1, 0);
            st_mypatients.Children.Add(patientsTabs);

            st_mypatients.Children.Add(new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10, 0, 3),
                Color = lightGrey
            });

            ai_patloader = new ActivityIndicator
            {
                Color = themeBlue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                IsVisible = false,
                IsEnabled = false
            };
            st_mypatients.Children.Add(ai_patloader);

            lv_patientsList = new ListView
            {
                HasUnevenRows = true,
                MinimumHeightRequest = 100,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(new PatientsListTemplate { root = this }.LoadDataTemplate)
            };
            st_mypatients.Children.Add(lv_patientsList);

            lv_InActPatientList = new ListView
            {
                HasUnevenRows = true,
                MinimumHeightRequest = 100,
                SeparatorVisibility = SeparatorVisibility.None,
                IsVisible = false,
                ItemTemplate = new DataTemplate(new InActPatientListTemplate { root = this }.LoadDataTemplate)
            };
            st_mypatients.Children.Add(lv_InActPatientList);

            lv_checkpatList = new ListView
            {
                HasUnevenRows = true,
                IsVisible = false,
                MinimumHeightRequest = 100,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(new CheckPatListTemplate { root = this }.LoadDataTemplate)
            };
            st_mypatients.Children.Add(lv_checkpatList);

            lv_searchpatiList = new ListView
            {
                HasUnevenRows = true,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(new SearchPatiListTemplate { root = this }.LoadDataTemplate)
            };
            st_mypatients.Children.Add(lv_searchpatiList);

            lbl_nopatients = new Label
            {
                IsVisible = false,
                Text = TranslateText("nopatients"),
                TextColor = Color.Red,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = normalFont,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 3, 3, 3)
            };
            st_mypatients.Children.Add(lbl_nopatients);

            patientFrameStack.Children.Add(st_mypatients);
            fra_patientlist1.Content = patientFrameStack;
            st_listdetails.Children.Add(fra_patientlist1);

            // discussions frame
            fra_DiscussionlistAc = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(4),
                Padding = new Thickness(15, 15, 15, 5)
            };
            var discussionStack = new StackLayout { Orientation = StackOrientation.Vertical };

            var discussionHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            var discussionHeaderRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            lbl_discussionlist = new Label
            {
                Text = TranslateText("discussions"),
                TextColor = themeBlue,
                FontFamily = nameFont,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 3, 3, 3)
            };
            discussionHeaderRow.Children.Add(lbl_discussionlist);
            imv_refresh = new Image
            {
                Scale = 1,
                HeightRequest = 25,
                Margin = new Thickness(5, 0, 3, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = new OnPlatform<ImageSource> { iOS = "refresh_hover.png", Android = "refresh_hover.png", WinPhone = "Assets/refresh_hover.png" }
            };
            discussionHeaderRow.Children.Add(imv_refresh);
            discussionHeader.Children.Add(discussionHeaderRow);
            discussionStack.Children.Add(discussionHeader);

            discussionStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 3),
                Color = lightGrey
            });

            var discussionTabs = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(-7, -10, -7, 1),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            discussionTabs.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            discussionTabs.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            discussionTabs.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var activeStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(1, 0, -1, 0)
            };
            btn_active = new Button
            {
                Text = TranslateText("active"),
                TextColor = themeBlue,
                BackgroundColor = Color.Transparent,
                FontFamily = normalFont,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            btn_active.Clicked += OnActiveClicked;
            activeStack.Children.Add(btn_active);
            bv_active = new BoxView
            {
                HeightRequest = 3,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(7, -12, 1, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = themeBlue
            };
            activeStack.Children.Add(bv_active);
            discussionTabs.Children.Add(activeStack, 0, 0);

            var inactiveOuter = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-1, 0, 1, 0)
            };
            inactiveOuter.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1,
                Margin = new Thickness(0, 0, 0, 3),
                HorizontalOptions = LayoutOptions.Center,
                Color = lightGrey
            });
            var inactiveStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            btn_inactive = new Button
            {
                Text = TranslateText("inactive"),
                TextColor = textGrey,
                BackgroundColor = Color.Transparent,
                FontFamily = normalFont,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            btn_inactive.Clicked += OnInActiveClicked;
            inactiveStack.Children.Add(btn_inactive);
            bv_inactive = new BoxView
            {
                HeightRequest = 3,
                VerticalOptions = LayoutOptions.End,
                IsVisible = false,
                Margin = new Thickness(-6, -12, 7, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = themeBlue
            };
            inactiveStack.Children.Add(bv_inactive);
            inactiveOuter.Children.Add(inactiveStack);
            discussionTabs.Children.Add(inactiveOuter, 1, 0);
            discussionStack.Children.Add(discussionTabs);

            discussionStack.Children.Add(new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10, 0, 3),
                Color = lightGrey
            });

            ai_indicator = new ActivityIndicator
            {
                Color = themeBlue,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                IsVisible = false,
                IsEnabled = false
            };
            discussionStack.Children.Add(ai_indicator);

            lv_ActiveList = new ListView
            {
                HasUnevenRows = true,
                MinimumHeightRequest = 100,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(new ActiveListTemplate { root = this }.LoadDataTemplate)
            };
            discussionStack.Children.Add(lv_ActiveList);

            lv_InActiveList = new ListView
            {
                HasUnevenRows = true,
                MinimumHeightRequest = 100,
                SeparatorVisibility = SeparatorVisibility.None,
                IsVisible = false,
                ItemTemplate = new DataTemplate(new InActiveListTemplate { root = this }.LoadDataTemplate)
            };
            discussionStack.Children.Add(lv_InActiveList);

            lbl_nodiscu = new Label
            {
                IsVisible = false,
                Text = TranslateText("nodiscuss"),
                TextColor = Color.Red,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = normalFont,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 3, 3, 3)
            };
            discussionStack.Children.Add(lbl_nodiscu);

            fra_DiscussionlistAc.Content = discussionStack;
            st_listdetails.Children.Add(fra_DiscussionlistAc);
            st_mainstack.Children.Add(st_listdetails);
            rootGrid.Children.Add(st_mainstack, 0, 0);

            // loading overlay
            actIndBackground = new ContentView
            {
                BackgroundColor = pageGrey,
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            rootGrid.Children.Add(actIndBackground);

            st_layer = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            actInd = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Color = themeBlue,
                IsRunning = false,
                IsVisible = false,
                IsEnabled = false
            };
            st_layer.Children.Add(actInd);
            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = nameFont,
                Margin = new Thickness(1),
                Text = TranslateText("fetchdata"),
                TextColor = themeBlue
            };
            st_layer.Children.Add(lbl_loatext);
            rootGrid.Children.Add(st_layer);

            Content = rootGrid;
        }

        #region page_events

        /// <summary>
        /// Sets the starting state: only lv_patientsList is visible and empty until a response
        /// fills it, and both loaders are stopped.
        /// </summary>
        public MasterPageDetail()
        {
            // Must come first, because every following line dereferences control fields that this
            // call assigns.
            InitializeComponent();

            // Each underline bar gets a small width request, rounded corners and a transparent
            // background. The bar's fill still comes from the Color set in InitializeComponent, so
            // only the rounded coloured bar shows.
            bv_active_arch.WidthRequest = 10;
            bv_active_arch.CornerRadius = new Xamarin.Forms.CornerRadius(20);
            bv_active_arch.BackgroundColor = Xamarin.Forms.Color.Transparent;

            bv_inactive_arch.WidthRequest = 10;
            bv_inactive_arch.WidthRequest = 10;
            bv_inactive_arch.CornerRadius = new Xamarin.Forms.CornerRadius(20);
            bv_inactive_arch.BackgroundColor = Xamarin.Forms.Color.Transparent;
            // Inactive tab captions switch to RGB 0/172/158, replacing the grey set in
            // InitializeComponent; the same applies to btn_inactive below.
            btn_inactive_arch.TextColor = Xamarin.Forms.Color.FromRgb(0, Convert.ToInt16(172), Convert.ToInt16(158));
            bv_active.WidthRequest = 10;
            bv_active.CornerRadius = new Xamarin.Forms.CornerRadius(20);
            bv_active.BackgroundColor = Xamarin.Forms.Color.Transparent;

            bv_inactive.WidthRequest = 10;
            bv_inactive.WidthRequest = 10;
            bv_inactive.CornerRadius = new Xamarin.Forms.CornerRadius(20);
            bv_inactive.BackgroundColor = Xamarin.Forms.Color.Transparent;
            btn_inactive.TextColor = Xamarin.Forms.Color.FromRgb(0, Convert.ToInt16(172), Convert.ToInt16(158));
            // Discussion tabs start with the Inactive underline shown and the Active one hidden,
            // the reverse of the defaults built in InitializeComponent.
            bv_active.IsVisible = false;

            bv_inactive.IsVisible = true;



             // Starts the logged-in patient data load through a DataOperatingFormation instance
             // that is not kept after this call.
             DataOperatingFormation dataopr =new DataOperatingFormation();
           dataopr.GetLoginPatientData();

            // A single tap on the clear icon resets the search. It sets st_listdetails to
            // CenterAndExpand, then commits a named animation (16 ms rate, 1 ms length) whose
            // callback ignores its 175–178 value and only sets Start again. After that it empties
            // the entry, refetches patient data and moves the visible underline from the
            // active-arch bar to the inactive-arch bar.
            imv_clear.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                    {

                        st_listdetails.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
                        var doubleAnime = new Xamarin.Forms.Animation(v => st_listdetails.VerticalOptions = Xamarin.Forms.LayoutOptions.Start, 175, 178);
                        doubleAnime.Commit(this, "slideDownAnimation", 16, 1);
                        ent_search.Text = "";
                        httpsend.FetchLoginPatientData();
                        bv_active_arch.IsVisible = false;
                        bv_inactive_arch.IsVisible = true;
                        ListVIew.BeginRefresh();



                    })
            });

            // Puts the page into its initial state: the search flag is cleared, the patient
            // toolbar icon is set and the entry loses focus before the lists are reset.
            patBusyIndicator.IsRunning = true;
            flagSearch = false;
            imv_patient.Icon = "default_white";

            ent_search.Unfocus();

            ai_indicator.IsRunning = false;
            lv_checkpatList.IsVisible = false;
            ai_patloader.IsRunning = false;
            // Nulling ItemsSource drops any earlier rows. lv_ActiveList is both hidden and
            // disabled until ProcessActiveList makes it visible, and lv_searchpatiList stays
            // hidden.
            lv_patientsList.ItemsSource = null;
            lv_checkpatList.ItemsSource = null;
            lv_ActiveList.IsVisible = false;
            lv_ActiveList.IsEnabled = false;
            lv_InActiveList.IsVisible = false;
            lv_searchpatiList.IsVisible = false;
            lv_searchpatiList.ItemsSource = null;
            lv_patientsList.IsVisible = true;

            // The app-link event goes to UtilityObj_OnAppLink, which clears the cached lists and
            // refetches. The static Utility.room_id is reset on every construction of this page.
            utilityObj = new Utility();
            utilityObj.OnAppLink += UtilityObj_OnAppLink;
            Utility.room_id = "";



            PageType = true;

            // Selecting a patient row swaps the page into patient-details mode; see
            // Lv_patientsList_ItemSelected.
            lv_patientsList.ItemSelected += Lv_patientsList_ItemSelected;

            // The lambda reads PatCount and Name at tap time, so the popup gets the values
            // OnAppearing last loaded from the database.
            imv_patient.Command = new Command(() =>
                    {
                        Navigation.ShowPopup(new MainPopup(PatCount, Name,httpsend,this,null));
                    });

            ent_search.Text = "";
        }

        /// <summary>
        /// A null SelectedItem is ignored; ListView raises one when a selection is cleared.
        /// Non-null rows are cast to Items, so the bound source must hold Items objects here.
        /// </summary>
        private void Lv_patientsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if(e.SelectedItem!=null)
            {
                Items item = (Items)e.SelectedItem;

              
                button_clicked = true;
                string mobil = item.phone_no;
              
          
                // Replaces the page's BindingContext with details built from the row's phone
                // number. OnBackButtonPressed tests the title text "Patient Details" to detect
                // this mode, so the title and the context must change together.
                this.BindingContext = new PatientDetailsShow(mobil,httpsend, false, null, null,null);
                cnt_pagetitle.Text = "Patient Details";

            }
        }

        /// <summary>
        /// Always returns true, so the platform never performs its own back navigation. In details
        /// mode, back returns the BindingContext to the page itself and restores mainTitle.
        /// Otherwise it logs, replaces the application's MainPage with a new BasePage and records
        /// mainTit and lastPage 1.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            if(cnt_pagetitle.Text=="Patient Details")
            {
                lastPage = 0;
                this.BindingContext = this;
                cnt_pagetitle.Text = mainTitle;
            }
            else
            {
                FireBaseCrashLytic.Instance.ReportCustomApplicationLog("OnBackButtonPressed 2");
                App.Current.MainPage = new BasePage(); 
                mainTitle = mainTit;
                lastPage = 1;
            }
            return true;
        }


        bool button_clicked;

        /// <summary>
        /// On each appearance, a set enableorderempty flag makes it only clear and reload page 1 of
        /// both lists and skip the rest of the outer try. Otherwise it may refetch patient data,
        /// may rerun a pending search, consumes the one-shot tag-count and PatientDetails flags,
        /// and finally reloads counters, database values and the Ph list. Exceptions in every block
        /// are swallowed, so a failing step never stops the page from appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The flag is cleared first so the reload happens once per set. Note that
                // lv_patientsList, not lv_InActiveList, is cleared before the inactive reload.
                if (enableorderempty == true)
                {
                    enableorderempty = false;
                    lv_ActiveList.ItemsSource = null;
                    httpsend.ActiveList(1);
                    lv_patientsList.ItemsSource = null;
                    httpsend.InActiveList(1);
                }
                else
                {
                   

                    // When fgcvb is false, the flag is set and a fresh sender fetches the
                    // logged-in patient data; later appearances skip this branch.
                    if (fgcvb == false)
                    {
                        fgcvb = true;
                        httpsend = new HttpSend();
                        ent_search.Text  = "";
                        httpsend.FetchLoginPatientData();
                    }
                    else
                    {
                        // When the device is offline, every cached collection in
                        // databasestockOverView is cleared, so the lists rebuild from the next
                        // response instead of mixing old and new rows.
                        if (Utility.IsNetConnected==false)
                        {
                          databasestockOverView.ListDiscussion.Clear();
                           databasestockOverView.ActiveList.Clear();
                            databasestockOverView.InActiveList.Clear();
                            databasestockOverView.patData.Clear();
                            databasestockOverView.FilteredActiveList.Clear();
                            databasestockOverView.FilteredList.Clear();

                            ent_search.Text  = "";
                            httpsend = new HttpSend();
                            httpsend.FetchLoginPatientData();
                        }

                    }

                    // Non-empty search text or existing results cause the search to rerun against
                    // the current indexes. The return exits OnAppearing itself, so the back-button
                    // counters, database reads and Ph setup below are skipped on this path.
                    if (ent_search.Text  != "" || searcsList.Count > 0)
                    {
                        searcsList.Clear();
                        lv_checkpatList.ItemsSource = null;
                        SearchPatient();
                        return;
                    }

                    try
                    {
                        // Fgclicsk is a one-shot request: it is cleared before the tag-count
                        // fetch, so the fetch runs once per set.
                        if (Fgclicsk == true)
                        {
                            Fgclicsk = false;
                            httpsend.FetchTagPatientCount();
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                        try
                        {
                            // When PatientDetails has set its flag, the event is reported, the
                            // flag is cleared and the details view is rebuilt for
                            // PatientDetails.Mobile_no. The else branch clears the flag as well.
                            if (PatientDetails.OpenWhatsApp == true)
                            {
                           
                                googleAnalytics.OpenWhatsApp();
                                PatientDetails.OpenWhatsApp = false;

                                this.BindingContext = new PatientDetailsShow(PatientDetails.Mobile_no,
                                    httpsend, false, null, null,
                                    null);
                            }
                            else
                            {
                                PatientDetails.OpenWhatsApp = false;
                              
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                }
            }
            catch (Exception ex)
            {

            }
            // Both back-button counters restart from zero on every appearance, except on the
            // search path that returned above.
            backbtnClicked = 0;
            tapped_backbtn = 0;
          
            try
            {
                // These values feed the MainPopup opened from the patient toolbar icon.
                PatCount = database.GetTagCount();

                Name = database.GetMasterData();
                try
                {
                    // Ph is filled only when it holds two or fewer entries. It is cleared first,
                    // so repeated appearances leave exactly the two entries added here. If Ph is
                    // null the test falls through, Clear throws, and the catch swallows it.
                    if (Ph != null && Ph.Count > 2) { return; }
                    Ph.Clear();
                    Ph.Add(new Listforphone() { Phone = "+915550100001", Lbl = "5550100001 (Sales/Marketing)" });
                    Ph.Add(new Listforphone() { Phone = "+915550100002", Lbl = "5550100002 (Support/Call back)" });
                }
                catch (Exception ex)
                {

                }
            }
            catch (Exception ex)
            {
            }

        }

        internal void ManageTabs(object sender, EventArgs e)
        {
        }

        public long UpdatedAt;

        /// <summary>
        /// Stores the server time into the public UpdatedAt each time the page hides; a failing
        /// time lookup leaves the previous value.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            try
            {
                UpdatedAt = TimerClass.GetTimeServer();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        List<ModelContact> lithit = new List<ModelContact>();

        bool searchstatus; string startsearch;
        List<string> strcheckwithname = new List<string>();
        List<string> strcheckwithemail = new List<string>();
        int m;

        //29-10-2018 to get logged in patient details
        public void ProcessLogdDetails(string ResponseStr)
        {
            // The body is posted to the main thread because it sets BindingContext. A response
            // counts only if it is non-empty, passes Utility.IsJson and is not the literal
            // "Error".
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        bool TryConvertDataSetNew = false; bool isValidJSon = false;
                        if (ResponseStr != "" && Utility.IsJson(ResponseStr) == true && ResponseStr != "Error")
                        {
                            // Only the nested "response" object is used; its fields are copied
                            // onto a ShowLoginPatientdetails that becomes the page's
                            // BindingContext.
                            JObject JsonVal = JObject.Parse(ResponseStr);
                            JsonVal = JsonVal.Value<JObject>("response");

                            string response = JsonVal.ToString();

                            RootObjectData rootObj = JsonConvert.DeserializeObject<RootObjectData>(JsonVal.ToString());
                            ShowLoginPatientdetails objData = new ShowLoginPatientdetails();
                            // The picture link is rewritten in three steps: "http:" becomes
                            // "https:", the leading slash before VelvaTorImages is dropped and
                            // spaces become %20. A null link throws and lands in the catch below.
                            objData.profilepiclink = rootObj.profilepiclink.Replace("http:", "https:").Replace(@"/VelvaTorImages", "VelvaTorImages").Replace(" ", "%20");

                            objData.indiacall = rootObj.indiacall;
                            objData.indiawhatsapp = rootObj.indiawhatsapp;
                            objData.couldnotdialmsg = rootObj.couldnotdialmsg;
                            objData.trainingpage = rootObj.trainingpage;
                            objData.website = rootObj.website;
                            objData.policyupdate = rootObj.policyupdate;
                            objData.emailaddress = rootObj.emailaddress;

                            this.BindingContext = objData;

                            TryConvertDataSetNew = true; isValidJSon = true;

                        }
                        // setjsonDataset is set only after a fully parsed response; any failure
                        // leaves it unchanged.
                        if (TryConvertDataSetNew == false) return;
                        setjsonDataset = true;
                    }
                    catch (Exception ex)
                    {
                        // On failure, the Stopwatch registered in the TinyIoC container is reset;
                        // the outer catch does the same for errors thrown while posting.
                        TinyIoCContainer.Current.Resolve<Stopwatch>().Reset();
                    }
                });
            }
            catch (Exception ex)
            {
                TinyIoCContainer.Current.Resolve<Stopwatch>().Reset();
            }
        }


        //29-10-2018 to get stock overview
        public void ProcessList(string ResponseStr)
        {
            // Uses the same guard as ProcessLogdDetails and deserializes "response" into
            // StockOverViewdetails; the only lasting effect of success is setting setjsonDataset.
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {

                        bool TryConvertDataSetNew = false; bool isValidJSon = false;

                        if (ResponseStr != "" && Utility.IsJson(ResponseStr) == true && ResponseStr != "Error")
                        {

                            JObject JsonVal = JObject.Parse(ResponseStr);
                            string response = JsonVal["response"].ToString();

                            StockOverViewdetails json = JsonConvert.DeserializeObject<StockOverViewdetails>(response);
                            TryConvertDataSetNew = true; isValidJSon = true;
                        }

                        if (TryConvertDataSetNew == false) return;
                        setjsonDataset = true;
                    }
                    catch (Exception ex)
                    {
                        TinyIoCContainer.Current.Resolve<Stopwatch>().Reset();
                    }
                });
            }
            catch (Exception ex)
            {
                TinyIoCContainer.Current.Resolve<Stopwatch>().Reset();
            }
        }

        /// <summary>
        /// Turns each accountstatus section into a patients entry and orders them by descending
        /// count: an ascending sort followed by Reverse, so counts 3, 7, 5 end as 7, 5, 3. Each
        /// entry is appended to databasestockOverView.patData and IndexOverview maps its caption to
        /// its count, so a repeated caption keeps the last count. patients_Obj ends up holding the
        /// last entry. sortingOptionFetched is set only if nothing threw.
        /// </summary>
        public void SortList()
        {
            try
            {
                List<patients> patData = new List<patients>();
                foreach (var item in App_Data.Instance.StockOverViews.accountstatus)
                {
                    PatientData data = new PatientData();
                    data.caption = item.section_caption;
                    data.Onlycaption = item.section_caption;
                    data.Onlycaptiondate = GetStartAndEndDate(item.section_caption);

                    data.count = item.section_count;
                    data.colorcode = item.section_color;

                    patData.Add(new patients() { patientData = data, all = item.all });
                }

                patData.Sort((s1, s2) =>
                {
                    return s1.patientData.count.CompareTo(s2.patientData.count); 
                });
                patData.Reverse();

                foreach (var SigledItms in patData)
                {
                    PatientData oneDat = SigledItms.patientData;
                    patients patLists = SigledItms;
                    databasestockOverView.patients_Obj = SigledItms;
                    databasestockOverView.patData.Add(patLists);
                    App_Data.Instance.IndexOverview[oneDat.caption] = oneDat.count;
                }
                // The search criteria are copied across so the overview object holds them
                // alongside the sorted sections.
                databasestockOverView.searchCriteria = App_Data.Instance.Search_criteria;
                sortingOptionFetched = true;
            }
            catch (Exception err)
            { }
        }


        /// <summary>
        /// This synchronous part runs on the calling thread: it stops the busy indicator and clears
        /// both activelists and inactivelists before the parse is posted to the main thread.
        /// </summary>
        public void ProcessActiveList(string ResponseStr, int ShowMore, bool isLoadmoreCalled)
        {
            isServer_error = false; patBusyIndicator.IsRunning = false;
            activelists.Clear(); inactivelists.Clear();
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    try
                    {
                        bool TryConvertDataSetNew = false; bool isValidJSon = false;

                        if (ResponseStr != "" && Utility.IsJson(ResponseStr) == true)
                        {

                            // The rows live at response.data.data, and the tag metadata at
                            // response.data.meta.
                            JObject JsonVal = JObject.Parse(ResponseStr);
                            JsonVal = JsonVal.Value<JObject>("response");
                            JsonVal = JsonVal.Value<JObject>("data");

                            items = new List<Items>();
                            // Assigns one new empty list to both the local meta and the item
                            // field; meta is replaced by the deserialized array below.
                            var meta = item = new List<MetaList>();
                            bool fetchmetaerrr = false;
                            try
                            {
                                JArray metadetails = (JArray)JsonVal.Value<JArray>("meta");
                                meta = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MetaList>>(metadetails.ToString());

                            }
                            catch (Exception err)
                            {
                                fetchmetaerrr = true;
                            }
                            // Without a readable meta array nothing is shown and setjsonDataset
                            // stays unchanged, because every row-building step depends on the
                            // metadata.
                            if (fetchmetaerrr == false)
                            {

                                try
                                {
                                    activecaption = JsonVal.Value<string>("section_caption");
                                    activecolorcode = JsonVal.Value<string>("section_color");

                                    string response = JsonVal["data"].ToString();
                                    items = JsonConvert.DeserializeObject<List<Items>>(response);

                                    bool bulkdelte = JsonVal.Value<bool>("bulk_archive");
                                    bool deletemsg = JsonVal.Value<bool>("hespeciality_cannot_delete_msg");

                                    // The server's bulk_archive flag alone decides whether
                                    // edit_button shows.
                                    if (bulkdelte == true)
                                    {
                                        edit_button.IsVisible = true;
                                    }
                                    else
                                    {
                                        edit_button.IsVisible = false;
                                    }

                                    // The deletion notice pops up only for a first-page load,
                                    // never for load-more calls.
                                    if (deletemsg == true && isLoadmoreCalled == false)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Navigation.ShowPopup(new TpaModelPages(new TpaModelsss()
                                            {
                                                type = "newuser",
                                                success = false,
                                                dig_head = "Alert!",
                                                dig_body = "This patient is assigned to one of your specialities. Please make sure you complete the treatment before you delete.",
                                                btnName = "Okay",
                                                ptprogram_status = "null"
                                            }));
                                        });
                                    }

                                    patienttype = 1;
                                    // With ShowMore 1, the items are added to activelists and the
                                    // earlier activemetas and tag list are kept. Any other value
                                    // replaces the rows and rebuilds tagsa_active from this
                                    // response's meta.
                                    if (ShowMore == 1)
                                    {
                                        activelists.AddRange(items);
                                    }
                                    else
                                    {
                                        activelists = items;
                                        activemetas = meta;

                                        tagsa_active.Clear();
                                        foreach (MetaList lst in meta)
                                        {
                                            activeTags ac = new activeTags()
                                            {
                                                leading_txt = lst.leading_txt,
                                                orig_txt = lst.orig_txt,
                                                tag_caption = lst.tag_txt
                                            };
                                            tagsa_active.Add(ac);
                                        }
                                    }

                                    // ActiveCount counts only this response's rows, not the
                                    // accumulated list.
                                    ActiveCount = items.Count();
                                    for (int i = 0; i < activelists.Count; i++)
                                    {
                                        // Each row gets its display time from SwapDateFormat.
                                        // strURL takes the photo value when it is non-empty and is
                                        // null otherwise.
                                        activelists[i].strings = SwapDateFormat(activelists[i].last_txt_time, false);
                                        try
                                        {
                                            activelists[i].strURL = null;
                                            if (string.IsNullOrEmpty(activelists[i].photo) == false)
                                            {
                                                activelists[i].strURL = activelists[i].photo;

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            activelists[i].strURL = null;
                                        }
                                    }
                                    // Rows are sorted by tag ascending, so the walk below sees
                                    // each tag's rows together and in order.
                                    activelists.Sort((s1, s2) => s1.tag.CompareTo(s2.tag));
                                    sortcount = 0;
                                    sortedData = activelists;
                                    // val is the next tag expected, starting at 1. i2 counts every
                                    // entry added, including placeholder rows.
                                    int i2 = 0;
                                    int val = 1;
                                    sortlist.Clear();
                                    sortedData.ForEach(s =>
                                    {
                                        sortcount = sortcount + 1;
                                        // A row whose tag equals val is added with the c_end_*
                                        // values and does not advance val.
                                        if (s.tag == val)
                                        {
                                            sortlist.Add(new SortedDataList()
                                            {
                                                sortedData = s,
                                                count_tag = c_end_count,
                                                caption_tag = c_end_cap,
                                                colorcode_tag = c_end_colorcode
                                            });
                                            i2++;
                                        }
                                        else
                                        {
                                            // For a row with a higher tag, a Type 1 placeholder
                                            // with an empty Items is added for each tag below it.
                                            // A placeholder uses the metadata's count, caption and
                                            // colour when tag_txt is set, and otherwise "0", "tag
                                            // N" and a fixed colour string. For a single row with
                                            // tag 2, this walk yields a placeholder for tag 1, the
                                            // row, then a placeholder for tag 3.
                                            while (val != s.tag)
                                            {
                                                string strcount = "0",
                                                strcaption = "tag " + val,
                                                strcolorcode = "3232";
                                                // activemetas is indexed by tag minus one, so it
                                                // must hold an entry for every tag that is filled
                                                // in.
                                                if (string.IsNullOrEmpty(activemetas[val - 1].tag_txt) == false)
                                                {
                                                    strcount = activemetas[val - 1].count;
                                                    strcaption = activemetas[val - 1].tag_txt;
                                                    strcolorcode = activemetas[val - 1].color;
                                                }
                                                sortlist.Add(new SortedDataList()
                                                {
                                                    sortedData = new Items(),
                                                    Type = 1,
                                                    count_tag = strcount,
                                                    caption_tag = strcaption,
                                                    colorcode_tag = strcolorcode
                                                });
                                                val++;
                                                i2++;
                                            }
                                            sortlist.Add(new SortedDataList() { sortedData = s });
                                            val++;
                                            i2++;
                                        }
                                        // Once i2 reaches the row count, placeholders are added
                                        // for the remaining tags up to 3, reading activemetas at
                                        // index val−1 as val advances.
                                        if (i2 >= sortedData.Count)
                                        {
                                            for (int i3 = val; i3 < 4; i3++)
                                            {
                                                string strcount = "0",
                                                strcaption = "tag " + val,
                                                strcolorcode = "3232";
                                                if (string.IsNullOrEmpty(activemetas[val - 1].tag_txt) == false)
                                                {
                                                    strcount = activemetas[val - 1].count;
                                                    strcaption = activemetas[val - 1].tag_txt;
                                                    strcolorcode = activemetas[val - 1].color;
                                                }
                                                sortlist.Add(new SortedDataList() { sortedData = new Items(), Type = 1, count_tag = strcount, caption_tag = strcaption, colorcode_tag = strcolorcode });
                                                val++;
                                            }
                                        }
                                    });

                                    // The empty-list label depends on the sorted rows, not on the
                                    // grouped list, which may still hold placeholders.
                                    if (sortedData.Count == 0)
                                    {
                                        lbl_nopatient.IsVisible = true;
                                    }
                                    else
                                    {
                                        lbl_nopatient.IsVisible = false;
                                    }

                                    // While a search is active, the list shows
                                    // SearchPatientshelper's matches for the entry text in the
                                    // "Active" set instead of the grouped rows.
                                    lv_ActiveList.ItemsSource = activesearchStatus ?
                                            SearchPatientshelper(ent_search.Text, "Active") : sortlist;

                                    lv_ActiveList.IsVisible = true;
                                    // isServer_error is reset to false at the start of the call
                                    // and becomes true only after rows are displayed.
                                    isServer_error = true;
                                }
                                catch (Exception err)
                                {
                                }
                                // This is set after the inner catch, so setjsonDataset becomes
                                // true whenever meta parsed, even if building the rows threw.
                                TryConvertDataSetNew = true; isValidJSon = true;
                            }
                        }
                        if (TryConvertDataSetNew == false) return;
                        setjsonDataset = true;

                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }



        /// <summary>
        /// Ignores ResponseStr and shows the deletion error alert. The DisplayAlert task is not
        /// awaited, so the method returns as soon as the alert is requested.
        /// </summary>
        public void ProcessBulkArch(string ResponseStr)
        {
            try
            {
                var userDismissed = DisplayAlert("Oops!", "Some error occured while deleting, please try again later!", "Okay");
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Mirrors ProcessActiveList for the inactive list, but clears only inactivelists. It also
        /// reads the server's "message" to show when the response has no rows.
        /// </summary>
        public void ProcessInActiveList(string ResponseStr, int ShowMore, bool isLoadmoreCalled)
        {

            isServer_error = false;
            patBusyIndicator.IsRunning = false;
            inactivelists.Clear();
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    try
                    {
                  

                        bool TryConvertDataSetNew = false; bool isValidJSon = false;

                        if (ResponseStr != "" && Utility.IsJson(ResponseStr) == true)
                        {

                            JObject JsonVal = JObject.Parse(ResponseStr);
                            JsonVal = JsonVal.Value<JObject>("response");
                            JsonVal = JsonVal.Value<JObject>("data");

                            items = new List<Items>();
                            inactiveErrorMsg = JsonVal.Value<string>("message");
                            var meta = item = new List<MetaList>();
                            bool fetchmetaerrr = false;
                            try
                            {
                                JArray metadetails = (JArray)JsonVal.Value<JArray>("meta");
                                meta = Newtonsoft.Json.JsonConvert.DeserializeObject<List<MetaList>>(metadetails.ToString());
                            }
                            catch (Exception err)
                            {
                                fetchmetaerrr = true;
                              }

                            if (fetchmetaerrr == false)
                            {

                                try
                                {
                                    inactivecaption = JsonVal.Value<string>("section_caption");
                                    inactivecolorcode = JsonVal.Value<string>("section_color");

                                    string response = JsonVal["data"].ToString();

                                    items = JsonConvert.DeserializeObject<List<Items>>(response);

                                    patienttype = 2;
                                    if (ShowMore == 1)
                                    {
                                        inactivelists.AddRange(items);
                                    }
                                    else
                                    {
                                        inactivelists = items;
                                        inactivemetas = meta;
                                        tagsa_inActive.Clear();
                                        foreach (MetaList lst in meta)
                                        {
                                            activeTags ac = new activeTags()
                                            {
                                                leading_txt = lst.leading_txt,
                                                orig_txt = lst.orig_txt,
                                                tag_caption = lst.tag_txt
                                            };
                                            tagsa_inActive.Add(ac);
                                        }
                                    }

                                    InActiveCount = items.Count();
                                    // An empty result with ShowMore 1 or an empty page leaves the
                                    // list as it is on load-more. On a first load it hides the
                                    // list and shows the server's message instead.
                                    if ((inactivelists.Count <= 0) || (items.Count <= 0))
                                    {
                                        if (isLoadmoreCalled == true)
                                        {
                                            // This return leaves setjsonDataset unchanged and
                                            // keeps the rows already on screen.
                                            return;
                                        }


                                        lbl_InActiveMessage.IsVisible = true;
                                        lv_InActPatientList.IsVisible = false;
                                        lbl_InActiveMessage.Text = inactiveErrorMsg;

                                        ai_patloader.IsRunning = false;
                                        return;
                                    }
                                    else
                                    {
                                        lbl_InActiveMessage.IsVisible = false;
                                        lbl_InActiveMessage.Text = "";
                                    }

                                    for (int i = 0; i < inactivelists.Count; i++)
                                    {
                                        inactivelists[i].strings = SwapDateFormat(inactivelists[i].last_txt_time, false);
                                        try
                                        {
                                            inactivelists[i].strURL = null;
                                            if (string.IsNullOrEmpty(inactivelists[i].photo) == false)
                                            {
                                                inactivelists[i].strURL = inactivelists[i].photo;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            inactivelists[i].strURL = null;
                                        }
                                    }
                                    // The grouping walk is the same as in ProcessActiveList,
                                    // reading inactivemetas by tag minus one.
                                    inactivelists.Sort((s1, s2) => s1.tag.CompareTo(s2.tag));
                                    sortcount = 0;
                                    sortedData = inactivelists;
                                    int i2 = 0;
                                    int val = 1;
                                    sortlist.Clear();
                                    sortedData.ForEach(s =>
                                    {
                                        sortcount = sortcount + 1;
                                        if (s.tag == val)
                                        {
                                            sortlist.Add(new SortedDataList()
                                            {
                                                sortedData = s,
                                                count_tag = c_end_count,
                                                caption_tag = c_end_cap,
                                                colorcode_tag = c_end_colorcode
                                            });
                                            i2++;
                                        }
                                        else
                                        {
                                            while (val != s.tag)
                                            {
                                                string strcount = "0",
                                                strcaption = "tag " + val,
                                                strcolorcode = "3232";
                                                if (string.IsNullOrEmpty(inactivemetas[val - 1].tag_txt) == false)
                                                {
                                                    strcount = inactivemetas[val - 1].count;
                                                    strcaption = inactivemetas[val - 1].tag_txt;
                                                    strcolorcode = inactivemetas[val - 1].color;
                                                }
                                                sortlist.Add(new SortedDataList()
                                                {
                                                    sortedData = new Items(),
                                                    Type = 1,
                                                    count_tag = strcount,
                                                    caption_tag = strcaption,
                                                    colorcode_tag = strcolorcode
                                                });
                                                val++;
                                                i2++;
                                            }
                                            sortlist.Add(new SortedDataList() { sortedData = s });
                                            val++;
                                            i2++;
                                        }
                                        if (i2 >= sortedData.Count)
                                        {
                                            for (int i3 = val; i3 < 4; i3++)
                                            {
                                                string strcount = "0",
                                                strcaption = "tag " + val,
                                                strcolorcode = "3232";
                                                if (string.IsNullOrEmpty(inactivemetas[val - 1].tag_txt) == false)
                                                {
                                                    strcount = inactivemetas[val - 1].count;
                                                    strcaption = inactivemetas[val - 1].tag_txt;
                                                    strcolorcode = inactivemetas[val - 1].color;
                                                }
                                                sortlist.Add(new SortedDataList() { sortedData = new Items(), Type = 1, count_tag = strcount, caption_tag = strcaption, colorcode_tag = strcolorcode });
                                                val++;
                                            }
                                        }
                                    });
                                    // While a search is active, the list shows
                                    // SearchPatientshelper's matches in the "InActive" set instead
                                    // of the grouped rows.
                                    lv_InActPatientList.ItemsSource = InActivesearchStatus ?
                                        SearchPatientshelper(ent_search.Text, "InActive") : sortlist;

                                    lv_InActPatientList.IsVisible = true;
                                }
                                catch (Exception err)
                                {
                                }
                                TryConvertDataSetNew = true; isValidJSon = true;
                            }
                        }
                        else
                        {
                            // An unusable response on a first load restyles the message label as a
                            // centred grey bold notice and hides inActive_search, the list and the
                            // search icon. The label's previous text is first saved into
                            // e_msg_inactive.
                            if (isLoadmoreCalled == false)
                            {
                                e_msg_inactive = lbl_InActiveMessage.Text;
                                lbl_InActiveMessage.IsVisible = true;
                                lbl_InActiveMessage.FontAttributes = FontAttributes.Bold;
                                lbl_InActiveMessage.HorizontalOptions = LayoutOptions.Center;
                                lbl_InActiveMessage.VerticalOptions = LayoutOptions.Center;
                                lbl_InActiveMessage.FontSize = 18;
                                lbl_InActiveMessage.TextColor = Color.Gray;
                                lbl_InActiveMessage.FontFamily = null;

                                inActive_search.IsVisible = false;
                                lv_InActPatientList.IsVisible = false;
                                imv_search.IsVisible = false;

                            }
                        }
                        if (TryConvertDataSetNew == false) return;
                        setjsonDataset = true;

                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Passing txtok 1 makes an empty result show "No patients found"; otherwise an empty
        /// result only stops the loader.
        /// </summary>
        public void SearchPatient(int txtok = 0)
        {
            try
            {
                if (true)
                {
                    // The key is trimmed, lowercased and stripped of spaces, so " 98 76 " looks up
                    // "9876". A null entry text throws at Trim and is handled by the outer catch.
                    string searchString1 = ent_search.Text.Trim().ToLower();
                    var searchString = searchString1.Trim().Replace(" ", String.Empty).ToLower();
                    if (!String.IsNullOrWhiteSpace(searchString))
                    {
                        // Index lookups run on a worker task. Only the final list and control
                        // updates are posted back to the main thread, where searcsList is changed
                        // in place.
                        Task.Run(() =>
                        {
                            try
                            {
                                List<SortedDataList> found = new List<SortedDataList>();
                                foreach (var item in id_searcchv)
                                {
                                    // Each index in id_searcchv is looked up with the exact
                                    // normalized key, and every match is wrapped in a
                                    // SortedDataList. An exception during lookup is logged and
                                    // nothing is posted back.
                                    foreach (var item1 in item.IndexList[searchString])
                                    {
                                        found.Add(new SortedDataList
                                        {
                                            sortedData = item1
                                        });
                                    }
                                }

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    searcsList.Clear();
                                    foreach (var result in found)
                                    {
                                        searcsList.Add(result);
                                    }
                                    if (searcsList.Count > 0)
                                    {
                                        ai_patloader.IsRunning = false;
                                        ai_patloader.IsVisible = false;

                                        // httpsend.lastPage picks the target: 0 sends the results
                                        // into lv_patientsList, and any other value into
                                        // lv_InActPatientList. In both cases the matching
                                        // underline is switched.
                                        if (httpsend.lastPage == 0)
                                        {
                                            bv_inactive_arch.IsVisible = true;
                                            bv_active_arch.IsVisible = false;

                                            lv_patientsList.ItemsSource = searcsList;
                                            lv_patientsList.IsVisible = true;

                                            lv_searchpatiList.IsVisible = false;
                                        }
                                        else
                                        {
                                            bv_inactive.IsVisible = true;
                                            bv_active.IsVisible = false;

                                            lv_InActPatientList.ItemsSource = searcsList;
                                            lv_InActPatientList.IsVisible = true;
                                            ai_patloader.IsRunning = false;

                                            lv_searchpatiList.IsVisible = false;
                                        }
                                    }
                                    else
                                    {
                                        if (txtok == 1)
                                        {
                                            lbl_nopatients.IsVisible = true;
                                            lbl_nopatients.Text = "No patients found";
                                        }
                                        ai_patloader.IsRunning = false;
                                        ai_patloader.IsVisible = false;
                                    }
                                });
                            }
                            catch (Exception error)
                            {

                                FireBaseCrashLytic.Instance.ReportCustomApplicationLog("SearchPatient 4  " + error.ToString());
                            }
                        });

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ai_patloader.IsRunning = false;
                            ai_patloader.IsVisible = false;
                            lbl_nopatients.IsVisible = false;
                            lv_searchpatiList.IsVisible = false;

                            // Clearing the text resets lastPage to 0. inactivelists is put back
                            // into one of the two lists, chosen by which arch underline is
                            // visible.
                            httpsend.lastPage = 0;


                            if (bv_inactive_arch.IsVisible == true)
                            {
                                lv_patientsList.ItemsSource = inactivelists;
                            }
                            else
                            {
                                lv_InActPatientList.ItemsSource = inactivelists;
                            }

                        });



                    }
                }
            }
            catch (Exception ex)
            {
                // Handles failures in the synchronous part only; errors inside the worker task are
                // logged by its own catch.
                ai_patloader.IsRunning = false;

                FireBaseCrashLytic.Instance.ReportCustomApplicationLog("SearchPatient 5  " + ex.ToString());
            }
        }

        /// <summary>
        /// Links that are null or empty are ignored. Otherwise it does the same reset as the
        /// offline branch of OnAppearing: it clears every cached collection, empties the search
        /// text, creates a fresh sender, refetches the logged-in patient data and logs the event.
        /// </summary>
        private void UtilityObj_OnAppLink(EventDetails appLink)
        {
            if (appLink == null || (appLink != null && string.IsNullOrEmpty(appLink.link)))
                return;

            databasestockOverView.ListDiscussion.Clear();
            databasestockOverView.ActiveList.Clear();
            databasestockOverView.InActiveList.Clear();
            databasestockOverView.patData.Clear();
            databasestockOverView.FilteredActiveList.Clear();
            databasestockOverView.FilteredList.Clear(); 

            ent_search.Text  = "";
            httpsend = new HttpSend();
            httpsend.FetchLoginPatientData();
            FireBaseCrashLytic.Instance.ReportCustomApplicationLog("UtilityObj_OnAppLink 6  ");
        }

    }
}

/*
 * Shows and records a patient's allergies. The constructor builds the form, list and detail panel
 * in code, fills the pickers in the current language and keeps the patient id. Each time the page
 * appears, the history is fetched over HTTP with the stored credentials and bound to the list.
 * Saving strips characters from the remarks and posts the form through a platform REST service; on
 * success it resets the form and fetches the history again. A shared overlay made of a backdrop, a
 * spinner and a text label is shown before each network call and hidden again when a reply is
 * handled.
 */
using ZenbeNo.Model;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Net;
using Plugin.Connectivity;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientAllergiesPage : ContentPage
    {
        /// <summary>
        /// These values are read from application properties in the constructor and stay empty
        /// unless a user name was stored; username and password are sent with both the history
        /// request and the save request.
        /// </summary>
        string username = "";
        string password = "";
        string name = "";
        /// <summary>
        /// Patient id from the constructor, used as the last segment of the history URL and as
        /// patientId in the saved fields.
        /// </summary>
        string dbId;

        /// <summary>
        /// Every control field is assigned in InitializeComponent, so nothing may touch them before
        /// that call.
        /// </summary>
        StackLayout st_main;
        StackLayout st_addAllergies;
        Label lbl_allergic_to;
        Picker cpic_allergic_to;
        Label lbl_FirstObserv;
        CustomDatePicker dp_addobservedate;
        CustomLabel cent_addobservedate;
        Label lbl_severity;
        Picker cpic_severity;
        Label lbl_remarks;
        Entry cent_remarks;
        Label lbl_cancel;
        Button btn_save;
        Grid gd_viewallergies;
        Label lbl_allergic;
        ListView lv_allergieslist;
        Frame fr_allergview;
        Label lbl_allergyVM;
        Label view_allergicto;
        Label view_doton;
        Label view_allergicname;
        Label view_ftobserve;
        Label view_dottwo;
        Label view_frstobserve;
        Label view_sevrity;
        Label view_dotthre;
        Label view_severity;
        Grid gd_remarks;
        Label view_remark;
        Label view_dotthree;
        Label view_remarks;
        Button btn_close;
        /// <summary>
        /// cnt_actBackgnd, st_layer and ai_loader form the loading overlay; they are added after
        /// st_main to the same single-cell grid, so they draw over it.
        /// </summary>
        ContentView cnt_actBackgnd;
        StackLayout st_layer;
        ActivityIndicator ai_loader;
        Label lbl_loatext;

        public PatientAllergiesPage(string PatientId)
        {
            // This must run first, because it assigns every control field; the picker and font
            // settings below would otherwise hit null references.
            InitializeComponent();
            if (Application.Current.Properties.ContainsKey("UserName"))
            {
                username = Application.Current.Properties["UserName"] as string;
                password = Application.Current.Properties["Password"] as string;
                name = Application.Current.Properties["Name"] as string;
            }
            dbId = PatientId;

            // Picker items are plain display strings in the active language, and the selected
            // string itself is what gets saved, so the same choice posts different text per
            // language. Any language other than en or es gets the French lists.
            if (Utils.GetLanguage().Equals("en"))
            {
                cpic_allergic_to.ItemsSource = new List<string> { "Antibiotic", "Chlorhexidine", "Iodine", "Latex", "No allergy", "Others" };
                cpic_severity.ItemsSource = new List<string> { "Mild", "Moderate", "Severe" };
            }
            else if (Utils.GetLanguage().Equals("es"))
            {
                cpic_allergic_to.ItemsSource = new List<string> { "Antibiótico", "Clorhexidina", "Yodo", "Látex", "No alergia", "otros" };
                cpic_severity.ItemsSource = new List<string> { "suave", "Moderada", "Grave" };
            }
            else
            {
                cpic_allergic_to.ItemsSource = new List<string> { "Antibiotique", "Chlorhexidine", "Iode", "Latex", "Aucune allergie", "Autres" };
                cpic_severity.ItemsSource = new List<string> { "Peu sévère", "Modéré", "Grave" };
            }

            // iOS gets a smaller picker font, and Windows targets also shrink labels and buttons;
            // other platforms keep the sizes set in InitializeComponent.
            if(Device.RuntimePlatform == Device.iOS)
            {
                cpic_allergic_to.FontSize = 13;
                cpic_severity.FontSize = 13;
            }else if (Device.OS == TargetPlatform.WinPhone || Device.OS == TargetPlatform.Windows)
            {
                lbl_allergic_to.FontSize = 8;
                lbl_FirstObserv.FontSize = 8;
                lbl_severity.FontSize = 8;
                lbl_remarks.FontSize = 8;
                btn_save.FontSize = 8;
                lbl_allergic.FontSize = 10;
                lbl_allergyVM.FontSize = 8;
                btn_close.FontSize = 8;
                cpic_allergic_to.FontSize = 8;
                cpic_severity.FontSize = 8;
            }
        }

        /// <summary>
        /// Builds the page in code: a form stack plus a two-column grid (list at 1 star, detail
        /// frame at 2 stars) inside st_main, with the overlay layered over it. Each OnPlatform
        /// value is converted to a string once, picking the font for the running platform. The
        /// list/detail grid and the remarks row start hidden.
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

            Resources = new ResourceDictionary
            {
                { "Name", nameFont },
                { "Phone", phoneFont },
                { "Normal", normalFont }
            };
            BackgroundColor = Color.White;
            Title = "Patient Allergies";

            string nameFontFamily = nameFont;
            string normalFontFamily = normalFont;
            double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            Color themeColor = Color.FromRgb(63, 94, 155);
            Color panelColor = Color.FromRgb(242, 242, 242);

            // Allergic to
            lbl_allergic_to = new Label
            {
                TextColor = themeColor,
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                Text = Translate("allergicto"),
                Margin = new Thickness(15, 20, 1, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var allergicToRequired = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = new Thickness(1, 20, 5, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(allergicToRequired, 1);
            var allergicToHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            allergicToHeader.Children.Add(lbl_allergic_to);
            allergicToHeader.Children.Add(allergicToRequired);

            cpic_allergic_to = new Picker
            {
                WidthRequest = 260,
                Title = "Select",
                TextColor = Color.Black,
                Margin = new Thickness(15, 3, 3, 3)
            };
            Grid.SetRow(cpic_allergic_to, 1);
            var allergicToSection = new StackLayout { Orientation = StackOrientation.Vertical };
            allergicToSection.Children.Add(allergicToHeader);
            allergicToSection.Children.Add(cpic_allergic_to);

            // First observation
            lbl_FirstObserv = new Label
            {
                TextColor = themeColor,
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                VerticalOptions = LayoutOptions.Center,
                MinimumWidthRequest = 50,
                Text = Translate("firstobserve"),
                Margin = new Thickness(15, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            dp_addobservedate = new CustomDatePicker
            {
                HeightRequest = 40,
                WidthRequest = 200,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 1, 5, 1),
                Format = "dd/MM/yyyy"
            };
            Grid.SetRow(dp_addobservedate, 1);
            cent_addobservedate = new CustomLabel
            {
                WidthRequest = 200,
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Margin = new Thickness(15, -7, -7, 3),
                IsVisible = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(cent_addobservedate, 1);
            var observeSection = new StackLayout { Orientation = StackOrientation.Horizontal };
            observeSection.Children.Add(lbl_FirstObserv);
            observeSection.Children.Add(dp_addobservedate);
            observeSection.Children.Add(cent_addobservedate);

            // Severity
            lbl_severity = new Label
            {
                TextColor = themeColor,
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                Text = Translate("severity"),
                Margin = new Thickness(15, 20, 1, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var severityRequired = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = new Thickness(1, 20, 5, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(severityRequired, 1);
            var severityHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            severityHeader.Children.Add(lbl_severity);
            severityHeader.Children.Add(severityRequired);

            cpic_severity = new Picker
            {
                WidthRequest = 260,
                Title = Translate("select"),
                TextColor = Color.Black,
                Margin = new Thickness(15, 3, 3, 3)
            };
            Grid.SetRow(cpic_severity, 1);
            var severitySection = new StackLayout { Orientation = StackOrientation.Vertical };
            severitySection.Children.Add(severityHeader);
            severitySection.Children.Add(cpic_severity);

            // Remarks
            lbl_remarks = new Label
            {
                TextColor = themeColor,
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                Text = Translate("remarks"),
                Margin = new Thickness(15, 20, 1, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cent_remarks = new Entry
            {
                TextColor = Color.Black,
                WidthRequest = 200,
                Margin = new Thickness(10, 3, 3, 3),
                Keyboard = Keyboard.Chat,
                FontFamily = normalFontFamily,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cent_remarks, 1);
            var remarksSection = new StackLayout { Orientation = StackOrientation.Vertical };
            remarksSection.Children.Add(lbl_remarks);
            remarksSection.Children.Add(cent_remarks);

            // Buttons
            lbl_cancel = new Label
            {
                TextColor = Color.DodgerBlue,
                FontFamily = normalFontFamily,
                Text = Translate("cancel"),
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(lbl_cancel, 1);
            btn_save = new Button
            {
                Text = Translate("save"),
                FontFamily = normalFontFamily,
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5, 5, 5, 5),
                BackgroundColor = themeColor
            };
            btn_save.Clicked += OnSaveClicked;
            Grid.SetColumn(btn_save, 2);
            var buttonGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            };
            buttonGrid.Children.Add(lbl_cancel);
            buttonGrid.Children.Add(btn_save);

            var formStack = new StackLayout { Orientation = StackOrientation.Vertical };
            formStack.Children.Add(allergicToSection);
            formStack.Children.Add(observeSection);
            formStack.Children.Add(severitySection);
            formStack.Children.Add(remarksSection);
            formStack.Children.Add(buttonGrid);

            var formScroll = new ScrollView { Content = formStack };
            var formHolder = new StackLayout { VerticalOptions = LayoutOptions.Center };
            formHolder.Children.Add(formScroll);

            st_addAllergies = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = true
            };
            st_addAllergies.Children.Add(formHolder);

            // Allergies list
            lbl_allergic = new Label
            {
                Text = Translate("allergieslist"),
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                TextColor = themeColor,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(10, 3, 3, 3)
            };
            var listDivider = new BoxView
            {
                HeightRequest = 2,
                Opacity = 0.5,
                Color = themeColor
            };
            lv_allergieslist = new ListView
            {
                HasUnevenRows = true,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(LoadAllergyItemTemplate)
            };
            var listStack = new StackLayout { Orientation = StackOrientation.Vertical };
            listStack.Children.Add(lbl_allergic);
            listStack.Children.Add(listDivider);
            listStack.Children.Add(lv_allergieslist);
            var listHolder = new StackLayout { Orientation = StackOrientation.Vertical };
            listHolder.Children.Add(listStack);

            var listFrame = new Frame
            {
                CornerRadius = 10,
                Margin = new Thickness(4),
                BackgroundColor = Color.White,
                Padding = new Thickness(7, 17, 15, 7),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Content = listHolder
            };

            // Allergy details
            lbl_allergyVM = new Label
            {
                Text = Translate("viewallergy"),
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                TextColor = themeColor,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(7, 3, 0, 3)
            };
            var viewDivider = new BoxView
            {
                HeightRequest = 2,
                Opacity = 0.5,
                Color = themeColor
            };

            var allergicToGrid = CreateDetailGrid();
            view_allergicto = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Text = Translate("allergicto"),
                Margin = new Thickness(15, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            view_doton = new Label
            {
                Text = ":",
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_doton, 1);
            view_allergicname = new Label
            {
                TextColor = themeColor,
                FontFamily = normalFontFamily,
                Margin = new Thickness(3, 3, 5, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_allergicname, 2);
            allergicToGrid.Children.Add(view_allergicto);
            allergicToGrid.Children.Add(view_doton);
            allergicToGrid.Children.Add(view_allergicname);

            var observeGrid = CreateDetailGrid();
            view_ftobserve = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Text = Translate("firstobserve"),
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            view_dottwo = new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_dottwo, 1);
            view_frstobserve = new Label
            {
                TextColor = themeColor,
                FontFamily = normalFontFamily,
                Margin = new Thickness(3, 3, 5, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_frstobserve, 2);
            observeGrid.Children.Add(view_ftobserve);
            observeGrid.Children.Add(view_dottwo);
            observeGrid.Children.Add(view_frstobserve);

            var severityGrid = CreateDetailGrid();
            view_sevrity = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Text = Translate("severity"),
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            view_dotthre = new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_dotthre, 1);
            view_severity = new Label
            {
                TextColor = themeColor,
                FontFamily = normalFontFamily,
                Margin = new Thickness(3, 3, 5, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_severity, 2);
            severityGrid.Children.Add(view_sevrity);
            severityGrid.Children.Add(view_dotthre);
            severityGrid.Children.Add(view_severity);

            gd_remarks = CreateDetailGrid();
            gd_remarks.IsVisible = false;
            view_remark = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Text = Translate("remarks"),
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            view_dotthree = new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_dotthree, 1);
            view_remarks = new Label
            {
                TextColor = themeColor,
                FontFamily = normalFontFamily,
                Margin = new Thickness(3, 3, 5, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(view_remarks, 2);
            gd_remarks.Children.Add(view_remark);
            gd_remarks.Children.Add(view_dotthree);
            gd_remarks.Children.Add(view_remarks);

            var detailStack = new StackLayout { Orientation = StackOrientation.Vertical };
            detailStack.Children.Add(lbl_allergyVM);
            detailStack.Children.Add(viewDivider);
            detailStack.Children.Add(allergicToGrid);
            detailStack.Children.Add(observeGrid);
            detailStack.Children.Add(severityGrid);
            detailStack.Children.Add(gd_remarks);

            btn_close = new Button
            {
                Text = Translate("close"),
                FontFamily = normalFontFamily,
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5, 5, 5, 5),
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = themeColor
            };
            btn_close.Clicked += OnCloseClicked;

            var detailHolder = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetColumn(detailHolder, 1);
            detailHolder.Children.Add(detailStack);
            detailHolder.Children.Add(btn_close);

            fr_allergview = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(7),
                Padding = new Thickness(7, 5, 7, 5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Content = detailHolder
            };
            Grid.SetColumn(fr_allergview, 1);

            gd_viewallergies = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                BackgroundColor = panelColor,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            gd_viewallergies.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gd_viewallergies.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gd_viewallergies.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            gd_viewallergies.Children.Add(listFrame);
            gd_viewallergies.Children.Add(fr_allergview);

            var contentStack = new StackLayout { Orientation = StackOrientation.Vertical };
            contentStack.Children.Add(st_addAllergies);
            contentStack.Children.Add(gd_viewallergies);

            st_main = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            st_main.Children.Add(contentStack);

            // Loading overlay
            cnt_actBackgnd = new ContentView
            {
                BackgroundColor = panelColor,
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            ai_loader = new ActivityIndicator
            {
                Color = themeColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = false,
                IsRunning = false,
                IsVisible = false
            };
            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1),
                FontFamily = nameFontFamily,
                Text = Translate("savedatamsg"),
                TextColor = themeColor
            };
            st_layer = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            st_layer.Children.Add(ai_loader);
            st_layer.Children.Add(lbl_loatext);

            var pageGrid = new Grid();
            pageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pageGrid.Children.Add(st_main);
            pageGrid.Children.Add(cnt_actBackgnd);
            pageGrid.Children.Add(st_layer);

            Content = pageGrid;
        }

        /// <summary>
        /// Three-column row used by each detail line: a label column and a value column in a 15:20
        /// star ratio, with a fixed 7-unit colon column between them. With 349 units of width, 7 go
        /// to the colon and the remaining 342 split into about 147 and 195.
        /// </summary>
        private static Grid CreateDetailGrid()
        {
            var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Absolute) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            return grid;
        }

        /// <summary>
        /// Resolves a translation key outside XAML by calling the markup extension directly, with a
        /// null service provider, and casts the result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The history is reloaded every time the page appears, not once in the constructor, so
        /// coming back to the page refreshes the list.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetAllergyHistory(dbId);
        }
        /// <summary>
        /// Resets the pickers, date and remarks, empties the detail labels, hides the detail grid
        /// and unbinds the list; the list is filled again only by the next GetAllergyHistory call.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            cpic_severity.SelectedIndex = -1;
            cpic_allergic_to.SelectedIndex = -1;
            dp_addobservedate.Date = DateTime.Now;
            cent_remarks.Text = "";
            cent_addobservedate.Text = "";
            view_allergicname.Text = "";
            view_sevrity.Text = "";
            view_remarks.Text = "";
            gd_viewallergies.IsVisible = false;
            lv_allergieslist.ItemsSource = null;
        }
        /// <summary>
        /// Declared async void, so callers cannot await it; the overlay flags are the only visible
        /// sign that the fetch is running.
        /// </summary>
        private async void GetAllergyHistory(string dbId)
        {
            if (Config.IsInternetConnected())
            {
                cnt_actBackgnd.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsRunning = true;
                st_layer.IsVisible = true;
                if (Config.IsInternetConnected())
                {
                    // One hard-coded user name skips the API and gets two locally built sample
                    // entries in the current language instead.
                    if (username != "sample.user@clinic.example")
                    {
                        using (var client = new HttpClient())
                        {
                            // The credentials and patient id are escaped as path segments, so a
                            // slash or space inside any of them stays inside its own segment.
                            string URIstring = Config.pcicApiUrl + "/api/allergy/getallergy/" + Uri.EscapeDataString(username) + "/" + Uri.EscapeDataString(password) + "/" + Uri.EscapeDataString(dbId);
                            var uri = new Uri(URIstring);
                            var response = await client.GetAsync(uri);
                            var result = await response.Content.ReadAsStringAsync();
                            var AllergyHistoryInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiAllergyHistoryInfoo>(result);

                            // Both branches hide the overlay; a successful reply with an empty
                            // data array leaves whatever the list already had bound.
                            if (AllergyHistoryInfo.success)
                            {
                                cnt_actBackgnd.IsVisible = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                                if (AllergyHistoryInfo.data.Length != 0)
                                {
                                    lv_allergieslist.ItemsSource = AllergyHistoryInfo.data;
                                }
                            }
                            else
                            {
                                cnt_actBackgnd.IsVisible = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsRunning = false;
                                st_layer.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        if (username == "sample.user@clinic.example")
                        {
                            // These checks use Contains, unlike the Equals checks in the
                            // constructor. If the language matches none of the three, the list
                            // stays unbound, but the overlay is still hidden below.
                            if (Utils.GetLanguage().Contains("es"))
                            {
                                AllergyHistory objHistory = new AllergyHistory();
                                objHistory.alergia = "Antibiótico";
                                objHistory._date = "15/06/2018";
                                objHistory.severidad = "suave";
                                objHistory.remarks = "sample text";

                                AllergyHistory objHistory1 = new AllergyHistory();
                                objHistory1.alergia = "Antibiótico";
                                objHistory1._date = "15/06/2018";
                                objHistory1.severidad = "suave";
                                objHistory1.remarks = "sample text";

                                AllergyHistory[] objHistoryArray = { objHistory, objHistory1 };
                                lv_allergieslist.ItemsSource = objHistoryArray;
                            }
                            else if (Utils.GetLanguage().Contains("en"))
                            {
                                AllergyHistory objHistory = new AllergyHistory();
                                objHistory.alergia = "Antibiotic";
                                objHistory._date = "15/06/2018";
                                objHistory.severidad = "Mild";
                                objHistory.remarks = "sample text";

                                AllergyHistory objHistory1 = new AllergyHistory();
                                objHistory1.alergia = "Antibiotic";
                                objHistory1._date = "15/06/2018";
                                objHistory1.severidad = "Mild";
                                objHistory1.remarks = "sample text";

                                AllergyHistory[] objHistoryArray = { objHistory, objHistory1 };
                                lv_allergieslist.ItemsSource = objHistoryArray;
                            }
                            else if (Utils.GetLanguage().Contains("fr"))
                            {
                                AllergyHistory objHistory = new AllergyHistory();
                                objHistory.alergia = "Antibiotique";
                                objHistory._date = "15/06/2018";
                                objHistory.severidad = "Peu sévère";
                                objHistory.remarks = "sample text";

                                AllergyHistory objHistory1 = new AllergyHistory();
                                objHistory1.alergia = "Antibiotique";
                                objHistory1._date = "15/06/2018";
                                objHistory1.severidad = "Peu sévère";
                                objHistory1.remarks = "sample text";

                                AllergyHistory[] objHistoryArray = { objHistory, objHistory1 };
                                lv_allergieslist.ItemsSource = objHistoryArray;
                            }
                            cnt_actBackgnd.IsVisible = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                        }
                    }
                }
            }
            else
            {
                // Without a connection no overlay is shown, only an alert.
                DisplayAlert(AppResources.VelvaTor_toast, AppResources.allergies_network_issue, AppResources.VelvaTor_ok);
            }
        }
        /// <summary>
        /// Copies str, skipping every character that appears anywhere in chars, so chars is treated
        /// as a set and not as a substring: RemoveChars("a-b+c", "-+") gives "abc". A null argument
        /// throws from ToArray.
        /// </summary>
        public static string RemoveChars(string str, string chars)
        {
            var chs = chars.ToArray();
            var ch = str.ToArray();
            var builder = new StringBuilder(ch.Length);

            for (int i = 0; i < ch.Length; i++)
            {
                if (Array.IndexOf(chs, ch[i]) == -1)
                    builder.Append(ch[i]);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Shows the overlay before sendAllergyData starts; only the REST callback hides it again.
        /// </summary>
        private void OnSaveClicked(object sender, EventArgs e)
        {
            if (Config.IsInternetConnected())
            {
                cnt_actBackgnd.IsVisible = true;
                ai_loader.IsVisible = true;
                ai_loader.IsRunning = true;
                st_layer.IsVisible = true;
                sendAllergyData();
            }
            else
            {
                DisplayAlert(AppResources.VelvaTor_toast, AppResources.allergies_network_issue, AppResources.VelvaTor_ok);
            }
        }
        private async void sendAllergyData()
        {
            var genderCode = "";
            string allergyremarks = cent_remarks.Text.ToStringOrEmpty();
            // The nested RemoveChars calls strip each argument's characters in turn. Because each
            // argument is a set, a multi-character argument removes each of its characters
            // separately, wherever they occur.
            string[] strings = new string[] { RemoveChars(RemoveChars(RemoveChars(RemoveChars(RemoveChars(RemoveChars(RemoveChars(RemoveChars(allergyremarks, "-"), "+"), "_"), ";"), "Â"), "Ã"), "ï¿½"), "'\\")};
            // An empty remark leaves genderCode as the empty string sent for remarks; otherwise
            // the stripped text is sent.
            if (allergyremarks.Length > 0) {
                genderCode = strings[0];
            }
            // The fields value is a single-quoted object string built by concatenation and
            // URL-encoded as a whole. An unselected picker adds nothing, because concatenating a
            // null item yields empty. The date is formatted dd/MM/yyyy and the language code is
            // upper-cased, so es becomes ES.
            Dictionary<string, string> content = new Dictionary<string, string>
            {
                {"username",username },
                {"password",password},
                {"fields", System.Net.WebUtility.UrlEncode("{'patientId':'"+ dbId +"','allergyto':'" + cpic_allergic_to.SelectedItem +"','observedate':'" + dp_addobservedate.Date.ToString("dd/MM/yyyy") + "','severity':'"  + cpic_severity.SelectedItem +"','remarks':'" + genderCode +"','dblanguage':'"+ Utils.GetLanguage().ToUpper() +"'}")}

            };
            // The callback's flag is compared with the string yes. On success the form resets, the
            // list is unbound and the history is fetched again so the new entry appears; on
            // failure only the overlay is hidden.
            DependencyService.Get<IRestService>().RsServiceRequest(Config.pcicApiUrl + "/api/allergy/insertallergy", content, "Post", AppResources.allergies_messages, AppResources.VelvaTor_ok, async (success, response) =>
             {
                 if (success.Equals("yes"))
                 {
                     cpic_severity.SelectedIndex = -1;
                     cpic_allergic_to.SelectedIndex = -1;
                     dp_addobservedate.Date = DateTime.Now;
                     cent_remarks.Text = "";
                     cent_addobservedate.Text = "";
                     gd_viewallergies.IsVisible = false;

                     cnt_actBackgnd.IsVisible = false;
                     ai_loader.IsVisible = false;
                     ai_loader.IsRunning = false;
                     st_layer.IsVisible = false;

                     lv_allergieslist.ItemsSource = null;
                     // This waits until the list reports a null ItemsSource before reloading, so
                     // the fetch starts from an unbound list.
                     while (lv_allergieslist.ItemsSource != null)
                     {
                         await System.Threading.Tasks.Task.Delay(1000);
                     }
                     GetAllergyHistory(dbId);
                 }
                 else
                 {
                     cnt_actBackgnd.IsVisible = false;
                     ai_loader.IsVisible = false;
                     ai_loader.IsRunning = false;
                     st_layer.IsVisible = false;
                 }
             });
        }
    }
}

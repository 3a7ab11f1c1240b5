/*
 * Builds the diabetes-reading page in code: a form with two numeric reading entries, a date
 * picker, a comment picker and cancel/save controls; a history pane with arrow images, a list and
 * a close button; and a translucent loading overlay. The form, history and overlay all sit in one
 * grid cell, so the overlay draws on top when shown. InitializeComponent assigns the named fields
 * and wires the save, close and list events to the partial class's handlers. Static helpers supply
 * per-platform font names, translated text and uniform labels, markers and entries.
 */
using System.Collections.Generic;

using ZenbeNo.Behaviors;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class PatientDiabeticPage : ContentPage
    {
        public PatientDiabeticPage()
        {
            // Assigns every named field, so it must run before anything reads them.
            InitializeComponent();
            this.SetValue(NavigationPage.HasBackButtonProperty, false);
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);
        }

        private void InitializeComponent()
        {
            var nameFont = CreateFont("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
            var phoneFont = CreateFont("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
            var normalFont = CreateFont("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

            Resources = new ResourceDictionary();
            Resources.Add("Name", nameFont);
            Resources.Add("Phone", phoneFont);
            Resources.Add("Normal", normalFont);

            BackgroundColor = Color.White;
            Title = "Patient Diabetics";

            var labelColor = Color.FromHex("#3F5E9B");
            var buttonColor = Color.FromHex("#4464A3");
            var mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

            var mainGrid = new Grid();
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            st_main = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(st_main, 0);
            Grid.SetRow(st_main, 0);

            // Form for adding a new reading
            st_addDiabetes = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var centerLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
            var scrollView = new ScrollView();
            var formLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            var fastingLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var fastingHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lbl_fastingbs = CreateFieldLabel("fasting", new Thickness(15, 0, 1, 3), labelColor, nameFont, mediumSize);
            fastingHeader.Children.Add(lbl_fastingbs);
            fastingHeader.Children.Add(CreateRequiredMark(false));
            fastingLayout.Children.Add(fastingHeader);
            cent_fastbloodsugar = CreateReadingEntry(normalFont);
            fastingLayout.Children.Add(cent_fastbloodsugar);
            formLayout.Children.Add(fastingLayout);

            var postprandialLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var postprandialHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lbl_postprandialbs = CreateFieldLabel("postprandial", new Thickness(15, 20, 1, 3), labelColor, nameFont, mediumSize);
            postprandialHeader.Children.Add(lbl_postprandialbs);
            postprandialHeader.Children.Add(CreateRequiredMark(false));
            postprandialLayout.Children.Add(postprandialHeader);
            cent_postprandialbloodsugar = CreateReadingEntry(normalFont);
            postprandialLayout.Children.Add(cent_postprandialbloodsugar);
            formLayout.Children.Add(postprandialLayout);

            var dateLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var dateHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            lbl_date = CreateFieldLabel("date", new Thickness(15, 20, 1, 3), labelColor, nameFont, mediumSize);
            dateHeader.Children.Add(lbl_date);
            dateHeader.Children.Add(CreateRequiredMark(true));
            dateLayout.Children.Add(dateHeader);
            dp_adddate = new CustomDatePicker
            {
                WidthRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1),
                Format = "dd/MM/yyyy"
            };
            Grid.SetColumn(dp_adddate, 0);
            Grid.SetRow(dp_adddate, 1);
            dateLayout.Children.Add(dp_adddate);
            cent_adddate = new CustomLabel
            {
                WidthRequest = 200,
                TextColor = Color.Black,
                FontFamily = normalFont,
                Margin = new Thickness(15, -7, -7, 3),
                IsVisible = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(cent_adddate, 0);
            Grid.SetRow(cent_adddate, 1);
            dateLayout.Children.Add(cent_adddate);
            formLayout.Children.Add(dateLayout);

            var commentsLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var commentsHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            lbl_comments = CreateFieldLabel("comment", new Thickness(15, 20, 1, 3), labelColor, nameFont, mediumSize);
            commentsHeader.Children.Add(lbl_comments);
            commentsHeader.Children.Add(CreateRequiredMark(true));
            commentsLayout.Children.Add(commentsHeader);
            cpic_comments = new Picker
            {
                WidthRequest = 260,
                Title = Translate("select"),
                TextColor = Color.Black,
                Margin = new Thickness(15, 3, 3, 3)
            };
            Grid.SetColumn(cpic_comments, 0);
            Grid.SetRow(cpic_comments, 1);
            commentsLayout.Children.Add(cpic_comments);
            formLayout.Children.Add(commentsLayout);

            var actionGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            };
            lbl_cancel = new Label
            {
                TextColor = Color.FromHex("#5780D1"),
                Text = Translate("cancel"),
                FontFamily = normalFont,
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lbl_cancel, 0);
            Grid.SetColumn(lbl_cancel, 1);
            actionGrid.Children.Add(lbl_cancel);
            btn_save = new Button
            {
                FontFamily = normalFont,
                Text = Translate("save"),
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5),
                BackgroundColor = buttonColor
            };
            Grid.SetRow(btn_save, 0);
            Grid.SetColumn(btn_save, 2);
            btn_save.Clicked += OnSaveClicked;
            actionGrid.Children.Add(btn_save);
            formLayout.Children.Add(actionGrid);

            scrollView.Content = formLayout;
            centerLayout.Children.Add(scrollView);
            st_addDiabetes.Children.Add(centerLayout);
            st_main.Children.Add(st_addDiabetes);

            // History of earlier readings
            st_Diabhistory = new StackLayout
            {
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            gri_diabut = new Grid { BackgroundColor = Color.White };
            gri_diabut.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            gri_diabut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gri_diabut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gri_diabut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            imv_dialeft = new Image
            {
                Scale = 1,
                IsVisible = false,
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(1, 2, 1, 2),
                Source = new OnPlatform<ImageSource>
                {
                    iOS = "left_arrgray.png",
                    Android = "left_arrgray.png",
                    WinPhone = "Assets/left_arrgray.png"
                }
            };
            Grid.SetRow(imv_dialeft, 0);
            Grid.SetColumn(imv_dialeft, 0);
            gri_diabut.Children.Add(imv_dialeft);

            lbl_dianumber = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                HeightRequest = 45,
                WidthRequest = 130,
                FontSize = mediumSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetRow(lbl_dianumber, 0);
            Grid.SetColumn(lbl_dianumber, 1);
            gri_diabut.Children.Add(lbl_dianumber);

            imv_diaright = new Image
            {
                Scale = 1,
                IsVisible = false,
                Margin = new Thickness(1, 2, 1, 2),
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = new OnPlatform<ImageSource>
                {
                    iOS = "right_arrgray.png",
                    Android = "right_arrgray.png",
                    WinPhone = "Assets/right_arrgray.png"
                }
            };
            Grid.SetRow(imv_diaright, 0);
            Grid.SetColumn(imv_diaright, 2);
            gri_diabut.Children.Add(imv_diaright);
            st_Diabhistory.Children.Add(gri_diabut);

            lv_diabeticList = new ListView
            {
                HasUnevenRows = true,
                Margin = new Thickness(30, 0, 30, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None
            };
            lv_diabeticList.ItemTapped += OnItemTapped;
            lv_diabeticList.ItemSelected += OnItemSelected;
            lv_diabeticList.ItemTemplate = new DataTemplate(new DiabeticItemTemplate { root = this }.LoadDataTemplate);
            st_Diabhistory.Children.Add(lv_diabeticList);

            var closeGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            closeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var firstSpacer = new Label { Text = "" };
            Grid.SetRow(firstSpacer, 0);
            Grid.SetColumn(firstSpacer, 0);
            closeGrid.Children.Add(firstSpacer);
            var secondSpacer = new Label { Text = "" };
            Grid.SetRow(secondSpacer, 0);
            Grid.SetColumn(secondSpacer, 1);
            closeGrid.Children.Add(secondSpacer);

            btn_close = new Button
            {
                Text = Translate("close"),
                FontFamily = normalFont,
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5),
                WidthRequest = 130,
                BackgroundColor = buttonColor
            };
            Grid.SetRow(btn_close, 0);
            Grid.SetColumn(btn_close, 2);
            btn_close.Clicked += OnCloseClicked;
            closeGrid.Children.Add(btn_close);
            st_Diabhistory.Children.Add(closeGrid);

            st_main.Children.Add(st_Diabhistory);
            mainGrid.Children.Add(st_main);

            // Loading overlay
            cnt_actBackgnd = new ContentView
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            mainGrid.Children.Add(cnt_actBackgnd);

            st_layer = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            ai_loader = new ActivityIndicator
            {
                Color = labelColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = false,
                IsRunning = false,
                IsVisible = false
            };
            st_layer.Children.Add(ai_loader);
            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1),
                Text = Translate("fetchdata"),
                FontFamily = nameFont,
                TextColor = labelColor
            };
            st_layer.Children.Add(lbl_loatext);
            mainGrid.Children.Add(st_layer);

            Content = mainGrid;
        }

        /// <summary>
        /// Picks the font string by runtime platform name: Android, iOS and UWP each get their own
        /// path format.
        /// </summary>
        private static OnPlatform<string> CreateFont(string android, string iOS, string uwp)
        {
            var font = new OnPlatform<string>();
            font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
            font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = iOS });
            font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
            return font;
        }

        private static string Translate(string key)
        {
            // Resolves the key through the translation markup extension, passing no service
            // provider.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static Label CreateFieldLabel(string key, Thickness margin, Color textColor, string fontFamily, double fontSize)
        {
            var label = new Label
            {
                TextColor = textColor,
                FontFamily = fontFamily,
                FontSize = fontSize,
                Text = Translate(key),
                Margin = margin,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            return label;
        }

        /// <summary>
        /// The asterisk is always created so header rows line up, and is shown only when isVisible
        /// is true (date and comment).
        /// </summary>
        private static Label CreateRequiredMark(bool isVisible)
        {
            var mark = new Label
            {
                Text = "*",
                IsVisible = isVisible,
                TextColor = Color.Red,
                Margin = new Thickness(1, 20, 5, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(mark, 0);
            Grid.SetColumn(mark, 1);
            return mark;
        }

        private static Entry CreateReadingEntry(string fontFamily)
        {
            var entry = new Entry
            {
                TextColor = Color.Black,
                FontFamily = fontFamily,
                WidthRequest = 260,
                Margin = new Thickness(15, 3, 3, 3),
                Keyboard = Keyboard.Numeric,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(entry, 0);
            Grid.SetRow(entry, 1);
            // Caps each reading at three characters, for example "180".
            entry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 3 });
            return entry;
        }
    }
}

/*
 * Builds the specialization page in code: an entry form, a hidden list-and-detail view, cancel and
 * save actions, and a saving overlay that shares the single grid cell so it covers the form.
 */
using ZenbeNo.CustomRenders;
using ZenbeNo.FontFamily;
using ZenbeNo.TranslateLanguage;
using ZenbeNo.Utils;
using Plugin.Connectivity;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
namespace ZenbeNo.XAML
{
    public partial class AddSpecializationDetails : ContentPage
    { 
        public AddSpecializationDetails ()
        {
            InitializeComponent();
        }

        private static string Translate(string key)
        {
            // Resolves a text key through the translation markup extension, passing no service
            // provider, and casts the result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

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

            string nameFontFamily = nameFont;
            string normalFontFamily = normalFont;
            var accentColor = Color.FromHex("#3F5E9B");
            var pageColor = Color.FromHex("#F2F2F2");
            double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

            cnt_page = this;
            BackgroundColor = pageColor;

            cnt_pagename = new ToolbarItem { Priority = 0 };
            ToolbarItems.Add(cnt_pagename);

            // Entry form
            lbl_special = new Label
            {
                TextColor = accentColor,
                FontSize = mediumSize,
                Text = Translate("specialization"),
                FontFamily = nameFontFamily,
                Margin = new Thickness(15, 0, 1, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var specialHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            specialHeader.Children.Add(lbl_special);
            specialHeader.Children.Add(new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = new Thickness(1, 0, 5, 8),
                HorizontalTextAlignment = TextAlignment.Start
            });

            cpic_special = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = Translate("selectspeci"),
                TextColor = Color.Black,
                Margin = new Thickness(15, 0, 15, 0)
            };

            cent_specialization = new Entry
            {
                PlaceholderColor = Color.LightGray,
                Placeholder = Translate("entspeciali"),
                IsVisible = false,
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(15, 0, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Chat
            };

            lbl_fromyear = new Label
            {
                TextColor = accentColor,
                FontSize = mediumSize,
                FontFamily = nameFontFamily,
                Text = Translate("fromyear"),
                Margin = new Thickness(15, 0, 1, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var fromYearHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            fromYearHeader.Children.Add(lbl_fromyear);
            fromYearHeader.Children.Add(new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = new Thickness(1, 0, 5, 8),
                HorizontalTextAlignment = TextAlignment.Start
            });

            cpic_fromyear = new Picker
            {
                Title = Translate("selectyear"),
                TextColor = Color.Black,
                Margin = new Thickness(15, 0, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            lbl_toyear = new Label
            {
                TextColor = accentColor,
                FontSize = mediumSize,
                FontFamily = nameFontFamily,
                Text = Translate("toyear"),
                Margin = new Thickness(15, 0, 1, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            var toYearHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            toYearHeader.Children.Add(lbl_toyear);
            toYearHeader.Children.Add(new Label
            {
                Text = "*",
                TextColor = Color.Red,
                FontFamily = normalFontFamily,
                Margin = new Thickness(1, 0, 5, 8),
                HorizontalTextAlignment = TextAlignment.Start
            });

            cpic_toyear = new Picker
            {
                Title = Translate("selectyear"),
                TextColor = Color.Black,
                Margin = new Thickness(15, 0, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cpic_toyear, 0);
            Grid.SetRow(cpic_toyear, 1);

            var formStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 0, 30, 0)
            };
            formStack.Children.Add(specialHeader);
            formStack.Children.Add(cpic_special);
            formStack.Children.Add(cent_specialization);
            formStack.Children.Add(fromYearHeader);
            formStack.Children.Add(cpic_fromyear);
            formStack.Children.Add(toYearHeader);
            formStack.Children.Add(cpic_toyear);

            var formScroll = new ScrollView { Content = formStack };
            var formHolder = new StackLayout();
            formHolder.Children.Add(formScroll);

            st_addspeci = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = true
            };
            st_addspeci.Children.Add(formHolder);

            // View of a saved specialization
            lbl_speciname = new Label
            {
                Text = Translate("specialization"),
                TextColor = accentColor,
                FontSize = mediumSize,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = nameFontFamily,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 7, 5, 7)
            };
            var listHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            listHeader.Children.Add(lbl_speciname);
            listHeader.Children.Add(new BoxView { HeightRequest = 2, Opacity = 0.5, Color = accentColor });

            lv_specialList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };

            var listStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(listStack, 0);
            Grid.SetColumn(listStack, 0);

            var listFrame = new Frame
            {
                CornerRadius = 10,
                Margin = new Thickness(4),
                BackgroundColor = Color.White,
                Padding = new Thickness(7, 7, 7, 7),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };

            lbl_specititl = new Label
            {
                Text = Translate("viewspeciali"),
                TextColor = accentColor,
                FontFamily = nameFontFamily,
                FontSize = mediumSize,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(10, 3, 3, 3)
            };

            var editSource = new OnPlatform<ImageSource>
            {
                iOS = "edit_circlegreen.png",
                Android = "edit_circlegreen.png",
                WinPhone = "Assets/edit_circlegreen.png"
            };
            btn_edit = new Image
            {
                Scale = 1,
                HeightRequest = 40,
                WidthRequest = 35,
                Margin = new Thickness(5, 0, 3, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = editSource
            };

            var deleteSource = new OnPlatform<ImageSource>
            {
                iOS = "delete_icon.png",
                Android = "delete_icon.png",
                WinPhone = "Assets/delete_icon.png"
            };
            btn_delte = new Image
            {
                Scale = 1,
                HeightRequest = 40,
                WidthRequest = 35,
                Margin = new Thickness(5, 0, 3, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = deleteSource
            };

            var viewTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            viewTitle.Children.Add(lbl_specititl);
            viewTitle.Children.Add(btn_edit);
            viewTitle.Children.Add(btn_delte);

            var specialGrid = new Grid();
            specialGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            specialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            specialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
            specialGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            view_special = new Label
            {
                FontFamily = normalFontFamily,
                TextColor = Color.Black,
                Text = Translate("specialization"),
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            specialGrid.Children.Add(view_special, 0, 0);

            view_dot = new Label
            {
                Text = ":",
                FontFamily = normalFontFamily,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            specialGrid.Children.Add(view_dot, 1, 0);

            view_specialname = new Label
            {
                TextColor = accentColor,
                FontFamily = normalFontFamily,
                Margin = new Thickness(0, 3, 10, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            specialGrid.Children.Add(view_specialname, 2, 0);

            var fromYearGrid = new Grid();
            fromYearGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            fromYearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            fromYearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
            fromYearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            view_fromyear = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Text = Translate("fromyear"),
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            fromYearGrid.Children.Add(view_fromyear, 0, 0);

            view_dotone = new Label
            {
                Text = ":",
                FontFamily = normalFontFamily,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            fromYearGrid.Children.Add(view_dotone, 1, 0);

            view_fromyename = new Label
            {
                FontFamily = normalFontFamily,
                TextColor = accentColor,
                Margin = new Thickness(0, 3, 10, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            fromYearGrid.Children.Add(view_fromyename, 2, 0);

            var toYearGrid = new Grid();
            toYearGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            toYearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            toYearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
            toYearGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            view_toyear = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Text = Translate("toyear"),
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            toYearGrid.Children.Add(view_toyear, 0, 0);

            view_dottwo = new Label
            {
                FontFamily = normalFontFamily,
                Text = ":",
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            toYearGrid.Children.Add(view_dottwo, 1, 0);

            view_toyearname = new Label
            {
                FontFamily = normalFontFamily,
                TextColor = accentColor,
                Margin = new Thickness(0, 3, 10, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            toYearGrid.Children.Add(view_toyearname, 2, 0);

            var detailStack = new StackLayout { Orientation = StackOrientation.Vertical };
            detailStack.Children.Add(viewTitle);
            detailStack.Children.Add(new BoxView { HeightRequest = 2, Opacity = 0.5, Color = accentColor });
            detailStack.Children.Add(specialGrid);
            detailStack.Children.Add(fromYearGrid);
            detailStack.Children.Add(toYearGrid);

            btn_close = new Button
            {
                Text = Translate("close"),
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5, 5, 5, 5),
                WidthRequest = 100,
                FontFamily = normalFontFamily,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = accentColor
            };
            btn_close.Clicked += OnCloseClicked;

            var detailHolder = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(detailHolder, 0);
            Grid.SetColumn(detailHolder, 1);
            detailHolder.Children.Add(detailStack);
            detailHolder.Children.Add(btn_close);

            fr_Qualifview = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(7),
                Padding = new Thickness(7, 5, 7, 5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Content = detailHolder
            };
            Grid.SetRow(fr_Qualifview, 0);
            Grid.SetColumn(fr_Qualifview, 1);

            var viewGrid = new Grid();
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            st_viewspeci = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                BackgroundColor = pageColor
            };

            var mainStack = new StackLayout { Orientation = StackOrientation.Vertical };

            st_main = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(st_main, 0);
            Grid.SetRow(st_main, 0);

            var pageGrid = new Grid();
            pageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var itemTemplate = new DataTemplate();
            var templateLoader = new SpecializationItemTemplate();
            templateLoader.parentValues = new object[] { itemTemplate, lv_specialList, listStack, listFrame, viewGrid, st_viewspeci, mainStack, st_main, pageGrid, this };
            templateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            lv_specialList.ItemTemplate = itemTemplate;

            listStack.Children.Add(listHeader);
            listStack.Children.Add(lv_specialList);
            listFrame.Content = listStack;

            viewGrid.Children.Add(listFrame);
            viewGrid.Children.Add(fr_Qualifview);
            st_viewspeci.Children.Add(viewGrid);

            // Cancel / save actions
            var actionGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 40, 0)
            };

            lbl_cancel = new Label
            {
                TextColor = accentColor,
                FontFamily = normalFontFamily,
                Text = Translate("cancel"),
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            actionGrid.Children.Add(lbl_cancel, 1, 0);

            btn_addnew = new Button
            {
                Text = Translate("save"),
                FontFamily = normalFontFamily,
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5, 5, 5, 5),
                BackgroundColor = accentColor
            };
            btn_addnew.Clicked += OnSaveClicked;
            actionGrid.Children.Add(btn_addnew, 2, 0);

            mainStack.Children.Add(st_addspeci);
            mainStack.Children.Add(st_viewspeci);
            mainStack.Children.Add(actionGrid);
            st_main.Children.Add(mainStack);
            pageGrid.Children.Add(st_main);

            // Saving overlay
            actIndview = new ContentView
            {
                BackgroundColor = pageColor,
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            pageGrid.Children.Add(actIndview);

            ai_loader = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Color = accentColor,
                IsRunning = false,
                IsVisible = false,
                IsEnabled = false
            };

            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1),
                FontFamily = nameFontFamily,
                Text = Translate("savedatamsg"),
                TextColor = accentColor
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
            pageGrid.Children.Add(st_layer);

            Content = pageGrid;
        }
    }
}

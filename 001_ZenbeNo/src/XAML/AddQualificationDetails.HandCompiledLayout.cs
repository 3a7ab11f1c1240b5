/*
 * Builds the qualification page in code: an entry form, a hidden list-and-details view, save and
 * cancel controls, and a loading overlay.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.TranslateLanguage;

namespace ZenbeNo.XAML
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddQualificationDetails : ContentPage
	{
        /// <summary>
        /// The page grid stacks the main content, a dimming view and the loader layer in its single
        /// cell.
        /// </summary>
        private void InitializeComponent()
        {
            Func<string, string> translate = key => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            Func<string, string, string, OnPlatform<string>> fontFor = (android, ios, uwp) =>
            {
                var font = new OnPlatform<string>();
                font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
                font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = ios });
                font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
                return font;
            };

            OnPlatform<string> nameFont = fontFor("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
            OnPlatform<string> phoneFont = fontFor("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
            OnPlatform<string> normalFont = fontFor("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

            Resources = new ResourceDictionary();
            Resources.Add("Name", nameFont);
            Resources.Add("Phone", phoneFont);
            Resources.Add("Normal", normalFont);

            BackgroundColor = Color.FromHex("#F2F2F2");

            double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

            cnt_pagename = new ToolbarItem { Priority = 0 };
            ToolbarItems.Add(cnt_pagename);

            Grid pageGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } }
            };

            st_main = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            StackLayout formHolder = new StackLayout { Orientation = StackOrientation.Vertical };

            st_addquali = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                IsVisible = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 30, 0)
            };

            StackLayout formScrollHolder = new StackLayout();
            ScrollView formScroll = new ScrollView();

            StackLayout formFields = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center
            };

            StackLayout qualificationHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            lbl_qualif = new Label
            {
                TextColor = Color.FromHex("#3F5E9B"),
                FontFamily = nameFont,
                FontSize = mediumSize,
                Text = translate("qualification"),
                Margin = new Thickness(0, 0, 1, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            qualificationHeader.Children.Add(lbl_qualif);

            Label requiredQualification = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = new Thickness(1, 0, 5, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            qualificationHeader.Children.Add(requiredQualification);
            formFields.Children.Add(qualificationHeader);

            cpic_qualifiList = new Picker
            {
                Title = translate("selectquali"),
                TextColor = Color.Black,
                WidthRequest = 260,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            formFields.Children.Add(cpic_qualifiList);

            cent_qualiname = new Entry
            {
                IsVisible = false,
                PlaceholderColor = Color.LightGray,
                Placeholder = translate("entquali"),
                TextColor = Color.Black,
                FontFamily = normalFont,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 3, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Chat
            };
            formFields.Children.Add(cent_qualiname);

            StackLayout collegeHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            lbl_college = new Label
            {
                TextColor = Color.FromHex("#3F5E9B"),
                FontSize = mediumSize,
                FontFamily = nameFont,
                Text = translate("nameofinst"),
                Margin = new Thickness(0, 0, 1, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            collegeHeader.Children.Add(lbl_college);

            Label requiredCollege = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                FontFamily = normalFont,
                Margin = new Thickness(1, 0, 5, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            collegeHeader.Children.Add(requiredCollege);
            formFields.Children.Add(collegeHeader);

            cent_collname = new Entry
            {
                TextColor = Color.Black,
                FontFamily = normalFont,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 3, 0),
                Keyboard = Keyboard.Chat,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            formFields.Children.Add(cent_collname);

            StackLayout yearHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            lbl_year = new Label
            {
                TextColor = Color.FromHex("#3F5E9B"),
                FontSize = mediumSize,
                FontFamily = nameFont,
                Text = translate("passingyear"),
                Margin = new Thickness(0, 0, 1, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            yearHeader.Children.Add(lbl_year);

            Label requiredYear = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                FontFamily = normalFont,
                Margin = new Thickness(1, 0, 5, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            yearHeader.Children.Add(requiredYear);
            formFields.Children.Add(yearHeader);

            cpic_year = new Picker
            {
                Title = translate("selectyear"),
                TextColor = Color.Black,
                Margin = new Thickness(0, 0, 3, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            formFields.Children.Add(cpic_year);

            formScroll.Content = formFields;
            formScrollHolder.Children.Add(formScroll);
            st_addquali.Children.Add(formScrollHolder);
            formHolder.Children.Add(st_addquali);

            st_viewquali = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                BackgroundColor = Color.FromHex("#F2F2F2"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Grid viewColumns = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            Frame listFrame = new Frame
            {
                CornerRadius = 10,
                Margin = 4,
                BackgroundColor = Color.FromRgba(255, 255, 255, 255),
                Padding = new Thickness(7, 7, 7, 7),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            StackLayout listHolder = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(listHolder, 0);
            Grid.SetColumn(listHolder, 0);

            StackLayout listStack = new StackLayout { Orientation = StackOrientation.Vertical };

            lbl_qualifi = new Label
            {
                Text = translate("qualilist"),
                TextColor = Color.FromHex("#3F5E9B"),
                HorizontalOptions = LayoutOptions.Center,
                FontSize = mediumSize,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = nameFont,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 7, 5, 7)
            };
            listStack.Children.Add(lbl_qualifi);

            BoxView listDivider = new BoxView
            {
                HeightRequest = 2,
                Opacity = 0.5,
                Color = Color.FromHex("#3F5E9B")
            };
            listStack.Children.Add(listDivider);

            lv_qualifiList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            listStack.Children.Add(lv_qualifiList);

            listHolder.Children.Add(listStack);
            listFrame.Content = listHolder;
            viewColumns.Children.Add(listFrame, 0, 0);

            fr_Qualifview = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.FromRgba(255, 255, 255, 255),
                Margin = 7,
                Padding = new Thickness(7, 5, 7, 5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };

            StackLayout detailsHolder = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(detailsHolder, 0);
            Grid.SetColumn(detailsHolder, 1);

            StackLayout detailsStack = new StackLayout { Orientation = StackOrientation.Vertical };

            StackLayout detailsHeader = new StackLayout { Orientation = StackOrientation.Horizontal };

            lbl_qualifiVM = new Label
            {
                Text = translate("viewquali"),
                FontFamily = nameFont,
                TextColor = Color.FromHex("#3F5E9B"),
                FontSize = mediumSize,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(7, 3, 0, 3)
            };
            detailsHeader.Children.Add(lbl_qualifiVM);

            btn_edit = new Image
            {
                Scale = 1,
                HeightRequest = 40,
                WidthRequest = 35,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = new OnPlatform<ImageSource>
                {
                    iOS = "edit_circlegreen.png",
                    Android = "edit_circlegreen.png",
                    WinPhone = "Assets/edit_circlegreen.png"
                }
            };
            detailsHeader.Children.Add(btn_edit);

            btn_delte = new Image
            {
                Scale = 1,
                HeightRequest = 40,
                WidthRequest = 35,
                Margin = new Thickness(5, 0, 2, 0),
                HorizontalOptions = LayoutOptions.End,
                Source = new OnPlatform<ImageSource>
                {
                    iOS = "delete_icon.png",
                    Android = "delete_icon.png",
                    WinPhone = "Assets/delete_icon.png"
                }
            };
            detailsHeader.Children.Add(btn_delte);
            detailsStack.Children.Add(detailsHeader);

            BoxView detailsDivider = new BoxView
            {
                HeightRequest = 2,
                Opacity = 0.5,
                Color = Color.FromHex("#3F5E9B")
            };
            detailsStack.Children.Add(detailsDivider);

            Grid qualificationRow = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }
                }
            };

            view_quali = new Label
            {
                TextColor = Color.Black,
                Text = translate("qualification"),
                FontFamily = normalFont,
                Margin = new Thickness(15, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            qualificationRow.Children.Add(view_quali, 0, 0);

            view_doton = new Label
            {
                Text = ":",
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            qualificationRow.Children.Add(view_doton, 1, 0);

            view_qualiname = new Label
            {
                TextColor = Color.FromHex("#5780D1"),
                Margin = new Thickness(3, 3, 5, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            qualificationRow.Children.Add(view_qualiname, 2, 0);
            detailsStack.Children.Add(qualificationRow);

            Grid collegeRow = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }
                }
            };

            view_colle = new Label
            {
                TextColor = Color.Black,
                Text = translate("nameofinst"),
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            collegeRow.Children.Add(view_colle, 0, 0);

            view_dottwo = new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            collegeRow.Children.Add(view_dottwo, 1, 0);

            view_collename = new Label
            {
                TextColor = Color.FromHex("#5780D1"),
                Margin = new Thickness(3, 3, 5, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            collegeRow.Children.Add(view_collename, 2, 0);
            detailsStack.Children.Add(collegeRow);

            Grid yearRow = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) }
                }
            };

            view_year = new Label
            {
                TextColor = Color.Black,
                Text = translate("passingyear"),
                Margin = new Thickness(15, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            yearRow.Children.Add(view_year, 0, 0);

            view_dotthre = new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 0, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            yearRow.Children.Add(view_dotthre, 1, 0);

            view_yearname = new Label
            {
                TextColor = Color.FromHex("#5780D1"),
                Margin = new Thickness(3, 3, 5, 3),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = normalFont
            };
            yearRow.Children.Add(view_yearname, 2, 0);
            detailsStack.Children.Add(yearRow);

            detailsHolder.Children.Add(detailsStack);

            btn_close = new Button
            {
                Text = translate("close"),
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5, 5, 5, 5),
                FontFamily = normalFont,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromHex("#3F5E9B")
            };
            btn_close.Clicked += OnCloseClicked;
            detailsHolder.Children.Add(btn_close);

            fr_Qualifview.Content = detailsHolder;
            viewColumns.Children.Add(fr_Qualifview, 1, 0);
            st_viewquali.Children.Add(viewColumns);
            formHolder.Children.Add(st_viewquali);

            Grid buttonRow = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 40, 0)
            };

            lbl_cancel = new Label
            {
                TextColor = Color.FromHex("#5785D1"),
                Text = translate("cancel"),
                FontFamily = normalFont,
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            buttonRow.Children.Add(lbl_cancel, 1, 0);

            btn_save = new Button
            {
                Text = translate("save"),
                HeightRequest = 47,
                TextColor = Color.White,
                FontFamily = normalFont,
                Margin = new Thickness(5, 5, 5, 5),
                BackgroundColor = Color.FromHex("#4464A3")
            };
            btn_save.Clicked += OnSaveClicked;
            buttonRow.Children.Add(btn_save, 2, 0);
            formHolder.Children.Add(buttonRow);

            st_main.Children.Add(formHolder);
            pageGrid.Children.Add(st_main, 0, 0);

            actIndview = new ContentView
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            pageGrid.Children.Add(actIndview);

            st_layer = new StackLayout
            {
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            ai_loader = new ActivityIndicator
            {
                Color = Color.FromHex("#3F5E9B"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                IsVisible = false,
                IsEnabled = false
            };
            st_layer.Children.Add(ai_loader);

            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = 1,
                FontFamily = nameFont,
                Text = translate("savedatamsg"),
                TextColor = Color.FromHex("#3F5E9B"),
                XAlign = TextAlignment.Center
            };
            st_layer.Children.Add(lbl_loatext);
            pageGrid.Children.Add(st_layer);

            dy templateLoader = new dy { root = this };
            DataTemplate itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[]
            {
                itemTemplate,
                lv_qualifiList,
                listStack,
                listHolder,
                listFrame,
                viewColumns,
                st_viewquali,
                formHolder,
                st_main,
                pageGrid,
                this
            };
            lv_qualifiList.ItemTemplate = itemTemplate;

            Content = pageGrid;
        }
    }
}

/*
 * Builds the page's layout in code: a framed medicine list in one grid column beside a details
 * frame twice as wide that holds timings; the parameterless constructor also loads the
 * prescription dictionary when it is null.
 */
using ZenbeNo.Appointments;
using ZenbeNo.Services;
using ZenbeNo.TranslateLanguage;
using SQLite;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicineScheduleView : ContentPage
    {
        public MedicineScheduleView()
        {
            InitializeComponent();
            if(DataBaseController.PrescriptionDict == null)
            {
                DataBaseController.GetPrescriptionDict();
            }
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

            Resources = new ResourceDictionary
            {
                { "Name", nameFont },
                { "Phone", phoneFont },
                { "Normal", normalFont }
            };
            BackgroundColor = Color.White;

            string nameFamily = nameFont;
            string normalFamily = normalFont;
            double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            Color headerColor = Color.FromHex("#3F5E9B");
            Color valueColor = Color.FromHex("#5780D1");

            var backIcon = new OnPlatform<FileImageSource>
            {
                iOS = (FileImageSource)"back_icon.png",
                Android = (FileImageSource)"back_icon.png",
                WinPhone = (FileImageSource)"Assets/back_icon.png"
            };
            imv_back = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Icon = backIcon
            };
            ToolbarItems.Add(imv_back);

            // Prescription list
            lbl_faipatpresc = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "medicines" }).ProvideValue(null),
                TextColor = headerColor,
                FontFamily = nameFamily,
                FontSize = mediumSize,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 3, 3, 3)
            };
            var prescriptionHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            prescriptionHeader.Children.Add(lbl_faipatpresc);

            var medicineTemplate = new MedicineListTemplate { root = this };
            lv_faimediList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(medicineTemplate.LoadDataTemplate)
            };

            var prescriptionStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            prescriptionStack.Children.Add(prescriptionHeader);
            prescriptionStack.Children.Add(new BoxView { HeightRequest = 2, Opacity = 0.5, Color = headerColor });
            prescriptionStack.Children.Add(lv_faimediList);

            fra_faipresclist = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(7),
                Padding = new Thickness(7, 5, 10, 5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = prescriptionStack
            };

            // Medicine details
            lbl_faiviewmed = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "viewmedicine" }).ProvideValue(null),
                TextColor = headerColor,
                FontFamily = nameFamily,
                FontSize = mediumSize,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 3, 3, 3)
            };
            var detailsHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            detailsHeader.Children.Add(lbl_faiviewmed);

            var nameGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            lbl_faimeditype = new Label
            {
                TextColor = Color.Black,
                FontFamily = normalFamily,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            nameGrid.Children.Add(lbl_faimeditype, 0, 0);
            nameGrid.Children.Add(new Label
            {
                Text = ":",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Center
            }, 1, 0);
            lbl_faimediName = new Label
            {
                TextColor = valueColor,
                FontFamily = normalFamily,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            nameGrid.Children.Add(lbl_faimediName, 2, 0);
            imv_faimedicineimage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 3, 3),
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 70,
                WidthRequest = 70
            };
            nameGrid.Children.Add(imv_faimedicineimage, 3, 0);

            var powerGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(150) },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            powerGrid.Children.Add(new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "power" }).ProvideValue(null),
                TextColor = Color.Black,
                FontFamily = normalFamily,
                Margin = new Thickness(10, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            }, 0, 0);
            powerGrid.Children.Add(new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            }, 1, 0);
            lbl_faimedipower = new Label
            {
                Margin = new Thickness(0, 3, 3, 3),
                TextColor = valueColor,
                FontFamily = normalFamily,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            powerGrid.Children.Add(lbl_faimedipower, 2, 0);

            var dosageGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(150) },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            dosageGrid.Children.Add(new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "dosage" }).ProvideValue(null),
                TextColor = Color.Black,
                FontFamily = normalFamily,
                Margin = new Thickness(10, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                WidthRequest = 100
            }, 0, 0);
            dosageGrid.Children.Add(new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            }, 1, 0);
            lbl_faimedidosage = new Label
            {
                TextColor = valueColor,
                FontFamily = normalFamily,
                Margin = new Thickness(0, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            dosageGrid.Children.Add(lbl_faimedidosage, 2, 0);

            gri_faimedstdate = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(150) },
                    new ColumnDefinition { Width = new GridLength(7) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            gri_faimedstdate.Children.Add(new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "startdate" }).ProvideValue(null),
                TextColor = Color.Black,
                FontFamily = normalFamily,
                Margin = new Thickness(10, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                MinimumWidthRequest = 100
            }, 0, 0);
            gri_faimedstdate.Children.Add(new Label
            {
                Text = ":",
                TextColor = Color.Black,
                Margin = new Thickness(0, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Start
            }, 1, 0);
            lbl_faimedistdate = new Label
            {
                Margin = new Thickness(0, 3, 3, 3),
                TextColor = valueColor,
                FontFamily = normalFamily,
                MinimumWidthRequest = 50,
                MinimumHeightRequest = 40,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start
            };
            gri_faimedstdate.Children.Add(lbl_faimedistdate, 2, 0);

            var detailsGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            detailsGrid.Children.Add(nameGrid, 0, 0);
            detailsGrid.Children.Add(powerGrid, 0, 1);
            detailsGrid.Children.Add(dosageGrid, 0, 2);
            detailsGrid.Children.Add(gri_faimedstdate, 0, 3);

            // Timings
            lbl_faimeditimi = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "timings" }).ProvideValue(null),
                FontFamily = nameFamily,
                TextColor = headerColor,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(10, 3, 10, 3)
            };
            var timingsHeaderRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            timingsHeaderRow.Children.Add(lbl_faimeditimi);
            var timingsHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            timingsHeader.Children.Add(timingsHeaderRow);

            var timingsTemplate = new TimingsListTemplate { root = this };
            lv_faimeditimings = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(timingsTemplate.LoadDataTemplate)
            };

            st_faimedtimings = new StackLayout { Orientation = StackOrientation.Vertical };
            st_faimedtimings.Children.Add(timingsHeader);
            st_faimedtimings.Children.Add(new BoxView { HeightRequest = 2, Opacity = 0.5, Color = headerColor });
            st_faimedtimings.Children.Add(lv_faimeditimings);

            var detailsStack = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(detailsStack, 0);
            Grid.SetColumn(detailsStack, 1);
            detailsStack.Children.Add(detailsHeader);
            detailsStack.Children.Add(new BoxView { HeightRequest = 2, Opacity = 0.5, Color = headerColor });
            detailsStack.Children.Add(detailsGrid);
            detailsStack.Children.Add(st_faimedtimings);

            fr_faimedview = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(7),
                Padding = new Thickness(7, 5, 7, 5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Content = detailsStack
            };

            // Page layout
            var mainGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };
            mainGrid.Children.Add(fra_faipresclist, 0, 0);
            mainGrid.Children.Add(fr_faimedview, 1, 0);

            var contentStack = new StackLayout { Orientation = StackOrientation.Vertical };
            contentStack.Children.Add(mainGrid);

            st_faiviewmed = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            st_faiviewmed.Children.Add(contentStack);

            Content = st_faiviewmed;
        }
    }
}

/*
 * Builds the BMI page's whole visual tree in code and holds the input handlers that act on it.
 * InitializeComponent creates every named control into the fields and nests them into an
 * add-measurement form (st_addbmi), a paged history view (st_bmihis) and a loading overlay. All
 * three sit in one grid cell, so the overlay covers the content when it is shown. The constructor
 * in the other part of the class calls InitializeComponent before it touches any field, because
 * the fields are null until it runs. The save handler parses both entries and validates them for
 * the selected units before calling UpdateBMI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenbeNo.Behaviors;
using ZenbeNo.CustomRenders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models;
using ZenbeNo.Utilities;
using System.Threading;
using ZenbeNo.TranslateLanguage;
using static ZenbeNo.Models.Enums.Enumeration;

namespace ZenbeNo.XAML
{
    public partial class PatientBMIPage : ContentPage
    {
        #region Controls

        /// <summary>
        /// Each named control is kept in a field so the constructor in the other part of the class
        /// can show, hide and wire it after InitializeComponent has filled it.
        /// </summary>
        private StackLayout st_bmilayout;
        private StackLayout st_addbmi;
        private Label lbl_height;
        private Entry ent_heivalue;
        private Label lbl_heightunit;
        private Picker cpicheigunit;
        private Label lbl_weight;
        private Entry ent_weigvalu;
        private Label lbl_weighunit;
        private Picker cpic_weightunit;
        private Label lbl_date;
        private CustomDatePicker dp_adddate;
        private CustomLabel cent_adddate;
        private Label lbl_cancel;
        private Button btn_save;
        private StackLayout st_bmihis;
        private Grid gri_bminav;
        private Image imv_bmileft;
        private Label lbl_number;
        private Image imv_bmiright;
        private ListView lv_bmiList;
        private Button btn_close;
        private ContentView cnt_actBackgnd;
        private StackLayout st_layer;
        private ActivityIndicator ai_indicator;
        private Label lbl_loatext;

        #endregion

        #region public Properties

        public ObservableCollection<string> YearList { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Only builds the layout, so the page starts with the add form visible, the history view
        /// hidden and no user or navigation mode set.
        /// </summary>
        public PatientBMIPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Font OnPlatform values are stored in Resources and also converted to strings for direct
        /// use; the implicit conversion resolves them for the running platform. The entries get
        /// length behaviors of 4 (height) and 3 (weight) characters. rootGrid has one cell and its
        /// three children are added without positions, so they overlap in cell 0,0 with later
        /// children on top: content, then the dimmed background, then the spinner layer. In
        /// closeGrid the two empty labels fill star widths 1 and 2, leaving the close button the
        /// last 2 of 5 stars.
        /// </summary>
        private void InitializeComponent()
        {
            OnPlatform<string> nameFont = CreateFont("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
            OnPlatform<string> phoneFont = CreateFont("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
            OnPlatform<string> normalFont = CreateFont("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");
            Resources = new ResourceDictionary
            {
                { "Name", nameFont },
                { "Phone", phoneFont },
                { "Normal", normalFont }
            };
            BackgroundColor = Color.White;

            string nameFontFamily = nameFont;
            string normalFontFamily = normalFont;
            double mediumLabelSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            Color accentColor = Color.FromHex("#3F5E9B");
            Color buttonColor = Color.FromHex("#4464A3");

            // Height value
            lbl_height = new Label
            {
                StyleId = "lbl_height",
                TextColor = accentColor,
                FontFamily = nameFontFamily,
                FontSize = mediumLabelSize,
                Text = TranslateText("addheight"),
                Margin = new Thickness(15, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            SetCell(lbl_height, 0, 0);
            var heightTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            heightTitle.Children.Add(lbl_height);
            heightTitle.Children.Add(CreateRequiredMark(new Thickness(1, 1, 5, 1)));

            ent_heivalue = new Entry
            {
                StyleId = "ent_heivalue",
                Keyboard = Keyboard.Numeric,
                FontFamily = normalFontFamily,
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1)
            };
            SetCell(ent_heivalue, 1, 0);
            ent_heivalue.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 4 });

            var heightValueStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            heightValueStack.Children.Add(heightTitle);
            heightValueStack.Children.Add(ent_heivalue);

            // Height unit
            lbl_heightunit = new Label
            {
                StyleId = "lbl_heightunit",
                TextColor = accentColor,
                FontFamily = nameFontFamily,
                FontSize = mediumLabelSize,
                Text = TranslateText("unit"),
                Margin = new Thickness(15, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            SetCell(lbl_heightunit, 0, 0);
            var heightUnitTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            heightUnitTitle.Children.Add(lbl_heightunit);
            heightUnitTitle.Children.Add(CreateRequiredMark(new Thickness(1, 1, 5, 1)));

            cpicheigunit = new Picker
            {
                StyleId = "cpicheigunit",
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1)
            };
            SetCell(cpicheigunit, 1, 0);

            var heightUnitStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            heightUnitStack.Children.Add(heightUnitTitle);
            heightUnitStack.Children.Add(cpicheigunit);

            var heightGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            heightGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            heightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            heightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            heightGrid.Children.Add(heightValueStack, 0, 0);
            heightGrid.Children.Add(heightUnitStack, 1, 0);

            // Weight value
            lbl_weight = new Label
            {
                StyleId = "lbl_weight",
                TextColor = accentColor,
                FontFamily = nameFontFamily,
                FontSize = mediumLabelSize,
                Text = TranslateText("addweight"),
                Margin = new Thickness(15, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            SetCell(lbl_weight, 0, 0);
            var weightTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            weightTitle.Children.Add(lbl_weight);
            weightTitle.Children.Add(CreateRequiredMark(new Thickness(1, 1, 5, 1)));

            ent_weigvalu = new Entry
            {
                StyleId = "ent_weigvalu",
                Keyboard = Keyboard.Numeric,
                FontFamily = normalFontFamily,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1)
            };
            SetCell(ent_weigvalu, 1, 0);
            ent_weigvalu.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 3 });

            var weightValueStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            weightValueStack.Children.Add(weightTitle);
            weightValueStack.Children.Add(ent_weigvalu);

            // Weight unit
            lbl_weighunit = new Label
            {
                StyleId = "lbl_weighunit",
                TextColor = accentColor,
                FontFamily = nameFontFamily,
                FontSize = mediumLabelSize,
                Text = TranslateText("unit"),
                Margin = new Thickness(15, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            SetCell(lbl_weighunit, 0, 0);
            var weightUnitTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            weightUnitTitle.Children.Add(lbl_weighunit);
            weightUnitTitle.Children.Add(CreateRequiredMark(new Thickness(1, 1, 5, 1)));

            cpic_weightunit = new Picker
            {
                StyleId = "cpic_weightunit",
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1)
            };
            SetCell(cpic_weightunit, 1, 0);

            var weightUnitStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            weightUnitStack.Children.Add(weightUnitTitle);
            weightUnitStack.Children.Add(cpic_weightunit);

            var weightGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            weightGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            weightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            weightGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            weightGrid.Children.Add(weightValueStack, 0, 0);
            weightGrid.Children.Add(weightUnitStack, 1, 0);

            // Measurement date
            lbl_date = new Label
            {
                StyleId = "lbl_date",
                TextColor = accentColor,
                FontFamily = nameFontFamily,
                FontSize = mediumLabelSize,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Text = TranslateText("date"),
                Margin = new Thickness(15, 3, 1, 3),
                HorizontalTextAlignment = TextAlignment.Start
            };
            SetCell(lbl_date, 0, 0);

            Label dateRequiredMark = CreateRequiredMark(new Thickness(1, 3, 5, 3));
            dateRequiredMark.VerticalOptions = LayoutOptions.Center;

            dp_adddate = new CustomDatePicker
            {
                StyleId = "dp_adddate",
                WidthRequest = 200,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1),
                Format = "dd/MM/yyyy"
            };
            SetCell(dp_adddate, 1, 0);

            cent_adddate = new CustomLabel
            {
                StyleId = "cent_adddate",
                TextColor = Color.Black,
                FontFamily = normalFontFamily,
                Margin = new Thickness(15, -7, -7, 3),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            SetCell(cent_adddate, 1, 0);

            var dateStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateStack.Children.Add(lbl_date);
            dateStack.Children.Add(dateRequiredMark);
            dateStack.Children.Add(dp_adddate);
            dateStack.Children.Add(cent_adddate);

            // Cancel / Save
            lbl_cancel = new Label
            {
                StyleId = "lbl_cancel",
                TextColor = accentColor,
                FontFamily = normalFontFamily,
                Text = TranslateText("cancel"),
                Margin = new Thickness(0, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            btn_save = new Button
            {
                StyleId = "btn_save",
                Text = TranslateText("save"),
                FontFamily = normalFontFamily,
                HeightRequest = 47,
                TextColor = Color.White,
                Margin = new Thickness(5),
                BackgroundColor = buttonColor
            };
            btn_save.Clicked += OnSaveClicked;

            var saveGrid = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand };
            saveGrid.Children.Add(lbl_cancel, 1, 0);
            saveGrid.Children.Add(btn_save, 2, 0);

            var addFormStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
            addFormStack.Children.Add(heightGrid);
            addFormStack.Children.Add(weightGrid);
            addFormStack.Children.Add(dateStack);
            addFormStack.Children.Add(saveGrid);

            var addFormContainer = new StackLayout();
            addFormContainer.Children.Add(new ScrollView { Content = addFormStack });

            st_addbmi = new StackLayout
            {
                StyleId = "st_addbmi",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            st_addbmi.Children.Add(addFormContainer);

            // History navigation
            imv_bmileft = new Image
            {
                StyleId = "imv_bmileft",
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

            lbl_number = new Label
            {
                StyleId = "lbl_number",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                HeightRequest = 45,
                WidthRequest = 130,
                FontSize = mediumLabelSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0)
            };

            imv_bmiright = new Image
            {
                StyleId = "imv_bmiright",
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

            gri_bminav = new Grid
            {
                StyleId = "gri_bminav",
                IsVisible = false,
                BackgroundColor = Color.White
            };
            gri_bminav.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            gri_bminav.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gri_bminav.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gri_bminav.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gri_bminav.Children.Add(imv_bmileft, 0, 0);
            gri_bminav.Children.Add(lbl_number, 1, 0);
            gri_bminav.Children.Add(imv_bmiright, 2, 0);

            // History list
            lv_bmiList = new ListView
            {
                StyleId = "lv_bmiList",
                HasUnevenRows = true,
                Margin = new Thickness(30, 0, 30, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(LoadBMIItemTemplate)
            };
            lv_bmiList.ItemTapped += OnItemTapped;
            lv_bmiList.ItemSelected += OnItemSelected;

            // Close
            btn_close = new Button
            {
                StyleId = "btn_close",
                Text = TranslateText("close"),
                FontFamily = normalFontFamily,
                HeightRequest = 47,
                WidthRequest = 130,
                TextColor = Color.White,
                Margin = new Thickness(5),
                BackgroundColor = buttonColor,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            btn_close.Clicked += OnCloseClicked;

            var closeGrid = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            closeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            closeGrid.Children.Add(new Label { Text = "" }, 0, 0);
            closeGrid.Children.Add(new Label { Text = "" }, 1, 0);
            closeGrid.Children.Add(btn_close, 2, 0);

            st_bmihis = new StackLayout
            {
                StyleId = "st_bmihis",
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            st_bmihis.Children.Add(gri_bminav);
            st_bmihis.Children.Add(lv_bmiList);
            st_bmihis.Children.Add(closeGrid);

            st_bmilayout = new StackLayout
            {
                StyleId = "st_bmilayout",
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            st_bmilayout.Children.Add(st_addbmi);
            st_bmilayout.Children.Add(st_bmihis);

            // Loading overlay
            cnt_actBackgnd = new ContentView
            {
                StyleId = "cnt_actBackgnd",
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            ai_indicator = new ActivityIndicator
            {
                StyleId = "ai_indicator",
                Color = accentColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = false,
                IsVisible = false,
                IsEnabled = false
            };

            lbl_loatext = new Label
            {
                StyleId = "lbl_loatext",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1),
                Text = TranslateText("fetchdata"),
                FontFamily = nameFontFamily,
                TextColor = accentColor
            };

            st_layer = new StackLayout
            {
                StyleId = "st_layer",
                IsVisible = false,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            st_layer.Children.Add(ai_indicator);
            st_layer.Children.Add(lbl_loatext);

            var rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.Children.Add(st_bmilayout, 0, 0);
            rootGrid.Children.Add(cnt_actBackgnd);
            rootGrid.Children.Add(st_layer);

            Content = rootGrid;
        }

        /// <summary>
        /// Returns an OnPlatform keyed by platform name, with one value each for "Android", "iOS"
        /// and "UWP"; no value is set for any other platform.
        /// </summary>
        static OnPlatform<string> CreateFont(string android, string iOS, string uwp)
        {
            var font = new OnPlatform<string>();
            font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
            font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = iOS });
            font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
            return font;
        }

        /// <summary>
        /// Calls the translation markup extension directly with a null service provider and casts
        /// its result to string, so it works only while TranslateExtension does not need the
        /// provider.
        /// </summary>
        static string TranslateText(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Red asterisk placed after a field title; its Grid row and column values take effect only
        /// when its parent is a Grid, and the callers put it in StackLayouts.
        /// </summary>
        static Label CreateRequiredMark(Thickness margin)
        {
            var mark = new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = margin,
                HorizontalTextAlignment = TextAlignment.Start
            };
            SetCell(mark, 0, 1);
            return mark;
        }

        /// <summary>
        /// Sets the Grid.Row and Grid.Column attached values ahead of time; a later
        /// Children.Add(view, column, row) overwrites them.
        /// </summary>
        static void SetCell(BindableObject view, int row, int column)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Selects the second height unit and checks the value after CmToFeet against 4.2 to 8.2
        /// inclusive; empty text turns red before any conversion is attempted because the ||
        /// short-circuits.
        /// </summary>
        void OnHeightChange(object sender, TextChangedEventArgs e)
        {
            cpicheigunit.SelectedIndex = 1;
            if (ent_heivalue.Text == "" || HelperMethods.CmToFeet((float)Convert.ToDouble(e.NewTextValue)) < 4.2 ||
                            HelperMethods.CmToFeet((float)Convert.ToDouble(e.NewTextValue)) > 8.2)
            {
                ent_heivalue.TextColor = Color.Red;
            }
            else
            {
                ent_heivalue.TextColor = Color.Black;
            }
        }
        /// <summary>
        ///   Event for change of height value
        /// </summary>
        void OnTextChange(object sender, TextChangedEventArgs e)
        {
            // Selects the first height unit and checks the raw value against 90 to 270 inclusive;
            // for example 85 turns the text red and 170 turns it black.
            cpicheigunit.SelectedIndex = 0;
            if (ent_heivalue.Text == "" || (float)Convert.ToDouble(e.NewTextValue)<90 ||
                            (float)Convert.ToDouble(e.NewTextValue)>270)
            {
                ent_heivalue.TextColor = Color.Red;
            }
            else
            {
                ent_heivalue.TextColor = Color.Black;
            }
        }

        void OnWeightChange(object sender, TextChangedEventArgs e)
        {
            // Selects the second weight unit and checks the value after KgToLBS against 0.50 to
            // 10.00 inclusive.
            cpic_weightunit.SelectedIndex = 1;
            if (ent_weigvalu.Text == "" || ( HelperMethods.KgToLBS((float)Convert.ToDouble(e.NewTextValue)) < 0.50 ||
                             HelperMethods.KgToLBS((float)Convert.ToDouble(e.NewTextValue)) > 10.00))
            {
                ent_weigvalu.TextColor = Color.Red;
            }
            else
            {
                ent_weigvalu.TextColor = Color.Black;
            }
        }

        /// <summary>
        ///   Event for change of weight value
        /// </summary>
        void OnChange(object sender, TextChangedEventArgs e)
        {
            // Selects the first weight unit and checks the raw value against 30 to 200 inclusive;
            // for example 25 turns the text red and 70 turns it black.
            cpic_weightunit.SelectedIndex = 0;
            if (ent_weigvalu.Text == "" || (float)Convert.ToDouble(e.NewTextValue)< 30 ||
                 (float)Convert.ToDouble(e.NewTextValue) > 200)
            {
                ent_weigvalu.TextColor = Color.Red;
            }
            else
            {
                ent_weigvalu.TextColor = Color.Black;
            }
        }
        /// <summary>
        /// Both entries must be non-blank and parse as decimal, or a toast is shown and nothing is
        /// saved. Weight is then validated before height. For each one, index 0 passes the typed
        /// text to ValidateBMIData, while any other index passes the converted value's string.
        /// </summary>
        void OnSaveClicked(object sender, EventArgs e)
        {
            decimal dectempHeight = 0; decimal dectempWeight = 0;
            string tempWeight = ent_weigvalu.Text;
            string tempHeight = ent_heivalue.Text;
            if (string.IsNullOrWhiteSpace(ent_heivalue.Text) || 
                !decimal.TryParse(tempHeight, out dectempHeight) ||
                string.IsNullOrWhiteSpace(ent_weigvalu.Text)
                || !decimal.TryParse(tempWeight, out dectempWeight))
            {
                // The message key is translated for the culture name of the current thread.
                UIHelpers.ShowToast(i18n.Translate("entervaliddata", Thread.CurrentThread.CurrentCulture.TextInfo.CultureName));
                return;
            }
            if (cpic_weightunit.SelectedIndex==0)
            {
                if (!ValidateBMIData.ValidateWeight(ent_weigvalu.Text))
                {
                    return;
                }
            }
            else
            {
                if (!ValidateBMIData.ValidateWeight(HelperMethods.KgToLBS((float)Convert.ToDouble(ent_weigvalu.Text)).ToString()))
                {
                    return;
                }
            }
            if (cpicheigunit.SelectedIndex==0)
            {
                if (!ValidateBMIData.ValidateHeightNew(ent_heivalue.Text))
                {
                    return;
                }
            }
            else
            {
                if (!ValidateBMIData.ValidateHeightNew(HelperMethods.CmToFeet((float)Convert.ToDouble(ent_heivalue.Text)).ToString()))
                {
                    return;
                }
            }
          
            // Reached only when both values parse and both validators return true.
            UpdateBMI();
        }

        /// <summary>
        /// Hides the spinner layer, but not cnt_actBackgnd, before restoring the controls.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            st_layer.IsVisible = false;
            UIHideShowControls(true);
        }

        /// <summary>
        /// Switches to the add form and resets the date picker to today's date with no time part.
        /// It also sets the shared IsPageFromAddBMI flag on HelperMethods.
        /// </summary>
        void OnAddClicked(object sender, EventArgs e)
        {
            st_addbmi.IsVisible = true;
            st_bmihis.IsVisible = false;
            UIHideShowControls(true);
            dp_adddate.Date = DateTime.Now.Date;
            HelperMethods.IsPageFromAddBMI = true;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        /// <summary>
        /// Colours the height entry by whether its text parses as a double. Red means unparsable or
        /// an exception, and black means a number.
        /// </summary>
        void OnUnitChange(object sender, EventArgs e)
        {
            if (cpicheigunit.Items != null)
            {
                double dbHeight;
                try
                {
                    if (!double.TryParse(ent_heivalue.Text, out dbHeight))
                    {
                        ent_heivalue.TextColor = Color.Red;
                    }
                    else
                    {
                        ent_heivalue.TextColor = Color.Black;
                        ent_heivalue.Text = ent_heivalue.Text;
                    }
                }
                catch (Exception)
                {
                    ent_heivalue.TextColor = Color.Red;
                }
            }
        }
        #endregion
    }


}

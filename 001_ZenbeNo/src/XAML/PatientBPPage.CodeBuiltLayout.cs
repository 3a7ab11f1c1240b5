/*
 * Builds the blood-pressure page's whole visual tree in code and keeps the controls in fields for
 * the rest of the partial class. InitializeComponent first registers per-platform font names as
 * page resources. It then assembles an entry form (systolic, diastolic, date, comment,
 * cancel/save) and a history section (arrow row, list, close button), stacked vertically. A grid
 * overlays a hidden translucent background and loading indicator on top of them. Save, close and
 * list tap/select events go to handlers of this class, wired during construction, so every field
 * is set before any handler can run.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PCLStorage;
using ZenbeNo.Behaviors;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;


namespace ZenbeNo.XAML
{
	public partial class PatientBPPage : ContentPage
	{
		/// <summary>
		/// Outer vertical stack holding the entry form (st_addbp) above the history section
		/// (st_bphistory); it occupies the single cell of the root grid.
		/// </summary>
		private StackLayout st_bplayout;
		private StackLayout st_addbp;
		private Label lbl_systolic;
		private Image imv_addupphoto;
		private Entry ent_systvalue;
		private Label lbl_dias;
		private Image imv_adddowphoto;
		private Entry ent_diasvalu;
		private Label lbl_date;
		private CustomDatePicker dp_adddate;
		private CustomLabel cent_adddate;
		private Label lbl_comments;
		private Picker cpic_comment;
		private Label lbl_cancel;
		private Button btn_save;
		private StackLayout st_bphistory;
		/// <summary>
		/// Three-column row of left arrow, record label and right arrow shown above the history
		/// list.
		/// </summary>
		private Grid gri_bpbut;
		private Image imv_bpleft;
		private Label lbl_bpnumber;
		private Image imv_bpright;
		private ListView lv_bpList;
		private Button btn_close;
		/// <summary>
		/// Translucent tint drawn over the page while loading; it starts hidden together with
		/// st_layer.
		/// </summary>
		private ContentView cnt_actBackgnd;
		private StackLayout st_layer;
		private ActivityIndicator ai_indicator;
		private Label lbl_loatext;

		/// <summary>
		/// Construction builds the entire tree through InitializeComponent, so each control field
		/// is assigned and each event handler is attached by the time the constructor returns.
		/// </summary>
		public PatientBPPage ()
		{
			InitializeComponent ();
		}

		private void InitializeComponent ()
		{
			// Each OnPlatform<string> carries one font reference per platform, because Android,
			// iOS and UWP each expect a different font path or name format.
			var nameFontPlatform = new OnPlatform<string> ();
			nameFontPlatform.Platforms.Add (new On { Platform = new List<string> { "Android" }, Value = "Fonts/Roboto-Medium.ttf#Roboto-Medium" });
			nameFontPlatform.Platforms.Add (new On { Platform = new List<string> { "iOS" }, Value = "Roboto-Medium" });
			nameFontPlatform.Platforms.Add (new On { Platform = new List<string> { "UWP" }, Value = "/Assets/Roboto-Medium.ttf#Roboto-Medium" });

			var phoneFontPlatform = new OnPlatform<string> ();
			phoneFontPlatform.Platforms.Add (new On { Platform = new List<string> { "Android" }, Value = "Fonts/Roboto-Light.ttf#Roboto-Light" });
			phoneFontPlatform.Platforms.Add (new On { Platform = new List<string> { "iOS" }, Value = "Roboto-Light" });
			phoneFontPlatform.Platforms.Add (new On { Platform = new List<string> { "UWP" }, Value = "/Assets/Roboto-Light.ttf#Roboto-Light" });

			var normalFontPlatform = new OnPlatform<string> ();
			normalFontPlatform.Platforms.Add (new On { Platform = new List<string> { "Android" }, Value = "Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular" });
			normalFontPlatform.Platforms.Add (new On { Platform = new List<string> { "iOS" }, Value = "RobotoCondensed-Regular" });
			normalFontPlatform.Platforms.Add (new On { Platform = new List<string> { "UWP" }, Value = "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular" });

			// The three font sets are stored as resources keyed "Name", "Phone" and "Normal", so
			// other views can look them up by key; "Phone" is stored but not applied to any
			// control built here.
			Resources = new ResourceDictionary ();
			Resources.Add ("Name", nameFontPlatform);
			Resources.Add ("Phone", phoneFontPlatform);
			Resources.Add ("Normal", normalFontPlatform);
			BackgroundColor = Color.White;

			// Assigning OnPlatform<string> to string uses its implicit conversion, which picks the
			// value for the running platform once; controls below get the resolved name.
			string nameFont = nameFontPlatform;
			string normalFont = normalFontPlatform;
			var titleColor = Color.FromHex ("#3F5E9B");
			var buttonColor = Color.FromHex ("#4464A3");
			// The platform's medium label size is read once and reused by every title label, so
			// all headings share one size.
			double mediumSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label));
			// Looks a key up through the same TranslateExtension that markup would use, calling
			// ProvideValue with a null service provider and casting the result to string.
			Func<string, string> translate = key => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue (null);
			// Sets the Grid.Row and Grid.Column attached properties. Only a Grid parent reads
			// them, so calls on views added to a StackLayout do not change their position.
			Action<View, int, int> place = (view, row, column) => {
				Grid.SetRow (view, row);
				Grid.SetColumn (view, column);
			};

			// Systolic entry
			lbl_systolic = new Label {
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Text = translate ("systolic"),
				Margin = new Thickness (15, 1, 0, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (lbl_systolic, 0, 0);

			var systolicOpen = new Label {
				Text = "(",
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Margin = new Thickness (1, 1, 0, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (systolicOpen, 0, 1);

			// The negative left margin of -4 pulls the arrow icon toward the "(" label, and the -2
			// margin on ")" closes the gap on its right, so the label reads as "Systolic (↑)".
			imv_addupphoto = new Image {
				Scale = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (-4, 0, 0, 0)
			};
			place (imv_addupphoto, 0, 2);
			// The image file is chosen per platform; on Windows Phone it is looked up under the
			// Assets folder, while iOS and Android use the bare file name.
			imv_addupphoto.Source = new OnPlatform<ImageSource> {
				iOS = "upparrow_sm.png",
				Android = "upparrow_sm.png",
				WinPhone = "Assets/upparrow_sm.png"
			};

			var systolicClose = new Label {
				Text = ")",
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Margin = new Thickness (-2, 1, 0, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (systolicClose, 0, 3);

			// Horizontal header of label, "(", arrow and ")" sits above the numeric entry in a
			// vertical stack; the diastolic block below repeats this shape with a down arrow.
			var systolicHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
			systolicHeader.Children.Add (lbl_systolic);
			systolicHeader.Children.Add (systolicOpen);
			systolicHeader.Children.Add (imv_addupphoto);
			systolicHeader.Children.Add (systolicClose);

			ent_systvalue = new Entry {
				Keyboard = Keyboard.Numeric,
				TextColor = Color.Black,
				FontFamily = normalFont,
				Margin = new Thickness (15, 1, 5, 1)
			};
			place (ent_systvalue, 1, 0);
			// Each entry gets its own EntryLengthValidatorBehavior instance configured with
			// MaxLength 3, so a three-digit reading such as 120 fits the limit.
			var systolicLengthBehavior = new EntryLengthValidatorBehavior ();
			systolicLengthBehavior.MaxLength = 3;
			ent_systvalue.Behaviors.Add (systolicLengthBehavior);

			var systolicLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			systolicLayout.Children.Add (systolicHeader);
			systolicLayout.Children.Add (ent_systvalue);

			// Diastolic entry
			lbl_dias = new Label {
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Text = translate ("diastolic"),
				Margin = new Thickness (15, 1, 0, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (lbl_dias, 0, 0);

			var diastolicOpen = new Label {
				Text = "(",
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Margin = new Thickness (1, 1, 0, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (diastolicOpen, 0, 1);

			imv_adddowphoto = new Image {
				Scale = 1,
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (-4, 0, 0, 0)
			};
			place (imv_adddowphoto, 0, 2);
			imv_adddowphoto.Source = new OnPlatform<ImageSource> {
				iOS = "downarrow_s.png",
				Android = "downarrow_s.png",
				WinPhone = "Assets/downarrow_s.png"
			};

			var diastolicClose = new Label {
				Text = ")",
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Margin = new Thickness (-2, 1, 0, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (diastolicClose, 0, 3);

			var diastolicHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
			diastolicHeader.Children.Add (lbl_dias);
			diastolicHeader.Children.Add (diastolicOpen);
			diastolicHeader.Children.Add (imv_adddowphoto);
			diastolicHeader.Children.Add (diastolicClose);

			// Unlike the systolic entry, this one has an explicit 100 by 40 size request.
			ent_diasvalu = new Entry {
				Keyboard = Keyboard.Numeric,
				WidthRequest = 100,
				HeightRequest = 40,
				FontFamily = normalFont,
				TextColor = Color.Black,
				Margin = new Thickness (15, 1, 5, 1)
			};
			place (ent_diasvalu, 1, 0);
			var diastolicLengthBehavior = new EntryLengthValidatorBehavior ();
			diastolicLengthBehavior.MaxLength = 3;
			ent_diasvalu.Behaviors.Add (diastolicLengthBehavior);

			var diastolicLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			diastolicLayout.Children.Add (diastolicHeader);
			diastolicLayout.Children.Add (ent_diasvalu);

			// Date
			lbl_date = new Label {
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Text = translate ("date"),
				Margin = new Thickness (15, 1, 1, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (lbl_date, 0, 0);

			var dateHeader = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center
			};
			dateHeader.Children.Add (lbl_date);

			// The format string shows the chosen date as two-digit day, two-digit month and
			// four-digit year, separated by slashes.
			dp_adddate = new CustomDatePicker {
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 200,
				HeightRequest = 40,
				TextColor = Color.Black,
				Margin = new Thickness (15, 1, 5, 1),
				Format = "dd/MM/yyyy"
			};
			place (dp_adddate, 1, 0);

			// The CustomLabel sits in the same horizontal row just after the date picker; its
			// negative top and right margins of -7 pull it up and toward the right edge.
			cent_adddate = new CustomLabel {
				WidthRequest = 200,
				TextColor = Color.Black,
				Margin = new Thickness (15, -7, -7, 3),
				HeightRequest = 40,
				FontFamily = normalFont,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			place (cent_adddate, 1, 0);

			// Date label, picker and custom label share one horizontal row, unlike the systolic,
			// diastolic and comment blocks, which stack their title above the input.
			var dateLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			dateLayout.Children.Add (dateHeader);
			dateLayout.Children.Add (dp_adddate);
			dateLayout.Children.Add (cent_adddate);

			// Comment
			lbl_comments = new Label {
				TextColor = titleColor,
				FontSize = mediumSize,
				FontFamily = nameFont,
				Text = translate ("comment"),
				Margin = new Thickness (15, 1, 1, 1),
				HorizontalTextAlignment = TextAlignment.Start
			};
			place (lbl_comments, 0, 0);

			// The picker's title is the translated "select" prompt; no items are added here.
			cpic_comment = new Picker {
				Title = translate ("select"),
				TextColor = Color.Black,
				Margin = new Thickness (15, 1, 5, 1)
			};
			place (cpic_comment, 1, 0);

			var commentLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			commentLayout.Children.Add (lbl_comments);
			commentLayout.Children.Add (cpic_comment);

			// Cancel / save
			lbl_cancel = new Label {
				TextColor = Color.FromHex ("#5780D1"),
				Text = translate ("cancel"),
				FontFamily = normalFont,
				Margin = new Thickness (0, 5, 0, 5),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Cancel goes in column 1 and save in column 2 of actionGrid, which declares no column
			// definitions, so column 0 holds no view.
			place (lbl_cancel, 0, 1);

			btn_save = new Button {
				Text = translate ("save"),
				FontFamily = normalFont,
				HeightRequest = 47,
				TextColor = Color.White,
				Margin = new Thickness (5),
				BackgroundColor = buttonColor
			};
			place (btn_save, 0, 2);
			// Saving is handled by OnSaveClicked of this class; the form fields it reads are the
			// entry, picker and date fields assigned above.
			btn_save.Clicked += OnSaveClicked;

			var actionGrid = new Grid {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness (0, 10, 0, 0)
			};
			actionGrid.Children.Add (lbl_cancel);
			actionGrid.Children.Add (btn_save);

			var formLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
			formLayout.Children.Add (systolicLayout);
			formLayout.Children.Add (diastolicLayout);
			formLayout.Children.Add (dateLayout);
			formLayout.Children.Add (commentLayout);
			formLayout.Children.Add (actionGrid);

			// The form is wrapped in a ScrollView, so its fields stay reachable when the keyboard
			// or a small screen leaves less height than the form needs.
			var formScroll = new ScrollView { Content = formLayout };
			var formContainer = new StackLayout ();
			formContainer.Children.Add (formScroll);

			// Both the form and the history section start visible, so at first the form is shown
			// directly above the history list.
			st_addbp = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				IsVisible = true,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			st_addbp.Children.Add (formContainer);

			// History
			imv_bpleft = new Image {
				Scale = 1,
				IsVisible = false,
				HeightRequest = 30,
				WidthRequest = 30,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness (1, 2, 1, 2)
			};
			place (imv_bpleft, 0, 0);
			imv_bpleft.Source = new OnPlatform<ImageSource> {
				iOS = "left_arrgray.png",
				Android = "left_arrgray.png",
				WinPhone = "Assets/left_arrgray.png"
			};

			lbl_bpnumber = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black,
				HeightRequest = 45,
				WidthRequest = 130,
				FontSize = mediumSize,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness (0)
			};
			place (lbl_bpnumber, 0, 1);

			imv_bpright = new Image {
				Scale = 1,
				IsVisible = false,
				Margin = new Thickness (1, 2, 1, 2),
				HeightRequest = 30,
				WidthRequest = 30,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			place (imv_bpright, 0, 2);
			imv_bpright.Source = new OnPlatform<ImageSource> {
				iOS = "right_arrgray.png",
				Android = "right_arrgray.png",
				WinPhone = "Assets/right_arrgray.png"
			};

			// The row is fixed at 50 units high. With Auto, Star and Auto columns, each arrow
			// takes only its own width: 30 plus 1 on each side gives 32. On a 360-wide grid that
			// leaves 360 - 64 = 296 for the centred record label.
			gri_bpbut = new Grid { BackgroundColor = Color.White };
			gri_bpbut.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });
			gri_bpbut.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			gri_bpbut.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			gri_bpbut.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			gri_bpbut.Children.Add (imv_bpleft);
			gri_bpbut.Children.Add (lbl_bpnumber);
			gri_bpbut.Children.Add (imv_bpright);

			lv_bpList = new ListView {
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.None,
				Margin = new Thickness (30, 0, 30, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			lv_bpList.ItemTapped += OnItemTapped;
			lv_bpList.ItemSelected += OnItemSelected;
			// root is set before the DataTemplate is built from LoadDataTemplate, so the page
			// reference is already in place when the ListView first calls that factory to create a
			// cell.
			var itemTemplateLoader = new BPItemTemplateLoader ();
			itemTemplateLoader.root = this;
			lv_bpList.ItemTemplate = new DataTemplate (itemTemplateLoader.LoadDataTemplate);

			// Two empty labels fill columns 0 and 1 of closeGrid, leaving the close button alone
			// in the last column.
			var firstSpacer = new Label { Text = "" };
			place (firstSpacer, 0, 0);
			var secondSpacer = new Label { Text = "" };
			place (secondSpacer, 0, 1);

			btn_close = new Button {
				Text = translate ("close"),
				TextColor = Color.White,
				HeightRequest = 50,
				WidthRequest = 130,
				BackgroundColor = buttonColor,
				FontFamily = nameFont,
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			place (btn_close, 0, 2);
			btn_close.Clicked += OnCloseClicked;

			var closeGrid = new Grid {
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			// Column widths in the ratio 1:2:2 give the last column two fifths of the row; at 300
			// units wide that is 60, 120 and 120, with the button pushed to the end of its column.
			closeGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			closeGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			closeGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
			closeGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
			closeGrid.Children.Add (firstSpacer);
			closeGrid.Children.Add (secondSpacer);
			closeGrid.Children.Add (btn_close);

			st_bphistory = new StackLayout {
				IsVisible = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			st_bphistory.Children.Add (gri_bpbut);
			st_bphistory.Children.Add (lv_bpList);
			st_bphistory.Children.Add (closeGrid);

			// The Grid.Row and Grid.Column values set on this stack are read by mainGrid, whose
			// single cell it fills.
			st_bplayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			place (st_bplayout, 0, 0);
			st_bplayout.Children.Add (st_addbp);
			st_bplayout.Children.Add (st_bphistory);

			// Loading overlay
			cnt_actBackgnd = new ContentView {
				BackgroundColor = Color.FromHex ("#F2F2F2"),
				Opacity = 0.5,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};

			// The indicator starts hidden, not running and disabled, inside a layer that is also
			// hidden. Showing a working spinner therefore needs st_layer made visible as well as
			// these three flags turned on.
			ai_indicator = new ActivityIndicator {
				Color = titleColor,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsRunning = false,
				IsVisible = false,
				IsEnabled = false
			};

			// The caption under the spinner is the translated "fetchdata" text, set once here.
			lbl_loatext = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness (1),
				FontFamily = nameFont,
				Text = translate ("fetchdata"),
				TextColor = titleColor
			};

			st_layer = new StackLayout {
				IsVisible = false,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			st_layer.Children.Add (ai_indicator);
			st_layer.Children.Add (lbl_loatext);

			// The root grid has one star row and one star column, so all three children share cell
			// 0,0 and overlap. Children added later are drawn on top, giving this order: page
			// content, then the 0.5-opacity tint, then the spinner and its caption. Reordering
			// these Add calls would hide the loading layer behind the content.
			var mainGrid = new Grid {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			mainGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			mainGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			mainGrid.Children.Add (st_bplayout);
			mainGrid.Children.Add (cnt_actBackgnd);
			mainGrid.Children.Add (st_layer);

			Content = mainGrid;
		}
	}
}

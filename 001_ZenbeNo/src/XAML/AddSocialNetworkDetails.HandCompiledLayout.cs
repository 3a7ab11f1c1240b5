/*
 * Builds the whole page in code: a form with three labelled entries, a hidden read-only view of
 * the same three fields, a row of action buttons, and a hidden overlay with a loading indicator.
 * The constructor only calls InitializeComponent. InitializeComponent uses Translate for localized
 * text and FontFor for per-platform font families, and it assigns the named fields that the rest
 * of this partial class works with. The page opens in entry mode with only the cancel label and
 * save button visible; the view stack, the other buttons and the overlay all start hidden.
 */
using System.Collections.Generic;
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddSocialNetworkDetails : ContentPage
	{
		public AddSocialNetworkDetails ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Resolves a key through the same TranslateExtension used in markup, calling ProvideValue
		/// with no service provider and casting the result to string.
		/// </summary>
		private static string Translate (string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue (null);
		}

		/// <summary>
		/// Wraps three font paths in an OnPlatform so one value can be assigned to FontFamily. Its
		/// implicit conversion to string picks the entry whose platform name matches the running
		/// platform.
		/// </summary>
		private static OnPlatform<string> FontFor (string android, string ios, string uwp)
		{
			return new OnPlatform<string>
			{
				Platforms =
				{
					new On { Platform = new List<string> { "Android" }, Value = android },
					new On { Platform = new List<string> { "iOS" }, Value = ios },
					new On { Platform = new List<string> { "UWP" }, Value = uwp }
				}
			};
		}

		private void InitializeComponent ()
		{
			var nameFont = FontFor ("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
			var phoneFont = FontFor ("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
			var normalFont = FontFor ("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

			// Registers the three font choices under the keys Name, Phone and Normal so they can
			// be looked up from the page's resources; the controls below use the local variables
			// directly.
			Resources = new ResourceDictionary
			{
				{ "Name", nameFont },
				{ "Phone", phoneFont },
				{ "Normal", normalFont }
			};

			var titleColor = Color.FromHex ("#3F5E9B");
			var buttonColor = Color.FromHex ("#4464A3");
			// The medium named size for Label is measured once and shared by every title label.
			var mediumSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label));

			cnt_page = this;
			BackgroundColor = Color.White;

			// Priority orders the two toolbar items, so cnt_pagename comes before cnt_pagena;
			// neither item gets text here.
			cnt_pagename = new ToolbarItem { Priority = 0 };
			ToolbarItems.Add (cnt_pagename);
			cnt_pagena = new ToolbarItem { Priority = 1 };
			ToolbarItems.Add (cnt_pagena);

			// One star row and one star column give a single cell. st_main, actIndview and
			// st_layer are all added to that cell, so they stack on top of each other in the order
			// added.
			var rootGrid = new Grid ();
			rootGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			rootGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

			st_main = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn (st_main, 0);
			Grid.SetRow (st_main, 0);

			var contentStack = new StackLayout { Orientation = StackOrientation.Vertical };

			// Entry mode: the 45-unit side margins inset the form, and it is the only content
			// stack visible at start.
			st_addnetwork = new StackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				IsVisible = true,
				Margin = new Thickness (45, 0, 45, 0)
			};
			var addCenterStack = new StackLayout { VerticalOptions = LayoutOptions.Center };
			var addScroll = new ScrollView ();
			var fieldsStack = new StackLayout { Orientation = StackOrientation.Vertical };

			lbl_fburl = new Label
			{
				TextColor = titleColor,
				Text = Translate ("fburl"),
				FontFamily = nameFont,
				FontSize = mediumSize,
				Margin = new Thickness (0, 0, 0, 0),
				HorizontalTextAlignment = TextAlignment.Start
			};
			fieldsStack.Children.Add (lbl_fburl);

			// Keyboard.Chat is used for all three URL entries.
			cent_fburl = new Entry
			{
				TextColor = Color.Black,
				FontFamily = normalFont,
				HorizontalTextAlignment = TextAlignment.Start,
				Keyboard = Keyboard.Chat
			};
			fieldsStack.Children.Add (cent_fburl);

			lbl_linkurl = new Label
			{
				TextColor = titleColor,
				Margin = new Thickness (0, 10, 0, 0),
				Text = Translate ("linkinurl"),
				FontFamily = nameFont,
				FontSize = mediumSize,
				HorizontalTextAlignment = TextAlignment.Start
			};
			fieldsStack.Children.Add (lbl_linkurl);

			cent_linkurl = new Entry
			{
				TextColor = Color.Black,
				Margin = new Thickness (5, 0, 0, 0),
				FontFamily = normalFont,
				HorizontalTextAlignment = TextAlignment.Start,
				Keyboard = Keyboard.Chat
			};
			fieldsStack.Children.Add (cent_linkurl);

			lbl_twiurl = new Label
			{
				TextColor = titleColor,
				Margin = new Thickness (0, 10, 0, 0),
				Text = Translate ("twitterurl"),
				FontFamily = nameFont,
				FontSize = mediumSize,
				HorizontalTextAlignment = TextAlignment.Start
			};
			fieldsStack.Children.Add (lbl_twiurl);

			cent_twiurl = new Entry
			{
				TextColor = Color.Black,
				FontFamily = normalFont,
				HorizontalTextAlignment = TextAlignment.Start,
				Keyboard = Keyboard.Chat
			};
			fieldsStack.Children.Add (cent_twiurl);

			addScroll.Content = fieldsStack;
			addCenterStack.Children.Add (addScroll);
			st_addnetwork.Children.Add (addCenterStack);
			contentStack.Children.Add (st_addnetwork);

			// View mode starts hidden. It pairs each translated field title with a ':' separator
			// and a value label; the value labels get no text here.
			st_viewnetwork = new StackLayout
			{
				VerticalOptions = LayoutOptions.Center,
				IsVisible = false
			};

			view_fburl = new Label
			{
				Text = Translate ("fburl"),
				TextColor = Color.Black,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Start
			};
			st_viewnetwork.Children.Add (view_fburl);

			view_doton = new Label
			{
				Text = ":",
				Margin = new Thickness (0, 3, 0, 3),
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (view_doton, 1);
			st_viewnetwork.Children.Add (view_doton);

			view_fburlname = new Label
			{
				TextColor = Color.Black,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (view_fburlname, 2);
			st_viewnetwork.Children.Add (view_fburlname);

			view_linkurl = new Label
			{
				Text = Translate ("linkinurl"),
				TextColor = Color.Black,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Start
			};
			st_viewnetwork.Children.Add (view_linkurl);

			view_dot = new Label
			{
				Text = ":",
				Margin = new Thickness (0, 3, 0, 3),
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (view_dot, 1);
			st_viewnetwork.Children.Add (view_dot);

			view_linkurlname = new Label
			{
				TextColor = Color.Black,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (view_linkurlname, 2);
			st_viewnetwork.Children.Add (view_linkurlname);

			view_twiurl = new Label
			{
				Text = Translate ("twitterurl"),
				TextColor = Color.Black,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Start
			};
			st_viewnetwork.Children.Add (view_twiurl);

			view_dottwo = new Label
			{
				Text = ":",
				Margin = new Thickness (0, 3, 0, 3),
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (view_dottwo, 1);
			st_viewnetwork.Children.Add (view_dottwo);

			view_twiurlname = new Label
			{
				TextColor = Color.Black,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Start
			};
			Grid.SetColumn (view_twiurlname, 2);
			st_viewnetwork.Children.Add (view_twiurlname);

			contentStack.Children.Add (st_viewnetwork);

			// Cancel (column 1) and save (column 2) are the only controls in this row visible at
			// first. Edit shares column 1 with cancel and close shares column 2 with save, so each
			// column shows whichever of its two is visible.
			var buttonGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness (0, 30, 45, 0)
			};

			// Starts hidden, like edit and close; only the save button begins visible.
			btn_delte = new Button
			{
				IsVisible = false,
				BackgroundColor = buttonColor,
				TextColor = Color.White,
				Text = Translate ("delete"),
				FontFamily = normalFont,
				Margin = new Thickness (15, 5, 0, 5),
				HeightRequest = 47
			};
			// Each button's handler is attached once, during construction, so rebuilding the tree
			// would attach it again.
			btn_delte.Clicked += OnDeleteClicked;
			Grid.SetRow (btn_delte, 0);
			Grid.SetColumn (btn_delte, 0);
			buttonGrid.Children.Add (btn_delte);

			lbl_cancel = new Label
			{
				TextColor = Color.FromHex ("#5780D1"),
				Text = Translate ("cancel"),
				FontFamily = nameFont,
				Margin = new Thickness (0, 5, 0, 5),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow (lbl_cancel, 0);
			Grid.SetColumn (lbl_cancel, 1);
			buttonGrid.Children.Add (lbl_cancel);

			btn_edit = new Button
			{
				IsVisible = false,
				BackgroundColor = buttonColor,
				TextColor = Color.White,
				Text = Translate ("edit"),
				FontFamily = normalFont,
				Margin = new Thickness (0, 5, 0, 5),
				HeightRequest = 47
			};
			btn_edit.Clicked += OnEditClicked;
			Grid.SetRow (btn_edit, 0);
			Grid.SetColumn (btn_edit, 1);
			buttonGrid.Children.Add (btn_edit);

			btn_addnew = new Button
			{
				Text = Translate ("save"),
				FontFamily = normalFont,
				HeightRequest = 47,
				TextColor = Color.White,
				Margin = new Thickness (5, 5, 5, 5),
				BackgroundColor = buttonColor
			};
			// Save is the one button visible at start, filling column 2 until close is made
			// visible in the same cell.
			btn_addnew.Clicked += OnSaveClicked;
			Grid.SetRow (btn_addnew, 0);
			Grid.SetColumn (btn_addnew, 2);
			buttonGrid.Children.Add (btn_addnew);

			btn_close = new Button
			{
				IsVisible = false,
				Text = Translate ("close"),
				FontFamily = normalFont,
				HeightRequest = 47,
				TextColor = Color.White,
				Margin = new Thickness (5, 5, 5, 5),
				BackgroundColor = buttonColor
			};
			btn_close.Clicked += OnCloseClicked;
			Grid.SetRow (btn_close, 0);
			Grid.SetColumn (btn_close, 2);
			buttonGrid.Children.Add (btn_close);

			contentStack.Children.Add (buttonGrid);
			st_main.Children.Add (contentStack);
			rootGrid.Children.Add (st_main);

			// This half-opaque grey layer covers the whole cell above st_main once made visible,
			// dimming the form behind it while the loader shows.
			actIndview = new ContentView
			{
				BackgroundColor = Color.FromHex ("#F2F2F2"),
				Opacity = 0.5,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			rootGrid.Children.Add (actIndview);

			// Added last, so it draws above both the form and the grey layer.
			st_layer = new StackLayout
			{
				IsVisible = false,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};

			// The indicator is off on three counts, and it sits inside the hidden st_layer.
			// Showing a spinning loader needs st_layer visible and ai_loader visible, with
			// IsRunning set.
			ai_loader = new ActivityIndicator
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Color = titleColor,
				IsRunning = false,
				IsVisible = false,
				IsEnabled = false
			};
			st_layer.Children.Add (ai_loader);

			// The loading text is the translated "savedatamsg" and is fixed here, whatever
			// operation the overlay later covers.
			lbl_loatext = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness (1),
				FontFamily = nameFont,
				Text = Translate ("savedatamsg"),
				TextColor = titleColor
			};
			st_layer.Children.Add (lbl_loatext);

			rootGrid.Children.Add (st_layer);

			// Assigned only after the whole tree is built, so the page gets its finished layout in
			// one step.
			Content = rootGrid;
		}
	}
}

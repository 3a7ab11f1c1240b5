/*
 * Builds the cholesterol page in code: an entry form for LDL, HDL, triglycerides, total
 * cholesterol, date and comment; a history section with arrow images, a counter label and a list;
 * and a loading overlay added after the main layout in the same root grid cell. The helpers below
 * supply per-platform fonts, translated text, caption labels and numeric entries.
 */
using System.Collections.Generic;
using ZenbeNo.Behaviors;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class PatientCholesterolPage : ContentPage
	{
		private void InitializeComponent()
		{
			var nameFontResource = CreateFontResource(
				"Fonts/Roboto-Medium.ttf#Roboto-Medium",
				"Roboto-Medium",
				"/Assets/Roboto-Medium.ttf#Roboto-Medium");
			var phoneFontResource = CreateFontResource(
				"Fonts/Roboto-Light.ttf#Roboto-Light",
				"Roboto-Light",
				"/Assets/Roboto-Light.ttf#Roboto-Light");
			var normalFontResource = CreateFontResource(
				"Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular",
				"RobotoCondensed-Regular",
				"/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

			var resourceDictionary = new ResourceDictionary();
			resourceDictionary.Add("Name", nameFontResource);
			resourceDictionary.Add("Phone", phoneFontResource);
			resourceDictionary.Add("Normal", normalFontResource);
			Resources = resourceDictionary;

			BackgroundColor = Color.White;

			string nameFont = nameFontResource;
			string normalFont = normalFontResource;
			double mediumFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			var captionColor = new Color(0.24705882370471954, 0.3686274588108063, 0.6078431606292725, 1d);
			var buttonColor = new Color(0.2666666805744171, 0.3921568691730499, 0.6392157077789307, 1d);

			var rootGrid = new Grid();
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			var mainLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(mainLayout, 0);
			Grid.SetRow(mainLayout, 0);

			st_addcholes = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = true,
				Margin = new Thickness(10d, 30d, 10d, 30d),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var addContainer = new StackLayout();
			var scrollView = new ScrollView();
			var formLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };

			// LDL
			var ldlLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			lbl_ldl = CreateCaptionLabel("ldl", nameFont, mediumFontSize, captionColor, new Thickness(15d, 1d, 0d, 1d));
			ldlLayout.Children.Add(lbl_ldl);
			ent_ldlvalue = CreateValueEntry(normalFont, 260d);
			ldlLayout.Children.Add(ent_ldlvalue);
			formLayout.Children.Add(ldlLayout);

			// HDL
			var hdlLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			lbl_hdl = CreateCaptionLabel("hdl", nameFont, mediumFontSize, captionColor, new Thickness(15d, 1d, 0d, 1d));
			hdlLayout.Children.Add(lbl_hdl);
			ent_hdlvalu = CreateValueEntry(normalFont, 100d);
			hdlLayout.Children.Add(ent_hdlvalu);
			formLayout.Children.Add(hdlLayout);

			// Triglycerides
			var trigLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			lbl_trig = CreateCaptionLabel("triglycerides", nameFont, mediumFontSize, captionColor, new Thickness(15d, 1d, 0d, 1d));
			trigLayout.Children.Add(lbl_trig);
			ent_trigvalu = CreateValueEntry(normalFont, 100d);
			trigLayout.Children.Add(ent_trigvalu);
			formLayout.Children.Add(trigLayout);

			// Total cholesterol
			var totalLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			lbl_totchole = CreateCaptionLabel("totalcholesterol", nameFont, mediumFontSize, captionColor, new Thickness(15d, 1d, 0d, 1d));
			totalLayout.Children.Add(lbl_totchole);
			ent_totcholevalu = CreateValueEntry(normalFont, 100d);
			totalLayout.Children.Add(ent_totcholevalu);
			formLayout.Children.Add(totalLayout);

			// Date
			var dateLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			lbl_date = CreateCaptionLabel("date", nameFont, mediumFontSize, captionColor, new Thickness(15d, 3d, 1d, 3d));
			lbl_date.VerticalOptions = LayoutOptions.Center;
			dateLayout.Children.Add(lbl_date);

			dp_adddate = new CustomDatePicker
			{
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 200d,
				HeightRequest = 40d,
				TextColor = Color.Black,
				Margin = new Thickness(15d, 1d, 5d, 1d),
				Format = "dd/MM/yyyy"
			};
			Grid.SetColumn(dp_adddate, 0);
			Grid.SetRow(dp_adddate, 1);
			dateLayout.Children.Add(dp_adddate);

			cent_adddate = new CustomLabel
			{
				WidthRequest = 200d,
				TextColor = new Color(0d, 0d, 0d, 1d),
				FontFamily = normalFont,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(15d, -7d, -7d, 3d),
				HorizontalOptions = LayoutOptions.Start
			};
			Grid.SetColumn(cent_adddate, 0);
			Grid.SetRow(cent_adddate, 1);
			dateLayout.Children.Add(cent_adddate);
			formLayout.Children.Add(dateLayout);

			// Comment
			var commentLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			lbl_comments = CreateCaptionLabel("comment", nameFont, mediumFontSize, captionColor, new Thickness(15d, 3d, 1d, 3d));
			commentLayout.Children.Add(lbl_comments);

			ent_comment = new Entry
			{
				WidthRequest = 200d,
				FontFamily = normalFont,
				TextColor = Color.Black,
				Margin = new Thickness(15d, 1d, 5d, 1d)
			};
			Grid.SetColumn(ent_comment, 0);
			Grid.SetRow(ent_comment, 1);
			commentLayout.Children.Add(ent_comment);
			formLayout.Children.Add(commentLayout);

			// Cancel / save
			var saveGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(0d, 10d, 0d, 0d)
			};

			lbl_cancel = new Label
			{
				TextColor = new Color(0.34117648005485535, 0.501960813999176, 0.8196078538894653, 1d),
				FontFamily = normalFont,
				Text = TranslateLayoutText("cancel"),
				HeightRequest = 47d,
				Margin = new Thickness(0d, 5d, 0d, 5d),
				WidthRequest = 110d,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(lbl_cancel, 0);
			Grid.SetColumn(lbl_cancel, 1);
			saveGrid.Children.Add(lbl_cancel);

			btn_save = new Button
			{
				Text = TranslateLayoutText("save"),
				FontFamily = normalFont,
				HeightRequest = 47d,
				TextColor = new Color(1d, 1d, 1d, 1d),
				Margin = new Thickness(5d, 5d, 5d, 5d),
				WidthRequest = 120d,
				BackgroundColor = buttonColor
			};
			Grid.SetRow(btn_save, 0);
			Grid.SetColumn(btn_save, 2);
			btn_save.Clicked += OnSaveClicked;
			saveGrid.Children.Add(btn_save);
			formLayout.Children.Add(saveGrid);

			scrollView.Content = formLayout;
			addContainer.Children.Add(scrollView);
			st_addcholes.Children.Add(addContainer);
			mainLayout.Children.Add(st_addcholes);

			// History
			st_cholhistory = new StackLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = true,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			gri_cholbut = new Grid { BackgroundColor = new Color(1d, 1d, 1d, 1d) };
			Grid.SetColumn(gri_cholbut, 0);
			Grid.SetRow(gri_cholbut, 0);
			gri_cholbut.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			gri_cholbut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			gri_cholbut.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			gri_cholbut.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var leftArrowSource = new OnPlatform<ImageSource>
			{
				iOS = ImageSource.FromFile("left_arrgray.png"),
				Android = ImageSource.FromFile("left_arrgray.png"),
				WinPhone = ImageSource.FromFile("Assets/left_arrgray.png")
			};
			imv_cholleft = new Image
			{
				Scale = 1d,
				IsVisible = false,
				HeightRequest = 30d,
				WidthRequest = 30d,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(1d, 2d, 1d, 2d),
				Source = leftArrowSource
			};
			Grid.SetRow(imv_cholleft, 0);
			Grid.SetColumn(imv_cholleft, 0);
			gri_cholbut.Children.Add(imv_cholleft);

			lbl_cholnumber = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black,
				HeightRequest = 45d,
				WidthRequest = 130d,
				FontSize = mediumFontSize,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0d)
			};
			Grid.SetRow(lbl_cholnumber, 0);
			Grid.SetColumn(lbl_cholnumber, 1);
			gri_cholbut.Children.Add(lbl_cholnumber);

			var rightArrowSource = new OnPlatform<ImageSource>
			{
				iOS = ImageSource.FromFile("right_arrgray.png"),
				Android = ImageSource.FromFile("right_arrgray.png"),
				WinPhone = ImageSource.FromFile("Assets/right_arrgray.png")
			};
			imv_cholright = new Image
			{
				Scale = 1d,
				IsVisible = false,
				Margin = new Thickness(1d, 2d, 1d, 2d),
				HeightRequest = 30d,
				WidthRequest = 30d,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = rightArrowSource
			};
			Grid.SetRow(imv_cholright, 0);
			Grid.SetColumn(imv_cholright, 2);
			gri_cholbut.Children.Add(imv_cholright);
			st_cholhistory.Children.Add(gri_cholbut);

			lv_cholesList = new ListView
			{
				HasUnevenRows = true,
				Margin = new Thickness(30d, 0d, 30d, 0d),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SeparatorVisibility = SeparatorVisibility.None
			};
			lv_cholesList.ItemTapped += OnItemTapped;
			lv_cholesList.ItemSelected += OnItemSelected;

			var itemTemplate = new DataTemplate();
			var itemTemplateLoader = new aap();
			itemTemplateLoader.parentValues = new object[] { itemTemplate, lv_cholesList, st_cholhistory, mainLayout, rootGrid, this };
			itemTemplateLoader.root = this;
			((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
			lv_cholesList.ItemTemplate = itemTemplate;
			st_cholhistory.Children.Add(lv_cholesList);

			var closeGrid = new Grid
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			closeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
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
				Text = TranslateLayoutText("close"),
				FontFamily = normalFont,
				HeightRequest = 47d,
				TextColor = new Color(1d, 1d, 1d, 1d),
				Margin = new Thickness(5d, 3d, 5d, 5d),
				WidthRequest = 130d,
				BackgroundColor = buttonColor,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(btn_close, 0);
			Grid.SetColumn(btn_close, 2);
			btn_close.Clicked += OnCloseClicked;
			closeGrid.Children.Add(btn_close);
			st_cholhistory.Children.Add(closeGrid);

			mainLayout.Children.Add(st_cholhistory);
			rootGrid.Children.Add(mainLayout);

			// Loading overlay
			cnt_actBackgnd = new ContentView
			{
				BackgroundColor = new Color(0.9490196108818054, 0.9490196108818054, 0.9490196108818054, 1d),
				Opacity = 0.5,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			rootGrid.Children.Add(cnt_actBackgnd);

			st_layer = new StackLayout
			{
				IsVisible = false,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};

			ai_indicator = new ActivityIndicator
			{
				Color = captionColor,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsRunning = false,
				IsVisible = false,
				IsEnabled = false
			};
			st_layer.Children.Add(ai_indicator);

			lbl_loatext = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(1d),
				FontFamily = nameFont,
				Text = TranslateLayoutText("fetchdata"),
				TextColor = captionColor
			};
#pragma warning disable 618
			lbl_loatext.XAlign = TextAlignment.Center;
#pragma warning restore 618
			st_layer.Children.Add(lbl_loatext);
			rootGrid.Children.Add(st_layer);

			Content = rootGrid;
		}

		private static OnPlatform<string> CreateFontResource(string androidFont, string iosFont, string uwpFont)
		{
			var fontResource = new OnPlatform<string>();
			fontResource.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = androidFont });
			fontResource.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = iosFont });
			fontResource.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwpFont });
			return fontResource;
		}

		private static string TranslateLayoutText(string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		private static Label CreateCaptionLabel(string textKey, string fontFamily, double fontSize, Color textColor, Thickness margin)
		{
			var label = new Label
			{
				TextColor = textColor,
				FontFamily = fontFamily,
				FontSize = fontSize,
				Text = TranslateLayoutText(textKey),
				Margin = margin,
				HorizontalTextAlignment = TextAlignment.Start
			};
			// The row and column set here, and in CreateValueEntry, take effect only inside a
			// Grid; the form adds these controls to StackLayouts.
			Grid.SetColumn(label, 0);
			Grid.SetRow(label, 0);
			return label;
		}

		private static Entry CreateValueEntry(string fontFamily, double width)
		{
			var entry = new Entry
			{
				Keyboard = Keyboard.Numeric,
				FontFamily = fontFamily,
				WidthRequest = width,
				TextColor = Color.Black,
				Margin = new Thickness(15d, 1d, 5d, 1d)
			};
			Grid.SetColumn(entry, 0);
			Grid.SetRow(entry, 1);
			entry.Behaviors.Add(new EntryLengthValidatorBehavior { MaxLength = 3 });
			return entry;
		}
	}
}

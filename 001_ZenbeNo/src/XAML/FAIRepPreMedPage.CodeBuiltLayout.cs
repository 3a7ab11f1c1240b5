/*
 * Builds the page's whole visual tree in code: three hidden panels for reports, prescriptions and
 * medicines, and a hidden loading overlay. Each panel is a list above a note line and a row with
 * cancel and add controls. The shared fields keep these controls so the other part of the class
 * can show panels and wire events once InitializeComponent has run, which both constructors call
 * first. The three click handlers switch which single panel is visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZenbeNo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using PCLStorage;                                   // Use Framework level(PCLStorage)
using ZenbeNo.TranslateLanguage;

using Xamarin.Forms;

using ZenbeNo.CustomRenders;
using ZenbeNo.XAML;
using ZenbeNo.SQLite;
using ZenbeNo.Models;
using Xamarin.Forms.Xaml;

using System.Windows;                               // Platform Godepencies for Object clipboard
using Plugin.CrossPlacePicker.Abstractions;         // Platform Dependencies for xamarin CrossplacePicker
using Plugin.Messaging;                             // Platform Dependencies for xamarin Messaging
using ZenbeNo.Models.ModelResponse;
using System.Net.Http;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAIRepPreMedPage : ContentPage, INotifyPropertyChanged
    {
		private ToolbarItem imv_backicon;
		private Grid gri_reports;
		private ListView lv_reporList;
		private Label lbl_renote;
		private Label lbl_recancel;
		private Button btn_resave;
		private Grid gri_presc;
		private ListView lv_prescrList;
		private Label lbl_prenote;
		private Label lbl_precancel;
		private Button btn_presave;
		private Grid gri_medicines;
		private ListView lv_medicineList;
		private Label lbl_menote;
		private Label lbl_medcancel;
		private Button btn_medsave;
		private ContentView cnt_actBackgd;
		private StackLayout st_layer;
		private ActivityIndicator ai_loader;
		private Label lbl_loatext;

		public FAIRepPreMedPage()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Resolves a translation key by running TranslateExtension directly, with no service
		/// provider, and casting its result to string.
		/// </summary>
		private static string Translate(string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		/// <summary>
		/// Returns one font value per platform name; assigning it to a string later picks the entry
		/// for the current platform.
		/// </summary>
		private static OnPlatform<string> CreateFont(string android, string ios, string uwp)
		{
			var font = new OnPlatform<string>();
			font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
			font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = ios });
			font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
			return font;
		}

		/// <summary>
		/// Order matters: rootGrid gets mainStack first, then the grey half-opaque background, then
		/// the spinner row, so the later overlay children draw above the panels when made visible.
		/// </summary>
		private void InitializeComponent()
		{
			OnPlatform<string> nameFont = CreateFont("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
			OnPlatform<string> phoneFont = CreateFont("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
			OnPlatform<string> normalFont = CreateFont("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

			var resources = new ResourceDictionary();
			resources.Add("Name", nameFont);
			resources.Add("Phone", phoneFont);
			resources.Add("Normal", normalFont);
			Resources = resources;
			BackgroundColor = Color.White;

			string normal = normalFont;
			string name = nameFont;
			Color noteColor = Color.FromHex("#5780D1");
			Color buttonColor = Color.FromHex("#3F5E9B");

			imv_backicon = new ToolbarItem { Text = "Back", Priority = 2 };
			imv_backicon.Icon = new OnPlatform<FileImageSource> {
				iOS = "back_icon.png",
				Android = "back_icon.png",
				WinPhone = "Assets/back_icon.png"
			};
			ToolbarItems.Add(imv_backicon);

			var rootGrid = new Grid();
			rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var mainStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			Grid.SetColumn(mainStack, 0);
			Grid.SetRow(mainStack, 0);

			// Reports
			gri_reports = new Grid {
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			gri_reports.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gri_reports.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			gri_reports.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gri_reports.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			lv_reporList = new ListView {
				HasUnevenRows = true,
				Margin = new Thickness(30, 0, 30, 0),
				SeparatorVisibility = SeparatorVisibility.None,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(CreateReportCell)
			};
			Grid.SetColumn(lv_reporList, 0);
			Grid.SetRow(lv_reporList, 0);
			gri_reports.Children.Add(lv_reporList);

			lbl_renote = new Label {
				FontFamily = normal,
				TextColor = noteColor,
				Margin = new Thickness(15, 1, 0, 1)
			};
			Grid.SetColumn(lbl_renote, 0);
			Grid.SetRow(lbl_renote, 1);
			gri_reports.Children.Add(lbl_renote);

			var reportButtons = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
			Grid.SetColumn(reportButtons, 0);
			Grid.SetRow(reportButtons, 2);
			reportButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			reportButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			reportButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			reportButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var reportSpacer = new Label { Text = "" };
			Grid.SetRow(reportSpacer, 0);
			Grid.SetColumn(reportSpacer, 0);
			reportButtons.Children.Add(reportSpacer);

			lbl_recancel = new Label {
				TextColor = Color.DodgerBlue,
				HeightRequest = 47,
				Text = Translate("cancel"),
				Margin = new Thickness(0, 1, 0, 2),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(lbl_recancel, 0);
			Grid.SetColumn(lbl_recancel, 1);
			reportButtons.Children.Add(lbl_recancel);

			btn_resave = new Button {
				Text = Translate("add"),
				HeightRequest = 47,
				TextColor = Color.White,
				Margin = new Thickness(5, 1, 5, 2),
				BackgroundColor = buttonColor
			};
			btn_resave.Clicked += OnRepAddClicked;
			Grid.SetRow(btn_resave, 0);
			Grid.SetColumn(btn_resave, 2);
			reportButtons.Children.Add(btn_resave);

			gri_reports.Children.Add(reportButtons);
			mainStack.Children.Add(gri_reports);

			// Prescriptions
			gri_presc = new Grid {
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			gri_presc.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gri_presc.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			gri_presc.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gri_presc.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			lv_prescrList = new ListView {
				HasUnevenRows = true,
				SeparatorVisibility = SeparatorVisibility.None,
				Margin = new Thickness(30, 0, 30, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(CreatePrescriptionCell)
			};
			Grid.SetColumn(lv_prescrList, 0);
			Grid.SetRow(lv_prescrList, 0);
			gri_presc.Children.Add(lv_prescrList);

			lbl_prenote = new Label {
				FontFamily = normal,
				TextColor = noteColor,
				Margin = new Thickness(15, 1, 0, 1)
			};
			Grid.SetColumn(lbl_prenote, 0);
			Grid.SetRow(lbl_prenote, 1);
			gri_presc.Children.Add(lbl_prenote);

			var prescButtons = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
			Grid.SetRow(prescButtons, 2);
			prescButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			prescButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			prescButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			prescButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var prescSpacer = new Label { Text = "" };
			Grid.SetRow(prescSpacer, 0);
			Grid.SetColumn(prescSpacer, 0);
			prescButtons.Children.Add(prescSpacer);

			lbl_precancel = new Label {
				TextColor = noteColor,
				Text = Translate("cancel"),
				HeightRequest = 47,
				Margin = new Thickness(0, 1, 0, 2),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(lbl_precancel, 0);
			Grid.SetColumn(lbl_precancel, 1);
			prescButtons.Children.Add(lbl_precancel);

			btn_presave = new Button {
				Text = Translate("add"),
				HeightRequest = 47,
				TextColor = Color.White,
				Margin = new Thickness(5, 1, 5, 2),
				BackgroundColor = buttonColor
			};
			btn_presave.Clicked += OnPreAddClicked;
			Grid.SetRow(btn_presave, 0);
			Grid.SetColumn(btn_presave, 2);
			prescButtons.Children.Add(btn_presave);

			gri_presc.Children.Add(prescButtons);
			mainStack.Children.Add(gri_presc);

			// Medicines
			gri_medicines = new Grid {
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			gri_medicines.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			gri_medicines.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			gri_medicines.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gri_medicines.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			lv_medicineList = new ListView {
				HasUnevenRows = true,
				Margin = new Thickness(30, 0, 30, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(CreateMedicineCell)
			};
			Grid.SetColumn(lv_medicineList, 0);
			Grid.SetRow(lv_medicineList, 0);
			gri_medicines.Children.Add(lv_medicineList);

			lbl_menote = new Label {
				FontFamily = normal,
				TextColor = noteColor,
				Margin = new Thickness(15, 1, 0, 1)
			};
			Grid.SetColumn(lbl_menote, 0);
			Grid.SetRow(lbl_menote, 1);
			gri_medicines.Children.Add(lbl_menote);

			var medButtons = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
			Grid.SetRow(medButtons, 2);
			medButtons.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			medButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			medButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			medButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var medSpacer = new Label { Text = "" };
			Grid.SetRow(medSpacer, 0);
			Grid.SetColumn(medSpacer, 0);
			medButtons.Children.Add(medSpacer);

			lbl_medcancel = new Label {
				TextColor = noteColor,
				Text = Translate("cancel"),
				FontFamily = normal,
				HeightRequest = 47,
				Margin = new Thickness(0, 1, 0, 2),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(lbl_medcancel, 0);
			Grid.SetColumn(lbl_medcancel, 1);
			medButtons.Children.Add(lbl_medcancel);

			btn_medsave = new Button {
				Text = Translate("add"),
				HeightRequest = 47,
				TextColor = Color.White,
				Margin = new Thickness(5, 1, 5, 2),
				FontFamily = normal,
				BackgroundColor = Color.FromHex("#4464A3")
			};
			btn_medsave.Clicked += OnMedAddClicked;
			Grid.SetRow(btn_medsave, 0);
			Grid.SetColumn(btn_medsave, 2);
			medButtons.Children.Add(btn_medsave);

			gri_medicines.Children.Add(medButtons);
			mainStack.Children.Add(gri_medicines);

			rootGrid.Children.Add(mainStack);

			// Loading overlay
			cnt_actBackgd = new ContentView {
				BackgroundColor = Color.FromHex("#F2F2F2"),
				Opacity = 0.5,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			rootGrid.Children.Add(cnt_actBackgd);

			st_layer = new StackLayout {
				IsVisible = false,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};

			ai_loader = new ActivityIndicator {
				Color = buttonColor,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsEnabled = false,
				IsRunning = false,
				IsVisible = false
			};
			st_layer.Children.Add(ai_loader);

			lbl_loatext = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(1),
				Text = Translate("fetchdata"),
				FontFamily = name,
				TextColor = buttonColor,
				XAlign = TextAlignment.Center
			};
			st_layer.Children.Add(lbl_loatext);

			rootGrid.Children.Add(st_layer);

			Content = rootGrid;
		}

		/// <summary>
		/// Shows the reports panel and hides the other two, but only when reports is hidden;
		/// otherwise the call does nothing.
		/// </summary>
		void OnRepAddClicked(object sender, EventArgs e)
		{
			if (gri_reports.IsVisible == false) {
				gri_reports.IsVisible = true;
				gri_presc.IsVisible = false;
				gri_medicines.IsVisible = false;
			}

		}

		void OnPreAddClicked(object sender, EventArgs e)
		{
			if (gri_presc.IsVisible == false) {
				gri_reports.IsVisible = false;
				gri_presc.IsVisible = true;
				gri_medicines.IsVisible = false;
			}
		}


		void OnMedAddClicked(object sender, EventArgs e)
		{
			if (gri_medicines.IsVisible == false) {
				gri_reports.IsVisible = false;
				gri_presc.IsVisible = false;
				gri_medicines.IsVisible = true;
			}
		}
    }
}

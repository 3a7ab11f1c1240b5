/*
 * Builds and runs a form for editing a patient case sheet's food and diet notes, with a
 * doctor-name and date header, red required-field markers and three card lists for reports,
 * prescriptions and medicines. InitializeComponent builds the whole layout in code from small
 * static helpers, and the constructor then replaces the label texts set during layout with
 * Translator values. Saving goes through OnAddClicked, which checks both notes and writes them
 * into the local DoctorPatietDetails row for casesheet.PatientId. When the device is online, it
 * then hands off to InternetAction, which probes the server with a GET and uploads the row with a
 * PUT. The ai_loader, cnt_actBackgd and exalert controls are shared by every path for progress,
 * the back-button confirmation and all messages.
 */
using System;
using System.Collections.Generic;
using ZenbeNo.Models;
using Xamarin.Forms;
using System.Net.Http;
using ZenbeNo.Framework;
using Newtonsoft.Json;
using System.Linq;
using ZenbeNo.ViewModels;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;
using System.IO;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.Media.Abstractions;
using Plugin.Media;
using ZenbeNo.Services;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class AddFinanInvePage : ContentPage
    {
        /// <summary>
        /// Supplies the local database connection that both OnAddClicked and InternetAction open to
        /// read and update the patient row.
        /// </summary>
        IDataStore dataStore;
		/// <summary>
		/// Set by CamBtnActn after a photo is taken, holding the photo's album path and file path.
		/// </summary>
		PhotoResult photositem;

        /// <summary>
        /// Shared colour for labels, the loader, separators and the cancel text.
        /// </summary>
        static readonly Color ThemeColor = Color.FromHex("#3F5E9B");

        Label lbl_adddocname;
        Entry clab_adddocname;
        Label lbl_adddate;
        DatePicker dp_adddate;
        Label lbl_addproname;
        Entry cent_addproname;
        Label lbl_addfaidesc;
        Entry cent_addfaidesc;
        Label lbl_adddiadesc;
        Entry cent_adddiadesc;
        StackLayout st_outerone;
        Frame fra_reports;
        Label lbl_patreports;
        Image imv_mainaddrert;
        ListView lv_reporList;
        Frame fra_prescr;
        Label lbl_patpresc;
        Image imv_mainaddprescri;
        ListView lv_prescrList;
        StackLayout st_outertwo;
        Frame fra_medicine;
        Label lbl_medicines;
        Image imv_mainaddmedi;
        ListView lv_medicineList;
        Label lbl_cancel;
        Button btn_add;
        ContentView cnt_actBackgd;
        StackLayout st_layer;
        ActivityIndicator ai_loader;
        Label lbl_loatext;

		/// <summary>
		/// InitializeComponent must run first, because every following line sets properties on
		/// controls it creates; moving these lines above it would throw NullReferenceException.
		/// </summary>
		public AddFinanInvePage()
		{
			InitializeComponent();

            dataStore = DependencyService.Get<IDataStore>();
            
			exalert.TextExitText = Translator.getValueforKey("SUREEXIT");

			lbl_cancel.Text = Translator.getValueforKey("HOMECANCEL");
			btn_add.Text = Translator.getValueforKey("SAVEBTN");

            lbl_adddocname.Text = Translator.getValueforKey("DOCNAME");
            lbl_addproname.Text = Translator.getValueforKey("PROBLEMNAME");
            lbl_addfaidesc.Text = Translator.getValueforKey("PATFOODTEXT");
            lbl_adddiadesc.Text = Translator.getValueforKey("PATDIATEXT");

            lbl_adddate.Text = Translator.getValueforKey("DATE");
            lbl_patreports.Text = Translator.getValueforKey("REPORTS");
            lbl_patpresc.Text = Translator.getValueforKey("MEDTREATPLAN");
            lbl_medicines.Text = Translator.getValueforKey("TABLETS");
            lbl_loatext.Text = Translator.getValueforKey("LOADINGTEXT");
            // Capping the picker at now blocks future dates, and the default is today's date with
            // the time part dropped.
            dp_adddate.MaximumDate = DateTime.Now;

            DateTime cdt = DateTime.Now;
            dp_adddate.Date = cdt.Date;
            dp_adddate.Format = "dd/MM/yyyy";

            dataStore = DependencyService.Get<IDataStore>();

            btn_add.HeightRequest = Convert.ToDouble(this.Height.ToString()) / 13;
        }

        /// <summary>
        /// The root grid has a star-height body row and a fixed 53-unit footer row. The overlay and
        /// loader layer are given no row, so they sit in row 0 over the body only. Footer columns
        /// split 3:1:1, so at width 500 they are 300, 100 and 100, and the blank label in column 0
        /// pushes cancel and save to the right. Each list template gets root = this so its items
        /// can reach the page.
        /// </summary>
        void InitializeComponent()
        {
            var nameFont = PlatformFont("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
            var phoneFont = PlatformFont("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
            var normalFont = PlatformFont("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

            Resources = new ResourceDictionary();
            Resources.Add("Name", nameFont);
            Resources.Add("Phone", phoneFont);
            Resources.Add("Normal", normalFont);
            BackgroundColor = Color.White;

            double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

            // Doctor name and date
            lbl_adddocname = At(new Label
            {
                TextColor = ThemeColor,
                FontFamily = nameFont,
                FontSize = mediumSize,
                Text = Translate("doctorname"),
                Margin = new Thickness(7, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            }, 0, 0);
            var docNameHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            docNameHeader.Children.Add(lbl_adddocname);
            docNameHeader.Children.Add(RequiredMark());

            clab_adddocname = At(new Entry
            {
                TextColor = Color.Black,
                Margin = new Thickness(7, 1, 3, 1),
                WidthRequest = 170,
                HeightRequest = 40,
                IsEnabled = false
            }, 1, 0);
            var docNameStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetColumn(docNameStack, 0);
            docNameStack.Children.Add(docNameHeader);
            docNameStack.Children.Add(clab_adddocname);

            lbl_adddate = At(new Label
            {
                TextColor = ThemeColor,
                FontFamily = nameFont,
                FontSize = mediumSize,
                MinimumWidthRequest = 50,
                Text = Translate("date"),
                Margin = new Thickness(7, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            }, 0, 0);
            var dateHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateHeader.Children.Add(lbl_adddate);
            dateHeader.Children.Add(RequiredMark());

            dp_adddate = At(new DatePicker
            {
                WidthRequest = 140,
                HeightRequest = 40,
                TextColor = Color.Black,
                Margin = new Thickness(7, 1, 5, 1),
                Format = "dd/MM/yyyy"
            }, 1, 0);
            var dateStack = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetColumn(dateStack, 1);
            dateStack.Children.Add(dateHeader);
            dateStack.Children.Add(dp_adddate);

            var headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.Children.Add(docNameStack);
            headerGrid.Children.Add(dateStack);

            // Problem details
            lbl_addproname = FieldLabel(Translate("prblmdetails"), nameFont, mediumSize);
            var problemHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            problemHeader.Children.Add(lbl_addproname);
            problemHeader.Children.Add(RequiredMark());
            cent_addproname = CaseEntry();
            var problemStack = new StackLayout { Orientation = StackOrientation.Vertical };
            problemStack.Children.Add(problemHeader);
            problemStack.Children.Add(cent_addproname);

            // Food description
            lbl_addfaidesc = FieldLabel(Translate("faidescription"), nameFont, mediumSize);
            cent_addfaidesc = CaseEntry();
            var foodStack = new StackLayout { Orientation = StackOrientation.Vertical };
            foodStack.Children.Add(lbl_addfaidesc);
            foodStack.Children.Add(cent_addfaidesc);

            // Diet description
            lbl_adddiadesc = FieldLabel(Translate("diadescription"), nameFont, mediumSize);
            cent_adddiadesc = CaseEntry();
            var dietStack = new StackLayout { Orientation = StackOrientation.Vertical };
            dietStack.Children.Add(lbl_adddiadesc);
            dietStack.Children.Add(cent_adddiadesc);

            var fieldsStack = new StackLayout { Orientation = StackOrientation.Vertical };
            fieldsStack.Children.Add(headerGrid);
            fieldsStack.Children.Add(problemStack);
            fieldsStack.Children.Add(foodStack);
            fieldsStack.Children.Add(dietStack);

            // Reports
            lbl_patreports = new Label
            {
                Text = Translate("reports"),
                TextColor = ThemeColor,
                FontFamily = nameFont,
                FontSize = mediumSize,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 3, 3, 3)
            };
            imv_mainaddrert = AddIcon(new Thickness(3, 3, 5, 0));
            var reportsTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            reportsTitle.Children.Add(lbl_patreports);
            reportsTitle.Children.Add(imv_mainaddrert);
            var reportsHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            reportsHeader.Children.Add(reportsTitle);

            var reportTemplate = new ReportItemTemplate();
            reportTemplate.root = this;
            lv_reporList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HeightRequest = 40,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(reportTemplate.LoadDataTemplate)
            };

            var reportsContent = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
            reportsContent.Children.Add(reportsHeader);
            reportsContent.Children.Add(Separator());
            reportsContent.Children.Add(lv_reporList);
            fra_reports = CardFrame(reportsContent);

            // Prescriptions
            lbl_patpresc = new Label
            {
                Text = Translate("prescription"),
                HeightRequest = 40,
                FontFamily = nameFont,
                FontSize = mediumSize,
                TextColor = ThemeColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 3, 3, 3)
            };
            imv_mainaddprescri = AddIcon(new Thickness(1, 3, 5, 0));
            var prescriptionTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            prescriptionTitle.Children.Add(lbl_patpresc);
            prescriptionTitle.Children.Add(imv_mainaddprescri);
            var prescriptionHeader = new StackLayout { Orientation = StackOrientation.Vertical };
            prescriptionHeader.Children.Add(prescriptionTitle);

            var prescriptionTemplate = new PrescriptionItemTemplate();
            prescriptionTemplate.root = this;
            lv_prescrList = new ListView
            {
                HasUnevenRows = true,
                HeightRequest = 40,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(prescriptionTemplate.LoadDataTemplate)
            };

            var prescriptionContent = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
            prescriptionContent.Children.Add(prescriptionHeader);
            prescriptionContent.Children.Add(Separator());
            prescriptionContent.Children.Add(lv_prescrList);
            fra_prescr = CardFrame(prescriptionContent);

            st_outerone = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            st_outerone.Children.Add(fra_reports);
            st_outerone.Children.Add(fra_prescr);

            // Medicines
            lbl_medicines = new Label
            {
                Text = Translate("medicines"),
                HeightRequest = 40,
                FontFamily = nameFont,
                FontSize = mediumSize,
                TextColor = ThemeColor,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 3, 3, 3)
            };
            imv_mainaddmedi = AddIcon(new Thickness(1, 3, 1, 0));
            var medicineTitle = new StackLayout { Orientation = StackOrientation.Horizontal };
            medicineTitle.Children.Add(lbl_medicines);
            medicineTitle.Children.Add(imv_mainaddmedi);
            var medicineHeader = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
            medicineHeader.Children.Add(medicineTitle);

            var medicineTemplate = new MedicineItemTemplate();
            medicineTemplate.root = this;
            lv_medicineList = new ListView
            {
                HasUnevenRows = true,
                HeightRequest = 50,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(medicineTemplate.LoadDataTemplate)
            };

            var medicineContent = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
            medicineContent.Children.Add(medicineHeader);
            medicineContent.Children.Add(Separator());
            medicineContent.Children.Add(lv_medicineList);
            fra_medicine = CardFrame(medicineContent);
            fra_medicine.HorizontalOptions = LayoutOptions.FillAndExpand;

            st_outertwo = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            st_outertwo.Children.Add(fra_medicine);

            var listsStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            listsStack.Children.Add(st_outerone);
            listsStack.Children.Add(st_outertwo);

            var formStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(formStack, 0);
            formStack.Children.Add(fieldsStack);
            formStack.Children.Add(listsStack);

            var marginStack = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand, Margin = new Thickness(10, 30, 10, 30) };
            marginStack.Children.Add(formStack);

            var scroll = new ScrollView { Content = marginStack };

            var bodyStack = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(bodyStack, 0);
            bodyStack.Children.Add(scroll);

            // Footer with cancel and save
            var footer = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(footer, 1);
            footer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.Children.Add(new Label { Text = "" }, 0, 0);

            lbl_cancel = new Label
            {
                Text = Translate("cancel"),
                FontFamily = normalFont,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ThemeColor
            };
            footer.Children.Add(lbl_cancel, 1, 0);

            btn_add = new Button
            {
                Text = Translate("save"),
                FontFamily = normalFont,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#4464A3"),
                WidthRequest = 125
            };
            btn_add.Clicked += OnAddClicked;
            footer.Children.Add(btn_add, 2, 0);

            // Loading overlay
            cnt_actBackgd = new ContentView
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            ai_loader = new ActivityIndicator
            {
                Color = ThemeColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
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
                FontFamily = nameFont,
                Text = Translate("fetchdata"),
                TextColor = ThemeColor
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

            var rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(53) });
            rootGrid.Children.Add(bodyStack);
            rootGrid.Children.Add(footer);
            rootGrid.Children.Add(cnt_actBackgd);
            rootGrid.Children.Add(st_layer);

            Content = rootGrid;
        }

        /// <summary>
        /// Builds a value that resolves per runtime platform: Android and UWP use the file#family
        /// form, and iOS uses the family name alone.
        /// </summary>
        static OnPlatform<string> PlatformFont(string android, string ios, string uwp)
        {
            var font = new OnPlatform<string>();
            font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
            font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = ios });
            font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
            return font;
        }

        /// <summary>
        /// Resolves a key through TranslateExtension outside XAML by passing a null service
        /// provider; the cast expects a string back.
        /// </summary>
        static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Sets the Grid row and column attached properties and returns the same view for inline
        /// use; these only affect layout when the view's parent is a Grid.
        /// </summary>
        static T At<T>(T view, int row, int column) where T : BindableObject
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            return view;
        }

        /// <summary>
        /// Red asterisk placed in column 1, beside a field label in column 0.
        /// </summary>
        static Label RequiredMark()
        {
            return At(new Label
            {
                Text = "*",
                TextColor = Color.Red,
                Margin = new Thickness(1, 1, 5, 1),
                HorizontalTextAlignment = TextAlignment.Start
            }, 0, 1);
        }

        /// <summary>
        /// Indented label (left margin 15) for the three case-sheet text fields.
        /// </summary>
        static Label FieldLabel(string text, string fontFamily, double fontSize)
        {
            return At(new Label
            {
                TextColor = ThemeColor,
                FontFamily = fontFamily,
                FontSize = fontSize,
                Text = text,
                Margin = new Thickness(15, 1, 0, 1),
                HorizontalTextAlignment = TextAlignment.Start
            }, 0, 0);
        }

        /// <summary>
        /// Indented entry with the chat keyboard, placed in row 1 under its FieldLabel.
        /// </summary>
        static Entry CaseEntry()
        {
            return At(new Entry
            {
                IsVisible = true,
                WidthRequest = 230,
                Keyboard = Keyboard.Chat,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                Margin = new Thickness(15, 1, 5, 1)
            }, 1, 0);
        }

        /// <summary>
        /// Creates a new platform-specific image source on each call; the WinPhone path sits under
        /// Assets.
        /// </summary>
        static Image AddIcon(Thickness margin)
        {
            var source = new OnPlatform<ImageSource>
            {
                iOS = "addicon_hover.png",
                Android = "addicon_hover.png",
                WinPhone = "Assets/addicon_hover.png"
            };
            return new Image
            {
                Scale = 1,
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = margin,
                Source = source
            };
        }

        /// <summary>
        /// Thin 2-unit rule at half opacity between a card's title and its list.
        /// </summary>
        static BoxView Separator()
        {
            return new BoxView
            {
                HeightRequest = 2,
                Opacity = 0.5,
                Color = ThemeColor
            };
        }

        /// <summary>
        /// Rounded white card that wraps one list section.
        /// </summary>
        static Frame CardFrame(View content)
        {
            return new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                Margin = new Thickness(7),
                Padding = new Thickness(7, 5, 10, 5),
                Content = content
            };
        }


		/// <summary>
		/// Only the Android branch captures a photo, scaled so its longer side is at most 1000
		/// pixels, at quality 100.
		/// </summary>
		private async void CamBtnActn(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(async() =>
			{
				if (Device.OS == TargetPlatform.iOS)
				{
				}
				else if (Device.OS == TargetPlatform.Android)
				{
					Console.WriteLine(Android.OS.Environment.DirectoryDownloads);
					var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
					{
						PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
						
						CompressionQuality = 100,
						MaxWidthHeight = 1000
					});
					// A cancelled capture returns null, so photositem keeps its previous value.
					if (file == null)
						return;
					photositem = new PhotoResult();
					photositem.albumPath = file.AlbumPath;
					photositem.path = file.Path;
				}
			});
		}

        /// <summary>
        /// Returning true cancels the default back navigation; the page stays until OnyesClicked
        /// pops it or OnnoClicked hides the prompt.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            cnt_actBackgd.IsVisible = true;
            exalert.IsVisible = true;
            return true;
        }

		/// <summary>
		/// Confirms leaving; if the pop fails, ERRORMESSAGE is shown and the exception is logged.
		/// </summary>
		async void OnyesClicked(object sender, System.EventArgs e)
		{
            try
            {
				await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ai_loader.IsVisible = false;
                ai_loader.IsRunning = false;
                await exalert.Ok(Translator.getValueforKey("ERRORMESSAGE")); ;
                AppHelper.ExceptionLogging(ex);
            }
        }

		/// <summary>
		/// Declines leaving by hiding both the prompt and the dimmed background.
		/// </summary>
		void OnnoClicked(object sender, System.EventArgs e)
		{
			cnt_actBackgd.IsVisible = false;
            exalert.IsVisible = false;
        }

		/// <summary>
		/// Count is zero only when both notes are non-null. Food null with diet "x" gives 1, and
		/// both null gives 3. An empty string still counts as filled.
		/// </summary>
		async void OnAddClicked(object sender, System.EventArgs e)
		{
			int count = 0;
			try
			{
                if (cent_addfaidesc.Text == null)
                {
                    count = count + 1;
                }

                if (cent_adddiadesc.Text == null)
                {
                    count = count + 1;
                }

                if (cent_addfaidesc.Text == null && cent_adddiadesc.Text == null )
                {
                    count = count + 1;
                }
               
                if(count == 0)
                {
                    var db = dataStore.GetConnection ();

                    // FirstOrDefault yields null when no row matches; then nothing is written
                    // locally and InternetAction later reports NOINTERNET.
                    var todoItem = db.Table <DoctorPatietDetails>().FirstOrDefault(row => row.patientId == casesheet.PatientId);

                    if (todoItem != null)
                    {
                        todoItem.diettail = cent_adddiadesc.Text;
                       todoItem.foodtail = cent_addfaidesc.Text;
                       int rowsAffected = db.Update(todoItem);
                    }


                    // This checks only device connectivity; whether the server answers is checked
                    // in InternetAction.
                    Boolean netconnection = CrossConnectivity.Current.IsConnected;

                    if (netconnection == true)
					{
						ai_loader.IsVisible = true;
						ai_loader.IsRunning = true;

						await InternetAction();
					}
                    else
                    {
                        await exalert.Ok(Translator.getValueforKey("NOINTERNET"));
                    }
				}
                else
                {
                    await exalert.Ok(Translator.getValueforKey("INCORRECTENTRY"));
                }
			}	
			catch (Exception ex)
			{
                ai_loader.IsVisible = false;
                ai_loader.IsRunning = false;
                await exalert.Ok(Translator.getValueforKey("INCORRECTENTRY"));
				AppHelper.ExceptionLogging(ex);
			}
		}

		async Task InternetAction()
        {
			try
			{
                var db = dataStore.GetConnection ();

                // Re-reads the row that OnAddClicked just updated, so it already holds the new
                // notes.
                var todoItem = db.Table <DoctorPatietDetails>().FirstOrDefault(row => row.patientId == casesheet.PatientId);

                string diettail = null;
				string foodtail = null;


				if (todoItem != null)
				{
                    diettail = cent_adddiadesc.Text;
                   foodtail = cent_addfaidesc.Text;
                    int rowsAffected = db.Update(todoItem);

                    HttpResponseMessage cliclocers = null;
					// A GET against the base link acts as a reachability probe; a non-success
					// status shows NOINTERNET rather than SERVERFAIL.
					Uri uri1 = new Uri(Global.STLink);
					HttpClient httpClientlocker1 = new HttpClient();
					httpClientlocker1.DefaultRequestHeaders.Add("Authorization", Global.newbasalvar);
					cliclocers = await httpClientlocker1.GetAsync(uri1);

					if (cliclocers.IsSuccessStatusCode)
					{

						List<DoctorPatietDetails> allFinalretlist = new List<DoctorPatietDetails>();
						todoItem.diettail = diettail;
						todoItem.foodtail = foodtail;
						allFinalretlist.Add(todoItem);

                        // The body is a JSON array holding just this one row, indented and UTF-8
                        // encoded.
                        string finaljson = JsonConvert.SerializeObject(allFinalretlist, Formatting.Indented);

						var content = new StringContent(finaljson, System.Text.Encoding.UTF8, "application/json");

						HttpResponseMessage reqps = null;

						// The PUT goes to the base link plus "/Table".
						Uri reqUri = new Uri(Global.STLink + "/Table");
						HttpClient httpClient = new HttpClient();
						httpClient.DefaultRequestHeaders.Add("Authorization", Global.newbasalvar);
						reqps = await httpClient.PutAsync(reqUri, content);

						if (reqps.IsSuccessStatusCode)
						{

							// On success the reply is parsed as a row list, the loader and
							// ResponseApshowedate are hidden, and the page is popped.
							string strContent2 = await reqps.Content.ReadAsStringAsync();
							var locker = JsonConvert.DeserializeObject<List<DoctorPatietDetails>>(strContent2);

							ai_loader.IsVisible = false;
							ai_loader.IsRunning = false;
                            ResponseApshowedate.IsVisible = false;
                            await Navigation.PopAsync();
						}
						else
						{
							// The failure body is parsed as an AuthenticationModel list; if it is
							// not a JSON array the deserializer throws, and the catch shows
							// ERRORMESSAGE instead of SERVERFAIL.
							string strContent2 = await reqps.Content.ReadAsStringAsync();
							var locker = JsonConvert.DeserializeObject<List<AuthenticationModel>>(strContent2);

							ai_loader.IsVisible = false;
							ai_loader.IsRunning = false;

							await exalert.Ok(Translator.getValueforKey("SERVERFAIL"));
						}
					}
					else
					{
						ai_loader.IsVisible = false;
						ai_loader.IsRunning = false;

						await exalert.Ok(Translator.getValueforKey("NOINTERNET"));
					}
				}
				else
				{
					ai_loader.IsVisible = false;
					ai_loader.IsRunning = false;

					await exalert.Ok(Translator.getValueforKey("NOINTERNET"));
				}
			}
			catch (Exception ex)
			{
                // Network errors from GetAsync or PutAsync also end here, hiding the loader before
                // the message.
                ai_loader.IsVisible = false;
                ai_loader.IsRunning = false;
                await exalert.Ok(Translator.getValueforKey("ERRORMESSAGE"));
				AppHelper.ExceptionLogging(ex);
			}
		}
	}
}

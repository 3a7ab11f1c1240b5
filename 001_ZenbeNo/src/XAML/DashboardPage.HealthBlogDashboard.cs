/*
 * Builds the dashboard page and a small menu of links to web content. The constructor translates
 * the labels, shows or hides the watch-video item based on an ad flag, selects the first bottom
 * menu, sets a RequestViewModel as binding context and builds the row template for requestListView
 * in code. AddMenuIndex creates three tappable horizontal layouts, each with an ItemTapCommand
 * whose ItemTapEvent is routed to GetWebView. GetWebView compares the tapped layout's ClassId with
 * each command's Id, stores the matching address in the shared ApplicationData.PublicWebViewUrl,
 * then builds and pushes a PublicWebViewPage.
 */
using ZenbeNo.DataService;
using ZenbeNo.DependencyInterfaces;
using ZenbeNo.DependencyInterfaces.AuthorizationVerify;
using ZenbeNo.DependencyInterfaces.CallNumber;
using ZenbeNo.DependencyInterfaces.DialogBox;
using ZenbeNo.DependencyInterfaces.LocalNotification;
using ZenbeNo.DependencyInterfaces.Network;
using ZenbeNo.DependencyInterfaces.OneSignal;
using ZenbeNo.HCApi;
using ZenbeNo.HCModels;
using ZenbeNo.JSONStringTable;
using ZenbeNo.Languages;
using ZenbeNo.Services;
using ZenbeNo.TranslateLanguage;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{	
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage
	{
        /// <summary>
        /// Filter state starts on the "ALL" tab with an empty filter text.
        /// </summary>
        string CurentCaliTab = "ALL", CurentFilterText = "";
        /// <summary>
        /// These commands are kept as fields because GetWebView compares the tapped layout's
        /// ClassId with their Id values to tell which entry was tapped.
        /// </summary>
        ItemTapCommand TapCMDHealthBlog;
        ItemTapCommand TapCMDCasesHistoy;
        ItemTapCommand TapCMDVideoView;

        ItemTapCommand TapCMDQuestions;
        ItemTapCommand TapCMDAnswers;

        ItemTapCommand TapCMDDrPresImage;
        ItemTapCommand TapCMDLabReportDownload;
        public DashboardPage()
        {
            InitializeComponent();
            txtTitle.Text = LocalizeResources.Translate("COMMON_LABEL_DASHBOARD");

            imgLogo.Source = ImageSource.FromFile(HelpClass.GetCurrenttUserImage());
            // The translation service runs only while the translation-state flag is false.
            if (!ApplicationData.AppLanguageTranslationState)
                new LoaderServices().AppTranslationServices();
           
            // This call sets the three tap command fields that GetWebView later reads.
            AddMenuIndex();
            // Sends a Message with the key "OnBackEventCountZero" to any subscribers.
            MessagingCenter.Send<Message>(new Message(), "OnBackEventCountZero");
            LblAppodeal.Text= LocalizeResources.Translate("APPODEAL_PLAYING");
            LblTapOk.Text = LocalizeResources.Translate("APPODEAL_TAP_OK");
            LblGainFreecredit.Text = LocalizeResources.Translate("APPODEAL_GAIN_FREE_CREDIT");
            LblCloseUntill.Text = LocalizeResources.Translate("APPODEAL_VIDEO_CLOSE_UNTILL");
            LblSecound.Text = LocalizeResources.Translate("APPODEAL_SECONDS");
            // When ads are on, the watch-video item is shown with a translated caption. When ads
            // are off, the item is hidden and its caption is not set.
            if (!ApplicationData.AddIsTurnOff)
            {
                LblFreeCredit.Text = LocalizeResources.Translate("APPODEAL_WATCH_VIDEO_FOR_CREDIT");
                ItemWatchVideo.IsVisible = true;
            }else
                ItemWatchVideo.IsVisible = false;
               
            // Both branches of the platform test name the same file, so every platform gets
            // ic_menu_dark.png.
            AddHamburgeMenuDoctor.Source = ImageSource.FromFile(HcCommon.GetMyDeviceType == Device.iOS ? "ic_menu_dark.png" : "ic_menu_dark.png");
            // The count check prevents indexing an empty list. With no bottom menus,
            // CurentAppBottomMenu keeps whatever value it already had.
            if (ApplicationData.AppBottomMenus.Count > 0)
                RequestViewModelListData.CurentAppBottomMenu = ApplicationData.AppBottomMenus[0];

            // The view model is created after the current bottom menu is chosen and then becomes
            // the page's binding context.
            requestViewModel = new RequestViewModel();

            BindingContext = requestViewModel;
            // Each row has a 1-unit grey separator on top and 10 units of bottom padding. Below
            // that, the name, date and details are stacked at the left and the status label sits
            // at the end. Binding paths must match property names on the list items.
            this.requestListView.ItemTemplate = new DataTemplate(() =>
            {
                Label DoctorNameLabel = new Label();
                DoctorNameLabel.SetBinding(Label.TextProperty, "DoctorFullName");
                DoctorNameLabel.VerticalTextAlignment = TextAlignment.Center;
                DoctorNameLabel.TextColor = Color.FromHex("#3F5E9B");
                DoctorNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                DoctorNameLabel.Margin = new Thickness(0, 0, 0, 0);
                // The cast throws if the "Name" resource is not an OnPlatform<string>, and the
                // indexer throws if the key is absent.
                DoctorNameLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Name"];

                Label DetailsLabel = new Label();
                DetailsLabel.SetBinding(Label.TextProperty, "Details");
                DetailsLabel.VerticalTextAlignment = TextAlignment.Center;
                DetailsLabel.TextColor = Color.Black;
                DetailsLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                DetailsLabel.Margin = new Thickness(0, 0, 0, 0);
                DetailsLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"];

                Label ScheduleTimeValueLabel = new Label();
                ScheduleTimeValueLabel.SetBinding(Label.TextProperty, "DateFormat");
                ScheduleTimeValueLabel.TextColor = Color.FromHex("#7A7A7A");
                ScheduleTimeValueLabel.VerticalTextAlignment = TextAlignment.Center;
                ScheduleTimeValueLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                ScheduleTimeValueLabel.Margin = new Thickness(0, 0, 0, 0);
                ScheduleTimeValueLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"];


                Label PrescriptionStatusNameCaptionLabel = new Label();
                PrescriptionStatusNameCaptionLabel.HorizontalOptions = LayoutOptions.End;
                PrescriptionStatusNameCaptionLabel.Margin = new Thickness(0, 0, 0, 0);
                PrescriptionStatusNameCaptionLabel.SetBinding(Label.TextProperty, "PrescriptionStatusName");
                PrescriptionStatusNameCaptionLabel.VerticalTextAlignment = TextAlignment.Center;
                PrescriptionStatusNameCaptionLabel.TextColor = Color.Black;
                PrescriptionStatusNameCaptionLabel.FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"];

                // The order of Children is the display order: doctor name, then date, then
                // details.
                StackLayout detailsStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { DoctorNameLabel, ScheduleTimeValueLabel, DetailsLabel }
                };

                StackLayout listViewStackLayout = new StackLayout
                {

                    Children = {
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { detailsStackLayout,PrescriptionStatusNameCaptionLabel }
                    }
                    }
                };

                // This BoxView is a 1-unit-high light grey line that separates rows.
                BoxView bk = new BoxView { StyleId = "box_viewi", HeightRequest = 1, Color = Color.FromHex("#E8E8E8") };
                StackLayout stackLayout = new StackLayout { Padding = new Thickness(0, 0, 0, 10), Children = { bk, listViewStackLayout } };

                ViewCell viewCell = new ViewCell { View = stackLayout };
                return viewCell;
            });
            BackgroundColor = Color.White;
        }

        /// <summary>
        /// Each image is bound to LocalFilePath, scaled to fit within a 90-unit width, and given
        /// its own tap recognizer. As a result, PresImageClick receives the tapped Image as its
        /// sender.
        /// </summary>
        DataTemplate CreatePresImageTemplate()
        {
            return new DataTemplate(() =>
            {
                Image presImage = new Image();
                presImage.SetBinding(Image.SourceProperty, "LocalFilePath");
                presImage.Aspect = Aspect.AspectFit;
                presImage.Margin = new Thickness(3, 3, 3, 3);
                presImage.WidthRequest = 90;

                TapGestureRecognizer presImageTap = new TapGestureRecognizer();
                presImageTap.Tapped += PresImageClick;
                presImage.GestureRecognizers.Add(presImageTap);
                return presImage;
            });
        }

        #region Add Caliender Event
        /// <summary>
        /// Each entry is a 60-unit box in the menu colour followed by a white 150-unit-wide label.
        /// DynamicStackLayout is reassigned for each entry, so the local variable only refers to
        /// the last layout.
        /// </summary>
        void AddMenuIndex()
        {
            StackLayout DynamicStackLayout;
            DynamicStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Children = {
                    new BoxView {HeightRequest=1, WidthRequest = 60, Color = Color.FromHex(ColorCodes.MenuBgColor)},
                    new Label {Text="Health Blogs",FontSize=12,TextColor=Color.White,WidthRequest = 150, VerticalTextAlignment=TextAlignment.Center,
                        Margin=new Thickness(5,0),FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"]
                    }
                }
            };
            // The command is added to GestureRecognizers, so ItemTapCommand must implement
            // IGestureRecognizer. Its ItemTapEvent hands GetWebView an object that is cast to
            // StackLayout there.
            TapCMDHealthBlog = new ItemTapCommand(DynamicStackLayout);
            TapCMDHealthBlog.ItemTapEvent += GetWebView;
            DynamicStackLayout.GestureRecognizers.Add(TapCMDHealthBlog);

            DynamicStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Children = {
                    new BoxView {HeightRequest=1, WidthRequest = 60, Color = Color.FromHex(ColorCodes.MenuBgColor)},
                    new Label {Text="Cases History",FontSize=12,TextColor=Color.White,WidthRequest = 150, VerticalTextAlignment=TextAlignment.Center,
                        Margin=new Thickness(5,0),FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"]
                    }
                }
            };
            // Same wiring as the first entry, and it also targets GetWebView. Only the Id
            // comparison in GetWebView tells the entries apart.
            TapCMDCasesHistoy = new ItemTapCommand(DynamicStackLayout);
            TapCMDCasesHistoy.ItemTapEvent += GetWebView;
            DynamicStackLayout.GestureRecognizers.Add(TapCMDCasesHistoy);

            DynamicStackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Children = {
                    new BoxView {HeightRequest=1, WidthRequest = 60, Color = Color.FromHex(ColorCodes.MenuBgColor)},
                    new Label {Text="Training Videos",FontSize=12,TextColor=Color.White,WidthRequest = 150, VerticalTextAlignment=TextAlignment.Center,
                        Margin=new Thickness(5,0),FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"]
                    }
                }
            };
            TapCMDVideoView = new ItemTapCommand(DynamicStackLayout);
            TapCMDVideoView.ItemTapEvent += GetWebView;
            DynamicStackLayout.GestureRecognizers.Add(TapCMDVideoView);
        }
        /// <summary>
        /// The argument must be a StackLayout, or the cast throws InvalidCastException. The
        /// "NavigateBackToDashboard" message is sent before any match is checked, so it goes out
        /// even when no Id matches. The checks are separate ifs, so two commands with equal Ids
        /// would push two pages. PushAsync is not awaited, so the method returns once navigation
        /// has started.
        /// </summary>
        public void GetWebView(object Id)
        {
            MessagingCenter.Send<Message>(new Message(), "NavigateBackToDashboard");
            if (((StackLayout)Id).ClassId == TapCMDHealthBlog.Id)
            {
                // The URL is written to shared ApplicationData before the new page is constructed
                // and pushed.
                ApplicationData.PublicWebViewUrl = "https://www.medblog.example/blogs/";
                Application.Current.MainPage.Navigation.PushAsync(new PublicWebViewPage());
            }
            if (((StackLayout)Id).ClassId == TapCMDCasesHistoy.Id)
            {
                ApplicationData.PublicWebViewUrl = "file:///android_asset/CaliFinder/CasesHistory/CaseHistrories.html";
                Application.Current.MainPage.Navigation.PushAsync(new PublicWebViewPage());
            }
            if (((StackLayout)Id).ClassId == TapCMDVideoView.Id)
            {
                // The training videos entry follows the same pattern with its own asset page.
                ApplicationData.PublicWebViewUrl = "file:///android_asset/CaliFinder/TrainingVideo.html";
                Application.Current.MainPage.Navigation.PushAsync(new PublicWebViewPage());
            }
        }
        #endregion
    }
}

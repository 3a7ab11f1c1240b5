/*
 * Builds the thread reply page in code. The page has a reply card with a text entry and carousels
 * bound to the photo, audio and video lists, and a blue bar holding the mic and camera icons.
 * Recording and camera popups start hidden over a dim layer, as does a saving overlay. Helpers
 * pick per-platform fonts and images and look up translated text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZenbeNo.CustomRenders;
using ZenbeNo.TranslateLanguage;
using MvvmHelpers;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class ThreadPostReplyView : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The order of children in gri_main sets the stacking: later children in the same cell
        /// draw on top, so the saving overlay and loader cover the page content.
        /// </summary>
        private void InitializeComponent()
        {
            var nameFont = PlatformFont("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
            var phoneFont = PlatformFont("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
            var normalFont = PlatformFont("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");
            var resources = new ResourceDictionary();
            resources.Add("Name", nameFont);
            resources.Add("Phone", phoneFont);
            resources.Add("Normal", normalFont);
            Resources = resources;
            string nameFamily = nameFont;
            string normalFamily = normalFont;

            cnt_page = this;
            BackgroundColor = Color.FromHex("#F2F2F2");

            cnt_pagename = new ToolbarItem { Priority = 0 };
            ToolbarItems.Add(cnt_pagename);
            btn_close = new ToolbarItem { Text = "", Priority = 1 };
            ToolbarItems.Add(btn_close);
            imv_back = new ToolbarItem
            {
                Text = "Back",
                Priority = 2,
                Icon = new OnPlatform<FileImageSource>
                {
                    iOS = "back_icon.png",
                    Android = "back_icon.png",
                    WinPhone = "Assets/back_icon.png"
                }
            };
            ToolbarItems.Add(imv_back);

            // Reply card with text entry and attachments
            cent_entertext = new Entry
            {
                WidthRequest = 260,
                PlaceholderColor = Color.LightGray,
                Placeholder = Translate("enttextmsg"),
                Margin = new Thickness(10, 25, 3, 5),
                FontFamily = normalFamily,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var entryStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entryStack.Children.Add(cent_entertext);

            lv_threadimages = new CarouselLayout
            {
                IsVisible = true,
                Margin = new Thickness(0, 0, 0, 0)
            };
            lv_threadimages.SetBinding(CarouselLayout.ItemsSourceProperty, "AddThreadPhotos");
            lv_threadimages.ItemTemplate = new DataTemplate(LoadThreadImageTemplate);
            var imagesStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 10, 0)
            };
            imagesStack.Children.Add(lv_threadimages);

            lv_threadaudio = new CarouselLayout { IsVisible = true };
            lv_threadaudio.SetBinding(CarouselLayout.ItemsSourceProperty, "AddThreadAudios");
            lv_threadaudio.ItemTemplate = new DataTemplate(LoadThreadAudioTemplate);
            lv_threadvideo = new CarouselLayout { IsVisible = true };
            lv_threadvideo.SetBinding(CarouselLayout.ItemsSourceProperty, "AddThreadVideos");
            lv_threadvideo.ItemTemplate = new DataTemplate(LoadThreadVideoTemplate);
            var mediaStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 10, 0)
            };
            mediaStack.Children.Add(lv_threadaudio);
            mediaStack.Children.Add(lv_threadvideo);

            var sendGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var firstSpacer = new Label { Text = "" };
            Grid.SetRow(firstSpacer, 0);
            Grid.SetColumn(firstSpacer, 0);
            sendGrid.Children.Add(firstSpacer);
            var secondSpacer = new Label { Text = "" };
            Grid.SetRow(secondSpacer, 0);
            Grid.SetColumn(secondSpacer, 1);
            sendGrid.Children.Add(secondSpacer);
            imv_send = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Margin = new Thickness(5, 5, 5, 5),
                HorizontalOptions = LayoutOptions.End,
                Source = PlatformImage("send_message.png")
            };
            Grid.SetRow(imv_send, 0);
            Grid.SetColumn(imv_send, 2);
            var sendTap = new TapGestureRecognizer();
            sendTap.Tapped += OnSendClicked;
            imv_send.GestureRecognizers.Add(sendTap);
            sendGrid.Children.Add(imv_send);

            var cardContent = new StackLayout { Orientation = StackOrientation.Vertical };
            cardContent.Children.Add(entryStack);
            cardContent.Children.Add(imagesStack);
            cardContent.Children.Add(mediaStack);
            cardContent.Children.Add(sendGrid);

            var replyFrame = new Frame
            {
                CornerRadius = 12,
                HasShadow = false,
                Margin = new Thickness(4),
                Padding = new Thickness(10, 17, 15, 10),
                Content = cardContent
            };
            Grid.SetRow(replyFrame, 0);
            Grid.SetColumn(replyFrame, 1);

            lbl_ponote = new Label
            {
                TextColor = Color.FromHex("#5780D1"),
                Text = Translate("addporepaler"),
                FontFamily = normalFamily,
                Margin = new Thickness(20, 5, 25, 5),
                HorizontalTextAlignment = TextAlignment.Start
            };

            var replyStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(replyStack, 0);
            replyStack.Children.Add(replyFrame);
            replyStack.Children.Add(lbl_ponote);

            // Bottom bar with microphone and camera
            var actionGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#5780D1"),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            imv_speakicon = new Image
            {
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Source = PlatformImage("micicon_white.png")
            };
            Grid.SetRow(imv_speakicon, 0);
            Grid.SetColumn(imv_speakicon, 0);
            actionGrid.Children.Add(imv_speakicon);
            imv_cameraicon = new Image
            {
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Source = PlatformImage("camicon_white.png")
            };
            Grid.SetRow(imv_cameraicon, 0);
            Grid.SetColumn(imv_cameraicon, 1);
            actionGrid.Children.Add(imv_cameraicon);

            var actionBar = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest = 70,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromHex("#5780D1"),
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(actionBar, 1);
            actionBar.Children.Add(actionGrid);

            Gd_main = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(60) }
                }
            };
            Grid.SetRow(Gd_main, 0);
            Grid.SetColumn(Gd_main, 0);
            Gd_main.Children.Add(replyStack);
            Gd_main.Children.Add(actionBar);

            // Dimmed overlay behind the popups
            st_mic = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#616161"),
                Opacity = 0.9,
                IsVisible = false
            };
            Grid.SetRow(st_mic, 0);
            Grid.SetColumn(st_mic, 0);

            // Voice recording popup
            lbl_VoiceRecord = new Label
            {
                TextColor = Color.FromHex("#3F5E9B"),
                Text = Translate("voicerecord"),
                FontFamily = nameFamily,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Margin = new Thickness(5, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Start
            };
            imv_close = new Image
            {
                Scale = 1,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 5, 3, 5),
                Source = PlatformImage("cancel_icon.png")
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnCloseClick;
            imv_close.GestureRecognizers.Add(closeTap);
            var recordHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            recordHeader.Children.Add(lbl_VoiceRecord);
            recordHeader.Children.Add(imv_close);

            var recordDivider = new BoxView
            {
                HeightRequest = 2,
                Opacity = 0.5,
                Color = Color.FromHex("#3F5E9B")
            };

            var micGrid = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            imv_micgreen = new Image
            {
                Scale = 1,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 45,
                Margin = new Thickness(3, 5, 3, 5),
                Source = PlatformImage("mic_audiogreen.png")
            };
            Grid.SetColumn(imv_micgreen, 1);
            micGrid.Children.Add(imv_micgreen);
            lbl_timer = new Label
            {
                TextColor = Color.Black,
                Margin = new Thickness(5, 5, 5, 5),
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(lbl_timer, 2);
            micGrid.Children.Add(lbl_timer);

            lbl_taptospeak = new Label
            {
                Margin = new Thickness(0, 15, 0, 15),
                TextColor = Color.FromHex("#5780D1"),
                Text = Translate("taptospeak"),
                FontFamily = nameFamily,
                IsVisible = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(lbl_taptospeak, 0);
            Grid.SetColumn(lbl_taptospeak, 1);

            var recordButtons = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            btn_retry = new Button
            {
                Text = Translate("retry"),
                FontFamily = normalFamily,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#4464A3"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            btn_retry.Clicked += OnRetryClicked;
            Grid.SetRow(btn_retry, 0);
            Grid.SetColumn(btn_retry, 0);
            recordButtons.Children.Add(btn_retry);
            btn_save = new Button
            {
                Text = Translate("save"),
                FontFamily = normalFamily,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#4464A3"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            btn_save.Clicked += OnSaveClicked;
            Grid.SetRow(btn_save, 0);
            Grid.SetColumn(btn_save, 2);
            recordButtons.Children.Add(btn_save);

            var recordBody = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            recordBody.Children.Add(micGrid);
            recordBody.Children.Add(lbl_taptospeak);
            recordBody.Children.Add(recordButtons);

            var recordContent = new StackLayout { Orientation = StackOrientation.Vertical };
            recordContent.Children.Add(recordHeader);
            recordContent.Children.Add(recordDivider);
            recordContent.Children.Add(recordBody);

            fr_micrecord = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.FromHex("#F2F2F2"),
                HeightRequest = 230,
                WidthRequest = 230,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                Content = recordContent
            };
            Grid.SetRow(fr_micrecord, 0);
            Grid.SetColumn(fr_micrecord, 0);

            // Camera and gallery popup
            lbl_camerapop = new Label
            {
                TextColor = Color.FromHex("#3F5E9B"),
                FontFamily = nameFamily,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Margin = new Thickness(5, 5, 0, 5),
                HorizontalTextAlignment = TextAlignment.Start
            };
            imv_close_cam = new Image
            {
                Scale = 1,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 5, 3, 5),
                Source = PlatformImage("cancel_icon.png")
            };
            var closeCamTap = new TapGestureRecognizer();
            closeCamTap.Tapped += OnCloseCamClick;
            imv_close_cam.GestureRecognizers.Add(closeCamTap);
            var cameraHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            cameraHeader.Children.Add(lbl_camerapop);
            cameraHeader.Children.Add(imv_close_cam);

            imv_gallery = new Image
            {
                Scale = 1,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 110,
                WidthRequest = 110,
                Margin = new Thickness(0, 0, -1, 0),
                Source = PlatformImage("snip_gallery.png")
            };
            imv_camera = new Image
            {
                Scale = 1,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 110,
                WidthRequest = 110,
                Margin = new Thickness(-1, 0, 0, 0),
                Source = PlatformImage("snip_camera.png")
            };
            var photoRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(-2, 0, 0, 0)
            };
            photoRow.Children.Add(imv_gallery);
            photoRow.Children.Add(imv_camera);

            imv_vidgallery = new Image
            {
                Scale = 1,
                Margin = new Thickness(-2, 1, -1, 1),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 100,
                WidthRequest = 100,
                Source = PlatformImage("snip_vidgallery.png")
            };
            imv_video = new Image
            {
                Scale = 1,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 105,
                WidthRequest = 105,
                Margin = new Thickness(5, -1, 0, -2),
                Source = PlatformImage("snip_video.png")
            };
            var videoRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            videoRow.Children.Add(imv_vidgallery);
            videoRow.Children.Add(imv_video);

            var cameraContent = new StackLayout { Orientation = StackOrientation.Vertical };
            cameraContent.Children.Add(cameraHeader);
            cameraContent.Children.Add(photoRow);
            cameraContent.Children.Add(videoRow);

            fr_camera = new Frame
            {
                CornerRadius = 12,
                BackgroundColor = Color.White,
                HeightRequest = 270,
                WidthRequest = 230,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                Content = cameraContent
            };
            Grid.SetRow(fr_camera, 0);
            Grid.SetColumn(fr_camera, 0);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F2F2F2"),
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            Grid.SetColumn(contentGrid, 0);
            Grid.SetRow(contentGrid, 0);
            contentGrid.Children.Add(Gd_main);
            contentGrid.Children.Add(st_mic);
            contentGrid.Children.Add(fr_micrecord);
            contentGrid.Children.Add(fr_camera);

            // Saving overlay
            cnt_actBackgnd = new ContentView
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                Opacity = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            ai_loader = new ActivityIndicator
            {
                Color = Color.FromHex("#3F5E9B"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = false,
                IsRunning = false,
                IsVisible = false
            };
            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1),
                FontFamily = nameFamily,
                Text = Translate("savedatamsg"),
                TextColor = Color.FromHex("#3F5E9B")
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

            gri_main = new Grid
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };
            gri_main.Children.Add(contentGrid);
            gri_main.Children.Add(cnt_actBackgnd);
            gri_main.Children.Add(st_layer);

            Content = gri_main;
        }

        private static OnPlatform<string> PlatformFont(string android, string ios, string uwp)
        {
            var font = new OnPlatform<string>();
            // Only Android, iOS and UWP get a font value here.
            font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
            font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = ios });
            font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
            return font;
        }

        private static ImageSource PlatformImage(string file)
        {
            // WinPhone paths get an "Assets/" prefix, so "send_message.png" becomes
            // "Assets/send_message.png".
            var source = new OnPlatform<ImageSource>
            {
                iOS = ImageSource.FromFile(file),
                Android = ImageSource.FromFile(file),
                WinPhone = ImageSource.FromFile("Assets/" + file)
            };
            return source;
        }

        private static string Translate(string key)
        {
            // Calls ProvideValue on TranslateExtension directly, with no service provider.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}

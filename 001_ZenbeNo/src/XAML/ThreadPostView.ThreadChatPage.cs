/*
 * Builds a chat-thread page entirely in code and drives its lifecycle. InitializeComponent lays
 * out a message list, a status line, a text entry with attach and send icons, and a dimmed overlay
 * with a loading indicator. The constructor builds that UI and keeps the list's item template.
 * OnAppearing subscribes to the photo-pick event and loads messages. The back button removes that
 * subscription and runs the close logic, which may post a thread-title change instead of
 * navigating back. Tapping a sender name opens either that user's page or the patient registration
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Messaging;
using ZenbeNo.CustomCells;
using ZenbeNo.TranslateLanguage;

using static ZenbeNo.Global.VelvaTor;
using static ZenbeNo.Global.AppLanguageTranslator;
using static Xamarin.Forms.Label;
using static ZenbeNo.LoginPage;
using static ZenbeNo.CustomRenders.ExLabelRenderer;
using static ZenbeNo.XAML.NotificationView;
using static ZenbeNo.StringLiterals;
using System.Threading.Tasks;
using static ZenbeNo.Global.DisplayPopup;
using ZenbeNo.CustomViewCell;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreadPostView : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing value for ChatSenderTitle; it changes only when a different string is assigned.
        /// </summary>
        private String _label;

        /// <summary>
        /// Holds the page itself once InitializeComponent has run.
        /// </summary>
        private ThreadPostView cnt_page;
        private ToolbarItem cnt_pagename;
        private ToolbarItem cnt_close;
        private ToolbarItem imv_back;
        private ListView lv_thread;
        private Grid grid_status;
        private Label lbl_status;
        private StackLayout grid_chat;
        private Entry cent_msg;
        private Image imv_attach;
        private Image imv_send;
        private ContentView cnt_actBackgnd;
        private StackLayout st_layer;
        private ActivityIndicator ai_loader;
        private Label lbl_loatext;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Set in the constructor after InitializeComponent has assigned the list's template.
        /// </summary>
        public DataTemplate lstTemp;
        public String ChatSenderTitle
        {
            set
            {

                if (value != _label)
                {
                    _label = value;
                    OnPropertyChanged();
                }
            }
            // Each read first copies the toolbar title into the setter, so PropertyChanged fires
            // whenever that text has changed since the last read.
            get { ChatSenderTitle = cnt_pagename.Text.ToString(); return _label; }
        }

        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public ThreadPostView()
        {
            InitializeComponent();
            cnt_pagename.Text = L_Utilization;
            // Clears the selection straight away so tapped rows do not stay highlighted.
            lv_thread.ItemSelected += (sender, e) =>
            {
                ((ListView)sender).SelectedItem = null;
            };
            lstTemp = lv_thread.ItemTemplate;
        }

        /// <summary>
        /// Wraps three per-platform font strings in one OnPlatform value that can be stored as a
        /// resource and assigned to FontFamily.
        /// </summary>
        private static OnPlatform<string> CreateFontResource(string android, string ios, string uwp)
        {
            OnPlatform<string> font = new OnPlatform<string>();
            font.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = android });
            font.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = ios });
            font.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = uwp });
            return font;
        }

        /// <summary>
        /// Builds the visual tree by hand. The root grid has one cell, so the content grid, the
        /// half-opaque background and the loader row stack on top of each other, with later
        /// children drawn above. In the content grid, row 0 takes the list and row 1 is shared by
        /// the status grid and the chat bar. The status grid, chat bar, overlay and loader all
        /// start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            OnPlatform<string> nameFont = CreateFontResource("Fonts/Roboto-Medium.ttf#Roboto-Medium", "Roboto-Medium", "/Assets/Roboto-Medium.ttf#Roboto-Medium");
            OnPlatform<string> phoneFont = CreateFontResource("Fonts/Roboto-Light.ttf#Roboto-Light", "Roboto-Light", "/Assets/Roboto-Light.ttf#Roboto-Light");
            OnPlatform<string> normalFont = CreateFontResource("Fonts/RobotoCondensed-Regular.ttf#RobotoCondensed-Regular", "RobotoCondensed-Regular", "/Assets/RobotoCondensed-Regular#RobotoCondensed-Regular");

            cnt_page = this;
            Resources = new ResourceDictionary
            {
                { "Name", nameFont },
                { "Phone", phoneFont },
                { "Normal", normalFont }
            };
            BackgroundColor = Color.FromHex("#F2F2F2");

            cnt_pagename = new ToolbarItem { Priority = 0 };
            ToolbarItems.Add(cnt_pagename);
            cnt_close = new ToolbarItem { Text = "", Priority = 1 };
            ToolbarItems.Add(cnt_close);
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

            Grid rootGrid = new Grid();
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Grid contentGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetColumn(contentGrid, 0);
            Grid.SetRow(contentGrid, 0);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            lv_thread = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(lv_thread, 0);
            ThreadTemplateLoader threadTemplateLoader = new ThreadTemplateLoader { root = this };
            DataTemplate threadTemplate = new DataTemplate(threadTemplateLoader.LoadDataTemplate);
            threadTemplateLoader.parentValues = new object[] { threadTemplate, lv_thread, contentGrid, rootGrid, this };
            lv_thread.ItemTemplate = threadTemplate;
            contentGrid.Children.Add(lv_thread);

            grid_status = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                IsVisible = false
            };
            Grid.SetRow(grid_status, 1);
            grid_status.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            grid_status.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            lbl_status = new Label
            {
                TextColor = Color.FromHex("#999999"),
                FontFamily = normalFont,
                Margin = new Thickness(15, 5, 7, 5),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(lbl_status, 0);
            Grid.SetColumn(lbl_status, 0);
            grid_status.Children.Add(lbl_status);
            contentGrid.Children.Add(grid_status);

            grid_chat = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(grid_chat, 1);
            Grid chatGrid = new Grid { VerticalOptions = LayoutOptions.Fill };
            Grid.SetRow(chatGrid, 1);
            chatGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            chatGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            chatGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            chatGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            cent_msg = new Entry
            {
                Margin = new Thickness(10, 5, 0, 5),
                FontFamily = normalFont,
                HeightRequest = 40,
                Keyboard = Keyboard.Chat
            };
            Grid.SetRow(cent_msg, 0);
            Grid.SetColumn(cent_msg, 0);
            chatGrid.Children.Add(cent_msg);

            imv_attach = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 5, 5, 5),
                Source = new OnPlatform<ImageSource>
                {
                    iOS = "clip_icon_hover.png",
                    Android = "clip_icon_hover.png",
                    WinPhone = "Assets/clip_icon_hover.png"
                }
            };
            Grid.SetRow(imv_attach, 0);
            Grid.SetColumn(imv_attach, 1);
            chatGrid.Children.Add(imv_attach);

            imv_send = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 5, 7, 5),
                Source = new OnPlatform<ImageSource>
                {
                    iOS = "send_message.png",
                    Android = "send_message.png",
                    WinPhone = "Assets/send_message.png"
                }
            };
            Grid.SetRow(imv_send, 0);
            Grid.SetColumn(imv_send, 2);
            chatGrid.Children.Add(imv_send);

            grid_chat.Children.Add(chatGrid);
            contentGrid.Children.Add(grid_chat);
            rootGrid.Children.Add(contentGrid);

            cnt_actBackgnd = new ContentView
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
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
            ai_loader = new ActivityIndicator
            {
                Color = Color.FromHex("#3F5E9B"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = false,
                IsRunning = false,
                IsVisible = false
            };
            st_layer.Children.Add(ai_loader);
            lbl_loatext = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1),
                FontFamily = nameFont,
                Text = (string)new TranslateExtension { Text = "fetchdata" }.ProvideValue(null),
                TextColor = Color.FromHex("#3F5E9B"),
                XAlign = TextAlignment.Center
            };
            st_layer.Children.Add(lbl_loatext);
            rootGrid.Children.Add(st_layer);

            Content = rootGrid;
        }

        /// <summary>
        /// Returning true consumes the back press, so leaving the page is left to
        /// ThreadChat_OnClose.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Detached here so photo picks made elsewhere no longer reach this page.
            CrossMedia.Current.Pickphotofinished -= Thumbnail_Pickphotofinished;
            ThreadChat_OnClose();
            return true;
        }

        /// <summary>
        /// Closes the image viewer through a method named "close" on its BindingContext, found by
        /// reflection, and then decides between posting a title change and simply going back.
        /// </summary>
        private async void ThreadChat_OnClose()
        {
            (imageViewer.BindingContext.GetType().GetTypeInfo().GetDeclaredMethod("close")).Invoke(imageViewer.BindingContext, null);
            // From the notification path, the page just navigates back.
            if (IsNotificaton == false)
            {
                string threadTitle = txtThreadTitle.Text.Trim();
                if (!String.IsNullOrEmpty(threadTitle))
                {
                    // When ThreadId is null, the posted message carries a null id.
                    string title = null, threadId = ThreadId;
                    // With an existing thread, the stored ThreadTitle is validated rather than the
                    // typed text. An invalid title is replaced by the user name, the trimmed
                    // L_Utilization text and the awaited DatabaseVersion value, joined by colons.
                    if (ThreadId != null)
                    {

                        bool validTitle = ValidateString(ThreadTitle.Trim(), false, true, false);
                        title = validTitle ? ThreadTitle.Trim() : patientuname + ":" + L_Utilization.Trim() + ":" + await Global.VelvaTor.DatabaseVersion();
                    }
                    else
                    {
                        bool isValid = ValidateString(threadTitle, false, true, false);
                        title = isValid ? threadTitle : patientuname + ":" + L_Utilization.Trim() + ":" + await Global.VelvaTor.DatabaseVersion();
                    }
                    // Only a title that differs from ThreadTitle is posted, and that branch clears
                    // Thumbnail instead of calling GoBack.
                    if (title != ThreadTitle)
                    {
                        Global.VelvaTor.PostMessage(this, new ThreadTitleChangedMessageArg() { ThreadTitle = title, ThreadId = threadId });
                        Thumbnail = null;
                    }
                    else
                    {
                        Global.VelvaTor.GoBack();
                    }
                }
                else
                {
                    Global.VelvaTor.GoBack();
                    // An empty title box sets this flag after navigating back.
                    NavigationHandler.thrdnull = true;
                }
            }
            else
            {
                CrossMedia.Current.Pickphotofinished -= Thumbnail_Pickphotofinished;
                Global.VelvaTor.GoBack();
            }
        }

        protected override void OnAppearing()
        {
            // Paired with the removals on back press and close.
            CrossMedia.Current.Pickphotofinished += Thumbnail_Pickphotofinished;
            isPatientChat = true;
            // Messages are fetched only while IsInitialization is false. The patient flag is set
            // to the inverse of IsDoctorChat just before that fetch.
            if (!IsInitialization)
            {
                IsPaitientChat = !IsDoctorChat;
                GetMessageContent();
            }
        }

        /// <summary>
        /// Does nothing for an empty name. Any other user opens UserEditView, and the current
        /// patient opens the patient registration page.
        /// </summary>
        private void ViewCell_IsSelectedChanged(string p, ExLabel lblName)
        {
            if (!String.IsNullOrEmpty(p))
            {
                if (p != patientuname)
                {
                    UserEditView uev = new UserEditView(p, false);
                    // The label takes its highlight colour from the new view's CellBackColor.
                    lblName.BindingContext = uev;
                    lblName.SetBinding(ExLabel.BackgroundColorProperty, "CellBackColor");
                    lblName.SetBinding(ExLabel.BackgroundColorProperty, "CellBackColor");
                    // After about 100 ms the highlight is cleared on the main thread, so the tap
                    // shows only briefly.
                    Task.Run(async () =>
                    {
                        await Task.Delay(100).ContinueWith(_ =>
                        {
                            Device.BeginInvokeOnMainThread(() => lblName.BackgroundColor = Color.Transparent);
                        });
                    });
                    Global.VelvaTor.PushAsync(uev);
                }
                else
                {
                    PushAsyncView(Register.GetIntstance(RegisterType.Patient, true));
                    Task.Run(async () =>
                    {
                        await Task.Delay(100).ContinueWith(_ =>
                        {
                            Device.BeginInvokeOnMainThread(() => lblName.BackgroundColor = Color.Transparent);
                        });
                    });
                }
            }
        }
    }
}

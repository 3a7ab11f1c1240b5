/*
 * Shows a queue of inactive connections and lets the user reconnect or remove each one.
 * RefreshData loads the list from the account service into QueueList, binds it to contactList and
 * shows its count and the room name, and Notification_Method appends qls1 to that same collection.
 * Each row is built in code by CreateInactiveQueueCell. Its tap images route to three handlers
 * that send a reconnect ("105") or callback ("102") message to the patient through
 * DoctorDashBoardService, post a status change through ManagePatientStatus, or do both.
 * OnInActReConClicked stores the selected row in SelectQuelist and OnInActRemoveConClick reads it,
 * so those two share that state. A balloon button opens a popup of comma-separated failure
 * reasons.
 */
using ZenbeNo.DataService;
using ZenbeNo.Models;
using ZenbeNo.TranslateLanguage;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Declared with new, this event hides the one inherited from the page's base class, so
        /// handlers attached through a MasterPageDetail reference go to this separate event, and
        /// nothing in this file raises it.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        AccountServices accountservice = new AccountServices();
        CommonServices common = new CommonServices();
        /// <summary>
        /// The collection bound to contactList; it stays null until RefreshData replaces it, and
        /// Notification_Method adds to whichever instance is current.
        /// </summary>
        public ObservableCollection<QueueM> QueueList { get; set; }
        /// <summary>
        /// The item that Notification_Method appends; it has to be assigned before that method is
        /// called.
        /// </summary>
        public QueueM qls1 { get; set; }
        /// <summary>
        /// Set only by OnInActReConClicked from the list selection, and cleared to null when
        /// nothing is selected or that handler fails. OnInActRemoveConClick reads it, so Remove
        /// acts on the patient last chosen through that reconnect image.
        /// </summary>
        public QueueM SelectQuelist { get; set; }
        public int TotalApointments = 0;
        public MasterPageDetail()
        {
            InitializeComponent();
            // Read once at construction; RefreshData later copies it into ShowRoomName.
            RoomName = common.GetRoomname();
            NavigationPage.SetHasNavigationBar(this, false);
            // Wires the balloon button to the reason popup built in ShowDownPopup.
            ShowBalloon.Clicked += async (object send, EventArgs e) => { await ShowDownPopup(); };
 
        }


        public string RoomName { get; set; }
        public string AreaTest { get; set; }
        public string AreaTest1 { get; set; }

        /// <summary>
        /// Rebuilds the queue from the inactive list: a new ObservableCollection replaces
        /// QueueList, becomes the ItemsSource, and the count and room name labels are refreshed.
        /// Any exception is swallowed, so a failure part way leaves whatever had already been set.
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                var InactiveLis = accountservice.GetInActiveDetailsList();
                QueueList = new ObservableCollection<QueueM>(InactiveLis);
                contactList.BeginRefresh();
                contactList.ItemsSource = QueueList;
                // Re-enables the two history buttons that the status-change paths in the click
                // handlers disable.
                Show_History.IsEnabled = true;
                Show_All_History.IsEnabled = true;
                // Count of the new collection; for example, a service list of 3 items shows "3".
                TotalApp.Text = QueueList.Count().ToString();
                ShowRoomName.Text = RoomName;
            }
            catch(Exception ex)
            { }
        }

        /// <summary>
        /// Appends qls1 to the current queue and updates the count. QueueList must already exist
        /// (RefreshData creates it), or the Add throws. Because the collection is observable and
        /// already the ItemsSource, the new row appears through the collection change.
        /// </summary>
        public void Notification_Method()
        {
            QueueList.Add(qls1);
            contactList.BeginRefresh();
            // For example, a queue of 3 shows "4" after the add.
            TotalApp.Text = QueueList.Count().ToString();
            contactList.ItemsSource = QueueList;
            contactList.BeginRefresh();
        }
        /// <summary>
        /// Handles the reconnect image in a row's connect area. The sender is the tapped Image,
        /// whose BindingContext is the row's QueueM inherited from the cell, so this acts on the
        /// tapped row rather than on the list selection.
        /// </summary>
        public async void OnInActConnClicked(object sender, EventArgs e)
        {
            try
            {
                var button = (Image)sender;
                var listitem = (QueueM)button.BindingContext;
                string Accname;
                // A null or whitespace-only Name becomes "", taking the status path below. For
                // example, "  " trims to "". Any other name takes the messaging path.
                if (listitem.Name == null)
                {
                    Accname = "";
                }
                else
                {
                     Accname = listitem.Name.Trim();
                }

                // With no name, no patient is addressed. The generic "Reconnect" status is posted,
                // and the history buttons stay disabled until the next RefreshData.
                if (Accname == "")
                {
                    string PatientStatus = "Reconnect";
                    await accountservice.ManagePatientStatus(PatientStatus);

                    Show_History.IsEnabled = false;
                    Show_All_History.IsEnabled = false;

                    App.CreateSuccessMessage(Constants.Patient_waiting_for_video_reconnect);
                }

                else
                {

                    if (listitem != null)
                    {
                        // Without a UserID nothing is sent and no notice is shown.
                        if (listitem.UserID != null)
                        {
                            // The current user's id goes in toValue and the row's trimmed UserID
                            // goes in fromValue; "105" is the type sent with the reconnect text.
                            string toValue = common.GetUserId();
                            string fromValue = listitem.UserID.Trim();
                            string textMessage = "Reconnect";
                            string msgType = "105";
                            await DoctorDashBoardService.SendDocConIncomingMsg(toValue, fromValue, textMessage, msgType);

                            // Android shows a toast through the IToast dependency service; other
                            // platforms get the app's success message.
                            var isToast = App.IsAndroid;
                            if (isToast)
                            {
                                DependencyService.Get<IToast>().ToastMsg(Constants.Patient_waiting_for_video_reconnect);
                            }
                            else
                            {
                                App.CreateSuccessMessage(Constants.Patient_waiting_for_video_reconnect);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user as well as logged with the page name.
                App.CreateSuccessMessage(ex.Message);
                Helpers.LogUtil.SaveErrorLog(ex.Message + "Page Name:MasterPageDetail");
            }
            // Placed after the try and catch, so the connection flag is reset to "No" whichever
            // path was taken.
            App.Isdocinconnetion = "No";
        }

        /// <summary>
        /// Handles the second reconnect image, which acts on contactList.SelectedItem rather than
        /// on the tapped row. With no row selected, it falls back to the status-only path.
        /// </summary>
        public async void OnInActReConClicked(object sender, EventArgs e)
        {
                        try
            {
                if (contactList.SelectedItem != null)
                {
                    var objselect = (QueueM)contactList.SelectedItem;
                    if (objselect != null)
                    {
                        SelectQuelist = objselect;
                        // Stamps the selected patient's roomId with the current user's id before
                        // any message is sent.
                        if (SelectQuelist.PatientVM != null)
                            SelectQuelist.PatientVM.roomId = common.GetUserId();
                    }
                    else
                    {
                        SelectQuelist = null;
                    }
                }
                else
                {
                    SelectQuelist = null;
                }

                // Two cases reach the status-only path: no selection here, and a selection without
                // PatientVM in the else below. Both post "Reconnect" and disable the history
                // buttons.
                if (SelectQuelist == null)
                {
                    string PatientStatus = "Reconnect";
                    await accountservice.ManagePatientStatus(PatientStatus);
                    Show_History.IsEnabled = false;
                    Show_All_History.IsEnabled = false;
                    App.CreateSuccessMessage(Constants.Patient_waiting_for_video_reconnect);
                }
                else
                {
                    if (SelectQuelist.PatientVM != null)
                    {
                        string toValue = common.GetUserId();
                        // PatientVM.userId is trimmed before sending; a null userId throws here
                        // and is handled by the catch.
                        string fromValue = SelectQuelist.PatientVM.userId.Trim();
                        string textMessage = "Reconnect";
                        string msgType = "105";
                        await DoctorDashBoardService.SendDocConIncomingMsg(toValue, fromValue, textMessage, msgType);

                        var isToast = App.IsAndroid;
                        if (isToast)
                        {
                            DependencyService.Get<IToast>().ToastMsg(Constants.Patient_waiting_for_video_reconnect);
                        }
                        else
                        {
                            App.CreateSuccessMessage(Constants.Patient_waiting_for_video_reconnect);
                        }
                    }
                    else
                    {
                        SelectQuelist = null;
                        string PatientStatus = "Reconnect";
                        await accountservice.ManagePatientStatus(PatientStatus);
                        Show_History.IsEnabled = false;
                        Show_All_History.IsEnabled = false;
                        App.CreateSuccessMessage(Constants.Patient_waiting_for_video_reconnect);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure clears the stored selection, so a later Remove sends no callback
                // message. Unlike OnInActConnClicked, nothing is shown to the user here.
                SelectQuelist = null;
                Helpers.LogUtil.SaveErrorLog(ex.Message + "Page Name:MasterPageDetail");
            }
            // Same unconditional reset as in OnInActConnClicked.
            App.Isdocinconnetion = "No";
        }

        /// <summary>
        /// Handles the remove image. The "Go To CallBack" message (type "102") goes out only when
        /// SelectQuelist, with a PatientVM, is held from an earlier OnInActReConClicked. The "Goto
        /// Callback" status post, the button disabling and the notice happen in every case that
        /// doesn't throw.
        /// </summary>
        public async void OnInActRemoveConClick(object sender, EventArgs e)
        {
            try
            {
                if (SelectQuelist != null)
                {
                    if (SelectQuelist.PatientVM != null)
                    {
                        string toValue = common.GetUserId();
                        // Unlike the reconnect paths, userId is sent untrimmed.
                        string fromValue = SelectQuelist.PatientVM.userId;
                        string textMessage = "Go To CallBack";
                        string msgType = "102";
                        await DoctorDashBoardService.SendDocConIncomingMsg(toValue, fromValue, textMessage, msgType);

                    }
                }

                string PatientStatus = "Goto Callback";
                await accountservice.ManagePatientStatus(PatientStatus);
                Show_History.IsEnabled = false;
                Show_All_History.IsEnabled = false;
                var isToast = App.IsAndroid;
                if (isToast)
                {
                    DependencyService.Get<IToast>().ToastMsg(Constants.Minimize_Complete_Inconnectioncomplete);
                }
                else
                {
                    App.CreateSuccessMessage(Constants.Minimize_Complete_Inconnectioncomplete);
                }
            }
            catch (Exception ex)
            {
                App.CreateSuccessMessage(ex.Message);
                Helpers.LogUtil.SaveErrorLog(ex.Message + "Page Name:MasterPageDetail");
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour; the queue is loaded only when RefreshData is called.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Builds the popup options from AppResources.VoiceFailure, split on commas with no
        /// trimming: a value "a, b" gives the items "a" and " b". The anonymous object carries
        /// visibility, height, title, button texts and items, and it is pushed with the "Cancel
        /// Appointments" string.
        /// </summary>
        private async Task ShowDownPopup()  
        {
            string[] reasonsFailure = AppResources.VoiceFailure.Split(',');
            var ViewModelObject = new
            {
                IsVisible = true,
                HeightRequest = 300,
                Title = AppResources.title_label_select_reason,
                OkButtonText = AppResources.moveToFailure,
                CancelButtonText = AppResources.cancel_text,
                ItemsSource = reasonsFailure
            };

            var result = await DownPopup.Instance.PushAsync("Cancel Appointments",ViewModelObject);
        }

        // Item template of the patient queue list: name, phone number and the reconnect/remove actions.
        private ViewCell CreateInactiveQueueCell()
        {
            var userNameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetResourceString("Name"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#3F5E9B"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // Binds to UserName on the row's item. Like MobileNumber below, the path is resolved
            // at run time, so a missing property leaves the label blank rather than failing.
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            Grid.SetColumn(userNameLabel, 0);
            Grid.SetRow(userNameLabel, 0);

            // The phone label's negative top margin pulls it 4 units up toward the name above it.
            var mobileNumberLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontFamily = GetResourceString("Phone"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#5780D1"),
                Margin = new Thickness(0, -4, 1, 0)
            };
            mobileNumberLabel.SetBinding(Label.TextProperty, "MobileNumber");
            Grid.SetColumn(mobileNumberLabel, 0);
            Grid.SetRow(mobileNumberLabel, 1);

            // Two auto-height rows stack the name over the phone in the left column of the row
            // grid.
            var nameGrid = new Grid { VerticalOptions = LayoutOptions.Center };
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(nameGrid, 0);
            Grid.SetColumn(nameGrid, 0);
            nameGrid.Children.Add(userNameLabel);
            nameGrid.Children.Add(mobileNumberLabel);

            var connectLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(connectLayout, 0);
            Grid.SetColumn(connectLayout, 1);
            // connectLayout and patientStatusLayout both sit in row 0, column 1 of rowGrid. Their
            // visibility comes from the item's Buttonvisible and PatientStatusvisible flags, so
            // the item decides which action set shows. IsEnabled follows the same flags.
            connectLayout.SetBinding(VisualElement.IsVisibleProperty, "Buttonvisible");
            connectLayout.SetBinding(VisualElement.IsEnabledProperty, "Buttonvisible");
            // This image calls OnInActConnClicked, which reads the tapped row from the image's
            // BindingContext.
            connectLayout.Children.Add(CreateActionImage("btn_InAcconnect", "reconnect_green.png", OnInActConnClicked));
            connectLayout.Children.Add(CreateActionLabel("reconnect"));

            var reconnectLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            // This image calls OnInActReConClicked, which works from the list selection instead;
            // both images show the "reconnect" label.
            reconnectLayout.Children.Add(CreateActionImage("btn_InAcReconnect", "reconnect_green.png", OnInActReConClicked));
            reconnectLayout.Children.Add(CreateActionLabel("reconnect"));

            var removeLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            removeLayout.Children.Add(CreateActionImage("btn_InAcremove", "cancel_icon.png", OnInActRemoveConClick));
            removeLayout.Children.Add(CreateActionLabel("remove"));

            var actionsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            actionsLayout.Children.Add(reconnectLayout);
            actionsLayout.Children.Add(removeLayout);

            var patientStatusLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(patientStatusLayout, 0);
            Grid.SetColumn(patientStatusLayout, 1);
            patientStatusLayout.SetBinding(VisualElement.IsVisibleProperty, "PatientStatusvisible");
            patientStatusLayout.SetBinding(VisualElement.IsEnabledProperty, "PatientStatusvisible");
            patientStatusLayout.Children.Add(actionsLayout);

            var rowGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The star column gives the name grid all the width left over by the auto-sized action
            // column.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rowGrid.Children.Add(nameGrid);
            rowGrid.Children.Add(connectLayout);
            rowGrid.Children.Add(patientStatusLayout);

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rowLayout.Children.Add(rowGrid);

            // A one-unit light grey line separating rows.
            var separator = new BoxView
            {
                StyleId = "box_view",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            var cellLayout = new StackLayout { Padding = new Thickness(0, 10, 0, 0) };
            cellLayout.Children.Add(rowLayout);
            cellLayout.Children.Add(separator);

            return new ViewCell { View = cellLayout };
        }

        /// <summary>
        /// Makes a 30 by 35 tappable image. The tap handler receives the image as sender, which is
        /// what OnInActConnClicked casts back to Image. WinPhone loads the file from an Assets/
        /// folder; iOS and Android load it by bare name.
        /// </summary>
        private Image CreateActionImage(string styleId, string fileName, EventHandler tapped)
        {
            var image = new Image
            {
                StyleId = styleId,
                Margin = new Thickness(1, 0, 4, 0),
                HeightRequest = 35,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                Source = new OnPlatform<ImageSource>
                {
                    iOS = fileName,
                    Android = fileName,
                    WinPhone = "Assets/" + fileName
                }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            image.GestureRecognizers.Add(tap);
            return image;
        }

        /// <summary>
        /// Resolves textKey through TranslateExtension called directly from code with no service
        /// provider, then casts the result to string.
        /// </summary>
        private Label CreateActionLabel(string textKey)
        {
            return new Label
            {
                Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontFamily = GetResourceString("Normal"),
                TextColor = Color.FromHex("#7A7A7A"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        /// <summary>
        /// Looks up a resource first in the page's own Resources, then in the application's. A
        /// missing key or a non-string value gives null, which leaves the label's font family at
        /// its default.
        /// </summary>
        private string GetResourceString(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as string;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as string;
            return null;
        }
            }
}

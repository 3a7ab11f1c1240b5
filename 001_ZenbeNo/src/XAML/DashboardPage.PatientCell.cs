/*
 * Builds the dashboard's patient-list row in code and refreshes the doctor's photo whenever the
 * page's binding context changes. CreatePatientCell assembles a ViewCell whose labels and images
 * bind by property name to each row's item. Name and phone sit on the left, and up to three
 * stacked action groups sit on the right, each shown or hidden by its own flag. Tapping the status
 * or add image goes to OnCheckButtonClicked, and tapping the archive image goes to
 * OnCheckArchiveClicked. Font families come from resource keys through FindFontFamily, which looks
 * in the page's resources before the application's.
 */
using ZenbeNo.Helpers;
using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage, INotifyPropertyChanged
	{
		public DashboardPage ()
		{
			InitializeComponent ();
			// Attached after InitializeComponent, so the photo is set each time a binding context
			// is assigned later, not during construction.
			this.BindingContextChanged += DashboardPage_BindingContextChanged;

		}


		void DashboardPage_BindingContextChanged (object sender, EventArgs e)
		{
			// The picture is fetched again on every context change, so assigning a new context
			// also refreshes the image.
			doctorImage.Source = Helpers.ImageResource.Instance.GetProfilePicture();
		}

		// Item template of the patient list.
		ViewCell CreatePatientCell ()
		{
			// The grey colour and micro font size are computed once and shared by the three
			// caption labels below.
			var grey = Color.FromHex ("#7A7A7A");
			double microSize = Device.GetNamedSize (NamedSize.Micro, typeof (Label));

			var userName = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#3F5E9B"),
				FontSize = Device.GetNamedSize (NamedSize.Medium, typeof (Label)),
				FontFamily = FindFontFamily ("Name"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness (0)
			};
			// Binding paths are resolved against each row's own item, so every cell shows that
			// item's values.
			userName.SetBinding (Label.TextProperty, "UserName");

			var mobileNumber = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontFamily = FindFontFamily ("Phone"),
				TextColor = Color.FromHex ("#5780D1"),
				Margin = new Thickness (0, 0, 1, 0)
			};
			mobileNumber.SetBinding (Label.TextProperty, "MobileNumber");

			var patientInfo = new StackLayout {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			patientInfo.Children.Add (userName);
			patientInfo.Children.Add (mobileNumber);

			// Status
			var btnRejected = new Image {
				Margin = new Thickness (1, 0, 4, 0),
				HeightRequest = 30,
				WidthRequest = 35,
				HorizontalOptions = LayoutOptions.End
			};
			btnRejected.SetBinding (Image.SourceProperty, "ArchivedImage");
			var rejectedTap = new TapGestureRecognizer ();
			// The status image and the add image share OnCheckButtonClicked; the tapped Image
			// arrives as the sender.
			rejectedTap.Tapped += OnCheckButtonClicked;
			btnRejected.GestureRecognizers.Add (rejectedTap);

			var lblRejected = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = microSize,
				FontFamily = FindFontFamily ("Normal"),
				TextColor = grey,
				HorizontalOptions = LayoutOptions.Center
			};
			lblRejected.SetBinding (Label.TextProperty, "ArchivedText");

			var statusLayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.End
			};
			// IsVisible and IsEnabled share one flag, so a hidden group cannot receive taps
			// either.
			statusLayout.SetBinding (VisualElement.IsVisibleProperty, "StatusVisible");
			statusLayout.SetBinding (VisualElement.IsEnabledProperty, "StatusVisible");
			statusLayout.Children.Add (btnRejected);
			statusLayout.Children.Add (lblRejected);

			// Add
			var btnAdd = new Image {
				Margin = new Thickness (1, 0, 4, 0),
				HeightRequest = 30,
				WidthRequest = 35,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			btnAdd.SetBinding (Image.SourceProperty, "ButtonImage");
			var addTap = new TapGestureRecognizer ();
			addTap.Tapped += OnCheckButtonClicked;
			btnAdd.GestureRecognizers.Add (addTap);

			var lblAdd = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = microSize,
				FontFamily = FindFontFamily ("Normal"),
				TextColor = grey,
				HorizontalOptions = LayoutOptions.Center
			};
			lblAdd.SetBinding (Label.TextProperty, "ButtonText");

			var addLayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetRow (addLayout, 0);
			Grid.SetColumn (addLayout, 0);
			// Binding paths are case-sensitive, so "Buttonvisible" and "PatientStatusvisible" must
			// match the item's property names exactly as spelled.
			addLayout.SetBinding (VisualElement.IsVisibleProperty, "Buttonvisible");
			addLayout.SetBinding (VisualElement.IsEnabledProperty, "Buttonvisible");
			addLayout.Children.Add (btnAdd);
			addLayout.Children.Add (lblAdd);

			// Archive
			var btnArchive = new Image {
				Margin = new Thickness (1, 0, 0, 0),
				HeightRequest = 30,
				WidthRequest = 35,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			btnArchive.SetBinding (Image.SourceProperty, "ArchiveImage");
			var archiveTap = new TapGestureRecognizer ();
			// Archive taps use a separate handler from the status and add images.
			archiveTap.Tapped += OnCheckArchiveClicked;
			btnArchive.GestureRecognizers.Add (archiveTap);

			var lblArchive = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontFamily = FindFontFamily ("Normal"),
				FontSize = microSize,
				TextColor = grey
			};
			lblArchive.SetBinding (Label.TextProperty, "ArchiveText");

			var archiveLayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetRow (archiveLayout, 0);
			Grid.SetColumn (archiveLayout, 1);
			archiveLayout.SetBinding (VisualElement.IsVisibleProperty, "PatientStatusvisible");
			archiveLayout.SetBinding (VisualElement.IsEnabledProperty, "PatientStatusvisible");
			archiveLayout.Children.Add (btnArchive);
			archiveLayout.Children.Add (lblArchive);

			// The three groups stack vertically in one right-hand column, so whichever are visible
			// appear one below another, in the order status, add, archive.
			var actions = new StackLayout {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			actions.Children.Add (statusLayout);
			actions.Children.Add (addLayout);
			actions.Children.Add (archiveLayout);

			// The horizontal row places patient details on the left, where they expand to fill,
			// and pushes the action column to the right end.
			var row = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			row.Children.Add (patientInfo);
			row.Children.Add (actions);

			var content = new StackLayout {
				Orientation = StackOrientation.Vertical
			};
			content.Children.Add (row);

			// A one-unit light line is drawn above each row's content and acts as a separator
			// between rows; the root's bottom padding of 10 adds space below.
			var boxView1 = new BoxView {
				HeightRequest = 1,
				Color = Color.FromHex ("#E8E8E8")
			};

			var root = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness (0, 0, 0, 10)
			};
			root.Children.Add (boxView1);
			root.Children.Add (content);

			return new ViewCell { View = root };
		}

		string FindFontFamily (string key)
		{
			object value;
			// The null check guards pages without their own dictionary. A key found here overrides
			// the application-level value with the same key.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return (string)value;
			// The application-level fallback throws if the key is absent there too, and the cast
			// fails if the resource is not a string.
			return (string)Application.Current.Resources [key];
		}

	}
}

/*
 * Builds a list cell entirely in code: a horizontal row of three labels bound to DoctorFullName,
 * DateFormat and Details, a tappable delete icon beneath them, and a thin grey divider. Label
 * fonts are fetched by key through FindStaticResource, which searches page resources before
 * application resources. Taps on the icon are routed to OnPreDelClicked.
 */
using ZenbeNo.TranslateLanguage;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class AddFinanInvePage : ContentPage
	{
		public AddFinanInvePage()
		{
			// InitializeComponent loads the page's XAML, which can fill the page Resources that
			// FindStaticResource searches first.
			InitializeComponent();
		}

		private ViewCell CreateEntryCell()
		{
			var nameLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				FontFamily = (string)FindStaticResource("Name"),
				TextColor = Color.FromRgb(63, 94, 155),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0)
			};
			nameLabel.SetBinding(Label.TextProperty, "DoctorFullName");

			var dateLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromRgb(122, 122, 122),
				FontFamily = (string)FindStaticResource("Normal"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0)
			};
			dateLabel.SetBinding(Label.TextProperty, "DateFormat");

			var detailsLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromRgb(122, 122, 122),
				FontFamily = (string)FindStaticResource("Normal"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0)
			};
			detailsLabel.SetBinding(Label.TextProperty, "Details");

			var textRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			textRow.Children.Add(nameLabel);
			textRow.Children.Add(dateLabel);
			textRow.Children.Add(detailsLabel);

			var deleteTap = new TapGestureRecognizer();
			// Each cell gets its own recognizer, but all of them share one handler; the sender is
			// the tapped Image, whose inherited BindingContext is that row's item.
			deleteTap.Tapped += OnPreDelClicked;

			var deleteImage = new Image
			{
				Scale = 1,
				HeightRequest = 35,
				WidthRequest = 35,
				Margin = new Thickness(5, 0, 2, 0),
				HorizontalOptions = LayoutOptions.End,
				Source = Device.OnPlatform<ImageSource>(
					iOS: "delete_icon.png",
					Android: "delete_icon.png",
					WinPhone: "Assets/delete_icon.png")
			};
			deleteImage.GestureRecognizers.Add(deleteTap);

			var contentColumn = new StackLayout
			{
				Orientation = StackOrientation.Vertical
			};
			contentColumn.Children.Add(textRow);
			// Adding the image to the vertical column puts the icon below the text row,
			// end-aligned.
			contentColumn.Children.Add(deleteImage);

			var contentRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(10, 0, 10, 0)
			};
			contentRow.Children.Add(contentColumn);

			var divider = new BoxView
			{
				StyleId = "box_view",
				HeightRequest = 1,
				Color = Color.FromRgb(232, 232, 232)
			};

			var container = new StackLayout
			{
				Padding = new Thickness(0, 10, 0, 0)
			};
			container.Children.Add(contentRow);
			container.Children.Add(divider);

			// Each call builds new views, so no view is shared between cells.
			return new ViewCell { View = container };
		}

		private object FindStaticResource(string key)
		{
			object value;
			// For example, "Normal" is returned from the page if defined there; otherwise the
			// application resources are tried. A value that is not a string makes the caller's
			// cast throw.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return value;
			throw new KeyNotFoundException("StaticResource not found for key " + key);
		}
	}
}

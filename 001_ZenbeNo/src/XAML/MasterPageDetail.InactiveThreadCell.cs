/*
 * Builds, in code, the visual layout for one thread row and hands it back as a ViewCell. A
 * vertical stack holds four single-row grids: sender name with status, thread title, message text
 * with an attachment image, and a calendar icon with the time. A thin divider follows them. Labels
 * and the attachment image take their values through bindings to named properties of whatever
 * object becomes the cell's binding context.
 */
using System.ComponentModel;

using ZenbeNo.TranslateLanguage;
using ZenbeNo.Database;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class MasterPageDetail : ContentPage , INotifyPropertyChanged
	{
		/// <summary>
		/// Each call creates a fresh control tree, so cells never share controls. The return type
		/// is object even though the value is always a ViewCell. Binding paths are plain strings,
		/// so a misspelled or renamed property is not caught at compile time.
		/// </summary>
		private object LoadDataTemplate()
		{
			var threadCell = new ViewCell();

			// The top padding of 10 spaces each row from the divider of the row above it.
			var outerStack = new StackLayout
			{
				Padding = new Thickness(0, 10, 0, 0)
			};

			var contentStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			// sender name and active status
			var headerGrid = new Grid
			{
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// The star column takes all width the auto column leaves free. This pushes the status
			// text to the right edge while the name fills the rest.
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var userNameLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				VerticalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(5, 0, 3, 0),
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.FromHex("#3F5E9B"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			userNameLabel.SetBinding(Label.TextProperty, "Username");
			// The font comes from the resource key "Name" instead of a fixed value, so it changes
			// when that resource is replaced at runtime.
			userNameLabel.SetDynamicResource(Label.FontFamilyProperty, "Name");
			Grid.SetRow(userNameLabel, 0);
			Grid.SetColumn(userNameLabel, 0);
			headerGrid.Children.Add(userNameLabel);

			var statusLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(1, 0, 3, 0),
				TextColor = Color.FromHex("#7A7A7A"),
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			statusLabel.SetBinding(Label.TextProperty, "ActiveStatusName");
			statusLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
			Grid.SetRow(statusLabel, 0);
			Grid.SetColumn(statusLabel, 1);
			headerGrid.Children.Add(statusLabel);

			contentStack.Children.Add(headerGrid);

			// thread title
			var titleGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, -5, 0, 0)
			};
			// The -5 top margin on this grid pulls the title closer to the header row. The message
			// grid below does the same.
			titleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var titleLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(5, 0, 3, 0),
				TextColor = Color.FromHex("#5780D1")
			};
			titleLabel.SetBinding(Label.TextProperty, "TitleName");
			titleLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
			Grid.SetRow(titleLabel, 0);
			Grid.SetColumn(titleLabel, 0);
			titleGrid.Children.Add(titleLabel);

			contentStack.Children.Add(titleGrid);

			// message text and attachment
			var messageGrid = new Grid
			{
				ColumnSpacing = 0,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, -5, 0, 0)
			};
			messageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			// MinimumHeightRequest 45 keeps rows with short or empty messages at a similar height.
			var messageLabel = new Label
			{
				MinimumHeightRequest = 45,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(5, 0, 3, 3),
				TextColor = Color.FromHex("#7A7A7A")
			};
			messageLabel.SetBinding(Label.TextProperty, "TextMessage");
			messageLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
			Grid.SetRow(messageLabel, 0);
			Grid.SetColumn(messageLabel, 0);
			messageGrid.Children.Add(messageLabel);

			// The image sits in the auto column beside the message, so its width sets how much
			// room the text gets. HeightRequest 30 limits its height.
			var contentImage = new Image
			{
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.End
			};
			// The bound value is a file path. The attachment picture is loaded from local storage
			// rather than kept in memory on the item.
			contentImage.SetBinding(Image.SourceProperty, "ContentLocalFilePath");
			Grid.SetRow(contentImage, 0);
			Grid.SetColumn(contentImage, 1);
			messageGrid.Children.Add(contentImage);

			contentStack.Children.Add(messageGrid);

			// date
			var dateGrid = new Grid
			{
				Margin = new Thickness(0, -8, 0, 0)
			};
			// Both columns are auto-sized, so the icon and date sit side by side at the left. The
			// -8 margin above tightens the gap to the message row.
			dateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var imv_threaddate = new Image
			{
				StyleId = "imv_threaddate",
				WidthRequest = 25,
				HeightRequest = 25,
				Margin = new Thickness(5, 5, 0, 3)
			};
			// OnPlatform picks the icon source per platform. Only Windows Phone looks inside an
			// Assets folder.
			imv_threaddate.Source = new OnPlatform<ImageSource>
			{
				iOS = "calendar_icon.png",
				Android = "calendar_icon.png",
				WinPhone = "Assets/calendar_icon.png"
			};
			Grid.SetRow(imv_threaddate, 0);
			Grid.SetColumn(imv_threaddate, 0);
			dateGrid.Children.Add(imv_threaddate);

			var lbl_threadate = new Label
			{
				StyleId = "lbl_threadate",
				Margin = new Thickness(1, 5, 0, 3),
				TextColor = Color.FromHex("#7A7A7A"),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.End,
				LineBreakMode = LineBreakMode.WordWrap,
				MinimumHeightRequest = 40,
				HorizontalTextAlignment = TextAlignment.Center
			};
			lbl_threadate.SetBinding(Label.TextProperty, "Time");
			lbl_threadate.SetDynamicResource(Label.FontFamilyProperty, "Normal");
			Grid.SetRow(lbl_threadate, 0);
			Grid.SetColumn(lbl_threadate, 1);
			dateGrid.Children.Add(lbl_threadate);

			contentStack.Children.Add(dateGrid);

			outerStack.Children.Add(contentStack);

			// A one-unit high grey BoxView, added after the content stack, draws the separator
			// line under each row.
			var box_view = new BoxView
			{
				StyleId = "box_view",
				HeightRequest = 1,
				Color = Color.FromHex("#E8E8E8")
			};
			outerStack.Children.Add(box_view);

			// The outer stack becomes the cell's root view, so it carries the padding and the
			// divider.
			threadCell.View = outerStack;
			return threadCell;
		}
	}
}

/*
 * Builds in code the list cell for one discussion entry: a thin divider, then a vertical stack of
 * a sender row, a title and update-time row, a message and image row, and a close control. Every
 * shown value comes from a binding on the cell's BindingContext by property name, so the item type
 * must expose Username, TitleName, LastUpdateDateTime, TextMessage, ContentLocalFilePath and
 * IsCloseVisible. Font families come from the "Name" and "Normal" dynamic resources, and taps on
 * the close image are routed to root.OnCloseClicked_List.
 */
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage
	{
		private sealed partial class DiscussionItemTemplate
		{
			/// <summary>
			/// Each call creates a fresh view tree, so no two cells share controls or gesture
			/// recognizers.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// The 10-unit bottom padding puts space between consecutive entries.
				var pad = new StackLayout
				{
					Padding = new Thickness(0d, 0d, 0d, 10d),
				};

				// The divider is added to the outer stack before the content, so it sits above
				// each entry as a 1-unit-high line.
				var box_viewp = new BoxView
				{
					StyleId = "box_viewp",
					HeightRequest = 1d,
					Color = new Color(0.909803926944733d, 0.909803926944733d, 0.909803926944733d, 1d),
				};
				pad.Children.Add(box_viewp);

				var content = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};

				// Sender name
				var nameGrid = new Grid
				{
					ColumnSpacing = 0d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The label is placed in this star column, so it takes all width left over after
				// the Auto column.
				nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
				nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var nameLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(10d, 3d, 3d, 3d),
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = new Color(0.247058823704719d, 0.368627458810806d, 0.607843160629272d, 1d),
				};
				nameLabel.SetBinding(Label.TextProperty, "Username");
				// A dynamic resource is looked up in the enclosing resource dictionaries, and the
				// font updates if the "Name" resource is later replaced.
				nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Name");
				nameGrid.Children.Add(nameLabel, 0, 0);
				content.Children.Add(nameGrid);

				// Title and last update time
				var titleGrid = new Grid();
				titleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Two equal star columns split the row evenly; titleGrid keeps the default column
				// spacing of 6, so a 360-wide grid gives (360 - 6) / 2 = 177 per column.
				titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
				titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

				var titleLabel = new Label
				{
					LineBreakMode = LineBreakMode.WordWrap,
					MinimumHeightRequest = 55d,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(10d, 3d, 0d, 3d),
					TextColor = new Color(0.341176480054855d, 0.501960813999176d, 0.819607853889465d, 1d),
				};
				titleLabel.SetBinding(Label.TextProperty, "TitleName");
				titleLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
				titleGrid.Children.Add(titleLabel, 0, 0);

				// NoWrap keeps the update time on one line, and EndAndExpand pushes it to the
				// right edge of its half.
				var updateLabel = new Label
				{
					LineBreakMode = LineBreakMode.NoWrap,
					MinimumHeightRequest = 55d,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Margin = new Thickness(0d, 3d, 3d, 3d),
					TextColor = new Color(0.478431373834610d, 0.478431373834610d, 0.478431373834610d, 1d),
				};
				updateLabel.SetBinding(Label.TextProperty, "LastUpdateDateTime");
				updateLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
				titleGrid.Children.Add(updateLabel, 1, 0);
				content.Children.Add(titleGrid);

				// Message text and attached image
				var messageGrid = new Grid
				{
					ColumnSpacing = 0d,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				// ColumnSpacing is 0 here, so the same 360 width splits into two 180-wide halves
				// for the text and the image.
				messageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });
				messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
				messageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

				var messageLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(10d, 3d, 3d, 3d),
					LineBreakMode = LineBreakMode.WordWrap,
					TextColor = new Color(0d, 0d, 0d, 1d),
				};
				messageLabel.SetBinding(Label.TextProperty, "TextMessage");
				messageLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
				messageGrid.Children.Add(messageLabel, 0, 0);

				var imv_contentent = new Image
				{
					StyleId = "imv_contentent",
					Margin = new Thickness(0d, 3d, 3d, 3d),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HeightRequest = 30d,
				};
				// The image source is bound to the item's local file path, and the image is capped
				// at 30 units high.
				imv_contentent.SetBinding(Image.SourceProperty, "ContentLocalFilePath");
				messageGrid.Children.Add(imv_contentent, 1, 0);
				content.Children.Add(messageGrid);

				// Close button
				var closeHost = new Grid
				{
					HorizontalOptions = LayoutOptions.EndAndExpand,
				};
				closeHost.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				closeHost.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				closeHost.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var closeGrid = new Grid();
				// Binding IsEnabled as well as IsVisible to IsCloseVisible means a hidden close
				// control also takes no input.
				closeGrid.SetBinding(VisualElement.IsVisibleProperty, "IsCloseVisible");
				closeGrid.SetBinding(VisualElement.IsEnabledProperty, "IsCloseVisible");
				closeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				var rtHead = new RowDefinition { Height = GridLength.Auto };
				closeGrid.RowDefinitions.Add(rtHead);
				var rtMessage = new RowDefinition { Height = GridLength.Auto };
				closeGrid.RowDefinitions.Add(rtMessage);

				// OnPlatform chooses the source for the running platform, and the WinPhone entry
				// looks in the Assets folder.
				var imageSourceP = new OnPlatform<ImageSource>
				{
					iOS = "Seek_close.png",
					Android = "Seek_close.png",
					WinPhone = "Assets/Seek_close.png",
				};
				var closeImage = new Image
				{
					Scale = 1d,
					HeightRequest = 30d,
					WidthRequest = 30d,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
				};
				closeImage.Source = imageSourceP;
				var tapGesture = new TapGestureRecognizer();
				// The Tapped event passes the tapped image as sender, and its BindingContext is
				// the entry of this cell.
				tapGesture.Tapped += root.OnCloseClicked_List;
				closeImage.GestureRecognizers.Add(tapGesture);
				closeGrid.Children.Add(closeImage, 0, 0);

				var closeLabel = new Label
				{
					Text = "Close",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = new Color(0.478431373834610d, 0.478431373834610d, 0.478431373834610d, 1d),
					FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0d),
				};
				closeLabel.SetDynamicResource(Label.FontFamilyProperty, "Normal");
				// The "Close" caption goes in row 1, under the image in row 0.
				closeGrid.Children.Add(closeLabel, 0, 1);

				closeHost.Children.Add(closeGrid, 1, 0);
				content.Children.Add(closeHost);

				pad.Children.Add(content);

				// The layout is wrapped in a ViewCell, which is the cell type a list view hosts.
				return new ViewCell { View = pad };
			}
		}
	}
}

/*
 * Builds the visual tree for one medicine list row in code and returns it as a ViewCell.
 * LoadDataTemplate creates every element and gives them one shared name scope. It then nests them:
 * a padded stack holds a vertical column, with a horizontal row of three bound labels and a delete
 * image beneath it, followed by a grey separator. It also wires the image's tap to the page's
 * handler. FindResource supplies font families, looking in the page's resources first and then the
 * application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.XAML {
	public partial class AddFinanInvePage : ContentPage {
		private sealed partial class MedicineItemTemplate {
			internal object LoadDataTemplate ()
			{
				var nameLabel = new Label ();
				var valuesLabel = new Label ();
				var datesLabel = new Label ();
				var textRow = new StackLayout ();
				var deleteImage = new Image ();
				var tapGestureRecognizer = new TapGestureRecognizer ();
				var contentColumn = new StackLayout ();
				var outerRow = new StackLayout ();
				var boxView = new BoxView ();
				var cellLayout = new StackLayout ();
				var viewCell = new ViewCell ();

				var nameScope = new NameScope ();
				// Every element in the cell shares this single scope, so a lookup by name from any
				// of them finds the separator registered below.
				foreach (var element in new BindableObject[] { viewCell, cellLayout, outerRow, contentColumn, textRow, nameLabel, valuesLabel, datesLabel, deleteImage, tapGestureRecognizer, boxView })
					NameScope.SetNameScope (element, nameScope);
				((INameScope)nameScope).RegisterName ("box_view", boxView);
				// An existing StyleId is kept; the name is only a fallback.
				if (boxView.StyleId == null)
					boxView.StyleId = "box_view";

				cellLayout.Padding = new Thickness (0, 10, 0, 0);
				outerRow.Orientation = StackOrientation.Horizontal;
				outerRow.Margin = new Thickness (10, 0, 10, 0);
				contentColumn.Orientation = StackOrientation.Vertical;
				contentColumn.HorizontalOptions = LayoutOptions.FillAndExpand;
				textRow.Orientation = StackOrientation.Horizontal;
				textRow.HorizontalOptions = LayoutOptions.FillAndExpand;

				// The bindings resolve against the row's BindingContext, so each list item needs
				// MedicineName, Values and MedDates properties or the label stays empty.
				nameLabel.SetBinding (Label.TextProperty, "MedicineName");
				nameLabel.VerticalTextAlignment = TextAlignment.Center;
				// This throws KeyNotFoundException if "Name" is in neither dictionary, while a
				// found value that is not a string gives null and the default font.
				nameLabel.FontFamily = FindResource ("Name") as string;
				nameLabel.TextColor = Color.FromHex ("#3F5E9B");
				nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				nameLabel.Margin = new Thickness (0);
				textRow.Children.Add (nameLabel);

				valuesLabel.SetBinding (Label.TextProperty, "Values");
				valuesLabel.VerticalTextAlignment = TextAlignment.Center;
				valuesLabel.FontFamily = FindResource ("Normal") as string;
				valuesLabel.TextColor = Color.FromHex ("#7A7A7A");
				valuesLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				valuesLabel.Margin = new Thickness (0);
				textRow.Children.Add (valuesLabel);

				datesLabel.SetBinding (Label.TextProperty, "MedDates");
				datesLabel.VerticalTextAlignment = TextAlignment.Center;
				datesLabel.TextColor = Color.FromHex ("#7A7A7A");
				datesLabel.FontFamily = FindResource ("Normal") as string;
				datesLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				datesLabel.Margin = new Thickness (0);
				textRow.Children.Add (datesLabel);
				contentColumn.Children.Add (textRow);

				deleteImage.Scale = 1d;
				deleteImage.HeightRequest = 35d;
				deleteImage.WidthRequest = 35d;
				deleteImage.Margin = new Thickness (5, 0, 2, 0);
				deleteImage.HorizontalOptions = LayoutOptions.End;
				var deleteIcon = new OnPlatform<ImageSource> {
					iOS = "delete_icon.png",
					Android = "delete_icon.png",
					WinPhone = "Assets/delete_icon.png"
				};
				deleteImage.Source = deleteIcon;
				// All rows share the page's handler, and the sender is the tapped image, whose
				// BindingContext is that row's item.
				tapGestureRecognizer.Tapped += root.OnMedDelClicked;
				deleteImage.GestureRecognizers.Add (tapGestureRecognizer);
				contentColumn.Children.Add (deleteImage);
				outerRow.Children.Add (contentColumn);
				cellLayout.Children.Add (outerRow);

				boxView.HeightRequest = 1d;
				boxView.Color = Color.FromHex ("#E8E8E8");
				cellLayout.Children.Add (boxView);

				viewCell.View = cellLayout;
				return viewCell;
			}

			private object FindResource (string key)
			{
				object value;
				// Page resources are checked first, so a key such as "Normal" defined in both
				// places returns the page's value.
				if (root.Resources != null && root.Resources.TryGetValue (key, out value))
					return value;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
					return value;
				throw new KeyNotFoundException (key);
			}
		}
	}
}

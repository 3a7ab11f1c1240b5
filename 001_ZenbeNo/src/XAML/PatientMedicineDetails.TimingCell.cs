/*
 * Builds a ViewCell that shows one timing row: a three-column grid with a bound timing name, a red
 * bar separator and bound timings, followed by a thin grey divider line. The shared font family
 * comes from LookupStaticResource, which checks the page's resources before the application's.
 * Each cell gets its own name scope, so the divider can be found by the name "box_view".
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace ZenbeNo.XAML
{
	public partial class PatientMedicineDetails : ContentPage, INotifyPropertyChanged
	{
		ViewCell CreateTimingCell()
		{
			var grid = new Grid
			{
				Margin = new Thickness(5.0, 0.0, 5.0, 0.0)
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			// A fixed 7-unit middle column holds the separator, while the two star columns split
			// the remaining width equally.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var timingName = new Label
			{
				TextColor = Color.FromHex("#5780D1"),
				FontFamily = (string)LookupStaticResource("Normal"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0.0)
			};
			// Bindings resolve against the cell's BindingContext, so each bound item needs
			// RxTimingName and Timings properties.
			timingName.SetBinding(Label.TextProperty, "RxTimingName");
			Grid.SetRow(timingName, 0);
			Grid.SetColumn(timingName, 0);
			grid.Children.Add(timingName);

			var separator = new Label
			{
				Text = "|",
				TextColor = Color.Red,
				FontFamily = (string)LookupStaticResource("Normal"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0.0)
			};
			Grid.SetRow(separator, 0);
			Grid.SetColumn(separator, 1);
			grid.Children.Add(separator);

			var timings = new Label
			{
				TextColor = Color.FromHex("#5780D1"),
				FontFamily = (string)LookupStaticResource("Normal"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(0.0)
			};
			timings.SetBinding(Label.TextProperty, "Timings");
			Grid.SetRow(timings, 0);
			Grid.SetColumn(timings, 2);
			grid.Children.Add(timings);

			var boxView = new BoxView
			{
				HeightRequest = 1.0,
				Color = Color.FromHex("#E8E8E8"),
				StyleId = "box_view"
			};

			var stackLayout = new StackLayout
			{
				Padding = new Thickness(0.0, 10.0, 0.0, 0.0)
			};
			stackLayout.Children.Add(grid);
			stackLayout.Children.Add(boxView);

			var viewCell = new ViewCell { View = stackLayout };
			var nameScope = new NameScope();
			// A separate scope per cell keeps repeated "box_view" registrations from clashing
			// between cells.
			NameScope.SetNameScope(viewCell, nameScope);
			((INameScope)nameScope).RegisterName("box_view", boxView);
			return viewCell;
		}

		object LookupStaticResource(string key)
		{
			object value;
			// Page resources take precedence over application resources. If neither has the key,
			// the method returns null, which leaves FontFamily null.
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}
	}
}

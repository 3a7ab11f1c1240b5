/*
 * Builds, in code, the row cells of the DoctorProfile page's lists: assistants, hospitals,
 * contacts and addresses. Each nested template class carries the same two fields, parentValues and
 * root. Its LoadDataTemplate method builds a fresh ViewCell tree on each call. Label text comes
 * from bindings to property names of the row item, so the values appear once the list sets the
 * cell's BindingContext. Only the assistant template reads page resources, through its
 * FindResource helper, which walks parentValues, then the root page, then the application.
 */
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.XAML
{
	public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
	{
		/// <summary>
		/// Lays out an assistant row as two equal star-width columns, name on the left and phone on
		/// the right, with a divider view below.
		/// </summary>
		private sealed class AssistantTemplate
		{
			internal object[] parentValues;
			internal DoctorProfile root;

			/// <summary>
			/// Each call registers "box_view" in a new NameScope, so rows never share or clash over
			/// that name.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var nameScope = new NameScope();

				var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				// The font family comes from resource key "Name". If the key is missing, the value
				// is null and the label keeps its default font. If the resource is not a string,
				// the cast throws.
				var nameLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					FontFamily = (string)FindResource("Name"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					LineBreakMode = LineBreakMode.WordWrap,
					TextColor = Color.Black
				};
				// The path is resolved against the row item, not the page, because a list cell's
				// BindingContext is its item.
				nameLabel.SetBinding(Label.TextProperty, new Binding("AssistantName"));
				Grid.SetRow(nameLabel, 0);
				Grid.SetColumn(nameLabel, 0);
				grid.Children.Add(nameLabel);

				var phoneLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.Black,
					FontFamily = (string)FindResource("Phone"),
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				phoneLabel.SetBinding(Label.TextProperty, new Binding("MobileNumber"));
				Grid.SetRow(phoneLabel, 0);
				Grid.SetColumn(phoneLabel, 1);
				grid.Children.Add(phoneLabel);

				// A height of one unit makes this box a thin rule under the grid.
				var boxView = new BoxView
				{
					HeightRequest = 1d,
					Color = new Color(0.9098039269447327, 0.9098039269447327, 0.9098039269447327, 1d),
					StyleId = "box_view"
				};
				((INameScope)nameScope).RegisterName("box_view", boxView);

				var stackLayout = new StackLayout { Padding = new Thickness(0, 10, 0, 0) };
				stackLayout.Children.Add(grid);
				stackLayout.Children.Add(boxView);

				var viewCell = new ViewCell { View = stackLayout };
				// The scope is attached to every element in the cell, so a name lookup starting
				// from any of them finds "box_view".
				NameScope.SetNameScope(viewCell, nameScope);
				NameScope.SetNameScope(stackLayout, nameScope);
				NameScope.SetNameScope(grid, nameScope);
				NameScope.SetNameScope(nameLabel, nameScope);
				NameScope.SetNameScope(phoneLabel, nameScope);
				NameScope.SetNameScope(boxView, nameScope);
				return viewCell;
			}

			/// <summary>
			/// The first match wins, in this order: parentValues from first to last, then root's
			/// resources, then Application.Current's resources. For example, if "Phone" exists both
			/// in a parent and in the application, the parent's value is returned. Null comes back
			/// when no source has the key.
			/// </summary>
			private object FindResource(string key)
			{
				object value;
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// Entries that are not VisualElements, or null entries, are skipped rather
						// than ending the search.
						var element = parent as VisualElement;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
							return value;
					}
				}
				if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
					return value;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				return null;
			}
		}

		/// <summary>
		/// Shows one hospital name per row, with five units of vertical padding.
		/// </summary>
		private sealed class HospitalTemplate
		{
			internal object[] parentValues;
			internal DoctorProfile root;

			internal object LoadDataTemplate()
			{
				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(0, 5, 0, 5)
				};

				var hospitalLabel = new Label
				{
					Margin = new Thickness(10, 3, 3, 3),
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.StartAndExpand
				};
				hospitalLabel.SetBinding(Label.TextProperty, new Binding("DoctorDefineHospitalName"));
				stackLayout.Children.Add(hospitalLabel);

				return new ViewCell { View = stackLayout };
			}
		}

		/// <summary>
		/// Shows a contact type and number side by side. The type label asks for a width of 45, and
		/// the number label is centred in the space that remains.
		/// </summary>
		private sealed class ContactTemplate
		{
			internal object[] parentValues;
			internal DoctorProfile root;

			internal object LoadDataTemplate()
			{
				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(5, 0, 0, 0)
				};

				var typeLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(10, 3, 3, 3),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 45d
				};
				typeLabel.SetBinding(Label.TextProperty, new Binding("UserContactTypeName"));
				stackLayout.Children.Add(typeLabel);

				var numberLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				numberLabel.SetBinding(Label.TextProperty, new Binding("MobileNumber"));
				stackLayout.Children.Add(numberLabel);

				return new ViewCell { View = stackLayout };
			}
		}

		/// <summary>
		/// Builds rows like the contact template, but the address label word-wraps so long
		/// addresses take several lines.
		/// </summary>
		private sealed class AddressTemplate
		{
			internal object[] parentValues;
			internal DoctorProfile root;

			internal object LoadDataTemplate()
			{
				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(5, 0, 0, 0)
				};

				var typeLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(10, 3, 3, 3),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					WidthRequest = 45d
				};
				typeLabel.SetBinding(Label.TextProperty, new Binding("AddressTypeName"));
				stackLayout.Children.Add(typeLabel);

				var addressLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				addressLabel.SetBinding(Label.TextProperty, new Binding("Doctor_Address"));
				stackLayout.Children.Add(addressLabel);

				return new ViewCell { View = stackLayout };
			}
		}

		private sealed partial class ProfileItemTemplate
		{
			/// <summary>
			/// These fields are declared here, and the rest of this partial class is defined
			/// elsewhere.
			/// </summary>
			internal object[] parentValues;
			internal DoctorProfile root;
		}
	}
}

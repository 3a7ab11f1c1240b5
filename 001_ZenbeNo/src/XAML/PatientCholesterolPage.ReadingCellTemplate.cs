/*
 * Builds, in code, the list cell for one cholesterol reading: a centred date, rows for HDL, LDL,
 * triglycerides, total cholesterol and a comment, and a thin divider at the bottom.
 * LoadDataTemplate assembles the cell, and each row is a four-column Grid from CreateRowGrid. The
 * label and range helpers place their views by Grid row and column in that Grid. Values come from
 * bindings on the cell's binding context, titles from TranslateExtension, and the font from the
 * application's "Normal" resource.
 */
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class PatientCholesterolPage : ContentPage
	{
		private sealed partial class CholesterolCellTemplate
		{
			/// <summary>
			/// Builds a fresh ViewCell on every call, with its own NameScope, so the "box_view"
			/// name registered below resolves within that cell only.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);

				var cellLayout = new StackLayout();
				cellLayout.Padding = new Thickness(0, 10, 0, 0);
				cellLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

				var contentLayout = new StackLayout();
				contentLayout.Orientation = StackOrientation.Vertical;

				var dateLayout = new StackLayout();
				dateLayout.Orientation = StackOrientation.Horizontal;
				var dateLabel = new Label();
				dateLabel.SetBinding(Label.TextProperty, "DateFormat");
				dateLabel.Margin = new Thickness(1);
				dateLabel.TextColor = Color.Black;
				dateLabel.VerticalTextAlignment = TextAlignment.Center;
				dateLabel.HorizontalTextAlignment = TextAlignment.Center;
				dateLabel.HeightRequest = 40;
				dateLabel.WidthRequest = 140;
				dateLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				dateLayout.Children.Add(dateLabel);
				contentLayout.Children.Add(dateLayout);

				// Binding paths must match the bound item's property names exactly, spelling
				// included, or the label stays empty.
				var hdlGrid = CreateRowGrid(1, 1);
				hdlGrid.Children.Add(CreateTitleLabel("hdl"));
				hdlGrid.Children.Add(CreateSeparatorLabel());
				hdlGrid.Children.Add(CreateValueLabel("HDLCholesterol", true));
				hdlGrid.Children.Add(CreateRangeLayout("HDLColorCodes", "HDLRange"));
				contentLayout.Children.Add(hdlGrid);

				var ldlGrid = CreateRowGrid(1, 1);
				ldlGrid.Children.Add(CreateTitleLabel("ldl"));
				ldlGrid.Children.Add(CreateSeparatorLabel());
				ldlGrid.Children.Add(CreateValueLabel("LDlCholesterol", true));
				ldlGrid.Children.Add(CreateRangeLayout("LDLColorCodes", "LDLRange"));
				contentLayout.Children.Add(ldlGrid);

				var triglyceridesGrid = CreateRowGrid(2, 1);
				triglyceridesGrid.Children.Add(CreateTitleLabel("triglycerides"));
				triglyceridesGrid.Children.Add(CreateSeparatorLabel());
				triglyceridesGrid.Children.Add(CreateValueLabel("TriglycerIdes", false));
				triglyceridesGrid.Children.Add(CreateRangeLayout("TGColorCodes", "TGRange"));
				contentLayout.Children.Add(triglyceridesGrid);

				var totalGrid = CreateRowGrid(2, 1);
				totalGrid.Children.Add(CreateTitleLabel("totalcholesterol"));
				totalGrid.Children.Add(CreateSeparatorLabel());
				totalGrid.Children.Add(CreateValueLabel("TotaCholesterol", true));
				totalGrid.Children.Add(CreateRangeLayout("ColorCodes", "Range"));
				contentLayout.Children.Add(totalGrid);

				// The comment row adds no range layout, so column 3 stays empty; its 2* last
				// column still takes its share of the width.
				var commentGrid = CreateRowGrid(2, 2);
				commentGrid.Children.Add(CreateTitleLabel("comment"));
				commentGrid.Children.Add(CreateSeparatorLabel());
				commentGrid.Children.Add(CreateValueLabel("Comments", true));
				contentLayout.Children.Add(commentGrid);

				cellLayout.Children.Add(contentLayout);

				// A 1-unit-high grey BoxView under the readings acts as the divider between cells.
				var boxView = new BoxView();
				boxView.StyleId = "box_view";
				nameScope.RegisterName("box_view", boxView);
				boxView.HeightRequest = 1;
				boxView.Color = Color.FromHex("#E8E8E8");
				cellLayout.Children.Add(boxView);

				cell.View = cellLayout;
				return cell;
			}

			/// <summary>
			/// Columns are 1*, a fixed 7 for the colon, 1*, and lastColumnStars*. For a 307-wide
			/// grid, the star space is 300: with 1 the columns get 100, 7, 100, 100, and with 2
			/// they get 75, 7, 75, 150.
			/// </summary>
			private static Grid CreateRowGrid(double rowStars, double lastColumnStars)
			{
				var grid = new Grid();
				grid.HorizontalOptions = LayoutOptions.FillAndExpand;
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(rowStars, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(lastColumnStars, GridUnitType.Star) });
				return grid;
			}

			/// <summary>
			/// The title text is set once, from the translation at build time, not through a
			/// binding, so a built cell keeps that text.
			/// </summary>
			private static Label CreateTitleLabel(string textKey)
			{
				var label = new Label();
				label.Text = Translate(textKey);
				Grid.SetRow(label, 0);
				Grid.SetColumn(label, 0);
				label.Margin = new Thickness(0, 3, 1, 3);
				label.MinimumHeightRequest = 70;
				label.TextColor = Color.Black;
				label.FontFamily = GetNormalFont();
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.HorizontalTextAlignment = TextAlignment.Start;
				label.VerticalOptions = LayoutOptions.Start;
				return label;
			}

			/// <summary>
			/// The colon goes in the fixed 7-wide column 1 between the title and the value.
			/// </summary>
			private static Label CreateSeparatorLabel()
			{
				var label = new Label();
				label.Text = ":";
				Grid.SetRow(label, 0);
				Grid.SetColumn(label, 1);
				label.Margin = new Thickness(1);
				label.HorizontalTextAlignment = TextAlignment.Start;
				return label;
			}

			private static Label CreateValueLabel(string bindingPath, bool useNormalFont)
			{
				var label = new Label();
				Grid.SetRow(label, 0);
				Grid.SetColumn(label, 2);
				label.Margin = new Thickness(0, 3, 3, 3);
				label.TextColor = Color.FromHex("#5780D1");
				// Triglycerides passes false, so its value keeps the platform default font while
				// the other rows use the "Normal" resource.
				if (useNormalFont)
				{
					label.FontFamily = GetNormalFont();
				}
				label.SetBinding(Label.TextProperty, bindingPath);
				label.HorizontalTextAlignment = TextAlignment.Start;
				label.VerticalOptions = LayoutOptions.Start;
				return label;
			}

			/// <summary>
			/// The StackLayout's background is bound to the colour path, so column 3 shows the
			/// reading's colour behind the bound range text.
			/// </summary>
			private static StackLayout CreateRangeLayout(string colorPath, string rangePath)
			{
				var colorStack = new StackLayout();
				colorStack.Orientation = StackOrientation.Vertical;
				Grid.SetRow(colorStack, 0);
				Grid.SetColumn(colorStack, 3);
				colorStack.SetBinding(VisualElement.BackgroundColorProperty, colorPath);

				var rangeLabel = new Label();
				Grid.SetRow(rangeLabel, 0);
				Grid.SetColumn(rangeLabel, 3);
				rangeLabel.Margin = new Thickness(3, 3, 3, 3);
				rangeLabel.TextColor = Color.Black;
				rangeLabel.SetBinding(Label.TextProperty, rangePath);
				rangeLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
				colorStack.Children.Add(rangeLabel);
				return colorStack;
			}

			private static string Translate(string textKey)
			{
				// ProvideValue is called with no service provider, and the result is cast to
				// string, so TranslateExtension must return a string here.
				return (string)((IMarkupExtension)new TranslateExtension { Text = textKey }).ProvideValue(null);
			}

			private static string GetNormalFont()
			{
				object font;
				// Returns null when there is no current application, no resource dictionary, no
				// "Normal" key, or a value that is not a string; a null FontFamily leaves the
				// default font.
				if (Application.Current != null && Application.Current.Resources != null
					&& Application.Current.Resources.TryGetValue("Normal", out font))
				{
					return font as string;
				}
				return null;
			}
		}
	}
}

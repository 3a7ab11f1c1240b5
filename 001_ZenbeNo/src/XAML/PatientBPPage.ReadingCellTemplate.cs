/*
 * Builds the row template for a list of blood-pressure readings entirely in code, producing a
 * ViewCell whose labels bind to properties of each item. LoadDataTemplate assembles a date row, a
 * systolic grid, a diastolic grid and a comment grid inside a vertical stack, then adds a thin
 * divider below. Fonts come from FindResource, which searches parentValues first and then the
 * application resources. Title text comes from Translate, and named elements are entered into the
 * cell's own NameScope through RegisterName.
 */
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class PatientBPPage : global::Xamarin.Forms.ContentPage
	{
		sealed partial class BPItemTemplateLoader
		{
			internal PatientBPPage root;
			/// <summary>
			/// Candidate resource owners searched in array order by FindResource; the first
			/// VisualElement whose Resources holds a key wins, and a null array skips straight to
			/// the application resources.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Each call returns a new ViewCell with its own NameScope, so the names registered
			/// below are unique only within that one cell. Bindings carry no source, so they
			/// resolve against the BindingContext the cell receives from its item.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var nameScope = new NameScope();
				var cell = new ViewCell();
				// The scope is attached before any RegisterName call so those names belong to this
				// cell and can be looked up from it.
				NameScope.SetNameScope(cell, nameScope);

				// Shared by the systolic, diastolic and comment value labels, so all bound values
				// render in one colour.
				var valueColor = new Color(0.34117648005485535, 0.501960813999176, 0.8196078538894653, 1.0);

				// Date of the reading
				var dateLabel = new Label
				{
					Margin = new Thickness(1.0),
					TextColor = Color.Black,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				// DateFormat is shown as supplied by the item; no formatting is applied here.
				dateLabel.SetBinding(Label.TextProperty, "DateFormat");
				var dateStack = new StackLayout { Orientation = StackOrientation.Horizontal };
				dateStack.Children.Add(dateLabel);

				// Systolic
				var systolicTitleLabel = new Label
				{
					TextColor = Color.Black,
					FontFamily = (string)FindResource("Normal"),
					Text = Translate("systolic"),
					Margin = new Thickness(0.0, 1.0, 0.0, 1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				// Registered under lbl_systolic, and StyleId is set to the same name when it was
				// unset.
				RegisterName(nameScope, "lbl_systolic", systolicTitleLabel);
				var systolicOpenLabel = new Label
				{
					Text = "(",
					TextColor = Color.Black,
					FontFamily = (string)FindResource("Normal"),
					Margin = new Thickness(1.0, 1.0, 0.0, 1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				// The negative left margin pulls the arrow back toward the opening parenthesis,
				// and the closing label uses the same offset so the three pieces sit tightly
				// together.
				var upArrowImage = new Image
				{
					Scale = 1.0,
					WidthRequest = 20.0,
					HeightRequest = 20.0,
					Margin = new Thickness(-8.0, 0.0, 0.0, 0.0),
					Source = new OnPlatform<ImageSource>
					{
						iOS = ImageSource.FromFile("upparrow_sm.png"),
						Android = ImageSource.FromFile("upparrow_sm.png"),
						WinPhone = ImageSource.FromFile("Assets/upparrow_sm.png")
					}
				};
				RegisterName(nameScope, "imv_addupphoto", upArrowImage);
				var systolicCloseLabel = new Label
				{
					Text = ")",
					TextColor = Color.Black,
					Margin = new Thickness(-8.0, 1.0, 0.0, 1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				// Four Auto columns size to their content, so title, "(", arrow and ")" stay
				// together at the left, however wide the outer column is.
				var systolicTitleGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};
				systolicTitleGrid.Children.Add(systolicTitleLabel, 0, 0);
				systolicTitleGrid.Children.Add(systolicOpenLabel, 1, 0);
				systolicTitleGrid.Children.Add(upArrowImage, 2, 0);
				systolicTitleGrid.Children.Add(systolicCloseLabel, 3, 0);

				var systolicColonLabel = new Label
				{
					Text = ":",
					Margin = new Thickness(1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				// Gets the item's Systolic value; a non-string value is converted to text by the
				// binding.
				var systolicValueLabel = new Label
				{
					Margin = new Thickness(0.0, 3.0, 3.0, 3.0),
					TextColor = valueColor,
					FontFamily = (string)FindResource("Normal"),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Start
				};
				systolicValueLabel.SetBinding(Label.TextProperty, "Systolic");

				var systolicCategoryStack = new StackLayout { Orientation = StackOrientation.Vertical };
				// The stack's background comes from the item's ColourCodes, so that property must
				// produce a Color for the category band to be coloured.
				systolicCategoryStack.SetBinding(VisualElement.BackgroundColorProperty, "ColourCodes");
				var systolicCategoryLabel = new Label
				{
					Margin = new Thickness(3.0, 3.0, 3.0, 3.0),
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(systolicCategoryLabel, 0);
				Grid.SetColumn(systolicCategoryLabel, 3);
				systolicCategoryLabel.SetBinding(Label.TextProperty, "Category");
				systolicCategoryStack.Children.Add(systolicCategoryLabel);

				// Four columns: title, a fixed 7-unit column for the colon, then value and
				// category sharing the rest equally. For example, a 307-unit width leaves 300
				// after the colon column, giving 100 each to title, value and category.
				var systolicGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = { new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) } },
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(7.0) },
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
					}
				};
				systolicGrid.Children.Add(systolicTitleGrid, 0, 0);
				systolicGrid.Children.Add(systolicColonLabel, 1, 0);
				systolicGrid.Children.Add(systolicValueLabel, 2, 0);
				systolicGrid.Children.Add(systolicCategoryStack, 3, 0);

				// Diastolic
				var diastolicTitleLabel = new Label
				{
					TextColor = Color.Black,
					FontFamily = (string)FindResource("Normal"),
					Text = Translate("diastolic"),
					Margin = new Thickness(0.0, 1.0, 0.0, 1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				RegisterName(nameScope, "lbl_dias", diastolicTitleLabel);
				var diastolicOpenLabel = new Label
				{
					Text = "(",
					TextColor = Color.Black,
					Margin = new Thickness(1.0, 1.0, 0.0, 1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				var downArrowImage = new Image
				{
					Scale = 1.0,
					WidthRequest = 20.0,
					HeightRequest = 20.0,
					Margin = new Thickness(-8.0, 0.0, 0.0, 0.0),
					Source = new OnPlatform<ImageSource>
					{
						iOS = ImageSource.FromFile("downarrow_s.png"),
						Android = ImageSource.FromFile("downarrow_s.png"),
						WinPhone = ImageSource.FromFile("Assets/downarrow_s.png")
					}
				};
				// The diastolic counterparts use different registered names so the two arrows stay
				// distinct within the same cell scope.
				RegisterName(nameScope, "imv_adddowphoto", downArrowImage);
				var diastolicCloseLabel = new Label
				{
					Text = ")",
					TextColor = Color.Black,
					Margin = new Thickness(-8.0, 1.0, 0.0, 1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				var diastolicTitleGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};
				diastolicTitleGrid.Children.Add(diastolicTitleLabel, 0, 0);
				diastolicTitleGrid.Children.Add(diastolicOpenLabel, 1, 0);
				diastolicTitleGrid.Children.Add(downArrowImage, 2, 0);
				diastolicTitleGrid.Children.Add(diastolicCloseLabel, 3, 0);

				var diastolicColonLabel = new Label
				{
					Text = ":",
					Margin = new Thickness(1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				var diastolicValueLabel = new Label
				{
					Margin = new Thickness(0.0, 3.0, 3.0, 3.0),
					TextColor = valueColor,
					FontFamily = (string)FindResource("Normal"),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Start
				};
				diastolicValueLabel.SetBinding(Label.TextProperty, "Diastolic");

				var diastolicCategoryStack = new StackLayout { Orientation = StackOrientation.Vertical };
				// Diastolic uses its own colour and category properties, so the two readings can
				// be classified independently.
				diastolicCategoryStack.SetBinding(VisualElement.BackgroundColorProperty, "DiastolicColourCodes");
				var diastolicCategoryLabel = new Label
				{
					Margin = new Thickness(3.0, 3.0, 3.0, 3.0),
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(diastolicCategoryLabel, 0);
				Grid.SetColumn(diastolicCategoryLabel, 3);
				diastolicCategoryLabel.SetBinding(Label.TextProperty, "DiastolicCategory");
				diastolicCategoryStack.Children.Add(diastolicCategoryLabel);

				// Same column layout as the systolic grid, so title, colon, value and category
				// line up vertically across both rows.
				var diastolicGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = { new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) } },
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(7.0) },
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }
					}
				};
				diastolicGrid.Children.Add(diastolicTitleGrid, 0, 0);
				diastolicGrid.Children.Add(diastolicColonLabel, 1, 0);
				diastolicGrid.Children.Add(diastolicValueLabel, 2, 0);
				diastolicGrid.Children.Add(diastolicCategoryStack, 3, 0);

				// Comment
				var commentTitleLabel = new Label
				{
					Text = Translate("comment"),
					Margin = new Thickness(0.0, 3.0, 1.0, 3.0),
					MinimumHeightRequest = 70.0,
					TextColor = Color.Black,
					FontFamily = (string)FindResource("Normal"),
					LineBreakMode = LineBreakMode.WordWrap,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Start
				};
				var commentColonLabel = new Label
				{
					Text = ":",
					Margin = new Thickness(1.0),
					HorizontalTextAlignment = TextAlignment.Start
				};
				var commentValueLabel = new Label
				{
					Margin = new Thickness(0.0, 3.0, 3.0, 3.0),
					TextColor = valueColor,
					FontFamily = (string)FindResource("Normal"),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalOptions = LayoutOptions.Start
				};
				commentValueLabel.SetBinding(Label.TextProperty, "Comments");

				// Three columns: 1*, fixed 7 and 2*. With the same 307-unit width, 300 remains
				// after the colon column, giving 100 to the title and 200 to the value. The
				// comment text therefore spans the value and category columns of the rows above.
				var commentGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = { new RowDefinition { Height = new GridLength(2.0, GridUnitType.Star) } },
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(7.0) },
						new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) }
					}
				};
				commentGrid.Children.Add(commentTitleLabel, 0, 0);
				commentGrid.Children.Add(commentColonLabel, 1, 0);
				commentGrid.Children.Add(commentValueLabel, 2, 0);

				// The 10-unit side margins inset the text rows but not the divider, which is added
				// to the outer stack.
				var contentStack = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Margin = new Thickness(10.0, 0.0, 10.0, 0.0)
				};
				contentStack.Children.Add(dateStack);
				contentStack.Children.Add(systolicGrid);
				contentStack.Children.Add(diastolicGrid);
				contentStack.Children.Add(commentGrid);

				// The one-unit-high BoxView acts as a divider between rows; it is registered as
				// box_view so it can be found by name.
				var boxView = new BoxView
				{
					HeightRequest = 1.0,
					Color = new Color(0.9098039269447327, 0.9098039269447327, 0.9098039269447327, 1.0)
				};
				RegisterName(nameScope, "box_view", boxView);

				// The top padding of 10 separates this row from the divider of the previous row.
				var rowStack = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(0.0, 10.0, 0.0, 0.0)
				};
				rowStack.Children.Add(contentStack);
				rowStack.Children.Add(boxView);

				// The cell shows only rowStack; every element built above must be reachable from
				// it to appear.
				cell.View = rowStack;
				return cell;
			}

			/// <summary>
			/// Searches parentValues in order and returns the first match from any VisualElement
			/// that has a Resources dictionary. Entries that are not VisualElements are skipped.
			/// Falls back to Application.Current.Resources and returns null when the key is found
			/// nowhere.
			/// </summary>
			object FindResource(string key)
			{
				object value;
				if (parentValues != null)
				{
					foreach (object parent in parentValues)
					{
						var element = parent as VisualElement;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
						{
							return value;
						}
					}
				}
				// Both checks guard against running with no current application or no
				// application-level dictionary.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				{
					return value;
				}
				// Callers cast the result to string, and a null passes that cast without throwing,
				// so a missing "Normal" key leaves FontFamily null.
				return null;
			}

			/// <summary>
			/// Builds a new TranslateExtension per call, sets the key and asks for its value with a
			/// null service provider. The cast to string throws if the extension yields any other
			/// type.
			/// </summary>
			static string Translate(string key)
			{
				var translateExtension = new TranslateExtension();
				translateExtension.Text = key;
				return (string)((IMarkupExtension)translateExtension).ProvideValue(null);
			}

			/// <summary>
			/// Registers the element in the given scope. It also copies the name into StyleId only
			/// when StyleId is null, so a StyleId that is already set is kept.
			/// </summary>
			static void RegisterName(INameScope nameScope, string name, Element element)
			{
				nameScope.RegisterName(name, element);
				if (element.StyleId == null)
				{
					element.StyleId = name;
				}
			}
		}
	}
}

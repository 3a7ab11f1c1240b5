/*
 * Builds the row template for a patient list on the dashboard page. Each row shows the patient's
 * name and phone number on the left and up to three icon-and-caption groups on the right. The
 * text, images and group visibility are bound to properties of the row's item. Taps on the second
 * icon go to OnButtonClicked, and taps on the third go to OnArchiveClicked.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage, INotifyPropertyChanged
	{
		/// <summary>
		/// Returns a template whose factory lambda runs once for each cell the list creates, so
		/// every row gets its own views, bindings and tap recognizers. The bindings resolve against
		/// whatever item the list assigns as that cell's BindingContext.
		/// </summary>
		private DataTemplate LoadDataTemplate ()
		{
			DataTemplate t = new DataTemplate (() => {
				// A one-unit-high light grey separator drawn at the top of each row.
				BoxView line = new BoxView () { HeightRequest = 1, Color = Color.FromRgb (232, 232, 232), StyleId = "boxwe_view" };
				// These locals are assigned through assignment expressions inside the nested
				// initializer, so the bindings set after construction can reach views buried deep
				// in the tree.
				Label Name;
				Label Phone;
				Image img;
				Label label;
				Image img1;
				Label label1;
				Image img2;
				Label status;
				StackLayout archivedStack;
				StackLayout buttonStack;
				StackLayout patientStatusStack;

				// The recognizers are created inside the factory, so each cell gets its own
				// instances that are attached to that cell's images.
				var buttonTap = new TapGestureRecognizer ();
				// Only img1 gets this recognizer; the first group's image (img) has none, so
				// tapping it does nothing.
				buttonTap.Tapped += OnButtonClicked;
				var archiveTap = new TapGestureRecognizer ();
				archiveTap.Tapped += OnArchiveClicked;

				// The outer stack holds the separator and then the content, with 5 units of left
				// padding and 10 of bottom padding.
				var Patient_Details = new StackLayout {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness (5, 0, 0, 10),
					Children = {
						line,
						new StackLayout {
							Orientation = StackOrientation.Vertical,
							Children = {
								new StackLayout {
									// This horizontal row splits into a left text column with
									// FillAndExpand and a right icon group with EndAndExpand,
									// which pushes the icons to the right edge.
									Orientation = StackOrientation.Horizontal,
									HorizontalOptions = LayoutOptions.FillAndExpand,
									Children = {
										new StackLayout {
											// The name sits above the phone number, and the pair
											// is centred vertically against the icon groups.
											Orientation = StackOrientation.Vertical,
											HorizontalOptions = LayoutOptions.FillAndExpand,
											VerticalOptions = LayoutOptions.Center,
											Children = {
												(Name = new Label {
													VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
													FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Medium"),
													TextColor = Color.FromRgb (63, 94, 155),
													FontFamily = (string)Application.Current.Resources ["Name"],
													HorizontalOptions = LayoutOptions.Start,
													Margin = new Thickness (0),
												}),
												(Phone = new Label {
													HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
													VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
													FontFamily = (string)Application.Current.Resources ["Phone"],
													HorizontalOptions = LayoutOptions.Start,
													TextColor = Color.FromRgb (87, 128, 209),
													Margin = new Thickness (0),
												}),
											}
										},
										new StackLayout {
											Orientation = StackOrientation.Horizontal,
											HorizontalOptions = LayoutOptions.EndAndExpand,
											VerticalOptions = LayoutOptions.Center,
											Children = {
												(archivedStack = new StackLayout {
													Orientation = StackOrientation.Vertical,
													HorizontalOptions = LayoutOptions.End,
													Children = {
														(img = new Image {
															Margin = new Thickness (1, 0, 4, 0),
															HeightRequest = 25,
															WidthRequest = 35,
															HorizontalOptions = LayoutOptions.Center,
														}),
														(label = new Label {
															HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
															VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
															FontFamily = (string)Application.Current.Resources ["Normal"],
															HorizontalOptions = LayoutOptions.Center,
															TextColor = Color.FromRgb (122, 122, 122),
															FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Micro"),
															Margin = new Thickness (0),
														}),
													}
												}),
												(buttonStack = new StackLayout {
													Orientation = StackOrientation.Vertical,
													HorizontalOptions = LayoutOptions.End,
													Children = {
														(img1 = new Image {
															Margin = new Thickness (1, 0, 4, 0),
															HeightRequest = 25,
															WidthRequest = 35,
															HorizontalOptions = LayoutOptions.Center,
															GestureRecognizers = { buttonTap },
														}),
														(label1 = new Label {
															HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
															VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
															FontFamily = (string)Application.Current.Resources ["Normal"],
															HorizontalOptions = LayoutOptions.Center,
															TextColor = Color.FromRgb (122, 122, 122),
															FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Micro"),
															Margin = new Thickness (0),
														}),
													}
												}),
												(patientStatusStack = new StackLayout {
													Orientation = StackOrientation.Vertical,
													HorizontalOptions = LayoutOptions.End,
													Children = {
														(img2 = new Image {
															Margin = new Thickness (1, 0, 0, 0),
															HeightRequest = 25,
															WidthRequest = 35,
															HorizontalOptions = LayoutOptions.Center,
															GestureRecognizers = { archiveTap },
														}),
														(status = new Label {
															HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
															VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter ().ConvertFromInvariantString ("Center"),
															Text = "Archive",
															FontFamily = (string)Application.Current.Resources ["Normal"],
															HorizontalOptions = LayoutOptions.Center,
															TextColor = Color.FromRgb (122, 122, 122),
															FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Micro"),
															Margin = new Thickness (0),
														}),
													}
												}),
											}
										},
									}
								},
							}
						},
					}
				};

				Grid.SetRow (img1, 0);
				Grid.SetColumn (img1, 0);
				Grid.SetRow (img2, 0);
				Grid.SetColumn (img2, 1);

				// Binding paths are matched by exact, case-sensitive property name on the row's
				// item, so spellings such as Buttonvisible and PatientStatusvisible must stay
				// exactly as written.
				Name.SetBinding (Label.TextProperty, new Binding ("UserName"));
				Phone.SetBinding (Label.TextProperty, new Binding ("MobileNumber"));
				// IsVisible and IsEnabled share one flag, so a hidden group also stops taking
				// input.
				archivedStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("StatusVisible"));
				archivedStack.SetBinding (VisualElement.IsEnabledProperty, new Binding ("StatusVisible"));
				// The first group's image and caption both come from the item, but this group has
				// no tap handler.
				img.SetBinding (Image.SourceProperty, new Binding ("ArchivedImage"));
				label.SetBinding (Label.TextProperty, new Binding ("ArchivedText"));
				// The middle group holds the OnButtonClicked target, and its image and caption are
				// both supplied by the item.
				buttonStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Buttonvisible"));
				buttonStack.SetBinding (VisualElement.IsEnabledProperty, new Binding ("Buttonvisible"));
				img1.SetBinding (Image.SourceProperty, new Binding ("ButtonImage"));
				label1.SetBinding (Label.TextProperty, new Binding ("ButtonText"));
				// Hiding this group also hides the only OnArchiveClicked tap target in the row.
				patientStatusStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("PatientStatusvisible"));
				patientStatusStack.SetBinding (VisualElement.IsEnabledProperty, new Binding ("PatientStatusvisible"));
				// Only the archive image is bound here; the caption beneath it keeps its fixed
				// "Archive" text.
				img2.SetBinding (Image.SourceProperty, new Binding ("ArchiveImage"));

				// The finished layout is wrapped in a ViewCell, and a new one is returned on each
				// call to the factory.
				var cell = new ViewCell ();
				cell.View = Patient_Details;
				return cell;
			});
			// The template itself builds nothing yet, because the cells are created later when the
			// list calls the factory.
			return t;
		}

	}
}

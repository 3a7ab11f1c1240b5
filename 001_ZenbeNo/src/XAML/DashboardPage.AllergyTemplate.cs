/*
 * Builds, in code, the list cell for one allergy row: a thin grey rule above a three-column grid
 * showing the bound allergy name, a grey bar and the bound severity name. LoadDataTemplate
 * assembles the views and returns the ViewCell, taking each label's font from FindStaticResource,
 * which searches parentValues before the application's resources and throws if the "Normal" key is
 * found in neither.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        private sealed partial class AllergyItemTemplate
        {
            /// <summary>
            /// Each call returns a new ViewCell, so every row gets its own views; the labels bind
            /// against the row item, which should expose AllergyName and SeverityName.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var boxView = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1d,
                    Color = Color.FromRgb(232, 232, 232)
                };

                var grid = new Grid
                {
                    Padding = new Thickness(3d)
                };
                // Widths are star, fixed 7 and star, so the two text columns split the remaining
                // width equally; a 307-wide grid loses 6 to padding and 7 to the bar, leaving 147
                // per column.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7d) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var allergyLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    FontFamily = (string)FindStaticResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(10d, 3d, 3d, 3d)
                };
                allergyLabel.SetBinding(Label.TextProperty, new Binding("AllergyName"));
                Grid.SetRow(allergyLabel, 0);
                Grid.SetColumn(allergyLabel, 0);
                grid.Children.Add(allergyLabel);

                // Unbound fixed text in the 7-wide middle column, drawn in the same grey as the
                // rule above.
                var separatorLabel = new Label
                {
                    Text = "|",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(232, 232, 232),
                    FontFamily = (string)FindStaticResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0d, 3d, 3d, 3d)
                };
                Grid.SetRow(separatorLabel, 0);
                Grid.SetColumn(separatorLabel, 1);
                grid.Children.Add(separatorLabel);

                var severityLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(63, 94, 155),
                    FontFamily = (string)FindStaticResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0d, 3d, 3d, 3d)
                };
                severityLabel.SetBinding(Label.TextProperty, new Binding("SeverityName"));
                Grid.SetRow(severityLabel, 0);
                Grid.SetColumn(severityLabel, 2);
                grid.Children.Add(severityLabel);

                var stack = new StackLayout
                {
                    Padding = new Thickness(0d, 0d, 0d, 10d)
                };
                // The rule is added before the grid so it sits on top of each row, and the 10-unit
                // bottom padding spaces rows apart.
                stack.Children.Add(boxView);
                stack.Children.Add(grid);

                var cell = new ViewCell
                {
                    View = stack
                };
                return cell;
            }

            private object FindStaticResource(string key)
            {
                // When parentValues is null the search goes straight to the application resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        var element = parent as VisualElement;
                        object value;
                        // Entries that are not VisualElements are skipped, and the first match
                        // wins, so earlier entries shadow later ones and the application.
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        {
                            return value;
                        }
                    }
                }

                object appValue;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
                {
                    return appValue;
                }

                // A missing key fails while the cell is being built instead of leaving the font
                // unset.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}

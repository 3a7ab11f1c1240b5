/*
 * Builds the list cell for one medicine timing in code: a three-column row with a bound time
 * label, a separator and a localized skip label (both hidden), above a thin gray rule. Font names
 * come from FindResource, which searches each parent element's resources in array order and then
 * the application's. Each call to LoadDataTemplate creates a new cell with its own view tree and
 * name scope.
 */
using ZenbeNo.TranslateLanguage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.XAML
{
    public partial class MedicineScheduleView
    {
        private sealed partial class TimingItemTemplate
        {
            /// <summary>
            /// Elements searched first by FindResource, in array order. When null, only application
            /// resources are checked.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();
                var nameScope = new NameScope();
                // Each cell gets its own scope, so the "box_view" name registered below resolves
                // inside this cell only and does not clash across rows.
                NameScope.SetNameScope(viewCell, nameScope);

                var stackLayout = new StackLayout
                {
                    Padding = new Thickness(0.0, 10.0, 0.0, 0.0)
                };

                var grid = new Grid
                {
                    Margin = new Thickness(5.0, 0.0, 5.0, 0.0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The two star columns split the width left after the fixed 7-unit separator
                // column equally, so the time and skip labels get equal halves.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var timeLabel = new Label
                {
                    TextColor = Color.FromRgb(87, 128, 209),
                    FontFamily = (string) FindResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0)
                };
                // The time text is the only binding in the cell and reads TimeFormat from the
                // row's BindingContext.
                timeLabel.SetBinding(Label.TextProperty, "TimeFormat");
                Grid.SetRow(timeLabel, 0);
                Grid.SetColumn(timeLabel, 0);
                grid.Children.Add(timeLabel);

                var separatorLabel = new Label
                {
                    Text = "|",
                    TextColor = Color.Black,
                    FontFamily = (string) FindResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0),
                    IsVisible = false
                };
                Grid.SetRow(separatorLabel, 0);
                Grid.SetColumn(separatorLabel, 1);
                grid.Children.Add(separatorLabel);

                var skipLabel = new Label
                {
                    Text = (string) new TranslateExtension { Text = "skip" }.ProvideValue(null),
                    TextColor = Color.FromRgb(87, 128, 209),
                    FontFamily = (string) FindResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0.0),
                    IsVisible = false
                };
                Grid.SetRow(skipLabel, 0);
                Grid.SetColumn(skipLabel, 2);
                grid.Children.Add(skipLabel);

                stackLayout.Children.Add(grid);

                var boxView = new BoxView
                {
                    HeightRequest = 1.0,
                    Color = Color.FromRgb(232, 232, 232)
                };
                nameScope.RegisterName("box_view", boxView);
                // StyleId is set to the registered name only when no StyleId is already present.
                if (boxView.StyleId == null)
                {
                    boxView.StyleId = "box_view";
                }
                stackLayout.Children.Add(boxView);

                viewCell.View = stackLayout;
                return viewCell;
            }

            /// <summary>
            /// Returns the first match, or null when no parent or application resource has the key.
            /// Callers cast the result to string, so a missing key gives a null FontFamily, and a
            /// non-string value throws InvalidCastException.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Parents that are not VisualElements are skipped.
                        var element = parent as VisualElement;
                        object value;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        {
                            return value;
                        }
                    }
                }

                var application = Application.Current;
                object appValue;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out appValue))
                {
                    return appValue;
                }

                return null;
            }
        }
    }
}

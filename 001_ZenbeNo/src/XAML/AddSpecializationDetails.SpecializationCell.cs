/*
 * Builds a list cell for one specialization entry, in code. A two-row grid shows a bound
 * specialization label above a bound experience label, with a one-unit grey divider under it, and
 * both sit inside a padded stack layout wrapped in a ViewCell. Font families come from
 * FindResource, which searches the parentValues elements first, then application resources, and
 * throws if neither has the key.
 */
#pragma warning disable 1591

namespace ZenbeNo.XAML {
    using System;
    using Xamarin.Forms;
    
    
    public partial class AddSpecializationDetails : ContentPage {
        private sealed partial class SpecializationItemTemplate {
            
            internal object LoadDataTemplate() {
                Grid grid = new Grid {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Two auto-height rows stack the labels, and the single star column lets both span
                // the full cell width.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Label specializationLabel = new Label();
                // The text binds to the cell's binding context through this property path, so it
                // shows only once a context is set.
                specializationLabel.SetBinding(Label.TextProperty, "DoctorSpeialization");
                Grid.SetColumn(specializationLabel, 0);
                Grid.SetRow(specializationLabel, 0);
                // A missing "Name" key makes FindResource throw, and a non-string resource fails
                // the cast, so the template cannot be created rather than falling back to a
                // default font.
                specializationLabel.FontFamily = (string)FindResource("Name");
                specializationLabel.TextColor = Color.FromHex("#3F5E9B");
                specializationLabel.VerticalTextAlignment = TextAlignment.Center;
                specializationLabel.Margin = new Thickness(5, 0, 5, 0);
                specializationLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(specializationLabel);

                Label experienceLabel = new Label();
                experienceLabel.SetBinding(Label.TextProperty, "Experience");
                experienceLabel.VerticalTextAlignment = TextAlignment.Center;
                Grid.SetColumn(experienceLabel, 0);
                experienceLabel.FontFamily = (string)FindResource("Normal");
                Grid.SetRow(experienceLabel, 1);
                experienceLabel.TextColor = Color.FromHex("#7A7A7A");
                experienceLabel.Margin = new Thickness(5, 0, 5, 0);
                experienceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(experienceLabel);

                // A HeightRequest of 1 turns the box into a thin divider under the two labels.
                BoxView boxView = new BoxView {
                    StyleId = "box_view",
                    HeightRequest = 1d,
                    Color = Color.FromHex("#E8E8E8")
                };

                StackLayout stackLayout = new StackLayout {
                    Padding = new Thickness(0, 10, 0, 0)
                };
                stackLayout.Children.Add(grid);
                stackLayout.Children.Add(boxView);

                ViewCell viewCell = new ViewCell();
                viewCell.View = stackLayout;
                return viewCell;
            }

            /// <summary>
            /// Elements in parentValues that are not a VisualElement are skipped, and the first
            /// matching element wins over later ones and over application resources.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        VisualElement element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value)) {
                            return value;
                        }
                    }
                }
                // If Application.Current or its resources are null, this step is skipped and the
                // lookup falls through to the exception.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                // This is also reached when parentValues is null and no application resource
                // matches.
                throw new InvalidOperationException("StaticResource not found for key " + key);
            }
        }
    }
}
#pragma warning restore 1591

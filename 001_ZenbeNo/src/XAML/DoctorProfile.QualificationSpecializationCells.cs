/*
 * Builds, in code, the two row templates for a doctor's qualification and specialization lists.
 * Each builder makes a one-row, two-column grid of word-wrapped black labels bound to properties
 * of the cell's binding context. It then passes the grid to a shared helper that stacks it above a
 * thin grey divider inside a ViewCell. The label font comes from a lookup that tries the page's
 * resources before the application's.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        private ViewCell CreateQualificationCell()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // A single star row fills the grid's height, so both labels share one line of the
            // cell.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Two equal star columns split the width 1:1; for example, 300 units gives 150 to the
            // qualification and 150 to the college.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var qualificationLabel = new Label
            {
                FontFamily = FindFontResource("Normal"),
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 3, 0, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // The path is resolved against the binding context the cell receives, so each row
            // shows its own item's value.
            qualificationLabel.SetBinding(Label.TextProperty, "DoctorQualification");
            Grid.SetRow(qualificationLabel, 0);
            Grid.SetColumn(qualificationLabel, 0);
            grid.Children.Add(qualificationLabel);

            var collegeLabel = new Label
            {
                FontFamily = FindFontResource("Normal"),
                TextColor = Color.Black,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            collegeLabel.SetBinding(Label.TextProperty, "College");
            Grid.SetRow(collegeLabel, 0);
            Grid.SetColumn(collegeLabel, 1);
            grid.Children.Add(collegeLabel);

            // Both builders finish through the same helper, so spacing and divider styling stay
            // identical across the two lists.
            return CreateDividedCell(grid);
        }

        private ViewCell CreateSpecializationCell()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Unlike the qualification layout, this one is weighted 2:1; for example, 300 units
            // gives 200 to the specialization and 100 to the experience.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var specializationLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = FindFontResource("Normal"),
                TextColor = Color.Black,
                Margin = new Thickness(5, 3, 3, 3),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            specializationLabel.SetBinding(Label.TextProperty, "DoctorSpeialization");
            Grid.SetRow(specializationLabel, 0);
            Grid.SetColumn(specializationLabel, 0);
            grid.Children.Add(specializationLabel);

            var experienceLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontFamily = FindFontResource("Normal"),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            experienceLabel.SetBinding(Label.TextProperty, "Experience");
            Grid.SetRow(experienceLabel, 0);
            Grid.SetColumn(experienceLabel, 1);
            grid.Children.Add(experienceLabel);

            return CreateDividedCell(grid);
        }

        /// <summary>
        /// Each call creates a fresh divider and stack, so no view instance is shared between
        /// cells.
        /// </summary>
        private static ViewCell CreateDividedCell(Grid grid)
        {
            var boxView = new BoxView
            {
                StyleId = "box_view",
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8")
            };

            // The top padding of 10 separates consecutive rows. Children stack in the order they
            // are added, so the divider sits below the grid.
            var layout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0)
            };
            layout.Children.Add(grid);
            layout.Children.Add(boxView);

            return new ViewCell { View = layout };
        }

        /// <summary>
        /// Page-level resources win over application-level ones with the same key because they are
        /// checked first. A found value is cast to string, so a non-string resource under the key
        /// throws InvalidCastException.
        /// </summary>
        private string FindFontResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (string)value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (string)value;
            }
            // Reached when neither dictionary has the key; the label then gets a null FontFamily,
            // which means the default font.
            return null;
        }
    }
}

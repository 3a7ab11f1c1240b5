/*
 * Builds the row template for a list of a doctor's hospitals, where each row is a Xamarin.Forms
 * ViewCell. A three-column grid holds the hospital name, the days and the phone number, and the
 * location text is stacked below it. A one-unit grey line follows as a row separator. Each label's
 * text comes from a binding to a property of the row's item.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The returned template is meant to be assigned as a list's ItemTemplate, so that it
        /// renders one cell per bound item.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs each time the list needs a new cell, so every cell gets its
            // own views; the bindings resolve against the item the list sets as that cell's
            // BindingContext.
            return new DataTemplate(() =>

            {
                // Star widths split the row 12:12:11 out of 35. On a 350-unit-wide row that gives
                // columns of 120, 120 and 110 units.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(11, GridUnitType.Star)},
                    }
                };
                // Each cast requires the named application resource to be an OnPlatform<string>,
                // so the font family can differ per platform.
                var DoctorHospitalName = new Label
                {
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["Name"],
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                    TextColor = Color.FromHex("5785D1"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // The binding path is the item property name, so renaming a property on the model
                // silently blanks this label.
                DoctorHospitalName.SetBinding(Label.TextProperty, new Binding("DoctorHospitalName"));
                Grid.SetRow(DoctorHospitalName, 0);
                Grid.SetColumn(DoctorHospitalName, 0);
                grid.Children.Add(DoctorHospitalName);

                var Days = new Label
                {
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"],
                    TextColor = Color.FromHex("5785D1"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                Days.SetBinding(Label.TextProperty, new Binding("Days"));
                Grid.SetRow(Days, 0);
                Grid.SetColumn(Days, 1);
                grid.Children.Add(Days);

                var LocationName = new Label
                {
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["Phone"],
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    TextColor = Color.FromHex("5785D1"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // Despite its variable name, this label shows the item's MobNumber property.
                LocationName.SetBinding(Label.TextProperty, new Binding("MobNumber"));
                Grid.SetRow(LocationName, 0);
                // EndAndExpand on this label pushes the number toward the right edge of the last
                // column.
                Grid.SetColumn(LocationName, 2);
                grid.Children.Add(LocationName);

                // The padding is 5 on the left and right, 10 on top and 0 on the bottom, so the
                // separator sits directly under the text.
                var Street = new StackLayout()
                {
                    Padding = new Thickness(5, 10, 5, 0),
                };
                var detailsStack = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                var Location = new Label
                {
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"],
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Small"),
                    VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                };
                Location.SetBinding(Label.TextProperty, new Binding("Location"));
                // Adding the grid before Location places the name, days and number line above the
                // location text.
                detailsStack.Children.Add(grid);
                detailsStack.Children.Add(Location);

                Street.Children.Add(detailsStack);
                // A one-unit-high light grey box acts as the divider between consecutive rows.
                var BoxView = new BoxView
                {
                    StyleId = "box_view",
                    Color = Color.FromRgb(232, 232, 232),
                    HeightRequest = 1,
                };
                Street.Children.Add(BoxView);
                // The outer stack, holding the details and then the divider, becomes the cell's
                // view.
                return new ViewCell { View = Street };
            });
        }
    }
}

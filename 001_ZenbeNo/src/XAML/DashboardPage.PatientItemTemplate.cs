/*
 * Builds the row template for the dashboard's patient list. Each row is a ViewCell with a thin
 * separator above a horizontal line: name and mobile number on the left, and up to three action
 * columns on the right. All per-patient content comes from bindings against the row's item, so the
 * template itself holds no patient state. Taps on the add and archive images go to the page's
 * OnButtonClicked and OnArchiveClicked handlers. Fonts come from LookupFontResource, which prefers
 * page resources over application resources.
 */
using Xamarin.Forms;
using System.ComponentModel;
using ZenbeNo.CustomRenders;
using Plugin.Connectivity;
using PCLStorage;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The lambda inside the DataTemplate runs each time the list needs a new cell, so every
        /// row gets its own views and tap recognizers. Each of those views inherits the row item as
        /// its binding context from the ViewCell.
        /// </summary>
        DataTemplate CreatePatientItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The separator is the first child of the cell, so it draws a 1-unit line at the
                // top of every row rather than between the name and the actions.
                var separator = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = Color.FromHex("#3F5E9B"),
                    FontFamily = LookupFontResource("Name"),
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0)
                };
                // Binding paths are plain strings resolved at runtime against the row item. A
                // misspelled path does not throw; the label simply stays empty.
                nameLabel.SetBinding(Label.TextProperty, "UserName");

                var phoneLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = LookupFontResource("Phone"),
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#5780D1"),
                    Margin = new Thickness(0)
                };
                phoneLabel.SetBinding(Label.TextProperty, "MobileNumber");

                // FillAndExpand lets the name column take the leftover width, which pushes the
                // action columns to the right edge.
                var infoLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                infoLayout.Children.Add(nameLabel);
                infoLayout.Children.Add(phoneLabel);

                var rejectedImage = new Image
                {
                    StyleId = "btn_rejected",
                    Margin = new Thickness(1, 0, 4, 0),
                    HeightRequest = 25,
                    WidthRequest = 35,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Shown inside the status column, whose visibility is controlled by StatusVisible.
                rejectedImage.SetBinding(Image.SourceProperty, "ArchivedImage");

                var statusLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = LookupFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Margin = new Thickness(0)
                };
                statusLabel.SetBinding(Label.TextProperty, "ArchivedText");

                var statusLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End
                };
                // IsVisible and IsEnabled are bound to the same property, so a hidden column also
                // cannot take input.
                statusLayout.SetBinding(VisualElement.IsVisibleProperty, "StatusVisible");
                statusLayout.SetBinding(VisualElement.IsEnabledProperty, "StatusVisible");
                statusLayout.Children.Add(rejectedImage);
                statusLayout.Children.Add(statusLabel);

                var addImage = new Image
                {
                    StyleId = "btn_add",
                    Margin = new Thickness(1, 0, 4, 0),
                    HeightRequest = 25,
                    WidthRequest = 35,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(addImage, 0);
                Grid.SetColumn(addImage, 0);
                addImage.SetBinding(Image.SourceProperty, "ButtonImage");
                // The Tapped event is raised with the tapped Image as its sender, and that Image
                // carries the row's item as its BindingContext.
                var addTap = new TapGestureRecognizer();
                addTap.Tapped += OnButtonClicked;
                addImage.GestureRecognizers.Add(addTap);

                var buttonLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = LookupFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Margin = new Thickness(0)
                };
                buttonLabel.SetBinding(Label.TextProperty, "ButtonText");

                var buttonLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End
                };
                // The path must match the item's property exactly, including the lowercase "v",
                // because binding paths are case-sensitive.
                buttonLayout.SetBinding(VisualElement.IsVisibleProperty, "Buttonvisible");
                buttonLayout.SetBinding(VisualElement.IsEnabledProperty, "Buttonvisible");
                buttonLayout.Children.Add(addImage);
                buttonLayout.Children.Add(buttonLabel);

                var archiveImage = new Image
                {
                    StyleId = "btn_archive",
                    Margin = new Thickness(1, 0, 0, 0),
                    HeightRequest = 25,
                    WidthRequest = 35,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(archiveImage, 0);
                Grid.SetColumn(archiveImage, 1);
                archiveImage.SetBinding(Image.SourceProperty, "ArchiveImage");
                var archiveTap = new TapGestureRecognizer();
                archiveTap.Tapped += OnArchiveClicked;
                archiveImage.GestureRecognizers.Add(archiveTap);

                // Unlike the other captions, this text is fixed rather than bound, so it reads
                // "Archive" on every row.
                var archiveLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Archive",
                    FontFamily = LookupFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Margin = new Thickness(0)
                };

                var archiveLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End
                };
                // Archive visibility uses its own property, so a row can show the add column, the
                // archive column, both or neither, independently.
                archiveLayout.SetBinding(VisualElement.IsVisibleProperty, "PatientStatusvisible");
                archiveLayout.SetBinding(VisualElement.IsEnabledProperty, "PatientStatusvisible");
                archiveLayout.Children.Add(archiveImage);
                archiveLayout.Children.Add(archiveLabel);

                // Children are laid out left to right in insertion order: status, then add, then
                // archive. A hidden column takes no space, so the visible ones close up toward the
                // right.
                var actionsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                actionsLayout.Children.Add(statusLayout);
                actionsLayout.Children.Add(buttonLayout);
                actionsLayout.Children.Add(archiveLayout);

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                rowLayout.Children.Add(infoLayout);
                rowLayout.Children.Add(actionsLayout);

                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                contentLayout.Children.Add(rowLayout);

                // The padding is 5 units on the left and 10 at the bottom, which separates
                // consecutive rows below the line drawn by the separator.
                var cellLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(5, 0, 0, 10)
                };
                cellLayout.Children.Add(separator);
                cellLayout.Children.Add(contentLayout);

                // The cell owns the whole view tree built above, and the list recycles or discards
                // it as a unit.
                return new ViewCell { View = cellLayout };
            });
        }

        /// <summary>
        /// Resolves a font family name by key. For example, if "Name" is defined in the page's
        /// Resources, that value wins; otherwise the application-wide entry is used. A key found in
        /// neither dictionary makes the application indexer throw. A found value that is not a
        /// string makes the cast throw.
        /// </summary>
        string LookupFontResource(string key)
        {
            object value;
            // The null check lets lookup fall through to the application dictionary when the page
            // has no resource dictionary. Both branches cast the found value to string.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (string)value;
            return (string)Application.Current.Resources[key];
        }
    }
}

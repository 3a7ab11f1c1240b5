/*
 * Builds, in code, the visual cell that shows one patient in a search result list, with the
 * patient's name and mobile number on the left and add and reject actions on the right.
 * LoadDataTemplate creates a new tree of layouts, labels and images on each call and binds them by
 * property name to whatever object becomes the cell's BindingContext. Taps on the two action
 * images go to the OnAddClicked and OnRejectClicked handlers on root. Font families are resolved
 * through FindFontFamily, which prefers root's resources over the application-wide ones.
 */
using System.ComponentModel;
using System.Net.Http;
using ZenbeNo.TranslateLanguage;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage,INotifyPropertyChanged
    {
        private sealed partial class SearchPatientItemTemplate
        {
            /// <summary>
            /// Returns a ViewCell typed as object. Because every control and gesture recognizer is
            /// created inside the call, each row gets its own instances and no state is shared
            /// between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();

                // The 10 unit top padding spaces consecutive rows apart; the separator line added
                // at the end sits below the content.
                var rootLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };

                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                var nameMobilelayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // Two-column grid for the row: column 0 is star-sized and takes the remaining
                // width for the name block, and column 1 is Auto-sized so the buttons keep their
                // natural width at the right edge.
                var frameName = new Grid()
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };


                frameName.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

                frameName.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                frameName.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

                // The inner grid stacks the name and phone labels in two Auto rows of a single
                // Auto column inside column 0 of frameName.
                var nameGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                nameGrid.SetValue(Grid.RowProperty, 0);
                nameGrid.SetValue(Grid.ColumnProperty, 0);
                nameGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                nameGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

                var textNameLabel = new Label
                {
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),

                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = FindFontFamily("Name"),
                    VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    TextColor = Color.FromRgba(63, 94, 155, 255),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // Bindings use the property name as a string, so renaming UserName on the bound
                // item breaks the binding without any compile error; the label then shows no text.
                textNameLabel.SetBinding(Label.TextProperty, "UserName");
                textNameLabel.SetValue(Grid.ColumnProperty, 0);
                textNameLabel.SetValue(Grid.RowProperty, 0);
                nameGrid.Children.Add(textNameLabel);
                // The phone label uses a smaller font and a lighter blue than the name. Its top
                // margin of -4 pulls it up against the name line.
                var textMobilephoneLabel = new Label
                {
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),

                    FontSize =
                        (double)
                            new FontSizeConverter().ConvertFromInvariantString("Small"),
                    VerticalOptions = LayoutOptions.Center,

                    FontFamily = FindFontFamily("Phone"),
                    VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    TextColor = Color.FromRgba(87, 128, 209, 255),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0, -4, 1, 0)
                };
                textMobilephoneLabel.SetBinding(Label.TextProperty, "MobileNumber");
                textMobilephoneLabel.SetValue(Grid.ColumnProperty, 0);
                textMobilephoneLabel.SetValue(Grid.RowProperty, 1);
                nameGrid.Children.Add(textMobilephoneLabel);
                frameName.Children.Add(nameGrid);


                #region -----------Add Button----------------
                // Holds the add and reject blocks side by side. EndAndExpand pushes them to the
                // right inside the Auto column.
                var addbtnLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                addbtnLayout.SetValue(Grid.RowProperty, 0);
                addbtnLayout.SetValue(Grid.ColumnProperty, 1);

                var buttonlayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End,

                };

                buttonlayout.SetValue(Grid.RowProperty, 0);
                buttonlayout.SetValue(Grid.ColumnProperty, 0);
                // IsVisible and IsEnabled share one source, so when Buttonvisible is false the add
                // block is both hidden and unable to take taps. The same pattern is used for the
                // reject block with Rejectvisible.
                buttonlayout.SetBinding(IsVisibleProperty, "Buttonvisible");
                buttonlayout.SetBinding(IsEnabledProperty, "Buttonvisible");

                var Addbtn = new Image
                {
                    Margin = new Thickness(1, 0, 0, 0),
                    HeightRequest = 35,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    StyleId = "btn_addi"
                };


                // The image source is bound, so the bound item decides which icon appears; nothing
                // is shown if ButtonImage is null.
                Addbtn.SetBinding(Image.SourceProperty, "ButtonImage");
                var addTapGesture = new TapGestureRecognizer();
                // The handler lives on root and receives the tapped Image as sender. That Image's
                // BindingContext is the item for this row, which is how a single handler can serve
                // every row.
                addTapGesture.Tapped += root.OnAddClicked;
                Addbtn.GestureRecognizers.Add(addTapGesture);


                buttonlayout.Children.Add(Addbtn);
                var textAddLabel = new Label
                {
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Micro"),
                    FontFamily = FindFontFamily("Normal"),
                    TextColor = Color.FromRgba(122, 122, 122, 255),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // The caption under the icon also comes from the item, so the item controls both
                // the text and the icon of the button.
                textAddLabel.SetBinding(Label.TextProperty, "ButtonText");
                buttonlayout.Children.Add(textAddLabel);
                addbtnLayout.Children.Add(buttonlayout);


                #endregion

                #region ------------Reject Button--------------

                // The reject block mirrors the add block: an image above a small grey caption,
                // stacked vertically.
                var Rejctbtnlayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.End,

                };

                Rejctbtnlayout.SetValue(Grid.RowProperty, 0);
                Rejctbtnlayout.SetValue(Grid.ColumnProperty, 1);

                Rejctbtnlayout.SetBinding(IsVisibleProperty, "Rejectvisible");
                Rejctbtnlayout.SetBinding(IsEnabledProperty, "Rejectvisible");
                var Rejectbtn = new Image
                {
                    Margin = new Thickness(1, 0, 0, 0),
                    HeightRequest = 35,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    StyleId = "btn_remove"

                };

                Rejectbtn.SetValue(Grid.RowProperty, 0);
                Rejectbtn.SetValue(Grid.ColumnProperty, 1);

                Rejectbtn.SetBinding(Image.SourceProperty, "RejectImage");
                var rejectTapGesture = new TapGestureRecognizer();
                // Subscribed for each new cell, like the add tap, so every reject image in the
                // list raises root.OnRejectClicked.
                rejectTapGesture.Tapped += root.OnRejectClicked;
                Rejectbtn.GestureRecognizers.Add(rejectTapGesture);
                Rejctbtnlayout.Children.Add(Rejectbtn);


                var textRejectLabel = new Label
                {
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),

                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Micro"),
                    FontFamily = FindFontFamily("Normal"),
                    TextColor = Color.FromRgba(122, 122, 122, 255),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                textRejectLabel.SetBinding(Label.TextProperty, "RejectText");
                Rejctbtnlayout.Children.Add(textRejectLabel);
                addbtnLayout.Children.Add(Rejctbtnlayout);
                #endregion


                frameName.Children.Add(addbtnLayout);


                nameMobilelayout.Children.Add(frameName);

                headerLayout.Children.Add(nameMobilelayout);

                rootLayout.Children.Add(headerLayout);

                // A one unit high light grey BoxView at the bottom of rootLayout draws the
                // separator between rows.
                var horzLine = new BoxView
                {
                    HeightRequest = 1,
                    Color = Color.FromRgba(232, 232, 232, 255),
                    StyleId = "box_view"
                };
                rootLayout.Children.Add(horzLine);

                // Wrapping the finished tree in the ViewCell is the last step, after all children
                // are attached, and the cell is what the caller receives.
                viewCell.View = rootLayout;
                return viewCell;


            }

            /// <summary>
            /// Resolves a resource key to a font family name by looking first in root's resources
            /// and then in the application's. For example, "Name" defined in both places takes
            /// root's value.
            /// </summary>
            private string FindFontFamily(string key)
            {
                object value;
                // The null check keeps a page with no Resources dictionary from failing and lets
                // the lookup fall through to the application resources.
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                    return (string)value;
                // Unlike TryGetValue, the indexer throws when the key is absent from the
                // application resources. The cast also throws if the stored value is not a string.
                return (string)Application.Current.Resources[key];
            }
        }
    }
}

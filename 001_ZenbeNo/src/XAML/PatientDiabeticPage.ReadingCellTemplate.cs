/*
 * Builds in code the list cell that shows one diabetic reading: a centred date, a fasting row, a
 * postprandial row and a comment row, then a thin divider. CreateDiabeticReadingCell assembles the
 * cell and calls CreateReadingGrid twice with different binding paths, so both reading rows share
 * one layout of caption, colon, value and a coloured result box. Label texts and the result boxes'
 * backgrounds are bindings resolved against whatever item becomes the cell's binding context.
 * Captions are localised through the translate markup extension, and fonts come from resources,
 * with page resources checked before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.TranslateLanguage;


namespace ZenbeNo.XAML
{
    public partial class PatientDiabeticPage : ContentPage
    {
        /// <summary>
        /// Used for the bound values in every row, and also as the fasting result's text colour.
        /// </summary>
        private static readonly Color ValueColor = Color.FromHex("#5780D1");
        private static readonly Color DividerColor = Color.FromHex("#E8E8E8");

        /// <summary>
        /// Each call creates a fresh view tree, so no view is shared between cells.
        /// </summary>
        private ViewCell CreateDiabeticReadingCell()
        {
            var dateLabel = new Label
            {
                Margin = new Thickness(1),
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 47,
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            dateLabel.SetBinding(Label.TextProperty, "DateFormat");

            var dateStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            dateStack.Children.Add(dateLabel);

            // Fasting result text uses ValueColor and is vertically centred.
            var fastingGrid = CreateReadingGrid(
                "lbl_fasting", "fasting",
                "lbl_fastingvalue", "FastingReading",
                "st_fastingresult", "ColorCodes",
                "lbl_fastingresult", "Level",
                ValueColor, LayoutOptions.Center);

            // Postprandial result text is black and sits at the top of its box.
            var postprandialGrid = CreateReadingGrid(
                "lbl_postprandial", "postprandial",
                "lbl_postprandialvalue", "PPReading",
                "st_postprandialresult", "PPColorCodes",
                "lbl_postprandialresult", "PPLevel",
                Color.Black, LayoutOptions.Start);

            // Uses the same caption, colon and value columns as the reading grids, but the value
            // column is two stars wide. It therefore takes the width that the reading grids split
            // between value and result. With 307 units of width, the 7-unit colon column leaves
            // 300: a reading grid gets 100, 100 and 100, while the comment grid gets 100 for the
            // caption and 200 for the comment.
            var commentGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            commentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            commentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            commentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
            commentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var commentCaption = new Label
            {
                Text = Translate("comment"),
                Margin = new Thickness(0, 3, 1, 3),
                MinimumHeightRequest = 70,
                FontFamily = GetNormalFont(),
                TextColor = Color.Black,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(commentCaption, 0);
            Grid.SetColumn(commentCaption, 0);
            commentGrid.Children.Add(commentCaption);

            // The separator places itself in row 0, column 1.
            commentGrid.Children.Add(CreateSeparatorLabel());

            var commentValue = new Label
            {
                Margin = new Thickness(0, 3, 3, 3),
                TextColor = ValueColor,
                FontFamily = GetNormalFont(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            commentValue.SetBinding(Label.TextProperty, "Comments");
            Grid.SetRow(commentValue, 0);
            Grid.SetColumn(commentValue, 2);
            commentGrid.Children.Add(commentValue);

            var contentStack = new StackLayout { Orientation = StackOrientation.Vertical };
            contentStack.Children.Add(dateStack);
            contentStack.Children.Add(fastingGrid);
            contentStack.Children.Add(postprandialGrid);
            contentStack.Children.Add(commentGrid);

            var divider = new BoxView
            {
                StyleId = "box_view",
                HeightRequest = 1,
                Color = DividerColor
            };

            // The top padding of 10 and the divider at the bottom separate consecutive cells.
            var rootStack = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rootStack.Children.Add(contentStack);
            rootStack.Children.Add(divider);

            return new ViewCell { View = rootStack };
        }

        /// <summary>
        /// The name parameters become StyleIds, the path parameters become binding paths on the
        /// cell's context, and captionKey is the translation key. The caller chooses resultColor
        /// and resultVerticalOptions for the result label.
        /// </summary>
        private Grid CreateReadingGrid(string captionName, string captionKey,
            string valueName, string valuePath,
            string resultStackName, string colorPath,
            string resultName, string levelPath,
            Color resultColor, LayoutOptions resultVerticalOptions)
        {
            var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // A fixed 7-unit column that holds the colon separator, between star columns that
            // share the remaining width equally.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var caption = new Label
            {
                StyleId = captionName,
                Margin = new Thickness(0, 3, 1, 3),
                MinimumHeightRequest = 70,
                LineBreakMode = LineBreakMode.WordWrap,
                FontFamily = GetNormalFont(),
                Text = Translate(captionKey),
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(caption, 0);
            Grid.SetColumn(caption, 0);
            grid.Children.Add(caption);

            grid.Children.Add(CreateSeparatorLabel());

            var value = new Label
            {
                StyleId = valueName,
                Margin = new Thickness(0, 3, 3, 3),
                TextColor = ValueColor,
                FontFamily = GetNormalFont(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            value.SetBinding(Label.TextProperty, valuePath);
            Grid.SetRow(value, 0);
            Grid.SetColumn(value, 2);
            grid.Children.Add(value);

            // The result label sits inside this stack so that the bound background colour fills
            // the whole result column.
            var resultStack = new StackLayout
            {
                StyleId = resultStackName,
                Orientation = StackOrientation.Vertical
            };
            // The value found at colorPath on the binding context sets the stack's
            // BackgroundColor, so the level's colour code tints the result box.
            resultStack.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
            Grid.SetRow(resultStack, 0);
            Grid.SetColumn(resultStack, 3);

            var result = new Label
            {
                StyleId = resultName,
                Margin = new Thickness(3, 3, 3, 3),
                TextColor = resultColor,
                FontFamily = GetNormalFont(),
                MinimumHeightRequest = 50,
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = resultVerticalOptions
            };
            result.SetBinding(Label.TextProperty, levelPath);
            Grid.SetRow(result, 0);
            Grid.SetColumn(result, 3);
            resultStack.Children.Add(result);

            grid.Children.Add(resultStack);
            return grid;
        }

        /// <summary>
        /// Builds a new label on each call because a view can have only one parent. The caller only
        /// has to add it to a grid.
        /// </summary>
        private static Label CreateSeparatorLabel()
        {
            var separator = new Label
            {
                Text = ":",
                Margin = new Thickness(1),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);
            return separator;
        }

        private static string Translate(string key)
        {
            // Creates the same extension that XAML uses and calls ProvideValue directly without a
            // service provider, casting its result to string.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Returns the "Normal" font from page resources first, then from application resources. It
        /// returns null when neither holds the key, and a null FontFamily leaves the platform
        /// default font in place.
        /// </summary>
        private string GetNormalFont()
        {
            object font;
            if (Resources != null && Resources.TryGetValue("Normal", out font))
            {
                // The cast throws if the "Normal" resource is not a string.
                return (string)font;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue("Normal", out font))
            {
                return (string)font;
            }
            return null;
        }
    }
}

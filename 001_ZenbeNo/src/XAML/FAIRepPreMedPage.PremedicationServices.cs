/*
 * Builds the pre-medication service list for the page and makes its switches act as a single
 * choice. CreatePreMedTemplate builds each row as a ViewCell holding a StackLayout, a Grid, and
 * then a Switch, and wires every Switch's Toggled event to OnPreToggleClicked. When a switch
 * changes, the handler swaps the one selected entry into observableCollectionLP and resets every
 * sibling switch. The isUpdatingToggles flag is shared state that stops the handler's own switch
 * changes from running it again. GetFontResource supplies the row fonts from the page or
 * application resources.
 */
namespace ZenbeNo.XAML
{
    using System;
    using System.ComponentModel;

    using Xamarin.Forms;
    using Model;
    using CustomRenders;
    using ZenbeNo.TranslateLanguage;
    using Helpers;
    using Constants;
    using System.Linq;
    using ZenbeNo.Behaviors;

    /// <summary>
    /// Page listing the pre-medication service entries.
    /// </summary>
    public partial class FAIRepPreMedPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The observable collection lp.
        /// </summary>
        private VelvaTorObservablePreMedCollection observableCollectionLP;

        /// <summary>
        /// Gets TranslatorFactory.Instance Translato.
        /// </summary>
        /// <value>
        /// The Translator.
        /// </value>
        public TranslateExtension Translate { get; } = TranslatorFactory.Instance.Translator;

        /// <summary>
        /// The sum.
        /// </summary>
        int sum;

        /// <summary>
        /// Whether the switches are being updated by the toggle handler.
        /// </summary>
        private bool isUpdatingToggles;

        /// <summary>
        /// Keeps at most one entry selected. For example, with three rows where the second is
        /// toggled on, the collection ends up holding only a copy of the second entry. The first
        /// and third switches are turned off and disabled, and the second is left on and enabled.
        /// </summary>
        private void OnPreToggleClicked(object sender, ToggledEventArgs e)
        {
            // Setting IsToggled below raises Toggled again, so this guard stops those nested calls
            // from clearing and rebuilding the collection.
            if (this.isUpdatingToggles)
            {
                return;
            }

            var _sender = sender as Switch;
            // Climbs from the Switch to the Grid, then to the content StackLayout, then to the
            // ViewCell, which is the nesting CreatePreMedTemplate builds.
            var _p = _sender.Parent.Parent.Parent as ViewCell;
            var _fr = _sender.BindingContext as VelvaTorMiscInfo.RepPremedFAIServiceLists;

            // The selection is cleared first, so the Count check below always passes and only the
            // switch state decides whether an entry is added.
            this.observableCollectionLP.Clear();

            if (_sender.IsToggled && this.observableCollectionLP.Count < 1)
            {
                // A copy of the bound entry is stored with IsChecked and IsEnabled forced on, so
                // the collection holds the entry as selected.
                var _fc = new VelvaTorMiscInfo.RepPremedFAIServiceLists
                {
                    PremedFAIID = _fr.PremedFAIID,
                    ServiceID = _fr.ServiceID,
                    StaffID = _fr.StaffID,
                    Url = _fr.Url,
                    PremedFAISeqId = _fr.PremedFAISeqId,
                    ServiceName = _fr.ServiceName,
                    Name = _fr.Name,
                    Details = _fr.Details,
                    DateFormat = _fr.DateFormat,
                    IsChecked = true,
                    IsEnabled = true,
                };

                this.observableCollectionLP.InitializeWithLP(_fc);
            }

            // The flag is raised before any switch changes so that each Toggled event fired by the
            // loop returns at the guard above.
            this.isUpdatingToggles = true;
            // Expects the cell's parent to be a StackLayout whose children are StackLayouts that
            // hold each row's Grid.
            var _layout = _p.Parent as StackLayout;
            foreach (var _o in _layout.Children)
            {
                var _zoo = _o as StackLayout;
                foreach (var _b in _zoo.Children)
                {
                    var _cc = _b as Grid;
                    // Skips children that are not Grids, such as the separator BoxView.
                    if (_cc == null)
                    {
                        continue;
                    }

                    foreach (var _d in _cc.Children)
                    {
                        if (_d is Switch)
                        {
                            var _i = _d as Switch;
                            // Sibling switches stay disabled, so further choices go only through
                            // the switch that stays enabled.
                            _i.IsEnabled = false;
                            _i.IsToggled = false;
                        }
                    }
                }
            }

            // The sender is restored last, so it ends enabled and on whichever way the user
            // flipped it.
            _sender.IsEnabled = true;
            _sender.IsToggled = true;
            this.isUpdatingToggles = false;
        }

        /// <summary>
        /// Creates the template of a pre-medication service entry.
        /// </summary>
        /// <returns>The data template.</returns>
        private DataTemplate CreatePreMedTemplate()
        {
            // The factory runs once per row, so each row gets its own controls and its own Toggled
            // subscription.
            return new DataTemplate(() =>
            {
                var _name = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = this.GetFontResource("Name"),
                    TextColor = Color.FromHex("#3F5E9B"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                };
                _name.SetBinding(Label.TextProperty, "DoctorFullName");

                var _date = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = this.GetFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                };
                _date.SetBinding(Label.TextProperty, "DateFormat");

                var _details = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#7A7A7A"),
                    FontFamily = this.GetFontResource("Normal"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(0),
                };
                _details.SetBinding(Label.TextProperty, "Details");

                var _texts = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // The text stack sits in the star-width column and the switch in the auto column,
                // so long text is given the room the switch does not take.
                Grid.SetRow(_texts, 0);
                Grid.SetColumn(_texts, 0);
                _texts.Children.Add(_name);
                _texts.Children.Add(_date);
                _texts.Children.Add(_details);

                var _switch = new Switch
                {
                    HeightRequest = 55,
                    WidthRequest = 150,
                    Margin = new Thickness(2, 3, 1, 3),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // The IsChecked and IsEnabled bindings let the copied entry's forced values show
                // through when the list is rebound.
                _switch.SetBinding(Switch.IsToggledProperty, "IsChecked");
                _switch.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
                Grid.SetRow(_switch, 0);
                Grid.SetColumn(_switch, 1);
                _switch.Toggled += this.OnPreToggleClicked;

                var _grid = new Grid
                {
                    Margin = new Thickness(5, 0, 5, 0),
                };
                _grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                _grid.Children.Add(_texts);
                _grid.Children.Add(_switch);

                // Draws a one-unit line under each row as a separator.
                var _boxView = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8"),
                };

                var _content = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0),
                };
                _content.Children.Add(_grid);
                _content.Children.Add(_boxView);

                return new ViewCell { View = _content };
            });
        }

        /// <summary>
        /// Gets the font family stored under the given resource key.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <returns>The font family, or null when not found.</returns>
        private string GetFontResource(string key)
        {
            object _value;
            // Page resources are searched before application resources, so a key defined on the
            // page overrides the app-wide one.
            if (this.Resources != null && this.Resources.TryGetValue(key, out _value))
            {
                // A value that is not a string yields null here, and the application resources are
                // then not searched.
                return _value as string;
            }

            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out _value))
            {
                return _value as string;
            }

            // When the key is not found anywhere, null leaves the label with its default font.
            return null;
        }
    }
}

/*
 * Builds a page for picking a date range and switching medicine entries on or off, with the header
 * and a label localized to the device culture. The constructor sets the localized text and hooks
 * the start date picker to OnDateSelected, which mirrors the chosen date into timeLabel.
 * LoadContent reapplies the localized text and keeps the end date at least one day after the start
 * date. CreateMedicineCell builds each list row in code, wiring its switch to OnMedToggleClicked.
 * That handler needs the "box_view" name the cell registers, and it shifts the shared MedListgrid
 * for any row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.ComponentModel;
using System.Threading.Tasks;
using ZenbeNo.CustomControl;
using ZenbeNo.ViewModels;
using ZenbeNo.Models;
using ZenbeNo.DependencyInterface;
using FreshMvvm;
using ZenbeNo.Services;
using ZenbeNo.TranslateLanguage;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Analytics.Forms.Plugin.Abstractions;
using Analytics.Forms.Plugin;
using Microsoft.AppCenter.Analytics;
using ZenbeNo.ViewModels.ModelPopUp;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FAIRepPreMedPage : ContentPage, INotifyPropertyChanged
    {
        #region "Variable"
        /// <summary>
        /// Created empty in the constructor.
        /// </summary>
        List<HealthIssueModel> _med_item;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        public FAIRepPreMedPage()
        {
            InitializeComponent();

            #region "Page properties"
            // The culture comes from the BaseViewModel resolved through FreshIOC, so the title and
            // label follow the device language; LoadContent repeats these two assignments.
            CultureInfo cul = FreshIOC.Container.Resolve<BaseViewModel>().getDeviceCulture();//Language
            SfHeaderName.Title = Utilz.DisplayString((int)Utilz.Category.SHARE, cul);
            ktvRecordLbl.Text = Utilz.DisplayString((int)Utilz.Category.ALL_SAVE, cul);
#endregion
            // Only the start picker is hooked here, so changing timeTo never updates timeLabel.
            timeFrom.DateSelected += (s, e) => OnDateSelected(s, e);
            _med_item = new List<HealthIssueModel>();
        }

        private async Task LoadContent()
        {
            #region "Page language"

            CultureInfo cul = FreshIOC.Container.Resolve<BaseViewModel>().getDeviceCulture();//Language
            SfHeaderName.Title = Utilz.DisplayString((int)Utilz.Category.SHARE, cul);
            ktvRecordLbl.Text = Utilz.DisplayString((int)Utilz.Category.ALL_SAVE, cul);
            #endregion

            // Keeps the end strictly after the start: from 5 March and to 5 March (Compare returns
            // 0) moves to to 6 March; from 7 March and to 6 March also gives 6 March+1 = 8 March.
            if (DateTime.Compare((DateTime)timeFrom.Date, (DateTime)timeTo.Date) >= 0)
            {
                timeTo.Date = timeFrom.Date.AddDays(1);
            }
        }
        /// <summary>
        /// Only logs the current stack trace; the default back navigation still decides the result.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Call stack.
            System.Diagnostics.Debug.WriteLine("TimeSelFoodPopupPage call stack: " + Environment.StackTrace);

            // Perform normal back routine.
            return base.OnBackButtonPressed();
        }

        public void OnMedToggleClicked(object sender, EventArgs e)
        {
            
            
            // Resolves through the name scope set on the row's ViewCell in CreateMedicineCell, so
            // each switch finds the separator of its own row.
            BoxView box = (BoxView)((Element)sender).FindByName("box_view");
            Switch s = (Switch)sender;
            if (s.IsToggled)
            {
                // MedListgrid is one grid shared by all rows, so the last row toggled sets this
                // 35-unit offset for the whole list.
                MedListgrid.TranslationY = 35;
                box.IsVisible = true;
            }
            else {
                MedListgrid.TranslationY = 0;
                box.IsVisible = false;
                
            }
        }

        public DateTime TimeToDateTime(TimeSpan value)
        {
            // Treats the span as ticks since 1 January of year 1, so 2 h 30 min becomes 01/01/0001
            // 02:30:00; a negative span makes the DateTime constructor throw.
            return new DateTime(value.Ticks);
        }
        

        void OnDateSelected(object sender, DateChangedEventArgs e)
        {
            DateTime newDate = e.NewDate;
            // Compares the long date text, not the DateTime values, so two values on the same day
            // with different times count as unchanged and leave timeLabel alone.
            if (string.Compare(((DateTime)e.OldDate).ToLongDateString(), ((DateTime)newDate).ToLongDateString()) != 0)
            {
                timeLabel.Text = String.Format("{0}", newDate.ToLongDateString());
                Debug.WriteLine(string.Format("Date changed, new time is {0}", newDate));
            }
        }

        #region "Medicine item template"
        /// <summary>
        /// Each row is a grid whose middle column stacks three labels bound to MedicineName, Values
        /// and MedDates, with a switch bound to ischeck and IsEnabled on the right and a thin
        /// separator underneath.
        /// </summary>
        private ViewCell CreateMedicineCell()
        {
            var nameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = GetFontResource("Name"),
                TextColor = Color.FromHex("#3F5E9B"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            nameLabel.SetBinding(Label.TextProperty, "MedicineName");

            var valuesLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = GetFontResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            valuesLabel.SetBinding(Label.TextProperty, "Values");

            var datesLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#7A7A7A"),
                FontFamily = GetFontResource("Normal"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0)
            };
            datesLabel.SetBinding(Label.TextProperty, "MedDates");

            var textStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(textStack, 0);
            Grid.SetColumn(textStack, 1);
            textStack.Children.Add(nameLabel);
            textStack.Children.Add(valuesLabel);
            textStack.Children.Add(datesLabel);

            var medSwitch = new Switch
            {
                HeightRequest = 55,
                WidthRequest = 150,
                Margin = new Thickness(2, 3, 1, 3),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // When the binding sets IsToggled, Toggled is raised as well, so OnMedToggleClicked
            // can run for rows whose ischeck is true as soon as the binding context is applied.
            medSwitch.SetBinding(Switch.IsToggledProperty, "ischeck");
            medSwitch.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            Grid.SetRow(medSwitch, 0);
            Grid.SetColumn(medSwitch, 2);
            medSwitch.Toggled += OnMedToggleClicked;

            var itemGrid = new Grid
            {
                Margin = new Thickness(5, 0, 5, 0)
            };
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Column 0 gets no child, so this Auto column takes no width and the text sits at the
            // left edge.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            itemGrid.Children.Add(textStack);
            itemGrid.Children.Add(medSwitch);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Color = Color.FromHex("#E8E8E8"),
                StyleId = "box_view"
            };

            var container = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0)
            };
            container.Children.Add(itemGrid);
            container.Children.Add(separator);

            var cell = new ViewCell { View = container };
            // Giving every cell its own scope lets each row register the same "box_view" name
            // without clashing with other rows.
            var scope = new NameScope();
            NameScope.SetNameScope(cell, scope);
            ((INameScope)scope).RegisterName("box_view", separator);
            return cell;
        }

        /// <summary>
        /// Page resources win over application resources. A key found on the page whose value is
        /// not a string returns null without checking the application, and a key missing in both
        /// also gives null, so the label keeps its default font.
        /// </summary>
        private string GetFontResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as string;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as string;
            return null;
        }
        #endregion

    }
}

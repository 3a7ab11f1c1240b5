/*
 * Drives an assistant-details page: it binds the page's named XAML controls to fields, handles the
 * cancel and edit gestures, and builds the row template for the assistant list. Two static values
 * are shared state across page instances. AssId picks which assistant record DoctorinfoDBServices
 * loads. IsNavigation ("Edit", "View", or anything else for adding) decides what cancel does.
 * Cancel and edit both swap the add form and the view panel, re-run OnAppearing, and reload the
 * record by AssId.
 */
using Plugin.Connectivity;
using Plugin.Messaging;
using ZenbeNo.CustomRenders;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.TranslateLanguage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Plugin.CrossPlacePicker.Abstractions;
using PCLStorage;
using Newtonsoft.Json;
using Plugin.CrossPlacePicker;
using static ZenbeNo.Services.API.GetResponse;
using ZenbeNo.Services.DataBase.ResultTable;
using ZenbeNo.Services.API;


namespace ZenbeNo.XAML
{
    public partial class AddDocAssitantDetails : ContentPage
    {
        /// <summary>
        /// Static, so the value outlives any one page instance; every handler here passes it to the
        /// database service to load the assistant record.
        /// </summary>
        public static int AssId = 0;
        /// <summary>
        /// Mode string compared exactly against "Edit" and "View"; any other value, including this
        /// empty default, sends OnCancelTapped down the add-mode branches.
        /// </summary>
        public static string IsNavigation = "";
        /// <summary>
        /// Loads this page's markup and resolves each named element into its field; every handler
        /// below reads these fields, so this must run before any of them.
        /// </summary>
        private void __InitComponentRuntime() {
            // Must come first, because the name scope it builds is what the FindByName lookups
            // below search; each string has to match an x:Name in the markup exactly.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml((global::Xamarin.Forms.ContentPage)this, typeof(global::ZenbeNo.XAML.AddDocAssitantDetails));
            cnt_page = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "cnt_page");
            cnt_pagename = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ToolbarItem>(this, "cnt_pagename");
            st_main = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "st_main");
            st_addassit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "st_addassit");
            lbl_assit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_assit");
            cent_assitname = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "cent_assitname");
            lbl_phno = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_phno");
            cpic_countrycode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "cpic_countrycode");
            cent_mobile = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Entry>(this, "cent_mobile");
            lbl_cancel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_cancel");
            btn_addnew = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btn_addnew");
            st_viewassit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "st_viewassit");
            fra_assilist = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "fra_assilist");
            lbl_asslist = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_asslist");
            lv_assitantList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "lv_assitantList");
            fra_assiview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "fra_assiview");
            lbl_asstitle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_asstitle");
            btn_delte = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "btn_delte");
            view_assit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "view_assit");
            view_doton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "view_doton");
            view_assitname = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "view_assitname");
            view_phno = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "view_phno");
            view_dot = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "view_dot");
            view_conphno = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "view_conphno");
            btn_close = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btn_close");
            actIndview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView>(this, "actIndview");
            st_layer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "st_layer");
            ai_loader = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "ai_loader");
            lbl_loatext = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lbl_loatext");
        }

        private async void OnCancelTapped(object sender, EventArgs e)
        {
            // Disabled so a second tap during the awaits below cannot start another pass; the
            // branches that leave the label in use turn it back on.
            lbl_cancel.IsEnabled = false;
            // Reloads the stored record so the edit form can be compared against what is saved.
            DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
            if (IsNavigation == "Edit")
            {
                // Only the country code and the name count as unsaved changes; for example, a
                // stored name "Ann" with the entry reading "Anna" differs and triggers the prompt,
                // while a changed mobile number alone does not.
                if (SelectedCountryCodeID != DoctorAssitantListByID[0].CountryID || cent_assitname.Text != DoctorAssitantListByID[0].AssistantName.ToString())
                {
                    // DisplayAlert resolves to true when the yes button is chosen, so the edits
                    // are discarded only on confirmation.
                    if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                    {
                        // Back to view mode: the view panel is shown, the form is hidden, the
                        // toolbar is swapped, and the details for AssId are read again from the
                        // database.
                        IsNavigation = "View";
                        st_viewassit.IsVisible = true;
                        st_addassit.IsVisible = false;
                        ViewToolbar();
                        OnAppearing();
                        GetAssitantDetailsfromDB();
                        btn_delte.IsVisible = true;
                        btn_close.IsVisible = true;
                        lbl_cancel.IsVisible = false;
                        btn_addnew.IsVisible = false;
                        GetDoctorAssitantDetailsDb(AssId);
                    }
                    else
                    {
                        // Declining keeps the user in the form, so cancel must work again.
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    // Nothing changed, so the page switches to view mode without asking.
                    ViewToolbar();
                    IsNavigation = "View";
                    OnAppearing();
                    st_viewassit.IsVisible = true;
                    st_addassit.IsVisible = false;
                    GetAssitantDetailsfromDB();
                    btn_delte.IsVisible = true;
                    btn_close.IsVisible = true;
                    lbl_cancel.IsEnabled = true;
                    btn_addnew.IsVisible = false;
                    GetDoctorAssitantDetailsDb(AssId);
                }
            }
            else if (IsNavigation == "View")
            {
                // In view mode there is nothing to discard, so cancel leaves for the profile at
                // once.
                GotoProfile();
            }
            else if (cent_assitname.Text != null && cent_assitname.Text != "")
            {
                if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                {
                    GotoProfile();
                }
                else
                {
                    lbl_cancel.IsEnabled = true;
                }
            }
            else
            {
                GotoProfile();
            }
        }

        /// <summary>
        /// Switches to edit mode by showing the form with its save button and cancel label, and
        /// hiding delete, close and the view panel, then reloads the record for AssId.
        /// </summary>
        private async void OnEditClicked(object sender, EventArgs e)
        {
            IsNavigation = "Edit";
            st_addassit.IsVisible = true;
            btn_addnew.IsVisible = true;
            lbl_cancel.IsVisible = true;
            lbl_cancel.IsEnabled = true;
            // Centers the main stack vertically while the form is shown.
            st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
            btn_delte.IsVisible = false;
            btn_close.IsVisible = false;
            st_viewassit.IsVisible = false;
            OnAppearing();
            DoctorAssitantListByID = await DoctorinfoDBServices.GetDocAssitantDetailsByID(AssId);
            // The country code list is loaded only when a record exists for AssId; with zero rows
            // the form is left as it is.
            if (DoctorAssitantListByID.Count > 0)
            {
                GetCountryCodeListFromDB();
            }
        }

        /// <summary>
        /// Looks the key up in the page's own resources first and falls back to the application's
        /// resources; the stored value must be a string, since it is cast directly.
        /// </summary>
        private string GetFontResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (string)value;
            }
            return (string)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds each assistant row as a one-column grid with two auto-height rows: the name in
        /// blue on top and the mobile number in gray below. A one-unit-high divider follows the
        /// grid, and both sit in a stack with 10 units of top padding.
        /// </summary>
        private DataTemplate CreateAssistantListTemplate()
        {
            // The factory lambda runs for every cell the ListView creates, so each row gets its
            // own controls and repeats the font lookups.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = GetFontResource("Name"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.FromHex("#3F5E9B")
                };
                // Binding paths resolve against each list item, so the items need properties named
                // AssistantName and MobileNumber.
                nameLabel.SetBinding(Label.TextProperty, "AssistantName");
                grid.Children.Add(nameLabel, 0, 0);

                var mobileLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = GetFontResource("Phone"),
                    TextColor = Color.FromHex("#7A7A7A"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                mobileLabel.SetBinding(Label.TextProperty, "MobileNumber");
                grid.Children.Add(mobileLabel, 0, 1);

                // Thin light-gray line that separates one row from the next.
                var boxView = new BoxView
                {
                    StyleId = "box_view",
                    HeightRequest = 1,
                    Color = Color.FromHex("#E8E8E8")
                };

                var stack = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0)
                };
                stack.Children.Add(grid);
                stack.Children.Add(boxView);

                // The cell hosts the whole stack, so the divider scrolls with its row.
                return new ViewCell { View = stack };
            });
        }
    }
}

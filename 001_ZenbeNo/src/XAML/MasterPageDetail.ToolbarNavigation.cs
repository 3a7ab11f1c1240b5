/*
 * Builds the tablet header toolbar from a doctor profile and reloads the main screen. TabToolbarH
 * turns the profile into toolbar items that open the profile, go to the patient dashboard or log
 * out. GotoMasterPage runs only when the shared ApiConstants.DoctorDBRefresh flag is 0. It fetches
 * notifications, shows a loading overlay, loads the doctor profile, rebuilds the toolbar for the
 * device idiom, resets search and tab state, loads patients and active threads, then hides the
 * overlay. GotoProfile sets that flag to 6, so a later GotoMasterPage call does nothing until
 * something resets it to 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenbeNo.Resx;

using ZenbeNo.PCLUtils;
using Plugin.Media;
using Plugin.Media.Abstractions;

using ZenbeNo.Services.DataBase.Tables;
using Plugin.Connectivity;
using ZenbeNo.Services;
using DBServices = ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Models;

namespace ZenbeNo.XAML
{
    public partial class MasterPageDetail : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        public void TabToolbarH(doctorprofiledetails objprofile)
        {
            // Existing items are removed first, so calling this again replaces the toolbar instead
            // of adding duplicates.
            ToolbarItems.Clear();
            ToolbarItem toolbarprofile = new ToolbarItem() { Priority = 0, Order = ToolbarItemOrder.Primary };
            // These empty-text items have no icon or click handler; they only take slots between
            // the profile name and the icon items.
            ToolbarItem toolbardoctor = new ToolbarItem() { Text = "", Priority = 0, Order = ToolbarItemOrder.Primary };
            ToolbarItem toolbaradddoctor = new ToolbarItem() { Text = "", Priority = 0, Order = ToolbarItemOrder.Primary };

            ToolbarItem toolbarscheduleapp = new ToolbarItem() { Text = "", Priority = 0, Order = ToolbarItemOrder.Primary };

            ToolbarItem toolbarchatorder = new ToolbarItem() { Text = "", Priority = 0, Order = ToolbarItemOrder.Primary };

            ToolbarItem toolbarrefresh = new ToolbarItem() { Text = "", Priority = 0, Order = ToolbarItemOrder.Primary };

            ToolbarItem toolbarempty = new ToolbarItem() { Text = "", Priority = 0, Order = ToolbarItemOrder.Primary };

            ToolbarItem toolbarMessage = new ToolbarItem() { Text = "", Priority = 1, Order = ToolbarItemOrder.Primary };
            RelativeLayout rlmessage = new RelativeLayout();

            ToolbarItem toolbarBell = new ToolbarItem() { Text = "Bell", Priority = 2 };


            ToolbarItem toolbarCalendar = new ToolbarItem() { Text = "", Priority = 2 };

            ToolbarItem toolbarLogout = new ToolbarItem() { Text = "logout", Priority = 2, Order = ToolbarItemOrder.Primary };

            // Mobile platforms load icons by bare file name, while WPF and UWP need the Assets/
            // prefix; on any other platform no icons are set and the bell and logout items show
            // their text.
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                FileImageSource backpath = "default_white.png";
                FileImageSource secondbackpath = "notifybell.png";
                FileImageSource thirdbackpath = "logout_white.png";
                toolbarBell.Icon = secondbackpath;
                toolbarLogout.Icon = thirdbackpath;
                toolbarMessage.Icon = backpath;
            }
            if (Device.RuntimePlatform == Device.WPF || Device.RuntimePlatform == Device.UWP)
            {
                FileImageSource backpath = "Assets/default_white.png";
                FileImageSource secondbackpath = "Assets/notifybell.png";
                FileImageSource thirdbackpath = "Assets/logout_white.png";
                toolbarBell.Icon = secondbackpath;
                toolbarLogout.Icon = thirdbackpath;
                toolbarMessage.Icon = backpath;

            }
            toolbarMessage.Clicked += (s, e) =>
            {
                GotoPatientDashboard();
            };
            toolbarLogout.Clicked += (s, e) =>
            {
                OnLogout();
            };
            // The name is upper-cased with the current culture's casing rules.
            toolbarprofile.Text = CultureInfo.CurrentCulture.TextInfo.ToUpper(objprofile.DoctorFullName);
            // Count, a member of this page, is shown as the calendar item's text.
            toolbarCalendar.Text = Count;

            toolbarprofile.Clicked += (s, e) =>
            {
                GotoProfile();
            };

            // Items are added in this order: the profile name, then the empty items, then message,
            // logout, bell and calendar.
            ToolbarItems.Add(toolbarprofile);
            ToolbarItems.Add(toolbardoctor);
            ToolbarItems.Add(toolbaradddoctor);
            ToolbarItems.Add(toolbarscheduleapp);
            ToolbarItems.Add(toolbarchatorder);
            ToolbarItems.Add(toolbarrefresh);
            ToolbarItems.Add(toolbarempty);
            ToolbarItems.Add(toolbarMessage);
            ToolbarItems.Add(toolbarLogout);
            ToolbarItems.Add(toolbarBell);
            ToolbarItems.Add(toolbarCalendar);
        }

        public void GotoProfile()
        {
            // Setting DoctorDBRefresh to 6 means GotoMasterPage skips its reload until the flag is
            // set back to 0.
            ApiConstants.DoctorProfileRefresh = 0;
            ApiConstants.DoctorDBRefresh = 6;
            // The current modal page is popped, then the profile page is pushed without animation
            // inside a NavigationPage.
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
        }
        public async void GotoMasterPage()
        {
            // Any value other than 0 skips the whole reload, including the overlay.
            if (ApiConstants.DoctorDBRefresh == 0)
            {
                // Notifications are fetched before the loading overlay appears.
                await GetNotifyListasync();
                actIndBackground.IsVisible = true;
                st_layer.IsVisible = true;
                actInd.IsEnabled = true;
                actInd.IsVisible = true;
                actInd.IsRunning = true;
                // A value of 1 shows the initialisation text; any other value shows the
                // data-fetching text.
                if (ApiConstants.IsFirstTimeLogin == 1)
                {
                    lbl_loatext.Text = AppResources.initapp;
                }
                else
                {
                    lbl_loatext.Text = AppResources.fetchdata;
                }
                ProfileDetails = await DBServices.DoctorinfoDBServices.GetDoctorProfileDetails();
                // Only the first profile row is used; phones get the phone toolbar, every other
                // idiom the tablet one.
                if (ProfileDetails.Count > 0)
                {
                    if (Device.Idiom == TargetIdiom.Phone)
                        PhoneToolbarV(ProfileDetails[0]);
                    else
                        TabToolbarV(ProfileDetails[0]);
                }
                else
                {
                    // If the local table is empty and GetDoctorProfile returns true, the table is
                    // read again; if it is still empty, no toolbar is built.
                    if (await GetDoctorProfile())
                    {
                        ProfileDetails = await DBServices.DoctorinfoDBServices.GetDoctorProfileDetails();
                        if (ProfileDetails.Count > 0)
                        {
                            if (Device.Idiom == TargetIdiom.Phone)
                                PhoneToolbarV(ProfileDetails[0]);
                            else
                                TabToolbarV(ProfileDetails[0]);
                        }
                    }
                }

                // This resets the search: the results list is hidden, the text cleared and the
                // search icon shown again.
                lv_searchpatiList.IsVisible = false;
                ent_search.Text = "";
                imv_search.IsVisible = true;
                imv_search.IsEnabled = true;
                // Both tab sets select their active tab, coloured blue (63, 94, 155), while the
                // inactive tab is grey (122, 122, 122).
                bv_active_arch.IsVisible = true;
                bv_inactive_arch.IsVisible = false;
                bv_active.IsVisible = true;
                bv_inactive.IsVisible = false;

                btn_inactive_arch.TextColor = Color.FromRgb(122, 122, 122);
                btn_active_arch.TextColor = Color.FromRgb(63, 94, 155);
                btn_active.TextColor = Color.FromRgb(63, 94, 155);
                btn_inactive.TextColor = Color.FromRgb(122, 122, 122);
                // Patients and active threads are loaded one after the other, and the overlay
                // stays up until both finish.
                await GetPatientList();
                await GetThreadActiveListAPI();
                actIndBackground.IsVisible = false;
                st_layer.IsVisible = false;
                actInd.IsEnabled = false;
                actInd.IsVisible = false;
                actInd.IsRunning = false;
            }
        }
    }
}

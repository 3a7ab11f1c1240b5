/*
 * Switches a specialization details page between an add/edit form and a read-only view, with the
 * static IsNavigation string ("Edit", "View" or anything else) as the mode shared by both methods.
 * ShowAddSpecilaize shows the form, fills its pickers when DoctorSpecialListByID already has
 * entries, and then reloads that list for SpecID. ToCloseSpecialDetailsAddPage reloads the same
 * record and picks what cancel does from the mode. In edit mode it returns to the view, asking
 * first only when the selections differ from the stored row. In view mode it goes to the profile,
 * and in any other mode it goes there after confirming if anything was picked.
 */
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class AddSpecializationDetails : ContentPage
    {
        /// <summary>
        /// Static, so the value is shared by every instance of the page and is the key passed to
        /// each details lookup.
        /// </summary>
        public static int SpecID = 0;
        /// <summary>
        /// Static mode flag, so the mode set here outlasts any single page instance.
        /// </summary>
        public static string IsNavigation = "";
        public AddSpecializationDetails()
        {
            InitializeComponent();
            
        }

        async void ShowAddSpecilaize()
        {
            IsNavigation = "Edit";
            base.OnAppearing();
            // The pickers are filled from the list as it stood before this call, because the
            // reload for SpecID happens only at the end of the method.
            if (DoctorSpecialListByID.Count > 0)
            {
                GetSpecializationListFromDB();
                GetFromYear();
                GetToYear();
            }
            st_addspeci.IsVisible = true;
            st_viewspeci.IsVisible = false;
            st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
            btn_delte.IsVisible = false;
            btn_close.IsVisible = false;
            btn_edit.IsVisible = false;
            lbl_cancel.IsVisible = true;
            lbl_cancel.IsEnabled = true;
            btn_addnew.IsVisible = true;
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);
        }

        async void ToCloseSpecialDetailsAddPage()
        {
            // Cancel is disabled while the awaits run so it cannot fire twice, and each path where
            // the user declines re-enables it.
            lbl_cancel.IsEnabled = false;
            DoctorSpecialListByID = await DoctorinfoDBServices.GetDocSpecialiDetailsByID(SpecID);
            if (IsNavigation == "Edit")
            {
                // Reads row 0 of the reloaded list and compares the years as strings: stored
                // FromYear 2010 matches SelectedFromYear "2010", so no prompt is shown.
                if (SelectedSpecializationID == DoctorSpecialListByID[0].SpecializationID && SelectedFromYear == DoctorSpecialListByID[0].FromYear.ToString() && SelectedToYear == DoctorSpecialListByID[0].ToYear.ToString())
                {
                    // Going back to the view clears the form fields and picker titles before the
                    // details are reloaded.
                    IsNavigation = "View";
                    st_viewspeci.IsVisible = true;
                    st_addspeci.IsVisible = false;
                    cpic_special.Title = "";
                    cent_specialization.Text = "";
                    cpic_fromyear.Title = "";
                    SelectedFromYear = "";
                    cpic_toyear.Title = "";
                    SelectedToYear = "";
                    ViewToolbar();
                    base.OnAppearing();
                    st_main.VerticalOptions = LayoutOptions.FillAndExpand;
                    GetSpecializationDetailsfromDB();
                    btn_delte.IsVisible = true;
                    btn_edit.IsVisible = true;
                    btn_close.IsVisible = true;
                    lbl_cancel.IsVisible = false;
                    btn_addnew.IsVisible = false;
                }
                else
                {
                    if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                    {
                        IsNavigation = "View";
                        st_viewspeci.IsVisible = true;
                        st_addspeci.IsVisible = false;
                        cpic_special.Title = "";
                        cent_specialization.Text = "";
                        cpic_fromyear.Title = "";
                        SelectedFromYear = "";
                        cpic_toyear.Title = "";
                        SelectedToYear = "";
                        ViewToolbar();
                        base.OnAppearing();
                        st_main.VerticalOptions = LayoutOptions.FillAndExpand;
                        GetSpecializationDetailsfromDB();
                        btn_delte.IsVisible = true;
                        btn_edit.IsVisible = true;
                        btn_close.IsVisible = true;
                        lbl_cancel.IsVisible = false;
                        btn_addnew.IsVisible = false;
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
            }
            else if (IsNavigation == "View")
            {
                // The read-only view closes straight to the profile without a prompt.
                GotoProfile();
            }
            else
            {
                // Here an ID of 0 or a year of "0" counts as not picked: ID 0 with both years "0"
                // leaves at once, while any one set value prompts first.
                if (SelectedSpecializationID > 0 || SelectedFromYear != "0" || SelectedToYear != "0")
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
        }

    }
}

/*
 * Builds the list cell template for a place-of-practice entry and switches the page between its
 * view and edit forms. IsNavigation holds the mode as a string. The edit handler sets it to
 * "Edit", shows the edit form and loads the record for PoPracticeID. The close handler reads it to
 * return from edit to view, to leave the page from view, or, when adding, to ask before discarding
 * entered input.
 */
using System;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class AddPlaceofPracticeDetails : ContentPage
	{
		/// <summary>
		/// This method load all the day control in template
		/// </summary>
		/// <returns>The data template.</returns>
		DataTemplate LoadDataTemplate()
		{
			// The factory runs once per cell, so each row gets its own controls. The labels bind
			// to DoctorHospitalName and Days on the row's binding context.
			return new 
				DataTemplate(() =>
			{
		
					Grid grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

					StackLayout mainStackLayout = new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.FillAndExpand,
					};

					grid.ColumnDefinitions.Add(new ColumnDefinition
					{
						Width = new GridLength(1, GridUnitType.Star)
					});

					// Two auto-height rows in the single star-width column stack the hospital name
					// above its days.
					grid.RowDefinitions.Add(new RowDefinition
					{
						Height = new GridLength(0, GridUnitType.Auto)
					});
					grid.RowDefinitions.Add(new RowDefinition
					{
						Height = new GridLength(0, GridUnitType.Auto)
					});

					Label DoctorHospitalNameLabel = new Label
					{
						FontFamily = (OnPlatform<string>)Application.Current.Resources["Name"],
						FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
						TextColor = Color.FromHex("#3f5e9b"),
						HorizontalOptions = LayoutOptions.FillAndExpand
					};

					DoctorHospitalNameLabel.SetBinding(Label.TextProperty, "DoctorHospitalName");

					grid.Children.Add(DoctorHospitalNameLabel, 0, 0);

					Label Days = new Label
					{

						FontFamily = (OnPlatform<string>)Application.Current.Resources["Normal"],
						HorizontalOptions = LayoutOptions.FillAndExpand,
						TextColor = Color.FromHex("#7a7a7a")
					};

					Days.SetBinding(Label.TextProperty, "Days");

					grid.Children.Add(Days, 0, 1);

					mainStackLayout.Children.Add(grid);

					// The padded stack puts a one-unit-high light BoxView under the grid as a
					// separator between rows.
					var DaysofPracticeViewCell = new ViewCell()
					{
						View = new StackLayout
						{
							Padding = new Thickness(5, 10, 5, 0),
							Children = {
					mainStackLayout,
				   new BoxView {
					HeightRequest = 1,
					Color = Color.FromHex("#e8e8e8"),
					StyleId="box_view",
					},
					}
						}
					};

					return DaysofPracticeViewCell;

			});
		}

		/// <summary>
		/// This method open the edit form 
		/// </summary>

		async void OnEditClicked(object sender, EventArgs e)
		{
			try
			{
				// The mode is switched first so that the close handler later routes back to the
				// view form instead of leaving the page.
				IsNavigation = "Edit";

				st_addplctme.IsVisible = true;
			
				btn_addnew.IsVisible = true;
				lbl_cancel.IsVisible = true;
				lbl_cancel.IsEnabled = true;
				btn_close.IsEnabled = true;
				btn_edit.IsVisible = false;
				btn_close.IsVisible = false;
				btn_delte.IsVisible = false;
				st_viewplctme.IsVisible = false;
				// Re-runs the page's appearing logic once the edit controls are visible.
				OnAppearing();


				ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);

				// Form fields are filled only when the lookup returns at least one row, and the
				// location is taken from the first row.
				if (ObjPlcPracticeListbyID.Count > 0)
				{
					GetPracticeDetailsFrmDB();
					GetHospitalNameFrmDB();
					CheckDays();
					clab_location.Text = ObjPlcPracticeListbyID[0].Location;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// This method returns from the edit form to the view, or leaves the page
		/// </summary>

		async void OnPlaceofPracticeViewClicked(object sender, EventArgs e)
		{
			// Both close controls stay disabled while this handler awaits, so repeated taps can't
			// start a second run. They are re-enabled only if the user declines to close.
			lbl_cancel.IsEnabled = false;
			btn_close.IsEnabled = false;

			if (IsNavigation == "Edit")
			{
				// Details and days are reloaded before the view form is rebuilt, so it shows the
				// stored record.
				ObjPlcPracticeListbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDetailsbyID(PoPracticeID);
				ObjPlcPracticeDaysbyID = await DoctorinfoDBServices.GetDoctorPlcPracticeDaysbyID(PoPracticeID);

				ViewToolbar();

				IsNavigation = "View";
				st_addplctme.IsVisible = false;
				st_viewplctme.IsVisible = true;

				OnAppearing();

				GetPlaceofPracticeDetailsfromDB();

				btn_delte.IsVisible = true;
				btn_edit.IsVisible = true;
				btn_close.IsVisible = true;
				lbl_cancel.IsVisible = false;
				btn_addnew.IsVisible = false;
			}
			else if (IsNavigation == "View")
			{
				GotoDoctorProfile();
			}
			else if (SelectedPracticeTypeID == 0 && SelectedHospitalNameID == 0 && clab_location.Text == "Tap to Select Location" && cent_mobile.Text == null
				&& !mondSwth.IsToggled && !tuesSwth.IsToggled && !wedSwth.IsToggled && !thrsSwth.IsToggled
				&& !friSwth.IsToggled && !satSwth.IsToggled && !sunSwth.IsToggled && !AllSwtch.IsToggled)
			{
				// An add form with no type, hospital, location, mobile or day switch chosen is
				// left without asking.
				GotoDoctorProfile();
			}
			else
			{
				// Otherwise entered data would be lost, so the user must confirm before leaving.
				bool close = await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no);

				if (close)
				{
					GotoDoctorProfile();
				}
				else
				{
					lbl_cancel.IsEnabled = true;
					btn_close.IsEnabled = true;
				}
			}
		}
	}
}

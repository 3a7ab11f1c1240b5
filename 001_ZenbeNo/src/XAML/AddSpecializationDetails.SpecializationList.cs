/*
 * Loads the logged-in doctor's specializations from the local database, shows them highest-id
 * first in a list, and keeps SpecID pointing at the selected row. Each selection, whether set here
 * or made by the user, passes that id to GetDoctorSpeciDetailsDb. With no rows, it switches to
 * View mode and opens the profile instead.
 */
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class AddSpecializationDetails : ContentPage
	{
		public async void GetSpecializationDetailsfromDB()
		{
			try
			{
				if(ApiConstants.LoginDoctorID > 0)
				{
					SpecializationDetails = await DoctorinfoDBServices.GetDocSpecialiDetails(ApiConstants.LoginDoctorID);
					if (SpecializationDetails.Count > 0)
					{
						// Sorting by descending id puts the highest id first, so for ids 3, 7 and
						// 5 the default selection is 7.
						SpecializationDetails = SpecializationDetails.OrderByDescending(x => x.DoctorSpecializationID)?.ToList();
						lv_specialList.ItemsSource = SpecializationDetails;
						if (SpecID > 0)
						{
							List<doctorspecializationdetails> list = SpecializationDetails.Where(x => x.DoctorSpecializationID == SpecID).ToList();
							if (list.Count > 0)
							{
								SpecID = list[0].DoctorSpecializationID;
								lv_specialList.SelectedItem = list?.FirstOrDefault();
							}
							else
							{
								// A stored SpecID that matches no row falls back to the first,
								// highest-id entry.
								SpecID = SpecializationDetails[0].DoctorSpecializationID;
								lv_specialList.SelectedItem = SpecializationDetails?.FirstOrDefault();
							}
						}
						else
						{
							if (SpecializationDetails.Count > 0)
							{
								SpecID = SpecializationDetails[0].DoctorSpecializationID;
								lv_specialList.SelectedItem = SpecializationDetails?.FirstOrDefault();
							}
						}
						GetDoctorSpeciDetailsDb(SpecID);
						// Removing the handler before adding it keeps exactly one subscription
						// when this method runs again.
						lv_specialList.ItemSelected -= SpecialList_ItemSelected;
						lv_specialList.ItemSelected += SpecialList_ItemSelected;
					}
					else
					{
						SpecializationDetails = new List<doctorspecializationdetails>();
						lv_specialList.ItemsSource = SpecializationDetails;
						IsNavigation = "View";
						GotoProfile();
					}
				}
			}
			catch (Exception ex)
			{
				string message = ex.Message.ToString();
			}
		}
		void SpecialList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as doctorspecializationdetails;
			// A null selection is ignored, leaving SpecID and the shown details unchanged.
			if (e.SelectedItem != null)
			{
				int id = item.DoctorSpecializationID;
				SpecID = item.DoctorSpecializationID;
				GetDoctorSpeciDetailsDb(id);
			}
		}
	}
}

/*
 * Tapping a delete image casts its binding context to a prescription or medicine row, removes that
 * row from a shared static list on ApiConstants, then calls the matching refresh method.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using ZenbeNo.PCLUtils;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class AddFinanInvePage : ContentPage
	{
		void OnPreDelClicked(object sender, EventArgs e)
		{

			var cat = ((Image)sender).BindingContext as Services.DataBase.Tables.patientprescriptionlist;
			// The 'as' cast gives null for any other bound type, so nothing is removed.
			if (cat != null)
			{
				ApiConstants.FAIPreCheckList.Remove(cat);
				GetPrescCheckedList();
			}
		}
		void OnMedDelClicked(object sender, EventArgs e)
		{

			var cat = ((Image)sender).BindingContext as Services.DataBase.Tables.patientmedicineslist;
			if (cat != null)
			{
				if (cat.MyRxRegularId > 0)
				{

					ApiConstants.FAIMedCheckList.Remove(cat);
				}
				else
				{

					ApiConstants.FAIMedCheckList.Remove(cat);
				}
				// The refresh runs after the removal so the rebuilt list leaves the row out.
				GetMedChekedList();
			}
		}

}
}

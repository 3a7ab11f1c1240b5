using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class PatientMedicineDetails : ContentPage
	{
		public ObservableCollection<MedicineMasterDataModel> MedicineRxTypeMasterDB = new ObservableCollection<MedicineMasterDataModel>();
		public ObservableCollection<MedicineMasterDataModel> PowerUOMMastersDB = new ObservableCollection<MedicineMasterDataModel>();
		public ObservableCollection<MedicineMasterDataModel> DosageUOMMastersDB = new ObservableCollection<MedicineMasterDataModel>();
		public ObservableCollection<MedicineMasterDataModel> FrequencyTypeMastersDB = new ObservableCollection<MedicineMasterDataModel>();
		public ObservableCollection<MedicineMasterDataModel> DurationMastersDB = new ObservableCollection<MedicineMasterDataModel>();
		List<patientmedicinemasters> MedicineRxTypeListDB = new List<patientmedicinemasters>();
		List<poweruommasters> PowerUOMListDB = new List<poweruommasters>();
		List<dosageuommasters> DosageUOMListDB = new List<dosageuommasters>();
		List<medicinefrequencytypemasters> FrequencyTypeListDB = new List<medicinefrequencytypemasters>();
		List<durationmasterslist> DurationListDB = new List<durationmasterslist>();
		List<rxtimingmasters> RxTimingsListDB = new List<rxtimingmasters>();
		List<rxtimingmasters> UserTimingsListDB = new List<rxtimingmasters>();
		List<userrxtimingmasters> UserRxTimingsListDB = new List<userrxtimingmasters>();
		List<patientmedicineslist> MedicineDetailsByID = new List<patientmedicineslist>();
		List<patientmedicinetimings> MedicineTimingsByID = new List<patientmedicinetimings>();
		List<pafaimedicinedetails> FAIMediListDB = new List<pafaimedicinedetails>();
		List<pafaimedicinetimings> FAIMeTimeiListDB = new List<pafaimedicinetimings>();
		public string DurationName = "";

		public PatientMedicineDetails(int rxregid, int sosregid, int rxlocalid, int mymedid, int faiid, string name)
		{
			InitializeComponent();
			BindingContext = this;
			NavigationName = name;
			ScheuleID = rxlocalid;
			PrescID = mymedid;
			if (NavigationName == "AddMedicine")
			{
				st_addmedicine.IsVisible = true;
				dp_addstdate.IsEnabled = false;
				dp_addstdate.IsVisible = false;
				cent_addstdate.Text = "Select Date";
					dp_addstdate.DateSelected += (sender, e) =>
					{
						dp_addstdate.IsVisible = false;
						dp_addstdate.IsEnabled = false;
						cent_addstdate.IsVisible = true;
						cent_addstdate.IsEnabled = true;
						cent_addstdate.Text = e.NewDate.ToString("dd/MM/yyyy");
					};
				dp_addstdate.Focused += (s, ex) =>
				{
					cent_addstdate.Text = dp_addstdate.Date.ToString("dd/MM/yyyy");
				};
				var datetap = new TapGestureRecognizer();
				datetap.Tapped += (s, e) => { OnCreateDialog(); };
				cent_addstdate.GestureRecognizers.Add(datetap);

				cpic_addmedtype.SelectedIndexChanged += (s, e) =>
				{
					var item = PickedItem(cpic_addmedtype, MedicineRxTypeMasterDB);
					if (item != null)
					{
						MedicineTypeID = item.ID;
						MedicineTypeName = item.Title;
						GetPowerUOMValuesByMedType(MedicineTypeID);
						GetDosageUOMValuesBYMedType(MedicineTypeID);
					}
				};
				cpic_addpoweunit.SelectedIndexChanged += (s, e) =>
				{
					var item = PickedItem(cpic_addpoweunit, PowerUOMMastersDB);
					if (item != null)
						PowerUOMID = item.ID;
				};
				cpic_adddosunit.SelectedIndexChanged += (s, e) =>
				{
					var item = PickedItem(cpic_adddosunit, DosageUOMMastersDB);
					if (item != null)
						DosageUOMID = item.ID;
				};
				cpic_addfrequ.SelectedIndexChanged += (s, e) =>
				{
					var item = PickedItem(cpic_addfrequ, FrequencyTypeMastersDB);
					if (item != null)
						FrequencyID = item.ID;
				};
				cpic_addduraunit.SelectedIndexChanged += (s, e) =>
				{
					var item = PickedItem(cpic_addduraunit, DurationMastersDB);
					if (item != null)
					{
						DurationID = item.ID;
						DurationName = item.Title;
					}
				};

				var addtimingtap = new TapGestureRecognizer();
				addtimingtap.Tapped += (s, e) => { GoToAddTiming(); };
				lbl_addtiming.GestureRecognizers.Add(addtimingtap);
				var edittimingtap = new TapGestureRecognizer();
				edittimingtap.Tapped += (s, e) => { GoToEditTiming(); };
				lbl_edittiming.GestureRecognizers.Add(edittimingtap);
				var phototap = new TapGestureRecognizer();
				phototap.Tapped += (s, e) => { AddPhotoscamgal(); };
				imv_addmedimage.GestureRecognizers.Add(phototap);
				var canceltap = new TapGestureRecognizer();
				canceltap.Tapped += (s, e) => { GotoBackPage(); };
				lbl_cancel.GestureRecognizers.Add(canceltap);

				AddMedicines();
			}
			else
			{
				st_faimedicine.IsVisible = true;
				st_viewmedicine.IsVisible = true;
				btn_close.IsVisible = false;
				btn_faiclose.IsVisible = true;
				lv_meditimings.IsVisible = false;
				ViewToolbar();
				GetFAIMedFromDB(faiid);
			}
		}

		MedicineMasterDataModel PickedItem(Picker picker, ObservableCollection<MedicineMasterDataModel> masters)
		{
			if (picker.SelectedIndex == -1)
				return null;
			var title = picker.Items[picker.SelectedIndex];
			return masters.FirstOrDefault(x => x.Title == title);
		}

		public async void BindFAIMedRegDetails(int id)
		{
			var medicine = await PatientsinfoDBServices.GetFAIMediRegBYID(id);
			if (medicine.Count > 0)
			{
				BindFAIMedicine(medicine[0]);
				gri_medstdate.IsVisible = true;
				gri_duration.IsVisible = true;
				gri_frequency.IsVisible = true;
				gri_medstatus.IsVisible = true;
				st_medtimings.IsVisible = true;
				lbl_medistdate.Text = medicine[0].MedicineStartDate;
				lbl_mediduration.Text = medicine[0].Duration + medicine[0].DurationUomName;
				lbl_medifrequency.Text = medicine[0].MedicineFrequencyName;
				lbl_medistatus.Text = medicine[0].MedicineStatusname;
				GetFAIMedicineTimingsByID(id);
			}
		}

		public async void BindFAIMedSOSDetails(int id)
		{
			var medicine = await PatientsinfoDBServices.GetFAIMediSOSBYID(id);
			if (medicine.Count > 0)
			{
				BindFAIMedicine(medicine[0]);
				gri_medstdate.IsVisible = false;
				gri_duration.IsVisible = false;
				gri_frequency.IsVisible = false;
				gri_medstatus.IsVisible = false;
				st_medtimings.IsVisible = false;
			}
		}

		void BindFAIMedicine(pafaimedicinedetails medicine)
		{
			lbl_meditype.Text = medicine.RxTypeSymbol;
			lbl_mediName.Text = medicine.MedicineName;
			lbl_medipower.Text = medicine.PowerValue + medicine.PowerUomName;
			lbl_medidosage.Text = medicine.Dosage + medicine.DosageUOMname;
			lbl_mediusage.Text = medicine.ModeOfType;
			imv_medicineimage.Source = medicine.LocalFilePath;
		}
	}
}

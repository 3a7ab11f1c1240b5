/*
 * Fills the medicine details page with prescription timings, duration units and power units, and
 * handles the page's appearance. Timings come from the local master table merged with the user's
 * own timings: each user timing replaces the first master row with the same RxTimingId, and the
 * merged list is sorted by RxMasterTime and bound to lv_timingslist with TimingsItemSelected as
 * its handler. The two unit loaders first fill their pickers from the local table. They then ask
 * the web API for rows using a stored refresh time, save any returned rows with the new refresh
 * time, and refill the pickers. OnAppearing reads static flags on ApiConstants to decide whether
 * to reload timings, run picture capture or show a cropped image, and clears each flag it acts on.
 */
namespace ZenbeNo.XAML
{
	using global::System;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;

	public partial class PatientMedicineDetails : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Builds the timing list with no row ticked; GetURxTimingsListFromDB is the variant that
		/// also ticks timings listed in ApiConstants.RxTimings. Being async void, it cannot be
		/// awaited by callers, and any failure in the database calls or view updates is swallowed
		/// by the outer catch.
		/// </summary>
		public async void GetUserRxTimingsListFromDB(int userid)
		{
			try
			{
				RxTimingsListDB = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.GetRxTimingsMasterDB();
				// The else branch below shows UserTimingsListDB, so it has to hold the master rows
				// before the user rows are checked.
				UserTimingsListDB = RxTimingsListDB;
				UserRxTimingsListDB = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.GetUserRxTimingsMasterDB(userid);
				if (UserRxTimingsListDB.Count > 0)
				{
					// Drops the master row each user timing overrides. Only the first master row
					// with a matching RxTimingId is removed; e.g. a user timing with RxTimingID 3
					// removes the master row with id 3, and the user's version of it is added
					// below instead.
					for (int i = 0; i < UserRxTimingsListDB.Count; i++)
					{
						global::System.Collections.Generic.List<global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters> list = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Where(RxTimingsListDB, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters x) => x.RxTimingId == UserRxTimingsListDB[i].RxTimingID));
						if (list.Count > 0)
						{
							RxTimingsListDB.Remove(list[0]);
						}
					}
					UserTimingsListDB = RxTimingsListDB;
					foreach (global::ZenbeNo.Services.DataBase.MasterTables.userrxtimingmasters current in UserRxTimingsListDB)
					{
						// Converts the user timing into a master-shaped row so both kinds sit in
						// the same list. RxTimingName and RxTimingSymbol both take
						// UserRxTimingName, and RxMasterTime takes UserTiming so the sort below
						// places the row among the master times.
						global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters item = new global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters
						{
							RxTimingIdP = current.RxTimingID,
							RxTimingId = current.RxTimingID,
							UserRxTimingsID = current.UserRxTimingsID,
							RxTimingName = current.UserRxTimingName,
							RxTimingSymbol = current.UserRxTimingName,
							RxMasterTime = current.UserTiming,
							TimeFormat = current.TimeFormat,
							CreatedBy = current.UserID,
							UpdatedBy = current.UserID,
							MasterType = current.MasterType
						};
						// A failure while copying LanguageType is ignored so the row is still
						// added.
						try
						{
							item.LanguageType = current.LanguageType;
						}
						catch (global::System.Exception ex)
						{
							ex.Message.ToString();
						}
						item.IsCustom = current.IsCustom;
						item.RefreshDateTime = current.RefreshDateTime;
						// User rows start unticked in this variant.
						item.ischecked = false;
						RxTimingsListDB.Add(item);
					}
					lv_timingslist.IsVisible = true;
					// OrderBy builds a new sorted list, and that list is what ItemsSource
					// receives; rows with equal RxMasterTime keep their merged order because the
					// sort is stable.
					RxTimingsListDB = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.OrderBy(RxTimingsListDB, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters x) => x.RxMasterTime));
					// Each row gets 60 plus 10 units of height: 5 rows give 5*60 + 5*10 = 350.
					lv_timingslist.HeightRequest = RxTimingsListDB.Count * 60 + RxTimingsListDB.Count * 10;
					lv_timingslist.ItemsSource = RxTimingsListDB;
					// Removing the handler before adding it keeps exactly one subscription when
					// the method runs again, so one tap does not open the edit page twice.
					lv_timingslist.ItemSelected -= TimingsItemSelected;
					lv_timingslist.ItemSelected += TimingsItemSelected;
				}
				else
				{
					// No user timings: the master rows fetched above are shown unchanged, only
					// sorted.
					RxTimingsListDB = UserTimingsListDB;
					lv_timingslist.IsVisible = true;
					RxTimingsListDB = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.OrderBy(RxTimingsListDB, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters x) => x.RxMasterTime));
					lv_timingslist.HeightRequest = RxTimingsListDB.Count * 60 + RxTimingsListDB.Count * 10;
					lv_timingslist.ItemsSource = RxTimingsListDB;
					lv_timingslist.ItemSelected -= TimingsItemSelected;
					lv_timingslist.ItemSelected += TimingsItemSelected;
				}
			}
			catch (global::System.Exception ex2)
			{
				ex2.Message.ToString();
			}
		}

		/// <summary>
		/// Opens AddMedTimingPage modally in edit mode for the tapped row. Master timings pass mode
		/// "EditMasterTiming" with timingId 0; custom timings pass "EditCustomTiming" with their
		/// UserRxTimingsID, so the edit page receives the id of the user's own record.
		/// </summary>
		private void TimingsItemSelected(object sender, global::Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters rxtimingmasters = e.SelectedItem as global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters;
			if (e.SelectedItem != null)
			{
				if (!rxtimingmasters.IsCustom)
				{
					int userId = UserId;
					string isEdit = "EditMasterTiming";
					int rxTimingId = rxtimingmasters.RxTimingId;
					int timingId = 0;
					base.Navigation.PushModalAsync(new global::Xamarin.Forms.NavigationPage(new AddMedTimingPage(userId, rxTimingId, timingId, isEdit)), false);
				}
				else if (rxtimingmasters.IsCustom)
				{
					int userId2 = UserId;
					string isEdit2 = "EditCustomTiming";
					int rxTimingId2 = rxtimingmasters.RxTimingId;
					int timingId = rxtimingmasters.UserRxTimingsID;
					base.Navigation.PushModalAsync(new global::Xamarin.Forms.NavigationPage(new AddMedTimingPage(userId2, rxTimingId2, timingId, isEdit2)), false);
				}
				// Clearing the selection lets the same row be tapped again, since ItemSelected
				// fires only when the selection changes; the resulting event carries a null item,
				// which the null check above ignores.
				try
				{
					((ListView)sender).SelectedItem = null;
				}
				catch (global::System.Exception ex)
				{
					ex.Message.ToString();
				}
			}
		}

		/// <summary>
		/// Same merge as GetUserRxTimingsListFromDB, but afterwards ticks each row already chosen
		/// in ApiConstants.RxTimings.
		/// </summary>
		public async void GetURxTimingsListFromDB(int userid)
		{
			try
			{
				RxTimingsListDB = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.GetRxTimingsMasterDB();
				UserTimingsListDB = RxTimingsListDB;
				UserRxTimingsListDB = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.GetUserRxTimingsMasterDB(userid);
				if (UserRxTimingsListDB.Count > 0)
				{
					for (int i = 0; i < UserRxTimingsListDB.Count; i++)
					{
						global::System.Collections.Generic.List<global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters> list = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.Where(RxTimingsListDB, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters x) => x.RxTimingId == UserRxTimingsListDB[i].RxTimingID));
						if (list.Count > 0)
						{
							RxTimingsListDB.Remove(list[0]);
						}
					}
					UserTimingsListDB = RxTimingsListDB;
					foreach (global::ZenbeNo.Services.DataBase.MasterTables.userrxtimingmasters current in UserRxTimingsListDB)
					{
						global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters item = new global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters
						{
							RxTimingIdP = current.RxTimingID,
							RxTimingId = current.RxTimingID,
							UserRxTimingsID = current.UserRxTimingsID,
							RxTimingName = current.UserRxTimingName,
							RxTimingSymbol = current.UserRxTimingName,
							RxMasterTime = current.UserTiming,
							TimeFormat = current.TimeFormat,
							MasterType = current.MasterType
						};
						try
						{
							item.LanguageType = current.LanguageType;
						}
						catch (global::System.Exception ex)
						{
							ex.Message.ToString();
						}
						item.CreatedBy = current.UserID;
						item.UpdatedBy = current.UserID;
						item.IsCustom = current.IsCustom;
						item.RefreshDateTime = current.RefreshDateTime;
						item.ischecked = false;
						RxTimingsListDB.Add(item);
					}
					// A non-custom selection matches rows on RxTimingId and a custom one on
					// UserRxTimingsID, the id copied from the user record. The first test does not
					// look at the row's own IsCustom, so a custom row whose RxTimingId equals a
					// chosen master timing is ticked too.
					if (global::ZenbeNo.PCLUtils.ApiConstants.RxTimings.Count > 0)
					{
						for (int i = 0; i < RxTimingsListDB.Count; i++)
						{
							if (global::System.Linq.Enumerable.Any(global::ZenbeNo.PCLUtils.ApiConstants.RxTimings, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters c) => c.RxTimingId == RxTimingsListDB[i].RxTimingId && !c.IsCustom))
							{
								RxTimingsListDB[i].ischecked = true;
							}
							if (global::System.Linq.Enumerable.Any(global::ZenbeNo.PCLUtils.ApiConstants.RxTimings, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters c) => c.UserRxTimingsID == RxTimingsListDB[i].UserRxTimingsID && c.IsCustom))
							{
								RxTimingsListDB[i].ischecked = true;
							}
						}
					}
					lv_timingslist.IsVisible = true;
					RxTimingsListDB = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.OrderBy(RxTimingsListDB, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters x) => x.RxMasterTime));
					lv_timingslist.HeightRequest = RxTimingsListDB.Count * 60 + RxTimingsListDB.Count * 10;
					lv_timingslist.ItemsSource = RxTimingsListDB;
					lv_timingslist.ItemSelected -= TimingsItemSelected;
					lv_timingslist.ItemSelected += TimingsItemSelected;
				}
				else
				{
					// No user timings: only master rows are shown, ticked by the same rules.
					RxTimingsListDB = UserTimingsListDB;
					lv_timingslist.IsVisible = true;
					if (global::ZenbeNo.PCLUtils.ApiConstants.RxTimings.Count > 0)
					{
						for (int i = 0; i < RxTimingsListDB.Count; i++)
						{
							if (global::System.Linq.Enumerable.Any(global::ZenbeNo.PCLUtils.ApiConstants.RxTimings, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters c) => c.RxTimingId == RxTimingsListDB[i].RxTimingId && !c.IsCustom))
							{
								RxTimingsListDB[i].ischecked = true;
							}
							if (global::System.Linq.Enumerable.Any(global::ZenbeNo.PCLUtils.ApiConstants.RxTimings, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters c) => c.UserRxTimingsID == RxTimingsListDB[i].UserRxTimingsID && c.IsCustom))
							{
								RxTimingsListDB[i].ischecked = true;
							}
						}
					}
					RxTimingsListDB = global::System.Linq.Enumerable.ToList(global::System.Linq.Enumerable.OrderBy(RxTimingsListDB, (global::ZenbeNo.Services.DataBase.MasterTables.rxtimingmasters x) => x.RxMasterTime));
					lv_timingslist.HeightRequest = RxTimingsListDB.Count * 60 + RxTimingsListDB.Count * 10;
					lv_timingslist.ItemsSource = RxTimingsListDB;
					lv_timingslist.ItemSelected -= TimingsItemSelected;
					lv_timingslist.ItemSelected += TimingsItemSelected;
				}
			}
			catch (global::System.Exception ex2)
			{
				ex2.Message.ToString();
			}
		}

		/// <summary>
		/// Shows cached duration units at once, then pulls rows from the API. Returns the result of
		/// InsertDurationMasters when rows arrive; it returns false when offline (after an alert),
		/// when the API returns no rows, or when any call in the try throws.
		/// </summary>
		public async global::System.Threading.Tasks.Task<bool> GetDurationUOMMaster()
		{
			// Not awaited, since it is async void, so the picker fill from the local table runs
			// alongside the refresh-time lookup below.
			GetDurationListDB();
			bool result = false;
			// Reads the stored refresh record for API id 157; at least one record must exist, as
			// its first element is read outside the try.
			global::System.Collections.Generic.List<global::ZenbeNo.Services.DataBase.Tables.lastrefreshapi> ObjLastRefresh = await global::ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectWithApiID(157);
			string Url = global::ZenbeNo.PCLUtils.ApiConstants.GetDurationMaster;
			global::Newtonsoft.Json.Linq.JObject jObject = new global::Newtonsoft.Json.Linq.JObject();
			jObject.Add("DurationId", 0);
			jObject.Add("Languagetype", "English");
			jObject.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
			global::ZenbeNo.Models.WebAPIModelsAsync.AllMasterDataModel GetAllMasters = new global::ZenbeNo.Models.WebAPIModelsAsync.AllMasterDataModel();
			if (global::ZenbeNo.Utils.CheckInternet.IsConnecttoNET())
			{
				try
				{
					GetAllMasters = await global::ZenbeNo.Services.WebAPI.WebApiServices.MasterApiServices.GetMedicineMastersAsync(jObject, Url);
					// An empty list leaves the stored refresh time unchanged and result false.
					if (GetAllMasters.objDurationMasterList.Count > 0)
					{
						// The new refresh time comes from the first returned row and is saved
						// before the rows are inserted.
						global::ZenbeNo.Services.DataBase.Tables.lastrefreshapi obj = new global::ZenbeNo.Services.DataBase.Tables.lastrefreshapi
						{
							ID = ObjLastRefresh[0].ID,
							ApiName = ObjLastRefresh[0].ApiName,
							RefreshDateTime = GetAllMasters.objDurationMasterList[0].RefreshDateTime
						};
						await global::ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.UpdateLastRefreshapi(obj);
						result = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.InsertDurationMasters(GetAllMasters.objDurationMasterList);
						// Refills the picker from the table after the insert has completed.
						GetDurationListDB();
					}
				}
				catch (global::System.Exception ex)
				{
					ex.Message.ToString();
				}
			}
			else
			{
				result = false;
				await DisplayAlert(global::ZenbeNo.Resx.AppResources.alert, global::ZenbeNo.Resx.AppResources.plscheckinter, global::ZenbeNo.Resx.AppResources.ok);
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the duration picker and DurationMastersDB from the local table; an empty table
		/// leaves both untouched. The first row becomes the default: with rows Days then Weeks,
		/// DurationID and DurationName take Days' values and the picker title shows Days.
		/// </summary>
		public async void GetDurationListDB()
		{
			try
			{
				DurationListDB = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.GetDurationMasterDB();
				if (DurationListDB.Count > 0)
				{
					cpic_addduraunit.Items.Clear();
					// Removes over a ToList snapshot because removing from a collection while
					// enumerating it directly would throw.
					foreach (global::ZenbeNo.Models.MedicineMasterDataModel current in global::System.Linq.Enumerable.ToList(DurationMastersDB))
					{
						DurationMastersDB.Remove(current);
					}
					for (int i = 0; i < DurationListDB.Count; i++)
					{
						cpic_addduraunit.IsEnabled = true;
						global::ZenbeNo.Models.MedicineMasterDataModel medicineMasterDataModel = new global::ZenbeNo.Models.MedicineMasterDataModel
						{
							ID = DurationListDB[i].DurationId,
							Title = DurationListDB[i].DurationName
						};
						if (i == 0)
						{
							DurationID = DurationListDB[0].DurationId;
							DurationName = DurationListDB[0].DurationName;
							cpic_addduraunit.Title = DurationListDB[0].DurationName;
						}
						cpic_addduraunit.Items.Add(medicineMasterDataModel.Title);
						DurationMastersDB.Add(medicineMasterDataModel);
					}
				}
			}
			catch (global::System.Exception ex)
			{
				ex.Message.ToString();
			}
		}

		/// <summary>
		/// Same flow as GetDurationUOMMaster for power units, using API id 156,
		/// GetAllMasterDataApiStatic and InsertPowerUOMMasters.
		/// </summary>
		public async global::System.Threading.Tasks.Task<bool> GetPowerUOMMaster()
		{
			GetPowerUOMListFromDB();
			bool result = false;
			global::System.Collections.Generic.List<global::ZenbeNo.Services.DataBase.Tables.lastrefreshapi> ObjLastRefresh = await global::ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.SelectWithApiID(156);
			string Url = global::ZenbeNo.PCLUtils.ApiConstants.GetPowerUomMaster;
			global::Newtonsoft.Json.Linq.JObject jObject = new global::Newtonsoft.Json.Linq.JObject();
			jObject.Add("PowerUomID", 0);
			jObject.Add("LanguageType", "English");
			jObject.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
			global::ZenbeNo.Models.WebAPIModelsAsync.AllMasterDataModel GetAllMasters = new global::ZenbeNo.Models.WebAPIModelsAsync.AllMasterDataModel();
			if (global::ZenbeNo.Utils.CheckInternet.IsConnecttoNET())
			{
				try
				{
					GetAllMasters = await global::ZenbeNo.Services.WebAPI.WebApiServices.MasterApiServices.GetAllMasterDataApiStatic(jObject, Url);
					if (GetAllMasters.objPowerUomMaster.Count > 0)
					{
						global::ZenbeNo.Services.DataBase.Tables.lastrefreshapi obj = new global::ZenbeNo.Services.DataBase.Tables.lastrefreshapi
						{
							ID = ObjLastRefresh[0].ID,
							ApiName = ObjLastRefresh[0].ApiName,
							RefreshDateTime = GetAllMasters.objPowerUomMaster[0].RefreshDateTime
						};
						await global::ZenbeNo.Services.DataBase.DBServices.LastRefreshDBServices.UpdateLastRefreshapi(obj);
						result = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.InsertPowerUOMMasters(GetAllMasters.objPowerUomMaster);
						GetPowerUOMListFromDB();
					}
				}
				catch (global::System.Exception ex)
				{
					ex.Message.ToString();
				}
			}
			else
			{
				result = false;
				await DisplayAlert(global::ZenbeNo.Resx.AppResources.alert, global::ZenbeNo.Resx.AppResources.plscheckinter, global::ZenbeNo.Resx.AppResources.ok);
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the power unit picker and PowerUOMMastersDB from the local table. Unlike the
		/// duration loader it sets no default selection, and each entry keeps its RxTypeID.
		/// </summary>
		public async void GetPowerUOMListFromDB()
		{
			try
			{
				PowerUOMListDB = await global::ZenbeNo.Services.DataBase.DBServices.MasterDBServices.GetPowerUOMMasterDB();
				if (PowerUOMListDB.Count > 0)
				{
					cpic_addpoweunit.Items.Clear();
					foreach (global::ZenbeNo.Models.MedicineMasterDataModel current in global::System.Linq.Enumerable.ToList(PowerUOMMastersDB))
					{
						PowerUOMMastersDB.Remove(current);
					}
					foreach (global::ZenbeNo.Services.DataBase.MasterTables.poweruommasters current2 in PowerUOMListDB)
					{
						cpic_addpoweunit.IsEnabled = true;
						global::ZenbeNo.Models.MedicineMasterDataModel medicineMasterDataModel = new global::ZenbeNo.Models.MedicineMasterDataModel
						{
							ID = current2.PowerUomID,
							RxTypeID = current2.RxTypeID,
							Title = current2.PowerUomName
						};
						cpic_addpoweunit.Items.Add(medicineMasterDataModel.Title);
						PowerUOMMastersDB.Add(medicineMasterDataModel);
					}
				}
			}
			catch (global::System.Exception ex)
			{
				ex.Message.ToString();
			}
		}

		/// <summary>
		/// Resets the page's buttons and loading overlay, sets the title from NavigationName, then
		/// runs any pending work signalled through ApiConstants flags.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			lbl_cancel.IsEnabled = true;
			btn_close.IsEnabled = true;
			btn_faiclose.IsEnabled = true;
			ai_indicator.IsEnabled = false;
			ai_indicator.IsRunning = false;
			ai_indicator.IsVisible = false;
			st_layer.IsVisible = false;
			cnt_actBackgnd.IsVisible = false;
			// NavigationName values other than AddMedicine and ViewMedicine leave the title as it
			// was.
			if (NavigationName == "AddMedicine")
			{
				string name = global::ZenbeNo.Resx.AppResources.addmedicine;
				try
				{
					// Uppercases with the current culture's rules; if that throws, the plain
					// resource text is used.
					base.Title = global::System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(name);
				}
				catch (global::System.Exception ex)
				{
					ex.Message.ToString();
					base.Title = name;
				}
				// ISTimingAdded is checked first, so when both flags are set only it is cleared
				// now, and IsFromMedEdit triggers another reload on the next appearance.
				if (global::ZenbeNo.PCLUtils.ApiConstants.ISTimingAdded)
				{
					cnt_actBackgnd.IsVisible = true;
					st_layer.IsVisible = true;
					ai_indicator.IsEnabled = true;
					ai_indicator.IsRunning = true;
					ai_indicator.IsVisible = true;
					lbl_loatext.Text = global::ZenbeNo.Resx.AppResources.fetchdata;
					// The overlay stays up while the reload is awaited, and the flag is cleared
					// only after the reload returns.
					await GetURxTimingsMasters(UserId);
					global::ZenbeNo.PCLUtils.ApiConstants.ISTimingAdded = false;
					ai_indicator.IsEnabled = false;
					ai_indicator.IsRunning = false;
					ai_indicator.IsVisible = false;
					st_layer.IsVisible = false;
					cnt_actBackgnd.IsVisible = false;
				}
				else if (global::ZenbeNo.PCLUtils.ApiConstants.IsFromMedEdit)
				{
					cnt_actBackgnd.IsVisible = true;
					st_layer.IsVisible = true;
					ai_indicator.IsEnabled = true;
					ai_indicator.IsRunning = true;
					ai_indicator.IsVisible = true;
					lbl_loatext.Text = global::ZenbeNo.Resx.AppResources.fetchdata;
					await GetURxTimingsMasters(UserId);
					global::ZenbeNo.PCLUtils.ApiConstants.IsFromMedEdit = false;
					ai_indicator.IsEnabled = false;
					ai_indicator.IsRunning = false;
					ai_indicator.IsVisible = false;
					st_layer.IsVisible = false;
					cnt_actBackgnd.IsVisible = false;
				}
			}
			else if (NavigationName == "ViewMedicine")
			{
				string name2 = global::ZenbeNo.Resx.AppResources.viewmedicine;
				try
				{
					base.Title = global::System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToUpper(name2);
				}
				catch (global::System.Exception ex2)
				{
					ex2.Message.ToString();
					base.Title = name2;
				}
			}
			// Each flag is cleared before the capture is awaited, so an OnAppearing raised while
			// the camera or picker is open does not start the capture again.
			if (global::ZenbeNo.PCLUtils.ApiConstants.Take)
			{
				global::ZenbeNo.PCLUtils.ApiConstants.Take = false;
				await TakePictureAsync();
			}
			if (global::ZenbeNo.PCLUtils.ApiConstants.Pick)
			{
				global::ZenbeNo.PCLUtils.ApiConstants.Pick = false;
				await PickPictureAsync();
			}
			// On Android the cropped image arrives through ApiConstants.ImageDetailList. The first
			// entry is shown and its bytes are kept in ProfileBytes, then the list is replaced
			// with an empty one so the image is applied only once.
			if (global::Xamarin.Forms.Device.RuntimePlatform == "Android" && global::ZenbeNo.PCLUtils.ApiConstants.ImageDetailList.Count > 0)
			{
				imv_addmedimage.Source = global::ZenbeNo.PCLUtils.ApiConstants.ImageDetailList[0].Cropimage_path;
				ProfileBytes = global::ZenbeNo.PCLUtils.ApiConstants.ImageDetailList[0].Bytes;
				global::ZenbeNo.PCLUtils.ApiConstants.ImageDetailList = new global::System.Collections.Generic.List<ImageDetails>();
			}
		}
	}
}

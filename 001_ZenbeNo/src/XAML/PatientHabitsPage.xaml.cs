/*
 * Builds a modal page where a patient's smoking and drinking habits are picked from Yes/No
 * pickers, along with an alcohol consumption level that only shows once drinking is Yes. The
 * constructor fills the pickers from an in-memory Yes/No list and from consumption masters cached
 * in the local database, which are refreshed from the web API when online. In edit mode it
 * preselects the stored record. Picker handlers keep the selected IDs and names in fields, and the
 * save and close paths read only those fields. Saving posts the selection, pulls the habits back
 * into the local database, and pops the modal while setting shared refresh flags in ApiConstants.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ZenbeNo.Models;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using System.Threading.Tasks;
using ZenbeNo.Utils;
using ZenbeNo.PCLUtils;
using Newtonsoft.Json.Linq;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Models.WebAPIModelsAsync;
using System.Linq;
using ZenbeNo.Resx; 
using System.Globalization;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientHabitsPage : ContentPage
    {
        /// <summary>
        /// Patient whose habits are read and saved; it is sent as UserId in the save request and as
        /// UserID when habits are fetched.
        /// </summary>
        public int UserID = 0;
        /// <summary>
        /// Yes/No entries shared by both the smoker and alcohol pickers, so each handler maps a
        /// picked title back to ID 1 or 2 through this one list.
        /// </summary>
        public ObservableCollection<MasterDataModel> ObjList { get; set; }
        /// <summary>
        /// Consumption entries kept in step with the cpic_cnsptn items, so a picked title can be
        /// matched back to its ConsumptionID.
        /// </summary>
        public ObservableCollection<MasterDataModel> ConsumptionList { get; set; }
        List<MasterDataModel> HabitTypelistitems = new List<MasterDataModel>();
        List<userhabitsdetails> PatientHabitDetails = new List<userhabitsdetails>();
        List<consumptionmaster> ConsumptionListDb = new List<consumptionmaster>();
        /// <summary>
        /// A zero ID together with an empty name means nothing has been chosen yet, and both save
        /// validation and the close prompt test for that state.
        /// </summary>
        public int SmokerSelectID = 0; public int AlcoholSelectID = 0; public int AlcoholconsumptionSelectID = 0;
        WebAPICommonResponse Response = new WebAPICommonResponse();
        PatientHealthDetailModel ObjHealthDetails = new PatientHealthDetailModel(); AllMasterDataModel ConsumptionMastersApi = new AllMasterDataModel();
        public string ViewName = ""; public string SmokerSelectName = ""; public string AlcoholSelectName = ""; public string AlcoholconsumptionSelectName = "";
        /// <summary>
        /// The name argument selects the mode: "EditHabits" preloads the stored record, and any
        /// other value starts with empty selections.
        /// </summary>
        public PatientHabitsPage(int userid, string name)
        {
            InitializeComponent();
            BindingContext = this;
            UserID = userid;
            ViewName = name;
            ObjList = new ObservableCollection<MasterDataModel>();
            ConsumptionList = new ObservableCollection<MasterDataModel>();
            // Runs before the consumption load, so the smoker and alcohol pickers already hold
            // their items when EditHabitDetails sets their titles.
            GetMasterDatafromDB();
            // This is async void and is not awaited, so the constructor carries on while
            // consumption masters load from the database and the API.
            GetConsumptionMaster();
            if (ViewName == "EditHabits")
            {
                st_main.VerticalOptions = LayoutOptions.CenterAndExpand;
                string AddP = AppResources.addhabits;
                // The title is upper-cased with the current culture's casing rules, and the raw
                // resource text is used if that call throws.
                try { this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(AddP); } catch (Exception ex) { ex.Message.ToString(); this.Title = AddP; }
                EditHabitDetails();
            }
            else
            {
                string EditP = AppResources.edithabits;
                try { this.Title = CultureInfo.CurrentCulture.TextInfo.ToUpper(EditP); } catch (Exception ex) { ex.Message.ToString(); this.Title = EditP; }
            }
            // Handlers are attached after the pickers are filled, so adding items during
            // construction does not fire them.
            cpic_smoker.SelectedIndexChanged += Cpic_smoker_SelectedIndexChanged;
            cpic_Alcohol.SelectedIndexChanged += Cpic_Alcohol_SelectedIndexChanged;
            cpic_cnsptn.SelectedIndexChanged += Cpic_cnsptn_SelectedIndexChanged;

            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += (s, e) =>
            {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(cancelTap);
        }
        /// <summary>
        /// Preselection is done through picker titles and the selection fields only, not through
        /// SelectedIndex, so the selection handlers do not run here. Only the first stored record
        /// is used. For example, Smoker "Yes" gives ID 1, and any other value, including empty,
        /// gives ID 2.
        /// </summary>
        private async void EditHabitDetails()
        {
            PatientHabitDetails = await PatientsinfoDBServices.GetHabitsDetailsByID(UserID);
            if (PatientHabitDetails.Count > 0)
            {
                cpic_smoker.Title = PatientHabitDetails[0].Smoker; cpic_Alcohol.Title = PatientHabitDetails[0].Alcohol;
                if (PatientHabitDetails[0].Smoker == "Yes") { SmokerSelectID = 1; SmokerSelectName = PatientHabitDetails[0].Smoker; }
                else { SmokerSelectID = 2; SmokerSelectName = PatientHabitDetails[0].Smoker; }
                if (PatientHabitDetails[0].Alcohol == "Yes")
                {
                    AlcoholSelectID = 1; AlcoholSelectName = PatientHabitDetails[0].Alcohol;
                    // A consumption level is restored only when drinking is Yes and the stored
                    // ConsumptionId is non-zero, and that also makes the consumption row visible.
                    if (PatientHabitDetails[0].ConsumptionId != 0) { gd_cnsptn.IsVisible = true; cpic_cnsptn.Title = PatientHabitDetails[0].ConsumptionName; AlcoholconsumptionSelectID = PatientHabitDetails[0].ConsumptionId; AlcoholconsumptionSelectName = PatientHabitDetails[0].ConsumptionName; }
                }
                else { AlcoholSelectID = 2; AlcoholSelectName = PatientHabitDetails[0].Alcohol; }
            }
        }
        /// <summary>
        /// Used by both the Cancel label and the hardware back button. It asks for confirmation
        /// only if a smoker or alcohol choice exists, whether picked by the user or preloaded in
        /// edit mode.
        /// </summary>
        private async void GoToBackPage()
        {
            // Disabling the label blocks repeated taps while the dialog or the pop is running, and
            // the label is re-enabled only when the user declines to close.
            lbl_cancel.IsEnabled = false;
            if (SmokerSelectID != 0 || SmokerSelectName != "" || AlcoholSelectID != 0 || AlcoholSelectName != "")
            {
                if (await this.DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                {
                    // The value 14 and the name "HealTabCancel" are left in shared static state
                    // before the modal is popped, for code elsewhere to read.
                    ApiConstants.PatientDBRefresh = 14;
                    ApiConstants.PatiDBRefName = "HealTabCancel";
                    await Navigation.PopModalAsync();
                }
                else { lbl_cancel.IsEnabled = true; }
            }
            else
            {
                ApiConstants.PatientDBRefresh = 14;
                ApiConstants.PatiDBRefName = "HealTabCancel";
                await Navigation.PopModalAsync();
            }
        }
        /// <summary>
        /// Returning true suppresses the default back navigation. The close logic is sent to the
        /// main thread because it shows a dialog and pops the modal.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GoToBackPage();
            });
            return true;
        }
        /// <summary>
        /// Each time the page appears, the save overlay and loader are hidden and Cancel is
        /// re-enabled.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lbl_cancel.IsEnabled = true;
            ai_loader.IsVisible = false; ai_loader.IsRunning = false; ai_loader.IsEnabled = false;
            st_layer.IsVisible = false; cnt_actBackgnd.IsVisible = false;
        }
        /// <summary>
        /// The item text at the selected index is matched against ConsumptionList by title. If
        /// titles repeat, the last match sets the ID. An index of -1 means the selection was
        /// cleared, and it leaves the fields unchanged.
        /// </summary>
        private void Cpic_cnsptn_SelectedIndexChanged(object sender, EventArgs e)
        {
            int SelectedIndex = cpic_cnsptn.SelectedIndex;
            if (cpic_cnsptn.SelectedIndex != -1)
            {
                string Title = cpic_cnsptn.Items[SelectedIndex];
                foreach (MasterDataModel master in ConsumptionList)
                {
                    if (master.Title == Title)
                    {
                        AlcoholconsumptionSelectID = master.ID;
                        AlcoholconsumptionSelectName = master.Title;
                    }
                }
            }
        }
        /// <summary>
        /// Maps the picked text to its Yes/No entry in ObjList. For example, index 1 gives "No", so
        /// SmokerSelectID becomes 2.
        /// </summary>
        private void Cpic_smoker_SelectedIndexChanged(object sender, EventArgs e)
        {
            int SelectedIndex = cpic_smoker.SelectedIndex;
            if (cpic_smoker.SelectedIndex != -1)
            {
                string Title = cpic_smoker.Items[SelectedIndex];
                foreach (MasterDataModel master in ObjList)
                {
                    if (master.Title == Title)
                    {
                        SmokerSelectID = master.ID;
                        SmokerSelectName = master.Title;
                    }
                }
            }
        }
        /// <summary>
        /// Works like the smoker handler, and it also shows and enables the consumption row only
        /// for "Yes". Picking "No" hides the row but leaves any earlier consumption selection in
        /// its fields.
        /// </summary>
        private void Cpic_Alcohol_SelectedIndexChanged(object sender, EventArgs e)
        {
            int SelectedIndex = cpic_Alcohol.SelectedIndex;
            if (cpic_Alcohol.SelectedIndex != -1)
            {
                string Title = cpic_Alcohol.Items[SelectedIndex];
                foreach (MasterDataModel master in ObjList)
                {
                    if (master.Title == Title)
                    {
                        AlcoholSelectID = master.ID;
                        AlcoholSelectName = master.Title;
                        if (Title == "Yes")
                        {
                            gd_cnsptn.IsVisible = true;
                            gd_cnsptn.IsEnabled = true;
                        }
                        else
                        {
                            gd_cnsptn.IsVisible = false;
                            gd_cnsptn.IsEnabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the list in memory without a database read: "Yes" gets ID 1 and "No" gets ID 2.
        /// Both pickers receive the same titles in the same order, so their indexes line up with
        /// ObjList.
        /// </summary>
        public void GetMasterDatafromDB()
        {
            MasterDataModel master = new MasterDataModel();
            master = new MasterDataModel();
            master.ID = 1;
            master.Title = "Yes";
            HabitTypelistitems.Add(master);
            master = new MasterDataModel();
            master.ID = 2;
            master.Title = "No";
            HabitTypelistitems.Add(master);


            foreach (MasterDataModel master1 in HabitTypelistitems)
            {
                cpic_smoker.IsEnabled = true;
                cpic_Alcohol.IsEnabled = true;
                cpic_smoker.Items.Add(master1.Title);
                cpic_Alcohol.Items.Add(master1.Title);
                ObjList.Add(master1);
            }
        }
        /// <summary>
        /// Shows the locally cached consumption masters right away, then asks the API for changes
        /// since the stored refresh time of API entry 165. It reloads the picker only when the API
        /// returns at least one row.
        /// </summary>
        public async void GetConsumptionMaster()
        {
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(165);
            GetConsumptionMasterfrmDB();
            try
            {
                var url = ApiConstants.GetConsumptionMaster;
                var obj = new JObject();
                obj.Add("ConsumptionID", 0);
                obj.Add("LanguageType", "English");
                // This expects a last-refresh row to exist for ID 165, because index 0 is read
                // without a count check.
                obj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    ConsumptionMastersApi = await MasterApiServices.GetAllMasterDataAsyncSta(obj, url);
                    if (ConsumptionMastersApi.objConsumptionMasterList.Count > 0)
                    {
                        // The new refresh time is taken from the first returned row, and it is
                        // saved before the rows are inserted locally.
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi() { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = ConsumptionMastersApi.objConsumptionMasterList[0].RefreshDateTime });
                        await MasterDBServices.InsertConsumptionMasterAsync(ConsumptionMastersApi.objConsumptionMasterList);
                        GetConsumptionMasterfrmDB();
                    }
                }
                else
                {
                    // When offline, the cached list from the earlier database load stays in place
                    // and only an alert is shown.
                    await this.DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
        }
        /// <summary>
        /// Rebuilds the consumption picker and ConsumptionList together from the database. This
        /// keeps the picker items in the same order as the list that the handler matches titles
        /// against.
        /// </summary>
        private async void GetConsumptionMasterfrmDB()
        {
            try
            {
                ConsumptionListDb = await MasterDBServices.GetConsumptionMastersDb();
                PatientHabitDetails = await PatientsinfoDBServices.GetHabitsDetailsByID(UserID);
                cpic_cnsptn.Items.Clear();
                // The loop walks a copy made by ToList, because removing items from the collection
                // while enumerating it directly would throw.
                foreach (MasterDataModel c in ConsumptionList.ToList()) { ConsumptionList.Remove(c); }
                foreach (consumptionmaster consumption in ConsumptionListDb)
                {
                    cpic_cnsptn.IsEnabled = true;
                    MasterDataModel master = new MasterDataModel();
                    master.ID = consumption.ConsumptionID;
                    master.Title = consumption.ConsumptionName;
                    cpic_cnsptn.Items.Add(master.Title);
                    ConsumptionList.Add(master);
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
        }
        /// <summary>
        /// Bound as the Save button's click handler, which hands off to validation.
        /// </summary>
        public void OnSaveClicked(object sender, EventArgs args)
        {
            SaveValidations();
        }
        /// <summary>
        /// Smoker is checked before alcohol, so only the first missing choice is reported. No
        /// consumption level is required, even when drinking is Yes.
        /// </summary>
        private void SaveValidations()
        {
            if (SmokerSelectID != 0 && SmokerSelectName != "")
            {
                if (AlcoholSelectID != 0 && AlcoholSelectName != "")
                {
                    SaveHabitDetails();
                }
                else
                {
                    this.DisplayAlert(AppResources.alert, AppResources.plsselalchlalert, AppResources.ok);
                }
            }
            else
            {
                this.DisplayAlert(AppResources.alert, AppResources.plsselsmokalert, AppResources.ok);
            }
        }
        /// <summary>
        /// Sends the current selection as JSON and shows a blocking overlay while the request runs.
        /// Every exit path hides that overlay and re-enables Save. On success it refreshes the
        /// local habits copy before it navigates away.
        /// </summary>
        private async void SaveHabitDetails()
        {
            try
            {
                var url = ApiConstants.SaveHabitsInfo;
                var obj = new JObject();
                // HabitsID is always sent as 1, and whether the call adds or updates is read from
                // the NewID in the response.
                obj.Add("HabitsID", 1);
                obj.Add("UserId", UserID);
                obj.Add("Smoker", SmokerSelectName);
                obj.Add("Alcohol", AlcoholSelectName);
                // ConsumptionId is zeroed only when both the ID and the name are empty. For
                // example, ID 3 with name "Daily" sends 3.
                if (AlcoholconsumptionSelectID == 0 && AlcoholconsumptionSelectName == "")
                {
                    obj.Add("ConsumptionId", 0);
                }
                else
                {
                    obj.Add("ConsumptionId", AlcoholconsumptionSelectID);
                }
                obj.Add("CreatedBy", ApiConstants.LoginDoctorID);
                obj.Add("UpdatedBy", 0);
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        cnt_actBackgnd.IsVisible = true;
                        st_layer.IsVisible = true;
                        ai_loader.IsRunning = true;
                        ai_loader.IsVisible = true;
                        ai_loader.IsEnabled = true;
                        lbl_loatext.Text = AppResources.savedatamsg;
                        // Save is disabled for the whole request so a second tap cannot post the
                        // same habits twice.
                        btn_save.IsEnabled = false;
                        Response = await PatientsinfoApiServices.SaveMedicineNewSchedule(obj, url);
                        
                        if (Response.IsSuccessful)
                        {
                            // This is awaited so the local database holds the server's copy of the
                            // habits before the page closes.
                            await GetPatientHabitsDetails();
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            btn_save.IsEnabled = true;
                            // NewID decides the success message. Zero is treated as an update and
                            // any other value as an add.
                            int id = Response.NewID;
                            GoToDashboardPage(id);
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgnd.IsVisible = false;
                            btn_save.IsEnabled = true;
                            await this.DisplayAlert(AppResources.error, Response.ErrorMessage.ToString(), AppResources.ok);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ai_loader.IsRunning = false;
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgnd.IsVisible = false;
                        btn_save.IsEnabled = true;
                        await this.DisplayAlert(AppResources.failed, AppResources.hbtsaddfailagnalert, AppResources.ok);
                    }
                }
                else
                {
                    // The overlay is hidden here even though it is not shown on this offline path.
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgnd.IsVisible = false;
                    btn_save.IsEnabled = true;
                    await this.DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_loader.IsRunning = false;
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                st_layer.IsVisible = false;
                cnt_actBackgnd.IsVisible = false;
                btn_save.IsEnabled = true;
                await this.DisplayAlert(AppResources.failed, AppResources.hbtsaddfailagnalert, AppResources.ok);
            }
        }
        //Get Patient Habits Details
        public async Task<bool> GetPatientHabitsDetails()
        {
            bool InsertStatus = false;
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(147);
                PatientHabitDetails = await PatientsinfoDBServices.GetHabitsDetailsByID(UserID);
                var url = ApiConstants.GetUserHabits;
                var obj = new JObject();
                obj.Add("UserID", UserID);
                obj.Add("LanguageType", "English");
                obj.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    ObjHealthDetails = await PatientsinfoApiServices.GetUserHabitsDetailsAPI(obj, url);
                    if (ObjHealthDetails.objUserHabitsList.Count > 0)
                    {
                        // The refresh time is moved forward only when rows were returned, taking
                        // the first row's timestamp, so an empty reply leaves the next request
                        // unchanged.
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi() { ID = ObjLastRefresh[0].ID, ApiName = ObjLastRefresh[0].ApiName, RefreshDateTime = ObjHealthDetails.objUserHabitsList[0].RefreshDateTime });
                        if (ObjHealthDetails.objUserHabitsList.Count > 0)
                        {
                            InsertStatus = await PatientsinfoDBServices.InsertUserHabitsDetailsAsync(ObjHealthDetails.objUserHabitsList);
                            // Reloads the local habits after the insert, so PatientHabitDetails
                            // matches what was just stored.
                            PatientHabitDetails = await PatientsinfoDBServices.GetHabitsDetailsByID(UserID);
                        }
                    }
                }
                else
                {
                    await this.DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }
        /// <summary>
        /// Neither the alert nor the pop is awaited, so the modal starts closing as soon as the
        /// success message is raised.
        /// </summary>
        public void GoToDashboardPage(int id)
        {
            if (id == 0)
            {
                this.DisplayAlert(AppResources.success, AppResources.hbtsupdtsucsalert, AppResources.ok);
            }
            else
            {
                this.DisplayAlert(AppResources.success, AppResources.hbtsaddsucsalert, AppResources.ok);
            }
            // "HealTabAdd" replaces the name only when the shared flag already holds 14, and
            // otherwise the page just pops.
            if (ApiConstants.PatientDBRefresh == 14)
            {
                ApiConstants.PatiDBRefName = "HealTabAdd";
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopModalAsync();
            }
        }
    }
}

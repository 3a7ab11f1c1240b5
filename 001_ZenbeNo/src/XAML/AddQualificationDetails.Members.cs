using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using ZenbeNo.Models;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    //The members of AddQualificationDetails that its parts call and no part holds, written after their twins in AddSpecializationDetails
    public partial class AddQualificationDetails : ContentPage
    {
        public async void GoToBackPage()
        {
            lbl_cancel.IsEnabled = false;
            DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(QualID);

            if (IsNavigation == "Edit")
            {
                if (DoctorQualifiListByID.Count > 0 && (SelectedQualificationID != DoctorQualifiListByID[0].QualificationID ||
                    SelectedYear != DoctorQualifiListByID[0].Year.ToString() || cent_collname.Text != DoctorQualifiListByID[0].College))
                {
                    if (await DisplayAlert(AppResources.alert, AppResources.donyouclosealert, AppResources.yes, AppResources.no))
                    {
                        ViewToolbar();
                        GotoView();
                    }
                    else
                    {
                        lbl_cancel.IsEnabled = true;
                    }
                }
                else
                {
                    ViewToolbar();
                    GotoView();
                }
            }
            else if (IsNavigation == "View")
            {
                GotoProfile();
            }
            else
            {
                if (SelectedQualificationID > 0 || SelectedYear != "0" || (cent_collname.Text != null && cent_collname.Text != ""))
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

        public void GotoProfile()
        {
            ToolbarItems.Clear();
            ApiConstants.DoctorProfileRefresh = 6;
            Navigation.PopModalAsync();
        }

        public void GotoDocProfile()
        {
            ToolbarItems.Clear();
            ApiConstants.DoctorProfileRefresh = 2;
            Navigation.PopModalAsync();
        }

        public void GotoView()
        {
            IsNavigation = "View";
            st_viewquali.IsVisible = true;
            st_addquali.IsVisible = false;
            cpic_qualifiList.Title = "";
            cent_qualiname.Text = "";
            cent_collname.Text = "";
            cpic_year.Title = "";
            SelectedYear = "0";
            OnAppearing();
            st_main.VerticalOptions = LayoutOptions.FillAndExpand;
            GetQualificationDetailsfromDB();
            btn_delte.IsVisible = true;
            btn_edit.IsVisible = true;
            btn_close.IsVisible = true;
            lbl_cancel.IsVisible = false;
            btn_save.IsVisible = false;
        }

        public async void GetQualificationDetailsfromDB()
        {
            try
            {
                if (ApiConstants.LoginDoctorID > 0)
                {
                    QualificationDetails = await DoctorinfoDBServices.GetDocQualiDetails(ApiConstants.LoginDoctorID);
                    if (QualificationDetails.Count > 0)
                    {
                        QualificationDetails = QualificationDetails.OrderByDescending(x => x.DoctorQualificationID).ToList();
                        lv_qualifiList.ItemsSource = QualificationDetails;
                        List<doctorqualificationdetails> list = QualificationDetails.Where(x => x.DoctorQualificationID == QualID).ToList();
                        if (list.Count == 0)
                        {
                            list = QualificationDetails;
                        }
                        QualID = list[0].DoctorQualificationID;
                        lv_qualifiList.SelectedItem = list.FirstOrDefault();
                        GetDoctorQualiDetailsDb(QualID);
                        lv_qualifiList.ItemSelected -= QualifiList_ItemSelected;
                        lv_qualifiList.ItemSelected += QualifiList_ItemSelected;
                    }
                    else
                    {
                        lv_qualifiList.ItemsSource = QualificationDetails;
                        IsNavigation = "View";
                        GotoProfile();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        void QualifiList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as doctorqualificationdetails;
            if (e.SelectedItem != null)
            {
                QualID = item.DoctorQualificationID;
                GetDoctorQualiDetailsDb(QualID);
            }
        }

        public async void GetQualificationListfromDb()
        {
            QualificationListDb = await MasterDBServices.GetQualificationMastersDb();
            DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(QualID);
            cpic_qualifiList.Items.Clear();
            foreach (MasterDataModel item in QualificationMastersList.ToList())
            {
                QualificationMastersList.Remove(item);
            }
            foreach (qualificationmaster item in QualificationListDb)
            {
                cpic_qualifiList.IsEnabled = true;
                MasterDataModel qual = new MasterDataModel();
                qual.ID = item.QualificationID;
                qual.Title = item.QualificationName;
                cpic_qualifiList.Items.Add(qual.Title);
                QualificationMastersList.Add(qual);
            }
            if (IsNavigation == "Edit" && DoctorQualifiListByID.Count > 0)
            {
                cpic_qualifiList.Title = DoctorQualifiListByID[0].QualificationName;
                if (DoctorQualifiListByID[0].QualificationName == "Others")
                {
                    cent_qualiname.IsVisible = true;
                    cent_qualiname.IsEnabled = true;
                    cent_qualiname.Text = DoctorQualifiListByID[0].QualificationText;
                }
                cent_collname.Text = DoctorQualifiListByID[0].College;
                SelectedQualificationID = DoctorQualifiListByID[0].QualificationID;
                SelectedQualificationName = DoctorQualifiListByID[0].QualificationName;
            }
        }

        public async void GetQualificationMaster()
        {
            GetQualificationListfromDb();
            string Url = ApiConstants.GetQualificationMaster;
            JObject data = new JObject();
            data.Add("QualificationID", 0);
            data.Add("LanguageType", "English");
            data.Add("RefreshDateTime", LastRefreshDBServices.DefaultRefreshDateTime);
            if (CheckInternet.IsConnecttoNET())
            {
                QualificationMastersApi = await MasterApiServices.GetAllMasterDataStatic(data, Url);
                try
                {
                    if (QualificationMastersApi.objQualificationList.Count > 0)
                    {
                        await MasterDBServices.InsertQualificatioMasterAsync(QualificationMastersApi.objQualificationList);
                        GetQualificationListfromDb();
                    }
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
        }

        public async Task<bool> GetDoctorQualiDetails()
        {
            bool InsertStatus = false;
            try
            {
                List<lastrefreshapi> ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(109);
                JObject payload = new JObject();
                payload.Add("DoctorID", ApiConstants.LoginDoctorID);
                payload.Add("LanguageType", "English");
                payload.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);
                if (CheckInternet.IsConnecttoNET())
                {
                    objDoctorDetails = await DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(payload, ApiConstants.GetDoctorQualification);
                    if (objDoctorDetails.objDoctorQualificationList.Count > 0)
                    {
                        await LastRefreshDBServices.UpdateLastRefreshapi(new lastrefreshapi
                        {
                            ID = ObjLastRefresh[0].ID,
                            ApiName = ObjLastRefresh[0].ApiName,
                            RefreshDateTime = objDoctorDetails.objDoctorQualificationList[0].RefreshDateTime
                        });
                        InsertStatus = await DoctorinfoDBServices.InsertDocQualiDetailstoDB(objDoctorDetails.objDoctorQualificationList);
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return InsertStatus;
        }

        public async void DeleteClick()
        {
            if (await DisplayAlert(AppResources.alert, AppResources.doyudeldetalert, AppResources.yes, AppResources.no))
            {
                DoctorQualifiListByID = await DoctorinfoDBServices.GetDocQualiDetailsByID(QualID);
                if (DoctorQualifiListByID.Count > 0)
                {
                    JObject payload = new JObject();
                    payload.Add("DoctorQualificationID", DoctorQualifiListByID[0].DoctorQualificationID);
                    if (CheckInternet.IsConnecttoNET())
                    {
                        Response = await DoctorinfoApiServices.SaveDoctorDetails(payload, ApiConstants.DeleteDoctorQualification);
                        if (Response.IsSuccessful)
                        {
                            await App.Database.DBConnection().ExecuteAsync("delete from doctorqualificationdetails where DoctorQualificationID = ?", DoctorQualifiListByID[0].DoctorQualificationID);
                            IsNavigation = "View";
                            GetQualificationDetailsfromDB();
                        }
                        else
                        {
                            await DisplayAlert(AppResources.failed, Response.ErrorMessage, AppResources.ok);
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                    }
                }
            }
        }
    }
}

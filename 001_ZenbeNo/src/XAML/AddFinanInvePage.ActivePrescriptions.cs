using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class AddFinanInvePage : ContentPage
    {
        public async System.Threading.Tasks.Task<bool> GetActivePrescriptionsList(int id)
        {
            bool insertresult = false;
            string RefreshDateTime = "";
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(138);
                var ObjPatientLastRefresh = await LastRefreshDBServices.SelectPatientWithApiID(138, id);
                if (ObjPatientLastRefresh.Count > 0 && ObjPatientLastRefresh != null)
                {
                    RefreshDateTime = ObjPatientLastRefresh[0].RefreshDateTime;
                }
                else if (ObjLastRefresh.Count > 0)
                {
                    RefreshDateTime = ObjLastRefresh[0].RefreshDateTime;
                }

                var jObject = new JObject {{"UserId", id}, {"languagetype", "English"}, {"RefreshDateTime", RefreshDateTime} };
                string apikey = ApiConstants.GetPatientPrescriptionDetails_Active;
                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        var PatientPrescriptionDetailsApi = await PatientsinfoApiServices.GetUserPrescriptionsListAPI(jObject, apikey);
                        if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0 || PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                        {
                            patientlastrefreshapi objlastrefresh = new patientlastrefreshapi();
                            objlastrefresh.ID = ObjLastRefresh[0].ID;
                            objlastrefresh.ApiName = ObjLastRefresh[0].ApiName;
                            objlastrefresh.UserID = id;
                            if (PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList.Count > 0)
                            {
                                objlastrefresh.RefreshDateTime = PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList[0].RefreshDateTime;
                                await LastRefreshDBServices.UpdatePatientLastRefreshApi(objlastrefresh);
                            }
                            insertresult = await PatientsinfoDBServices.InsertActivePrescriptionsAsync(PatientPrescriptionDetailsApi.ObjDoctorPatientPrescDetailsActiveList);

                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionUpdateList.Count > 0)
                                {
                                    await UpdatePrescList(PatientPrescriptionDetailsApi.objPrescriptionUpdateList);
                                }
                            }catch(Exception ex)
                            {
                                ex.Message.ToString();
                            }

                            try
                            {
                                if (PatientPrescriptionDetailsApi.objPrescriptionDeleteList.Count > 0)
                                {
                                    await DeletePrescList(PatientPrescriptionDetailsApi.objPrescriptionDeleteList);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Message.ToString();
                            }
                            GetActivePrescfromDb(id);

                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgd.IsVisible = false;
                        }
                        else
                        {
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            ai_loader.IsRunning = false;
                            st_layer.IsVisible = false;
                            cnt_actBackgd.IsVisible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        ai_loader.IsVisible = false;
                        ai_loader.IsEnabled = false;
                        ai_loader.IsRunning = false;
                        st_layer.IsVisible = false;
                        cnt_actBackgd.IsVisible = false;
                    }

                }
                else
                {
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    ai_loader.IsRunning = false;
                    st_layer.IsVisible = false;
                    cnt_actBackgd.IsVisible = false;
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ai_loader.IsVisible = false;
                ai_loader.IsEnabled = false;
                ai_loader.IsRunning = false;
                st_layer.IsVisible = false;
                cnt_actBackgd.IsVisible = false;
            }

            return insertresult;
        }


        public async System.Threading.Tasks.Task<bool> UpdatePrescList(IList<ObjPrescriptionUpdateList> preslist)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < preslist.Count; i++)
                {
                    var statement = "update patientprescriptionlist set PrescriptionStatusName= ?, StatusID = ? where MyMedicineId = ?";
                    App.Database.DBConnection().ExecuteAsync(statement, preslist[i].PrescriptionStatusName, preslist[i].StatusID, preslist[i].MyMedicineId).Wait();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;

                try
                {
                    for (int i = 0; i < preslist.Count; i++)
                    {
                        var statement = "update patientprescriptionlist set StatusID = ?, PrescriptionStatusName= ? where MyMedicineId = ?";
                        App.Database.DBConnection().ExecuteAsync(statement, preslist[i].StatusID, preslist[i].PrescriptionStatusName, preslist[i].MyMedicineId).Wait();
                        result = true;
                    }
                }
                catch (Exception ex1)
                {
                    ex1.Message.ToString();
                    result = false;
                }
            }
            return result;
        }

        public async System.Threading.Tasks.Task<bool> DeletePrescList(IList<ObjPrescriptionDeleteList> preslist)
        {
            bool result = false;
            try
            {
                for (int i = 0; i < preslist.Count; i++)
                {
                    var statement = "Delete from patientprescriptionlist where MyMedicineId = ?";
                     App.Database.DBConnection().ExecuteAsync(statement, preslist[i].MyMedicineId).Wait();
                    App.Database.DBConnection().ExecuteAsync("delete from patientprescriptionimages where MyMedicineID = ?", preslist[i].MyMedicineId).Wait();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                result = false;
            }
            return result;
        }
        public async void GetActivePrescfromDb(int id)
        {
            try
            {
                ActivePrescriptions = await PatientsinfoDBServices.GetPrescriptionById(ApiConstants.FAIPreID);
                if (ActivePrescriptions.Count > 0)
                {
                    foreach (var item in ActivePrescriptions)
                    {
                        if (!ApiConstants.FAIPreCheckList.Any(x => x.MyMedicineId == item.MyMedicineId))
                        {
                            ApiConstants.FAIPreCheckList.Add(item);
                        }
                    }
                    lv_prescrList.IsVisible = true;
                    try
                    {
                        ApiConstants.FAIPreCheckList = ApiConstants.FAIPreCheckList.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd-MM-yyyy", null)).ThenByDescending(x=>x.MyMedicineId).ToList();
                    }catch(Exception ex)
                    {
                        ex.Message.ToString();
                        try
                        {
                            ApiConstants.FAIPreCheckList = ApiConstants.FAIPreCheckList.OrderByDescending(x => DateTime.ParseExact(x.DateOfPrescription, "dd/MM/yyyy", null)).ThenByDescending(x => x.MyMedicineId).ToList();
                        }
                        catch(Exception ex1)
                        {
                            ex1.Message.ToString();
                            ApiConstants.FAIPreCheckList = ApiConstants.FAIPreCheckList.OrderByDescending(x =>x.MyMedicineId).ToList();
                        }
                    }
                    lv_prescrList.HeightRequest = (ApiConstants.FAIPreCheckList.Count *105) + (ApiConstants.FAIPreCheckList.Count * 10);
                    lv_prescrList.ItemsSource = ApiConstants.FAIPreCheckList;
                    lv_prescrList.ItemSelected -= (ActivePresc_Selected);
                    lv_prescrList.ItemSelected += (ActivePresc_Selected);
                }
                else
                {
                    lv_prescrList.IsVisible = true;
                    lv_prescrList.ItemsSource = ApiConstants.FAIPreCheckList;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }


        }

        void ActivePresc_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedPrescription = e.SelectedItem;
            if (e.SelectedItem != null)
            {
                try
                {
                    var prescriptionList = sender as ListView;
                    prescriptionList.SelectedItem = null;
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                }
            }
        }
    }
}

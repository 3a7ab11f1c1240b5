using ZenbeNo.Models;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Resx;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;
using Newtonsoft.Json.Linq;
using Plugin.CrossPlacePicker;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAddressDetails : ContentPage
    {
        public static string Result_Address = "";
        public static string Result_GooglePlaceID = "";
        public static string Result_Name = "";
        public static string AddressTitle = "";
        public static  int AddressTypeID = 0;
        public static int AddrID = 0;
        public static string IsNavigation = "";

        public ObservableCollection<MasterDataModel> AddressTypeMastersList { get; set; }

        AllMasterDataModel AddressMasterDataApi = new AllMasterDataModel();
        public List<doctoraddressdetails> DoctorAddressList = new List<doctoraddressdetails>();
        public List<addresstypemaster> AddresstypeListDb = new List<addresstypemaster>();
        public List<doctoraddressdetails> DoctorAddressListByID = new List<doctoraddressdetails>();
        public List<doctorlogindetails> LoginDetails = new List<doctorlogindetails>();
        DoctorDetailsModel objDoctorAddressdetails = new DoctorDetailsModel();
        WebAPICommonResponse Response = new WebAPICommonResponse();

        public AddAddressDetails(int id, string name)
        {
            InitializeComponent();
            this.BindingContext = this;
            AddrID = id;
            IsNavigation = name;
            AddressTypeID = 0;
            AddressTitle = "";
            Result_GooglePlaceID = "";
            AddressTypeMastersList = new ObservableCollection<MasterDataModel>();

            if (CheckInternet.IsConnecttoNET())
            {
                GetAddressMasters();
            }
            else
            {
                GetAddresssTypeListfromDb();
            }
            pic_AddrTypeList.IsEnabled = false;

            //Labels Gesture recognisation
            InitalizingLabels();
            if (IsNavigation == "View")
            {
                st_viewaddress.IsVisible = true;
                st_addaddress.IsVisible = false;
                GetDoctorAddressDetailsDb();
                cnt_pagename.Text = AppResources.viewaddress;
                btn_edit.IsVisible = true;
                btn_close.IsVisible = true;

                lbl_cancel.IsVisible = false;
                btn_addnew.IsVisible = false;

            }
            else
            {
                st_viewaddress.IsVisible = false;
                st_addaddress.IsVisible = true;
                cnt_pagename.Text = AppResources.addaddress;
                btn_edit.IsVisible = false;
                btn_close.IsVisible = false;

                lbl_cancel.IsVisible = true;
                btn_addnew.IsVisible = true;
            }

            pic_AddrTypeList.SelectedIndexChanged += Pic_TypeList_SelectIndexChanged;
            imv_back.Clicked += delegate
            {
                GoToBackPage();
            };


        }

        #region InitalizingLabels
        public void InitalizingLabels()
        {
            var tapSave = new Xamarin.Forms.TapGestureRecognizer();
            tapSave.Tapped += (s, e) =>
            {
                GetGeoLocation();

            };
            clab_location.GestureRecognizers.Add(tapSave);

            var tapCancel = new Xamarin.Forms.TapGestureRecognizer();
            tapCancel.Tapped += (s, e) =>
            {
                GoToBackPage();
            };
            lbl_cancel.GestureRecognizers.Add(tapCancel);
        }
        #endregion

        public async void GetDoctorAddressDetailsDb()
        {
            DoctorAddressListByID = await DoctorinfoDBServices.GetDocAddressDetailsByID(AddrID);

            if(DoctorAddressListByID.Count > 0)
            {
                view_addrtypename.Text = DoctorAddressListByID[0].AddressTypeName;
                view_addrlocaname.Text = DoctorAddressListByID[0].Doctor_Address;
            }
        }

        #region OnAppearing
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ai_loader.IsEnabled = false;
            ai_loader.IsVisible = false;
            ai_loader.IsRunning = false;
        }
        #endregion

        #region PicTypelist_selected_changed
        public void Pic_TypeList_SelectIndexChanged(object sender, EventArgs e)
        {
            var selected_picindex = pic_AddrTypeList.SelectedIndex;
            if (selected_picindex < 0)
            {
                return;
            }
            var selectedtitle=pic_AddrTypeList.Items[selected_picindex];
            foreach (var item  in AddressTypeMastersList)
            {
               if(item.Title == selectedtitle)
                {
                    AddressTitle = item.Title;
                    AddressTypeID = item.ID;
                    break;
                }
              
            }

        }

        #endregion

        #region GetGeoLocation Using Geocode
        public async void GetGeoLocation()
        {
            if (CheckInternet.IsConnecttoNET())
            {
                try
                {
                    Places places = await CrossPlacePicker.Current.Display(null);

                    if (places != null)
                    {
                        Result_Address = places.Name + places.Address;
                        Result_GooglePlaceID = places.PlaceId;
                        clab_location.Text = Result_Address;
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert(AppResources.error, ex.Message.ToString(), AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
            
        }


        #endregion

        #region SaveAddressDetails
        public async void SaveAddressDetails()
        {
            if(CheckInternet.IsConnecttoNET())
            {
                try
                {
                    string api = ApiConstants.SaveDoctorAlternateAddress;
                    JObject js = new JObject();
                    if (ApiConstants.LoginDoctorID > 0)
                    {
                        int addressid = 0;
                        if (IsNavigation == "View")
                        {
                            addressid = AddrID;
                        }
                        else { AddrID = 0; addressid = AddrID; }

                        js.Add("DoctorAddressID", addressid);
                        js.Add("DoctorID", ApiConstants.LoginDoctorID);
                        js.Add("Doctor_Address", clab_location.Text.TrimEnd(' '));
                        js.Add("AddressTypeID", AddressTypeID);
                        js.Add("GooglePlacID", Result_GooglePlaceID);
                        js.Add("Privacy", "None");
                        js.Add("CreatedBy", ApiConstants.LoginDoctorID);
                        js.Add("UpdatedBy", ApiConstants.LoginDoctorID);

                        if (CheckInternet.IsConnecttoNET())
                        {
                            try
                            {
                                ai_loader.IsRunning = true;
                                ai_loader.IsVisible = true;
                                ai_loader.IsEnabled = true;
                                btn_addnew.IsEnabled = false;
                                Response = await DoctorinfoApiServices.SaveDoctorDetails(js,api);
                                if (Response.IsSuccessful)
                                {
                                    await GetDoctorAddress();

                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    btn_addnew.IsEnabled = true;
                                    IsNavigation = "";
                                    await DisplayAlert("Success", "Address Added Successfully...", AppResources.ok);
                                    GotoDoctorProfile();
                                }
                                else
                                {
                                    ai_loader.IsRunning = false;
                                    ai_loader.IsVisible = false;
                                    ai_loader.IsEnabled = false;
                                    btn_addnew.IsEnabled = true;
                                    await DisplayAlert("Failed",Response.ErrorMessage.ToString(), AppResources.ok);
                                }

                            }
                            catch (Exception ex)
                            {
                                var msg = ex.Message.ToString();
                                ai_loader.IsRunning = false;
                                ai_loader.IsVisible = false;
                                ai_loader.IsEnabled = false;
                                btn_addnew.IsEnabled = true;

                            }
                        }
                        else
                        {
                            ai_loader.IsRunning = false;
                            ai_loader.IsVisible = false;
                            ai_loader.IsEnabled = false;
                            btn_addnew.IsEnabled = true;
                            await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                        }



                    }
                }
                catch (Exception ex)
                {
                    var msg = ex.Message.ToString();
                    await DisplayAlert(AppResources.error, "Address Adding Failed,try again...", AppResources.ok);
                    ai_loader.IsRunning = false;
                    ai_loader.IsVisible = false;
                    ai_loader.IsEnabled = false;
                    btn_addnew.IsEnabled = true;
                }
            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
            
        }


        public void GotoDoctorProfile()
        {
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
        }
        #endregion

        #region GetAddress_Masters
        public async void GetAddressMasters()
        {
            var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(117);

            GetAddresssTypeListfromDb();
            string api = ApiConstants.GetAddressTypeMasterList;
            JObject js = new JObject();
            js.Add("AddressTypeID", 0);
            js.Add("LanguageType", "English");
            js.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);



            if (CheckInternet.IsConnecttoNET())
            {
                AddressMasterDataApi = await MasterApiServices.GetAllMasterDataAsyncSta(js, api);
                try
                {
                    if(AddressMasterDataApi.objAddressTypeList.Count>0)
                    {
                        //Update  Last Refreshdatetime
                        lastrefreshapi lstapi = new lastrefreshapi();
                        lstapi.ID = ObjLastRefresh[0].ID;
                        lstapi.ApiName = ObjLastRefresh[0].ApiName;
                        lstapi.RefreshDateTime = AddressMasterDataApi.objAddressTypeList[0].RefreshDateTime;

                        await LastRefreshDBServices.UpdateLastRefreshapi(lstapi);
                        await MasterDBServices.InsertAddressTypeMasterAsync(AddressMasterDataApi.objAddressTypeList);
                        //Getting addresstypelist from db
                        GetAddresssTypeListfromDb();

                    }
                }
                catch (Exception ex)
                {
                    var msg= ex.Message.ToString();
                }

            }
            else
            {
                await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
            }
           
        }

        #endregion

        #region GetAddresssTypeList
            public async void GetAddresssTypeListfromDb()
        {
            AddresstypeListDb = await MasterDBServices.GetAddressTypeMastersDb();

            DoctorAddressListByID = await DoctorinfoDBServices.GetDocAddressDetailsByID(AddrID);
            if (IsNavigation == "Edit")
            {
                pic_AddrTypeList.IsEnabled = true;
                pic_AddrTypeList.Title = DoctorAddressListByID[0].AddressTypeName.ToString();
                clab_location.Text = DoctorAddressListByID[0].Doctor_Address;
                AddressTitle = DoctorAddressListByID[0].AddressTypeName;
                AddressTypeID = DoctorAddressListByID[0].AddressTypeID;
            }
            else
            {
                pic_AddrTypeList.Items.Clear();
                AddressTypeMastersList.Clear();
                foreach (var i in AddresstypeListDb)
                {
                    pic_AddrTypeList.IsEnabled = true;
                    MasterDataModel objAddTypeList = new MasterDataModel();
                    if (i.AddressTypeID != 3)
                    {
                        objAddTypeList = new MasterDataModel();
                        objAddTypeList.ID = i.AddressTypeID;
                        objAddTypeList.Title = i.AddressTypeName;
                        pic_AddrTypeList.Items.Add(objAddTypeList.Title);
                        AddressTypeMastersList.Add(objAddTypeList);
                    }
                }
                
            }

        }

        #endregion

        #region GetDoctoraddress
        public async Task<bool> GetDoctorAddress()
        {
            bool InsertStatus = false;
            try
            {
                var ObjLastRefresh = await LastRefreshDBServices.SelectWithApiID(125);
                string api = ApiConstants.GetDoctorAddressDetails;
                JObject js = new JObject();
                js.Add("DoctorID", ApiConstants.LoginDoctorID);
                js.Add("LanguageType", "English");
                js.Add("RefreshDateTime", ObjLastRefresh[0].RefreshDateTime);



                if (CheckInternet.IsConnecttoNET())
                {
                    try
                    {
                        objDoctorAddressdetails = await DoctorinfoApiServices.GetDoctorDetailsAsyncAPI(js, api);
                        if (objDoctorAddressdetails.objDoctorAddressList.Count > 0)
                        {
                            lastrefreshapi lstapi = new lastrefreshapi();
                            lstapi.ID = ObjLastRefresh[0].ID;
                            lstapi.ApiName = ObjLastRefresh[0].ApiName;
                            lstapi.RefreshDateTime = objDoctorAddressdetails.objDoctorAddressList[0].RefreshDateTime;

                            await LastRefreshDBServices.UpdateLastRefreshapi(lstapi);
                            if (objDoctorAddressdetails.objDoctorAddressList.Count > 0)
                            {
                                InsertStatus = await DoctorinfoDBServices.InsertDocAddreDetailstoDB(objDoctorAddressdetails.objDoctorAddressList);
                                DoctorAddressList = await DoctorinfoDBServices.GetDoctorAddressDetails(ApiConstants.LoginDoctorID);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        var msg = ex.Message.ToString();

                    }
                }
                else
                {
                    await DisplayAlert(AppResources.alert, AppResources.plscheckinter, AppResources.ok);
                }

            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
            }

            return InsertStatus;
        }

        #endregion

        #region ButtonClickEvents
        private void OnSaveClicked(object sender, EventArgs args)
        {
            if (AddressTypeID > 0)
            {
                if (!string.IsNullOrEmpty(clab_location.Text))
                {
                    SaveAddressDetails();
                }
                else
                {
                    DisplayAlert(AppResources.alert, "Please select location", AppResources.ok);
                }
            }
            else
            {
                DisplayAlert(AppResources.alert, "Please select contact type", AppResources.ok);
            }


        }

        private void OnCloseClicked()
        {
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
        }
        public void GoToBackPage()
        {
            Navigation.PopModalAsync();
            Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
        }
        private async void OnEditClicked(object sender, EventArgs e)
        {
            st_viewaddress.IsVisible = false;
            st_addaddress.IsVisible = true;
            cnt_pagename.Text = AppResources.editaddress;
            pic_AddrTypeList.Title = view_addrtypename.Text;
            clab_location.Text = view_addrlocaname.Text;

            btn_edit.IsVisible = false;
            btn_close.IsVisible = false;

            lbl_cancel.IsVisible = true;
            btn_addnew.IsVisible = true;


            DoctorAddressListByID = await DoctorinfoDBServices.GetDocAddressDetailsByID(AddrID);

            if (DoctorAddressListByID.Count > 0)
            {
                AddressTitle = DoctorAddressListByID[0].AddressTypeName;
                AddressTypeID = DoctorAddressListByID[0].AddressTypeID;
                GetAddresssTypeListfromDb();
            }


        }





        #endregion

        #region DeviceBackButtonPress
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Navigation.PopModalAsync();
                Navigation.PushModalAsync(new NavigationPage(new DoctorProfile()), false);
            });
            return true;
        }
        #endregion
    }
}

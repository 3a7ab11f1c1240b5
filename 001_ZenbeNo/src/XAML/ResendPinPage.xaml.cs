using System;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Models.WebAPIModelsAsync;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.WebAPI.WebApiServices;
using ZenbeNo.Utils;

namespace ZenbeNo.XAML
{
    //Forgot PIN from the login screen: sends the PIN to the registered mobile number (Doctors/DocForgotPassword, as ChangePassword's forgot-PIN link does)
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResendPinPage : ContentPage
    {
        WebAPICommonResponse Response = new WebAPICommonResponse();

        public ResendPinPage()
        {
            InitializeComponent();

            var tapcancel = new TapGestureRecognizer();
            tapcancel.Tapped += (s, e) =>
            {
                Navigation.PopModalAsync();
            };
            lbl_cancel.GestureRecognizers.Add(tapcancel);
        }

        public async void OnSendClicked(object sender, EventArgs e)
        {
            if (cent_loginid.Text != null && cent_loginid.Text.Length == 10)
            {
                if (CheckInternet.IsConnecttoNET())
                {
                    JObject JOForgotPinInput = new JObject();
                    JOForgotPinInput.Add("Username", cent_loginid.Text);
                    JOForgotPinInput.Add("RoleID", 2);
                    Response = await DoctorinfoApiServices.SaveDoctorDetailsApi(JOForgotPinInput, ApiConstants.DocForgotPassword);
                    if (Response.IsSuccessful)
                    {
                        await DisplayAlert(Resx.AppResources.success, Resx.AppResources.pinsentregmobalert, Resx.AppResources.ok);
                        await Navigation.PopModalAsync();
                    }
                    else if (Response.ErrorMessage != null && Response.ErrorMessage != "")
                    {
                        await DisplayAlert(Resx.AppResources.failed, Response.ErrorMessage, Resx.AppResources.ok);
                    }
                    else
                    {
                        await DisplayAlert(Resx.AppResources.failed, Resx.AppResources.invpinplsagnalert, Resx.AppResources.ok);
                    }
                }
                else
                {
                    await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plscheckinter, Resx.AppResources.ok);
                }
            }
            else
            {
                await DisplayAlert(Resx.AppResources.alert, Resx.AppResources.plsenloginid, Resx.AppResources.ok);
            }
        }
    }
}

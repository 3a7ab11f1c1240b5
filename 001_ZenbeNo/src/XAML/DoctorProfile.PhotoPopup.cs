using Plugin.CrossPlacePicker;
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo;
using ImageCircle.Forms.Plugin.Abstractions;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
    {
      private void OnAssitantMoreClick(object sender, EventArgs e)
        {
            try
            {
                int itemid = 0;
                string type = "View";
                Navigation.PushModalAsync(new NavigationPage(new AddDocAssitantDetails(itemid, type)), false);

            }
            catch (Exception x)
            {
                x.Message.ToString();

            }
        }


        //Popup cam/gall test

        public void AddPhotoscamgal () {

            Navigation.PushModalAsync(new NavigationPage(new CameraGalleryPopup()), false);

        }




    }
}

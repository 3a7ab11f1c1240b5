using System;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
    //The fields of AddPlaceofPracticeDetails that its parts use and no part declares
    public partial class AddPlaceofPracticeDetails : ContentPage
    {
        public int SelectedPracticeTypeID, SelectedHospitalNameID, SelectedCountryCodeID;
        public bool Result;
        public TimeSpan CurrentTime;
    }
}

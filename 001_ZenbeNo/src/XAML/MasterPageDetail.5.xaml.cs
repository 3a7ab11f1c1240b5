using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
    }
}

using System.ComponentModel;
using System.Dynamic;
using ZenbeNo.Data;
using ZenbeNo.XAML.Popups;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage , INotifyPropertyChanged
    {
        new public event PropertyChangedEventHandler PropertyChanged;
    }
}

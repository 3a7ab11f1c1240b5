using System.ComponentModel;
using ZenbeNo.Models;
using ZenbeNo.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
    }
}

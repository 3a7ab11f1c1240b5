using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.Utils;
using ZenbeNo.Models;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System.Net.Http.Headers;
using System.Net.Http;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
    }
}

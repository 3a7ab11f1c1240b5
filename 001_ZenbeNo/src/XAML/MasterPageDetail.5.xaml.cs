using Xamarin.Forms;
using ZenbeNo.Model;
using ZenbeNo.MasterPageDetailPages;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using static ZenbeNo.Common.Common;
using ZenbeNo.Common;

namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
    {
    }
}

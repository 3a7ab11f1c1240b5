/*
 * Gives the dashboard page its own property-change event, separate from the inherited one.
 */
using System.ComponentModel;
using System.Dynamic;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    public partial class DashboardPage : ContentPage , INotifyPropertyChanged
    {
        /// <summary>
        /// The new modifier hides the base event, so notifications raised by the base class never
        /// reach these handlers.
        /// </summary>
        new public event PropertyChangedEventHandler PropertyChanged;
    }
}

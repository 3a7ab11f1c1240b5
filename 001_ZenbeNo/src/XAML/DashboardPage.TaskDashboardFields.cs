/*
 * Declares four ObservableCollection fields of this partial dashboard page; each raises change
 * notifications when items are added, removed or replaced.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds DashboardNotification2 items, despite the field's tasks name.
        /// </summary>
        ObservableCollection<DashboardNotification2> _DashboardTasksCollection;
        ObservableCollection<FaveTest> _FaveTestsCollection;
        ObservableCollection<DashboardProject> _DashboardProjectsCollection;
        ObservableCollection<DashboardTasksToDo> _DashboardTasksToDoCollection;
    }
}

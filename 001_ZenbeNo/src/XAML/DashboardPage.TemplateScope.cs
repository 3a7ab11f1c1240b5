/*
 * Nested scope object that pairs an array of parent values with the dashboard page it belongs to.
 */
namespace ZenbeNo.XAML
{
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    
    
    public partial class DashboardPage : Xamarin.Forms.ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        private sealed partial class TemplateScope
        {
            /// <summary>
            /// Null until assigned; elements are stored as plain objects, so readers must cast
            /// them.
            /// </summary>
            internal object[] parentValues;

            internal DashboardPage root;
        }
    }
}

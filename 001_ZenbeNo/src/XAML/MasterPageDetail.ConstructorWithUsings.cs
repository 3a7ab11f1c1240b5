/*
 * Gives the page its parameterless constructor, which builds the page's visual tree from its
 * build-time compiled XAML.
 */
using HelperClasses.Localization;
using HelperClasses.Sharings;
using HelperClasses.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenbeNo.ServiceCallers;
using ZenbeNo.Services.Notification;
using ZenbeNo.Services.ServicesData;
using ZenbeNo.Views.MyPages;
using ImageCircle.Forms.Plugin.Abstractions;
using ZenbeNo.ViewModels;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenbeNo.XAML {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged {
		public MasterPageDetail() {
			// Named XAML elements stay unassigned until this call, so any constructor code that
			// uses them must come after it.
			InitializeComponent();
		}
	}
}

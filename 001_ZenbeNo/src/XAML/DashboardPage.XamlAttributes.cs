using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	[XamlFilePath("XAML\\DashboardPage.xaml")]
	public partial class DashboardPage : ContentPage
	{
	}
}

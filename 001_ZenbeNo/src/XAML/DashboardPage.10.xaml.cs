using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	[XamlFilePath("XAML\\DashboardPage.xaml")]
	public class DashboardPage : ContentPage
	{
	}
}

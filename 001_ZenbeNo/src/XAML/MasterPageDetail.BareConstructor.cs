/*
 * Defines a content page whose XAML is compiled at build time and loaded when constructed.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenbeNo.XAML
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
	{
		public MasterPageDetail ()
		{
			// Must run before any element named in the XAML is used.
			InitializeComponent ();
		}
    }
}

/*
 * Code-behind for a compiled XAML page that builds its controls, then binds them to a newly
 * created view model.
 */
using System;
using System.ComponentModel;
using System.Net.Http;

using Plugin.Connectivity;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenbeNo.TranslateLanguage;

namespace ZenbeNo.XAML
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterPageDetail : ContentPage, INotifyPropertyChanged
	{
		public MasterPageDetail()
		{
			InitializeComponent();

			// Each page instance gets its own view model, so bound state is not shared between
			// pages.
			BindingContext = new MasterDetailPageViewModel();
		}

		void OnCheckButtonClicked(object sender, EventArgs events)
		{

		}

		void OnCheckArchiveClicked(object sender, EventArgs events)
		{
			
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
	}
}

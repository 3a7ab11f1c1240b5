/*
 * Clears lv_bpList's selection whenever an item is picked.
 */
#pragma warning disable CS1591

namespace ZenbeNo.XAML
{
	public partial class PatientBPPage : global::Xamarin.Forms.ContentPage
	{
		
		private void OnItemSelected (object sender, global::Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			// Resetting to null lets the same row be selected again.
			lv_bpList.SelectedItem = null;
		}
    }
}

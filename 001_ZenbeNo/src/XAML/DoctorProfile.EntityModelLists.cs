/*
 * Holds the doctor profile page's shared state as static fields: one observable collection for
 * each profile section (qualifications, specializations, practices, assistants, hospitals,
 * contacts, addresses, experience), a matching second set of the same types, and string values for
 * privacy, location and a place id. Being static, every instance of this partial page sees the
 * same copies.
 */
using ZenbeNo.Api;
using ZenbeNo.Database;
using ZenbeNo.Helpers;
using ZenbeNo.Model;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.CrossPlacePicker.Abstractions;
using Plugin.Media;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace ZenbeNo.XAML
{
	public partial class DoctorProfile : ContentPage, INotifyPropertyChanged
	{
		#region Fields
		/// <summary>
		/// Static, so the collection and its items persist across page instances unless other code
		/// replaces or clears them.
		/// </summary>
		private static ObservableCollection<QualificationEntityModel> _qualificationList;
		private static ObservableCollection<SpecializationEntityModel> _specialList;
		private static ObservableCollection<PracticeEntityModel> _practiceList;
		private static ObservableCollection<AssistantEntityModel> _assistantList;
		private static ObservableCollection<HospitalEntityModel> _hospitalClinicList;
		private static ObservableCollection<ContactEntityModel> _contactList;
		private static ObservableCollection<AddressEntityModel> _addressList;
		private static ObservableCollection<ExperienceEntityModel> _experienceList;
		/// <summary>
		/// Second set of collections, one for each list above with the same element type, held in
		/// separate fields.
		/// </summary>
		private static ObservableCollection<QualificationEntityModel> _tempqualificationList;
		private static ObservableCollection<SpecializationEntityModel> _tempspecialList;
		private static ObservableCollection<PracticeEntityModel> _temppracticeList;
		private static ObservableCollection<AssistantEntityModel> _tempassistantList;
		private static ObservableCollection<HospitalEntityModel> _temphospitalClinicList;
		private static ObservableCollection<ContactEntityModel> _tempcontactList;
		private static ObservableCollection<AddressEntityModel> _tempaddressList;
		private static ObservableCollection<ExperienceEntityModel> _tempexperienceList;
		/// <summary>
		/// Same element type as _specialList but a separate field.
		/// </summary>
		private static ObservableCollection<SpecializationEntityModel> _specialArray;
		/// <summary>
		/// The flag is kept as text starting at "false", so any check must compare strings rather
		/// than test a bool.
		/// </summary>
		public static string IsPrivacy = "false";
		/// <summary>
		/// Latitude and longitude are strings, empty until assigned.
		/// </summary>
		public static string Result_Latitude = "";
		public static string Result_Longitude = "";
		public static string GooglePlaceId = "";
		#endregion
		#region Constructor
	
		#endregion
	}
}

/*
 * Holds eight static, public lists of database table rows for the thread post page, each created
 * empty when the type is initialised. Being static, they are shared by every instance of the page
 * rather than held per page, and being public fields, any code can add to, clear or replace them.
 */
using Android;
using Android.Content;
using ZenbeNo.Services;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	public partial class ThreadPostView : ContentPage, INotifyPropertyChanged
	{
		/// <summary>
		/// Contents outlive any single page instance, and the list is empty but never null until
		/// something assigns it.
		/// </summary>
		public static List<Services.DataBase.Tables.threaddetails> ThreadDetailsDB = new List<Services.DataBase.Tables.threaddetails>();
		public static List<Services.DataBase.Tables.threadaudiopostlist> ThreadAudioDetailsDB = new List<Services.DataBase.Tables.threadaudiopostlist>();
		public static List<Services.DataBase.Tables.threadphotopostlist> ThreadPhotoDetaisDB = new List<Services.DataBase.Tables.threadphotopostlist>();
		/// <summary>
		/// Same row type as ThreadPhotoDetaisDB but a separate list object, so adding to one does
		/// not change the other.
		/// </summary>
		public static List<Services.DataBase.Tables.threadphotopostlist> ThreadPhotoBYID = new List<Services.DataBase.Tables.threadphotopostlist>();
		public static List<Services.DataBase.Tables.threadprescriptionslist> ThreadPrescriDetailsDB = new List<Services.DataBase.Tables.threadprescriptionslist>();
		public static List<Services.DataBase.Tables.threadreportlist> ThreadReportDetailsDB = new List<Services.DataBase.Tables.threadreportlist>();
		public static List<Services.DataBase.Tables.threadtextpostlist> ThreadTextDetailsDB = new List<Services.DataBase.Tables.threadtextpostlist>();
		public static List<Services.DataBase.Tables.threadvideopostlist> ThreadVideoDetailsDB = new List<Services.DataBase.Tables.threadvideopostlist>();
    }
}

/*
 * Sets up the dashboard page's menu and builds a reusable row template for a list of doctor
 * entries. The constructor prepares the local SQLite database through DependencyService, hooks the
 * picture-failure event of the page's PickMedia helper, and binds a grouped menu to ListViewMenu.
 * CreateDoctorDetailsTemplate builds rows whose fonts come from FindFontResource, which searches
 * page resources before application resources.
 */
using System.Collections.Generic;
using ZenbeNo.BaseClasses;
using ZenbeNo.BaseClasses.AsyncServices;
using ZenbeNo.BaseClasses.CacheProcessor;
using ZenbeNo.BaseClasses.Resources;
using ZenbeNo.Models;
using ZenbeNo.Services;
using ZenbeNo.TranslateLanguage;
using Plugin.Connectivity;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage
	{
		PickMedia pickMedia = new PickMedia();

		public DashboardPage()
		{
			InitializeComponent();
			// Runs the platform's database setup before the menu is bound, so it happens once each
			// time the page is created.
			DependencyService.Get<ISQLite>().InitializeDatabse();
			// The subscription lives as long as this page instance; the handler receives
			// PickMedia's failure notifications.
			pickMedia.SelectedPictureFailed += SelectedPictureFailed;

			// One group, titled Manage, holding a single Logout entry with Id 4; the menu list's
			// XAML binds to these properties.
			List<MenuItemModel> objMenulst = new List<MenuItemModel> {
				new MenuItemModel {
					Title = "Manage",
					MenuList=new List<AppItemModel>(){
						new AppItemModel(){Id=4,Title="Logout",Image="logout.png",DoctorLogin="0,1"}
					}
				}
			};

			ListViewMenu.ItemsSource = objMenulst;
		}

		DataTemplate CreateDoctorDetailsTemplate()
		{
			// The factory lambda runs once per cell, so every row gets its own labels, layouts and
			// separator; bindings resolve against that row's item.
			return new DataTemplate(() =>
			{
				Label nameLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromRgb(0x3F, 0x5E, 0x9B),
					FontFamily = FindFontResource("Name"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0)
				};
				nameLabel.SetBinding(Label.TextProperty, "DoctorFullName");

				Label dateLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					FontFamily = FindFontResource("Normal"),
					TextColor = Color.FromRgb(0x7A, 0x7A, 0x7A),
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0)
				};
				dateLabel.SetBinding(Label.TextProperty, "DateFormat");

				StackLayout headerLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				headerLayout.Children.Add(nameLabel);
				headerLayout.Children.Add(dateLabel);

				Label detailsLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromRgb(0x7A, 0x7A, 0x7A),
					FontFamily = FindFontResource("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0)
				};
				detailsLabel.SetBinding(Label.TextProperty, "Details");

				StackLayout contentLayout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				contentLayout.Children.Add(headerLayout);
				contentLayout.Children.Add(detailsLabel);

				BoxView separator = new BoxView
				{
					StyleId = "box_viewtwo",
					HeightRequest = 1,
					Color = Color.FromRgb(0xE8, 0xE8, 0xE8)
				};

				StackLayout rowLayout = new StackLayout
				{
					Padding = new Thickness(0, 10, 0, 0)
				};
				rowLayout.Children.Add(contentLayout);
				rowLayout.Children.Add(separator);

				return new ViewCell { View = rowLayout };
			});
		}

		string FindFontResource(string key)
		{
			object value;
			// Page resources are checked first, so a page key overrides an application key of the
			// same name; a found value that is not a string makes the cast throw.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return (string)value;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
				return (string)value;
			// Null leaves the label on the default font family.
			return null;
		}
	}
}

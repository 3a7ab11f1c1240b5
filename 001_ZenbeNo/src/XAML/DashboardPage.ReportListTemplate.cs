/*
 * Builds the list row for a report item: a ViewCell wrapping a vertical container with a header
 * row (test name left, date right), a doctor-name line beneath it and a one-unit-high separator.
 * The three labels bind to TestName, DateFormat and DoctorFullName of the row's binding context.
 * Font families come from FindResource, which searches parentValues before the application's
 * resources and throws when a key is absent. ReportTemplateScope only holds parentValues and the
 * owning page.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage, INotifyPropertyChanged
	{
		private sealed partial class ReportItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var testNameLabel = new Label();
				var dateLabel = new Label();
				var headerRow = new StackLayout();
				var doctorNameLabel = new Label();
				var detailsStack = new StackLayout();
				var separator = new BoxView();
				var container = new StackLayout();
				var cell = new ViewCell();

				// All elements share one name scope, so the separator's registered name resolves
				// from any element in the row.
				var nameScope = new NameScope();
				foreach (var element in new BindableObject[] { cell, container, detailsStack, headerRow, testNameLabel, dateLabel, doctorNameLabel, separator })
					NameScope.SetNameScope(element, nameScope);
				((INameScope)nameScope).RegisterName("box_viewth", separator);
				// Sets StyleId to the registered name only when unset, so an existing StyleId is
				// kept.
				if (separator.StyleId == null)
				{
					separator.StyleId = "box_viewth";
				}

				container.Padding = new Thickness(0, 10, 0, 0);
				detailsStack.Orientation = StackOrientation.Vertical;
				detailsStack.HorizontalOptions = LayoutOptions.FillAndExpand;
				headerRow.Orientation = StackOrientation.Horizontal;
				headerRow.HorizontalOptions = LayoutOptions.FillAndExpand;

				testNameLabel.SetBinding(Label.TextProperty, "TestName");
				testNameLabel.VerticalTextAlignment = TextAlignment.Center;
				testNameLabel.TextColor = Color.FromHex("#3F5E9B");
				testNameLabel.FontFamily = (string)FindResource("Name");
				// StartAndExpand takes the spare width, which pushes the End-aligned date label to
				// the right edge.
				testNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				testNameLabel.Margin = new Thickness(0);
				headerRow.Children.Add(testNameLabel);

				dateLabel.SetBinding(Label.TextProperty, "DateFormat");
				dateLabel.VerticalTextAlignment = TextAlignment.Center;
				dateLabel.FontFamily = (string)FindResource("Normal");
				dateLabel.HorizontalOptions = LayoutOptions.End;
				dateLabel.TextColor = Color.FromHex("#7A7A7A");
				dateLabel.Margin = new Thickness(0);
				headerRow.Children.Add(dateLabel);
				detailsStack.Children.Add(headerRow);

				doctorNameLabel.SetBinding(Label.TextProperty, "DoctorFullName");
				doctorNameLabel.VerticalTextAlignment = TextAlignment.Center;
				doctorNameLabel.TextColor = Color.FromHex("#7A7A7A");
				doctorNameLabel.FontFamily = (string)FindResource("Normal");
				doctorNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
				doctorNameLabel.Margin = new Thickness(0);
				detailsStack.Children.Add(doctorNameLabel);
				container.Children.Add(detailsStack);

				separator.HeightRequest = 1;
				separator.Color = Color.FromHex("#E8E8E8");
				container.Children.Add(separator);

				cell.View = container;
				return cell;
			}

			private object FindResource(string key)
			{
				object value;
				// Entries are checked in array order and the first VisualElement whose Resources
				// hold the key wins; entries that are not a VisualElement are skipped.
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						var element = parent as VisualElement;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return value;
				// The error propagates out of LoadDataTemplate, so a missing "Name" or "Normal"
				// key stops the row from being built.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}

		private sealed partial class ReportTemplateScope
		{
			/// <summary>
			/// Plain fields with no logic of their own.
			/// </summary>
			internal object[] parentValues;
			internal DashboardPage root;
		}
	}
}

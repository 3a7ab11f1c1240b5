/*
 * Builds the visual items for the dashboard's lists in code rather than from markup. One part
 * produces a list row for a test report, and another produces a tappable thumbnail for a report
 * image. Fonts come from resources that are searched through the parent elements in `parentValues`
 * and then through the application. Image taps are sent to the owning `DashboardPage`, so `root`
 * must be set before the image template is loaded.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.XAML
{
	public partial class DashboardPage : ContentPage, INotifyPropertyChanged
	{
		private sealed partial class TestReportItemTemplate
		{
			internal object LoadDataTemplate()
			{
				// Every view in the row gets this one shared NameScope, but only the separator is
				// registered under a name.
				var nameScope = new NameScope();
					//Layout items
					var box_viewr = new BoxView();
					// A height of 1 turns the BoxView into a thin rule drawn above each row's
					// text.
					box_viewr.SetValue(VisualElement.HeightRequestProperty, 1.0);
					box_viewr.SetValue(BoxView.ColorProperty, new Color(0.9098039269447327, 0.9098039269447327, 0.9098039269447327, 1));
					var _stack_view = new StackLayout();
					// A Thickness of (0, 0, 0, 10) pads only the bottom by 10 units, which spaces
					// consecutive rows apart.
					_stack_view.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 10));
					_stack_view.Children.Add(box_viewr);
						// Three labels stack vertically here: TestName, then DateFormat, then
						// DoctorFullName, each bound to the cell's BindingContext. A missing font
						// key makes FindResource throw, so the whole row fails to build.
						var innerLayout = new StackLayout();
						innerLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
						innerLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
						//Items
						var _doc_names = new Label(); _doc_names.SetValue(Label.VerticalTextAlignmentProperty, (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")); _doc_names.SetValue(Label.TextColorProperty, new Color(0.24705882370471954, 0.3686274588108063, 0.6078431606292725, 1)); _doc_names.SetBinding(Label.TextProperty, new Binding("TestName", BindingMode.Default, null, null)); _doc_names.SetValue(Label.FontFamilyProperty, FindResource("Name")); _doc_names.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand); _doc_names.SetValue(View.MarginProperty, new Thickness(0));
						var _top_speciality = new Label(); _top_speciality.SetValue(Label.VerticalTextAlignmentProperty, (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")); _top_speciality.SetValue(Label.TextColorProperty, new Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1)); _top_speciality.SetBinding(Label.TextProperty, new Binding("DateFormat", BindingMode.Default, null, null)); _top_speciality.SetValue(Label.FontFamilyProperty, FindResource("Normal")); _top_speciality.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand); _top_speciality.SetValue(View.MarginProperty, new Thickness(0));
						var _top_doctor_names = new Label(); _top_doctor_names.SetValue(Label.VerticalTextAlignmentProperty, (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")); _top_doctor_names.SetValue(Label.TextColorProperty, new Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1)); _top_doctor_names.SetBinding(Label.TextProperty, new Binding("DoctorFullName", BindingMode.Default, null, null)); _top_doctor_names.SetValue(Label.FontFamilyProperty, FindResource("Normal")); _top_doctor_names.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand); _top_doctor_names.SetValue(View.MarginProperty, new Thickness(0));
					innerLayout.Children.Add(_doc_names);
					innerLayout.Children.Add(_top_speciality);
					innerLayout.Children.Add(_top_doctor_names);
					_stack_view.Children.Add(innerLayout);
				var viewCell = new ViewCell();
				// The cell, its layouts and its labels all share the scope, so a name lookup from
				// any of them can find the separator.
				NameScope.SetNameScope(viewCell, nameScope);
				NameScope.SetNameScope(_stack_view, nameScope);
				NameScope.SetNameScope(box_viewr, nameScope);
				((INameScope)nameScope).RegisterName("box_viewr", box_viewr);
				// A StyleId that is already set is kept, and the registered name is used only as a
				// fallback.
				if (box_viewr.StyleId == null) {
					box_viewr.StyleId = "box_viewr";
				}
				NameScope.SetNameScope(innerLayout, nameScope);
				NameScope.SetNameScope(_doc_names, nameScope);
				NameScope.SetNameScope(_top_speciality, nameScope);
				NameScope.SetNameScope(_top_doctor_names, nameScope);
				// The outer stack becomes the cell's only view, and the caller receives it typed
				// as object.
				viewCell.View = _stack_view;
				return viewCell;
			}

			/// <summary>
			/// Returns the first match for the key, searching `parentValues` in order and skipping
			/// entries that are not VisualElements. If an entry's value for the key is not a
			/// string, the cast throws.
			/// </summary>
			private string FindResource(string key)
			{
				object value;
				foreach (var parent in parentValues)
				{
					var element = parent as VisualElement;
					if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
						return (string)value;
				}
				// Application-wide resources are checked only after every parent has missed, so a
				// key defined on a parent takes precedence.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					return (string)value;
				// A key found nowhere becomes a KeyNotFoundException rather than a null font
				// family.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}

		private sealed class ReportImageItemTemplate
		{
			internal object[] parentValues;
			internal DashboardPage root;

			internal object LoadDataTemplate()
			{
				var nameScope = new NameScope();
					// Shows the image at LocalFilePath scaled to fit a 90-wide box, with a 3-unit
					// margin on every side.
					var _on_click = new Image(); _on_click.SetBinding(Image.SourceProperty, new Binding("LocalFilePath", BindingMode.Default, null, null)); _on_click.SetValue(Image.AspectProperty, Aspect.AspectFit); _on_click.SetValue(View.MarginProperty, new Thickness(3, 3, 3, 3)); _on_click.SetValue(VisualElement.WidthRequestProperty, 90.0);
					var tapGesture = new TapGestureRecognizer();
					// Subscribing dereferences `root`, so a template whose `root` is still unset
					// throws here. Every image shares this single page handler.
					tapGesture.Tapped += root.OnImageClick;
					_on_click.GestureRecognizers.Add(tapGesture);
					NameScope.SetNameScope(_on_click, nameScope);
					NameScope.SetNameScope(tapGesture, nameScope);
				return _on_click;
			}
		}

		private sealed partial class ReportImageTemplateScope
		{
			/// <summary>
			/// Holds the parent elements searched for resources and the page that receives events.
			/// </summary>
			internal object[] parentValues;
			internal DashboardPage root;
		}
	}
}

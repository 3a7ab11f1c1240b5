/*
 * Builds, on each call, one list cell for a timing row: a ViewCell holding a vertical stack with a
 * one-row grid and a one-unit divider under it. The grid carries a name label bound to
 * RxTimingName, a fixed "|" separator, a time label bound to TimeFormat and a switch bound to
 * ischecked whose Toggled event goes to the page's OnSwitchToggled handler. Each of the three
 * labels resolves the "Normal" font through its own service provider. That provider's parent chain
 * starts with the label and its three containers and continues with the entries of parentValues.
 * All elements built in one call share one fresh name scope, so the names registered there are
 * unique per cell rather than per page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
	[XamlFilePath ("XAML\\PatientMedicineDetails.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PatientMedicineDetails : global::Xamarin.Forms.ContentPage, global::System.ComponentModel.INotifyPropertyChanged
	{
		sealed partial class RxTimingCellTemplate {
			/// <summary>
			/// Returns the finished ViewCell typed as object. Each call builds a new set of
			/// elements, so no view or binding is shared between the cells of a list.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// @__link0 is the grid's only row. @__link1 to @__link4 become columns 0 to 3 in
				// the order they are added below, so the Grid.Column values set on the children
				// depend on that order.
				global::Xamarin.Forms.RowDefinition @__link0 = new global::Xamarin.Forms.RowDefinition ();
				global::Xamarin.Forms.ColumnDefinition @__link1 = new global::Xamarin.Forms.ColumnDefinition ();
				global::Xamarin.Forms.ColumnDefinition @__link2 = new global::Xamarin.Forms.ColumnDefinition ();
				global::Xamarin.Forms.ColumnDefinition @__link3 = new global::Xamarin.Forms.ColumnDefinition ();
				global::Xamarin.Forms.ColumnDefinition @__link4 = new global::Xamarin.Forms.ColumnDefinition ();
				// The variable names below do not match the elements they end up configuring. For
				// example, lastnamec1c feeds the name label and stlbl210 feeds the switch, so
				// follow the assignments rather than the names.
				global::Xamarin.Forms.Xaml.BindingExtension lastnamec1c = new global::Xamarin.Forms.Xaml.BindingExtension ();
				global::Xamarin.Forms.Xaml.StaticResourceExtension lastnamec1c23 = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				global::Xamarin.Forms.Label days_lbl1 = new global::Xamarin.Forms.Label ();
				global::Xamarin.Forms.Xaml.StaticResourceExtension days_lbl23 = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				global::Xamarin.Forms.Label stlbl21 = new global::Xamarin.Forms.Label ();
				global::Xamarin.Forms.Xaml.BindingExtension stlbl210 = new global::Xamarin.Forms.Xaml.BindingExtension ();
				global::Xamarin.Forms.Xaml.StaticResourceExtension stlbl23 = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				global::Xamarin.Forms.Label lblDt = new global::Xamarin.Forms.Label ();
				global::Xamarin.Forms.Xaml.BindingExtension lblDt0 = new global::Xamarin.Forms.Xaml.BindingExtension ();
				global::Xamarin.Forms.Switch swi_priva = new global::Xamarin.Forms.Switch ();
				global::Xamarin.Forms.Grid grid_events = new global::Xamarin.Forms.Grid ();
				global::Xamarin.Forms.BoxView box_view = new global::Xamarin.Forms.BoxView ();
				global::Xamarin.Forms.StackLayout stk__ = new global::Xamarin.Forms.StackLayout ();
				global::Xamarin.Forms.ViewCell view_csll = new global::Xamarin.Forms.ViewCell ();
				// A new scope per call keeps the names "swi_priva" and "box_view" from clashing
				// when the list creates many cells.
				global::Xamarin.Forms.Internals.NameScope @__ns0 = new global::Xamarin.Forms.Internals.NameScope ();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (view_csll, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (stk__, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (grid_events, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (@__link0, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (@__link1, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (@__link2, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (@__link3, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (@__link4, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (days_lbl1, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (stlbl21, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (lblDt, @__ns0);
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (swi_priva, @__ns0);
				((global::Xamarin.Forms.Internals.INameScope)@__ns0).RegisterName ("swi_priva", swi_priva);
				// StyleId is filled only when nothing has set it yet, so an earlier value is kept.
				if (swi_priva.StyleId == null)
					swi_priva.StyleId = "swi_priva";
				// box_view joins the same scope and is the second of the two elements registered
				// by name; the other elements are only attached to the scope.
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (box_view, @__ns0);
				((global::Xamarin.Forms.Internals.INameScope)@__ns0).RegisterName ("box_view", box_view);
				if (box_view.StyleId == null)
					box_view.StyleId = "box_view";
				// Thickness is left, top, right, bottom, so this adds 10 units above the grid
				// only.
				stk__.SetValue (global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness (0, 10, 0, 0));
				grid_events.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				// RowDefinitions
				@__link0.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("45"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)grid_events.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty)).Add (@__link0);
				// The two "*" columns split equally whatever width remains after the fixed and
				// Auto columns. For example, 360 units minus 9 minus 73 leaves 278, which gives
				// 139 each.
				@__link1.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)grid_events.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (@__link1);
				// A fixed 9-unit column that holds only the "|" separator.
				@__link2.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("9"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)grid_events.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (@__link2);
				@__link3.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("*"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)grid_events.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (@__link3);
				// Auto sizes to the switch. Its WidthRequest of 67 plus left and right margins of
				// 1 and 5 gives about 73 units when the request is honoured.
				@__link4.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)grid_events.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add (@__link4);
				// Children
				lastnamec1c.Path = "RxTimingName";
				// Passing null as the service provider works here because only Path is set. The
				// resulting binding reads from the cell's BindingContext, which is assigned after
				// this method returns, so the text stays empty until then.
				global::Xamarin.Forms.BindingBase lastnamec1c3 = (global::Xamarin.Forms.BindingBase)((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)lastnamec1c).ProvideValue (null);
				days_lbl1.SetBinding (global::Xamarin.Forms.Label.TextProperty, lastnamec1c3);
				days_lbl1.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				days_lbl1.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
				days_lbl1.SetValue (global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("Center"));
				// The Color components are red, green, blue and alpha as fractions from 0 to 1;
				// alpha 1 makes the text fully opaque.
				days_lbl1.SetValue (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0.247058823704719543d, 0.368627458810806274d, 0.607843160629272461d, 1d));
				// The 300-unit request sits inside a "*" column, so the space the grid actually
				// gives the label can be smaller than requested.
				days_lbl1.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, 300.0);
				days_lbl1.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				// The font comes from a resource keyed "Normal". The lookup climbs the parent
				// chain built below, so the key must exist on one of those parents or in the
				// application resources.
				lastnamec1c23.Key = "Normal";
				StaticResourceExtension daysFontResource = lastnamec1c23;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider daysServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider daysTargetHost = daysServiceProvider;
				global::System.Type daysTargetType = typeof (global::Xamarin.Forms.Xaml.IProvideValueTarget);
				int daysParentCount;
				// The array is four slots longer than parentValues. If parentValues has 2 entries,
				// the array has 6: slots 0 to 3 are filled next and the copied entries land in
				// slots 4 and 5.
				object[] daysParents = new object [(daysParentCount = parentValues.Length) + 4];
				System.Array.Copy (parentValues, 0, daysParents, 4, daysParentCount);
				// The chain is ordered innermost first (label, grid, stack, cell), so the resource
				// lookup checks the closest container before outer ones.
				daysParents [0] = days_lbl1;
				daysParents [1] = grid_events;
				daysParents [2] = stk__;
				daysParents [3] = view_csll;
				// Tells the resource extension which object and property it is providing a value
				// for, together with the parent chain to search.
				daysTargetHost.Add (daysTargetType, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (daysParents, Label.FontFamilyProperty));
				// Exposes the cell's shared name scope to the extension through the same provider.
				daysServiceProvider.Add (typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider { NameScope = @__ns0 });
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider daysResolverHost = daysServiceProvider;
				global::System.Type daysResolverType = typeof (global::Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver daysNamespaces = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver ();
				daysNamespaces.Add ("", "http://xamarin.com/schemas/2014/forms");
				daysNamespaces.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				daysNamespaces.Add ("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
				daysNamespaces.Add ("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
				daysNamespaces.Add ("behavior", "clr-namespace:ZenbeNo.Behaviors;assembly=ZenbeNo");
				daysNamespaces.Add ("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
				// Resolves prefixed type names through these prefix mappings, using the assembly
				// that contains the cell template type.
				daysResolverHost.Add (daysResolverType, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver (daysNamespaces, global::System.Reflection.IntrospectionExtensions.GetTypeInfo (typeof (global::ZenbeNo.XAML.PatientMedicineDetails.RxTimingCellTemplate)).Assembly));
				// The line and position are reported in the error message if resolving the
				// resource fails.
				daysServiceProvider.Add (typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider (new global::Xamarin.Forms.Xaml.XmlLineInfo (614, 68)));
				// Throws if no "Normal" resource is found along the chain or in the application
				// resources. That failure surfaces when the cell is created, not when the page
				// loads.
				object daysFont = ((global::Xamarin.Forms.Xaml.IMarkupExtension)daysFontResource).ProvideValue (daysServiceProvider);
				// The direct cast requires the "Normal" resource to be a string. Any other type
				// throws InvalidCastException here.
				days_lbl1.FontFamily = (string)daysFont;
				// A left margin of 10 indents the name from the cell edge, while top, right and
				// bottom stay at 3.
				days_lbl1.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (10, 3, 3, 3));
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)grid_events).Children.Add (days_lbl1);
				// A literal separator with no binding, so it looks the same in every row.
				stlbl21.SetValue (global::Xamarin.Forms.Label.TextProperty, "|");
				stlbl21.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				stlbl21.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
				stlbl21.SetValue (global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("Center"));
				stlbl21.SetValue (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0.66274511814117429d, 0.66274511814117429d, 0.66274511814117429d, 1d));
				// StartAndExpand keeps the bar at the left edge of its 9-unit column.
				stlbl21.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
				// The same key is resolved again through a separate provider whose chain starts
				// with the separator label instead of the name label.
				days_lbl23.Key = "Normal";
				StaticResourceExtension separatorFontResource = days_lbl23;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider separatorServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider separatorTargetHost = separatorServiceProvider;
				global::System.Type separatorTargetType = typeof (global::Xamarin.Forms.Xaml.IProvideValueTarget);
				int separatorParentCount;
				// Built the same way as the name label's chain: parentValues follows from slot 4
				// after this label's four ancestors.
				object[] separatorParents = new object [(separatorParentCount = parentValues.Length) + 4];
				System.Array.Copy (parentValues, 0, separatorParents, 4, separatorParentCount);
				separatorParents [0] = stlbl21;
				separatorParents [1] = grid_events;
				separatorParents [2] = stk__;
				separatorParents [3] = view_csll;
				separatorTargetHost.Add (separatorTargetType, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (separatorParents, Label.FontFamilyProperty));
				separatorServiceProvider.Add (typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider { NameScope = @__ns0 });
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider separatorResolverHost = separatorServiceProvider;
				global::System.Type separatorResolverType = typeof (global::Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver separatorNamespaces = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver ();
				separatorNamespaces.Add ("", "http://xamarin.com/schemas/2014/forms");
				separatorNamespaces.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				separatorNamespaces.Add ("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
				separatorNamespaces.Add ("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
				separatorNamespaces.Add ("behavior", "clr-namespace:ZenbeNo.Behaviors;assembly=ZenbeNo");
				separatorNamespaces.Add ("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
				separatorResolverHost.Add (separatorResolverType, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver (separatorNamespaces, global::System.Reflection.IntrospectionExtensions.GetTypeInfo (typeof (global::ZenbeNo.XAML.PatientMedicineDetails.RxTimingCellTemplate)).Assembly));
				// Only the reported position differs from the name label's provider, so a failed
				// lookup points at the separator's markup.
				separatorServiceProvider.Add (typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider (new global::Xamarin.Forms.Xaml.XmlLineInfo (623, 68)));
				object separatorFont = ((global::Xamarin.Forms.Xaml.IMarkupExtension)separatorFontResource).ProvideValue (separatorServiceProvider);
				stlbl21.FontFamily = (string)separatorFont;
				stlbl21.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (0, 3, 3, 3));
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)grid_events).Children.Add (stlbl21);
				// Text follows the item's TimeFormat value as given; this binding applies no
				// formatting or converter.
				lblDt0.Path = "TimeFormat";
				global::Xamarin.Forms.BindingBase lblDt1 = (global::Xamarin.Forms.BindingBase)((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)lblDt0).ProvideValue (null);
				lblDt.SetBinding (global::Xamarin.Forms.Label.TextProperty, lblDt1);
				lblDt.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				lblDt.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 2);
				lblDt.SetValue (global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("Center"));
				lblDt.SetValue (global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color (0.341176480054855347d, 0.501960813999176025d, 0.819607853889465332d, 1d));
				// A 110-unit request for the time label; as with the name label, the "*" column
				// decides the final width.
				lblDt.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, 110.0);
				// The third independent resolution of "Normal", this time for the time label.
				stlbl23.Key = "Normal";
				StaticResourceExtension timeFontResource = stlbl23;
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider timeServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider timeTargetHost = timeServiceProvider;
				global::System.Type timeTargetType = typeof (global::Xamarin.Forms.Xaml.IProvideValueTarget);
				int timeParentCount;
				// The same layout as the other two chains: 4 fixed slots followed by a copy of
				// parentValues.
				object[] timeParents = new object [(timeParentCount = parentValues.Length) + 4];
				System.Array.Copy (parentValues, 0, timeParents, 4, timeParentCount);
				timeParents [0] = lblDt;
				timeParents [1] = grid_events;
				timeParents [2] = stk__;
				timeParents [3] = view_csll;
				timeTargetHost.Add (timeTargetType, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (timeParents, Label.FontFamilyProperty));
				timeServiceProvider.Add (typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider { NameScope = @__ns0 });
				global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider timeResolverHost = timeServiceProvider;
				global::System.Type timeResolverType = typeof (global::Xamarin.Forms.Xaml.IXamlTypeResolver);
				global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver timeNamespaces = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver ();
				timeNamespaces.Add ("", "http://xamarin.com/schemas/2014/forms");
				timeNamespaces.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				timeNamespaces.Add ("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
				timeNamespaces.Add ("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
				timeNamespaces.Add ("behavior", "clr-namespace:ZenbeNo.Behaviors;assembly=ZenbeNo");
				timeNamespaces.Add ("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
				timeResolverHost.Add (timeResolverType, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver (timeNamespaces, global::System.Reflection.IntrospectionExtensions.GetTypeInfo (typeof (global::ZenbeNo.XAML.PatientMedicineDetails.RxTimingCellTemplate)).Assembly));
				// Gives the time label's markup its own position for error messages.
				timeServiceProvider.Add (typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider (new global::Xamarin.Forms.Xaml.XmlLineInfo (632, 68)));
				object lblDt2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)timeFontResource).ProvideValue (timeServiceProvider);
				lblDt.FontFamily = (string)lblDt2;
				// FillAndExpand lets the label use the whole width of column 2.
				lblDt.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				lblDt.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (3, 3, 3, 3));
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)grid_events).Children.Add (lblDt);
				// ischecked is the exact property name read on the row item, so the item must
				// expose a property spelled this way.
				stlbl210.Path = "ischecked";
				global::Xamarin.Forms.BindingBase swi_priva1 = (global::Xamarin.Forms.BindingBase)((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)stlbl210).ProvideValue (null);
				// Switch.IsToggled binds two-way by default, so toggling the switch writes back to
				// the item's ischecked, and changes to ischecked move the switch.
				swi_priva.SetBinding (global::Xamarin.Forms.Switch.IsToggledProperty, swi_priva1);
				swi_priva.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, 67.0);
				swi_priva.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				swi_priva.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 3);
				swi_priva.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (1, 1, 5, 0));
				// End pins the switch to the right side of the Auto column; the 5-unit right
				// margin keeps it off the cell edge.
				swi_priva.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.End);
				// Toggled is raised whenever IsToggled changes, including when the binding first
				// applies a true value after BindingContext is set. The page handler therefore
				// also runs on cell setup, not only on user taps.
				swi_priva.Toggled += new System.EventHandler<global::Xamarin.Forms.ToggledEventArgs> (root.OnSwitchToggled);
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)grid_events).Children.Add (swi_priva);
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)stk__).Children.Add (grid_events);
				// A 1-unit-high box placed after the grid in the stack draws a thin divider under
				// each row.
				box_view.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1.0);
				box_view.SetValue (global::Xamarin.Forms.BoxView.ColorProperty, new global::Xamarin.Forms.Color (0.909803926944732666d, 0.909803926944732666d, 0.909803926944732666d, 1d));
				((global::Xamarin.Forms.Layout<global::Xamarin.Forms.View>)stk__).Children.Add (box_view);
				// ViewCell.View
				view_csll.View = (global::Xamarin.Forms.View)stk__;
				// The caller receives only the cell. The named elements remain reachable through
				// the cell's name scope.
				return view_csll;
			}
		}

		sealed partial class SecondCellTemplate
		{
			/// <summary>
			/// Under the same names, the method above reads parentValues as the outer part of each
			/// font lookup's parent chain, copied after a label's own four ancestors.
			/// </summary>
			internal object[] parentValues;
			/// <summary>
			/// The method above reads root as the page instance whose OnSwitchToggled receives
			/// every row switch's Toggled event.
			/// </summary>
			internal global::ZenbeNo.XAML.PatientMedicineDetails root;
		}
	}
}

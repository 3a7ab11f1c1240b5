/*
 * Builds the visual cells for two list templates of PatientReportDetails, and each
 * LoadDataTemplate call returns a new ViewCell with its own name scope. ReportItemTemplate stacks
 * four labels above a one-unit separator line; the labels are bound to the row item's
 * UserDefinedReportName, DateFormat, DoctorFullName and DiagnosticUserDefinedName. Each label's
 * FontFamily comes from a lookup of the "Normal" static resource. That lookup is given the label's
 * ancestor chain: this cell's four enclosing elements come first, followed by the template's
 * parentValues, so resources defined in outer scopes can be found. ReportImageTemplate shows an
 * image bound to LocalFilePath inside a rotated container and sends taps to the page's
 * OnFAIImageClick, so its root field must be set before a cell is built.
 */
namespace ZenbeNo.XAML {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using System;
    using System.ComponentModel;
    using ZenbeNo.Models;
    using System.Reflection;
    using System.IO;
    using Plugin.CrossPlacePicker.Abstractions;
    using Plugin.Media.Abstractions;
    using Plugin.Media;
    using System.Net.Http;
    using Newtonsoft.Json;
    using ZenbeNo.TranslateLanguage;
    using Xamarin.Forms.Internals;
    using global::Xamarin.Forms.Xaml;
    
    
    public partial class PatientReportDetails : ContentPage, INotifyPropertyChanged {
        
        private sealed partial class ReportItemTemplate {
            
            /// <summary>
            /// Builds a fresh cell on every call, with new elements and a new name scope, so cells
            /// from separate calls share no views. parentValues must be set first, because each of
            /// the four font lookups reads its Length and copies it.
            /// </summary>
            internal object LoadDataTemplate() {
                // One StaticResourceExtension per label's FontFamily; the fourth is created under
                // the name ending in 8 and later aliased under the name ending in 7.
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension1 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension3 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension8 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
                // Every element is created up front and wired together afterwards, giving the tree
                // ViewCell > outer StackLayout > (inner StackLayout holding four labels, then a
                // BoxView).
                global::Xamarin.Forms.Label _Label7 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension7 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label _Label6 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension6 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label _Label5 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension5 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.Label _Label4 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension4 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.StackLayout _StackLayout5 = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.BoxView _BoxView1 = new global::Xamarin.Forms.BoxView();
                global::Xamarin.Forms.StackLayout _StackLayout6 = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.ViewCell _ViewCell1 = new global::Xamarin.Forms.ViewCell();
                // A single name scope is attached to every element, so a name registered in it,
                // such as "box_view", can be resolved from any element of this cell.
                global::Xamarin.Forms.Internals.NameScope _namescope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_ViewCell1, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_StackLayout6, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_StackLayout5, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_Label6, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_Label4, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_Label5, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_Label7, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_BoxView1, _namescope);
                ((global::Xamarin.Forms.Internals.INameScope)_namescope).RegisterName("box_view", _BoxView1);
                // StyleId falls back to the registered name only when nothing has set it, so an
                // explicit StyleId is kept.
                if ((_BoxView1.StyleId == null)) {
                    _BoxView1.StyleId = "box_view";
                }
                // Thickness takes left, top, right, bottom, so (0, 10, 0, 0) pads the outer stack
                // on top only, separating consecutive rows.
                _StackLayout6.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0, 10, 0, 0));
                // The inner stack lays its labels out top to bottom, has 5-unit left and right
                // margins, and fills the row's width.
                _StackLayout5.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
                _StackLayout5.SetValue(View.MarginProperty, new Thickness(5, 0, 5, 0));
                _StackLayout5.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
                // A path-only binding is resolved against the cell's BindingContext, so the row
                // item supplies the UserDefinedReportName value shown here.
                _BindingExtension6.Path = "UserDefinedReportName";
                // No service provider is passed, because a path-only binding can be built without
                // one.
                global::Xamarin.Forms.BindingBase _BindingBase6 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension6).ProvideValue(null);
                _Label6.SetBinding(Label.TextProperty, _BindingBase6);
                _Label6.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                // The first label gets its own text color; the other three share a different one.
                // In every case the last argument (alpha) is 1, meaning fully opaque.
                _Label6.SetValue(Label.TextColorProperty, new global::Xamarin.Forms.Color(0.24705882370471954, 0.3686274588108063, 0.6078431606292725, 1));
                // The "Normal" key must be reachable through the parent chain built below;
                // StaticResourceExtension throws when the key cannot be found.
                _staticResourceExtension1.Key = "Normal";
                // Both names refer to the same extension object.
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension4 = _staticResourceExtension1;
                // This provider gives ProvideValue three services: the value target with its
                // parent chain, a type resolver, and a source position.
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider1 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _provideValueTarget7 = _xamlServiceProvider1;
                System.Type _targetTypeConvertedField = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _valueConvertedField;
                // The new array is parentValues.Length + 4 long, with four leading slots for this
                // cell's own ancestors. For example, if parentValues holds 3 entries, the array
                // has 7, and indices 4 to 6 receive the copies.
                object[] _parentValuesConvertedField = new object[(_valueConvertedField = this.parentValues.Length) + 4];
                // Copying starts at destination index 4, so slots 0 to 3 stay free for the label
                // and its three in-cell ancestors.
                System.Array.Copy(((System.Array)(this.parentValues)), 0, ((System.Array)(_parentValuesConvertedField)), 4, _valueConvertedField);
                // The chain runs nearest first: the label, inner stack, outer stack, cell, then
                // the outer entries. The resource lookup walks outward along it.
                _parentValuesConvertedField[0] = _Label6;
                _parentValuesConvertedField[1] = _StackLayout5;
                _parentValuesConvertedField[2] = _StackLayout6;
                _parentValuesConvertedField[3] = _ViewCell1;
                // Naming FontFamilyProperty as the target property tells the extension which
                // bindable property its value is for.
                _provideValueTarget7.Add(_targetTypeConvertedField, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValuesConvertedField, Label.FontFamilyProperty));
                // Supplies this cell's name scope to the extension, so any names it resolves come
                // from this cell.
                _xamlServiceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider() {
                            NameScope = _namescope});
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider2 = _xamlServiceProvider1;
                System.Type _targetTypeConvertedField1 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                // Maps the markup's namespace prefixes to their targets. The type resolver uses
                // this map together with this page's assembly to resolve type names while the
                // value is provided.
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _xmlNamespaceResolver1 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _xmlNamespaceResolver1.Add("", "http://xamarin.com/schemas/2014/forms");
                _xmlNamespaceResolver1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _xmlNamespaceResolver1.Add("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
                _xmlNamespaceResolver1.Add("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
                _xmlNamespaceResolver1.Add("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
                _xamlServiceProvider2.Add(_targetTypeConvertedField1, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_xmlNamespaceResolver1, typeof(PatientReportDetails).GetTypeInfo().Assembly));
                // Records the position of this element in the markup source, for error reports
                // raised during the lookup.
                _xamlServiceProvider1.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(1179, 68)));
                // The lookup runs once, when the cell is built, so a later change to the "Normal"
                // resource does not reach this label.
                object _valueConvertedField1 = _staticResourceExtension4.ProvideValue(_xamlServiceProvider1);
                // A direct cast: a resource value that is not a string throws InvalidCastException
                // here, while a null value sets FontFamily to null.
                _Label6.FontFamily = ((string)(_valueConvertedField1));
                // StartAndExpand with zero margin keeps the label left-aligned and leaves the side
                // spacing to the inner stack's 5-unit margins.
                _Label6.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                _Label6.SetValue(View.MarginProperty, new Thickness(0));
                // Children are added in display order, so the vertical stack shows report name,
                // date, doctor name and diagnostic name from top to bottom.
                _StackLayout5.Children.Add(_Label6);
                // The second label repeats the first label's steps with its own service provider
                // and parent-chain array, because each value target provider holds a different
                // target label.
                _BindingExtension5.Path = "DateFormat";
                global::Xamarin.Forms.BindingBase _BindingBase5 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension5).ProvideValue(null);
                _Label5.SetBinding(Label.TextProperty, _BindingBase5);
                _Label5.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                _Label5.SetValue(Label.TextColorProperty, new global::Xamarin.Forms.Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1));
                _staticResourceExtension2.Key = "Normal";
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension5 = _staticResourceExtension2;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider3 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _provideValueTarget8 = _xamlServiceProvider3;
                System.Type _targetTypeConvertedField2 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _valueConvertedField2;
                // This array is again parentValues.Length + 4 long, now with this label in slot 0.
                object[] _parentValuesConvertedField1 = new object[(_valueConvertedField2 = this.parentValues.Length) + 4];
                System.Array.Copy(((System.Array)(this.parentValues)), 0, ((System.Array)(_parentValuesConvertedField1)), 4, _valueConvertedField2);
                _parentValuesConvertedField1[0] = _Label5;
                _parentValuesConvertedField1[1] = _StackLayout5;
                _parentValuesConvertedField1[2] = _StackLayout6;
                _parentValuesConvertedField1[3] = _ViewCell1;
                _provideValueTarget8.Add(_targetTypeConvertedField2, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValuesConvertedField1, Label.FontFamilyProperty));
                _xamlServiceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider() {
                            NameScope = _namescope});
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider4 = _xamlServiceProvider3;
                System.Type _targetTypeConvertedField3 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _xmlNamespaceResolver2 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _xmlNamespaceResolver2.Add("", "http://xamarin.com/schemas/2014/forms");
                _xmlNamespaceResolver2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _xmlNamespaceResolver2.Add("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
                _xmlNamespaceResolver2.Add("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
                _xmlNamespaceResolver2.Add("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
                _xamlServiceProvider4.Add(_targetTypeConvertedField3, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_xmlNamespaceResolver2, typeof(PatientReportDetails).GetTypeInfo().Assembly));
                // The recorded source position differs from the first label's, so an error report
                // points at this label's own markup.
                _xamlServiceProvider3.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(1186, 68)));
                object _valueConvertedField3 = _staticResourceExtension5.ProvideValue(_xamlServiceProvider3);
                _Label5.FontFamily = ((string)(_valueConvertedField3));
                _Label5.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                _Label5.SetValue(View.MarginProperty, new Thickness(0));
                _StackLayout5.Children.Add(_Label5);
                // The third label is bound to the row item's DoctorFullName and styled like the
                // date label.
                _BindingExtension4.Path = "DoctorFullName";
                global::Xamarin.Forms.BindingBase _BindingBase4 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension4).ProvideValue(null);
                _Label4.SetBinding(Label.TextProperty, _BindingBase4);
                _Label4.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                _Label4.SetValue(Label.TextColorProperty, new global::Xamarin.Forms.Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1));
                _staticResourceExtension3.Key = "Normal";
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension6 = _staticResourceExtension3;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider5 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _provideValueTarget9 = _xamlServiceProvider5;
                System.Type _targetTypeConvertedField4 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _valueConvertedField4;
                // This label gets a separate chain array of the same size, with the doctor-name
                // label first.
                object[] _parentValuesConvertedField2 = new object[(_valueConvertedField4 = this.parentValues.Length) + 4];
                System.Array.Copy(((System.Array)(this.parentValues)), 0, ((System.Array)(_parentValuesConvertedField2)), 4, _valueConvertedField4);
                _parentValuesConvertedField2[0] = _Label4;
                _parentValuesConvertedField2[1] = _StackLayout5;
                _parentValuesConvertedField2[2] = _StackLayout6;
                _parentValuesConvertedField2[3] = _ViewCell1;
                _provideValueTarget9.Add(_targetTypeConvertedField4, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValuesConvertedField2, Label.FontFamilyProperty));
                _xamlServiceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider() {
                            NameScope = _namescope});
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider6 = _xamlServiceProvider5;
                System.Type _targetTypeConvertedField5 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _xmlNamespaceResolver3 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _xmlNamespaceResolver3.Add("", "http://xamarin.com/schemas/2014/forms");
                _xmlNamespaceResolver3.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _xmlNamespaceResolver3.Add("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
                _xmlNamespaceResolver3.Add("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
                _xmlNamespaceResolver3.Add("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
                _xamlServiceProvider6.Add(_targetTypeConvertedField5, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_xmlNamespaceResolver3, typeof(PatientReportDetails).GetTypeInfo().Assembly));
                // This label's own source position, used for its error reports.
                _xamlServiceProvider5.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(1193, 68)));
                object _valueConvertedField5 = _staticResourceExtension6.ProvideValue(_xamlServiceProvider5);
                _Label4.FontFamily = ((string)(_valueConvertedField5));
                _Label4.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                _Label4.SetValue(View.MarginProperty, new Thickness(0));
                _StackLayout5.Children.Add(_Label4);
                // The fourth label is bound to DiagnosticUserDefinedName and added last, so it
                // appears under the doctor name.
                _BindingExtension7.Path = "DiagnosticUserDefinedName";
                global::Xamarin.Forms.BindingBase _BindingBase7 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension7).ProvideValue(null);
                _Label7.SetBinding(Label.TextProperty, _BindingBase7);
                _Label7.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                _Label7.SetValue(Label.TextColorProperty, new global::Xamarin.Forms.Color(0.47843137383461, 0.47843137383461, 0.47843137383461, 1));
                // The key is set through the name ending in 8; the next line aliases it under the
                // name ending in 7, and the lookup below uses that alias.
                _staticResourceExtension8.Key = "Normal";
                global::Xamarin.Forms.Xaml.StaticResourceExtension _staticResourceExtension7 = _staticResourceExtension8;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider7 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _provideValueTarget10 = _xamlServiceProvider7;
                System.Type _targetTypeConvertedField6 = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                int _valueConvertedField6;
                // This is the fourth chain array, with the diagnostic-name label in slot 0.
                object[] _parentValuesConvertedField3 = new object[(_valueConvertedField6 = this.parentValues.Length) + 4];
                System.Array.Copy(((System.Array)(this.parentValues)), 0, ((System.Array)(_parentValuesConvertedField3)), 4, _valueConvertedField6);
                _parentValuesConvertedField3[0] = _Label7;
                _parentValuesConvertedField3[1] = _StackLayout5;
                _parentValuesConvertedField3[2] = _StackLayout6;
                _parentValuesConvertedField3[3] = _ViewCell1;
                _provideValueTarget10.Add(_targetTypeConvertedField6, new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(_parentValuesConvertedField3, Label.FontFamilyProperty));
                _xamlServiceProvider7.Add(typeof(global::Xamarin.Forms.Xaml.Internals.INameScopeProvider), new global::Xamarin.Forms.Xaml.Internals.NameScopeProvider() {
                            NameScope = _namescope});
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider _xamlServiceProvider8 = _xamlServiceProvider7;
                System.Type _targetTypeConvertedField7 = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);
                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver _xmlNamespaceResolver4 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                _xmlNamespaceResolver4.Add("", "http://xamarin.com/schemas/2014/forms");
                _xmlNamespaceResolver4.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                _xmlNamespaceResolver4.Add("local", "clr-namespace:ZenbeNo.CustomRenders;assembly=ZenbeNo");
                _xmlNamespaceResolver4.Add("i18n", "clr-namespace:ZenbeNo.TranslateLanguage;assembly=ZenbeNo");
                _xmlNamespaceResolver4.Add("controls", "clr-namespace:ImageCircle.Forms.Plugin.Abstractions;assembly=ImageCircle.Forms.Plugin.Abstractions");
                _xamlServiceProvider8.Add(_targetTypeConvertedField7, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_xmlNamespaceResolver4, typeof(PatientReportDetails).GetTypeInfo().Assembly));
                // This label's own source position, used for its error reports.
                _xamlServiceProvider7.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(1200, 68)));
                // A fourth separate lookup of the same key; each label resolves "Normal" on its
                // own.
                object _valueConvertedField7 = _staticResourceExtension7.ProvideValue(_xamlServiceProvider7);
                _Label7.FontFamily = ((string)(_valueConvertedField7));
                _Label7.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
                _Label7.SetValue(View.MarginProperty, new Thickness(0));
                _StackLayout5.Children.Add(_Label7);
                // The inner stack is added to the outer stack before the BoxView, so the separator
                // sits below the four labels.
                _StackLayout6.Children.Add(_StackLayout5);
                // A HeightRequest of 1 turns the BoxView into a thin horizontal line across the
                // outer stack's width.
                _BoxView1.SetValue(VisualElement.HeightRequestProperty, 1d);
                // The separator's color is fully opaque (alpha 1).
                _BoxView1.SetValue(BoxView.ColorProperty, new global::Xamarin.Forms.Color(0.9098039269447327, 0.9098039269447327, 0.9098039269447327, 1));
                _StackLayout6.Children.Add(_BoxView1);
                // The outer stack becomes the cell's view; the ViewCell is returned as object to
                // whoever asked for the template's content.
                _ViewCell1.View = _StackLayout6;
                return _ViewCell1;
            }
        }
        
        /// <summary>
        /// Carries the state its LoadDataTemplate needs: an outer parent chain and the page whose
        /// handler receives image taps.
        /// </summary>
        private sealed class ReportImageTemplate {
            
            internal object[] parentValues;
            
            /// <summary>
            /// Must be set before LoadDataTemplate runs; with a null root, creating the Tapped
            /// handler fails.
            /// </summary>
            internal PatientReportDetails root;
            
            /// <summary>
            /// Each call builds a fresh ViewCell &gt; ContentView &gt; AbsoluteLayout &gt; Image
            /// tree with its own name scope, in which the image is registered as "img".
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Xaml.BindingExtension _BindingExtension17 = new global::Xamarin.Forms.Xaml.BindingExtension();
                global::Xamarin.Forms.TapGestureRecognizer _TapGestureRecognizer1 = new global::Xamarin.Forms.TapGestureRecognizer();
                global::Xamarin.Forms.Image _Image1 = new global::Xamarin.Forms.Image();
                global::Xamarin.Forms.AbsoluteLayout _AbsoluteLayout1 = new global::Xamarin.Forms.AbsoluteLayout();
                global::Xamarin.Forms.ContentView _ContentView1 = new global::Xamarin.Forms.ContentView();
                global::Xamarin.Forms.ViewCell _ViewCell5 = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.Internals.NameScope _namescope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_ViewCell5, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_ContentView1, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_AbsoluteLayout1, _namescope);
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_Image1, _namescope);
                ((global::Xamarin.Forms.Internals.INameScope)_namescope).RegisterName("img", _Image1);
                if ((_Image1.StyleId == null)) {
                    _Image1.StyleId = "img";
                }
                // The tap recognizer is placed in the same name scope as the views of this cell.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(_TapGestureRecognizer1, _namescope);
                // Rotates the whole content 90 degrees around its center. Layout still sizes the
                // unrotated content, so the image's 60-unit height appears as its on-screen width.
                _ContentView1.SetValue(VisualElement.RotationProperty, 90d);
                _ContentView1.SetValue(VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
                // Only the right side gets a margin, of 5 units.
                _ContentView1.SetValue(View.MarginProperty, new Thickness(0, 0, 5, 0));
                // A fixed height of 60 matches the height given in the image's layout bounds
                // below.
                _AbsoluteLayout1.SetValue(VisualElement.HeightRequestProperty, 60d);
                // The image source is bound to the row item's LocalFilePath, resolved against the
                // cell's BindingContext.
                _BindingExtension17.Path = "LocalFilePath";
                global::Xamarin.Forms.BindingBase _BindingBase17 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_BindingExtension17).ProvideValue(null);
                _Image1.SetBinding(Image.SourceProperty, _BindingBase17);
                // With WidthProportional, only the width is a fraction; x, y and height stay
                // absolute. So (0, 0, 1, 60) puts the image at the top-left, 1 × the layout's
                // width wide and 60 units tall.
                _Image1.SetValue(AbsoluteLayout.LayoutBoundsProperty, new global::Xamarin.Forms.Rectangle(0, 0, 1, 60));
                _Image1.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.WidthProportional);
                // Aspect.Fill stretches the image to exactly those bounds, distorting it when the
                // file's proportions differ.
                _Image1.SetValue(Image.AspectProperty, Aspect.Fill);
                // Each cell's recognizer forwards taps to the page's OnFAIImageClick, passing the
                // tapped Image as sender; its BindingContext is this row's item.
                _TapGestureRecognizer1.Tapped += new System.EventHandler(this.root.OnFAIImageClick);
                _Image1.GestureRecognizers.Add(_TapGestureRecognizer1);
                // The image goes into the absolute layout, which becomes the rotated ContentView's
                // content.
                _AbsoluteLayout1.Children.Add(_Image1);
                _ContentView1.Content = _AbsoluteLayout1;
                // The ContentView is the cell's root view; the ViewCell is returned as object.
                _ViewCell5.View = _ContentView1;
                return _ViewCell5;
            }
        }
    }
}

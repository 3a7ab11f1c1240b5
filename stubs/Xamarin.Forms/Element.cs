// Stand-in for Xamarin.Forms (the renderer is not rebuilt): the element tree (Element, VisualElement, View), name scopes, resources and behaviors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public interface IElementController
	{
		IReadOnlyList<Element> LogicalChildren { get; }
	}

	public class ElementEventArgs : EventArgs
	{
		public ElementEventArgs(Element element) { Element = element; }
		public Element Element { get; }
	}

	public class Element : BindableObject, IElementController
	{
		Element parent;
		readonly Dictionary<BindableProperty, string> dynamicResources = new Dictionary<BindableProperty, string>();

		public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create("AutomationId", typeof(string), typeof(Element));
		public static readonly BindableProperty ClassIdProperty = BindableProperty.Create("ClassId", typeof(string), typeof(Element));

		public Guid Id { get; } = Guid.NewGuid();
		public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
		public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
		public string StyleId { get; set; }

		public event EventHandler<ElementEventArgs> ChildAdded;
		public event EventHandler<ElementEventArgs> ChildRemoved;

		public Element Parent
		{
			get { return parent; }
			set {
				if (parent == value)
					return;
				OnPropertyChanging(nameof(Parent));
				parent = value;
				if (parent != null)
					SetInheritedBindingContext(this, parent.BindingContext);
				ApplyDynamicResources();
				OnParentSet();
				OnPropertyChanged(nameof(Parent));
			}
		}

		internal Element RealParent => parent;

		/// <summary>The children that inherit this element's binding context and are searched by the device stand-in.</summary>
		protected virtual IEnumerable<Element> ChildElements => Enumerable.Empty<Element>();

		IReadOnlyList<Element> IElementController.LogicalChildren => ChildElements.Where(e => e != null).ToList();

		protected virtual void OnParentSet() { }

		protected virtual void OnChildAdded(Element child)
		{
			child.Parent = this;
			ChildAdded?.Invoke(this, new ElementEventArgs(child));
		}

		protected virtual void OnChildRemoved(Element child)
		{
			if (child.Parent == this)
				child.Parent = null;
			ChildRemoved?.Invoke(this, new ElementEventArgs(child));
		}

		internal void AddLogicalChild(Element child) { if (child != null) OnChildAdded(child); }
		internal void RemoveLogicalChild(Element child) { if (child != null) OnChildRemoved(child); }

		protected override void OnBindingContextChanged()
		{
			foreach (var child in ChildElements.ToList())
				if (child != null)
					SetInheritedBindingContext(child, BindingContext);
			base.OnBindingContextChanged();
		}

		public object FindByName(string name)
		{
			for (Element e = this; e != null; e = e.parent) {
				var scope = NameScope.GetNameScope(e);
				if (scope != null)
					return scope.FindByName(name);
			}
			return null;
		}

		public void SetDynamicResource(BindableProperty property, string key)
		{
			dynamicResources[property] = key;
			ApplyDynamicResources();
		}

		public void RemoveDynamicResource(BindableProperty property) => dynamicResources.Remove(property);

		void ApplyDynamicResources()
		{
			foreach (var kv in dynamicResources.ToList()) {
				object v;
				if (TryFindResource(kv.Value, out v))
					SetValue(kv.Key, v);
			}
		}

		internal bool TryFindResource(string key, out object value)
		{
			for (Element e = this; e != null; e = e.parent) {
				var res = (e as VisualElement)?.ResourcesIfAny ?? (e as Application)?.ResourcesIfAny;
				if (res != null && res.TryGetValue(key, out value))
					return true;
			}
			var app = Application.Current;
			if (app?.ResourcesIfAny != null && app.ResourcesIfAny.TryGetValue(key, out value))
				return true;
			value = null;
			return false;
		}

		/// <summary>All descendants in tree order (depth first).</summary>
		public IEnumerable<Element> Descendants()
		{
			foreach (var c in ((IElementController)this).LogicalChildren) {
				yield return c;
				foreach (var d in c.Descendants())
					yield return d;
			}
		}
	}

	public interface INavigation
	{
		IReadOnlyList<Page> ModalStack { get; }
		IReadOnlyList<Page> NavigationStack { get; }
		void InsertPageBefore(Page page, Page before);
		System.Threading.Tasks.Task<Page> PopAsync();
		System.Threading.Tasks.Task<Page> PopAsync(bool animated);
		System.Threading.Tasks.Task<Page> PopModalAsync();
		System.Threading.Tasks.Task<Page> PopModalAsync(bool animated);
		System.Threading.Tasks.Task PopToRootAsync();
		System.Threading.Tasks.Task PopToRootAsync(bool animated);
		System.Threading.Tasks.Task PushAsync(Page page);
		System.Threading.Tasks.Task PushAsync(Page page, bool animated);
		System.Threading.Tasks.Task PushModalAsync(Page page);
		System.Threading.Tasks.Task PushModalAsync(Page page, bool animated);
		void RemovePage(Page page);
	}

	public class NavigableElement : Element
	{
		INavigation navigation;
		public INavigation Navigation => navigation ?? (navigation = new NavigationProxy(this));
	}

	public interface IAnimatable
	{
		void BatchBegin();
		void BatchCommit();
	}

	public class FocusEventArgs : EventArgs
	{
		public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
		public bool IsFocused { get; }
		public VisualElement VisualElement { get; }
	}

	public class VisualElement : NavigableElement, IAnimatable
	{
		public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create("IsVisible", typeof(bool), typeof(VisualElement), true);
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(VisualElement), true);
		public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create("HeightRequest", typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create("WidthRequest", typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create("MinimumHeightRequest", typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create("MinimumWidthRequest", typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(VisualElement), Color.Default);
		public static readonly BindableProperty OpacityProperty = BindableProperty.Create("Opacity", typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty ScaleProperty = BindableProperty.Create("Scale", typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty RotationProperty = BindableProperty.Create("Rotation", typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty TranslationXProperty = BindableProperty.Create("TranslationX", typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty TranslationYProperty = BindableProperty.Create("TranslationY", typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create("InputTransparent", typeof(bool), typeof(VisualElement), false);
		public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create("IsFocused", typeof(bool), typeof(VisualElement), false);
		public static readonly BindableProperty StyleProperty = BindableProperty.Create("Style", typeof(Style), typeof(VisualElement), null,
			propertyChanged: (b, o, n) => (n as Style)?.ApplyTo(b));

		ResourceDictionary resources;
		IList<Behavior> behaviors;
		IList<TriggerBase> triggers;

		public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
		public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
		public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
		public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
		public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
		public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
		public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
		public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
		public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
		public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
		public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
		public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
		public bool IsFocused => (bool)GetValue(IsFocusedProperty);
		public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

		public double X { get; private set; }
		public double Y { get; private set; }
		public double Width { get; private set; } = -1;
		public double Height { get; private set; } = -1;
		public Rectangle Bounds => new Rectangle(X, Y, Width, Height);

		public event EventHandler<FocusEventArgs> Focused;
		public event EventHandler<FocusEventArgs> Unfocused;
		public event EventHandler SizeChanged;

		public ResourceDictionary Resources
		{
			get { return resources ?? (resources = new ResourceDictionary()); }
			set { resources = value; }
		}
		internal ResourceDictionary ResourcesIfAny => resources;

		public IList<Behavior> Behaviors => behaviors ?? (behaviors = new AttachedCollection<Behavior>(this));
		public IList<TriggerBase> Triggers => triggers ?? (triggers = new AttachedCollection<TriggerBase>(this));

		public bool Focus()
		{
			if (!IsFocused) {
				SetValue(IsFocusedProperty, true);
				Focused?.Invoke(this, new FocusEventArgs(this, true));
			}
			return true;
		}

		public void Unfocus()
		{
			if (IsFocused) {
				SetValue(IsFocusedProperty, false);
				Unfocused?.Invoke(this, new FocusEventArgs(this, false));
			}
		}

		public void Layout(Rectangle bounds)
		{
			X = bounds.X; Y = bounds.Y;
			if (Width != bounds.Width || Height != bounds.Height) {
				Width = bounds.Width; Height = bounds.Height;
				OnSizeAllocated(Width, Height);
				SizeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected virtual void OnSizeAllocated(double width, double height) { }
		protected virtual void InvalidateMeasure() { }
		public virtual SizeRequest Measure(double widthConstraint, double heightConstraint, MeasureFlags flags = MeasureFlags.None)
			=> new SizeRequest(new Size(WidthRequest, HeightRequest));

		public void BatchBegin() { }
		public void BatchCommit() { }
	}

	[Flags] public enum MeasureFlags { None = 0, IncludeMargins = 1 }

	public struct SizeRequest
	{
		public SizeRequest(Size request) { Request = request; Minimum = request; }
		public SizeRequest(Size request, Size minimum) { Request = request; Minimum = minimum; }
		public Size Request { get; set; }
		public Size Minimum { get; set; }
	}

	public interface IGestureRecognizer { }

	public class GestureRecognizer : Element, IGestureRecognizer { }

	public class View : VisualElement
	{
		public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create("HorizontalOptions", typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
		public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create("VerticalOptions", typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
		public static readonly BindableProperty MarginProperty = BindableProperty.Create("Margin", typeof(Thickness), typeof(View), default(Thickness));

		readonly ElementCollection<IGestureRecognizer> gestureRecognizers;

		public View() { gestureRecognizers = new ElementCollection<IGestureRecognizer>(this); }

		public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
		public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
		public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
		public IList<IGestureRecognizer> GestureRecognizers => gestureRecognizers;

		protected override IEnumerable<Element> ChildElements => gestureRecognizers.OfType<Element>();
	}

	/// <summary>A list whose items become logical children of its owner (Parent set on add, cleared on remove).</summary>
	public class ElementCollection<T> : ObservableCollection<T>
	{
		readonly Element owner;
		public ElementCollection(Element owner) { this.owner = owner; }
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			if (item is Element e)
				owner.AddLogicalChild(e);
		}
		protected override void SetItem(int index, T item)
		{
			if (this[index] is Element old)
				owner.RemoveLogicalChild(old);
			base.SetItem(index, item);
			if (item is Element e)
				owner.AddLogicalChild(e);
		}
		protected override void RemoveItem(int index)
		{
			var item = this[index];
			base.RemoveItem(index);
			if (item is Element e)
				owner.RemoveLogicalChild(e);
		}
		protected override void ClearItems()
		{
			var items = this.ToList();
			base.ClearItems();
			foreach (var e in items.OfType<Element>())
				owner.RemoveLogicalChild(e);
		}
	}

	/// <summary>Behaviors and triggers: attached to the owner when added, detached when removed.</summary>
	class AttachedCollection<T> : ObservableCollection<T> where T : class, IAttachedObject
	{
		readonly BindableObject owner;
		public AttachedCollection(BindableObject owner) { this.owner = owner; }
		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.AttachTo(owner); }
		protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); item.DetachFrom(owner); }
		protected override void ClearItems() { var items = this.ToList(); base.ClearItems(); foreach (var i in items) i.DetachFrom(owner); }
	}

	public interface IAttachedObject
	{
		void AttachTo(BindableObject bindable);
		void DetachFrom(BindableObject bindable);
	}

	public abstract class Behavior : BindableObject, IAttachedObject
	{
		protected Behavior() : this(typeof(BindableObject)) { }
		internal Behavior(Type associatedType) { AssociatedType = associatedType; }
		protected Type AssociatedType { get; }
		void IAttachedObject.AttachTo(BindableObject bindable) => OnAttachedTo(bindable);
		void IAttachedObject.DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);
		protected virtual void OnAttachedTo(BindableObject bindable) { }
		protected virtual void OnDetachingFrom(BindableObject bindable) { }
	}

	public abstract class Behavior<T> : Behavior where T : BindableObject
	{
		protected Behavior() : base(typeof(T)) { }
		protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
		protected virtual void OnAttachedTo(T bindable) { }
		protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
		protected virtual void OnDetachingFrom(T bindable) { }
	}

	public sealed class ResourceDictionary : IDictionary<string, object>
	{
		readonly Dictionary<string, object> inner = new Dictionary<string, object>();
		readonly List<ResourceDictionary> merged = new List<ResourceDictionary>();

		public ICollection<ResourceDictionary> MergedDictionaries => merged;
		public Type MergedWith { get; set; }

		public object this[string key]
		{
			get {
				object v;
				if (TryGetValue(key, out v))
					return v;
				throw new KeyNotFoundException("The resource '" + key + "' is not present in the dictionary.");
			}
			set { inner[key] = value; }
		}

		public bool TryGetValue(string key, out object value)
		{
			if (inner.TryGetValue(key, out value))
				return true;
			foreach (var m in merged)
				if (m.TryGetValue(key, out value))
					return true;
			return false;
		}

		public void Add(string key, object value) => inner.Add(key, value);
		public void Add(Style style) => inner[style.Class ?? style.TargetType.FullName] = style;
		public void Add(ResourceDictionary mergedResourceDictionary) => merged.Add(mergedResourceDictionary);
		public bool ContainsKey(string key) => inner.ContainsKey(key) || merged.Any(m => m.ContainsKey(key));
		public bool Remove(string key) => inner.Remove(key);
		public void Clear() => inner.Clear();
		public int Count => inner.Count;
		public ICollection<string> Keys => inner.Keys;
		public ICollection<object> Values => inner.Values;
		public bool IsReadOnly => false;
		void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => inner.Add(item.Key, item.Value);
		bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Contains(item);
		void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)inner).CopyTo(array, arrayIndex);
		bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => inner.Remove(item.Key);
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();
	}

	public static class NameScopeExtensions
	{
		public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
	}
}

namespace Xamarin.Forms.Internals
{
	public interface INameScope
	{
		object FindByName(string name);
		void RegisterName(string name, object scopedElement);
		void UnregisterName(string name);
	}

	public class NameScope : INameScope
	{
		readonly Dictionary<string, object> names = new Dictionary<string, object>();

		public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope));
		public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
		public static void SetNameScope(BindableObject bindable, INameScope value)
		{
			if (bindable.GetValue(NameScopeProperty) == null)
				bindable.SetValue(NameScopeProperty, value);
		}

		public object FindByName(string name)
		{
			object o;
			return names.TryGetValue(name, out o) ? o : null;
		}

		public void RegisterName(string name, object scopedElement)
		{
			if (names.ContainsKey(name))
				throw new ArgumentException("An element with the name \"" + name + "\" already exists in this NameScope");
			names[name] = scopedElement;
		}

		public void UnregisterName(string name) => names.Remove(name);

		/// <summary>The names registered in this scope, in registration order.</summary>
		public IEnumerable<string> Names => names.Keys;
	}
}

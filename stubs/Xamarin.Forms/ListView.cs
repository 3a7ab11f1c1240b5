// Stand-in for Xamarin.Forms (the renderer is not rebuilt): ListView makes one cell per item from its ItemTemplate; cells and data templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public class SelectedItemChangedEventArgs : EventArgs
	{
		public SelectedItemChangedEventArgs(object selectedItem) : this(selectedItem, -1) { }
		public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
		public object SelectedItem { get; }
		public int SelectedItemIndex { get; }
	}

	public class ItemTappedEventArgs : EventArgs
	{
		public ItemTappedEventArgs(object group, object item) : this(group, item, -1) { }
		public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
		public object Group { get; }
		public object Item { get; }
		public int ItemIndex { get; }
	}

	public class ElementTemplate
	{
		internal Func<object> LoadTemplate { get; set; }
		readonly List<Action<BindableObject>> setters = new List<Action<BindableObject>>();

		internal ElementTemplate() { }
		internal ElementTemplate(Type type) { LoadTemplate = () => Activator.CreateInstance(type); }
		internal ElementTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

		public object CreateContent()
		{
			if (LoadTemplate == null)
				throw new InvalidOperationException("LoadTemplate should not be null");
			var content = LoadTemplate();
			if (content is BindableObject b)
				foreach (var s in setters)
					s(b);
			return content;
		}

		internal void AddSetter(Action<BindableObject> setter) => setters.Add(setter);
	}

	public class DataTemplate : ElementTemplate, IDataTemplate
	{
		public DataTemplate() { }
		public DataTemplate(Type type) : base(type) { }
		public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

		public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();
		public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();

		public void SetBinding(BindableProperty property, BindingBase binding) { Bindings[property] = binding; AddSetter(b => b.SetBinding(property, binding)); }
		public void SetValue(BindableProperty property, object value) { Values[property] = value; AddSetter(b => b.SetValue(property, value)); }

		Func<object> IDataTemplate.LoadTemplate { get => LoadTemplate; set => LoadTemplate = value; }
	}

	public static class DataTemplateExtensions
	{
		public static void SetBinding(this DataTemplate self, BindableProperty targetProperty, string path) => self.SetBinding(targetProperty, new Binding(path));
	}

	public abstract class DataTemplateSelector : DataTemplate
	{
		public DataTemplate SelectTemplate(object item, BindableObject container)
		{
			var t = OnSelectTemplate(item, container);
			if (t is DataTemplateSelector)
				throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
			return t;
		}
		protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
	}

	public class ControlTemplate : ElementTemplate
	{
		public ControlTemplate() { }
		public ControlTemplate(Type type) : base(type) { }
	}

	public abstract class Cell : Element
	{
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(Cell), true);
		readonly ElementCollection<MenuItem> contextActions;
		protected Cell() { contextActions = new ElementCollection<MenuItem>(this); }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
		public double Height { get; set; } = -1;
		public double RenderHeight => Height;
		public bool HasContextActions => contextActions.Count > 0;
		public IList<MenuItem> ContextActions => contextActions;
		public event EventHandler Tapped;
		public event EventHandler Appearing;
		public event EventHandler Disappearing;
		protected virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
		protected virtual void OnAppearing() => Appearing?.Invoke(this, EventArgs.Empty);
		protected virtual void OnDisappearing() => Disappearing?.Invoke(this, EventArgs.Empty);
		public void SendTapped() => OnTapped();
		internal void SendAppearing() => OnAppearing();
		public void ForceUpdateSize() { }
		protected override IEnumerable<Element> ChildElements => contextActions;
	}

	[ContentProperty("View")]
	public class ViewCell : Cell
	{
		View view;
		public View View
		{
			get { return view; }
			set {
				if (view == value)
					return;
				RemoveLogicalChild(view);
				view = value;
				AddLogicalChild(view);
				OnPropertyChanged();
			}
		}
		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(new Element[] { view });
	}

	public class TextCell : Cell
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(TextCell));
		public static readonly BindableProperty DetailProperty = BindableProperty.Create("Detail", typeof(string), typeof(TextCell));
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(TextCell), Color.Default);
		public static readonly BindableProperty DetailColorProperty = BindableProperty.Create("DetailColor", typeof(Color), typeof(TextCell), Color.Default);
		public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TextCell));
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TextCell));
		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public Color DetailColor { get => (Color)GetValue(DetailColorProperty); set => SetValue(DetailColorProperty, value); }
		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		protected override void OnTapped()
		{
			base.OnTapped();
			if (Command != null && Command.CanExecute(CommandParameter))
				Command.Execute(CommandParameter);
		}
	}

	public class ImageCell : TextCell
	{
		public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(ImageSource), typeof(ImageCell));
		public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
	}

	public class SwitchCell : Cell
	{
		public static readonly BindableProperty OnProperty = BindableProperty.Create("On", typeof(bool), typeof(SwitchCell), false, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SwitchCell)b).OnChanged?.Invoke(b, new ToggledEventArgs((bool)n)));
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SwitchCell));
		public bool On { get => (bool)GetValue(OnProperty); set => SetValue(OnProperty, value); }
		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public event EventHandler<ToggledEventArgs> OnChanged;
	}

	public class EntryCell : Cell
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(EntryCell), null, BindingMode.TwoWay);
		public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(EntryCell));
		public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(EntryCell));
		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
		public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
		public event EventHandler Completed;
		public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
	}

	public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
			propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
			propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).Rebuild());

		readonly List<TVisual> items = new List<TVisual>();

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

		/// <summary>The visuals made for the items of ItemsSource, in order.</summary>
		public IReadOnlyList<TVisual> TemplatedItems => items;

		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(items.OfType<Element>());

		void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			if (oldValue is INotifyCollectionChanged o)
				o.CollectionChanged -= OnCollectionChanged;
			if (newValue is INotifyCollectionChanged n)
				n.CollectionChanged += OnCollectionChanged;
			Rebuild();
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (Device.IsInvokeRequired)
				Device.BeginInvokeOnMainThread(Rebuild);
			else
				Rebuild();
		}

		protected void Rebuild()
		{
			foreach (var old in items.OfType<Element>())
				RemoveLogicalChild(old);
			items.Clear();
			if (ItemsSource == null)
				return;
			foreach (var item in ItemsSource.Cast<object>().ToList()) {
				var visual = CreateDefault(item);
				var template = ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, this) : ItemTemplate;
				if (template != null)
					visual = (TVisual)template.CreateContent();
				visual.BindingContext = item;
				items.Add(visual);
				if (visual is Element e)
					AddLogicalChild(e);
				SetupContent(visual, items.Count - 1);
			}
		}

		protected abstract TVisual CreateDefault(object item);
		protected virtual void SetupContent(TVisual content, int index) { }
	}

	public class ListView : ItemsView<Cell>
	{
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
			propertyChanged: (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n, ((ListView)b).IndexOf(n))));
		public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create("HasUnevenRows", typeof(bool), typeof(ListView), false);
		public static readonly BindableProperty RowHeightProperty = BindableProperty.Create("RowHeight", typeof(int), typeof(ListView), -1);
		public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create("SeparatorVisibility", typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
		public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create("SeparatorColor", typeof(Color), typeof(ListView), Color.Default);
		public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create("IsPullToRefreshEnabled", typeof(bool), typeof(ListView), false);
		public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create("IsRefreshing", typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
		public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create("RefreshCommand", typeof(ICommand), typeof(ListView));
		public static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(object), typeof(ListView), null, propertyChanged: (b, o, n) => ((ListView)b).UpdateHeader());
		public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create("HeaderTemplate", typeof(DataTemplate), typeof(ListView), null, propertyChanged: (b, o, n) => ((ListView)b).UpdateHeader());
		public static readonly BindableProperty FooterProperty = BindableProperty.Create("Footer", typeof(object), typeof(ListView));
		public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create("FooterTemplate", typeof(DataTemplate), typeof(ListView));
		public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create("IsGroupingEnabled", typeof(bool), typeof(ListView), false);

		Element headerElement;

		public ListView() { }
		public ListView(ListViewCachingStrategy strategy) { CachingStrategy = strategy; }

		public ListViewCachingStrategy CachingStrategy { get; }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
		public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
		public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
		public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
		public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
		public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
		public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
		public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
		public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
		public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
		public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
		public bool IsGroupingEnabled { get => (bool)GetValue(IsGroupingEnabledProperty); set => SetValue(IsGroupingEnabledProperty, value); }

		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
		public event EventHandler<ItemTappedEventArgs> ItemTapped;
		public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
		public event EventHandler<ItemVisibilityEventArgs> ItemDisappearing;
		public event EventHandler Refreshing;
		public event EventHandler<ScrolledEventArgs> Scrolled;

		/// <summary>The header view (made from HeaderTemplate, or Header itself when it is a view), if any.</summary>
		public Element HeaderElement => headerElement;

		protected override IEnumerable<Element> ChildElements => new Element[] { headerElement }.Where(e => e != null).Concat(base.ChildElements);

		int IndexOf(object item)
		{
			if (item == null || ItemsSource == null)
				return -1;
			int i = 0;
			foreach (var x in ItemsSource) {
				if (Equals(x, item))
					return i;
				i++;
			}
			return -1;
		}

		protected override Cell CreateDefault(object item) => new TextCell { Text = item?.ToString() };

		protected override void SetupContent(Cell content, int index)
		{
			content.SendAppearing();
			ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(content.BindingContext));
		}

		void UpdateHeader()
		{
			RemoveLogicalChild(headerElement);
			headerElement = null;
			if (HeaderTemplate != null) {
				headerElement = HeaderTemplate.CreateContent() as Element;
				if (headerElement != null && Header != null)
					headerElement.BindingContext = Header;
			} else
				headerElement = Header as Element;
			AddLogicalChild(headerElement);
		}

		/// <summary>What a tap on row <paramref name="index"/> does: the row becomes SelectedItem (ItemSelected when it changes), the cell's Tapped, then ItemTapped.</summary>
		public void NotifyRowTapped(int index)
		{
			var cell = TemplatedItems[index];
			var item = cell.BindingContext;
			SelectedItem = item;
			cell.SendTapped();
			ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
		}

		public void ScrollTo(object item, ScrollToPosition position, bool animated) { }
		public void ScrollTo(object item, object group, ScrollToPosition position, bool animated) { }

		public void BeginRefresh()
		{
			IsRefreshing = true;
			if (RefreshCommand != null && RefreshCommand.CanExecute(null))
				RefreshCommand.Execute(null);
			Refreshing?.Invoke(this, EventArgs.Empty);
		}

		public void EndRefresh() => IsRefreshing = false;
	}

	public sealed class ItemVisibilityEventArgs : EventArgs
	{
		public ItemVisibilityEventArgs(object item) { Item = item; }
		public object Item { get; }
	}
}

namespace Xamarin.Forms.Internals
{
	public interface IDataTemplate
	{
		Func<object> LoadTemplate { get; set; }
	}
}

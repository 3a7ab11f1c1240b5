// Stand-in for Xamarin.Forms (the renderer is not rebuilt): layouts keep their children and layout values; nothing is measured or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
	public abstract class Layout : View
	{
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(Layout), default(Thickness));
		public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create("IsClippedToBounds", typeof(bool), typeof(Layout), false);
		public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create("CascadeInputTransparent", typeof(bool), typeof(Layout), true);

		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
		public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }

		public event EventHandler LayoutChanged;
		public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
		protected void UpdateChildrenLayout() => ForceLayout();
		protected virtual void LayoutChildren(double x, double y, double width, double height) { }
		public void RaiseChild(View view) { }
		public void LowerChild(View view) { }
	}

	[ContentProperty("Children")]
	public abstract class Layout<T> : Layout where T : View
	{
		readonly ElementCollection<T> children;
		protected Layout() { children = new ElementCollection<T>(this); }
		public IList<T> Children => children;
		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(children);
		protected virtual void OnAdded(T view) { }
		protected virtual void OnRemoved(T view) { }
	}

	public class StackLayout : Layout<View>
	{
		public static readonly BindableProperty OrientationProperty = BindableProperty.Create("Orientation", typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
		public static readonly BindableProperty SpacingProperty = BindableProperty.Create("Spacing", typeof(double), typeof(StackLayout), 6d);
		public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
		public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
	}

	public sealed class RowDefinition : BindableObject
	{
		public static readonly BindableProperty HeightProperty = BindableProperty.Create("Height", typeof(GridLength), typeof(RowDefinition), GridLength.Star);
		public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
	}

	public sealed class ColumnDefinition : BindableObject
	{
		public static readonly BindableProperty WidthProperty = BindableProperty.Create("Width", typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
		public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
	}

	public class DefinitionCollection<T> : ObservableCollection<T> where T : BindableObject { }
	public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }
	public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

	public class Grid : Layout<View>
	{
		public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
		public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
		public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
		public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
		public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create("RowSpacing", typeof(double), typeof(Grid), 6d);
		public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create("ColumnSpacing", typeof(double), typeof(Grid), 6d);
		public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create("RowDefinitions", typeof(RowDefinitionCollection), typeof(Grid), null,
			defaultValueCreator: b => new RowDefinitionCollection());
		public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create("ColumnDefinitions", typeof(ColumnDefinitionCollection), typeof(Grid), null,
			defaultValueCreator: b => new ColumnDefinitionCollection());

		readonly GridList gridChildren;
		public Grid() { gridChildren = new GridList(this, base.Children); }

		public new IGridList<View> Children => gridChildren;
		public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
		public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
		public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
		public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

		public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
		public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
		public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
		public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
		public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
		public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
		public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
		public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

		public interface IGridList<T> : IList<T> where T : View
		{
			void Add(View view, int left, int top);
			void Add(View view, int left, int right, int top, int bottom);
			void AddHorizontal(IEnumerable<View> views);
			void AddHorizontal(View view);
			void AddVertical(IEnumerable<View> views);
			void AddVertical(View view);
		}

		class GridList : IGridList<View>
		{
			readonly Grid grid;
			readonly IList<View> inner;
			public GridList(Grid grid, IList<View> inner) { this.grid = grid; this.inner = inner; }
			public void Add(View view, int left, int top) { SetColumn(view, left); SetRow(view, top); inner.Add(view); }
			public void Add(View view, int left, int right, int top, int bottom)
			{
				SetColumn(view, left); SetRow(view, top); SetColumnSpan(view, Math.Max(1, right - left)); SetRowSpan(view, Math.Max(1, bottom - top));
				inner.Add(view);
			}
			public void AddHorizontal(IEnumerable<View> views) { foreach (var v in views) AddHorizontal(v); }
			public void AddHorizontal(View view)
			{
				int col = inner.Count == 0 ? 0 : inner.Max(v => GetColumn(v) + GetColumnSpan(v));
				Add(view, col, 0);
			}
			public void AddVertical(IEnumerable<View> views) { foreach (var v in views) AddVertical(v); }
			public void AddVertical(View view)
			{
				int row = inner.Count == 0 ? 0 : inner.Max(v => GetRow(v) + GetRowSpan(v));
				Add(view, 0, row);
			}
			public View this[int index] { get => inner[index]; set => inner[index] = value; }
			public int Count => inner.Count;
			public bool IsReadOnly => false;
			public void Add(View item) => inner.Add(item);
			public void Clear() => inner.Clear();
			public bool Contains(View item) => inner.Contains(item);
			public void CopyTo(View[] array, int arrayIndex) => inner.CopyTo(array, arrayIndex);
			public IEnumerator<View> GetEnumerator() => inner.GetEnumerator();
			public int IndexOf(View item) => inner.IndexOf(item);
			public void Insert(int index, View item) => inner.Insert(index, item);
			public bool Remove(View item) => inner.Remove(item);
			public void RemoveAt(int index) => inner.RemoveAt(index);
			IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();
		}
	}

	public class TemplatedView : Layout { }

	[ContentProperty("Content")]
	public class ContentView : TemplatedView
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(ContentView), null,
			propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });
		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(new Element[] { Content });
	}

	public class Frame : ContentView
	{
		public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create("OutlineColor", typeof(Color), typeof(Frame), Color.Default);
		public static readonly BindableProperty BorderColorProperty = OutlineColorProperty;
		public static readonly BindableProperty HasShadowProperty = BindableProperty.Create("HasShadow", typeof(bool), typeof(Frame), true);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(float), typeof(Frame), -1f);
		public Frame() { Padding = new Thickness(20); }
		public Color OutlineColor { get => (Color)GetValue(OutlineColorProperty); set => SetValue(OutlineColorProperty, value); }
		public Color BorderColor { get => (Color)GetValue(OutlineColorProperty); set => SetValue(OutlineColorProperty, value); }
		public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
		public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
	}

	[ContentProperty("Content")]
	public class ScrollView : Layout
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(ScrollView), null,
			propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });
		public static readonly BindableProperty OrientationProperty = BindableProperty.Create("Orientation", typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
		public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
		public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
		public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
		public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
		public double ScrollX { get; private set; }
		public double ScrollY { get; private set; }
		public event EventHandler<ScrolledEventArgs> Scrolled;

		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(new Element[] { Content });

		public Task ScrollToAsync(double x, double y, bool animated)
		{
			ScrollX = x; ScrollY = y;
			Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
			return Task.CompletedTask;
		}
		public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated) => Task.CompletedTask;
	}

	public class ScrolledEventArgs : EventArgs
	{
		public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
		public double ScrollX { get; }
		public double ScrollY { get; }
	}

	public class AbsoluteLayout : Layout<View>
	{
		public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, -1, -1));
		public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
		public static double AutoSize => -1;
		public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
		public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
		public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
		public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
	}

	public sealed class Constraint
	{
		Func<RelativeLayout, double> measure;
		public static Constraint Constant(double size) => new Constraint { measure = p => size };
		public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint { measure = measure };
		public static Constraint RelativeToView(View view, Func<RelativeLayout, View, double> measure) => new Constraint { measure = p => measure(p, view) };
		public static Constraint FromExpression(Expression<Func<double>> expression) { var f = expression.Compile(); return new Constraint { measure = p => f() }; }
		internal double Compute(RelativeLayout parent) => measure(parent);
	}

	public class RelativeLayout : Layout<View>
	{
		public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);
		public static Constraint GetXConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(XConstraintProperty);
		public static void SetXConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(XConstraintProperty, value);
		public static Constraint GetYConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(YConstraintProperty);
		public static void SetYConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(YConstraintProperty, value);
		public static Constraint GetWidthConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(WidthConstraintProperty);
		public static void SetWidthConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(WidthConstraintProperty, value);
		public static Constraint GetHeightConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(HeightConstraintProperty);
		public static void SetHeightConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(HeightConstraintProperty, value);
	}

	[ContentProperty("Children")]
	public class FlexLayout : Layout<View>
	{
		public static readonly BindableProperty DirectionProperty = BindableProperty.Create("Direction", typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
		public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create("AlignItems", typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
		public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create("JustifyContent", typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
		public static readonly BindableProperty WrapProperty = BindableProperty.Create("Wrap", typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);
		public FlexDirection Direction { get => (FlexDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
		public FlexAlignItems AlignItems { get => (FlexAlignItems)GetValue(AlignItemsProperty); set => SetValue(AlignItemsProperty, value); }
		public FlexJustify JustifyContent { get => (FlexJustify)GetValue(JustifyContentProperty); set => SetValue(JustifyContentProperty, value); }
		public FlexWrap Wrap { get => (FlexWrap)GetValue(WrapProperty); set => SetValue(WrapProperty, value); }
	}

	/// <summary>Fills a layout's Children with one view per item of ItemsSource, made from ItemTemplate.</summary>
	public static class BindableLayout
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(BindableLayout), null,
			propertyChanged: (b, o, n) => Fill(b));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(BindableLayout), null,
			propertyChanged: (b, o, n) => Fill(b));
		public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
		public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
		public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
		public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);

		static void Fill(BindableObject b)
		{
			var layout = b as Layout<View>;
			if (layout == null)
				return;
			layout.Children.Clear();
			var items = GetItemsSource(b);
			if (items == null)
				return;
			var template = GetItemTemplate(b);
			foreach (var item in items) {
				var t = template is DataTemplateSelector sel ? sel.SelectTemplate(item, layout) : template;
				var content = t?.CreateContent();
				var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
				view.BindingContext = item;
				layout.Children.Add(view);
			}
		}
	}
}

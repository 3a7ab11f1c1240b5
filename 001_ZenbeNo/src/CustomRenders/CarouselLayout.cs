using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenbeNo.CustomRenders
{
    //A horizontal strip of views: one made from ItemTemplate for each item of ItemsSource, each with its own name scope
    //(as a ListView cell has) holding the names (StyleId) that the template gives its views
    public class CarouselLayout : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(CarouselLayout), null,
            propertyChanged: (b, o, n) => ((CarouselLayout)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(CarouselLayout), null,
            propertyChanged: (b, o, n) => ((CarouselLayout)b).Rebuild());

        readonly StackLayout stack = new StackLayout { Orientation = StackOrientation.Horizontal };

        public CarouselLayout()
        {
            Orientation = ScrollOrientation.Horizontal;
            Content = stack;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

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
            Rebuild();
        }

        void Rebuild()
        {
            stack.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                var scope = new NameScope();
                NameScope.SetNameScope(view, scope);
                Register(scope, view);
                stack.Children.Add(view);
            }
        }

        static void Register(NameScope scope, Element element)
        {
            if (!string.IsNullOrEmpty(element.StyleId) && scope.FindByName(element.StyleId) == null)
                scope.RegisterName(element.StyleId, element);
            foreach (var child in ((IElementController)element).LogicalChildren)
                Register(scope, child);
        }
    }
}

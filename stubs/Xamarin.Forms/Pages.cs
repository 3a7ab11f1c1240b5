// Stand-in for Xamarin.Forms (the renderer is not rebuilt): pages, real navigation and modal stacks, the application, alerts and toolbar items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public class NavigationEventArgs : EventArgs
	{
		public NavigationEventArgs(Page page) { Page = page; }
		public Page Page { get; }
	}

	public class Page : VisualElement
	{
		public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(Page));
		public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(FileImageSource), typeof(Page));
		public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy", typeof(bool), typeof(Page), false);
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(Page), default(Thickness));
		public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create("BackgroundImage", typeof(string), typeof(Page));

		readonly ElementCollection<ToolbarItem> toolbarItems;
		internal bool HasAppeared;

		public Page() { toolbarItems = new ElementCollection<ToolbarItem>(this); }

		public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
		public FileImageSource Icon { get => (FileImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
		public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public string BackgroundImage { get => (string)GetValue(BackgroundImageProperty); set => SetValue(BackgroundImageProperty, value); }
		public IList<ToolbarItem> ToolbarItems => toolbarItems;

		public event EventHandler Appearing;
		public event EventHandler Disappearing;
		public event EventHandler LayoutChanged;

		protected override IEnumerable<Element> ChildElements => toolbarItems;

		public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

		public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
		{
			Console.WriteLine("ALERT: " + title + " | " + message + " | " + string.Join(" / ", new[] { accept, cancel }.Where(b => b != null)));
			object answer;
			if (Dialogs.TryTakeAnswer(out answer) && answer is bool)
				return Task.FromResult((bool)answer);
			return Task.FromResult(accept != null);
		}

		public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
		{
			var all = new List<string>();
			if (destruction != null) all.Add(destruction);
			if (buttons != null) all.AddRange(buttons.Where(b => b != null));
			if (cancel != null) all.Add(cancel);
			Console.WriteLine("ACTIONSHEET: " + title + " | " + string.Join(" / ", all));
			object answer;
			if (Dialogs.TryTakeAnswer(out answer))
				return Task.FromResult(answer?.ToString());
			return Task.FromResult(buttons != null && buttons.Length > 0 ? buttons[0] : destruction ?? cancel);
		}

		protected virtual void OnAppearing() { }
		protected virtual void OnDisappearing() { }
		protected virtual bool OnBackButtonPressed()
		{
			var app = RealParent as Application;
			if (app == null || app.MainPage == this || !app.ModalPages.Contains(this))
				return false;
			Navigation.PopModalAsync();
			return true;
		}

		public bool SendBackButtonPressed() => OnBackButtonPressed();

		public void SendAppearing()
		{
			if (HasAppeared)
				return;
			HasAppeared = true;
			OnAppearing();
			Appearing?.Invoke(this, EventArgs.Empty);
			foreach (var p in ShownChildren())
				p?.SendAppearing();
			if (Width <= 0 && HasAppeared)
				Layout(new Rectangle(0, 0, AppHost.ScreenSize.Width, AppHost.ScreenSize.Height));
		}

		public void SendDisappearing()
		{
			if (!HasAppeared)
				return;
			foreach (var p in ShownChildren())
				p?.SendDisappearing();
			HasAppeared = false;
			OnDisappearing();
			Disappearing?.Invoke(this, EventArgs.Empty);
		}

		internal virtual IEnumerable<Page> ShownChildren() => Enumerable.Empty<Page>();

		public void ForceLayout() => LayoutChanged?.Invoke(this, EventArgs.Empty);
		protected virtual void LayoutChildren(double x, double y, double width, double height) { }
	}

	public class TemplatedPage : Page { }

	[ContentProperty("Content")]
	public class ContentPage : TemplatedPage
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create("Content", typeof(View), typeof(ContentPage), null,
			propertyChanged: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });
		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(new Element[] { Content });
	}

	public class NavigationPage : Page
	{
		public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
		public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
		public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);
		public static readonly BindableProperty TitleIconProperty = BindableProperty.CreateAttached("TitleIcon", typeof(FileImageSource), typeof(NavigationPage), null);
		public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create("BarBackgroundColor", typeof(Color), typeof(NavigationPage), Color.Default);
		public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create("BarTextColor", typeof(Color), typeof(NavigationPage), Color.Default);

		readonly List<Page> stack = new List<Page>();

		public NavigationPage() { }
		public NavigationPage(Page root) { PushCore(root); }

		public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
		public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
		public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
		public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
		public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
		public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
		public static FileImageSource GetTitleIcon(BindableObject bindable) => (FileImageSource)bindable.GetValue(TitleIconProperty);
		public static void SetTitleIcon(BindableObject bindable, FileImageSource value) => bindable.SetValue(TitleIconProperty, value);

		public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
		public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }

		public Page CurrentPage => stack.LastOrDefault();
		public Page RootPage => stack.FirstOrDefault();
		internal IReadOnlyList<Page> Stack => stack;

		public event EventHandler<NavigationEventArgs> Pushed;
		public event EventHandler<NavigationEventArgs> Popped;
		public event EventHandler<NavigationEventArgs> PoppedToRoot;

		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(stack);
		internal override IEnumerable<Page> ShownChildren() => stack.Count > 0 ? new[] { CurrentPage } : Enumerable.Empty<Page>();

		void PushCore(Page page)
		{
			if (page == null)
				throw new ArgumentNullException(nameof(page));
			if (stack.Contains(page))
				throw new InvalidOperationException("Page must not already have a parent.");
			stack.Add(page);
			AddLogicalChild(page);
		}

		public Task PushAsync(Page page) => PushAsync(page, true);
		public Task PushAsync(Page page, bool animated)
		{
			var old = CurrentPage;
			PushCore(page);
			if (HasAppeared) {
				old?.SendDisappearing();
				page.SendAppearing();
			}
			Pushed?.Invoke(this, new NavigationEventArgs(page));
			return Task.CompletedTask;
		}

		public Task<Page> PopAsync() => PopAsync(true);
		public Task<Page> PopAsync(bool animated)
		{
			if (stack.Count <= 1)
				return Task.FromResult<Page>(null);
			var page = CurrentPage;
			stack.RemoveAt(stack.Count - 1);
			if (HasAppeared) {
				page.SendDisappearing();
				CurrentPage.SendAppearing();
			}
			RemoveLogicalChild(page);
			Popped?.Invoke(this, new NavigationEventArgs(page));
			return Task.FromResult(page);
		}

		public Task PopToRootAsync() => PopToRootAsync(true);
		public async Task PopToRootAsync(bool animated)
		{
			while (stack.Count > 1)
				await PopAsync(animated);
			PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
		}

		internal void InsertPageBefore(Page page, Page before)
		{
			int i = stack.IndexOf(before);
			if (i < 0)
				throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
			stack.Insert(i, page);
			AddLogicalChild(page);
		}

		internal void RemovePage(Page page)
		{
			if (page == CurrentPage) {
				PopAsync();
				return;
			}
			if (stack.Remove(page))
				RemoveLogicalChild(page);
		}

		protected override bool OnBackButtonPressed()
		{
			if (CurrentPage != null && CurrentPage.SendBackButtonPressed())
				return true;
			if (stack.Count > 1) {
				PopAsync();
				return true;
			}
			return base.OnBackButtonPressed();
		}
	}

	public class MasterDetailPage : Page
	{
		public static readonly BindableProperty IsPresentedProperty = BindableProperty.Create("IsPresented", typeof(bool), typeof(MasterDetailPage), false,
			BindingMode.TwoWay, propertyChanged: (b, o, n) => ((MasterDetailPage)b).IsPresentedChanged?.Invoke(b, EventArgs.Empty));
		public static readonly BindableProperty IsGestureEnabledProperty = BindableProperty.Create("IsGestureEnabled", typeof(bool), typeof(MasterDetailPage), true);
		public static readonly BindableProperty MasterBehaviorProperty = BindableProperty.Create("MasterBehavior", typeof(MasterBehavior), typeof(MasterDetailPage), MasterBehavior.Default);

		Page master, detail;

		public bool IsPresented { get => (bool)GetValue(IsPresentedProperty); set => SetValue(IsPresentedProperty, value); }
		public bool IsGestureEnabled { get => (bool)GetValue(IsGestureEnabledProperty); set => SetValue(IsGestureEnabledProperty, value); }
		public MasterBehavior MasterBehavior { get => (MasterBehavior)GetValue(MasterBehaviorProperty); set => SetValue(MasterBehaviorProperty, value); }
		public event EventHandler IsPresentedChanged;

		public Page Master
		{
			get { return master; }
			set { Swap(ref master, value); OnPropertyChanged(); }
		}

		public Page Detail
		{
			get { return detail; }
			set { Swap(ref detail, value); OnPropertyChanged(); }
		}

		void Swap(ref Page field, Page value)
		{
			if (field == value)
				return;
			var old = field;
			if (HasAppeared)
				old?.SendDisappearing();
			RemoveLogicalChild(old);
			field = value;
			AddLogicalChild(value);
			if (HasAppeared)
				value?.SendAppearing();
		}

		public virtual bool ShouldShowToolbarButton() => true;

		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(new Element[] { master, detail });
		internal override IEnumerable<Page> ShownChildren() => new[] { master, detail }.Where(p => p != null);

		protected override bool OnBackButtonPressed()
		{
			if (IsPresented && MasterBehavior != MasterBehavior.Split) {
				IsPresented = false;
				return true;
			}
			if (detail != null && detail.SendBackButtonPressed())
				return true;
			return base.OnBackButtonPressed();
		}
	}

	public class TabbedPage : Page
	{
		readonly ElementCollection<Page> children;
		Page current;
		public TabbedPage() { children = new ElementCollection<Page>(this); }
		public IList<Page> Children => children;
		public Page CurrentPage
		{
			get { return current ?? children.FirstOrDefault(); }
			set {
				var old = CurrentPage;
				current = value;
				if (HasAppeared && old != value) { old?.SendDisappearing(); value?.SendAppearing(); }
				CurrentPageChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public event EventHandler CurrentPageChanged;
		protected override IEnumerable<Element> ChildElements => base.ChildElements.Concat(children);
		internal override IEnumerable<Page> ShownChildren() => CurrentPage != null ? new[] { CurrentPage } : Enumerable.Empty<Page>();
	}

	class NavigationProxy : INavigation
	{
		readonly Element owner;
		public NavigationProxy(Element owner) { this.owner = owner; }

		NavigationPage NavPage
		{
			get {
				for (var e = owner; e != null; e = e.RealParent)
					if (e is NavigationPage np)
						return np;
				return null;
			}
		}

		Application App
		{
			get {
				for (var e = owner; e != null; e = e.RealParent)
					if (e is Application a)
						return a;
				return Application.Current;
			}
		}

		NavigationPage RequireNavPage()
		{
			var np = NavPage;
			if (np == null)
				throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
			return np;
		}

		public IReadOnlyList<Page> ModalStack => App?.ModalPages.ToList() ?? new List<Page>();
		public IReadOnlyList<Page> NavigationStack => NavPage?.Stack.ToList() ?? new List<Page>();
		public void InsertPageBefore(Page page, Page before) => RequireNavPage().InsertPageBefore(page, before);
		public void RemovePage(Page page) => RequireNavPage().RemovePage(page);
		public Task<Page> PopAsync() => PopAsync(true);
		public Task<Page> PopAsync(bool animated) => RequireNavPage().PopAsync(animated);
		public Task PopToRootAsync() => PopToRootAsync(true);
		public Task PopToRootAsync(bool animated) => RequireNavPage().PopToRootAsync(animated);
		public Task PushAsync(Page page) => PushAsync(page, true);
		public Task PushAsync(Page page, bool animated) => RequireNavPage().PushAsync(page, animated);
		public Task<Page> PopModalAsync() => PopModalAsync(true);
		public Task<Page> PopModalAsync(bool animated)
		{
			var ended = new TaskCompletionSource<Page>();
			App.PopModal(animated, ended);
			return ended.Task;
		}
		public Task PushModalAsync(Page page) => PushModalAsync(page, true);
		public Task PushModalAsync(Page page, bool animated) { App.PushModal(page); return Task.CompletedTask; }
	}

	public class Application : Element
	{
		static Application current;
		Page mainPage;
		ResourceDictionary resources;
		readonly List<Page> modal = new List<Page>();
		internal bool Started;

		public Application() { current = this; }

		public static Application Current { get { return current; } set { current = value; } }

		public Page MainPage
		{
			get { return mainPage; }
			set {
				if (value == mainPage)
					return;
				var old = mainPage;
				if (Started) {
					while (modal.Count > 0)
						PopModal();
					old?.SendDisappearing();
				}
				RemoveLogicalChild(old);
				mainPage = value;
				AddLogicalChild(value);
				if (Started)
					value?.SendAppearing();
				OnPropertyChanged();
			}
		}

		public ResourceDictionary Resources
		{
			get { return resources ?? (resources = new ResourceDictionary()); }
			set { resources = value; OnPropertyChanged(); }
		}
		internal ResourceDictionary ResourcesIfAny => resources;

		public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
		public Task SavePropertiesAsync() => Task.CompletedTask;

		internal IReadOnlyList<Page> ModalPages => modal;

		public event EventHandler<ModalPushedEventArgs> ModalPushed;
		public event EventHandler<ModalPoppedEventArgs> ModalPopped;

		protected override IEnumerable<Element> ChildElements => new Element[] { mainPage }.Concat(modal);

		internal void PushModal(Page page)
		{
			if (page == null)
				throw new ArgumentNullException(nameof(page));
			var under = modal.Count > 0 ? modal[modal.Count - 1] : mainPage;
			modal.Add(page);
			AddLogicalChild(page);
			if (Started) {
				under?.SendDisappearing();
				page.SendAppearing();
			}
			ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
		}

		internal Page PopModal(bool animated = false, TaskCompletionSource<Page> ended = null)
		{
			if (modal.Count == 0)
				throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
			var page = modal[modal.Count - 1];
			modal.RemoveAt(modal.Count - 1);
			if (Started) {
				page.SendDisappearing();
				// an animated pop ends (its task and Appearing, sent to the page on top by then) when its animation ends, as Xamarin.Forms' Android platform does
				if (animated) {
					Device.BeginInvokeOnMainThread(() => {
						(modal.Count > 0 ? modal[modal.Count - 1] : mainPage)?.SendAppearing();
						ended?.TrySetResult(page);
					});
				} else
					(modal.Count > 0 ? modal[modal.Count - 1] : mainPage)?.SendAppearing();
			}
			RemoveLogicalChild(page);
			ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
			if (!Started || !animated)
				ended?.TrySetResult(page);
			return page;
		}

		protected virtual void OnStart() { }
		protected virtual void OnSleep() { }
		protected virtual void OnResume() { }
		protected virtual void OnAppLinkRequestReceived(Uri uri) { }

		// the page on top: the last modal page, else the main page
		Page TopPage => modal.Count > 0 ? modal.Last() : mainPage;
		internal void DoStart() { Started = true; OnStart(); TopPage?.SendAppearing(); }
		// the app's activity leaves the screen (another activity on top) and comes back: the page on top disappears, then appears again
		internal void DoSleep() { OnSleep(); TopPage?.SendDisappearing(); }
		internal void DoResume() { OnResume(); TopPage?.SendAppearing(); }
	}

	public class ModalPushedEventArgs : EventArgs { public ModalPushedEventArgs(Page modal) { Modal = modal; } public Page Modal { get; } }
	public class ModalPoppedEventArgs : EventArgs { public ModalPoppedEventArgs(Page modal) { Modal = modal; } public Page Modal { get; } }

	public class BaseMenuItem : Element { }

	public class MenuItem : BaseMenuItem
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(MenuItem));
		public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(FileImageSource), typeof(MenuItem));
		public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(MenuItem));
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(MenuItem));
		public static readonly BindableProperty IsDestructiveProperty = BindableProperty.Create("IsDestructive", typeof(bool), typeof(MenuItem), false);
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create("IsEnabled", typeof(bool), typeof(MenuItem), true);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public FileImageSource Icon { get => (FileImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		public bool IsDestructive { get => (bool)GetValue(IsDestructiveProperty); set => SetValue(IsDestructiveProperty, value); }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

		public event EventHandler Clicked;

		/// <summary>What a tap on the item does: runs the Command and raises Clicked.</summary>
		public void Activate()
		{
			if (Command != null && Command.CanExecute(CommandParameter))
				Command.Execute(CommandParameter);
			Clicked?.Invoke(this, EventArgs.Empty);
		}
	}

	public class ToolbarItem : MenuItem
	{
		public static readonly BindableProperty OrderProperty = BindableProperty.Create("Order", typeof(ToolbarItemOrder), typeof(ToolbarItem), ToolbarItemOrder.Default);
		public static readonly BindableProperty PriorityProperty = BindableProperty.Create("Priority", typeof(int), typeof(ToolbarItem), 0);

		public ToolbarItem() { }
		public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
		{
			Text = name;
			if (!string.IsNullOrEmpty(icon))
				Icon = icon;
			if (activated != null)
				Clicked += (s, e) => activated();
			Order = order;
			Priority = priority;
		}

		public ToolbarItemOrder Order { get => (ToolbarItemOrder)GetValue(OrderProperty); set => SetValue(OrderProperty, value); }
		public int Priority { get => (int)GetValue(PriorityProperty); set => SetValue(PriorityProperty, value); }
		[Obsolete] public string Name { get => Text; set => Text = value; }
	}
}

namespace Xamarin.Forms.Internals
{
	/// <summary>Hooks for the platform stand-in, the device stand-in and tests (not part of Xamarin.Forms' own API).</summary>
	public static class AppHost
	{
		/// <summary>Starts the application as the platform does on launch: OnStart, then the main page appears.</summary>
		public static void Start(Application app) { Application.Current = app; app.DoStart(); }
		public static void Sleep(Application app) => app.DoSleep();
		public static void Resume(Application app) => app.DoResume();

		/// <summary>The page on top of the screen: top modal page, else MainPage, followed down through NavigationPage/MasterDetailPage/TabbedPage.</summary>
		public static Page CurrentPage(Application app = null)
		{
			var p = RootPage(app);
			while (true) {
				if (p is NavigationPage np && np.CurrentPage != null) p = np.CurrentPage;
				else if (p is MasterDetailPage md && (md.IsPresented ? md.Master : md.Detail) != null) p = md.IsPresented ? md.Master : md.Detail;
				else if (p is TabbedPage tp && tp.CurrentPage != null) p = tp.CurrentPage;
				else return p;
			}
		}

		/// <summary>The page the back button goes to: top modal page, else MainPage.</summary>
		public static Page RootPage(Application app = null)
		{
			app = app ?? Application.Current;
			if (app == null)
				return null;
			return app.ModalPages.Count > 0 ? app.ModalPages[app.ModalPages.Count - 1] : app.MainPage;
		}

		/// <summary>The size (in device-independent units) a page gets when it first appears; a portrait phone by default.</summary>
		public static Size ScreenSize { get; set; } = new Size(360, 640);

		public static IReadOnlyList<Page> ModalStack(Application app = null) => (app ?? Application.Current)?.ModalPages ?? new List<Page>();
	}

	/// <summary>Answers for the next DisplayAlert (bool) / DisplayActionSheet (string) calls; when empty the first button is taken.</summary>
	public static class Dialogs
	{
		static readonly Queue<object> answers = new Queue<object>();
		public static void Enqueue(object answer) { lock (answers) answers.Enqueue(answer); }
		public static void Clear() { lock (answers) answers.Clear(); }
		internal static bool TryTakeAnswer(out object answer)
		{
			lock (answers) {
				if (answers.Count > 0) { answer = answers.Dequeue(); return true; }
				answer = null;
				return false;
			}
		}
	}
}

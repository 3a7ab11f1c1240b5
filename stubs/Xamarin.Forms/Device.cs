// Stand-in for Xamarin.Forms (the renderer is not rebuilt): Device (an Android phone), the single-threaded main loop, DependencyService and MessagingCenter.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Device
	{
		public const string iOS = "iOS";
		public const string Android = "Android";
		public const string UWP = "UWP";
		public const string WinRT = "WinRT";
		public const string WinPhone = "WinPhone";
		public const string macOS = "macOS";
		public const string GTK = "GTK";
		public const string Tizen = "Tizen";
		public const string WPF = "WPF";

		public static string RuntimePlatform => Android;
		public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
		[Obsolete] public static TargetPlatform OS => TargetPlatform.Android;
		public static FlowDirection FlowDirection => FlowDirection.LeftToRight;

		/// <summary>True when a main loop runs and the caller is not on its thread.</summary>
		public static bool IsInvokeRequired => MainLoop.Context != null && !MainLoop.Context.IsOnLoopThread;

		public static void BeginInvokeOnMainThread(Action action)
		{
			var ctx = MainLoop.Context;
			if (ctx != null)
				ctx.Post(_ => action(), null);
			else
				action();
		}

		public static void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => BeginInvokeOnMainThread(() => {
				if (!callback())
					timer.Dispose();
				else
					timer.Change(interval, Timeout.InfiniteTimeSpan);
			}), null, interval, Timeout.InfiniteTimeSpan);
		}

		public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size) {
			case NamedSize.Micro: return 10;
			case NamedSize.Small: return 14;
			case NamedSize.Medium: return 17;
			case NamedSize.Large: return 22;
			case NamedSize.Body: return 16;
			case NamedSize.Header: return 96;
			case NamedSize.Title: return 24;
			case NamedSize.Subtitle: return 16;
			case NamedSize.Caption: return 12;
			default: return targetElementType == typeof(Button) ? 14 : 14;
			}
		}
		public static double GetNamedSize(NamedSize size, Type targetElementType) => GetNamedSize(size, targetElementType, false);
		public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

		[Obsolete] public static T OnPlatform<T>(T iOS, T Android, T WinPhone) => Android;
		[Obsolete] public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null) => (Android ?? Default)?.Invoke();

		public static void OpenUri(Uri uri) => Console.WriteLine("OPEN URI: " + uri);

		public static class Styles
		{
			public static readonly Style BodyStyle = new Style(typeof(Label));
			public static readonly Style TitleStyle = new Style(typeof(Label));
			public static readonly Style SubtitleStyle = new Style(typeof(Label));
			public static readonly Style CaptionStyle = new Style(typeof(Label));
			public static readonly Style ListItemTextStyle = new Style(typeof(Label));
			public static readonly Style ListItemDetailTextStyle = new Style(typeof(Label));
		}
	}

	public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }

	public enum DependencyFetchTarget { GlobalInstance, NewInstance }

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class DependencyAttribute : Attribute
	{
		public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
		internal Type Implementor { get; }
	}

	public static class DependencyService
	{
		static readonly object gate = new object();
		static readonly List<Type> registered = new List<Type>();
		static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
		static readonly Dictionary<Type, Type> resolved = new Dictionary<Type, Type>();

		public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
		{
			lock (gate) {
				Type impl;
				if (!resolved.TryGetValue(typeof(T), out impl)) {
					impl = registered.LastOrDefault(t => typeof(T).IsAssignableFrom(t)) ?? FindInAssemblies(typeof(T));
					if (impl == null)
						return null;
					resolved[typeof(T)] = impl;
				}
				if (fetchTarget == DependencyFetchTarget.NewInstance)
					return (T)Activator.CreateInstance(impl, true);
				object o;
				if (!instances.TryGetValue(impl, out o))
					instances[impl] = o = Activator.CreateInstance(impl, true);
				return (T)o;
			}
		}

		static Type FindInAssemblies(Type service)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				if (asm.IsDynamic)
					continue;
				foreach (var a in asm.GetCustomAttributes<DependencyAttribute>())
					if (a.Implementor != null && service.IsAssignableFrom(a.Implementor))
						return a.Implementor;
			}
			return null;
		}

		public static void Register<T>() where T : class => Register<T, T>();

		public static void Register<T, TImpl>() where T : class where TImpl : class, T
		{
			lock (gate) {
				registered.Add(typeof(TImpl));
				resolved[typeof(T)] = typeof(TImpl);
			}
		}

		/// <summary>Registers a ready-made instance for <typeparamref name="T"/> (for tests and the device stand-in).</summary>
		public static void RegisterSingleton<T>(T instance) where T : class
		{
			lock (gate) {
				resolved[typeof(T)] = instance.GetType();
				instances[instance.GetType()] = instance;
			}
		}
	}

	public static class MessagingCenter
	{
		class Sub { public WeakReference Subscriber; public Type Sender; public Type Args; public string Message; public Action<object, object> Callback; public object Source; }
		static readonly List<Sub> subs = new List<Sub>();

		static void Add(object subscriber, string message, Type sender, Type args, Action<object, object> cb, object source)
		{
			lock (subs) subs.Add(new Sub { Subscriber = new WeakReference(subscriber), Sender = sender, Args = args, Message = message, Callback = cb, Source = source });
		}

		static void Send(object sender, Type senderType, Type argsType, string message, object args)
		{
			List<Sub> targets;
			lock (subs) {
				subs.RemoveAll(s => !s.Subscriber.IsAlive);
				targets = subs.Where(s => s.Message == message && s.Sender == senderType && s.Args == argsType && (s.Source == null || ReferenceEquals(s.Source, sender))).ToList();
			}
			foreach (var s in targets)
				s.Callback(sender, args);
		}

		public static void Send<TSender>(TSender sender, string message) where TSender : class => Send(sender, typeof(TSender), null, message, null);
		public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class => Send(sender, typeof(TSender), typeof(TArgs), message, args);
		public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
			=> Add(subscriber, message, typeof(TSender), null, (s, a) => callback((TSender)s), source);
		public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
			=> Add(subscriber, message, typeof(TSender), typeof(TArgs), (s, a) => callback((TSender)s, (TArgs)a), source);
		public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
		{
			lock (subs) subs.RemoveAll(s => s.Subscriber.Target == subscriber && s.Message == message && s.Sender == typeof(TSender) && s.Args == null);
		}
		public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
		{
			lock (subs) subs.RemoveAll(s => s.Subscriber.Target == subscriber && s.Message == message && s.Sender == typeof(TSender) && s.Args == typeof(TArgs));
		}
	}
}

namespace Xamarin.Forms.Internals
{
	/// <summary>
	/// The app's main (UI) thread: a single-threaded SynchronizationContext pumped by <see cref="Run"/>.
	/// Not part of Xamarin.Forms' own API; used by the device stand-in and tests.
	/// </summary>
	public static class MainLoop
	{
		internal static LoopContext Context { get; private set; }

		/// <summary>Called for an exception thrown by a posted callback (e.g. an async void handler); default: written to standard error.</summary>
		public static Action<Exception> UnhandledException { get; set; } = ex => Console.Error.WriteLine("UNHANDLED: " + ex);

		/// <summary>
		/// Runs <paramref name="action"/> on the calling thread with the loop's SynchronizationContext installed, then pumps
		/// posted callbacks until nothing was posted for <paramref name="settleMs"/> and no async void method is still running,
		/// or until <paramref name="timeoutMs"/> has passed.
		/// </summary>
		public static void Run(Action action, int settleMs = 300, int timeoutMs = 30000)
		{
			if (Context == null)
				Context = new LoopContext(Thread.CurrentThread);
			else if (!Context.IsOnLoopThread)
				Context.Rebind(Thread.CurrentThread);
			var prev = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(Context);
			try {
				if (action != null)
					action();
				Context.Pump(settleMs, timeoutMs);
			} finally {
				SynchronizationContext.SetSynchronizationContext(prev);
			}
		}

		/// <summary>Number of async void methods started on the loop that have not finished.</summary>
		public static int PendingOperations => Context?.Pending ?? 0;
	}

	sealed class LoopContext : SynchronizationContext
	{
		readonly BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();
		Thread thread;
		int pending;

		public LoopContext(Thread thread) { this.thread = thread; }
		public void Rebind(Thread t) => thread = t;
		public bool IsOnLoopThread => Thread.CurrentThread == thread;
		public int Pending => Volatile.Read(ref pending);

		public override void Post(SendOrPostCallback d, object state) => queue.Add(Tuple.Create(d, state));

		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsOnLoopThread) {
				d(state);
				return;
			}
			using (var done = new ManualResetEventSlim()) {
				Post(s => { try { d(s); } finally { done.Set(); } }, state);
				done.Wait();
			}
		}

		public override void OperationStarted() => Interlocked.Increment(ref pending);
		public override void OperationCompleted() => Interlocked.Decrement(ref pending);
		public override SynchronizationContext CreateCopy() => this;

		public void Pump(int settleMs, int timeoutMs)
		{
			var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			var quietSince = DateTime.UtcNow;
			while (true) {
				var now = DateTime.UtcNow;
				if (now >= deadline)
					return;
				if (Pending <= 0 && (now - quietSince).TotalMilliseconds >= settleMs)
					return;
				int wait = (int)Math.Max(1, Math.Min(Pending > 0 ? 50 : settleMs - (now - quietSince).TotalMilliseconds, (deadline - now).TotalMilliseconds));
				Tuple<SendOrPostCallback, object> item;
				if (queue.TryTake(out item, wait)) {
					try { item.Item1(item.Item2); }
					catch (Exception ex) { MainLoop.UnhandledException?.Invoke(ex); }
					quietSince = DateTime.UtcNow;
				} else if (Pending > 0)
					quietSince = DateTime.UtcNow;
			}
		}
	}
}

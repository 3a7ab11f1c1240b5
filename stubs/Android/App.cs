// Stand-in for Mono.Android (Android.App): activities with their lifecycle and back stack, started as Android starts them (one request after another, never inside another's OnCreate).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
	public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string RoundIcon { get; set; }
		public string Theme { get; set; }
		public string Name { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public Android.Views.SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions ?? new string[0]; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataMimeType { get; set; }
		public int Priority { get; set; }
		public string Label { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool AllowBackup { get; set; }
		public bool Debuggable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Label { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Exported { get; set; }
		public string Name { get; set; }
	}

	public class Application : ContextWrapper
	{
		static Context context;
		/// <summary>The process-wide application context.</summary>
		public static Context Context => context ?? (context = new Application());
		public Application() { }
		public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
		public virtual void OnCreate() { }
		internal static void SetContext(Application app) => context = app;
	}

	public partial class Activity : ContextWrapper
	{
		static readonly List<Activity> stack = new List<Activity>();
		static readonly Queue<Action> requests = new Queue<Action>();
		static bool driving;

		Activity caller;
		int requestCode = -1;
		Result resultCode = Result.Canceled;
		Intent resultData;

		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed { get; private set; }
		public string Title { get; set; }
		public Application Application => Android.App.Application.Context as Application;
		internal ActivityAttribute Info => GetType().GetCustomAttribute<ActivityAttribute>();
		public Android.Views.Window Window { get; } = new Android.Views.Window();
		/// <summary>The focused view of the activity's layout, if any (Xamarin.Forms views keep their own IsFocused).</summary>
		public Android.Views.View CurrentFocus => ContentView?.Descendants().FirstOrDefault(v => v.IsFocused);

		/// <summary>The activity on top (resumed), or null when none runs.</summary>
		public static Activity Current => stack.LastOrDefault();
		/// <summary>The running activities, bottom to top (finished and NoHistory-left ones are gone).</summary>
		public static IReadOnlyList<Activity> Activities => stack.ToList();
		/// <summary>True once the last activity has finished (the app has closed).</summary>
		public static bool AppClosed { get; private set; }

		/// <summary>
		/// Starts the app of <paramref name="assembly"/> as the launcher does: creates its [Application] class if any,
		/// then starts the activity marked [Activity(MainLauncher = true)]. Returns the activity on top afterwards.
		/// </summary>
		public static Activity Launch(Assembly assembly)
		{
			var types = assembly.GetTypes();
			var appType = types.FirstOrDefault(t => !t.IsAbstract && typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
			if (appType != null) {
				var app = (Application)Activator.CreateInstance(appType, true);
				Application.SetContext(app);
				app.OnCreate();
			}
			var main = types.FirstOrDefault(t => !t.IsAbstract && typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			if (main == null)
				throw new InvalidOperationException("No [Activity(MainLauncher = true)] class in " + assembly.GetName().Name);
			AppClosed = false;
			StartFrom(Application.Context, new Intent(Intent.ActionMain) { ComponentType = main }, -1);
			return Current;
		}

		static void Request(Action a)
		{
			requests.Enqueue(a);
			if (driving)
				return;
			driving = true;
			try {
				while (requests.Count > 0)
					requests.Dequeue()();
			} finally {
				driving = false;
			}
		}

		internal static void StartFrom(Context from, Intent intent, int requestCode)
		{
			if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
				throw new ActivityNotFoundException("No Activity found to handle " + (intent.Action ?? "intent"));
			Request(() => {
				var prev = Current;
				var act = (Activity)Activator.CreateInstance(intent.ComponentType, true);
				act.Intent = intent;
				act.caller = requestCode >= 0 ? from as Activity : null;
				act.requestCode = requestCode;
				if ((intent.Flags & ActivityFlags.ClearTask) != 0)
					foreach (var a in stack.ToList())
						a.Finish();
				prev?.OnPause();
				stack.Add(act);
				act.OnCreate(null);
				act.OnStart();
				act.OnResume();
				if (prev != null && !prev.IsFinishing) {
					prev.OnStop();
					if (prev.Info?.NoHistory == true || (prev.Intent != null && (prev.Intent.Flags & ActivityFlags.NoHistory) != 0))
						prev.Finish();
				}
			});
		}

		public override void StartActivity(Intent intent) => StartFrom(this, intent, -1);
		public override void StartActivity(Type type) => StartActivity(new Intent(this, type));
		public virtual void StartActivityForResult(Intent intent, int requestCode) => StartFrom(this, intent, requestCode);
		public virtual void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

		public void SetResult(Result resultCode) => this.resultCode = resultCode;
		public void SetResult(Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }

		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Request(() => {
				if (!stack.Contains(this))
					return;
				bool top = Current == this;
				if (top)
					OnPause();
				stack.Remove(this);
				if (top && Current != null) {
					if (caller == Current && requestCode >= 0)
						Current.OnActivityResult(requestCode, resultCode, resultData);
					Current.OnRestart();
					Current.OnStart();
					Current.OnResume();
				}
				OnStop();
				OnDestroy();
				IsDestroyed = true;
				if (stack.Count == 0)
					AppClosed = true;
			});
		}

		public void FinishAffinity() { foreach (var a in stack.ToList()) a.Finish(); }
		public bool MoveTaskToBack(bool nonRoot) { OnPause(); OnStop(); return true; }

		public void RunOnUiThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

		/// <summary>What the back key does; by default the activity finishes.</summary>
		public virtual void OnBackPressed() => Finish();

		/// <summary>Stand-in addition: the back key pressed on the activity on top.</summary>
		public static void PressBack() => Current?.OnBackPressed();
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}

namespace Android.Views
{
	[Flags] public enum SoftInput { StateUnspecified = 0, AdjustResize = 16, AdjustPan = 32, StateHidden = 2, StateAlwaysHidden = 3 }

	[Flags] public enum WindowManagerFlags { Fullscreen = 1024, KeepScreenOn = 128, Secure = 8192 }

	public class Window
	{
		public WindowManagerFlags Flags { get; private set; }
		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
		public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
		public void SetSoftInputMode(SoftInput mode) { }
	}
}

// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init and FormsAppCompatActivity, which loads the Xamarin.Forms application and hands it the back key and lifecycle.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static bool IsInitialized { get; private set; }
		public static Context Context { get; private set; }
		public static void Init(Context activity, Bundle bundle) { Context = activity; IsInitialized = true; }
		public static void SetFlags(params string[] flags) { }
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		global::Xamarin.Forms.Application application;
		bool activityStarted, started, paused;

		public static int TabLayoutResource { get; set; }
		public static int ToolbarResource { get; set; }

		/// <summary>The application most recently loaded by any FormsAppCompatActivity.</summary>
		public static global::Xamarin.Forms.Application LoadedApplication { get; private set; }

		protected void LoadApplication(global::Xamarin.Forms.Application application)
		{
			if (!global::Xamarin.Forms.Forms.IsInitialized)
				throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before this");
			this.application = application ?? throw new ArgumentNullException(nameof(application));
			global::Xamarin.Forms.Application.Current = application;
			LoadedApplication = application;
			if (activityStarted)
				StartApplication();
		}

		void StartApplication()
		{
			if (application != null && !started) {
				started = true;
				AppHost.Start(application);
			}
		}

		protected override void OnStart()
		{
			base.OnStart();
			activityStarted = true;
			StartApplication();
		}

		protected override void OnPause()
		{
			base.OnPause();
			if (application != null && started) {
				paused = true;
				AppHost.Sleep(application);
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (application != null && paused) {
				paused = false;
				AppHost.Resume(application);
			}
		}

		/// <summary>The back key goes to the page on top (modal page, else MainPage); when no page handles it the activity finishes.</summary>
		public override void OnBackPressed()
		{
			var root = AppHost.RootPage(application);
			if (root != null && root.SendBackButtonPressed())
				return;
			base.OnBackPressed();
		}
	}

	public class FormsApplicationActivity : FormsAppCompatActivity { }
}

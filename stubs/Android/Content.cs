// Stand-in for Mono.Android (Android.Content, Android.OS, Android.Content.PM): Context, Intent, Bundle, broadcast receivers and their delivery.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) PutAll(b); }

		public bool IsEmpty => values.Count == 0;
		public int Size() => values.Count;
		public ICollection<string> KeySet() => values.Keys.ToList();
		public bool ContainsKey(string key) => values.ContainsKey(key);
		public void Remove(string key) => values.Remove(key);
		public void Clear() => values.Clear();
		public void PutAll(Bundle bundle) { foreach (var kv in bundle.values) values[kv.Key] = kv.Value; }

		/// <summary>The value stored under <paramref name="key"/> as a Java object; arrays and strings get a JNI handle (see Java.cs).</summary>
		public Java.Lang.Object Get(string key)
		{
			object v;
			if (!values.TryGetValue(key, out v) || v == null)
				return null;
			return v as Java.Lang.Object ?? new Java.Lang.Object(Android.Runtime.JNIEnv.Register(v), Android.Runtime.JniHandleOwnership.DoNotTransfer);
		}

		/// <summary>Stand-in addition: stores any value (e.g. an object[] of byte[] PDUs), as the system puts extras that have no typed Put method.</summary>
		public void Put(string key, object value) => values[key] = value;

		T Typed<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T t ? t : defaultValue; }

		public string GetString(string key) => Typed<string>(key, null);
		public string GetString(string key, string defaultValue) => Typed(key, defaultValue);
		public void PutString(string key, string value) => values[key] = value;
		public int GetInt(string key) => Typed(key, 0);
		public int GetInt(string key, int defaultValue) => Typed(key, defaultValue);
		public void PutInt(string key, int value) => values[key] = value;
		public long GetLong(string key) => Typed(key, 0L);
		public long GetLong(string key, long defaultValue) => Typed(key, defaultValue);
		public void PutLong(string key, long value) => values[key] = value;
		public double GetDouble(string key) => Typed(key, 0d);
		public void PutDouble(string key, double value) => values[key] = value;
		public bool GetBoolean(string key) => Typed(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Typed(key, defaultValue);
		public void PutBoolean(string key, bool value) => values[key] = value;
		public byte[] GetByteArray(string key) => Typed<byte[]>(key, null);
		public void PutByteArray(string key, byte[] value) => values[key] = value;
		public string[] GetStringArray(string key) => Typed<string[]>(key, null);
		public void PutStringArray(string key, string[] value) => values[key] = value;
		public IList<string> GetStringArrayList(string key) => Typed<IList<string>>(key, null);
		public void PutStringArrayList(string key, IList<string> value) => values[key] = value;
		public Bundle GetBundle(string key) => Typed<Bundle>(key, null);
		public void PutBundle(string key, Bundle value) => values[key] = value;
		public override string ToString() => "Bundle[{" + string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value)) + "}]";
	}

	/// <summary>The app's process: killing it closes every activity (the device stand-in then reports the app closed).</summary>
	public static class Process
	{
		public static int MyPid() => Environment.ProcessId;
		public static void KillProcess(int pid)
		{
			if (pid == MyPid())
				Android.App.Activity.Current?.FinishAffinity();
		}
	}

	public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29 }

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
			public static string Release => "9";
		}
		public static string Model => "ZenbeNo stand-in device";
		public static string Manufacturer => "stand-in";
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128,
		ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192, FontScale = 1073741824
	}

	public enum ScreenOrientation
	{
		Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7,
		ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10, UserLandscape = 11, UserPortrait = 12, FullUser = 13, Locked = 14
	}

	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	public enum Permission { Granted = 0, Denied = -1 }
}

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags { NewTask = 268435456, ClearTop = 67108864, ClearTask = 32768, NoHistory = 1073741824, SingleTop = 536870912 }

	public abstract class Context : Java.Lang.Object
	{
		public virtual string PackageName => "com.zenbeno.doctor";
		public virtual Context ApplicationContext => Android.App.Application.Context;
		public virtual void StartActivity(Intent intent) => Android.App.Activity.StartFrom(this, intent, -1);
		public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

		/// <summary>Delivers the intent to receivers registered with RegisterReceiver and to [BroadcastReceiver] classes whose [IntentFilter] lists its action.</summary>
		public virtual void SendBroadcast(Intent intent) => BroadcastRegistry.Deliver(this, intent);
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { BroadcastRegistry.Register(receiver, filter); return null; }
		public virtual void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastRegistry.Unregister(receiver);
	}

	public class ContextWrapper : Context { }

	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(Context packageContext, Type type) { ComponentType = type; }
		public Intent(Intent o) { Action = o.Action; ComponentType = o.ComponentType; Flags = o.Flags; if (o.Extras != null) Extras = new Android.OS.Bundle(o.Extras); }

		public string Action { get; set; }
		public ActivityFlags Flags { get; set; }
		/// <summary>The activity or receiver class this intent names.</summary>
		public Type ComponentType { get; set; }
		public Android.OS.Bundle Extras { get; private set; }

		Android.OS.Bundle E => Extras ?? (Extras = new Android.OS.Bundle());

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent PutExtras(Android.OS.Bundle extras) { E.PutAll(extras); return this; }
		public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
		public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
		public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
		public Intent PutExtra(string name, byte[] value) { E.PutByteArray(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, Android.OS.Bundle value) { E.PutBundle(name, value); return this; }
		public string GetStringExtra(string name) => Extras?.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => Extras == null ? defaultValue : Extras.GetInt(name, defaultValue);
		public long GetLongExtra(string name, long defaultValue) => Extras == null ? defaultValue : Extras.GetLong(name, defaultValue);
		public bool GetBooleanExtra(string name, bool defaultValue) => Extras == null ? defaultValue : Extras.GetBoolean(name, defaultValue);
		public byte[] GetByteArrayExtra(string name) => Extras?.GetByteArray(name);
		public bool HasExtra(string name) => Extras != null && Extras.ContainsKey(name);
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new List<string>();
		public IntentFilter() { }
		public IntentFilter(string action) { AddAction(action); }
		public void AddAction(string action) => actions.Add(action);
		public bool HasAction(string action) => actions.Contains(action);
		public int Priority { get; set; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
		public bool IsOrderedBroadcast => false;
		public void AbortBroadcast() { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Label { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Exported { get; set; }
		public string Name { get; set; }
		public string Permission { get; set; }
		public string Process { get; set; }
	}

	static class BroadcastRegistry
	{
		static readonly List<Tuple<BroadcastReceiver, IntentFilter>> registered = new List<Tuple<BroadcastReceiver, IntentFilter>>();

		public static void Register(BroadcastReceiver r, IntentFilter f) { lock (registered) registered.Add(Tuple.Create(r, f)); }
		public static void Unregister(BroadcastReceiver r) { lock (registered) registered.RemoveAll(t => t.Item1 == r); }

		public static void Deliver(Context context, Intent intent)
		{
			List<BroadcastReceiver> targets;
			lock (registered)
				targets = registered.Where(t => intent.Action != null && t.Item2.HasAction(intent.Action)).Select(t => t.Item1).ToList();
			if (intent.ComponentType != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
				targets.Add((BroadcastReceiver)Activator.CreateInstance(intent.ComponentType));
			else if (intent.Action != null)
				foreach (var t in ManifestReceivers(intent.Action))
					targets.Add((BroadcastReceiver)Activator.CreateInstance(t));
			foreach (var r in targets)
				r.OnReceive(context, intent);
		}

		static IEnumerable<Type> ManifestReceivers(string action)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)) {
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types) {
					if (t.IsAbstract || !typeof(BroadcastReceiver).IsAssignableFrom(t))
						continue;
					var ra = t.GetCustomAttribute<BroadcastReceiverAttribute>();
					if (ra == null || !ra.Enabled)
						continue;
					if (t.GetCustomAttributes<Android.App.IntentFilterAttribute>().Any(f => f.Actions.Contains(action)))
						yield return t;
				}
			}
		}
	}
}

// Stand-in for Mono.Android's views and widgets (Android.Views, Android.Widget, Android.App dialogs, Android.Net.Uri):
// an activity's layout is inflated from the app's Resources/layout/*.xml (embedded by Android.Resources.targets) into view
// objects that keep their id, text, visibility and click handlers; dialogs and toasts are written to standard output as the
// device stand-in writes Xamarin.Forms alerts. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public class View : Java.Lang.Object
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public int Id { get; set; }
		/// <summary>Stand-in addition: the name the layout gives the view (android:id="@+id/name").</summary>
		public string IdName { get; set; }
		public ViewStates Visibility { get; set; } = ViewStates.Visible;
		public bool Clickable { get; set; }
		public bool Enabled { get; set; } = true;
		public ViewGroup Parent { get; internal set; }
		public bool IsFocused { get; private set; }
		public bool RequestFocus() { IsFocused = true; return true; }
		public void ClearFocus() => IsFocused = false;

		public event EventHandler Click;

		/// <summary>What a tap on the view does: runs its click handlers when it is enabled.</summary>
		public bool PerformClick()
		{
			if (!Enabled || Click == null)
				return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		public View FindViewById(int id)
		{
			if (Id == id)
				return this;
			var group = this as ViewGroup;
			if (group != null)
				foreach (var child in group.Children) {
					var found = child.FindViewById(id);
					if (found != null)
						return found;
				}
			return null;
		}

		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

		/// <summary>Stand-in addition: this view and all views inside it, in layout order.</summary>
		public IEnumerable<View> Descendants()
		{
			yield return this;
			var group = this as ViewGroup;
			if (group != null)
				foreach (var child in group.Children)
					foreach (var v in child.Descendants())
						yield return v;
		}

		/// <summary>Stand-in addition: true when the view and all its parents are visible.</summary>
		public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();
		public ViewGroup(Context context) : base(context) { }
		public IReadOnlyList<View> Children => children;
		public int ChildCount => children.Count;
		public View GetChildAt(int index) => children[index];
		public void AddView(View child) { children.Add(child); child.Parent = this; }
		public void RemoveView(View child) { children.Remove(child); child.Parent = null; }
	}

	/// <summary>Builds the views of a layout resource, as aapt and LayoutInflater do together.</summary>
	public static class LayoutInflater
	{
		/// <summary>Inflates layout <paramref name="layoutResId"/> of the app whose Resource class is in <paramref name="assembly"/>.</summary>
		public static View Inflate(Context context, Assembly assembly, int layoutResId)
		{
			var resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			if (resource == null)
				throw new InvalidOperationException("No Resource class in " + assembly.GetName().Name);
			var name = Fields(resource.GetNestedType("Layout")).FirstOrDefault(f => (int)f.GetValue(null) == layoutResId)?.Name;
			if (name == null)
				throw new ArgumentException("No layout resource 0x" + layoutResId.ToString("x"));
			var ids = resource.GetNestedType("Id") == null ? new Dictionary<string, int>()
				: Fields(resource.GetNestedType("Id")).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
			var stream = assembly.GetManifestResourceStream("Resources/layout/" + name + ".xml");
			if (stream == null)
				throw new InvalidOperationException("Layout " + name + ".xml is not in " + assembly.GetName().Name);
			using (stream)
				return Build(context, XDocument.Load(stream).Root, ids);
		}

		static IEnumerable<FieldInfo> Fields(Type t) => t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int));

		static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

		static View Build(Context context, XElement e, Dictionary<string, int> ids)
		{
			var local = e.Name.LocalName;
			var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == local.Substring(local.LastIndexOf('.') + 1)
				&& typeof(View).IsAssignableFrom(t) && (t.Namespace == "Android.Widget" || t.Namespace == "Android.Views"));
			if (type == null)
				type = e.HasElements ? typeof(ViewGroup) : typeof(View);
			var view = (View)Activator.CreateInstance(type, context);
			var id = (string)e.Attribute(A + "id");
			if (id != null) {
				view.IdName = id.Substring(id.IndexOf('/') + 1);
				int value;
				if (ids.TryGetValue(view.IdName, out value))
					view.Id = value;
			}
			var visibility = (string)e.Attribute(A + "visibility");
			if (visibility == "gone") view.Visibility = ViewStates.Gone;
			else if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
			var text = view as TextView;
			if (text != null)
				text.Text = (string)e.Attribute(A + "text") ?? "";
			var group = view as ViewGroup;
			if (group != null)
				foreach (var child in e.Elements())
					group.AddView(Build(context, child, ids));
			return view;
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object { }
}

namespace Android.Content
{
	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}
}

namespace Android.App
{
	public partial class Activity
	{
		public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();

		/// <summary>Stand-in addition: the views of the layout the activity shows.</summary>
		public View ContentView { get; private set; }

		public virtual void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(this, GetType().Assembly, layoutResID);
		public virtual void SetContentView(View view) => ContentView = view;
		public View FindViewById(int id) => ContentView?.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
	}

	public class Dialog : Java.Lang.Object
	{
		static readonly List<Dialog> showing = new List<Dialog>();

		public Dialog(Context context) { Context = context; }
		public Context Context { get; }
		public bool IsShowing { get; private set; }
		/// <summary>Stand-in addition: the dialogs on the screen, oldest first.</summary>
		public static IReadOnlyList<Dialog> Showing => showing.ToList();

		public virtual void Show()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			showing.Add(this);
			Console.WriteLine(Describe());
		}

		public void Hide() => Dismiss();

		public void Dismiss()
		{
			IsShowing = false;
			showing.Remove(this);
		}

		protected virtual string Describe() => "DIALOG";
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();

		protected AlertDialog(Context context) : base(context) { }

		public string Title { get; protected set; }
		public string Message { get; protected set; }

		/// <summary>The dialog's button (DialogButtonType), or null when it has none.</summary>
		public Button GetButton(int whichButton)
		{
			Button b;
			return buttons.TryGetValue(whichButton, out b) ? b : null;
		}

		/// <summary>Stand-in addition: the dialog's buttons in the order Android shows them (positive first).</summary>
		public IEnumerable<Button> Buttons => buttons.OrderBy(kv => -kv.Key).Select(kv => kv.Value);

		void AddButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var b = new Button(Context) { Text = text };
			b.Click += (s, e) => {
				handler?.Invoke(this, new DialogClickEventArgs(which));
				Dismiss();
			};
			buttons[which] = b;
		}

		protected override string Describe() => "ALERT: " + Title + " | " + Message + " | " + string.Join(", ", Buttons.Select(b => b.Text));

		public class Builder
		{
			readonly AlertDialog dialog;
			public Builder(Context context) { dialog = new AlertDialog(context); }
			public Builder SetTitle(string title) { dialog.Title = title; return this; }
			public Builder SetMessage(string message) { dialog.Message = message; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.AddButton((int)DialogButtonType.Positive, text, handler); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.AddButton((int)DialogButtonType.Negative, text, handler); return this; }
			public AlertDialog Create() => dialog;
			public AlertDialog Show() { dialog.Show(); return dialog; }
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }

		public static ProgressDialog Show(Context context, string title, string message)
		{
			var d = new ProgressDialog(context) { Title = title, Message = message };
			d.Show();
			return d;
		}

		protected override string Describe() => "PROGRESS: " + Message;
	}
}

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast(string text) { this.text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		public void Show() => Console.WriteLine("TOAST: " + text);
	}

	public class TextView : View
	{
		public TextView(Context context) : base(context) { }
		public string Text { get; set; } = "";
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
	}

	public class MediaController : FrameLayout
	{
		public interface IMediaPlayerControl
		{
			void Start();
			void Pause();
			bool IsPlaying { get; }
		}

		public MediaController(Context context) : base(context) { }
		public View AnchorView { get; private set; }
		public IMediaPlayerControl Player { get; private set; }
		public void SetAnchorView(View view) => AnchorView = view;
		public void SetMediaPlayer(IMediaPlayerControl player) => Player = player;
	}

	/// <summary>Plays a video file: the stand-in has no screen, so playing means the file is open and the position runs.</summary>
	public class VideoView : View, MediaController.IMediaPlayerControl
	{
		public VideoView(Context context) : base(context) { }

		/// <summary>The file being shown.</summary>
		public string VideoPath { get; private set; }
		public MediaController MediaController { get; private set; }
		public bool IsPlaying { get; private set; }

		public void SetMediaController(MediaController controller) => MediaController = controller;
		public void SetVideoPath(string path) { VideoPath = path; IsPlaying = false; }
		public void Start() => IsPlaying = VideoPath != null && File.Exists(VideoPath);
		public void Pause() => IsPlaying = false;
		public void StopPlayback() { IsPlaying = false; VideoPath = null; }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string uriString) => new Uri(uriString);
		public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.AbsolutePath : text;
		public override string ToString() => text;
	}
}

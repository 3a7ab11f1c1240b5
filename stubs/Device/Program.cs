// Stand-in for the Android device (the screen and the finger): launches the app's MainLauncher activity, then reads commands from standard input and prints the page on top.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace ZenbeNo.Device
{
	static class Program
	{
		const string Help = "commands: show | type <name> <text> | tap <name> | tap <list> <row> | tap <list> <row> <name in the row> | pick <picker> <index> | toggle <switch> | answer <button> (for the next alert or action sheet) | menu | back | sms <from> <text> | wait <ms> | quit";

		static int Main(string[] args)
		{
			// ZENBENO_IDIOM=Tablet: the device is a tablet (Xamarin.Forms' Device.Idiom)
			TargetIdiom idiom;
			if (Enum.TryParse(Environment.GetEnvironmentVariable("ZENBENO_IDIOM"), out idiom))
				Xamarin.Forms.Device.Idiom = idiom;
			var head = FindHead();
			if (head == null) {
				Console.Error.WriteLine("no assembly with an [Activity(MainLauncher = true)] class is referenced");
				return 1;
			}
			try {
				MainLoop.Run(() => Activity.Launch(head));
			} catch (Exception ex) {
				Console.WriteLine("ERROR: the app did not start: " + (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex));
				return 1;
			}
			Screen.Print();
			string line;
			while ((line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
					continue;
				if (line == "quit" || line == "exit")
					break;
				Console.WriteLine("> " + line);
				try {
					MainLoop.Run(() => Run(line), settleMs: WaitMs(line));
				} catch (Exception ex) {
					Console.WriteLine("ERROR: " + (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex));
				}
				if (Activity.AppClosed) {
					Console.WriteLine("== app closed ==");
					return 0;
				}
				Screen.Print();
			}
			return 0;
		}

		static int WaitMs(string line)
		{
			var p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int ms;
			return p[0] == "wait" && p.Length > 1 && int.TryParse(p[1], out ms) ? ms : 300;
		}

		static Assembly FindHead()
		{
			// the Android head (ZenbeNo.Android.dll) is copied beside this program by the project reference
			var names = new[] { "ZenbeNo.Android" }.Concat(System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
				.Select(System.IO.Path.GetFileNameWithoutExtension)).Distinct();
			foreach (var name in names) {
				Assembly a;
				try { a = Assembly.Load(new AssemblyName(name)); } catch (Exception) { continue; }
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
				if (types.Any(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true))
					return a;
			}
			return null;
		}

		static void Run(string line)
		{
			var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			var cmd = parts[0].ToLowerInvariant();
			string Rest(int n)
			{
				var s = line;
				for (int i = 0; i < n; i++) {
					s = s.TrimStart();
					int sp = s.IndexOfAny(new[] { ' ', '\t' });
					s = sp < 0 ? "" : s.Substring(sp + 1);
				}
				return s;
			}
			switch (cmd) {
			case "show":
			case "wait":
				return;
			case "menu":
				Menu();
				return;
			case "answer":
				// the button the user will press on the next alert (true/false) or action sheet (its text)
				bool yes;
				Dialogs.Enqueue(bool.TryParse(Rest(1).Trim(), out yes) ? (object)yes : Rest(1).Trim());
				return;
			case "back":
				Back();
				return;
			case "sms":
				if (parts.Length < 2) { Console.WriteLine("usage: sms <from> <text>"); return; }
				Android.App.Application.Context.SendBroadcast(Android.Telephony.SmsMessage.NewSmsReceivedIntent(Android.Telephony.SmsMessage.EncodePdu(parts[1], Rest(2))));
				return;
			case "type":
			case "tap":
			case "pick":
			case "toggle":
				if (parts.Length < 2) { Console.WriteLine("usage: " + Help); return; }
				if (cmd == "tap" && Activity.Current != null && !(Activity.Current is FormsAppCompatActivity)) {
					Screen.TapNative(Activity.Current, Rest(1).Trim());
					return;
				}
				// a toolbar item's text may have spaces: tap takes the whole rest of the line too
				var target = Screen.Find(parts[1]) ?? (cmd == "tap" ? Screen.Find(Rest(1).Trim()) : null);
				if (target == null) { Console.WriteLine("no view named " + parts[1]); return; }
				if (cmd == "type") Type(target, parts[1], Rest(2));
				else if (cmd == "tap") Tap(target, parts[1], parts.Length > 2 ? parts[2] : null, parts.Length > 3 ? parts[3] : null);
				else if (cmd == "pick") Pick(target, parts[1], Rest(2).Trim());
				else Toggle(target, parts[1]);
				return;
			default:
				Console.WriteLine("unknown command. " + Help);
				return;
			}
		}

		static bool CanTouch(object target, string name)
		{
			if (target is VisualElement ve) {
				if (!Screen.IsShown(ve)) { Console.WriteLine(name + " is hidden"); return false; }
				if (!ve.IsEnabled) { Console.WriteLine(name + " is disabled"); return false; }
			}
			return true;
		}

		static void Type(object target, string name, string text)
		{
			var input = target as InputView;
			if (input == null) { Console.WriteLine(name + " is a " + target.GetType().Name + ", not a text field"); return; }
			if (!CanTouch(input, name))
				return;
			input.Focus();
			input.Text = text;
		}

		static void Tap(object target, string name, string row, string inRow = null)
		{
			if (target is MenuItem mi) {
				if (!mi.IsEnabled) { Console.WriteLine(name + " is disabled"); return; }
				mi.Activate();
				return;
			}
			if (!CanTouch(target, name))
				return;
			if (row != null) {
				int r;
				var lv = target as ListView;
				if (lv == null || !int.TryParse(row, out r)) { Console.WriteLine("usage: tap <list> <row>"); return; }
				if (r < 0 || r >= lv.TemplatedItems.Count) { Console.WriteLine(name + " has no row " + r + " (" + lv.TemplatedItems.Count + " rows)"); return; }
				if (inRow != null) {
					// a view of the row's own (x:Name in the cell template): the finger hits it, not the row
					var hit = (NameScope.GetNameScope(lv.TemplatedItems[r]) as NameScope)?.FindByName(inRow);
					if (hit == null) { Console.WriteLine("row " + r + " of " + name + " has no view named " + inRow); return; }
					Tap(hit, inRow, null);
					return;
				}
				lv.NotifyRowTapped(r);
				return;
			}
			switch (target) {
			case Button b: b.SendClicked(); return;
			case ImageButton ib: ib.SendClicked(); return;
			case Switch s: s.IsToggled = !s.IsToggled; return;
			case InputView iv: iv.Focus(); return;
			case Picker p: p.Focus(); return;
			case DatePicker d: d.Focus(); return;
			case TimePicker t: t.Focus(); return;
			}
			for (var e = target as Element; e != null && !(e is Page); e = e.Parent) {
				var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
				if (taps != null && taps.Count > 0) {
					foreach (var tap in taps)
						tap.SendTapped((View)e);
					return;
				}
			}
			Console.WriteLine("nothing happens on a tap on " + name);
		}

		static void Pick(object target, string name, string value)
		{
			if (!CanTouch(target, name))
				return;
			int i;
			switch (target) {
			case Picker p when int.TryParse(value, out i):
				if (i < -1 || i >= p.Items.Count) { Console.WriteLine(name + " has no item " + i + " (" + p.Items.Count + " items)"); return; }
				p.Focus();
				p.SelectedIndex = i;
				p.Unfocus();
				return;
			case DatePicker d:
				d.Focus();
				d.Date = DateTime.Parse(value, CultureInfo.InvariantCulture);
				d.Unfocus();
				return;
			case TimePicker t:
				t.Focus();
				t.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
				t.Unfocus();
				return;
			default:
				Console.WriteLine("usage: pick <picker> <index> | pick <datepicker> <yyyy-mm-dd> | pick <timepicker> <hh:mm>");
				return;
			}
		}

		static void Toggle(object target, string name)
		{
			if (!(target is Switch s)) { Console.WriteLine(name + " is not a switch"); return; }
			if (CanTouch(s, name))
				s.IsToggled = !s.IsToggled;
		}

		static void Menu()
		{
			for (var p = AppHost.RootPage(); p != null;) {
				if (p is MasterDetailPage md) {
					md.IsPresented = true;
					return;
				}
				p = p is NavigationPage np ? np.CurrentPage : p is TabbedPage tp ? tp.CurrentPage : null;
			}
			Console.WriteLine("this page has no menu");
		}

		static void Back()
		{
			var act = Activity.Current;
			if (act == null)
				return;
			if (!(act is FormsAppCompatActivity)) {
				act.OnBackPressed();
				return;
			}
			var root = AppHost.RootPage();
			if (root != null && root.SendBackButtonPressed())
				return;
			if (AppHost.ModalStack().Count > 0) {
				root.Navigation.PopModalAsync();
				return;
			}
			for (var p = root; p != null;) {
				if (p is NavigationPage np && np.Navigation.NavigationStack.Count > 1) {
					np.PopAsync();
					return;
				}
				p = p is NavigationPage n ? n.CurrentPage : p is MasterDetailPage md ? md.Detail : p is TabbedPage tp ? tp.CurrentPage : null;
			}
			act.Finish();
		}
	}

	/// <summary>What the screen shows: the page on top, its toolbar and its named views.</summary>
	static class Screen
	{
		public static Page Current => AppHost.CurrentPage();

		public static bool IsShown(VisualElement ve)
		{
			for (Element e = ve; e != null && !(e is Page); e = e.Parent)
				if (e is VisualElement v && !v.IsVisible)
					return false;
			return true;
		}

		/// <summary>x:Name names of every scope in the page (the page's own, nested XAML views'), then field names of the page for views built in code.</summary>
		static Dictionary<object, string> Names(Page page)
		{
			var names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
			void Scopes(Element e)
			{
				if (NameScope.GetNameScope(e) is NameScope scope)
					foreach (var n in scope.Names) {
						var o = scope.FindByName(n);
						if (o != null && !names.ContainsKey(o))
							names[o] = n;
					}
				if (e is ListView)
					return;
				foreach (var c in ((IElementController)e).LogicalChildren)
					if (!(c is Page))
						Scopes(c);
			}
			Scopes(page);
			for (var t = page.GetType(); t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Element).IsAssignableFrom(f.FieldType) || typeof(MenuItem).IsAssignableFrom(f.FieldType))
						if (f.GetValue(page) is Element el && !names.ContainsKey(el) && !f.Name.Contains('<'))
							names[el] = f.Name;
			return names;
		}

		/// <summary>A tap on an activity of the Android head: a button of the dialog on top (by its text), else the view with that id.</summary>
		public static void TapNative(Activity act, string name)
		{
			var dialog = Dialog.Showing.OfType<AlertDialog>().LastOrDefault();
			if (dialog != null) {
				var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b.Text, name, StringComparison.OrdinalIgnoreCase));
				if (button == null) { Console.WriteLine("the dialog has no button " + name); return; }
				button.PerformClick();
				return;
			}
			var view = act.ContentView?.Descendants().FirstOrDefault(v => v.IdName == name);
			if (view == null) { Console.WriteLine("no view named " + name); return; }
			if (!view.IsShown) { Console.WriteLine(name + " is hidden"); return; }
			if (!view.PerformClick())
				Console.WriteLine("nothing happens on a tap on " + name);
		}

		public static object Find(string name)
		{
			var page = Current;
			if (page == null)
				return null;
			var hit = Names(page).Where(kv => kv.Value == name).Select(kv => kv.Key).FirstOrDefault();
			return hit ?? page.ToolbarItems.FirstOrDefault(t => string.Equals(ToolbarText(t), name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>A toolbar item's text, or its icon's file name when it has no text.</summary>
		static string ToolbarText(ToolbarItem t) => string.IsNullOrEmpty(t.Text) ? (string)t.Icon : t.Text;

		public static void Print()
		{
			var act = Activity.Current;
			if (act != null && !(act is FormsAppCompatActivity)) {
				Console.WriteLine("== " + act.GetType().Name + " (activity) ==");
				// an activity of the Android head with its own layout: its views with an id, and the dialogs over it
				foreach (var v in act.ContentView?.Descendants() ?? Enumerable.Empty<Android.Views.View>())
					if (v.IdName != null)
						Console.WriteLine(v.IdName + " [" + v.GetType().Name + "]" + (v is Android.Widget.TextView tv ? " " + tv.Text : "")
							+ (v is Android.Widget.VideoView vv ? " " + (vv.VideoPath ?? "(none)") + (vv.IsPlaying ? " (playing)" : "") : "") + (v.IsShown ? "" : " (hidden)"));
				foreach (var d in Dialog.Showing.OfType<AlertDialog>())
					Console.WriteLine("dialog: " + d.Title + " | " + string.Join(" | ", d.Buttons.Select(b => b.Text)));
				return;
			}
			var page = Current;
			if (page == null) {
				Console.WriteLine("== (no page) ==");
				return;
			}
			Console.WriteLine("== " + page.GetType().Name + " \"" + page.Title + "\" ==");
			var names = Names(page);
			if (page.ToolbarItems.Count > 0)
				Console.WriteLine("toolbar: " + string.Join(" | ", page.ToolbarItems.Select(t => ToolbarText(t) + (names.TryGetValue(t, out var n) ? " (" + n + ")" : ""))));
			Walk(page, names);
		}

		static void Walk(Element e, Dictionary<object, string> names)
		{
			string name;
			var ve = e as VisualElement;
			if (ve != null && !(e is Page) && names.TryGetValue(e, out name)) {
				var line = name + " [" + e.GetType().Name + "]";
				var text = Text(e);
				if (text != null)
					line += " " + text;
				if (!ve.IsVisible)
					line += " (hidden)";
				else if (!ve.IsEnabled && (e is Button || e is ImageButton || e is InputView || e is Picker || e is Switch || e is DatePicker || e is TimePicker))
					line += " (disabled)";
				Console.WriteLine(line);
				if (ve.IsVisible && e is ListView lv)
					for (int i = 0; i < lv.TemplatedItems.Count; i++)
						Console.WriteLine("  [" + i + "] " + string.Join(" | ", CellTexts(lv.TemplatedItems[i])));
			}
			if (ve != null && !ve.IsVisible || e is ListView)
				return;
			foreach (var c in ((IElementController)e).LogicalChildren)
				if (!(c is Page) && !(c is MenuItem))
					Walk(c, names);
		}

		static string Source(ImageSource s)
		{
			switch (s) {
			case null: return "(none)";
			case FileImageSource f: return f.File;
			case UriImageSource u: return u.Uri?.ToString();
			default: return "(stream)";
			}
		}

		static string Text(Element e)
		{
			switch (e) {
			case Label l: return l.Text ?? "";
			case Button b: return b.Text ?? "";
			case Entry en when en.IsPassword: return Empty(en.Text == null ? null : new string('*', en.Text.Length), en.Placeholder);
			case InputView iv: return Empty(iv.Text, iv.Placeholder);
			case Picker p: return p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "(none" + (p.Title != null ? ": " + p.Title : "") + ")";
			case Switch s: return s.IsToggled ? "on" : "off";
			case Image i: return Source(i.Source);
			case ImageButton ib: return Source(ib.Source);
			case DatePicker d: return d.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			case TimePicker t: return t.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
			case ActivityIndicator a: return a.IsRunning ? "running" : null;
			case ProgressBar pb: return pb.Progress.ToString("0.##", CultureInfo.InvariantCulture);
			case ListView lv: return "(" + lv.TemplatedItems.Count + " rows)";
			default: return null;
			}
		}

		static string Empty(string text, string placeholder) => string.IsNullOrEmpty(text) ? "(empty" + (string.IsNullOrEmpty(placeholder) ? "" : ": " + placeholder) + ")" : text;

		static IEnumerable<string> CellTexts(Cell cell)
		{
			if (cell is TextCell tc) {
				if (!string.IsNullOrEmpty(tc.Text)) yield return tc.Text;
				if (!string.IsNullOrEmpty(tc.Detail)) yield return tc.Detail;
				yield break;
			}
			foreach (var t in Labels(cell))
				yield return t;
		}

		static IEnumerable<string> Labels(Element e)
		{
			if (e is VisualElement ve && !ve.IsVisible)
				yield break;
			if (e is Label l && !string.IsNullOrEmpty(l.Text))
				yield return l.Text;
			foreach (var c in ((IElementController)e).LogicalChildren)
				foreach (var t in Labels(c))
					yield return t;
		}
	}
}

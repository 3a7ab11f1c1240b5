// Stand-in for Xamarin.Forms (the renderer is not rebuilt): commands, OnPlatform, styles and triggers, animations (which jump to their end value).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public class Command : ICommand
	{
		readonly Action<object> execute;
		readonly Func<object, bool> canExecute;

		public Command(Action<object> execute) { this.execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
		public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
		public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { this.canExecute = canExecute; }
		public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute()) { }

		public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);
		public void Execute(object parameter) => execute(parameter);
		public event EventHandler CanExecuteChanged;
		public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
	}

	public sealed class Command<T> : Command
	{
		public Command(Action<T> execute) : base(o => execute(Cast(o))) { }
		public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => canExecute(Cast(o))) { }
		static T Cast(object o) => o == null ? default(T) : (T)ValueConverter.Convert(o, typeof(T));
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class ContentPropertyAttribute : Attribute
	{
		public ContentPropertyAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : Attribute
	{
		public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
		public Type Handler { get; }
		public Type Target { get; }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportEffectAttribute : Attribute
	{
		public ExportEffectAttribute(Type effectType, string uniqueName) { }
	}

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResolutionGroupNameAttribute : Attribute
	{
		public ResolutionGroupNameAttribute(string name) { }
	}

	[ContentProperty("Value")]
	public class On
	{
		public IList<string> Platform { get; set; } = new List<string>();
		public object Value { get; set; }
	}

	[ContentProperty("Platforms")]
	public class OnPlatform<T>
	{
		public OnPlatform() { Platforms = new List<On>(); }
		[Obsolete] public T iOS { get; set; }
		T android;
		[Obsolete] public T Android { get => android; set { android = value; HasAndroid = true; } }
		[Obsolete] public T WinPhone { get; set; }
		public T Default { get; set; }
		public IList<On> Platforms { get; private set; }
		internal bool HasAndroid;

		public static implicit operator T(OnPlatform<T> onPlatform)
		{
			foreach (var on in onPlatform.Platforms)
				if (on.Platform != null && on.Platform.Contains(Device.RuntimePlatform))
					return (T)ValueConverter.Convert(on.Value, typeof(T));
#pragma warning disable 618
			if (onPlatform.HasAndroid || !Equals(onPlatform.Android, default(T)))
				return onPlatform.Android;
#pragma warning restore 618
			return onPlatform.Default;
		}
	}

	public class OnIdiom<T>
	{
		public T Phone { get; set; }
		public T Tablet { get; set; }
		public T Desktop { get; set; }
		public T Default { get; set; }
		public static implicit operator T(OnIdiom<T> onIdiom) => Device.Idiom == TargetIdiom.Tablet ? onIdiom.Tablet : Device.Idiom == TargetIdiom.Desktop ? onIdiom.Desktop : onIdiom.Phone;
	}

	[ContentProperty("Value")]
	public sealed class Setter
	{
		public BindableProperty Property { get; set; }
		public object Value { get; set; }
		/// <summary>Property name as written in XAML, resolved against the style or trigger target type.</summary>
		internal string PropertyName { get; set; }

		internal BindableProperty Resolve(Type targetType)
		{
			if (Property != null || PropertyName == null || targetType == null)
				return Property;
			var name = PropertyName.Contains('.') ? PropertyName.Substring(PropertyName.LastIndexOf('.') + 1) : PropertyName;
			for (var t = targetType; t != null; t = t.BaseType) {
				var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static);
				if (f != null)
					return Property = (BindableProperty)f.GetValue(null);
			}
			return null;
		}
	}

	[ContentProperty("Setters")]
	public sealed class Style
	{
		public Style(Type targetType) { TargetType = targetType; }
		public Type TargetType { get; }
		public IList<Setter> Setters { get; } = new List<Setter>();
		public Style BasedOn { get; set; }
		public string BaseResourceKey { get; set; }
		public bool ApplyToDerivedTypes { get; set; }
		public bool CanCascade { get; set; }
		public string Class { get; set; }

		internal void ApplyTo(BindableObject target)
		{
			BasedOn?.ApplyTo(target);
			foreach (var s in Setters) {
				var p = s.Resolve(TargetType);
				if (p != null)
					target.SetValue(p, s.Value);
			}
		}
	}

	public abstract class TriggerBase : BindableObject, IAttachedObject
	{
		internal TriggerBase(Type targetType) { TargetType = targetType; }
		public Type TargetType { get; }
		public IList<Setter> Setters { get; } = new List<Setter>();
		public bool IsSealed { get; private set; }
		readonly Dictionary<BindableObject, Dictionary<BindableProperty, object>> saved = new Dictionary<BindableObject, Dictionary<BindableProperty, object>>();

		void IAttachedObject.AttachTo(BindableObject bindable) { IsSealed = true; OnAttached(bindable); }
		void IAttachedObject.DetachFrom(BindableObject bindable) { OnDetached(bindable); Apply(bindable, false); }
		internal abstract void OnAttached(BindableObject bindable);
		internal virtual void OnDetached(BindableObject bindable) { }

		internal void Apply(BindableObject target, bool active)
		{
			Dictionary<BindableProperty, object> old;
			if (active) {
				if (saved.ContainsKey(target))
					return;
				saved[target] = old = new Dictionary<BindableProperty, object>();
				foreach (var s in Setters) {
					var p = s.Resolve(TargetType);
					if (p == null)
						continue;
					old[p] = target.GetValue(p);
					target.SetValue(p, s.Value);
				}
			} else if (saved.TryGetValue(target, out old)) {
				saved.Remove(target);
				foreach (var kv in old)
					target.SetValue(kv.Key, kv.Value);
			}
		}
	}

	[ContentProperty("Setters")]
	public sealed class Trigger : TriggerBase
	{
		public Trigger(Type targetType) : base(targetType) { }
		public BindableProperty Property { get; set; }
		public object Value { get; set; }
		internal string PropertyName { get; set; }

		internal override void OnAttached(BindableObject bindable)
		{
			if (Property == null && PropertyName != null)
				Property = new Setter { PropertyName = PropertyName }.Resolve(TargetType);
			if (Property == null)
				return;
			Action check = () => Apply(bindable, Equals(bindable.GetValue(Property), ValueConverter.Convert(Value, Property.ReturnType)));
			bindable.PropertyChanged += (s, e) => { if (e.PropertyName == Property.PropertyName) check(); };
			check();
		}
	}

	/// <summary>Applies its setters while the value of its binding (on the target's binding context) equals Value.</summary>
	[ContentProperty("Setters")]
	public sealed class DataTrigger : TriggerBase
	{
		public DataTrigger(Type targetType) : base(targetType) { }
		public BindingBase Binding { get; set; }
		public object Value { get; set; }

		internal override void OnAttached(BindableObject bindable)
		{
			if (Binding == null)
				return;
			var probe = new Probe();
			probe.Changed = v => Apply(bindable, v != null && Equals(ValueConverter.Convert(Value, v.GetType()), v) || v == null && Value == null);
			probe.BindingContext = bindable.BindingContext;
			bindable.BindingContextChanged += (s, e) => probe.BindingContext = bindable.BindingContext;
			probe.SetBinding(Probe.ValueProperty, Binding);
		}

		class Probe : BindableObject
		{
			public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(Probe), null,
				propertyChanged: (b, o, n) => ((Probe)b).Changed?.Invoke(n));
			public Action<object> Changed;
		}
	}

	public class Easing
	{
		readonly Func<double, double> f;
		public Easing(Func<double, double> easingFunc) { f = easingFunc; }
		public double Ease(double v) => f(v);
		public static implicit operator Easing(Func<double, double> func) => new Easing(func);
		public static readonly Easing Linear = new Easing(x => x);
		public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
		public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI * 0.5));
		public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2 + 0.5);
		public static readonly Easing CubicIn = new Easing(x => x * x * x);
		public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1, 3) + 1);
		public static readonly Easing CubicInOut = new Easing(x => x < 0.5 ? Math.Pow(x * 2, 3) / 2 : (Math.Pow((x - 1) * 2, 3) + 2) / 2);
		public static readonly Easing BounceOut = new Easing(x => x);
		public static readonly Easing BounceIn = new Easing(x => x);
		public static readonly Easing SpringIn = new Easing(x => x * x * ((1.70158 + 1) * x - 1.70158));
		public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);
	}

	/// <summary>Animations have no time here: they jump to their end value and finish at once.</summary>
	public class Animation
	{
		readonly Action<double> callback;
		readonly double start, end;
		readonly Action finished;
		readonly List<Animation> children = new List<Animation>();

		public Animation() { }
		public Animation(Action<double> callback, double start = 0, double end = 1, Easing easing = null, Action finished = null)
		{
			this.callback = callback; this.start = start; this.end = end; this.finished = finished;
		}

		public void Add(double beginAt, double finishAt, Animation animation) => children.Add(animation);
		public Animation Insert(double beginAt, double finishAt, Animation animation) { children.Add(animation); return this; }
		public Animation WithConcurrent(Animation animation, double beginAt = 0, double finishAt = 1) { children.Add(animation); return this; }

		public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
		{
			Run();
			finished?.Invoke(end, false);
		}

		void Run()
		{
			callback?.Invoke(end);
			foreach (var c in children)
				c.Run();
			finished?.Invoke();
		}
	}

	public static class AnimationExtensions
	{
		public static bool AbortAnimation(this IAnimatable self, string handle) => false;
		public static bool AnimationIsRunning(this IAnimatable self, string handle) => false;
		public static void Animate(this IAnimatable self, string name, Action<double> callback, double start, double end, uint rate = 16, uint length = 250, Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
		{
			callback(end);
			finished?.Invoke(end, false);
		}
		public static void Animate(this IAnimatable self, string name, Animation animation, uint rate = 16, uint length = 250, Easing easing = null, Action<double, bool> finished = null, Func<bool> repeat = null)
			=> animation.Commit(self, name, rate, length, easing, finished, repeat);
	}

	public static class ViewExtensions
	{
		public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null) { view.Opacity = opacity; return Task.FromResult(true); }
		public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null) { view.Scale = scale; return Task.FromResult(true); }
		public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null) { view.Rotation = rotation; return Task.FromResult(true); }
		public static Task<bool> RelRotateTo(this VisualElement view, double drotation, uint length = 250, Easing easing = null) { view.Rotation += drotation; return Task.FromResult(true); }
		public static Task<bool> RelScaleTo(this VisualElement view, double dscale, uint length = 250, Easing easing = null) { view.Scale += dscale; return Task.FromResult(true); }
		public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null) { view.TranslationX = x; view.TranslationY = y; return Task.FromResult(true); }
		public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null) { view.Layout(bounds); return Task.FromResult(true); }
		public static void CancelAnimations(this VisualElement view) { }
	}
}

namespace Xamarin.Forms.Internals
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public PreserveAttribute() { }
		public PreserveAttribute(bool allMembers, bool conditional) { AllMembers = allMembers; Conditional = conditional; }
		public bool AllMembers;
		public bool Conditional;
	}
}

namespace Xamarin.Forms.PlatformConfiguration
{
	public interface IConfigPlatform { }
	public sealed class Android : IConfigPlatform { }
	public sealed class iOS : IConfigPlatform { }
	public sealed class Windows : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
	public enum UIStatusBarAnimation { None, Slide, Fade }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
	public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }
}

// Stand-in for Xamarin.Forms (the renderer is not rebuilt): bindable properties, bindings and binding-context inheritance.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

	public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
	public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
	public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
	public delegate object CoerceValueDelegate(BindableObject bindable, object value);
	public delegate object CreateDefaultValueDelegate(BindableObject bindable);

	public sealed class BindableProperty
	{
		public string PropertyName { get; private set; }
		public Type ReturnType { get; private set; }
		public Type DeclaringType { get; private set; }
		public object DefaultValue { get; private set; }
		public BindingMode DefaultBindingMode { get; private set; }
		public bool IsReadOnly { get; private set; }
		internal bool IsAttached;
		internal ValidateValueDelegate Validate;
		internal BindingPropertyChangedDelegate Changed;
		internal BindingPropertyChangingDelegate Changing;
		internal CoerceValueDelegate Coerce;
		internal CreateDefaultValueDelegate DefaultCreator;

		public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
			BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
			BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
		{
			if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
				defaultValue = Activator.CreateInstance(returnType);
			else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue))
				defaultValue = ValueConverter.Convert(defaultValue, returnType, propertyName);
			return new BindableProperty {
				PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue,
				DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode,
				Validate = validateValue, Changed = propertyChanged, Changing = propertyChanging, Coerce = coerceValue, DefaultCreator = defaultValueCreator
			};
		}

		public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
			BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
			BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
		{
			var p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
			p.IsAttached = true;
			return p;
		}

		public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
			BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
			BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
		{
			var p = Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
			p.IsReadOnly = true;
			return new BindablePropertyKey(p);
		}

		public override string ToString() => DeclaringType.Name + "." + PropertyName;
	}

	public sealed class BindablePropertyKey
	{
		internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
		public BindableProperty BindableProperty { get; private set; }
	}

	public abstract class BindableObject : INotifyPropertyChanged
	{
		readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
		readonly Dictionary<BindableProperty, BindingBase> bindings = new Dictionary<BindableProperty, BindingBase>();
		BindableProperty applyingFromBinding;
		bool bindingContextSetExplicitly;

		public static readonly BindableProperty BindingContextProperty = BindableProperty.Create("BindingContext", typeof(object), typeof(BindableObject), null,
			propertyChanged: (b, o, n) => b.BindingContextWasChanged());

		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;
		public event EventHandler BindingContextChanged;

		bool inheriting;

		public object BindingContext
		{
			get { return GetValue(BindingContextProperty); }
			set { SetValue(BindingContextProperty, value); }
		}

		public object GetValue(BindableProperty property)
		{
			object v;
			if (values.TryGetValue(property, out v))
				return v;
			if (property.DefaultCreator != null) {
				v = property.DefaultCreator(this);
				values[property] = v;
				return v;
			}
			return property.DefaultValue;
		}

		public bool IsSet(BindableProperty property) => values.ContainsKey(property);

		public void ClearValue(BindableProperty property)
		{
			if (!values.ContainsKey(property))
				return;
			var old = GetValue(property);
			values.Remove(property);
			AfterChange(property, old, GetValue(property));
		}

		public void SetValue(BindablePropertyKey propertyKey, object value) => SetValue(propertyKey.BindableProperty, value);

		public void SetValue(BindableProperty property, object value)
		{
			if (property == null)
				throw new ArgumentNullException(nameof(property));
			if (property == BindingContextProperty && !inheriting)
				bindingContextSetExplicitly = true;
			value = ValueConverter.Convert(value, property.ReturnType, property.PropertyName);
			if (property.Validate != null && !property.Validate(this, value))
				throw new ArgumentException("Value was an invalid value for " + property.PropertyName, nameof(value));
			if (property.Coerce != null)
				value = property.Coerce(this, value);
			var old = GetValue(property);
			if (Equals(old, value)) {
				values[property] = value;
				return;
			}
			property.Changing?.Invoke(this, old, value);
			OnPropertyChanging(property.PropertyName);
			values[property] = value;
			AfterChange(property, old, value);
		}

		void AfterChange(BindableProperty property, object old, object value)
		{
			property.Changed?.Invoke(this, old, value);
			OnPropertyChanged(property.PropertyName);
			BindingBase b;
			if (applyingFromBinding != property && bindings.TryGetValue(property, out b))
				b.PushToSource(this, property, value);
		}

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
			=> PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

		public void SetBinding(BindableProperty targetProperty, BindingBase binding)
		{
			if (targetProperty == null || binding == null)
				throw new ArgumentNullException(binding == null ? nameof(binding) : nameof(targetProperty));
			BindingBase old;
			if (bindings.TryGetValue(targetProperty, out old))
				old.Detach();
			binding = binding.Clone();
			bindings[targetProperty] = binding;
			binding.Apply(this, targetProperty);
		}

		public void RemoveBinding(BindableProperty property)
		{
			BindingBase old;
			if (bindings.TryGetValue(property, out old)) {
				old.Detach();
				bindings.Remove(property);
			}
		}

		internal BindingBase GetBinding(BindableProperty property)
		{
			BindingBase b;
			return bindings.TryGetValue(property, out b) ? b : null;
		}

		internal void SetValueFromBinding(BindableProperty property, object value)
		{
			var prev = applyingFromBinding;
			applyingFromBinding = property;
			try { SetValue(property, value); }
			finally { applyingFromBinding = prev; }
		}

		public static void SetInheritedBindingContext(BindableObject bindable, object value)
		{
			if (bindable == null || bindable.bindingContextSetExplicitly)
				return;
			if (ReferenceEquals(bindable.GetValue(BindingContextProperty), value) && bindable.values.ContainsKey(BindingContextProperty))
				return;
			bindable.inheriting = true;
			try { bindable.SetValue(BindingContextProperty, value); }
			finally { bindable.inheriting = false; }
		}

		internal bool HasOwnBindingContext => bindingContextSetExplicitly;

		void BindingContextWasChanged()
		{
			foreach (var kv in new List<KeyValuePair<BindableProperty, BindingBase>>(bindings))
				if (kv.Key != BindingContextProperty)
					kv.Value.Apply(this, kv.Key);
			OnBindingContextChanged();
		}

		protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

		protected void ApplyBindings() => BindingContextWasChanged();
	}

	public interface IValueConverter
	{
		object Convert(object value, Type targetType, object parameter, CultureInfo culture);
		object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
	}

	public abstract class BindingBase
	{
		public BindingMode Mode { get; set; }
		public string StringFormat { get; set; }
		public object FallbackValue { get; set; }
		public object TargetNullValue { get; set; }
		internal abstract BindingBase Clone();
		internal abstract void Apply(BindableObject target, BindableProperty property);
		internal abstract void Detach();
		internal abstract void PushToSource(BindableObject target, BindableProperty property, object value);
	}

	public sealed class Binding : BindingBase
	{
		public const string SelfPath = ".";
		readonly List<Tuple<INotifyPropertyChanged, PropertyChangedEventHandler>> subscriptions = new List<Tuple<INotifyPropertyChanged, PropertyChangedEventHandler>>();
		BindableObject target;
		BindableProperty targetProperty;

		public Binding() { }
		public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
		{
			Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
		}

		public string Path { get; set; }
		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
		public object Source { get; set; }

		internal override BindingBase Clone() => new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source) { FallbackValue = FallbackValue, TargetNullValue = TargetNullValue };

		BindingMode EffectiveMode => Mode == BindingMode.Default ? targetProperty.DefaultBindingMode : Mode;

		string[] Parts => string.IsNullOrWhiteSpace(Path) || Path.Trim() == "." ? new string[0] : Path.Trim().Split('.');

		internal override void Detach()
		{
			foreach (var s in subscriptions)
				s.Item1.PropertyChanged -= s.Item2;
			subscriptions.Clear();
		}

		internal override void Apply(BindableObject target, BindableProperty property)
		{
			this.target = target;
			targetProperty = property;
			Detach();
			object obj = Source ?? target.BindingContext;
			bool resolved = obj != null;
			var parts = Parts;
			for (int i = 0; i < parts.Length && obj != null; i++) {
				Subscribe(obj, parts[i]);
				PropertyInfo pi;
				obj = GetMember(obj, parts[i], out pi, out resolved);
				if (!resolved)
					break;
			}
			if (EffectiveMode == BindingMode.OneWayToSource) {
				PushToSource(target, property, target.GetValue(property));
				return;
			}
			object value;
			if (!resolved)
				value = FallbackValue ?? property.DefaultValue;
			else {
				value = obj;
				if (Converter != null)
					value = Converter.Convert(value, property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
				if (value == null && TargetNullValue != null)
					value = TargetNullValue;
				if (StringFormat != null)
					value = string.Format(CultureInfo.CurrentCulture, StringFormat, value);
			}
			try { target.SetValueFromBinding(property, value); }
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException) {
				target.SetValueFromBinding(property, property.DefaultValue);
			}
		}

		void Subscribe(object obj, string member)
		{
			var npc = obj as INotifyPropertyChanged;
			if (npc == null)
				return;
			PropertyChangedEventHandler h = (s, e) => {
				if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == member || e.PropertyName == member.Split('[')[0])
				{
					if (Device.IsInvokeRequired)
						Device.BeginInvokeOnMainThread(() => { if (target != null) Apply(target, targetProperty); });
					else if (target != null)
						Apply(target, targetProperty);
				}
			};
			npc.PropertyChanged += h;
			subscriptions.Add(Tuple.Create(npc, h));
		}

		static object GetMember(object obj, string part, out PropertyInfo pi, out bool ok)
		{
			pi = null;
			ok = false;
			string name = part;
			string index = null;
			int b = part.IndexOf('[');
			if (b >= 0) {
				name = part.Substring(0, b);
				index = part.Substring(b + 1).TrimEnd(']');
			}
			if (name.Length > 0) {
				pi = obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
				if (pi == null) {
					var fi = obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
					if (fi == null)
						return null;
					obj = fi.GetValue(obj);
				} else
					obj = pi.GetValue(obj);
			}
			if (index != null) {
				if (obj == null)
					return null;
				int n;
				if (obj is System.Collections.IList list && int.TryParse(index, out n))
					obj = n >= 0 && n < list.Count ? list[n] : null;
				else if (obj is System.Collections.IDictionary dict)
					obj = dict.Contains(index) ? dict[index] : null;
				else {
					var ip = obj.GetType().GetProperty("Item");
					if (ip == null)
						return null;
					var pt = ip.GetIndexParameters()[0].ParameterType;
					obj = ip.GetValue(obj, new[] { ValueConverter.Convert(index, pt) });
				}
			}
			ok = true;
			return obj;
		}

		internal override void PushToSource(BindableObject target, BindableProperty property, object value)
		{
			this.target = target;
			targetProperty = property;
			var mode = EffectiveMode;
			if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource)
				return;
			var parts = Parts;
			if (parts.Length == 0)
				return;
			object obj = Source ?? target.BindingContext;
			for (int i = 0; i < parts.Length - 1 && obj != null; i++) {
				PropertyInfo p;
				bool ok;
				obj = GetMember(obj, parts[i], out p, out ok);
			}
			if (obj == null)
				return;
			var last = parts[parts.Length - 1];
			var pi = obj.GetType().GetProperty(last, BindingFlags.Public | BindingFlags.Instance);
			if (pi == null || !pi.CanWrite)
				return;
			if (Converter != null)
				value = Converter.ConvertBack(value, pi.PropertyType, ConverterParameter, CultureInfo.CurrentUICulture);
			try { pi.SetValue(obj, ValueConverter.Convert(value, pi.PropertyType)); }
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException) { }
		}
	}

	public static class BindableObjectExtensions
	{
		public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
			=> self.SetBinding(targetProperty, new Binding(path, mode, converter, null, stringFormat));
	}
}

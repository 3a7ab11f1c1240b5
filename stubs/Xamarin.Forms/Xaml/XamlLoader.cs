// Stand-in for Xamarin.Forms.Xaml's runtime loader: builds a page from its embedded XAML file by reflection onto the existing root object.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;

namespace Xamarin.Forms.Xaml
{
	public static class Extensions
	{
		/// <summary>Loads the embedded .xaml resource of <paramref name="callingType"/>'s assembly whose x:Class is callingType.FullName onto <paramref name="view"/>.</summary>
		public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
		{
			var xaml = XamlResources.Find(callingType);
			if (xaml == null)
				throw new XamlParseException("No embedded XAML resource found for " + callingType.FullName);
			new XamlLoader(callingType.Assembly, view, callingType.FullName).Load(xaml);
			return view;
		}

		public static TXaml LoadFromXaml<TXaml>(this TXaml view, string xaml)
		{
			new XamlLoader(view.GetType().Assembly, view, view.GetType().FullName).Load(xaml);
			return view;
		}
	}

	static class XamlResources
	{
		static readonly ConcurrentDictionary<Assembly, Dictionary<string, string>> byAssembly = new ConcurrentDictionary<Assembly, Dictionary<string, string>>();

		public static string Find(Type type)
		{
			var map = byAssembly.GetOrAdd(type.Assembly, asm => {
				var d = new Dictionary<string, string>();
				foreach (var name in asm.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n, StringComparer.Ordinal)) {
					string text;
					using (var s = asm.GetManifestResourceStream(name))
					using (var r = new StreamReader(s))
						text = r.ReadToEnd();
					try {
						var cls = XDocument.Parse(text).Root?.Attribute(XamlTypes.X2009 + "Class")?.Value ?? XDocument.Parse(text).Root?.Attribute(XamlTypes.X2006 + "Class")?.Value;
						if (cls != null && !d.ContainsKey(cls))
							d[cls] = text;
					} catch (XmlException) { }
				}
				return d;
			});
			string xaml;
			return map.TryGetValue(type.FullName, out xaml) ? xaml : null;
		}
	}

	static class XamlTypes
	{
		public const string FormsNs = "http://xamarin.com/schemas/2014/forms";
		public static readonly XNamespace X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
		public static readonly XNamespace X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
		public static bool IsX(XNamespace ns) => ns == X2009 || ns == X2006;

		static readonly Dictionary<string, Type> XTypes = new Dictionary<string, Type> {
			{ "String", typeof(string) }, { "Boolean", typeof(bool) }, { "Int32", typeof(int) }, { "Int64", typeof(long) }, { "Int16", typeof(short) },
			{ "Double", typeof(double) }, { "Single", typeof(float) }, { "Decimal", typeof(decimal) }, { "Char", typeof(char) }, { "Byte", typeof(byte) },
			{ "Object", typeof(object) }, { "TimeSpan", typeof(TimeSpan) }, { "DateTime", typeof(DateTime) }, { "Uri", typeof(Uri) },
		};

		public static Type Find(string xmlns, string name, Assembly defaultAssembly, int arity = 0)
		{
			if (arity > 0)
				name += "`" + arity;
			if (xmlns == FormsNs)
				return typeof(Element).Assembly.GetType("Xamarin.Forms." + name) ?? typeof(Element).Assembly.GetType("Xamarin.Forms.Xaml." + name);
			if (xmlns == X2009.NamespaceName || xmlns == X2006.NamespaceName) {
				Type t;
				if (XTypes.TryGetValue(name, out t))
					return t;
				return typeof(Element).Assembly.GetType("Xamarin.Forms.Xaml." + name);
			}
			string ns = null, asmName = null;
			if (xmlns.StartsWith("using:", StringComparison.Ordinal))
				ns = xmlns.Substring(6);
			else if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal)) {
				foreach (var part in xmlns.Substring(14).Split(';')) {
					if (part.StartsWith("assembly=", StringComparison.Ordinal))
						asmName = part.Substring(9);
					else if (ns == null)
						ns = part;
				}
			}
			if (ns == null)
				return null;
			var asm = asmName == null ? defaultAssembly : LoadAssembly(asmName) ?? defaultAssembly;
			return asm.GetType(ns + "." + name) ?? (asm != defaultAssembly ? defaultAssembly.GetType(ns + "." + name) : null)
				?? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(ns + "." + name)).FirstOrDefault(t => t != null);
		}

		static Assembly LoadAssembly(string name)
		{
			var a = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == name);
			if (a != null)
				return a;
			try { return Assembly.Load(new AssemblyName(name)); }
			catch (Exception) { return null; }
		}
	}

	/// <summary>Resolves "prefix:Type" names against the namespaces in scope of one XAML element.</summary>
	sealed class ElementTypeResolver : IXamlTypeResolver
	{
		readonly XElement element;
		readonly Assembly assembly;
		public ElementTypeResolver(XElement element, Assembly assembly) { this.element = element; this.assembly = assembly; }

		public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
		{
			Type t;
			if (TryResolve(qualifiedTypeName, out t))
				return t;
			throw new XamlParseException("Type " + qualifiedTypeName + " not found", (IXmlLineInfo)element);
		}

		public bool TryResolve(string qualifiedTypeName, out Type type)
		{
			type = Resolve(qualifiedTypeName, false) ?? Resolve(qualifiedTypeName, true);
			return type != null;
		}

		Type Resolve(string name, bool extension)
		{
			string prefix = "";
			int colon = name.IndexOf(':');
			if (colon >= 0) {
				prefix = name.Substring(0, colon);
				name = name.Substring(colon + 1);
			}
			var ns = prefix.Length == 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(prefix);
			if (ns == null)
				return null;
			return XamlTypes.Find(ns.NamespaceName, extension ? name + "Extension" : name, assembly);
		}
	}

	sealed class XamlLoader
	{
		readonly Assembly assembly;
		readonly object root;
		readonly string source;

		public XamlLoader(Assembly assembly, object root, string source) { this.assembly = assembly; this.root = root; this.source = source; }

		sealed class Ctx
		{
			public INameScope Scope;
			public object[] Parents;
			public Ctx With(object o) => new Ctx { Scope = Scope, Parents = new[] { o }.Concat(Parents).ToArray() };
		}

		public void Load(string xaml)
		{
			var doc = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
			INameScope scope = (root as BindableObject) != null ? NameScope.GetNameScope((BindableObject)root) : null;
			if (scope == null) {
				scope = new NameScope();
				if (root is BindableObject b)
					NameScope.SetNameScope(b, scope);
			}
			Apply(root, doc.Root, new Ctx { Scope = scope, Parents = new[] { root } });
		}

		XamlParseException Error(string message, XObject at, Exception inner = null)
			=> new XamlParseException(message + " (" + source + ".xaml)", at as IXmlLineInfo, inner);

		// ---------- elements ----------

		object Create(XElement el, Ctx ctx)
		{
			var x = el.Name.Namespace;
			if (XamlTypes.IsX(x) && (el.Name.LocalName == "String" || el.Name.LocalName == "Boolean" || el.Name.LocalName == "Int32" || el.Name.LocalName == "Double" || el.Name.LocalName == "Single"))
				return ValueConverter.Convert(el.Value, XamlTypes.Find(x.NamespaceName, el.Name.LocalName, assembly));
			if (XamlTypes.IsX(x) && el.Name.LocalName == "Null")
				return null;

			var type = ResolveElementType(el);
			if (typeof(DataTemplate).IsAssignableFrom(type) && type == typeof(DataTemplate) || type == typeof(ControlTemplate))
				return CreateTemplate(el, type, ctx);

			if (!el.HasElements && !el.Attributes().Any(a => !a.IsNamespaceDeclaration && !XamlTypes.IsX(a.Name.Namespace)) && !string.IsNullOrWhiteSpace(el.Value)
				&& (type.IsValueType || type == typeof(string) || ContentPropertyName(type) == null)) {
				try { return ValueConverter.Convert(el.Value.Trim(), type); }
				catch (Exception ex) when (!(ex is XamlParseException)) { throw Error("Cannot convert \"" + el.Value.Trim() + "\" to " + type.Name, el, ex); }
			}

			object obj;
			var args = el.Elements().FirstOrDefault(e => XamlTypes.IsX(e.Name.Namespace) && e.Name.LocalName == "Arguments");
			try {
				if (args != null) {
					var values = args.Elements().Select(a => Create(a, ctx)).ToArray();
					var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == values.Length);
					if (ctor == null)
						throw Error("No constructor of " + type.Name + " takes " + values.Length + " arguments", el);
					obj = ctor.Invoke(ctor.GetParameters().Select((p, i) => ValueConverter.Convert(values[i], p.ParameterType)).ToArray());
				} else if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) == null
					&& type.GetConstructor(new[] { typeof(Type) }) != null) {
					var tt = el.Attribute("TargetType")?.Value;
					obj = Activator.CreateInstance(type, tt == null ? null : new ElementTypeResolver(el, assembly).Resolve(tt));
				} else
					obj = Activator.CreateInstance(type, true);
			} catch (TargetInvocationException ex) {
				throw Error("Could not create " + type.FullName + ": " + ex.InnerException?.Message, el, ex.InnerException);
			}

			Apply(obj, el, ctx.With(obj));

			var t = obj.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(OnPlatform<>))
				return t.GetMethod("op_Implicit").Invoke(null, new[] { obj });
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(OnIdiom<>))
				return t.GetMethod("op_Implicit").Invoke(null, new[] { obj });
			if (obj is IMarkupExtension me)
				return me.ProvideValue(ServiceProvider(el, ctx.With(obj), null));
			return obj;
		}

		Type ResolveElementType(XElement el)
		{
			int arity = 0;
			Type[] typeArgs = null;
			var ta = el.Attribute(XamlTypes.X2009 + "TypeArguments") ?? el.Attribute(XamlTypes.X2006 + "TypeArguments");
			if (ta != null) {
				var resolver = new ElementTypeResolver(el, assembly);
				typeArgs = ta.Value.Split(',').Select(s => resolver.Resolve(s.Trim())).ToArray();
				arity = typeArgs.Length;
			}
			var type = XamlTypes.Find(el.Name.NamespaceName, el.Name.LocalName, assembly, arity);
			if (type == null)
				throw Error("Type " + el.Name.LocalName + " not found in xmlns " + el.Name.NamespaceName, el);
			return typeArgs != null ? type.MakeGenericType(typeArgs) : type;
		}

		object CreateTemplate(XElement el, Type type, Ctx ctx)
		{
			var content = el.Elements().FirstOrDefault(e => !IsPropertyElement(e));
			var template = (ElementTemplate)Activator.CreateInstance(type);
			if (content != null)
				template.LoadTemplate = () => {
					var scope = new NameScope();
					var inner = new Ctx { Scope = scope, Parents = ctx.Parents };
					var o = Create(content, inner);
					if (o is BindableObject b)
						NameScope.SetNameScope(b, scope);
					return o;
				};
			return template;
		}

		static bool IsPropertyElement(XElement e) => e.Name.LocalName.Contains('.');

		void Apply(object obj, XElement el, Ctx ctx)
		{
			var name = el.Attribute(XamlTypes.X2009 + "Name") ?? el.Attribute(XamlTypes.X2006 + "Name");
			if (name != null) {
				ctx.Scope.RegisterName(name.Value, obj);
				if (obj is Element e && e.StyleId == null)
					e.StyleId = name.Value;
			}
			foreach (var attr in el.Attributes()) {
				if (attr.IsNamespaceDeclaration || XamlTypes.IsX(attr.Name.Namespace))
					continue;
				if (obj is Style && attr.Name.LocalName == "TargetType" || obj is TriggerBase && attr.Name.LocalName == "TargetType")
					continue;
				try {
					SetAttribute(obj, el, attr, ctx);
				} catch (XamlParseException) {
					throw;
				} catch (Exception ex) {
					var inner = ex is TargetInvocationException tie && tie.InnerException != null ? tie.InnerException : ex;
					throw Error("Cannot set " + attr.Name.LocalName + "=\"" + attr.Value + "\" on " + obj.GetType().Name + ": " + inner.Message, attr, inner);
				}
			}

			var children = el.Elements().Where(c => !(XamlTypes.IsX(c.Name.Namespace) && c.Name.LocalName == "Arguments")).ToList();
			var contentNodes = new List<XElement>();
			foreach (var child in children) {
				if (IsPropertyElement(child) && !XamlTypes.IsX(child.Name.Namespace)) {
					var local = child.Name.LocalName;
					var prop = local.Substring(local.LastIndexOf('.') + 1);
					var ownerName = local.Substring(0, local.LastIndexOf('.'));
					var ownerType = XamlTypes.Find(child.Name.NamespaceName, ownerName, assembly);
					SetFromElements(obj, prop, ownerType, child.Elements().ToList(), child, ctx);
				} else
					contentNodes.Add(child);
			}
			if (contentNodes.Count > 0)
				AddContent(obj, contentNodes, el, ctx);
			else if (children.Count == 0 && !string.IsNullOrWhiteSpace(el.Value)) {
				var cp = ContentPropertyName(obj.GetType());
				if (cp != null)
					SetProperty(obj, cp, null, el.Value.Trim(), el, ctx);
			}
		}

		static string ContentPropertyName(Type t)
		{
			return t.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;
		}

		void AddContent(object obj, List<XElement> nodes, XElement parent, Ctx ctx)
		{
			if (obj is ResourceDictionary dict) {
				foreach (var n in nodes)
					AddResource(dict, n, ctx);
				return;
			}
			var cp = ContentPropertyName(obj.GetType());
			if (cp != null) {
				SetFromElements(obj, cp, null, nodes, parent, ctx);
				return;
			}
			if (obj is IList || ImplementsCollection(obj.GetType()) != null) {
				foreach (var n in nodes) {
					var v = Create(n, ctx);
					if (v != null)
						AddToCollection(obj, v);
				}
				return;
			}
			throw Error(obj.GetType().Name + " has no content property for <" + nodes[0].Name.LocalName + ">", nodes[0]);
		}

		void AddResource(ResourceDictionary dict, XElement n, Ctx ctx)
		{
			var key = (n.Attribute(XamlTypes.X2009 + "Key") ?? n.Attribute(XamlTypes.X2006 + "Key"))?.Value;
			var value = Create(n, ctx);
			if (key != null)
				dict[key] = value;
			else if (value is Style s)
				dict.Add(s);
			else if (value is ResourceDictionary rd)
				dict.MergedDictionaries.Add(rd);
			else
				throw Error("Resources in ResourceDictionary require a x:Key attribute", n);
		}

		void SetFromElements(object obj, string prop, Type ownerType, List<XElement> nodes, XElement at, Ctx ctx)
		{
			if (ownerType != null && !ownerType.IsInstanceOfType(obj) && GetBindableProperty(ownerType, prop) != null) {
				// attached property written as an element, e.g. <Grid.Row>1</Grid.Row>
				var bp = GetBindableProperty(ownerType, prop);
				var v = nodes.Count > 0 ? Create(nodes[0], ctx) : at.Value.Trim();
				SetValue((BindableObject)obj, bp, v, at, ctx);
				return;
			}
			if (nodes.Count == 0) {
				if (!string.IsNullOrWhiteSpace(at.Value))
					SetProperty(obj, prop, ownerType, at.Value.Trim(), at, ctx);
				return;
			}
			var current = GetCurrent(obj, prop);
			if (current is ResourceDictionary rd && !(nodes.Count == 1 && ResolveElementTypeOrNull(nodes[0]) == typeof(ResourceDictionary))) {
				foreach (var n in nodes)
					AddResource(rd, n, ctx);
				return;
			}
			if (current != null && !(current is string) && (current is IList || ImplementsCollection(current.GetType()) != null)) {
				var first = ResolveElementTypeOrNull(nodes[0]);
				bool replace = nodes.Count == 1 && first != null && current.GetType().IsAssignableFrom(first) && CanWrite(obj, prop);
				if (!replace) {
					foreach (var n in nodes) {
						var v = Create(n, ctx);
						if (v != null)
							AddToCollection(current, v);
					}
					return;
				}
			}
			if (nodes.Count > 1)
				throw Error("Property " + prop + " of " + obj.GetType().Name + " takes a single value", nodes[1]);
			SetProperty(obj, prop, ownerType, Create(nodes[0], ctx), nodes[0], ctx);
		}

		Type ResolveElementTypeOrNull(XElement el)
		{
			try { return XamlTypes.IsX(el.Name.Namespace) ? null : ResolveElementType(el); }
			catch (XamlParseException) { return null; }
		}

		static Type ImplementsCollection(Type t)
			=> t.GetInterfaces().Concat(new[] { t }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));

		static void AddToCollection(object collection, object item)
		{
			if (collection is IList list && !(collection.GetType().IsArray)) {
				var ct = ImplementsCollection(collection.GetType());
				list.Add(ct != null ? ValueConverter.Convert(item, ct.GetGenericArguments()[0]) : item);
				return;
			}
			var ic = ImplementsCollection(collection.GetType());
			var et = ic.GetGenericArguments()[0];
			ic.GetMethod("Add").Invoke(collection, new[] { ValueConverter.Convert(item, et) });
		}

		static PropertyInfo FindProperty(Type t, string name)
		{
			for (; t != null; t = t.BaseType) {
				var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0)
					return p;
			}
			return null;
		}

		static bool CanWrite(object obj, string prop)
		{
			var p = FindProperty(obj.GetType(), prop);
			return p != null && p.CanWrite && p.SetMethod.IsPublic || obj is BindableObject && GetBindableProperty(obj.GetType(), prop) != null;
		}

		static object GetCurrent(object obj, string prop)
		{
			var p = FindProperty(obj.GetType(), prop);
			return p != null && p.CanRead ? p.GetValue(obj) : null;
		}

		static BindableProperty GetBindableProperty(Type t, string name)
		{
			for (; t != null; t = t.BaseType) {
				var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
				if (f != null && f.FieldType == typeof(BindableProperty))
					return (BindableProperty)f.GetValue(null);
			}
			return null;
		}

		// ---------- attributes ----------

		void SetAttribute(object obj, XElement el, XAttribute attr, Ctx ctx)
		{
			var local = attr.Name.LocalName;
			Type ownerType = null;
			string prop = local;
			int dot = local.LastIndexOf('.');
			if (dot >= 0) {
				var ns = attr.Name.Namespace == XNamespace.None ? el.GetDefaultNamespace() : attr.Name.Namespace;
				ownerType = XamlTypes.Find(ns.NamespaceName, local.Substring(0, dot), assembly);
				if (ownerType == null)
					throw Error("Type " + local.Substring(0, dot) + " not found", attr);
				prop = local.Substring(dot + 1);
			}
			object value = attr.Value;
			if (ownerType == null || ownerType.IsInstanceOfType(obj)) {
				var ev = obj.GetType().GetEvent(prop);
				if (ev != null) {
					WireEvent(obj, ev, attr.Value, attr);
					return;
				}
			}
			if (attr.Value.StartsWith("{}", StringComparison.Ordinal))
				value = attr.Value.Substring(2);
			else if (attr.Value.StartsWith("{", StringComparison.Ordinal)) {
				var targetProperty = obj is BindableObject ? (object)GetBindableProperty(ownerType ?? obj.GetType(), prop) : null;
				value = EvaluateMarkup(attr.Value, el, ctx, targetProperty ?? FindProperty(obj.GetType(), prop), attr);
			}
			SetProperty(obj, prop, ownerType, value, attr, ctx);
		}

		void WireEvent(object obj, EventInfo ev, string handler, XObject at)
		{
			MethodInfo m = null;
			for (var t = root.GetType(); t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == handler && x.GetParameters().Length == 2);
			if (m == null)
				throw Error("No method " + handler + " with correct signature found on type " + root.GetType().FullName, at);
			ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, root, m));
		}

		void SetProperty(object obj, string prop, Type ownerType, object value, XObject at, Ctx ctx)
		{
			if (obj is Setter setter && prop == "Property" && value is string sp) {
				setter.PropertyName = sp;
				return;
			}
			if (obj is Trigger trig && prop == "Property" && value is string tp) {
				trig.PropertyName = tp;
				return;
			}
			var bindable = obj as BindableObject;
			var bp = bindable != null ? GetBindableProperty(ownerType ?? obj.GetType(), prop) : null;
			if (bp != null && (ownerType == null || !ownerType.IsInstanceOfType(obj) || FindProperty(obj.GetType(), prop) == null || !(value is string) || FindProperty(obj.GetType(), prop).PropertyType == bp.ReturnType)) {
				SetValue(bindable, bp, value, at, ctx);
				return;
			}
			var pi = FindProperty(obj.GetType(), prop);
			if (pi != null) {
				if (pi.CanWrite && pi.SetMethod.IsPublic) {
					if (value is BindingBase bb && bindable != null && !typeof(BindingBase).IsAssignableFrom(pi.PropertyType))
						throw Error("Cannot bind " + prop + ": it is not a bindable property", at);
					pi.SetValue(obj, ValueConverter.Convert(value, pi.PropertyType, prop));
					return;
				}
				var cur = pi.GetValue(obj);
				if (cur != null && value != null && (cur is IList || ImplementsCollection(cur.GetType()) != null)) {
					AddToCollection(cur, value);
					return;
				}
			}
			if (ownerType != null && bindable != null) {
				var setm = ownerType.GetMethod("Set" + prop, BindingFlags.Public | BindingFlags.Static);
				if (setm != null && setm.GetParameters().Length == 2) {
					setm.Invoke(null, new[] { obj, ValueConverter.Convert(value, setm.GetParameters()[1].ParameterType, prop) });
					return;
				}
			}
			throw Error("No property, bindable property, or event found for '" + prop + "' on " + obj.GetType().FullName, at);
		}

		static void SetValue(BindableObject target, BindableProperty bp, object value, XObject at, Ctx ctx)
		{
			if (value is BindingBase binding && bp.ReturnType != typeof(BindingBase))
				target.SetBinding(bp, binding);
			else if (value is DynamicResource dr && target is Element e)
				e.SetDynamicResource(bp, dr.Key);
			else
				target.SetValue(bp, value);
		}

		// ---------- markup extensions ----------

		IServiceProvider ServiceProvider(XElement el, Ctx ctx, object targetProperty)
		{
			var sp = new XamlServiceProvider();
			sp.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(ctx.Parents, targetProperty));
			sp.Add(typeof(IXamlTypeResolver), new ElementTypeResolver(el, assembly));
			sp.Add(typeof(INameScopeProvider), new NameScopeProvider { NameScope = ctx.Scope });
			sp.Add(typeof(IRootObjectProvider), new RootObjectProvider(root));
			sp.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(el));
			return sp;
		}

		object EvaluateMarkup(string text, XElement el, Ctx ctx, object targetProperty, XObject at)
		{
			text = text.Trim();
			if (!text.StartsWith("{", StringComparison.Ordinal) || !text.EndsWith("}", StringComparison.Ordinal))
				throw Error("Malformed markup extension: " + text, at);
			var body = text.Substring(1, text.Length - 2).Trim();
			int sp = 0;
			while (sp < body.Length && !char.IsWhiteSpace(body[sp]) && body[sp] != ',')
				sp++;
			var name = body.Substring(0, sp);
			var rest = body.Substring(sp).Trim();

			var type = new ElementTypeResolver(el, assembly).Resolve(name);
			var obj = Activator.CreateInstance(type);
			foreach (var arg in SplitArgs(rest)) {
				int eq = TopLevelIndexOf(arg, '=');
				string key = eq >= 0 ? arg.Substring(0, eq).Trim() : null;
				string raw = eq >= 0 ? arg.Substring(eq + 1).Trim() : arg.Trim();
				object val = raw.StartsWith("{", StringComparison.Ordinal) ? EvaluateMarkup(raw, el, ctx, null, at) : Unquote(raw);
				if (key == null) {
					key = ContentPropertyName(type) ?? new[] { "Text", "Key", "Path", "Member", "Name" }.FirstOrDefault(n => FindProperty(type, n)?.CanWrite == true)
						?? type.GetProperties().FirstOrDefault(p => p.CanWrite)?.Name;
					if (key == null)
						throw Error(name + " takes no positional argument", at);
				}
				var bp = obj is BindableObject ? GetBindableProperty(type, key) : null;
				if (bp != null)
					((BindableObject)obj).SetValue(bp, val);
				else {
					var pi = FindProperty(type, key);
					if (pi == null || !pi.CanWrite)
						throw Error(type.Name + " has no property " + key, at);
					pi.SetValue(obj, ValueConverter.Convert(val, pi.PropertyType, key));
				}
			}
			if (obj is IMarkupExtension me)
				return me.ProvideValue(ServiceProvider(el, ctx, targetProperty));
			return obj;
		}

		static string Unquote(string s)
		{
			if (s.Length >= 2 && (s[0] == '\'' && s[s.Length - 1] == '\'' || s[0] == '"' && s[s.Length - 1] == '"'))
				return s.Substring(1, s.Length - 2);
			return s;
		}

		static int TopLevelIndexOf(string s, char c)
		{
			int depth = 0;
			bool quote = false;
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\'') quote = !quote;
				else if (quote) continue;
				else if (s[i] == '{') depth++;
				else if (s[i] == '}') depth--;
				else if (s[i] == c && depth == 0) return i;
			}
			return -1;
		}

		static IEnumerable<string> SplitArgs(string s)
		{
			int depth = 0, start = 0;
			bool quote = false;
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\'') quote = !quote;
				else if (quote) continue;
				else if (s[i] == '{') depth++;
				else if (s[i] == '}') depth--;
				else if (s[i] == ',' && depth == 0) {
					var part = s.Substring(start, i - start).Trim();
					if (part.Length > 0) yield return part;
					start = i + 1;
				}
			}
			var last = s.Substring(start).Trim();
			if (last.Length > 0)
				yield return last;
		}
	}
}

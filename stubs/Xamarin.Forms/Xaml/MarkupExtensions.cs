// Stand-in for Xamarin.Forms.Xaml: attributes, markup-extension interfaces, the built-in extensions and the service providers they read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Xamarin.Forms.Xaml
{
	[Flags] public enum XamlCompilationOptions { Skip = 1 << 0, Compile = 1 << 1 }

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
	public sealed class XamlCompilationAttribute : Attribute
	{
		public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
		public XamlCompilationOptions XamlCompilationOptions { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class XamlFilePathAttribute : Attribute
	{
		public XamlFilePathAttribute(string filePath = "") { FilePath = filePath; }
		public string FilePath { get; }
	}

	[AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
	public sealed class XamlResourceIdAttribute : Attribute
	{
		public XamlResourceIdAttribute(string resourceId, string path, Type type) { ResourceId = resourceId; Path = path; Type = type; }
		public string ResourceId { get; set; }
		public string Path { get; set; }
		public Type Type { get; set; }
	}

	public interface IMarkupExtension
	{
		object ProvideValue(IServiceProvider serviceProvider);
	}

	public interface IMarkupExtension<out T> : IMarkupExtension
	{
		new T ProvideValue(IServiceProvider serviceProvider);
	}

	public interface IValueProvider
	{
		object ProvideValue(IServiceProvider serviceProvider);
	}

	public interface IProvideValueTarget
	{
		object TargetObject { get; }
		object TargetProperty { get; }
	}

	public interface IRootObjectProvider
	{
		object RootObject { get; }
	}

	public interface IXamlTypeResolver
	{
		Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);
		bool TryResolve(string qualifiedTypeName, out Type type);
	}

	public interface IXmlLineInfoProvider
	{
		IXmlLineInfo XmlLineInfo { get; }
	}

	public class XmlLineInfo : IXmlLineInfo
	{
		readonly bool has;
		public XmlLineInfo() { }
		public XmlLineInfo(int linenumber, int lineposition) { has = true; LineNumber = linenumber; LinePosition = lineposition; }
		public bool HasLineInfo() => has;
		public int LineNumber { get; }
		public int LinePosition { get; }
	}

	public class XamlParseException : Exception
	{
		public XamlParseException(string message) : base(message) { }
		public XamlParseException(string message, IXmlLineInfo xmlInfo, Exception innerException = null)
			: base(xmlInfo != null && xmlInfo.HasLineInfo() ? "Position " + xmlInfo.LineNumber + ":" + xmlInfo.LinePosition + ". " + message : message, innerException)
		{ XmlInfo = xmlInfo; }
		public IXmlLineInfo XmlInfo { get; }
	}

	[ContentProperty("Key")]
	public sealed class StaticResourceExtension : IMarkupExtension
	{
		public string Key { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Key == null)
				throw new XamlParseException("You must specify a key in {StaticResource}");
			var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			var parents = (target as SimpleValueTargetProvider)?.Parents ?? (target?.TargetObject != null ? new[] { target.TargetObject } : new object[0]);
			object value;
			foreach (var p in parents) {
				var res = p is VisualElement ve ? ve.ResourcesIfAny : p is Application app ? app.ResourcesIfAny : p as ResourceDictionary;
				if (res != null && res.TryGetValue(Key, out value))
					return value;
			}
			if (parents.FirstOrDefault() is Element e && e.TryFindResource(Key, out value))
				return value;
			var cur = Application.Current?.ResourcesIfAny;
			if (cur != null && cur.TryGetValue(Key, out value))
				return value;
			var li = (serviceProvider?.GetService(typeof(IXmlLineInfoProvider)) as IXmlLineInfoProvider)?.XmlLineInfo;
			throw new XamlParseException("StaticResource not found for key " + Key, li);
		}
	}

	[ContentProperty("Key")]
	public sealed class DynamicResourceExtension : IMarkupExtension<DynamicResource>
	{
		public string Key { get; set; }
		public DynamicResource ProvideValue(IServiceProvider serviceProvider) => new DynamicResource(Key);
		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
	}

	[ContentProperty("Path")]
	public sealed class BindingExtension : IMarkupExtension<BindingBase>
	{
		public string Path { get; set; } = Binding.SelfPath;
		public BindingMode Mode { get; set; } = BindingMode.Default;
		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
		public string StringFormat { get; set; }
		public object Source { get; set; }
		public object FallbackValue { get; set; }
		public object TargetNullValue { get; set; }
		public BindingBase ProvideValue(IServiceProvider serviceProvider)
			=> new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source) { FallbackValue = FallbackValue, TargetNullValue = TargetNullValue };
		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
	}

	[ContentProperty("Member")]
	public class StaticExtension : IMarkupExtension
	{
		public string Member { get; set; }
		public object ProvideValue(IServiceProvider serviceProvider)
		{
			var resolver = serviceProvider?.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
			int dot = Member.LastIndexOf('.');
			if (dot < 0 || resolver == null)
				throw new XamlParseException("Syntax for x:Static is [Member=][prefix:]typeName.staticMemberName");
			var type = resolver.Resolve(Member.Substring(0, dot), serviceProvider);
			var name = Member.Substring(dot + 1);
			for (var t = type; t != null; t = t.BaseType) {
				var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				if (p != null) return p.GetValue(null);
				var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				if (f != null) return f.GetValue(null);
			}
			throw new XamlParseException("No static member found for " + Member);
		}
	}

	[ContentProperty("Name")]
	public class ReferenceExtension : IMarkupExtension
	{
		public string Name { get; set; }
		public object ProvideValue(IServiceProvider serviceProvider)
		{
			var scope = (serviceProvider?.GetService(typeof(INameScopeProvider)) as INameScopeProvider)?.NameScope;
			var value = scope?.FindByName(Name);
			if (value == null)
				throw new XamlParseException("Can not find the object referenced by `" + Name + "`");
			return value;
		}
	}

	[ContentProperty("TypeName")]
	public class TypeExtension : IMarkupExtension<Type>
	{
		public string TypeName { get; set; }
		public Type ProvideValue(IServiceProvider serviceProvider) => ((IXamlTypeResolver)serviceProvider.GetService(typeof(IXamlTypeResolver))).Resolve(TypeName, serviceProvider);
		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
	}

	public class NullExtension : IMarkupExtension
	{
		public object ProvideValue(IServiceProvider serviceProvider) => null;
	}
}

namespace Xamarin.Forms
{
	public class DynamicResource
	{
		public DynamicResource(string key) { Key = key; }
		public string Key { get; }
	}

	/// <summary>{ConstraintExpression Type=..., Property=..., Factor=..., Constant=..., ElementName=...} for RelativeLayout.</summary>
	public class ConstraintExpression : IMarkupExtension<Constraint>
	{
		public ConstraintType Type { get; set; }
		public string Property { get; set; }
		public double Factor { get; set; } = 1;
		public double Constant { get; set; }
		public string ElementName { get; set; }
		public Constraint ProvideValue(IServiceProvider serviceProvider)
		{
			Func<VisualElement, double> get = v => {
				switch (Property) {
				case "X": return v.X;
				case "Y": return v.Y;
				case "Width": return v.Width;
				case "Height": return v.Height;
				default: return 0;
				}
			};
			switch (Type) {
			case ConstraintType.Constant: return Constraint.Constant(Constant);
			case ConstraintType.RelativeToParent: return Constraint.RelativeToParent(p => get(p) * Factor + Constant);
			default:
				var scope = (serviceProvider?.GetService(typeof(INameScopeProvider)) as INameScopeProvider)?.NameScope;
				return Constraint.RelativeToParent(p => scope?.FindByName(ElementName) is View view ? get(view) * Factor + Constant : Constant);
			}
		}
		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
	}
}

namespace Xamarin.Forms.Xaml.Internals
{
	public interface INameScopeProvider
	{
		INameScope NameScope { get; }
	}

	public class NameScopeProvider : INameScopeProvider
	{
		public INameScope NameScope { get; set; }
	}

	public class XamlServiceProvider : IServiceProvider
	{
		readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
		public XamlServiceProvider() { }
		public void Add(Type type, object service) => services[type] = service;
		public object GetService(Type serviceType)
		{
			object s;
			return services.TryGetValue(serviceType, out s) ? s : null;
		}
	}

	public class SimpleValueTargetProvider : IProvideValueTarget
	{
		public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty)
		{
			if (objectAndParents == null || objectAndParents.Length == 0)
				throw new ArgumentException("objectAndParents");
			Parents = objectAndParents.Where(o => o != null).ToArray();
			TargetProperty = targetProperty;
		}
		internal object[] Parents { get; }
		public object TargetObject => Parents.FirstOrDefault();
		public object TargetProperty { get; }
	}

	public class XmlNamespaceResolver : IXmlNamespaceResolver
	{
		readonly Dictionary<string, string> namespaces = new Dictionary<string, string>();
		public void Add(string prefix, string ns) => namespaces[prefix ?? ""] = ns;
		public IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope) => new Dictionary<string, string>(namespaces);
		public string LookupNamespace(string prefix)
		{
			string ns;
			return namespaces.TryGetValue(prefix ?? "", out ns) ? ns : null;
		}
		public string LookupPrefix(string namespaceName) => namespaces.FirstOrDefault(kv => kv.Value == namespaceName).Key;
	}

	public class XamlTypeResolver : IXamlTypeResolver
	{
		readonly IXmlNamespaceResolver namespaces;
		readonly Assembly assembly;
		public XamlTypeResolver(IXmlNamespaceResolver namespaceResolver, Assembly currentAssembly) { namespaces = namespaceResolver; assembly = currentAssembly; }

		public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
		{
			Type t;
			if (TryResolve(qualifiedTypeName, out t))
				return t;
			throw new XamlParseException("Type " + qualifiedTypeName + " not found");
		}

		public bool TryResolve(string qualifiedTypeName, out Type type)
		{
			string prefix = "", name = qualifiedTypeName;
			int colon = name.IndexOf(':');
			if (colon >= 0) {
				prefix = name.Substring(0, colon);
				name = name.Substring(colon + 1);
			}
			var ns = namespaces.LookupNamespace(prefix);
			type = ns == null ? null : XamlTypes.Find(ns, name, assembly) ?? XamlTypes.Find(ns, name + "Extension", assembly);
			return type != null;
		}
	}

	public class XmlLineInfoProvider : IXmlLineInfoProvider
	{
		public XmlLineInfoProvider(IXmlLineInfo xmlLineInfo) { XmlLineInfo = xmlLineInfo; }
		public IXmlLineInfo XmlLineInfo { get; }
	}

	public class RootObjectProvider : IRootObjectProvider
	{
		public RootObjectProvider(object rootObject) { RootObject = rootObject; }
		public object RootObject { get; }
	}
}

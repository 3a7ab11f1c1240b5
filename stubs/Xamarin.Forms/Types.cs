// Stand-in for Xamarin.Forms (the renderer is not rebuilt): value types (Color, Thickness, LayoutOptions, GridLength, ...), enums and type converters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public enum TextAlignment { Start, Center, End }
	public enum StackOrientation { Vertical, Horizontal }
	public enum ScrollOrientation { Vertical, Horizontal, Both }
	public enum ScrollBarVisibility { Default, Always, Never }
	public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
	public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }
	[Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
	[Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
	public enum LayoutAlignment { Start, Center, End, Fill }
	public enum GridUnitType { Absolute, Star, Auto }
	public enum SeparatorVisibility { Default, None }
	public enum ScrollToPosition { MakeVisible, Start, Center, End }
	public enum Aspect { AspectFit, AspectFill, Fill }
	public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }
	public enum TargetPlatform { Other, iOS, Android, WinPhone, Windows }
	public enum ToolbarItemOrder { Default, Primary, Secondary }
	[Flags] public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 2, Suggestions = 4, CapitalizeWord = 8, CapitalizeCharacter = 16, CapitalizeNone = 32, All = -1 }
	public enum MasterBehavior { Default, Popover, Split, SplitOnLandscape, SplitOnPortrait }
	[Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }
	public enum ConstraintType { RelativeToParent, RelativeToView, Constant }
	public enum FlexDirection { Column, ColumnReverse, Row, RowReverse }
	public enum FlexAlignItems { Stretch, Center, Start, End }
	public enum FlexJustify { Start, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
	public enum FlexWrap { NoWrap, Wrap, Reverse }
	public enum ListViewCachingStrategy { RetainElement, RecycleElement, RecycleElementAndDataTemplate }
	public enum ReturnType { Default, Done, Go, Next, Search, Send }

	public struct Color
	{
		readonly bool set;
		public double R { get; }
		public double G { get; }
		public double B { get; }
		public double A { get; }

		public Color(double r, double g, double b, double a) { set = true; R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a); }
		public Color(double r, double g, double b) : this(r, g, b, 1) { }
		public Color(double value) : this(value, value, value, 1) { }
		static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

		public bool IsDefault => !set;
		public static Color Default => default(Color);

		public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
		public static Color FromRgb(double r, double g, double b) => new Color(r, g, b, 1);
		public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
		public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
		public static Color FromUint(uint argb) => FromRgba((int)((argb >> 16) & 0xff), (int)((argb >> 8) & 0xff), (int)(argb & 0xff), (int)(argb >> 24));
		public static Color FromHsla(double h, double s, double l, double a = 1)
		{
			if (s == 0)
				return new Color(l, l, l, a);
			double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
			Func<double, double> f = t => {
				if (t < 0) t += 1;
				if (t > 1) t -= 1;
				if (t < 1 / 6.0) return p + (q - p) * 6 * t;
				if (t < 0.5) return q;
				if (t < 2 / 3.0) return p + (q - p) * (2 / 3.0 - t) * 6;
				return p;
			};
			return new Color(f(h + 1 / 3.0), f(h), f(h - 1 / 3.0), a);
		}

		public static Color FromHex(string hex)
		{
			if (string.IsNullOrWhiteSpace(hex))
				return Default;
			hex = hex.Trim().TrimStart('#');
			Func<int, int, int> x = (i, n) => int.Parse(hex.Substring(i, n), NumberStyles.HexNumber);
			Func<int, int> d = i => x(i, 1) * 17;
			switch (hex.Length) {
			case 3: return FromRgb(d(0), d(1), d(2));
			case 4: return FromRgba(d(1), d(2), d(3), d(0));
			case 6: return FromRgb(x(0, 2), x(2, 2), x(4, 2));
			case 8: return FromRgba(x(2, 2), x(4, 2), x(6, 2), x(0, 2));
			default: return Default;
			}
		}

		public Color MultiplyAlpha(double alpha) => new Color(R, G, B, A * alpha);
		public Color WithLuminosity(double l) => new Color(R, G, B, A);
		public string ToHex() => IsDefault ? "" : string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", (int)Math.Round(A * 255), (int)Math.Round(R * 255), (int)Math.Round(G * 255), (int)Math.Round(B * 255));

		public override bool Equals(object obj) => obj is Color c && c.set == set && c.R == R && c.G == G && c.B == B && c.A == A;
		public override int GetHashCode() => HashCode.Combine(set, R, G, B, A);
		public static bool operator ==(Color a, Color b) => a.Equals(b);
		public static bool operator !=(Color a, Color b) => !a.Equals(b);
		public override string ToString()
		{
			if (IsDefault)
				return "Default";
			foreach (var f in typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static))
				if (f.FieldType == typeof(Color) && Equals(f.GetValue(null)))
					return f.Name;
			return ToHex();
		}

		public static readonly Color Accent = FromRgb(0x33, 0x99, 0xff);
		public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
		public static readonly Color Black = FromRgb(0, 0, 0);
		public static readonly Color White = FromRgb(255, 255, 255);
		public static readonly Color Red = FromRgb(255, 0, 0);
		public static readonly Color Green = FromRgb(0, 128, 0);
		public static readonly Color Lime = FromRgb(0, 255, 0);
		public static readonly Color Blue = FromRgb(0, 0, 255);
		public static readonly Color Navy = FromRgb(0, 0, 128);
		public static readonly Color Yellow = FromRgb(255, 255, 0);
		public static readonly Color Orange = FromRgb(255, 165, 0);
		public static readonly Color Purple = FromRgb(128, 0, 128);
		public static readonly Color Pink = FromRgb(255, 192, 203);
		public static readonly Color Gray = FromRgb(128, 128, 128);
		public static readonly Color LightGray = FromRgb(211, 211, 211);
		public static readonly Color DarkGray = FromRgb(169, 169, 169);
		public static readonly Color Silver = FromRgb(192, 192, 192);
		public static readonly Color DodgerBlue = FromRgb(30, 144, 255);
		public static readonly Color SkyBlue = FromRgb(135, 206, 235);
		public static readonly Color LightBlue = FromRgb(173, 216, 230);
		public static readonly Color DarkBlue = FromRgb(0, 0, 139);
		public static readonly Color SteelBlue = FromRgb(70, 130, 180);
		public static readonly Color RoyalBlue = FromRgb(65, 105, 225);
		public static readonly Color CornflowerBlue = FromRgb(100, 149, 237);
		public static readonly Color Teal = FromRgb(0, 128, 128);
		public static readonly Color Aqua = FromRgb(0, 255, 255);
		public static readonly Color Fuchsia = FromRgb(255, 0, 255);
		public static readonly Color Maroon = FromRgb(128, 0, 0);
		public static readonly Color Olive = FromRgb(128, 128, 0);
		public static readonly Color DarkGreen = FromRgb(0, 100, 0);
		public static readonly Color LightGreen = FromRgb(144, 238, 144);
		public static readonly Color WhiteSmoke = FromRgb(245, 245, 245);
		public static readonly Color Gainsboro = FromRgb(220, 220, 220);
		public static readonly Color Brown = FromRgb(165, 42, 42);
		public static readonly Color Beige = FromRgb(245, 245, 220);
		public static readonly Color DimGray = FromRgb(105, 105, 105);
		public static readonly Color SlateGray = FromRgb(112, 128, 144);
		public static readonly Color AliceBlue = FromRgb(240, 248, 255);
		public static readonly Color Crimson = FromRgb(220, 20, 60);
		public static readonly Color Gold = FromRgb(255, 215, 0);
		public static readonly Color Ivory = FromRgb(255, 255, 240);
		public static readonly Color Cyan = FromRgb(0, 255, 255);
		public static readonly Color Magenta = FromRgb(255, 0, 255);
		public static readonly Color DarkRed = FromRgb(139, 0, 0);
		public static readonly Color Violet = FromRgb(238, 130, 238);
		public static readonly Color Indigo = FromRgb(75, 0, 130);
		public static readonly Color Khaki = FromRgb(240, 230, 140);
		public static readonly Color Chocolate = FromRgb(210, 105, 30);
		public static readonly Color Tomato = FromRgb(255, 99, 71);
		public static readonly Color Coral = FromRgb(255, 127, 80);
		public static readonly Color Salmon = FromRgb(250, 128, 114);
		public static readonly Color Tan = FromRgb(210, 180, 140);
		public static readonly Color Turquoise = FromRgb(64, 224, 208);
		public static readonly Color GhostWhite = FromRgb(248, 248, 255);
		public static readonly Color Snow = FromRgb(255, 250, 250);
	}

	public struct Thickness
	{
		public double Left { get; set; }
		public double Top { get; set; }
		public double Right { get; set; }
		public double Bottom { get; set; }
		public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
		public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
		public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public double HorizontalThickness => Left + Right;
		public double VerticalThickness => Top + Bottom;
		public bool IsDefault => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
		public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
		public static implicit operator Thickness(Size size) => new Thickness(size.Width, size.Height);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", Left, Top, Right, Bottom);
		public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
		public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
		public override bool Equals(object obj) => obj is Thickness t && t.Left == Left && t.Top == Top && t.Right == Right && t.Bottom == Bottom;
		public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
	}

	public struct CornerRadius
	{
		public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
		public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
		public double TopLeft { get; }
		public double TopRight { get; }
		public double BottomLeft { get; }
		public double BottomRight { get; }
		public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
	}

	public struct LayoutOptions
	{
		public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
		public LayoutAlignment Alignment { get; set; }
		public bool Expands { get; set; }
		public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
		public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
		public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
		public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
		public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
		public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
		public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
		public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
		public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
	}

	public struct GridLength
	{
		public GridLength(double value) : this(value, GridUnitType.Absolute) { }
		public GridLength(double value, GridUnitType type)
		{
			if (value < 0 || double.IsNaN(value))
				throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
			Value = value; GridUnitType = type;
		}
		public double Value { get; }
		public GridUnitType GridUnitType { get; }
		public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
		public bool IsAuto => GridUnitType == GridUnitType.Auto;
		public bool IsStar => GridUnitType == GridUnitType.Star;
		public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
		public static GridLength Star => new GridLength(1, GridUnitType.Star);
		public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
		public override string ToString() => GridUnitType == GridUnitType.Auto ? "Auto" : GridUnitType == GridUnitType.Star ? Value.ToString(CultureInfo.InvariantCulture) + "*" : Value.ToString(CultureInfo.InvariantCulture);
	}

	public struct Point
	{
		public Point(double x, double y) { X = x; Y = y; }
		public double X { get; set; }
		public double Y { get; set; }
		public static Point Zero => new Point();
	}

	public struct Size
	{
		public Size(double width, double height) { Width = width; Height = height; }
		public double Width { get; set; }
		public double Height { get; set; }
		public static readonly Size Zero = new Size();
	}

	public struct Rectangle
	{
		public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
		public Rectangle(Point loc, Size sz) : this(loc.X, loc.Y, sz.Width, sz.Height) { }
		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public double Left => X;
		public double Top => Y;
		public double Right => X + Width;
		public double Bottom => Y + Height;
		public Size Size => new Size(Width, Height);
		public Point Location => new Point(X, Y);
		public static readonly Rectangle Zero = new Rectangle();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", X, Y, Width, Height);
	}

	public struct Font
	{
		public string FontFamily { get; private set; }
		public double FontSize { get; private set; }
		public NamedSize NamedSize { get; private set; }
		public FontAttributes FontAttributes { get; private set; }
		public static Font Default => default(Font);
		public static Font SystemFontOfSize(double size, FontAttributes attributes = FontAttributes.None) => new Font { FontSize = size, FontAttributes = attributes };
		public static Font SystemFontOfSize(NamedSize size, FontAttributes attributes = FontAttributes.None) => new Font { NamedSize = size, FontAttributes = attributes };
		public static Font OfSize(string name, double size) => new Font { FontFamily = name, FontSize = size };
		public Font WithAttributes(FontAttributes attributes) { var f = this; f.FontAttributes = attributes; return f; }
	}

	public class Keyboard
	{
		readonly string name;
		internal Keyboard(string name) { this.name = name; }
		public static Keyboard Default { get; } = new Keyboard("Default");
		public static Keyboard Plain { get; } = new Keyboard("Plain");
		public static Keyboard Chat { get; } = new Keyboard("Chat");
		public static Keyboard Email { get; } = new Keyboard("Email");
		public static Keyboard Numeric { get; } = new Keyboard("Numeric");
		public static Keyboard Telephone { get; } = new Keyboard("Telephone");
		public static Keyboard Text { get; } = new Keyboard("Text");
		public static Keyboard Url { get; } = new Keyboard("Url");
		public static Keyboard Create(KeyboardFlags flags) => new Keyboard("Custom:" + flags);
		public override string ToString() => name;
	}

	public abstract class TypeConverter
	{
		public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);
		[Obsolete] public virtual object ConvertFrom(object o) => ConvertFrom(CultureInfo.InvariantCulture, o);
		[Obsolete] public virtual object ConvertFrom(CultureInfo culture, object o) => ConvertFromInvariantString(o?.ToString());
		public virtual object ConvertFromInvariantString(string value) => throw new NotImplementedException();
	}

	public sealed class TypeConverterAttribute : Attribute
	{
		public TypeConverterAttribute(Type type) { ConverterTypeName = type.AssemblyQualifiedName; }
		public TypeConverterAttribute(string typeName) { ConverterTypeName = typeName; }
		public string ConverterTypeName { get; }
	}

	public class TextAlignmentConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(TextAlignment)); }
	public class GridLengthTypeConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(GridLength)); }
	public class ColorTypeConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(Color)); }
	public class ThicknessTypeConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(Thickness)); }
	public class LayoutOptionsConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(LayoutOptions)); }
	public class KeyboardTypeConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(Keyboard)); }
	public class ImageSourceConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(ImageSource)); }
	public class BoundsTypeConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(Rectangle)); }
	public class FontSizeConverter : TypeConverter { public override object ConvertFromInvariantString(string value) => ValueConverter.Convert(value, typeof(double), "FontSize"); }
}

namespace Xamarin.Forms.Internals
{
	/// <summary>Conversions from XAML strings and between CLR types, shared by SetValue, bindings and the XAML loader.</summary>
	static class ValueConverter
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public static object Convert(object value, Type type, string propertyName = null)
		{
			if (type == null || type == typeof(object))
				return value;
			var under = Nullable.GetUnderlyingType(type);
			if (value == null)
				return type.IsValueType && under == null ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value))
				return value;
			if (under != null)
				return Convert(value, under, propertyName);
			var s = value as string;
			if (s != null) {
				var r = FromString(s.Trim(), type, propertyName);
				if (r != null)
					return r;
			}
			var op = FindImplicit(value.GetType(), type);
			if (op != null)
				return op.Invoke(null, new[] { value });
			if (type == typeof(string))
				return value.ToString();
			if (type.IsEnum && value is IConvertible)
				return Enum.ToObject(type, System.Convert.ChangeType(value, Enum.GetUnderlyingType(type), Inv));
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return System.Convert.ChangeType(value, type, Inv);
			throw new InvalidCastException("Cannot convert " + value.GetType().Name + " '" + value + "' to " + type.Name);
		}

		static MethodInfo FindImplicit(Type from, Type to)
		{
			foreach (var t in new[] { from, to })
				foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to && m.GetParameters()[0].ParameterType.IsAssignableFrom(from))
						return m;
			return null;
		}

		static double[] Numbers(string s) => s.Split(',').Select(p => double.Parse(p.Trim(), Inv)).ToArray();

		static object FromString(string s, Type type, string propertyName)
		{
			if (type == typeof(string))
				return s;
			if (type == typeof(bool))
				return bool.Parse(s);
			if (type == typeof(double) || type == typeof(float)) {
				double d;
				if (double.TryParse(s, NumberStyles.Float, Inv, out d))
					return type == typeof(float) ? (object)(float)d : d;
				NamedSize ns;
				if (Enum.TryParse(s, true, out ns))
					return type == typeof(float) ? (object)(float)Device.GetNamedSize(ns, typeof(Label)) : Device.GetNamedSize(ns, typeof(Label));
				throw new FormatException("Cannot convert '" + s + "' to a number");
			}
			if (type.IsEnum) {
				if (type.IsDefined(typeof(FlagsAttribute), false))
					s = s.Replace('|', ',');
				return Enum.Parse(type, s, true);
			}
			if (type.IsPrimitive || type == typeof(decimal))
				return System.Convert.ChangeType(s, type, Inv);
			if (type == typeof(Color)) {
				if (s.StartsWith("#", StringComparison.Ordinal))
					return Color.FromHex(s);
				if (s.StartsWith("Color.", StringComparison.Ordinal))
					s = s.Substring(6);
				var f = typeof(Color).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
				if (f != null)
					return f.GetValue(null);
				if (s.Equals("Default", StringComparison.OrdinalIgnoreCase))
					return Color.Default;
				throw new FormatException("Cannot convert '" + s + "' to Color");
			}
			if (type == typeof(Thickness)) {
				var n = Numbers(s);
				return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
			}
			if (type == typeof(CornerRadius)) {
				var n = Numbers(s);
				return n.Length == 1 ? new CornerRadius(n[0]) : new CornerRadius(n[0], n[1], n[2], n[3]);
			}
			if (type == typeof(Rectangle)) {
				var n = Numbers(s);
				return new Rectangle(n[0], n[1], n[2], n[3]);
			}
			if (type == typeof(Point)) {
				var n = Numbers(s);
				return new Point(n[0], n[1]);
			}
			if (type == typeof(Size)) {
				var n = Numbers(s);
				return new Size(n[0], n[1]);
			}
			if (type == typeof(LayoutOptions)) {
				if (s.StartsWith("LayoutOptions.", StringComparison.Ordinal))
					s = s.Substring(14);
				var f = typeof(LayoutOptions).GetField(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
				if (f == null)
					throw new FormatException("Cannot convert '" + s + "' to LayoutOptions");
				return f.GetValue(null);
			}
			if (type == typeof(GridLength)) {
				if (s.Equals("Auto", StringComparison.OrdinalIgnoreCase))
					return GridLength.Auto;
				if (s == "*")
					return GridLength.Star;
				if (s.EndsWith("*", StringComparison.Ordinal))
					return new GridLength(double.Parse(s.TrimEnd('*'), Inv), GridUnitType.Star);
				return new GridLength(double.Parse(s, Inv));
			}
			if (type == typeof(Keyboard)) {
				if (s.StartsWith("Keyboard.", StringComparison.Ordinal))
					s = s.Substring(9);
				var p = typeof(Keyboard).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
				if (p == null)
					throw new FormatException("Cannot convert '" + s + "' to Keyboard");
				return p.GetValue(null);
			}
			if (type == typeof(ImageSource) || type == typeof(FileImageSource) || type == typeof(UriImageSource)) {
				Uri uri;
				if (type != typeof(FileImageSource) && Uri.TryCreate(s, UriKind.Absolute, out uri) && uri.Scheme != "file" && s.Contains("://"))
					return ImageSource.FromUri(uri);
				return type == typeof(UriImageSource) ? (object)new UriImageSource { Uri = new Uri(s) } : (FileImageSource)ImageSource.FromFile(s);
			}
			if (type == typeof(Uri))
				return new Uri(s, UriKind.RelativeOrAbsolute);
			if (type == typeof(TimeSpan))
				return TimeSpan.Parse(s, Inv);
			if (type == typeof(DateTime))
				return DateTime.Parse(s, Inv);
			if (type == typeof(Type))
				return Type.GetType(s);
			if (type == typeof(Easing)) {
				var f = typeof(Easing).GetField(s.Replace("Easing.", ""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
				return f?.GetValue(null);
			}
			if (type == typeof(RowDefinitionCollection)) {
				var c = new RowDefinitionCollection();
				foreach (var p in s.Split(','))
					c.Add(new RowDefinition { Height = (GridLength)FromString(p.Trim(), typeof(GridLength), null) });
				return c;
			}
			if (type == typeof(ColumnDefinitionCollection)) {
				var c = new ColumnDefinitionCollection();
				foreach (var p in s.Split(','))
					c.Add(new ColumnDefinition { Width = (GridLength)FromString(p.Trim(), typeof(GridLength), null) });
				return c;
			}
			if (type.IsAssignableFrom(typeof(List<string>)))
				return s.Split(',').Select(p => p.Trim()).ToList();
			if (type == typeof(Constraint)) {
				double d;
				if (double.TryParse(s, NumberStyles.Float, Inv, out d))
					return Constraint.Constant(d);
			}
			return null;
		}
	}
}

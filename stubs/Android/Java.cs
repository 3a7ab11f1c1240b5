// Stand-in for Mono.Android's Java interop (Java.Lang.Object, Android.Runtime.JNIEnv): a "JNI handle" is a key into a table of .NET objects.
// A Java array is a .NET array in that table (e.g. the SMS "pdus" extra is an object[] of byte[]); JNIEnv reads and copies them by handle.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public Object() { Handle = Android.Runtime.JNIEnv.Register(this); }
		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { Handle = handle; }

		public IntPtr Handle { get; private set; }

		/// <summary>The value behind this object's handle (the object itself, or the array/string it stands for).</summary>
		internal object Peer => Android.Runtime.JNIEnv.Deref(Handle);

		public virtual void Dispose() { }
		public override string ToString()
		{
			var p = Peer;
			return p == null || ReferenceEquals(p, this) ? GetType().FullName + "@" + Handle.ToString("x") : p.ToString();
		}
	}

	public class Exception : System.Exception
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
		public bool Conditional;
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public static class JNIEnv
	{
		static readonly ConcurrentDictionary<IntPtr, object> handles = new ConcurrentDictionary<IntPtr, object>();
		static long next = 0x1000;

		internal static IntPtr Register(object value)
		{
			var h = new IntPtr(Interlocked.Add(ref next, 8));
			handles[h] = value;
			return h;
		}

		internal static object Deref(IntPtr handle)
		{
			object o;
			return handles.TryGetValue(handle, out o) ? o : null;
		}

		static Array ArrayAt(IntPtr handle)
		{
			var a = Deref(handle) as Array;
			if (a == null)
				throw new ArgumentException("handle " + handle.ToString("x") + " is not a Java array", nameof(handle));
			return a;
		}

		public static IntPtr NewArray(byte[] array) => array == null ? IntPtr.Zero : Register((byte[])array.Clone());
		public static IntPtr NewArray(int[] array) => array == null ? IntPtr.Zero : Register((int[])array.Clone());
		public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : Register(array.Cast<object>().ToArray());
		public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : Register(text);

		public static int GetArrayLength(IntPtr array_ptr) => ArrayAt(array_ptr).Length;

		public static T[] GetArray<T>(IntPtr array_ptr)
		{
			var a = ArrayAt(array_ptr);
			var result = new T[a.Length];
			for (int i = 0; i < a.Length; i++) {
				var v = a.GetValue(i);
				if (typeof(Java.Lang.Object).IsAssignableFrom(typeof(T)) && !(v is Java.Lang.Object))
					v = v == null ? null : new Java.Lang.Object(Register(v), JniHandleOwnership.DoNotTransfer);
				result[i] = (T)v;
			}
			return result;
		}

		public static void CopyArray(IntPtr src, byte[] dest) => Array.Copy(ArrayAt(src), dest, Math.Min(dest.Length, GetArrayLength(src)));
		public static void CopyArray(IntPtr src, int[] dest) => Array.Copy(ArrayAt(src), dest, Math.Min(dest.Length, GetArrayLength(src)));
		public static void CopyArray(byte[] src, IntPtr dest) => Array.Copy(src, ArrayAt(dest), Math.Min(src.Length, GetArrayLength(dest)));

		public static void DeleteLocalRef(IntPtr handle) { object o; handles.TryRemove(handle, out o); }
		public static void DeleteGlobalRef(IntPtr handle) => DeleteLocalRef(handle);
	}
}

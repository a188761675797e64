// Stand-in for the Unity engine's Android Java bridge: the phone's Java side is a device; every call is
// written to the log with its class, method and arguments and returns a default (objects: a new bridge object).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable CS8981
	public struct jvalue { public IntPtr l; }
#pragma warning restore CS8981

	public class AndroidJavaObject : IDisposable
	{
		internal string m_Name;
		IntPtr m_Raw;
		internal AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args)
		{
			m_Name = args.Length > 0 ? className + "(" + string.Join(", ", args) + ")" : className;
			Debug.Log("AndroidJava: new " + className + "(" + string.Join(", ", args) + ")");
		}
		internal static T Log<T>(string what, object[] args)
		{
			Debug.Log("AndroidJava: " + what + (args == null ? "" : "(" + string.Join(", ", args) + ")"));
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject { m_Name = what } : default(T);
		}
		public void Call(string methodName, params object[] args) { Log<object>(m_Name + "." + methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Log<T>(m_Name + "." + methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Log<object>(m_Name + "." + methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Log<T>(m_Name + "." + methodName, args); }
		public T Get<T>(string fieldName) { return Log<T>(m_Name + "." + fieldName, null); }
		public T GetStatic<T>(string fieldName) { return Log<T>(m_Name + "." + fieldName, null); }
		public void Set<T>(string fieldName, T val) { Log<object>(m_Name + "." + fieldName + " = " + val, null); }
		public void SetStatic<T>(string fieldName, T val) { Log<object>(m_Name + "." + fieldName + " = " + val, null); }
		/// <summary>
		/// The raw pointer is an index into AndroidJNIHelper's list of objects, not a JNI reference
		/// as in Unity.
		/// </summary>
		public IntPtr GetRawObject() { if (m_Raw == IntPtr.Zero) m_Raw = AndroidJNIHelper.Ref(this); return m_Raw; }
		public IntPtr GetRawClass() { return GetRawObject(); }
		/// <summary>
		/// Disposing does nothing here, whereas Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
		public override string ToString() { return m_Name; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_Name = className; }
	}

	public static class AndroidJNIHelper
	{
		// Raw pointers are indexes into this list, so JNI calls can name what they act on.
		static List<object> s_Refs = new List<object>();
		internal static IntPtr Ref(object o) { s_Refs.Add(o); return (IntPtr)s_Refs.Count; }
		internal static object Deref(IntPtr p) { int i = (int)p - 1; return i >= 0 && i < s_Refs.Count ? s_Refs[i] : null; }
		/// <summary>
		/// The class and signature are ignored, and each call adds a new entry, so a lookup never
		/// fails, unlike Unity's, which looks the method up on the Java class.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature = "") { return Ref(methodName); }
		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			jvalue[] a = new jvalue[args.Length];
			for (int i = 0; i < args.Length; i++) a[i].l = Ref(args[i]);
			return a;
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object[] a = new object[args.Length];
			for (int i = 0; i < a.Length; i++) a[i] = AndroidJNIHelper.Deref(args[i].l);
			AndroidJavaObject.Log<object>(AndroidJNIHelper.Deref(obj) + "." + AndroidJNIHelper.Deref(methodID), a);
			// The result is always IntPtr.Zero, whereas the JNI call returns a reference to the
			// Java object the method returned.
			return IntPtr.Zero;
		}
	}
}

// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI,
// AndroidJavaProxy, AndroidJavaRunnable). There is no device: each call prints what was called,
// runs any runnable handed to it, and returns a new bridge object or the type's default.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { Console.WriteLine("AndroidJNI.AttachCurrentThread()"); return 0; }
	}

	public class AndroidJavaObject
	{
		protected readonly string className;
		protected AndroidJavaObject(string className, bool print) { this.className = className; }
		public AndroidJavaObject(string className, params object[] args) : this(className, false)
		{
			Console.WriteLine("new " + className + "(" + Describe(args) + ")");
		}

		static string Describe(object[] args)
		{
			return string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a is AndroidJavaObject ? ((AndroidJavaObject)a).className : a is AndroidJavaProxy ? ((AndroidJavaProxy)a).javaInterface : Convert.ToString(a)));
		}

		protected static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name, false);
			return default(T);
		}

		protected void Print(string name, object[] args)
		{
			Console.WriteLine(className + "." + name + "(" + Describe(args) + ")");
			foreach (object a in args) if (a is AndroidJavaRunnable) ((AndroidJavaRunnable)a)();
		}

		public void Call(string method, params object[] args) { Print(method, args); }
		public T Call<T>(string method, params object[] args) { Print(method, args); return Result<T>(className + "." + method + "()"); }
		public void CallStatic(string method, params object[] args) { Print(method, args); }
		public T CallStatic<T>(string method, params object[] args) { Print(method, args); return Result<T>(className + "." + method + "()"); }
		public T GetStatic<T>(string field) { Console.WriteLine(className + "." + field); return Result<T>(className + "." + field); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}

	public class AndroidJavaProxy
	{
		/// <summary>The last proxy handed out, which the device would call back.</summary>
		public static AndroidJavaProxy latest;
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; latest = this; }
		// Java calls a proxy's methods by name.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			Console.WriteLine(javaInterface + "." + methodName + "(" + string.Join(", ", args) + ")");
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, args);
			return null;
		}
	}
}

// Stand-in for the Unity engine: the bridge to Java classes. Java classes are looked up by their
// simple name among the stand-ins of this assembly (see UnityPlayerNativeActivity.cs).
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal object target;

		internal AndroidJavaObject(object target) { this.target = target; }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		private object Invoke(string methodName, object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
			return m.Invoke(target, args.Length == 0 ? null : args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		private readonly Type type;

		public AndroidJavaClass(string className) : base(null)
		{
			string simpleName = className.Substring(className.LastIndexOf('.') + 1);
			type = Array.Find(typeof(AndroidJavaClass).Assembly.GetTypes(), t => t.Name == simpleName);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value = type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public).GetValue(null);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
		}
	}
}

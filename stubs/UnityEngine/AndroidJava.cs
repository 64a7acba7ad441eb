// Stand-in for UnityEngine's AndroidJavaObject and AndroidJavaClass: a Java class is the C# class
// of the same simple name in namespace Android (stubs/Android), and a call reaches its method of
// the same name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly object instance;

		protected AndroidJavaObject()
		{
		}

		internal AndroidJavaObject(object instance)
		{
			this.instance = instance;
		}

		public void Call(string methodName, params object[] args)
		{
			MethodInfo method = instance.GetType().GetMethod(methodName);
			if (method == null)
				throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			method.Invoke(instance, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = Type.GetType("Android." + className.Substring(className.LastIndexOf('.') + 1), true);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value = type.GetField(fieldName).GetValue(null);
			return (T)(typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(value) : value);
		}
	}
}

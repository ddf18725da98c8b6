// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: there is no Java VM; calls do nothing and return defaults (a blank object where one is asked for).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(); }
		public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(); }
		public void Dispose() { }

		private static T Blank<T>()
		{
			return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(null) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

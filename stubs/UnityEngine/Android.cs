// Stand-in for Unity's Android bridge, subclassed by the device stand-in in stubs/Plugins (engine not available here).
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	// The base class has no device behind it: every call throws, as on a machine without Java.
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		protected Exception NoDevice(string member) => new Exception("No Android device here: " + className + "." + member);
		public virtual void Call(string methodName, params object[] args) => throw NoDevice(methodName);
		public virtual T Call<T>(string methodName, params object[] args) => throw NoDevice(methodName);
		public virtual T GetStatic<T>(string fieldName) => throw NoDevice(fieldName);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

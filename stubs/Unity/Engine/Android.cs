// Stand-in of the engine's Android bridge (AndroidJNI, AndroidJavaClass, AndroidJavaObject) as a device:
// static fields answer from a small table (android.os.Build.VERSION.SDK_INT = EngineHost.AndroidApiLevel),
// every static call is logged and recorded in EngineHost.AndroidCalls, and no Java exception is pending.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		static readonly List<string> handles = new List<string> { null };

		static IntPtr Handle(string name)
		{
			var i = handles.IndexOf(name);
			if (i < 0) { handles.Add(name); i = handles.Count - 1; }
			return (IntPtr)i;
		}

		public static IntPtr FindClass(string name) => Handle(name.Replace('/', '.'));
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) => Handle(handles[(int)clazz] + "." + name);
		public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) => Convert.ToInt32(AndroidJavaObject.StaticField(handles[(int)fieldID]));
		public static IntPtr ExceptionOccurred() => IntPtr.Zero;
		public static void ExceptionDescribe() { }
		public static void ExceptionClear() { }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		/// <summary>
		/// Unity's constructor creates a Java instance of the class; the stub only keeps the name.
		/// </summary>
		public AndroidJavaObject(string className) { this.className = className; }

		internal static object StaticField(string name) => name switch
		{
			"android.os.Build$VERSION.SDK_INT" => EngineHost.AndroidApiLevel,
			"com.unity3d.player.UnityPlayer.currentActivity" => new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"),
			_ => null,
		};

		public T GetStatic<T>(string fieldName) => (T)StaticField(className + "." + fieldName);

		public void CallStatic(string methodName, params object[] args)
		{
			var call = $"{className}.{methodName}({string.Join(", ", args)})";
			EngineHost.AndroidCalls.Add(call);
			Debug.Log("Android call: " + call);
		}

		public override string ToString() => className;
		/// <summary>
		/// Does nothing, while Unity's Dispose releases the Java reference the object holds.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

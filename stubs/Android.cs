// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): each Java class is
// served by a C# class of the same full name in this file, whose static members answer the calls.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected Type m_class;

		internal AndroidJavaObject(Type type)
		{
			m_class = type;
		}

		object invoke(string methodName, object[] args)
		{
			MethodInfo m = m_class.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if (m == null)
				throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(null, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			invoke(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)invoke(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)m_class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(typeof(AndroidJavaClass).Assembly.GetType(className))
		{
			if (m_class == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
		}
	}
}

namespace com.unity3d.player
{
	// Stand-in for the Java class com.unity3d.player.UnityPlayer: the game's one activity.
	public static class UnityPlayer
	{
		public static UnityEngine.AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaObject(typeof(UnityPlayer));
	}
}

namespace com.joymeng.PaymentSdkV2
{
	using UnityEngine;

	// Stand-in for the carrier billing SDK's Java class. Billing is not rebuilt: every charge is
	// answered unpaid. Only a test's own call may change an answer.
	public static class PaymentJoy
	{
		public static bool m_more_game = true;
		public static bool m_music = true;
		static string s_handle;

		public static void onCreate(AndroidJavaObject activity)
		{
			Debug.Log("PaymentJoy.onCreate");
		}

		public static void setHandleName(string name)
		{
			s_handle = name;
		}

		// The handler object, if one is named, hears that the charge was not paid.
		public static void doCharge(int chargeIndex)
		{
			Debug.Log("PaymentJoy.doCharge " + chargeIndex);
			GameObject handler = s_handle == null ? null : GameObject.Find(s_handle);
			if (handler != null)
				handler.SendMessage("handleResult", "charge " + chargeIndex + ": not paid");
		}

		public static int getResult(int chargeIndex)
		{
			return 0;
		}

		public static void exitGame(AndroidJavaObject activity)
		{
			Debug.Log("PaymentJoy.exitGame");
			Application.Quit();
		}

		public static bool haveMoreGame()
		{
			return m_more_game;
		}

		public static void pause(AndroidJavaObject activity)
		{
		}

		public static void startMoreGame(AndroidJavaObject activity)
		{
			Debug.Log("PaymentJoy.startMoreGame");
		}

		public static bool isMusicon()
		{
			return m_music;
		}
	}
}

// Stands in for the Unity engine: the Android bridge as on a device without the game's plug-ins
// (calls do nothing; an object result is a blank object, any other result its default; the store
// plug-in answers a payment request as cancelled, not paid, through the game's PurchaseComplete), Social
// with no sign-in service (sign-in and reports always fail), UnityEngine.Events and UnityEngine.UI.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		static T Result<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T); }
		public void Call(string methodName, params object[] args)
		{
			// The store plug-in sends the payment's result to the object named after it; a cancelled payment has no receipt.
			if (className == "com.skplanet.iap.unity.IapManager" && methodName == "PaymentRequest")
				GameObject.Find("OneStoreIapManager")?.SendMessage("PurchaseComplete", "{\"appid\":\"" + args[0] + "\",\"result\":\"cancelled\"}");
		}
		public T Call<T>(string methodName, params object[] args) { return Result<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(); }
		public T GetStatic<T>(string fieldName) { return Result<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	public static class Social
	{
		static SocialPlatforms.ISocialPlatform s_active;
		public static SocialPlatforms.ISocialPlatform Active
		{
			get { return s_active ?? (s_active = new SocialPlatforms.Local()); }
			set { s_active = value; }
		}
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}

	public class Local : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public string id { get { return ""; } }
		public string userName { get { return ""; } }
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		public void ShowAchievementsUI() { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	internal static class Namespace { }
}

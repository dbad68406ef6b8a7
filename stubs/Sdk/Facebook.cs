// Stand-in for the Facebook SDK for Unity: one local user (env AOS_FB_ID, AOS_FB_NAME) whose login always
// succeeds; callbacks are called synchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// Login state is only AccessToken.CurrentAccessToken: LogInWithReadPermissions sets it,
	/// ignoring the permissions, and LogOut clears it. API ignores the query, method and form, and
	/// gives an error before login. Init ignores onHideUnity, and ActivateApp does nothing.
	/// </summary>
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	class LocalResult : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}

	public static class FB
	{
		static string Env(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) { onInitComplete?.Invoke(); }

		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string id = Env("AOS_FB_ID", "1000001");
			AccessToken.CurrentAccessToken = new AccessToken { UserId = id, TokenString = "local-token-" + id };
			callback?.Invoke(new LocalResult { ResultDictionary = new Dictionary<string, object> { { "user_id", id } } });
		}

		// Answers every graph query with the local user's id and name.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			LocalResult r = !IsLoggedIn ? new LocalResult { Error = "not logged in" } : new LocalResult {
				ResultDictionary = new Dictionary<string, object> { { "id", AccessToken.CurrentAccessToken.UserId }, { "name", Env("AOS_FB_NAME", "Local Player") } } };
			callback?.Invoke(r);
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }
	}
}

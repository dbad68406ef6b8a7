// Stand-in for Firebase Analytics: every call is logged with Debug.Log and kept in FirebaseAnalytics.Logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		readonly string _text;
		public Parameter(string parameterName, string parameterValue) { _text = parameterName + "=" + parameterValue; }
		public Parameter(string parameterName, double parameterValue) { _text = parameterName + "=" + parameterValue; }
		public override string ToString() { return _text; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventAddPaymentInfo = "add_payment_info";
		public const string EventLogin = "login";
		public const string EventSignUp = "sign_up";
		public const string ParameterCurrency = "currency";
		public const string ParameterTransactionId = "transaction_id";
		public const string ParameterValue = "value";
		public const string UserPropertySignUpMethod = "sign_up_method";

		public static readonly List<string> Logged = new List<string>();

		static void Log(string entry)
		{
			Logged.Add(entry);
			Debug.Log("[Analytics] " + entry);
		}

		public static void SetAnalyticsCollectionEnabled(bool enabled) { Log("collection " + enabled); }
		public static void SetUserProperty(string name, string property) { Log("property " + name + "=" + property); }
		public static void SetUserId(string userId) { Log("user " + userId); }
		public static void LogEvent(string name, string parameterName, string parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
		/// <summary>
		/// Events are kept even after SetAnalyticsCollectionEnabled(false), whereas the SDK records
		/// none while collection is disabled.
		/// </summary>
		public static void LogEvent(string name, params Parameter[] parameters) { Log(("event " + name + " " + string.Join(" ", parameters.Select(p => p.ToString()))).TrimEnd()); }
	}
}

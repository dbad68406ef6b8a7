// Stand-in for the maker's WebProtocol.Common library (not served by any registry): the base records of the
// protocol and their serialisation, written from the calls in AgeOfSolitaireCommon/JsonConvert.cs.
using System;
using System.Collections.Generic;

namespace WebProtocol.Common
{
	public class BaseRequest
	{
	}

	public class BaseNotify
	{
		public bool Result { get; set; } = true;
		public int ErrorCode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ProtocolMemberAttribute : Attribute
	{
	}

	public enum ErrorType
	{
		Unknown = 1,
		Network,
		FAILED,
		ServerCheck,
		NotEnoughResource,
		NotEnoughCoin,
		SERVER_EXCEPTION_ERROR_TYPE_CLIENT_ERROR,
	}

	public class JsonConvert
	{
		public static void Serialize_BaseRequest(BaseRequest data, ref Dictionary<string, object> json)
		{
		}

		public static void Deserialize_BaseRequest(ref BaseRequest data, Dictionary<string, object> json)
		{
		}

		public static void Serialize_BaseNotify(BaseNotify data, ref Dictionary<string, object> json)
		{
			json["Result"] = data.Result;
			json["ErrorCode"] = data.ErrorCode;
		}

		public static void Deserialize_BaseNotify(ref BaseNotify data, Dictionary<string, object> json)
		{
			if (json.ContainsKey("Result") && json["Result"] != null) { data.Result = Convert.ToBoolean(json["Result"]); }
			if (json.ContainsKey("ErrorCode") && json["ErrorCode"] != null) { data.ErrorCode = Convert.ToInt32(json["ErrorCode"]); }
		}
	}
}

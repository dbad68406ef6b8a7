// Stand-in for the maker's billing API library (ApiProtocol): every payment call answers FAILED, nothing is paid.
using System;
using System.Collections;

namespace ApiProtocol
{
	/// <summary>
	/// Each pay call's enumerator yields once, then calls back with a null notify; SetAppKey
	/// ignores its keys.
	/// </summary>
	public enum ApiResult { FAILED }

	public class ApiPayOrderRequest { }
	public class ApiPayOrderNotify { }
	public class ApiPayCancelRequest { }
	public class ApiPayCancelNotify { }
	public class ApiPayCompleteRequest { }
	public class ApiPayCompleteNotify { }
}

namespace ApiProtocol.Client
{
	public class ApiMessageHandler
	{
		public int HTTP_REQUEST_TIMEOUT;

		public void SetAppKey(string appId, string appKey) { }

		public IEnumerator ApiPayOrder(ApiPayOrderRequest request, Action<ApiResult, ApiPayOrderNotify> onComplete) { return Fail(onComplete); }
		public IEnumerator ApiPayCancel(ApiPayCancelRequest request, Action<ApiResult, ApiPayCancelNotify> onComplete) { return Fail(onComplete); }
		public IEnumerator ApiPayComplete(ApiPayCompleteRequest request, Action<ApiResult, ApiPayCompleteNotify> onComplete) { return Fail(onComplete); }

		static IEnumerator Fail<T>(Action<ApiResult, T> onComplete) where T : class
		{
			yield return null;
			onComplete(ApiResult.FAILED, null);
		}
	}
}

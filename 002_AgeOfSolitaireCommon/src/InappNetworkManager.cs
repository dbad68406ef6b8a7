/*
 * Wraps in-app payment calls: each method starts the matching coroutine on one shared
 * ApiMessageHandler and passes the caller's callback through to receive the result.
 */
using UnityEngine;
using ApiProtocol;
using ApiProtocol.Client;
using System;

public class InappNetworkManager : SingletonMonoBehaviour<InappNetworkManager>
{
	public const int HTTP_REQUEST_TIMEOUT = 45;

	public const string AppID = "YOUR_APP_ID";
	public const string AppKey = "YOUR_APP_KEY";

	ApiMessageHandler apiMessageHandler = new ApiMessageHandler();

	public void ApiPayOrder(ApiPayOrderRequest request, Action<ApiResult, ApiPayOrderNotify> onComplete)
	{
		// Coroutines run on this MonoBehaviour, so deactivating or destroying its GameObject stops
		// requests still in progress.
		StartCoroutine(apiMessageHandler.ApiPayOrder(request, onComplete));
	}
	public void ApiPayCancel(ApiPayCancelRequest request, Action<ApiResult, ApiPayCancelNotify> onComplete)
	{
		StartCoroutine(apiMessageHandler.ApiPayCancel(request, onComplete));
	}
	public void ApiPayComplete(ApiPayCompleteRequest request, Action<ApiResult, ApiPayCompleteNotify> onComplete)
	{
		StartCoroutine(apiMessageHandler.ApiPayComplete(request, onComplete));
	}

	/// <summary>
	/// This has to run before any payment call, because it sets the app credentials and the timeout
	/// the handler uses.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		apiMessageHandler.SetAppKey(AppID, AppKey);

		string serverUrlRelease = "http://api.game-studio.example/Protocol.aspx";
        apiMessageHandler.HTTP_REQUEST_TIMEOUT = HTTP_REQUEST_TIMEOUT;
	}
}

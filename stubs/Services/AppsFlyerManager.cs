// Stand-in for the game's AppsFlyer attribution wrapper (AppsFlyerManager): events are logged and kept in _events.
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerManager : SingletonMonoBehaviour<AppsFlyerManager>
{
	public readonly List<APPSFLYER_EVENT> _events = new List<APPSFLYER_EVENT>();

	public void AppFlyerInit() { Debug.Log("[AppsFlyer] init"); }

	public void SendEvent(APPSFLYER_EVENT ev)
	{
		_events.Add(ev);
		Debug.Log("[AppsFlyer] " + ev);
	}
}

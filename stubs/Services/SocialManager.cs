// Stand-in for the game's Google Play Games / Game Center wrapper (SocialManager): sign-in succeeds for one local
// user (env AOS_SOCIAL_ID); scores, achievements and board openings are logged and kept in _calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialManager : SingletonMonoBehaviour<SocialManager>
{
	public bool IsLogin { get; private set; }
	public string UserID { get; private set; }

	public readonly List<string> _calls = new List<string>();

	void Record(string call)
	{
		_calls.Add(call);
		Debug.Log("[Social] " + call);
	}

	public void SignIn(Action<bool> onResult)
	{
		string id = Environment.GetEnvironmentVariable("AOS_SOCIAL_ID");
		UserID = string.IsNullOrEmpty(id) ? "local_player" : id;
		IsLogin = true;
		Record("SignIn " + UserID);
		onResult(true);
	}

	public void ReportScore(int score, string leaderboardId) { Record("ReportScore " + leaderboardId + " " + score); }

	public void UnlockAchievement(int id, Action<bool> onResult)
	{
		Record("UnlockAchievement " + id);
		onResult(IsLogin);
	}

	public void UnlockAchievement(int id, int count, Action<bool> onResult)
	{
		Record("UnlockAchievement " + id + " " + count);
		onResult(IsLogin);
	}

	public void ShowLeaderBoard() { Record("ShowLeaderBoard"); }

	public void ShowAchivement() { Record("ShowAchivement"); }
}

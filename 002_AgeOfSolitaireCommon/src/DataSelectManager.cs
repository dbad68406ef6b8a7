/*
 * Shows a popup that compares the locally saved progress with the server's copy and lets the
 * player keep one of them. Open fills two label columns from two PlayData objects, each showing
 * age name and number, level out of nine, experience points and a winning-streak line, and keeps
 * the login notification for later. Choosing local data sets the preStat flag, saves, and
 * synchronizes, with a retry on failure. Choosing server data copies the stored notification into
 * the game state and, if an event update is pending, sends it before closing. Escape is blocked
 * while the popup is up.
 */
using AgeOfSolitaireCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DataSelectManager : SingletonMonoBehaviour<DataSelectManager>
{
	public GameObject _popup;
	public UILabel _localAge;
	public UILabel _localLevel;
	public UILabel _localExp;
	public UILabel _localWinningStreak;

	public UILabel _serverAge;
	public UILabel _serverLevel;
	public UILabel _serverExp;
	public UILabel _ServerWinningStreak;

	/// <summary>
	/// One builder is reused for every string in Open, cleared with Length = 0 before each label.
	/// </summary>
	private StringBuilder _sb = new StringBuilder();
	/// <summary>
	/// Rows from the age table, read only when the Firebase build data has no entry for the age.
	/// </summary>
	private List<Hashtable> _data; 
	/// <summary>
	/// Per-level point list from the Firebase build data, indexed by the clamped age level.
	/// </summary>
	private List<int> _levelPointData;

	/// <summary>
	/// Kept by Open so that ClickServerData can later copy the server state into the game; null
	/// until Open runs.
	/// </summary>
	private CLoginNotify _serverUserData;

	public FontChange[] _fontChangeObjects;

	protected override void Awake()
	{
		base.Awake();
	}

	public void Open(PlayData local, PlayData server, CLoginNotify data)
	{
		// Fonts are refreshed on every open, before any text is set.
		for (int i = 0; i < _fontChangeObjects.Length; i++)
		{
			_fontChangeObjects[i].Refresh();
		}
		// Escape stays blocked until a choice is made. ClickLocalData restores it in its network
		// callback, and ClickServerData restores it at once.
		GameManager.Instance.SetCanEsc(false);
		_serverUserData = data;
		_popup.SetActive(true);
		// The age's integer value is the key in both sources: first the Firebase build table,
		// otherwise a query on the age table with the same id.
		if (FireBaseDatabaseManager.Instance._buildLevelData.ContainsKey(local._ageKind.ToInt32()))
		{
			_levelPointData = FireBaseDatabaseManager.Instance._buildLevelData[local._ageKind.ToInt32()];
		}
		else
		{
			_data = GameData.Instance.GetGameData($"select * from age where id = '{local._ageKind.ToInt32()}'");
		}
		_sb.Length = 0;
		// Each known age maps to a message id for its display name, and the number in brackets is
		// the enum value plus one, so an age whose value is 2 shows as "(3)". An age kind with no
		// case leaves the builder empty and the label blank.
		switch (local._ageKind)
		{
			case AGE_KIND.STONE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(106), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.MIDDLE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(107), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.INDUSTRIAL_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(108), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.RELAXATION_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(109), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.HALLOWEEN_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(110), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.GLOBAL_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(111), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.CHRISTMAS_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(125), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.SPACE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(148), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.JAPAN_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(149), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.ICE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(171), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.USA_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(172), local._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.CHINA_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(173), local._ageKind.ToInt32() + 1);
				} break;
		}
		_localAge.text = _sb.ToString();

		_sb.Length = 0;
		// The level is clamped at zero and shown one-based out of nine inside color markup, so a
		// stored level of -1 or 0 both display as 1/9.
		_sb.AppendFormat("[FAFE02]{0}[-][898C29]/9[-]", Mathf.Max(local._ageLevel, 0) + 1);
		_localLevel.text = _sb.ToString();
		int length = 0;
		// The same clamp is used as the index into the level data, so a negative stored level
		// reads entry 0.
		int ageLevel = Mathf.Max(local._ageLevel, 0);
		if (_levelPointData != null)
		{
			length = _levelPointData[ageLevel];
		}
		else
		{
			_sb.Length = 0;
			_sb.Append("point");
			// The database row is a Hashtable, and its "point" value is converted to an int
			// through its string form.
			length = Convert.ToInt32(_data[ageLevel][_sb.ToString()].ToString());
		}
		_sb.Length = 0;
		// Points are shown with thousands grouping and no decimals, so 12345 becomes "12,345".
		_sb.AppendFormat("{0:#,##0}", local._ageLevelAddedPoint);
		_localExp.text = _sb.ToString();

		_sb.Length = 0;
		// Message 80 serves as the format string, with the streak count as argument 0.
		_sb.AppendFormat(MessageManager.Instance.GetMessage(80), local._winningStreakPoint);
		_localWinningStreak.text = _sb.ToString();


		// The server column repeats the same lookup for the server's age and overwrites the fields
		// set for the local column.
		if (FireBaseDatabaseManager.Instance._buildLevelData.ContainsKey(server._ageKind.ToInt32()))
		{
			_levelPointData = FireBaseDatabaseManager.Instance._buildLevelData[server._ageKind.ToInt32()];
		}
		else
		{
			_data = GameData.Instance.GetGameData($"select * from age where id = '{server._ageKind.ToInt32()}'");
		}
		_sb.Length = 0;
		switch (server._ageKind)
		{
			case AGE_KIND.STONE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(106), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.MIDDLE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(107), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.INDUSTRIAL_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(108), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.RELAXATION_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(109), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.HALLOWEEN_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(110), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.GLOBAL_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(111), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.CHRISTMAS_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(125), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.SPACE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(148), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.JAPAN_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(149), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.ICE_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(171), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.USA_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(172), server._ageKind.ToInt32() + 1);
				} break;
			case AGE_KIND.CHINA_AGE:
				{
					_sb.AppendFormat("{0} ({1})", MessageManager.Instance.GetMessage(173), server._ageKind.ToInt32() + 1);
				} break;
		}
		_serverAge.text = _sb.ToString();

		_sb.Length = 0;
		_sb.AppendFormat("[FAFE02]{0}[-][898C29]/9[-]", Mathf.Max(server._ageLevel, 0) + 1);
		_serverLevel.text = _sb.ToString();
		length = 0;
		ageLevel = Mathf.Max(server._ageLevel, 0);
		if (_levelPointData != null)
		{
			length = _levelPointData[ageLevel];
		}
		else
		{
			_sb.Length = 0;
			_sb.Append("point");
			length = Convert.ToInt32(_data[ageLevel][_sb.ToString()].ToString());
		}
		_sb.Length = 0;
		_sb.AppendFormat("{0:#,##0}", server._ageLevelAddedPoint);
		_serverExp.text = _sb.ToString();

		_sb.Length = 0;
		_sb.AppendFormat(MessageManager.Instance.GetMessage(80), server._winningStreakPoint);
		_ServerWinningStreak.text = _sb.ToString();
	}

	private void ClickLocalData(string param)
	{
		// The flag is set and play info saved before syncing, so the saved state already holds the
		// flag when synchronization starts.
		GameManager.Instance._playData.SetPreStatFacebookLogin(true);
		GameManager.Instance.SavePlayInfo();
		// The popup closes only on success. On failure it stays open and an error popup appears:
		// retry reruns this whole method, including the save, and the other button does nothing.
		NetworkManager.Instance.Synchronization((result, value) =>
		{
			GameManager.Instance.SetCanEsc(true);

			if (result)
			{
				_popup.SetActive(false);
				// The choice is reported to whichever of the Title or Stage scenes is active; in
				// any other scene no manager is told.
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Title"))
				{
					TitleManager.Instance.SetSelectData(SELECT_DATA.LOCAL);				
				}

				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Stage"))
				{
					UIConfig.Instance.SetSelectData(SELECT_DATA.LOCAL);
				}

			}
			else
			{
				MessagePopupManager.Instance.PopupMessage(
					MessageManager.Instance.GetMessage(44),
					MessageManager.Instance.GetErrorMessage(value.ErrorCode),
					BUTTON_KIND.CONFIRM_RETRY,
					null,
					(no) =>
					{

					},
					null,
					(retry) =>
					{
						ClickLocalData(string.Empty);
					});
			}
		});
	}

	/// <summary>
	/// Sends the pending event-stage update after server data was chosen. Success and dismissing
	/// the error popup both clear the pending flag, close the popup and report the server choice,
	/// so the choice goes through even when the update fails; retry calls this method again.
	/// </summary>
	private void UpdateEvent()
	{
		NetworkManager.Instance.UpdateEventStage((result, value) =>
		{
			if (result)
			{
				GameManager.Instance._isUpdateEvent = false;
				_popup.SetActive(false);
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Title"))
				{
					TitleManager.Instance.SetSelectData(SELECT_DATA.SERVER);
				}

				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Stage"))
				{
					UIConfig.Instance.SetSelectData(SELECT_DATA.SERVER);
				}
			}
			else
			{
				MessagePopupManager.Instance.PopupMessage(
					MessageManager.Instance.GetMessage(44),
					MessageManager.Instance.GetErrorMessage(value.ErrorCode),
					BUTTON_KIND.CONFIRM_RETRY,
					null,
					(no) =>
					{
						GameManager.Instance._isUpdateEvent = false;
						_popup.SetActive(false);
						if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Title"))
						{
							TitleManager.Instance.SetSelectData(SELECT_DATA.SERVER);
						}

						if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Stage"))
						{
							UIConfig.Instance.SetSelectData(SELECT_DATA.SERVER);
						}
					},
					null,
					(retry) =>
					{
						UpdateEvent();
					});
			}
		});
	}

	private void ClickServerData(string param)
	{
		GameManager.Instance._playData.SetPreStatFacebookLogin(true);
		GameManager.Instance.SavePlayInfo();
		// Copies the notification kept by Open into the game state before the pending-event check,
		// so it is applied whether or not the update below succeeds.
		GameManager.Instance.SetServer2Local(_serverUserData);
		GameManager.Instance.SetCanEsc(true);

		// With an event update pending, the popup stays open until UpdateEvent finishes; otherwise
		// it closes at once.
		if (GameManager.Instance._isUpdateEvent)
		{
			UpdateEvent();
		}
		else
		{
			_popup.SetActive(false);
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Title"))
			{
				TitleManager.Instance.SetSelectData(SELECT_DATA.SERVER);
			}

			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Stage"))
			{
				UIConfig.Instance.SetSelectData(SELECT_DATA.SERVER);
			}
		}

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}

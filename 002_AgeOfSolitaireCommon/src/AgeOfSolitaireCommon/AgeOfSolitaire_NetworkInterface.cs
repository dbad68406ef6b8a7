/*
 * Maps a fixed set of game command names to typed messages in both directions for the client side
 * of the web protocol. Incoming server notifications reach the notify handler's Response as a
 * command string plus an already parsed JSON dictionary. The switch picks the matching notify
 * type, fills it through the generated JsonConvert helpers, and passes it to the delegate field of
 * the same name. Outgoing calls go through the request handler, whose methods turn a request
 * object into a dictionary and hand it to the base class under the command name. Both classes use
 * the same sixteen command strings, so a new command needs a case, a delegate type, a field and a
 * request method in step.
 */
namespace AgeOfSolitaireCommon
{
	/// <summary>
	/// Receives server notifications; callers subscribe through the public delegate fields below,
	/// one per command.
	/// </summary>
	public class AgeOfSolitaireServer_NotifyHandler : WebProtocol.Client.BaseNotifyHandler
	{
		/// <summary>
		/// Each field is a plain public delegate, not an event. Assigning with = drops any earlier
		/// subscriber, += chains several, and a null field makes Response report that command as
		/// unhandled.
		/// </summary>
		public EventHandler_CheckUserType OnCheckUserType;
		public EventHandler_DailyMission OnDailyMission;
		public EventHandler_DailyMissionLoad OnDailyMissionLoad;
		public EventHandler_EndGame OnEndGame;
		public EventHandler_Login OnLogin;
		public EventHandler_Migration OnMigration;
		public EventHandler_OffsetItem OnOffsetItem;
		public EventHandler_PublicData OnPublicData;
		public EventHandler_PublicInfo OnPublicInfo;
		public EventHandler_RecvReward OnRecvReward;
		public EventHandler_StartGame OnStartGame;
		public EventHandler_Synchronization OnSynchronization;
		public EventHandler_UpdateAge OnUpdateAge;
		public EventHandler_UpdateEventStage OnUpdateEventStage;
		public EventHandler_UpdateExtra OnUpdateExtra;
		public EventHandler_UpdateItem OnUpdateItem;

		/// <summary>
		/// Returns true only when the command is one of the known names and its delegate field is
		/// non-null at the moment of dispatch; an unknown command or a missing subscriber returns
		/// false. The payload is deserialized before the subscriber check, so a notification with
		/// no listener is still parsed and then dropped. Handlers run synchronously inside this
		/// call, so an exception from one leaves Response and skips any later handler chained on
		/// the same delegate.
		/// </summary>
		public override bool Response(string command, System.Collections.Generic.Dictionary<string, object> json)
		{
			switch (command)
			{
				case "CheckUserType":
				{
					// A fresh notify object is built for every message and passed by ref so the
					// generated deserializer fills it in place; the subscriber receives this new
					// instance.
					var result = new CCheckUserTypeNotify();
					JsonConvert.Deserialize_CCheckUserTypeNotify(ref result, json);

					if (OnCheckUserType != null)
					{
						OnCheckUserType(result);
					}
					else return false;
				}break;
				case "DailyMission":
				{
					// DailyMission has no payload type of its own and is delivered as NoneNotify,
					// even though its request carries a DailyMissionRequest.
					var result = new NoneNotify();
					JsonConvert.Deserialize_NoneNotify(ref result, json);

					if (OnDailyMission != null)
					{
						OnDailyMission(result);
					}
					else return false;
				}break;
				case "DailyMissionLoad":
				{
					var result = new DailyMissionNotify();
					JsonConvert.Deserialize_DailyMissionNotify(ref result, json);

					if (OnDailyMissionLoad != null)
					{
						OnDailyMissionLoad(result);
					}
					else return false;
				}break;
				case "EndGame":
				{
					var result = new CEndGameNotify();
					JsonConvert.Deserialize_CEndGameNotify(ref result, json);

					if (OnEndGame != null)
					{
						OnEndGame(result);
					}
					else return false;
				}break;
				case "Login":
				{
					var result = new CLoginNotify();
					JsonConvert.Deserialize_CLoginNotify(ref result, json);

					if (OnLogin != null)
					{
						OnLogin(result);
					}
					else return false;
				}break;
				case "Migration":
				{
					var result = new CMigrationNotify();
					JsonConvert.Deserialize_CMigrationNotify(ref result, json);

					if (OnMigration != null)
					{
						OnMigration(result);
					}
					else return false;
				}break;
				case "OffsetItem":
				{
					var result = new COffsetItemNotify();
					JsonConvert.Deserialize_COffsetItemNotify(ref result, json);

					if (OnOffsetItem != null)
					{
						OnOffsetItem(result);
					}
					else return false;
				}break;
				case "PublicData":
				{
					var result = new CPublicDataNotify();
					JsonConvert.Deserialize_CPublicDataNotify(ref result, json);

					if (OnPublicData != null)
					{
						OnPublicData(result);
					}
					else return false;
				}break;
				case "PublicInfo":
				{
					var result = new CPublicInfoNotify();
					JsonConvert.Deserialize_CPublicInfoNotify(ref result, json);

					if (OnPublicInfo != null)
					{
						OnPublicInfo(result);
					}
					else return false;
				}break;
				case "RecvReward":
				{
					var result = new CRecvRewardNotify();
					JsonConvert.Deserialize_CRecvRewardNotify(ref result, json);

					if (OnRecvReward != null)
					{
						OnRecvReward(result);
					}
					else return false;
				}break;
				case "StartGame":
				{
					var result = new CStartGameNotify();
					JsonConvert.Deserialize_CStartGameNotify(ref result, json);

					if (OnStartGame != null)
					{
						OnStartGame(result);
					}
					else return false;
				}break;
				// Like DailyMission, this notification is read as NoneNotify, while the matching
				// request sends a CSynchronizationRequest.
				case "Synchronization":
				{
					var result = new NoneNotify();
					JsonConvert.Deserialize_NoneNotify(ref result, json);

					if (OnSynchronization != null)
					{
						OnSynchronization(result);
					}
					else return false;
				}break;
				case "UpdateAge":
				{
					var result = new CUpdateAgeNotify();
					JsonConvert.Deserialize_CUpdateAgeNotify(ref result, json);

					if (OnUpdateAge != null)
					{
						OnUpdateAge(result);
					}
					else return false;
				}break;
				case "UpdateEventStage":
				{
					var result = new CUpdateEventStageNotify();
					JsonConvert.Deserialize_CUpdateEventStageNotify(ref result, json);

					if (OnUpdateEventStage != null)
					{
						OnUpdateEventStage(result);
					}
					else return false;
				}break;
				case "UpdateExtra":
				{
					var result = new CUpdateExtraNotify();
					JsonConvert.Deserialize_CUpdateExtraNotify(ref result, json);

					if (OnUpdateExtra != null)
					{
						OnUpdateExtra(result);
					}
					else return false;
				}break;
				case "UpdateItem":
				{
					var result = new CUpdateItemNotify();
					JsonConvert.Deserialize_CUpdateItemNotify(ref result, json);

					if (OnUpdateItem != null)
					{
						OnUpdateItem(result);
					}
					else return false;
				}break;
				// Unrecognized command names end here without anything being deserialized.
				default: return false;
			}

			// Reached only after a case both matched the command and found a subscriber.
			return true;
		}

		/// <summary>
		/// There is one delegate type per command, so each subscriber is typed to exactly the
		/// notify class its case builds. DailyMission and Synchronization share the NoneNotify
		/// signature but remain separate types, so their fields do not take each other's delegate
		/// instances.
		/// </summary>
		public delegate void EventHandler_CheckUserType(CCheckUserTypeNotify notify);
		public delegate void EventHandler_DailyMission(NoneNotify notify);
		public delegate void EventHandler_DailyMissionLoad(DailyMissionNotify notify);
		public delegate void EventHandler_EndGame(CEndGameNotify notify);
		public delegate void EventHandler_Login(CLoginNotify notify);
		public delegate void EventHandler_Migration(CMigrationNotify notify);
		public delegate void EventHandler_OffsetItem(COffsetItemNotify notify);
		public delegate void EventHandler_PublicData(CPublicDataNotify notify);
		public delegate void EventHandler_PublicInfo(CPublicInfoNotify notify);
		public delegate void EventHandler_RecvReward(CRecvRewardNotify notify);
		public delegate void EventHandler_StartGame(CStartGameNotify notify);
		public delegate void EventHandler_Synchronization(NoneNotify notify);
		public delegate void EventHandler_UpdateAge(CUpdateAgeNotify notify);
		public delegate void EventHandler_UpdateEventStage(CUpdateEventStageNotify notify);
		public delegate void EventHandler_UpdateExtra(CUpdateExtraNotify notify);
		public delegate void EventHandler_UpdateItem(CUpdateItemNotify notify);
	}


	/// <summary>
	/// Sends client calls. Each public method converts its request into a new dictionary and passes
	/// it to the base class's _AddReqeust under a fixed command name, returning nothing to the
	/// caller.
	/// </summary>
	public class AgeOfSolitaireServer_RequestHandler : WebProtocol.Client.BaseRequestHandler
	{
		public void CheckUserType(CCheckUserTypeRequest reqeust)
		{
			// A new dictionary per call keeps one request's fields out of another; the serializer
			// writes into it by ref.
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CCheckUserTypeRequest(reqeust, ref json);

			// The command name is the only routing key passed along with the fields, and nothing
			// here checks it.
			_AddReqeust("CheckUserType", json);
		}


		public void DailyMission(DailyMissionRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_DailyMissionRequest(reqeust, ref json);

			_AddReqeust("DailyMission", json);
		}


		/// <summary>
		/// DailyMissionLoad sends only a NoneRequest, while its notification carries a full
		/// DailyMissionNotify.
		/// </summary>
		public void DailyMissionLoad(NoneRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_NoneRequest(reqeust, ref json);

			_AddReqeust("DailyMissionLoad", json);
		}


		public void EndGame(CEndGameRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CEndGameRequest(reqeust, ref json);

			_AddReqeust("EndGame", json);
		}


		public void Login(CLoginRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CLoginRequest(reqeust, ref json);

			_AddReqeust("Login", json);
		}


		public void Migration(CMigrationRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CMigrationRequest(reqeust, ref json);

			_AddReqeust("Migration", json);
		}


		public void OffsetItem(COffsetItemRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_COffsetItemRequest(reqeust, ref json);

			_AddReqeust("OffsetItem", json);
		}


		public void PublicData(CPublicDataRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CPublicDataRequest(reqeust, ref json);

			_AddReqeust("PublicData", json);
		}


		public void PublicInfo(CPublicInfoRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CPublicInfoRequest(reqeust, ref json);

			_AddReqeust("PublicInfo", json);
		}


		public void RecvReward(CRecvRewardRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CRecvRewardRequest(reqeust, ref json);

			_AddReqeust("RecvReward", json);
		}


		/// <summary>
		/// StartGame likewise sends only a NoneRequest; its notification type is the richer
		/// CStartGameNotify.
		/// </summary>
		public void StartGame(NoneRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_NoneRequest(reqeust, ref json);

			_AddReqeust("StartGame", json);
		}


		public void Synchronization(CSynchronizationRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CSynchronizationRequest(reqeust, ref json);

			_AddReqeust("Synchronization", json);
		}


		public void UpdateAge(CUpdateAgeRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CUpdateAgeRequest(reqeust, ref json);

			_AddReqeust("UpdateAge", json);
		}


		public void UpdateEventStage(CUpdateEventStageRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CUpdateEventStageRequest(reqeust, ref json);

			_AddReqeust("UpdateEventStage", json);
		}


		public void UpdateExtra(CUpdateExtraRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CUpdateExtraRequest(reqeust, ref json);

			_AddReqeust("UpdateExtra", json);
		}


		public void UpdateItem(CUpdateItemRequest reqeust)
		{
			var json = new System.Collections.Generic.Dictionary<string, object>();
			JsonConvert.Serialize_CUpdateItemRequest(reqeust, ref json);

			_AddReqeust("UpdateItem", json);
		}
	}
}

// Stand-in for the game's server (HandlingMsg.aspx): answers the commands the client sends (CheckUserType, Migration,
// Login, Synchronization) over HTTP on 127.0.0.1, keeping one profile per user id in memory and, when a data file is
// given, in that JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AgeOfSolitaireCommon;
using Newtonsoft.Json.Linq;
using WebProtocol.Client;
using Json = AgeOfSolitaireCommon.JsonConvert;

namespace AgeOfSolitaireServerStandIn
{
	public class GameServer
	{
		/// <summary>Stored profiles by user id (UID), kept in the shape Login answers with.</summary>
		public readonly Dictionary<string, CLoginNotify> Profiles = new Dictionary<string, CLoginNotify>();
		/// <summary>Every request received, in order (lock it to read while the server runs).</summary>
		public readonly List<(string Command, Dictionary<string, object> Request)> Received = new List<(string, Dictionary<string, object>)>();

		private delegate void Reader<T>(ref T data, Dictionary<string, object> json);
		private delegate void Writer<T>(T data, ref Dictionary<string, object> json);

		private readonly string _dataFile;
		private HttpListener _listener;

		public GameServer(string dataFile = null)
		{
			_dataFile = dataFile;
			if (_dataFile != null && File.Exists(_dataFile))
				Profiles = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, CLoginNotify>>(File.ReadAllText(_dataFile));
		}

		public string Start(int port = 0)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			_listener = new HttpListener();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			var listener = _listener;
			new Thread(() => Serve(listener)) { IsBackground = true }.Start();
			return "http://127.0.0.1:" + port + "/HandlingMsg.aspx";
		}

		public void Stop()
		{
			if (_listener == null) return;
			_listener.Close();
			_listener = null;
		}

		private void Serve(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; } // closed by Stop
				try
				{
					string body;
					using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
					JObject packet = JObject.Parse(body);
					string command = (string)packet["Command"];
					var request = (Dictionary<string, object>)BaseWebClient.ToPlain(packet["Data"]);
					lock (Received) Received.Add((command, request));
					var reply = new JObject { ["Command"] = command, ["Data"] = JObject.FromObject(Answer(command, request)) };
					byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None));
					ctx.Response.ContentType = "application/json";
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception)
				{
					ctx.Response.StatusCode = 500;
				}
				ctx.Response.Close();
			}
		}

		private static T Read<T>(Dictionary<string, object> json, Reader<T> reader) where T : new()
		{
			T data = new T();
			reader(ref data, json);
			return data;
		}

		private static Dictionary<string, object> Write<T>(T data, Writer<T> writer)
		{
			var json = new Dictionary<string, object>();
			writer(data, ref json);
			return json;
		}

		private CLoginNotify Find(string uid)
		{
			CLoginNotify profile;
			return uid != null && Profiles.TryGetValue(uid, out profile) ? profile : null;
		}

		private CLoginNotify FindPid(long pid)
		{
			return pid > 0 ? Profiles.Values.FirstOrDefault(p => p.i64PID == pid) : null;
		}

		private static T Fail<T>(T notify, eErrorCode code) where T : WebProtocol.Common.BaseNotify
		{
			notify.Result = false;
			notify.ErrorCode = (int)code;
			return notify;
		}

		// Keeps what was sent; a record left out keeps its stored value.
		private static void Store(CLoginNotify p, CExtraInfo extra, CAgeInfo age, CItemInfo item, CPlayInfo play,
			string dailyReward, string freeCoin, string shareCoin, CDailyMissionInfo mission, CEventStageInfo eventStage)
		{
			p.cExtraInfo = extra ?? p.cExtraInfo;
			p.cAgeInfo = age ?? p.cAgeInfo;
			p.cItemInfo = item ?? p.cItemInfo;
			p.cPlayInfo = play ?? p.cPlayInfo;
			p.strDailyRewardDate = dailyReward ?? p.strDailyRewardDate;
			p.strFreeCoinTimeDate = freeCoin ?? p.strFreeCoinTimeDate;
			p.strShareCoinTimeDate = shareCoin ?? p.strShareCoinTimeDate;
			p.cDailyMissionInfo = mission ?? p.cDailyMissionInfo;
			p.eventStageInfo = eventStage ?? p.eventStageInfo;
		}

		private Dictionary<string, object> Answer(string command, Dictionary<string, object> json)
		{
			Dictionary<string, object> reply;
			switch (command)
			{
				case "CheckUserType":
				{
					CLoginNotify p = Find(Read<CCheckUserTypeRequest>(json, Json.Deserialize_CCheckUserTypeRequest).strUID);
					reply = Write(new CCheckUserTypeNotify { i64PID = p != null ? p.i64PID : 0,
						eUserType = p != null ? EUSER_TYPE.eUserType_Existing : EUSER_TYPE.eUserType_New }, Json.Serialize_CCheckUserTypeNotify);
				} break;
				case "Migration":
				{
					var req = Read<CMigrationRequest>(json, Json.Deserialize_CMigrationRequest);
					if (req.strUID == null) { reply = Write(Fail(new CMigrationNotify(), eErrorCode.eErrorCode_NotExistsUser), Json.Serialize_CMigrationNotify); break; }
					CLoginNotify p = Find(req.strUID);
					if (p == null)
						Profiles[req.strUID] = p = new CLoginNotify { i64PID = Profiles.Count == 0 ? 1 : Profiles.Values.Max(x => x.i64PID) + 1 };
					p.strNickName = req.strName;
					Store(p, req.cExtraInfo, req.cAgeInfo, req.cItemInfo, req.cPlayInfo, req.strDailyRewardTime, req.strFreeCoinTime,
						req.strShareCoinTime, req.cDailyMissionInfo, req.eventStageInfo);
					reply = Write(new CMigrationNotify { i64PID = p.i64PID }, Json.Serialize_CMigrationNotify);
				} break;
				case "Login":
				{
					var req = Read<CLoginRequest>(json, Json.Deserialize_CLoginRequest);
					CLoginNotify p = Find(req.strUID);
					if (p == null || p.i64PID != req.i64PID) { reply = Write(Fail(new CLoginNotify(), eErrorCode.eErrorCode_NotExistsUser), Json.Serialize_CLoginNotify); break; }
					reply = Write(p, Json.Serialize_CLoginNotify);
				} break;
				case "Synchronization":
				{
					var req = Read<CSynchronizationRequest>(json, Json.Deserialize_CSynchronizationRequest);
					CLoginNotify p = FindPid(req.i64PID);
					if (p == null) { reply = Write(Fail(new NoneNotify(), eErrorCode.eErrorCode_NotExistsUser), Json.Serialize_NoneNotify); break; }
					Store(p, req.cExtraInfo, req.cAgeInfo, req.cItemInfo, req.cPlayInfo, req.strDailyRewardTime, req.strFreeCoinTime,
						req.strShareCoinTime, req.cDailyMissionInfo, req.eventStageInfo);
					reply = Write(new NoneNotify(), Json.Serialize_NoneNotify);
				} break;
				default:
					reply = Write(Fail(new NoneNotify(), eErrorCode.eErrorCode_Unknown), Json.Serialize_NoneNotify);
					break;
			}
			if (_dataFile != null)
				File.WriteAllText(_dataFile, Newtonsoft.Json.JsonConvert.SerializeObject(Profiles, Newtonsoft.Json.Formatting.Indented));
			return reply;
		}
	}
}

// Stand-in for the maker's WebProtocol.Client library (not served by any registry). A request handler queues
// each command with its payload on its client; the client POSTs {"Command": name, "Data": payload} as JSON to the
// URL given by SetUrl, and Update() hands each reply ({"Command": name, "Data": payload}) to the notify handler
// on the calling thread. The game server stand-in (stubs/Server/GameServer.cs) reads and writes the same format.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace WebProtocol.Client
{
	public class RequestInfo
	{
		public string Url;
		public string JsonData;
	}

	public abstract class BaseRequestHandler
	{
		internal BaseWebClient _client;

		protected void _AddReqeust(string command, Dictionary<string, object> json)
		{
			_client.Send(command, json);
		}
	}

	public abstract class BaseNotifyHandler
	{
		public abstract bool Response(string command, Dictionary<string, object> json);
	}

	public abstract class BaseWebClient
	{
		private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		protected BaseRequestHandler requestHandler;
		protected BaseNotifyHandler notifyHandler;

		private string _url;
		private readonly ConcurrentQueue<Action> _replies = new ConcurrentQueue<Action>();

		protected BaseWebClient(BaseRequestHandler requestHandler, BaseNotifyHandler notifyHandler)
		{
			this.requestHandler = requestHandler;
			this.notifyHandler = notifyHandler;
			requestHandler._client = this;
		}

		protected void SetUrl(string url)
		{
			_url = url;
		}

		protected abstract void OnBeforeRequest(string commandName, string jsonData);
		protected abstract void OnBeforeRespone(string commandName, string jsonData);
		protected abstract void OnException(Exception ex);
		protected abstract void OnNotFoundCommand(string command);
		protected abstract void OnProtocolLog(string format, params object[] args);
		protected abstract void OnRequestTimeOut(Exception ex, RequestInfo requestInfo);

		internal void Send(string command, Dictionary<string, object> json)
		{
			var info = new RequestInfo { Url = _url };
			info.JsonData = new JObject { ["Command"] = command, ["Data"] = JObject.FromObject(json) }.ToString(Newtonsoft.Json.Formatting.None);
			OnBeforeRequest(command, info.JsonData);
			OnProtocolLog("request {0} {1}", command, _url);
			Task.Run(async () =>
			{
				try
				{
					var reply = await _http.PostAsync(info.Url, new StringContent(info.JsonData, Encoding.UTF8, "application/json"));
					reply.EnsureSuccessStatusCode();
					string text = await reply.Content.ReadAsStringAsync();
					_replies.Enqueue(() => Dispatch(text));
				}
				catch (TaskCanceledException ex)
				{
					_replies.Enqueue(() => OnRequestTimeOut(ex, info));
				}
				catch (Exception ex)
				{
					_replies.Enqueue(() => OnException(ex));
				}
			});
		}

		private void Dispatch(string text)
		{
			JObject packet = JObject.Parse(text);
			string command = (string)packet["Command"];
			OnBeforeRespone(command, text);
			var json = (Dictionary<string, object>)ToPlain(packet["Data"]);
			if (notifyHandler.Response(command, json) == false)
			{
				OnNotFoundCommand(command);
			}
		}

		/// <summary>The shape the generated deserialisers read: objects as Dictionary, arrays as List, whole
		/// numbers as boxed Int32 where they fit (enum fields are unboxed from Int32), else Int64.</summary>
		public static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in (JObject)token) { dict[p.Key] = ToPlain(p.Value); }
					return dict;
				case JTokenType.Array:
					var list = new List<object>();
					foreach (var t in (JArray)token) { list.Add(ToPlain(t)); }
					return list;
				case JTokenType.Integer:
					long l = (long)token;
					return (l >= int.MinValue && l <= int.MaxValue) ? (object)(int)l : l;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}

		/// <summary>Hands the replies that have arrived to the notify handler, on the caller's thread.</summary>
		public virtual void Update()
		{
			Action reply;
			while (_replies.TryDequeue(out reply))
			{
				try { reply(); }
				catch (Exception ex) { OnException(ex); }
			}
		}
	}
}

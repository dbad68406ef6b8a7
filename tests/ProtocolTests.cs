/*
 * Checks the generated protocol code in two steps. A login request is serialised to a dictionary
 * and read back field by field. A notify is serialised, then passed through JObject and
 * BaseWebClient.ToPlain to get the plain dictionary a received reply has. It is then handed to the
 * notify handler. The assembly attribute runs tests one at a time, because the test files share
 * singleton instances and process environment variables.
 */
using System.Collections.Generic;
using AgeOfSolitaireCommon;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProtocolTests
{
	[Fact]
	public void RequestRoundTripsAndRepliesRouteToTheirHandler()
	{
		var request = new CLoginRequest { strUID = "1000001", i64PID = 7, eStoreType = ESTORE_TYPE.eStoreType_Android, strLanguageCode = "en", strLocalTime = "2026-12-14 10:00:00" };
		var json = new Dictionary<string, object>();
		JsonConvert.Serialize_CLoginRequest(request, ref json);
		var back = new CLoginRequest();
		JsonConvert.Deserialize_CLoginRequest(ref back, json);
		Assert.Equal(request.strUID, back.strUID);
		Assert.Equal(request.i64PID, back.i64PID);
		Assert.Equal(request.eStoreType, back.eStoreType);
		Assert.Equal(request.strLocalTime, back.strLocalTime);

		// A reply travels as JSON and is read back into the shape the generated deserialisers expect.
		var notify = new CCheckUserTypeNotify { eUserType = EUSER_TYPE.eUserType_Existing, i64PID = 42 };
		var reply = new Dictionary<string, object>();
		JsonConvert.Serialize_CCheckUserTypeNotify(notify, ref reply);
		var wire = (Dictionary<string, object>)WebProtocol.Client.BaseWebClient.ToPlain(Newtonsoft.Json.Linq.JObject.FromObject(reply));

		var handler = new AgeOfSolitaireServer_NotifyHandler();
		// No OnCheckUserType callback is set yet, so Response returns false even for a known
		// command.
		Assert.False(handler.Response("CheckUserType", wire));
		CCheckUserTypeNotify got = null;
		handler.OnCheckUserType = n => got = n;
		// With the callback assigned, the same wire dictionary is routed to it and Response
		// returns true.
		Assert.True(handler.Response("CheckUserType", wire));
		Assert.Equal(EUSER_TYPE.eUserType_Existing, got.eUserType);
		Assert.Equal(42, got.i64PID);
		Assert.True(got.Result);
		// An unknown command name returns false while a callback is set.
		Assert.False(handler.Response("NoSuchCommand", wire));
	}
}

// Stand-in for the Firebase Unity SDK (app, editor URL, Realtime Database): the database is the local JSON file
// named by env AOS_FIREBASE_FILE, read at each query; without it every read answers an empty snapshot.
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
		public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
		public static Task FixDependenciesAsync() { return Task.CompletedTask; }
	}
}

namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		/// <summary>
		/// The URL is ignored in this stub; in the Firebase SDK, SetEditorDatabaseUrl sets the
		/// database URL that the editor connects to.
		/// </summary>
		public static void SetEditorDatabaseUrl(FirebaseApp app, string databaseUrl) { }
	}
}

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
		public DatabaseReference RootReference { get { return new DatabaseReference(""); } }
	}

	public class DatabaseReference
	{
		readonly string _path;
		internal DatabaseReference(string path) { _path = path; }

		public DatabaseReference Child(string pathString) { return new DatabaseReference(_path + "/" + pathString); }

		public Task<DataSnapshot> GetValueAsync()
		{
			string file = Environment.GetEnvironmentVariable("AOS_FIREBASE_FILE");
			JToken root = string.IsNullOrEmpty(file) || !File.Exists(file) ? null : JsonConvert.DeserializeObject<JToken>(File.ReadAllText(file), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
			return Task.FromResult(new DataSnapshot(root).Child(_path));
		}
	}

	public class DataSnapshot
	{
		readonly JToken _token;
		internal DataSnapshot(JToken token) { _token = token; }

		public bool Exists { get { return _token != null && _token.Type != JTokenType.Null; } }
		/// <summary>
		/// An object comes back as a JObject here, whereas the Firebase SDK gives a
		/// Dictionary&lt;string, object&gt;.
		/// </summary>
		public object Value { get { return !Exists ? null : _token is JValue v ? v.Value : _token; } }

		public DataSnapshot Child(string path)
		{
			JToken t = _token;
			foreach (string key in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				t = (t as JObject)?[key];
			return new DataSnapshot(t);
		}

		public string GetRawJsonValue() { return Exists ? _token.ToString(Formatting.None) : null; }
	}
}

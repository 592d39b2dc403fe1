// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the signed-in user comes from a JSON file
// (FB.UserFile, else env FB_USER_FILE, else stubs/Facebook/user.json found upward from the program);
// no file means the sign-in fails. FB.API answers the game's one "me" query from it in the Graph API's shape.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET }

	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }

	class Result : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
	}

	public static class FB
	{
		public static string UserFile;
		public static int GraphFailures;	// the next this many graph queries fail, as when offline (set by tests)
		static JsonData user;

		public static bool IsLoggedIn { get { return user != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			string path = UserFile ?? Environment.GetEnvironmentVariable("FB_USER_FILE") ?? FindUserFile();
			Result r = new Result();
			if (path != null && File.Exists(path))
			{
				user = JsonMapper.ToObject(File.ReadAllText(path));
				JsonData login = new JsonData();
				login["user_id"] = user["id"];
				r.RawResult = login.ToJson();
			}
			else
			{
				user = null;
				r.Error = "Login failed: no user file (" + path + ")";
			}
			if (callback != null) callback(r);
		}

		// The game sends one query, once signed in: "/me?fields=id,name,email,friends.limit(400).fields(id,name)".
		// The friends come as an edge: { "data": [first 400, id and name], "summary": { "total_count": n } };
		// a field the user file lacks (a declined permission) is left out, as the graph does.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			if (GraphFailures > 0)
			{
				GraphFailures--;
				if (callback != null) callback(new Result { Error = "Graph request failed: offline" });
				return;
			}
			JsonData me = new JsonData();
			foreach (string f in new[] { "id", "name", "email" }) if (user.ContainsKey(f)) me[f] = user[f];
			if (user.ContainsKey("friends"))
			{
				JsonData friends = user["friends"], data = new JsonData(), summary = new JsonData();
				data.SetJsonType(JsonType.Array);
				for (int i = 0; i < Math.Min(400, friends.Count); i++)
				{
					JsonData friend = new JsonData();
					friend["id"] = friends[i]["id"];
					friend["name"] = friends[i]["name"];
					data.Add(friend);
				}
				summary["total_count"] = friends.Count;
				me["friends"] = new JsonData();
				me["friends"]["data"] = data;
				me["friends"]["summary"] = summary;
			}
			if (callback != null) callback(new Result { RawResult = me.ToJson() });
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
			IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
			FacebookDelegate<IAppRequestResult> callback = null)
		{
			Result r = new Result();
			if (user == null) r.Error = "Not logged in";
			else
			{
				JsonData ids = new JsonData();
				ids.SetJsonType(JsonType.Array);
				JsonData friends = user["friends"];
				foreach (string id in to ?? Enumerable.Range(0, friends.Count).Select(i => friends[i]["id"].ToString())) ids.Add(id);
				Debug.Log("FB app request \"" + message + "\" to " + ids.ToJson());
				JsonData answer = new JsonData();
				answer["to"] = ids;
				r.RawResult = answer.ToJson();
			}
			if (callback != null) callback(r);
		}

		static string FindUserFile()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "stubs", "Facebook", "user.json");
				if (File.Exists(p)) return p;
			}
			return null;
		}
	}
}

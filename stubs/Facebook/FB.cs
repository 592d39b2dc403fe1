// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the signed-in user comes from a JSON file
// (FB.UserFile, else env FB_USER_FILE, else stubs/Facebook/user.json found upward from the program);
// no file means the sign-in fails. FB.API answers "me" queries from it in the Graph API's shape.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

		// Only "me" is known: "/me?fields=id,name,email,friends.limit(400).fields(id,name)".
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Result r = new Result();
			string q = query.TrimStart('/');
			int qm = q.IndexOf('?');
			string fields = "id,name";
			if (qm >= 0)
				foreach (string p in q.Substring(qm + 1).Split('&'))
					if (p.StartsWith("fields=")) fields = Uri.UnescapeDataString(p.Substring(7));
			if (user == null) r.Error = "Not logged in";
			else if ((qm < 0 ? q : q.Substring(0, qm)) != "me") r.Error = "Unsupported graph path: " + query;
			else r.RawResult = Select(user, fields).ToJson();
			if (callback != null) callback(r);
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

		// The named fields of obj; a list (friends) becomes an edge: { "data": [...], "summary": {...} },
		// honouring ".limit(n)" and ".fields(a,b)".
		static JsonData Select(JsonData obj, string fields)
		{
			JsonData r = new JsonData();
			r.SetJsonType(JsonType.Object);
			foreach (string f in SplitTop(fields))
			{
				string name = Regex.Match(f, @"^\w+").Value;
				if (!obj.ContainsKey(name)) continue;
				JsonData v = obj[name];
				if (v.IsArray)
				{
					Match lim = Regex.Match(f, @"\.limit\((\d+)\)"), sub = Regex.Match(f, @"\.fields\(([^()]*)\)");
					int n = lim.Success ? Math.Min(int.Parse(lim.Groups[1].Value), v.Count) : v.Count;
					JsonData list = new JsonData();
					list.SetJsonType(JsonType.Array);
					for (int i = 0; i < n; i++) list.Add(Select(v[i], sub.Success ? sub.Groups[1].Value : "id,name"));
					JsonData summary = new JsonData();
					summary["total_count"] = v.Count;
					v = new JsonData();
					v["data"] = list;
					v["summary"] = summary;
				}
				r[name] = v;
			}
			return r;
		}

		// Splits "a,b.fields(c,d)" at the commas outside brackets.
		static IEnumerable<string> SplitTop(string s)
		{
			int depth = 0, start = 0;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i == s.Length || (s[i] == ',' && depth == 0)) { yield return s.Substring(start, i - start).Trim(); start = i + 1; }
				else if (s[i] == '(') depth++;
				else if (s[i] == ')') depth--;
			}
		}
	}
}

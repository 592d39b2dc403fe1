// Stand-in for FacebookWeb, the web build's Facebook plugin: the same user as Facebook.Unity.FB.
using Facebook.Unity;
using LitJson;

public static class FacebookWeb
{
	public delegate void Callback(bool result, JsonData reply);
	public static event Callback onLogin;
	public static event Callback onGraphRequest;

	public static void login(string scope)
	{
		FB.LogInWithReadPermissions(new[] { scope }, r => { if (onLogin != null) onLogin(FB.IsLoggedIn, Reply(r)); });
	}

	public static void graphRequest(string query)
	{
		FB.API(query, HttpMethod.GET, r => { if (onGraphRequest != null) onGraphRequest(string.IsNullOrEmpty(r.Error), Reply(r)); });
	}

	public static void uiAppRequest(string title, string message)
	{
		FB.AppRequest(message, title: title);
	}

	static JsonData Reply(IResult r) { return r.RawResult == null ? null : JsonMapper.ToObject(r.RawResult); }
}

/*
 * Signs the player in through a social login and loads their friends. SocialFacebook holds the
 * user's id, name, email, a map from friend id to friend name, and a retry counter for the
 * user-info request. Its two subclasses log in through the SDK or through a web bridge. They then
 * request the user's profile with friends, parse it with BuildUserInfoAndFriends and report the
 * outcome to SocialManager.OnAuthentificationEvent. SocialManager keeps the active provider and
 * one pending login callback; a second StartAuthentification replaces the stored callback. On
 * success it copies the user fields into game state and loads the friends' data before answering;
 * on failure it answers false.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialFacebook {
	public delegate void OnUserInfoReady();

	public string UserID;
	public string UserName;
	public string UserEmail;
	public Dictionary<string, string> Friends = new Dictionary<string, string>();

	// The user-info request is asked again this many times; then the sign-in fails
	protected const int MaxUserInfoRetries = 3;
	/// <summary>
	/// Counts failed user-info requests since the last success. It is reset on success, or once the
	/// retries run out.
	/// </summary>
	protected int UserInfoRetries = 0;

	// After a failed user-info request: true while it may be asked again, else reports the failed sign-in
	protected bool AskUserInfoAgain() {
		// With a maximum of 3, the first three failures return true (the counter reaches 1, 2, 3).
		// The fourth failure resets the counter and reports a failed sign-in, so at most four
		// requests are made.
		if (++UserInfoRetries <= MaxUserInfoRetries) return true;
		UserInfoRetries = 0;
		SocialManager.OnAuthentificationEvent(false);
		return false;
	}

	public virtual void LogIn() {
		SocialManager.OnAuthentificationEvent(true); // test purposes only
	}
	public virtual bool IsLogged() { return false; }
	public virtual void InviteFriends(string message) { }
	public string GetNameOfFriend(string ID) {
		string name = string.Empty;
		// When the ID is unknown, TryGetValue sets name to null, so unknown friends give null
		// rather than an empty string.
		Friends.TryGetValue(ID, out name);
		return name;
	}

	protected void BuildUserInfoAndFriends(LitJson.JsonData Data) {
		// "id" and "name" must be present. "email" is optional and becomes an empty string when
		// absent.
		UserID = Data["id"].ToString();
		UserName = Data["name"].ToString();
		UserEmail = Data.ContainsKey("email") ? Data["email"].ToString() : string.Empty;
		// Clearing first keeps a repeated login from adding entries twice. Add throws if the same
		// id appears twice in one reply.
		Friends.Clear();
		// Reads the first element under "friends" and treats its entries as objects that each have
		// an id and a name.
		LitJson.JsonData FriendsData = Data.ContainsKey("friends") ? Data["friends"][0] : null;
		int n = FriendsData != null ? FriendsData.Count : 0;
		for (int i = 0; i < n; i++) {
			Friends.Add(FriendsData[i]["id"].ToString(), FriendsData[i]["name"].ToString());
		}
		Debug.Log(UserID + " " + UserName + " " + UserEmail + " nFriends: " + n);
	}
}


public class SocialFacebookSDK : SocialFacebook {
	bool Initialized = false;

	public override void LogIn() {
		// A session that is already logged in skips initialisation and login, and reports success
		// at once.
		if (Facebook.Unity.FB.IsLoggedIn) {
			SocialManager.OnAuthentificationEvent(true);
		} else {
			// Init runs once per instance. Later calls go straight to the login request.
			if (!Initialized) {
				Facebook.Unity.FB.Init(OnInit, null);
			} else {
				OnInit();
			}
		}
	}

	public override bool IsLogged() {
		return Initialized && Facebook.Unity.FB.IsLoggedIn;
	}

	void OnInit() {
		Initialized = true;
		var perms = new System.Collections.Generic.List<string>();
		perms.Add("email");
		Facebook.Unity.FB.LogInWithReadPermissions(perms, LoginCallback);
	}

	void LoginCallback(Facebook.Unity.ILoginResult result) {
		// Success is judged by the SDK's logged-in state, not by the fields of result.
		if (!Facebook.Unity.FB.IsLoggedIn) {
			SocialManager.OnAuthentificationEvent(false);
			return;
		}
		Facebook.Unity.FB.API("/me?fields=id,name,email,friends.limit(400).fields(id,name)", Facebook.Unity.HttpMethod.GET, APICallback);
	}

	void APICallback(Facebook.Unity.IGraphResult result) {
		Debug.Log("FB: APICallback");
		if (!string.IsNullOrEmpty(result.Error)) {
			Debug.LogError(result.Error);
			// Repeats the same query with this same method as its callback until AskUserInfoAgain
			// gives up.
			if (AskUserInfoAgain())
				Facebook.Unity.FB.API("/me?fields=id,name,email,friends.limit(400).fields(id,name)", Facebook.Unity.HttpMethod.GET, APICallback);
			return;
		}
		UserInfoRetries = 0;
		LitJson.JsonData Data = LitJson.JsonMapper.ToObject(result.RawResult);
		BuildUserInfoAndFriends(Data);
		SocialManager.OnAuthentificationEvent(Facebook.Unity.FB.IsLoggedIn);
	}

	public override void InviteFriends(string message) {
		Facebook.Unity.FB.AppRequest(message, null, null, null, null, string.Empty, string.Empty, null);
	}
}


public class SocialFacebookWeb : SocialFacebook {
	bool mIsLogged = false;

	public override bool IsLogged() { return mIsLogged; }
	public override void LogIn() {
		// Subscribes before logging in so the reply is caught. OnLoged unsubscribes first thing,
		// so repeated logins don't stack handlers.
		FacebookWeb.onLogin += OnLoged;
		FacebookWeb.login("email");
	}

	void OnLoged(bool result, LitJson.JsonData reply) {
		FacebookWeb.onLogin -= OnLoged;
		Debug.Log("*******  Facebook After Login \n" + result.ToString());
		if (!result) {
			SocialManager.OnAuthentificationEvent(false);
			return;
		}
		FacebookWeb.onGraphRequest += OnReceivedUserInfo;
		FacebookWeb.graphRequest("/me?fields=id,name,email,friends.limit(400).fields(id,name)");
	}

	void OnReceivedUserInfo(bool result, LitJson.JsonData reply) {
		FacebookWeb.onGraphRequest -= OnReceivedUserInfo;
		if (!result) { // try to ask again for user info, a few times
			if (AskUserInfoAgain()) {
				// Subscribes again because the handler removed itself at the top, and the retry
				// would otherwise go unheard.
				FacebookWeb.onGraphRequest += OnReceivedUserInfo;
				FacebookWeb.graphRequest("/me?fields=id,name,email,friends.limit(400).fields(id,name)");
			}
			return;
		}
		UserInfoRetries = 0;
		// The session counts as logged in only after the user info arrives.
		mIsLogged = true;
		BuildUserInfoAndFriends(reply);
		SocialManager.OnAuthentificationEvent(true);
	}

	public override void InviteFriends(string message) {
		FacebookWeb.uiAppRequest("Invite your friends to the battle", message);
	}
}

public class SocialManager : MonoBehaviour {

	public delegate void LogInCallBack(bool LoggedIn);

	public static SocialManager Instance;
	/// <summary>
	/// The provider is chosen statically, and the SDK variant is the default.
	/// </summary>
	public static SocialFacebook fb = new SocialFacebookSDK();

	public ScreenTransition Transition_ProcessingFb;
	public ScreenTransition Transition_ExitProcessingFb;

	static LogInCallBack OnLogInEvent;

	void Awake() {
		// The static methods reach the screen transitions through this instance.
		Instance = this;
	}

	public static void StartAuthentification(LogInCallBack callBack, bool Silent = false) {
		// When already logged in, the callback runs at once. No transition is shown and any stored
		// callback is kept.
		if (fb.IsLogged()) { callBack(true); return; }
		// Cursor sound stays off until OnAuthentificationEvent turns it back on.
		CustomCursor.DisableSound = true;
		if (!Silent && Instance) Instance.Transition_ProcessingFb.Execute();
		// The callback is stored before LogIn because a provider may report back synchronously, as
		// the base LogIn does.
		OnLogInEvent = callBack;
		fb.LogIn();
	}

	// Sets info data about user and friends
	public static void OnAuthentificationEvent(bool Success) {
		CustomCursor.DisableSound = false;
		Instance.Transition_ExitProcessingFb.Execute();
		// On success the callback is not called here. RefreshListOfFriends calls it after the
		// friends step.
		if (Success) {
			GameState.Data.MyData.eMail = fb.UserEmail;
			GameState.Data.MyData.SocialID = fb.UserID;
			GameState.Data.MyData.Name = fb.UserName;
			RefreshListOfFriends();
		} else {
			CallLoginCallback(false);
		}
	}

	// Calls LogInCallBack ensuring an non NULL argument
	public static void CallLoginCallback(bool Success) {
		if (OnLogInEvent != null) OnLogInEvent(Success);
		// Clearing the callback stops later events from calling an earlier caller's callback
		// again.
		OnLogInEvent = null;
	}

	public static void RefreshListOfFriends() {
		// With no friends there is nothing to load, so login completes as successful right away.
		if (fb.Friends.Count <= 0) { CallLoginCallback(true); return; }
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Joins the friend IDs with commas in dictionary order: {"1":"A","2":"B"} gives "1,2".
		foreach (System.Collections.Generic.KeyValuePair<string, string> kv in fb.Friends) {
			if (sb.Length > 0) sb.Append(",");
			sb.Append(kv.Key);
		}
		// The login callback is left to the completion of this load.
		GameState.LoadFriendsDataFromServer(sb.ToString(), CallLoginCallback);
	}

	public static void InviteFriends() {
		if (fb == null) return;
		fb.InviteFriends("The Brushes are invading us! Join me to paint the canvas back");
	}
}

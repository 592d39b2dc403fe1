/*
 * Sends GET requests to a game server and turns the replies into game data. Each public call
 * builds a query path and runs wwwSendGet as a coroutine. wwwSendGet joins the path to ApiURL,
 * waits for the download, strips a surrounding pair of quotes from the reply and hands it to a
 * typed handler. The handler also gets the Data and DataCallBack values, which wwwSendGet passes
 * through unchanged. Account replies are rebuilt into a JSON array for GameState, and clash-mob
 * replies are grouped by name into I2ClashMob objects.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class I2Service {
	public static string GameName = "bm";
	public static string ApiURL = "https://api.game-service.example/v1/";
	public delegate void GetAccountDataCallBack(bool Succeded);

	public static void GetAccountDataFromServer(string FriendsIDs, GetAccountDataCallBack DataCallBack) {
		string request = string.Format("accounts?gc={0}&sn=fb&data={1}", GameName, FriendsIDs);
		Coroutiner.Start(wwwSendGet(request, OnAccountDataReceived, null, DataCallBack));
	}

	public static void OnAccountDataReceived(bool Succeded, string Result, object Data, object DataCallBack) {
		// A reply of the literal text "false" counts as a failure, even when the download itself
		// succeeded.
		if (!Succeded || Result == "false") {
			if (DataCallBack != null) ((GetAccountDataCallBack)DataCallBack)(false);
			return;
		}
		// Each record has the form "key:json". For example, "a:{x}|b:{y}" becomes "[{x},{y}]".
		string[] lines = Result.Split('|');
		StringBuilder sb = new StringBuilder();
		sb.Append("[");
		for (int i = 0, nC = lines.Length; i < nC; i++) {
			if (i > 0) sb.Append(",");
			// When a record has no ':', IndexOf gives -1, so the start index is 0 and the whole
			// record is kept.
			int i_left = lines[i].IndexOf(':') + 1;
			sb.Append(lines[i].Substring(i_left));
		}
		sb.Append("]");
		string json = sb.ToString();
		// Escaped quotes are undone first. Then CRLF becomes LF, and literal backslash-n sequences
		// become real newlines, so the text can be parsed as JSON.
		json = json.Replace("\\\"", "\"").Replace("\r\n", "\n").Replace("\\n", "\n");
		GameState.Data.DeserializeFriendsData(LitJson.JsonMapper.ToObject(json));
		if (DataCallBack != null) ((GetAccountDataCallBack)DataCallBack)(true);
	}

	public static void SendAccountDataToServer(I2AccountData Account) {
		string sDataSerialized = Account.SerializeData().ToJson();
		// Each value goes through EscapeDataString so that characters such as '&' or '=' inside
		// the JSON cannot split the query string.
		string request = string.Format("accounts?gc={0}&sn=fb&sid={1}&email={2}&data={3}", GameName, System.Uri.EscapeDataString(Account.SocialID), System.Uri.EscapeDataString(Account.eMail), System.Uri.EscapeDataString(sDataSerialized));
		// The account is passed as Data with no DataCallBack, and OnAccountDataSent ignores the
		// reply.
		Coroutiner.Start(wwwSendGet(request, OnAccountDataSent, Account));
	}

	public static void OnAccountDataSent(bool Succeded, string Result, object Data, object DataCallBack) {
	}

	// Clash MOBS /////////////////////////////////////////////////////////////////////

	public delegate void CallBackClashMobData(bool Succeded, List<I2ClashMob> Data);

	// Calls a callback with List<I2ClashMob> Data as argument
	public static void GetClashMobsData(string ClashMobNames, CallBackClashMobData callBack) {
		string request = "clashmobs?data=" + ClashMobNames;
		Coroutiner.Start(wwwSendGet(request, OnClashMobDataReceived, null, callBack));
	}

	public static void GetClashMobsData(List<int> ClashMobIDs, CallBackClashMobData callBack) {
		StringBuilder sb = new StringBuilder();
		// Joins the IDs with commas: [3,7] gives "clashmobs?by=id&data=3,7". An empty list sends
		// an empty data value.
		for (int i = 0, nC = ClashMobIDs.Count; i < nC; i++) {
			if (i > 0) sb.Append(",");
			sb.Append(ClashMobIDs[i]);
		}
		string request = "clashmobs?by=id&data=" + sb.ToString();
		Coroutiner.Start(wwwSendGet(request, OnClashMobDataReceived, null, callBack));
	}

	public static void OnClashMobDataReceived(bool Succeded, string Result, object Data, object DataCallBack) {
		// The untyped DataCallBack is cast back to the delegate type given by the caller. A null
		// value stays null and is skipped below.
		CallBackClashMobData dataCallBack = (CallBackClashMobData)DataCallBack;
		if (!Succeded) {
			Debug.Log("Receiving ClashMob Data from I2Server Failed " + Result);
			// On failure the callback still receives an empty list, not null.
			if (dataCallBack != null) dataCallBack(Succeded, new List<I2ClashMob>());
		} else {
			Debug.Log(Result);
			// The double-escaped form is replaced first. If the single form went first, it would
			// eat the tail of the double form and leave a stray backslash.
			Result = Result.Replace("\\\\n", "\n").Replace("\\n", "\n").Replace("\\\"", "\"");
			Debug.Log(Result);
			if (dataCallBack != null) dataCallBack(Succeded, DeserializeClashMobs(Result));
		}
	}

	private static List<I2ClashMob> DeserializeClashMobs(string Desc) {
		List<I2ClashMob> ClashMobs = new List<I2ClashMob>();
		// The replies "false" and "error" give an empty list.
		if (Desc == "false" || Desc == "error") return ClashMobs;
		string[] Types = Desc.Split('|');
		for (int nT = 0, nTC = Types.Length; nT < nTC; nT++) {
			// The name is the text before the first ':'. Records without a ':' are skipped.
			int id = Types[nT].IndexOf(':');
			if (id < 0) continue;
			string clashMobName = Types[nT].Substring(0, id);
			I2ClashMob clashMob = null;
			// This linear search groups records that share a name. For "a:x|a:y", one object is
			// created and Deserialize runs on it twice, once per record.
			for (int i = 0, nC = ClashMobs.Count; i < nC; i++) { 
				if (ClashMobs[i].NameID == clashMobName) {
					clashMob = ClashMobs[i];
					break;
				}
			}
			if (clashMob == null) {
				clashMob = new cClashMob();
				ClashMobs.Add(clashMob);
			}
			clashMob.Deserialize(Types[nT]);
		}
		return ClashMobs;
	}

	public static void SendClashMobScore(int ClashMobID, int DeltaScore) {
		string request = "clashmobs?id=" + ClashMobID + "&inc=" + DeltaScore;
		// No handler is given, so the reply is only logged.
		Coroutiner.Start(wwwSendGet(request, null, null));
	}

	///////////////////////////////////////////////////////////////////////////////////

	delegate void CallBackWWWresult(bool Succeded, string Result, object Data, object DataCallBack);

	private static System.Collections.IEnumerator wwwSendGet(string Request, CallBackWWWresult CallBack, object Data, object DataCallBack = null) {
		string url = ApiURL + Request;
		Debug.Log("I2Service.wwwGetSend: "+url);
		WWW wwwget = new WWW(url);
		// The coroutine pauses here until the download finishes.
		yield return wwwget;
		bool bSucceded = string.IsNullOrEmpty(wwwget.error) || wwwget.text == "false";
		if (bSucceded) Debug.Log("I2Service.wwwGetSend Succeded: "+wwwget.text);
		else Debug.Log("I2Service.wwwGetSend Failed: "+wwwget.error);
		if (CallBack != null) {
			string Result;
			if (bSucceded) {
				// A reply wrapped in quotes loses its first and last character: "\"abc\"" becomes
				// abc.
				if (!string.IsNullOrEmpty(wwwget.text) && wwwget.text[0] == '\"') {
					Result = wwwget.text.Substring(1, wwwget.text.Length - 2);
				} else {
					Result = wwwget.text;
				}
			} else {
				// On failure the handler receives the error text as Result.
				Result = wwwget.error;
			}
			CallBack(bSucceded, Result, Data, DataCallBack);
		}
	}
}

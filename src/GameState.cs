using System.Collections.Generic;
using UnityEngine;
using LitJson;

// The saved game: kept as JSON in PlayerPrefs, loaded on first use. The friends' accounts come
// from the game service and are not saved.
public class GameState {
	const string								PlayerPrefsKey = "GameState";

	static GameState							_Data;
	public static GameState						Data { get { if (_Data == null) Load(); return _Data; } }

	// scrMap asks the service at most once in this many seconds; the first request goes through
	public static float							LastTimeFriendsDataWasRequested = float.MinValue;
	public static float							MinTimeBetweenFriendsDataRequests = 60f;

	public AccountData							MyData = new AccountData();
	public int									NumCoins;
	public List<AccountData>					Friends = new List<AccountData>();
	public int									CurrentCombo = -1;	// -1: none equipped
	public List<int>							UnlockedCombos = new List<int>();
	public int									LastPlayedCampaignLevel = 1;
	public List<int>							PlayedClashMobs = new List<int>();	// IDs whose end result is still to be shown
	public List<string>							AchievedTokens = new List<string>();

	// Reads the saved game again (a new one when nothing is saved).
	static void Load() {
		_Data = new GameState();
		string Json = PlayerPrefs.GetString(PlayerPrefsKey, string.Empty);
		if (!string.IsNullOrEmpty(Json)) _Data.Deserialize(JsonMapper.ToObject(Json));
	}

	public static void Save() {
		PlayerPrefs.SetString(PlayerPrefsKey, Data.Serialize().ToJson());
		PlayerPrefs.Save();
		if (Data.HasAccount()) I2Service.SendAccountDataToServer(Data.MyData);
	}

	public static void LoadFriendsDataFromServer(string FriendsIDs, I2Service.GetAccountDataCallBack CallBack) {
		I2Service.GetAccountDataFromServer(FriendsIDs, CallBack);
	}

	public bool HasAccount() {
		return !string.IsNullOrEmpty(MyData.SocialID);
	}

	public bool HasAchievedToken(string Token) {
		return AchievedTokens.Contains(Token);
	}

	public void AddAchievedToken(string Token) {
		if (!AchievedTokens.Contains(Token)) AchievedTokens.Add(Token);
	}

	// The service answers a JSON array of accounts as AccountData.SerializeData writes them
	public void DeserializeFriendsData(JsonData FriendsData) {
		Friends.Clear();
		for (int i = 0; i < FriendsData.Count; i++) {
			AccountData Friend = new AccountData();
			Friend.DeserializeData(FriendsData[i]);
			Friends.Add(Friend);
		}
	}

	JsonData Serialize() {
		JsonData Result = new JsonData();
		Result["MyData"] = MyData.SerializeData();
		Result["NumCoins"] = new JsonData(NumCoins);
		Result["CurrentCombo"] = new JsonData(CurrentCombo);
		Result["UnlockedCombos"] = JsonMapper.ToObject(JsonMapper.ToJson(UnlockedCombos));
		Result["LastPlayedCampaignLevel"] = new JsonData(LastPlayedCampaignLevel);
		Result["PlayedClashMobs"] = JsonMapper.ToObject(JsonMapper.ToJson(PlayedClashMobs));
		Result["AchievedTokens"] = JsonMapper.ToObject(JsonMapper.ToJson(AchievedTokens));
		return Result;
	}

	void Deserialize(JsonData Saved) {
		MyData.DeserializeData(Saved["MyData"]);
		NumCoins = (int) Saved["NumCoins"];
		CurrentCombo = (int) Saved["CurrentCombo"];
		UnlockedCombos = JsonMapper.ToObject<List<int>>(Saved["UnlockedCombos"].ToJson());
		LastPlayedCampaignLevel = (int) Saved["LastPlayedCampaignLevel"];
		PlayedClashMobs = JsonMapper.ToObject<List<int>>(Saved["PlayedClashMobs"].ToJson());
		AchievedTokens = JsonMapper.ToObject<List<string>>(Saved["AchievedTokens"].ToJson());
	}
}

/*
 * Keeps a queue of pending social messages as a JSON array in PlayerPrefs and shows one of them a
 * second after Start. Start first asks I2Service for clash mob results; the static callback turns
 * reported clash mobs into completed or failed messages and saves game state. ShowMessage then
 * draws a message at random, weighted by priority, removes it from the stored list and opens the
 * panel matching its Type. When the list is empty, a rate message is queued unless its token has
 * already been earned.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class NotificationsManager : MonoBehaviour 
{
    private const string	    PlayerPrefsEntry				= "MsgList";

	public GameObject			MsgClashMobCompleted;
	public GameObject			MsgClashMobFailed;
	public GameObject			MsgRate_5_Stars;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static clash mob callback reaches the message
	/// methods through it.
	/// </summary>
	public static				NotificationsManager			Instance;
	/// <summary>
	/// Set once the rate prompt shows; nothing in this class clears it.
	/// </summary>
	public static			    bool							HasShown5StarRateToday					= false;

    void			Awake                   (){
		Instance = this;
    }

    void			OnDestroy               (){
		Instance = null;
    }

    /// <summary>
    /// Messages added by results that arrive after the one-second delay stay stored for a later
    /// draw.
    /// </summary>
    void			Start                   (){
		CheckForNewMsgs();

		// Check for scheduled Messages or Default messages
		Invoke("ShowMessage", 1f);
    }

	void			ShowMessage				() {
		JsonData			mMsg		= GetRandomMessage();

		// There are no messages
		if(mMsg == null)							return;

		// Type is stored as an enum name. Unknown names map to None and show nothing, although the
		// message has already been removed from storage.
		SocialMsgType		MsgType		= GetMsgType(mMsg["Type"].ToString());
		switch(MsgType) {
			// Show Clash mob message
		case SocialMsgType.ClashMobCompleted:		ShowMsg_ClashMobCompleted(mMsg);		break;
		case SocialMsgType.ClashMobFailed:			ShowMsg_ClashMobFailed(mMsg);			break;

			// Show 5 rate message
		case SocialMsgType.Rate_5_Stars:			ShowMsg_Rate_5_Stars(mMsg);				break;
		}
	}

	SocialMsgType	GetMsgType				(string sType) {
		// Only enum values from ClashMobCompleted up to, but not including, Count are matched by
		// name.
		for(SocialMsgType type=SocialMsgType.ClashMobCompleted;type<SocialMsgType.Count;type++) {
			if(sType == type.ToString())
				return type;
		}

		return SocialMsgType.None;
	}

	// Add permanent messages to show
	bool						AddDefaultMessages				() {
		// Returns true only if a message was added, which lets GetRandomMessage retry without
		// recursing endlessly.
		bool			bEverythingOk			= false;
			
		if(AddMsg_Rate_5_Stars())			bEverythingOk	= true;

		return bEverythingOk;
	}

	void						CheckForNewMsgs					() {
		CheckFor_ClashMobResults();
	}

	void						CheckFor_ClashMobResults		() {
		I2Service.GetClashMobsData(GameState.Data.PlayedClashMobs, OnClashMobResultsReceived);
	}

	public static void OnClashMobResultsReceived(bool Succeded, List<I2ClashMob> ClashMobs) {
		// Results with EndTime above zero are skipped and stay in the played list. Each other
		// result becomes a completed message when ScoreCurrent reaches ScoreTarget, otherwise a
		// failed one, and is dropped from the played list.
		foreach(I2ClashMob mClashMob in	ClashMobs) {
			// Has it finished
			if(mClashMob.EndTime > 0)				continue;

			// Add a new message to Success or Failed
			if(mClashMob.ScoreCurrent >= mClashMob.ScoreTarget)		Instance.AddMsg_ClashMobCompleted	(mClashMob.Title, mClashMob.NumRewardCoins);
			else														Instance.AddMsg_ClashMobFailed		(mClashMob.Title);

			// Remove from the played list
			GameState.Data.PlayedClashMobs.Remove(mClashMob.ID);
		}

		// Save in case that there are some played clash mobs that has finished
		GameState.Save();
	}

    /// <summary>
    /// Builds a lottery in which message a appears Priority times: 80% of draws ignore priorities
    /// below 5, and 20% allow all of them. With priorities 10 and 1, a high draw always picks the
    /// first message, and a low draw picks it 10 times in 11. The chosen message is removed and the
    /// list saved, so each stored message is drawn at most once. An empty list first gets the
    /// default message and retries.
    /// </summary>
    JsonData				GetRandomMessage			() {
		JsonData			Msgs				= GetMessagesList();

		// There are no messages
		if(Msgs.Count <= 0) {
			bool			MoreMessages		= AddDefaultMessages();
			if(!MoreMessages)								return null;
			return									GetRandomMessage();
		}

		// Just 20% of the time we will show default messages (Priority < 5)
		int				MinimumPriority				= Random.value < 0.2f ? -1 : 5;

		// Add RandomHIGH times depending on it priority
		List<int>		RandomArray					= new List<int>();
		for(int a=0,Max=Msgs.Count;a<Max;a++) {
			int					MsgPriority			= (int)Msgs[a]["Priority"];
			if(MsgPriority < MinimumPriority)						continue;
			for(int b=0,MaxPrior=MsgPriority;b<MaxPrior;b++)		RandomArray.Add(a);
		}

		// Reached when every message is below the chosen minimum, for example only the priority-1
		// rate message on a high draw; nothing is removed then.
		if(RandomArray.Count == 0)									return null;

		int			mRandomIndex				= RandomArray[Random.Range(0,RandomArray.Count)];
        JsonData mMsg						= Msgs[mRandomIndex];
        ((System.Collections.IList)Msgs).RemoveAt(mRandomIndex);
        SaveMessagesList(Msgs);

        return mMsg;
    }

	void					SaveMessagesList			(JsonData DataList) {
		PlayerPrefs.SetString(PlayerPrefsEntry, DataList.ToJson());
	}

	JsonData				GetMessagesList				() {
		// A missing entry reads as an empty JSON array.
		string				sMessagesJson				= PlayerPrefs.GetString(PlayerPrefsEntry, "[]");
        return JsonMapper.ToObject(sMessagesJson);
	}

    /// <summary>
    /// Priority 10 puts clash mob messages into both draw modes, far ahead of the priority-1
    /// default.
    /// </summary>
    public void AddMsg_ClashMobCompleted(string Title, int RewardCoins) {
		JsonData mMsg                       = new JsonData();
        mMsg["Type"]                        = new JsonData(SocialMsgType.ClashMobCompleted.ToString());
        mMsg["Priority"]                    = new JsonData(10);
        mMsg["Title"]                       = new JsonData(Title);
		mMsg["Reward"]						= new JsonData(RewardCoins);

        JsonData mMessages                  = GetMessagesList();
        mMessages.Add(mMsg);
        SaveMessagesList(mMessages);
    }

    void ShowMsg_ClashMobCompleted(JsonData Msg) {
        MsgClashMobCompleted.SetActive(true);
        MsgClashMobCompleted.transform.FindChild("Message/Bottom/btOne/Coins/Label Coins").GetComponent<UILabel>().text = Msg["Reward"].ToString();
        MsgClashMobCompleted.transform.FindChild("Message/Bottom/Title").GetComponent<UILabel>().text = Msg["Title"].ToString();
    }

    // Triggered when pressing the Collect reward button on message
    public void CollectRewardFromClashMobMessage() {
        MsgClashMobCompleted.SetActive(false);

        // The reward is read back from the label that ShowMsg_ClashMobCompleted filled, so that
        // label must hold a plain integer.
        int         MsgReward                   = int.Parse(MsgClashMobCompleted.transform.FindChild("Message/Bottom/btOne/Coins/Label Coins").GetComponent<UILabel>().text);
        GameState.Data.NumCoins                 += MsgReward;
        GameState.Save();
    }

	public void AddMsg_ClashMobFailed(string Title) {
        JsonData mMsg                       = new JsonData();
        mMsg["Type"]                        = new JsonData(SocialMsgType.ClashMobFailed.ToString());
        mMsg["Priority"]                    = new JsonData(10);
        mMsg["Title"]                       = new JsonData(Title);

        JsonData mMessages                  = GetMessagesList();
        mMessages.Add(mMsg);
        SaveMessagesList(mMessages);
    }

    void ShowMsg_ClashMobFailed(JsonData Msg)
    {
        MsgClashMobFailed.SetActive(true);
        MsgClashMobFailed.transform.FindChild("Message/Bottom/Title").GetComponent<UILabel>().text = Msg["Title"].ToString();
    }

	bool					AddMsg_Rate_5_Stars			() {
		// Once the rating token is earned, the default message is never queued again.
		if(GameState.Data.HasAchievedToken("5_STAR_RATE"))
			return false;

		JsonData				Msg				= new JsonData();
        Msg["Type"]                             = new JsonData(SocialMsgType.Rate_5_Stars.ToString());
        Msg["Priority"]                         = new JsonData(1);
        JsonData mMessages                      = GetMessagesList();
        mMessages.Add(Msg);
        SaveMessagesList(mMessages);

		return true;
	}

	void					ShowMsg_Rate_5_Stars(JsonData Msg) {
		// Needs at least two battles played today. When the prompt is skipped, the message is
		// still gone from the stored list.
		if(HasShown5StarRateToday || cSettings.NumPlayedBattlesToday < 2)
			return;

		HasShown5StarRateToday			= true;
		MsgRate_5_Stars.SetActive(true);
	}

	/// <summary>
	/// The token is saved before the link opens, which also stops further rate messages from being
	/// queued.
	/// </summary>
	public void			Execute_Rate_5_Stars		() {
		string			link			= "market://details?id=com.ZenneZa.BrushMaster";
		
		GameState.Data.AddAchievedToken("5_STAR_RATE");
		GameState.Save();
		Application.OpenURL(link);
	}

}

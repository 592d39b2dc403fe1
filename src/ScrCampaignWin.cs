/*
 * Builds the campaign victory screen on enable. ComputeNumStars runs first: it compares this
 * match's score with the saved best, stores a new record, sets cSettings.CampaignBattleResult and
 * credits coins for each newly earned star, and the other initialisers read the star counts it
 * leaves. The coin label starts at the balance before that credit and the score label at zero, and
 * StartScoreCountUp later animates both to their final values. Friends are ranked by score on this
 * level, and the Everyplay methods stop recording, tag the video and offer sharing.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using I2.Loc;
using GameCenter;

#pragma warning disable 414

public class ScrCampaignWin : MonoBehaviour
{
	public UILabel Label_Score;
	public UILabel Label_Coins;
	public UILabel[] Label_StarScores;
    public UILabel Label_LevelNum;
	public UILabel Label_NewScore;
	public UILabel Label_BestScore;

	public GameObject PrefabPersonFriend;
	public Transform PersonSelf;
	public Transform InviteFriends;
	public Transform PlayersRoot;

	private int CurrentNumStars;
	private int PreviousNumStars;

    public GameObject EveryPlayButton;

    public void OnEnable()
	{
		ComputeNumStars();
		
		int HumanPlayerIndex = cPaintMap.GetIndexOfHuman(0);
        int CurrentScore = cGame.Players[HumanPlayerIndex].Score;
		
		string EventName = "Win";
		var EventData = new System.Collections.Generic.Dictionary<string, object>()
		{
			{"Level", cSettings.LevelNum},
			{"Score", CurrentScore},
			{"Mode", cSettings.SessionType.ToString()},
			{"Gametype", cSettings.GameType.ToString()}
		};
										
		UnityEngine.Analytics.Analytics.CustomEvent(EventName, EventData);
		
		InitializePlayerSprite();
		InitializeLevelNum();
        InitializeStars();
		InitializeRewards();
		InitializeLeaderboard();

        // Undoes the credit from ComputeNumStars for display only. Going from 1 star to 3 gives 2
        // × NumCoinsPerStar, which is subtracted from the balance and floored at 0.
        int RewardCoins = (CurrentNumStars - PreviousNumStars) * cSettings.NumCoinsPerStar;
					
		Label_Score.text = "0";
		Label_Coins.text = Mathf.Max(0, GameState.Data.NumCoins-RewardCoins).ToString();
	}
		
	private void ComputeNumStars()
	{
		int CurrentLevelScore = GameState.Data.MyData.GetLevelScore(cSettings.LevelNum);
		
		// Stars already held, taken from the saved best score and measured against the campaign
		// thresholds.
		PreviousNumStars = cSettings.GetNumStarsForScore (CurrentLevelScore,cSettings.CampaignStarsScore);
		 
		// No saved score means this win unlocks the level; otherwise it counts as a repeat win.
		if (CurrentLevelScore <= 0 )
			cSettings.CampaignBattleResult = eCampaignBattleResult.UNLOCK_LEVEL;
		else
			cSettings.CampaignBattleResult = eCampaignBattleResult.WON;
		
		int HumanPlayerIndex = cPaintMap.GetIndexOfHuman(cGame.GameType.LastWinnerColor);
        int CurrentLevelPoints = cGame.Players[HumanPlayerIndex].Score;
	
		// Only a strictly higher score replaces the record and can raise the star count. A tie
		// keeps the old record and shows it as the best score.
		if (CurrentLevelPoints > CurrentLevelScore)
        {
			CurrentNumStars = cSettings.GetNumStarsForScore (CurrentLevelPoints,cSettings.CampaignStarsScore);

			// Elguardar el record del jugador
			GameState.Data.MyData.SetLevelScore(cSettings.LevelNum, CurrentLevelPoints);
			
			Label_BestScore.gameObject.SetActive(false);
			Label_NewScore.gameObject.SetActive(true);
		} 
		else
        {
			CurrentNumStars = PreviousNumStars;
			
			Label_BestScore.gameObject.SetActive(true);
			Label_NewScore.gameObject.SetActive(false);
			Label_BestScore.text = CurrentLevelScore.ToString();
		}

       
        // One coin reward is added per star gained, so going from 1 to 3 stars runs the loop
        // twice. When no stars are gained the loop does not run.
        for (int I = PreviousNumStars; I < CurrentNumStars; I++)
        {
            GameState.Data.NumCoins += cSettings.NumCoinsPerStar;
        }
    }
	   
    protected void InitializePlayerSprite()
	{
		UISprite WinningSprite = transform.FindChild("Anchor_Center/All/Center Info/MainPlayer/Sprite (Player)").GetComponent<UISprite>();
		UISprite WinningSplash = transform.FindChild("Anchor_Center/All/Center Info/MainPlayer/Sprite (Splash)").GetComponent<UISprite>();
        Color WinningColor = cPaintMap.GetColorFromIndex(cGame.GameType.LastWinnerColor);
		ePlayerMesh WinningMesh = cPaintMap.GetMeshOfColor(cGame.GameType.LastWinnerColor);

        WinningSprite.spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(WinningMesh);
		WinningSprite.color = WinningColor;
		WinningSplash.color = WinningColor;
	}

	protected void InitializeLevelNum()
	{
		Label_LevelNum.text = cSettings.LevelName;
	}

    private void InitializeStars()
    {
        // Set CampaignStarsScore
        for (int I = 0; I < 3; I++)
        {
            // Three threshold labels are expected, matching the first three CampaignStarsScore
            // entries.
            Label_StarScores[I].text = cSettings.CampaignStarsScore[I].ToString();
        }
    
        // Show number of stars
        for (int I = 1; I <= 3; I++)
        {
            GameObject Star = transform.FindChild("Anchor_Center/All/List Star/Star"+I).gameObject;
            bool Visible = CurrentNumStars >= I;
            Star.SetActive(Visible);
        }
    }
    	
	private void InitializeRewards()
	{
		// Show rewards
		transform.FindChild("Anchor_Center/All/Center Info/MainPlayer").gameObject.SetActive(true);
	}

	private void InitializeLeaderboard()
    {  
		// Passing the level number ranks friends by their score on this level instead of by
		// challenge score.
		ScrFriends.ShowFriends(transform, PersonSelf, InviteFriends, PlayersRoot, PrefabPersonFriend, cSettings.LevelNum);
	}

	public void StartScoreCountUp()
	{
			StartCoroutine(Coroutine_StartScoreCountUp());
	}
	
	private IEnumerator Coroutine_StartScoreCountUp()
	{
		int HumanPlayerIndex = cPaintMap.GetIndexOfHuman(0);		
		int TargetScore = cGame.Players[HumanPlayerIndex].Score;
	
		// The duration scales with stars: 3 stars take 1.5 s and 1 star 0.5 s. 0 stars would give
		// 0, so it is raised to the 0.3 s minimum.
		float TotalTime = 1.5f * (CurrentNumStars/3f);
		if (TotalTime < 0.3f)
			TotalTime = 0.3f;
		
		float InitialTime = Time.time;
		while (true)
		{
			float dt = Time.time - InitialTime;
			if (dt >= TotalTime)
				break;
        
			// The count-up is linear, so halfway through, a target of 800 shows 400.
			int Score = (int)(TargetScore * Mathf.Clamp01(dt / TotalTime));
			Label_Score.text = Score.ToString();
						
			yield return null;
		}
		
		// The loop exits before drawing the last frame, so the exact target is set here. The coin
		// label then jumps to the credited balance and its scale tween restarts from the
		// beginning.
		Label_Score.text = TargetScore.ToString();

        Label_Coins.text = GameState.Data.NumCoins.ToString();
        var Tween = Label_Coins.GetComponent<TweenScale>();
        Tween.ResetToBeginning();
        Tween.PlayForward();

    }

    // http://everyplay.com/documentation/android-integration-guide/
    public void ShowEveryPlayButton()
    {
        // Recording is stopped before the metadata is attached and the button appears; on
        // unsupported platforms nothing is shown.
        if (Everyplay.IsSupported())
        {
            if (Everyplay.IsRecording())
            {
                Everyplay.StopRecording();
            }

            int HumanPlayerIndex = cPaintMap.GetIndexOfHuman(0);
            int CurrentScore = cGame.Players[HumanPlayerIndex].Score;

            Everyplay.SetMetadata ("gamename", "Brush Master");
            Everyplay.SetMetadata ("level", cSettings.LevelNum);
            Everyplay.SetMetadata ("level_name", "LEVEL " + cSettings.LevelNum);
            Everyplay.SetMetadata ("score", CurrentScore);

			Debug.Log(cSettings.LevelNum + " " + CurrentScore);
            
            EveryPlayButton.SetActive(true);
            EveryPlayButton.transform.localScale=Vector3.zero;
            EveryPlayButton.GetComponent<UITweener>().PlayForward();
        }
    }

    public void ShareEveryPlayVideo()
    {
        if (Everyplay.IsSupported())
        {
            Everyplay.ShowSharingModal();
        }
    }

    public void StopAnimationIfNoSocial()
	{		
	}
}

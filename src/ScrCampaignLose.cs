/*
 * Fills the campaign defeat screen when it is enabled. It records the battle result in cSettings,
 * logs an analytics event, switches between the swamp and normal failure panels, paints the winner
 * and human avatars, and shows the coin balance and level name. Players can spend coins on cheats,
 * which set a game flag and replay through the retry button's transition, or are sent to the coin
 * purchase screen when short. The Everyplay button appears only where recording is supported.
 */
using UnityEngine;
using Prime31;
using I2.Loc;
using GameCenter;

#pragma warning disable 414

public class ScrCampaignLose : MonoBehaviour
{
    public GameObject ButtonRetry;
    public GameObject ButtonMenu;
    
    public UILabel LevelName;
    public UILabel lReason;
    public UILabel lAccountCoins;
    public UILabel lCheatsCost;
 
    public UISprite WinnerSprite;
    public UISprite WinnerSplash;
    public UISprite LooserSprite;
    public UISprite LooserSplash;

    public GameObject SwampFailed;
    public GameObject GameFailed;
    public GameObject CheatExplanation;

    public GameObject NotEnoughCoinsAndNoIAP;

    public GameObject EveryPlayButton;
	
	public virtual void OnEnable()
	{
		int CurrentLevelScore = GameState.Data.MyData.GetLevelScore(cSettings.LevelNum);
		 
		// A level with no saved score (zero or less) is recorded as LOOSE, and any level already
		// scored as CANCEL.
		if (CurrentLevelScore <= 0 )
			cSettings.CampaignBattleResult = eCampaignBattleResult.LOOSE;
		else
			cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
		
		int HumanIndex = cPaintMap.GetIndexOfHuman(0);
        int Score = cGame.Players[HumanIndex].Score;
		
		string EventName = "Loose";
		var EventData = new System.Collections.Generic.Dictionary<string, object>()
		{
			{"Level", cSettings.LevelNum},
			{"Score", Score},
			{"Mode", cSettings.SessionType.ToString()},
			{"Gametype", cSettings.GameType.ToString()}
		};
										
		UnityEngine.Analytics.Analytics.CustomEvent(EventName, EventData);
		
        // A first failure on a swamp level hides the retry button and shows the swamp panel
        // instead; swamp levels already scored still allow a retry.
        if (cSettings.CurrentCampaignLevelIsInSwamp && CurrentLevelScore <= 0)
        {
            ButtonRetry.SetActive(false);
            GameFailed.SetActive(false);
            SwampFailed.SetActive(true);
        }
        else
        {
            ButtonRetry.SetActive(true);
            GameFailed.SetActive(true);
            SwampFailed.SetActive(false);
        }

        CheatExplanation.SetActive(false);

	    InitializePlayerSprite();	
       
        LevelName.text = cSettings.LevelName;
	    lAccountCoins.text = GameState.Data.NumCoins.ToString();

        // Only the FIRST_COVER_PERCENT modality shows TOO SLOW; every other modality shows TIME
        // OVER.
        if (cSettings.GameType== eGameModality.FIRST_COVER_PERCENT)
        {
            lReason.text="TOO SLOW";
        }else
        {
            lReason.text = "TIME OVER";
        }

        ShowEveryPlayButton();
	}

	public void ShowEveryPlayButton()
	{
		if (Everyplay.IsSupported())
		{
			if (Everyplay.IsRecording())
			{
				Everyplay.StopRecording();
			}

			 int HumanIndex = cPaintMap.GetIndexOfHuman(0);
			 int Score = cGame.Players[HumanIndex].Score;
			 
			 Everyplay.SetMetadata ("gamename", "Brush Master");
			 Everyplay.SetMetadata ("level", cSettings.LevelNum);
			 Everyplay.SetMetadata ("level_name", "LEVEL " + cSettings.LevelNum);
			 Everyplay.SetMetadata ("score", Score);

			EveryPlayButton.SetActive(true);
	
			// Zero scale hides the button until its UITweener plays forward from the start.
			EveryPlayButton.transform.localScale=Vector3.zero;
	
			EveryPlayButton.GetComponent<UITweener>().PlayForward();
		}
	}
	   
    protected void InitializePlayerSprite()
    {
        // The winner's avatar comes from LastWinnerColor and the loser's from the human's colour
        // index; each colour tints both the sprite and its splash.
        Color WinningColor = cPaintMap.GetColorFromIndex(cGame.GameType.LastWinnerColor);
        ePlayerMesh WinningMesh = cPaintMap.GetMeshOfColor(cGame.GameType.LastWinnerColor);
        WinnerSprite.spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(WinningMesh);
	    WinnerSprite.color = WinningColor;
	    WinnerSplash.color = WinningColor;

        byte HumanColorIndex = cPaintMap.GetColorOfHuman();
        Color LooserColor = cPaintMap.GetColorFromIndex(HumanColorIndex);
        ePlayerMesh LooserMesh = cPaintMap.GetMeshOfColor(HumanColorIndex);
        LooserSprite.spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(LooserMesh);
        LooserSprite.color = LooserColor;
        LooserSplash.color = LooserColor;
    }

    public void BuyCheats()
    {
        // The price is read from the label's text, so that label must hold a plain integer or
        // int.Parse throws. Coins are spent only when the balance covers the cost, and the save
        // happens before the retry starts.
        int Cost = int.Parse(lCheatsCost.text);
        if (GameState.Data.NumCoins >= Cost)
        {
            GameState.Data.NumCoins -= Cost;
            GameState.Save();

            lAccountCoins.text = GameState.Data.NumCoins.ToString();
            GiveCheats();
        }
        else
        {
            OpenBuyCoinsScreen();
        }
    }

    public void OpenBuyCoinsScreen()
    {
        // Relies on a child named OpenBuyCoins that handles an OnActivate message.
        transform.FindChild("OpenBuyCoins").SendMessage("OnActivate");
    }

    void GiveCheats()
    {
        cGame.Game.UseCampaignCheats = true;
        // Replays through the retry button's transition with UseCampaignCheats already set on the
        // game.
        ButtonRetry.GetComponent<ScreenTransition>().Execute();
    }
}

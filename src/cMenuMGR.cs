/*
 * Controls the menu scene. Awake registers the static menuMGR, closes any open network session,
 * and opens whichever screen cSettings.ScreenToOpenAfterLoad asks for in place of the main menu.
 * It may also show a video ad. The public methods serve menu buttons: one prepares a local battle
 * from saved or default settings, and another scrolls the campaign map to the page holding the
 * first level still stored as -1.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class cMenuMGR : MonoBehaviour
{
	public static cMenuMGR	menuMGR;

	public GameObject	scr_Campaign;		// Campaign menu.
	public GameObject	scr_MainMenu;		// Main menu.
	public GameObject	scr_Multiplayer;	// Multiplayer menu.
	public GameObject	scr_Presentation;	// Trailer Screen
	public GameObject	scr_CampaignBattleSelection;	// Campaign battle selection screen.
    public GameObject scr_Social;

    public GameObject Social_NumNewMsgs;

    public GameObject Social_PlayedChallengesTable;
    public GameObject Prefab_PlayedChallenge;
    
    [HideInInspector]
	public eSceneName	Scene;			// What map will be used
	[HideInInspector]
	public eGameModality	GameType;	// What game modality is going to be played		
	
	public GameObject prefab_NetworkManager;
	public scrMap scr_Map;

	void Awake()
	{
		menuMGR = this;

        // Check to see if any network connections currently exist.
        if (NetworkManager.Instance != null)
        {
            NetworkManager.Disconnect();
        }

        // Default, MainMenu and any unlisted value keep the main menu, which is then left
        // untouched.
        GameObject GO = scr_MainMenu;
        switch(cSettings.ScreenToOpenAfterLoad)
        {
            case eMenuScenes.Default:
            case eMenuScenes.MainMenu: GO = scr_MainMenu; break;
            case eMenuScenes.Campaign_Map: GO = scr_Campaign; break;
            case eMenuScenes.Campaign_Versus: GO = scr_CampaignBattleSelection; break;
            case eMenuScenes.Multiplayer: GO = scr_Multiplayer; break;
            case eMenuScenes.Presentation: GO = scr_Presentation; break;
            case eMenuScenes.Challenges: GO = scr_Social; break;

        }

        if (GO != scr_MainMenu)
        {
            scr_MainMenu.SetActive(false);
            GO.SetActive(true);
        }
        if (ShouldShowVideoAd())
        {
            Advertisement.Show();
        }
	}

    /// <summary>
    /// An ad is shown only when one is ready, game data is loaded, and GetLevelScore(3) is not
    /// negative.
    /// </summary>
    bool ShouldShowVideoAd()
    {
        if (!Advertisement.IsReady())
        {
            return false;
        }
        if (GameState.Data == null)
        {
            return false;
        }
        if (GameState.Data.MyData.GetLevelScore(3) < 0)
        {
            return false;
        }
        return true;
    }

    public void Start()
    {

    }

	public void SetCampaignOff()
	{
		cSettings.SessionType	= eSessionType.BATTLE;	
		string DEFAULT_GAME_SETTINGS = "Modality=MORE_COVER_IN_TIME,Level=NOTEBOOK,Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='Player'),Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=5, AI=AI_HARD, Mesh=1, Name='Player')";
		// Saved settings under MultiplayerData take priority, and the default string applies only
		// when that key is missing.
		string settings	= PlayerPrefs.GetString("MultiplayerData", DEFAULT_GAME_SETTINGS);
		cSettings.DeSerialize(settings);
	}
	
	public void OffsetCampaignPanelToLastLevel()
	{
		Transform T = scr_Campaign.transform.FindChild("SlidingPanel");

        // Example: if level 14 is the first stored as -1, its page is 2, so ScreenPage is 1 and
        // the panel moves to x = -832.5. Page 1 gives 0 and page 3 gives -1665. The very high
        // strength makes the panel arrive almost at once.
        int ScreenPage = GetScreenOfLastEnabledLevel() -1;
        ScreenPage = Mathf.Clamp(ScreenPage,0,2);
		SpringPanel.Begin(T.gameObject, new Vector3(-1665f * ScreenPage / 2f , 0 , 0), 1000000);

	}

    int GetScreenOfLastEnabledLevel()
    {
        for (int i = 1; i < 31; i++)
        {
            // Missing keys read as -2, so only levels stored as -1 match. Because (i-1)/10 is
            // integer division, levels 1-30 map to pages 1-3, and the result is 1 when no level
            // matches.
            if (PlayerPrefs.GetInt("Level " + i + " Num Stars", -2) == -1)
            {
                return Mathf.Min(3,Mathf.FloorToInt((i-1) / 10) + 1);
            }
        }
        return 1;
    }

    public void OpenLocalBattleScreen(GameObject Button)
    {

        cSettings.SessionType = eSessionType.BATTLE;
        cSettings.LoadPlayerDescriptors();
        // The button must carry a UIButtonActivateEx, which is executed directly after the
        // settings are loaded.
        Button.GetComponent<UIButtonActivateEx>().Execute();
    }
}

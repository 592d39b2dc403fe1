/*
 * Drives one node of the campaign map. Awake fills any unassigned references from child transforms
 * found by path and works out a level number if none was set. Setup reads the saved best score and
 * the star thresholds held in BattleDescriptor, then picks enabled or disabled visuals, the
 * connection slider fill, the boundary flag and the star colours, and returns the star count.
 * GetIsBoundary counts completed predecessors in ConnectedFrom. OnStartLevel copies this level's
 * settings into cSettings and records it as the last played level; scrMap reads both after the
 * battle.
 */
using System;
using UnityEngine;

public class ManageCampaignLevel : MonoBehaviour
{
    public int LevelNum;
    public String VisualLevelNum = String.Empty;
    [HideInInspector]
    public String BattleDescriptor;
    public Transform StarsRoot;
    public Transform EnabledUI;
    public Transform DisabledUI;
    public UILabel Label_LevelNum;
    public Color StarsEnabledColor = Color.white;
    public Color StarsDisabledColor = new Color(0.2f, 0.2f, 0.2f, 0.2f);
    public Transform BoundaryFlag;
    public Transform Connections;
    public Transform Clouds;
    public ManageCampaignLevel[] ConnectedFrom;
    public bool IsSwamp;
    public PayWall payWall;
    public GameObject RewardScreen;
    [HideInInspector]
    public int IsBoundary;
    
    void Awake()
    {
        if (!EnabledUI)
        {
            EnabledUI = this.transform.FindChild("Enabled");
        }

        if (!DisabledUI)
        {
            DisabledUI = this.transform.FindChild("Disabled");
        }

        if (!StarsRoot)
        {
            StarsRoot = this.transform.FindChild("Enabled/Stars");
        }

        if (!BoundaryFlag)
        {
            BoundaryFlag = this.transform.FindChild("Shine");
        }

        if (!Connections)
        {
            Connections = this.transform.FindChild("Ways");
        }

        if (!Clouds)
        {
            Clouds = this.transform.FindChild("Disabled/CloudsG");
        }

        // A LevelNum of zero or less counts as unset. A non-numeric label text makes
        // Convert.ToInt32 throw; without a label, the value from Tools.IndexOfChild plus one is
        // used.
        if (LevelNum <= 0)
        {
            if (Label_LevelNum)
            {
                LevelNum = Convert.ToInt32(Label_LevelNum.text);
            }
            else
            {
                LevelNum = Tools.IndexOfChild(this.transform) + 1;
            }
        }
    }

    public int Setup(bool UpdateBrushLocation = true)
    {
        // Outside play mode it returns 0 before reading save data, so edit-time calls add no
        // stars.
        if (!Application.isPlaying)
        {
            return 0;
        }

        int[] ThresholdScores = null;

        cSettings.DeSerializeStarScores(BattleDescriptor, ref ThresholdScores);

        int BestScore = GameState.Data.MyData.GetLevelScore(LevelNum);

        IsBoundary = GetIsBoundary(BestScore);
        // The swamp reset stores -1, which counts as unplayed here. A score of 0 or more, or any
        // completed predecessor (IsBoundary > 0), makes the node show as enabled.
        bool bDidPlayThisLevel = BestScore >= 0 || (IsBoundary > 0);

        // Right after an unlock, a frontier node with exactly one completed predecessor that links
        // from the level just played stays disabled. scrMap then fills the sliders and calls
        // Setup(false) after clearing the result, which reveals it. A node with two completed
        // predecessors (IsBoundary 2) is not held back.
        if (cSettings.CampaignBattleResult == eCampaignBattleResult.UNLOCK_LEVEL && IsBoundary == 1 && IsConnectedToLevel(GameState.Data.LastPlayedCampaignLevel))
        {
            bDidPlayThisLevel = false;
        }

        DisabledUI.gameObject.SetActive(!bDidPlayThisLevel);
        EnabledUI.gameObject.SetActive(bDidPlayThisLevel);

        for (int i = 0, iMax = Connections.childCount; i < iMax; ++i)
        {
            // Path sliders are full only for a played, non-frontier node; frontier or disabled
            // nodes show empty paths.
            Connections.GetChild(i).GetComponent<UISlider>().value = (IsBoundary > 0 || !bDidPlayThisLevel) ? 0.0f : 1.0f;
        }

        BoundaryFlag.gameObject.SetActive(IsBoundary > 0 && bDidPlayThisLevel);

        // The animated map effects pass false so that their brush tween, not this jump, moves the
        // brush.
        if (UpdateBrushLocation && LevelNum == GameState.Data.LastPlayedCampaignLevel)
        {
            cMenuMGR.menuMGR.scr_Map.Brush.localPosition = transform.localPosition;
        }

        int NumStars = cSettings.GetNumStarsForScore(BestScore, ThresholdScores);

        if (!bDidPlayThisLevel)
        {
            return NumStars;
        }

        for (int i = 0; i < 3; ++i)
        {
            // Star children are coloured in reverse: i = 0 colours child 2. With NumStars 2,
            // children 2 and 1 are enabled and child 0 is dimmed, so StarsRoot needs at least
            // three children.
            StarsRoot.GetChild(2 - i).GetComponent<UIWidget>().color = (i < NumStars) ? StarsEnabledColor : StarsDisabledColor;
        }

        if (Label_LevelNum)
        {
            Label_LevelNum.text = VisualLevelNum;
        }

        return NumStars;
    }

    /// <summary>
    /// Returns true if any entry in ConnectedFrom has this LevelNum; an empty array gives false.
    /// </summary>
    public bool IsConnectedToLevel(int Index)
    {
        for (int i = 0, iMax = ConnectedFrom.Length; i < iMax; ++i)
        {
            if (ConnectedFrom[i].LevelNum == Index)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns 0 for a level with a positive score and 1 for a node with no predecessors. Otherwise
    /// it returns the count of predecessors with a positive score. Example: an unscored level whose
    /// two predecessors scored 500 and -1 returns 1. A score of exactly 0 is not completed here,
    /// though Setup treats it as played.
    /// </summary>
    int GetIsBoundary(int CurrentScoreForLevel)
    {
        if (CurrentScoreForLevel > 0)
        {
            return 0;
        }

        if (ConnectedFrom.Length <= 0)
        {
            return 1;
        }

        int NumCompletedLevels = 0;

        for (int i = 0, iMax = ConnectedFrom.Length; i < iMax; ++i)
        {
            if (GameState.Data.MyData.GetLevelScore(ConnectedFrom[i].LevelNum) > 0)
            {
                ++NumCompletedLevels;
            }
        }

        return NumCompletedLevels;
    }

    public void OnStartLevel()
    {
        cSettings.DeSerialize(BattleDescriptor);
        cSettings.LevelNum = LevelNum;
        // Example: VisualLevelNum "7" gives "LEVEL 7"; an empty one falls back to the upper-cased
        // readable scene name.
        cSettings.LevelName = String.IsNullOrEmpty(VisualLevelNum) ? cSettings.GetSceneReadableName(cSettings.Scene).ToUpper() : "LEVEL " + VisualLevelNum;
        cSettings.SessionType = eSessionType.CAMPAIGN;
        // Only an uncompleted swamp level raises the flag, so losing a replay of a cleared swamp
        // level triggers no swamp reset on the map.
        cSettings.CurrentCampaignLevelIsInSwamp = IsSwamp && !(GameState.Data.MyData.GetLevelScore(LevelNum) > 0);
        // scrMap.OnEnable treats CANCEL as no result, so no unlock or swamp effect plays unless
        // another result is set before the map reopens.
        cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
        GameState.Data.LastPlayedCampaignLevel = LevelNum;
    }
}

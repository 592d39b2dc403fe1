/*
 * Runs the campaign map screen. On enable it requests clash mob data (throttled), runs Setup on
 * every level node, and sums their stars into NumStars. It then centres the map on the brush and
 * plays either the unlock effect after a win or unlock, or the swamp reset after losing an
 * uncompleted swamp level. The effects share cSettings.CampaignBattleResult,
 * cSettings.CurrentCampaignLevelIsInSwamp and GameState.Data.LastPlayedCampaignLevel, and reset
 * the first two to CANCEL and false. Clicking a level either shows its paywall or prepares the
 * battle through OnStartLevel and runs the screen transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scrMap : MonoBehaviour
{
    public AudioSource SoundWaterFilling;
    public AudioSource SoundUnlockLevel;
    public AudioSource SoundSwampReset;
    public Transform Brush;
    public Transform LevelsRoot;
    public Transform SwampEffect;
    public int NumStars;
    public ManageClashMob[] ClashMobs;

    public void OnLevelClicked()
    {
        // The clicked button must be a direct child of the level node that holds
        // ManageCampaignLevel.
        ManageCampaignLevel LevelManager = UIButton.current.transform.parent.GetComponent<ManageCampaignLevel>();
        
        if (LevelManager.payWall != null && LevelManager.payWall.ShouldShowPayWall(this))
        {
            LevelManager.payWall.ShowPayWall();
            return;
        }

        LevelManager.OnStartLevel();

        GetComponent<ScreenTransition>().Execute();
    }

    void OnEnable()
    {
        GetClashMobs();

        NumStars = 0;
        // The brush starts on the first child; Setup moves it onto the last played level when one
        // matches, before centring.
        Brush.localPosition = LevelsRoot.GetChild(0).localPosition;

        for (int i = 0, imax = LevelsRoot.childCount; i < imax; ++i)
        {
            ManageCampaignLevel Script = LevelsRoot.GetChild(i).GetComponent<ManageCampaignLevel>();

            if (Script != null)
            {
                NumStars += Script.Setup();
            }
        }

        CenterMapOnObject(Brush);

        if (cSettings.CampaignBattleResult == eCampaignBattleResult.WON || cSettings.CampaignBattleResult == eCampaignBattleResult.UNLOCK_LEVEL)
        {
            StartCoroutine(PlayEffect_LevelsUnlocked());
        }
        else if (cSettings.CampaignBattleResult == eCampaignBattleResult.LOOSE && cSettings.CurrentCampaignLevelIsInSwamp)
        {
            StartCoroutine(PlayEffect_ResetSwamp());
        }
        else
        {
            // Any other result is cleared here so that no stale result starts an effect on the
            // next enable.
            cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
            cSettings.CurrentCampaignLevelIsInSwamp = false;
        }

        cSettings.SessionType = eSessionType.CAMPAIGN;
    }

    void CenterMapOnObject(Transform obj)
    {
        Transform MapRoot = this.transform.FindChild("Niveles");
        // Offsets the "Niveles" root by the negated brush position, with x and y scaled by a fixed
        // factor and z left as is.
        Vector3 NewLoc = -obj.localPosition;
        NewLoc.Scale(new Vector3(0.799872f, 0.799872f, 1.0f));
        MapRoot.localPosition = NewLoc;
    }

    public void CollectTreasure()
    {
        GameState.Data.NumCoins += 1000;
        GameState.Save();
    }

    ManageCampaignLevel GetLevelManager(int LevelNum)
    {
        for (int i = 0, imax = LevelsRoot.childCount; i < imax; ++i)
        {
            ManageCampaignLevel LevelManager = LevelsRoot.GetChild(i).GetComponent<ManageCampaignLevel>();
            if (LevelManager != null && LevelManager.LevelNum == LevelNum)
            {
                return LevelManager;
            }
        }

        return null;
    }

    IEnumerator PlayEffect_LevelsUnlocked()
    {
        // Ensure scripts are fully initialized
        yield return null;

        // Captured before the loop below overwrites LastPlayedCampaignLevel.
        int LevelNum = GameState.Data.LastPlayedCampaignLevel;
        ManageCampaignLevel LevelManager = GetLevelManager(LevelNum);

        Transform LevelRoot = LevelManager.transform;
        UISlider[] Sliders = LevelRoot.FindChild("Ways").GetComponentsInChildren<UISlider>();

        int nSliders = Sliders.Length;

        // A node with no paths only shows its reward, and only after an unlock.
        if (nSliders == 0)
        {  
            // If in first level there is no more connections
            // Show reward
            if (LevelManager.RewardScreen && cSettings.CampaignBattleResult == eCampaignBattleResult.UNLOCK_LEVEL)
            {
                LevelManager.RewardScreen.SetActive(true);
            }

            yield break;
        }

        List<ManageCampaignLevel> ConnectedLevels = new List<ManageCampaignLevel>();
        Vector3 ChrPos = Brush.localPosition;
        for (int i = 0, iMax = LevelsRoot.childCount; i < iMax; ++i)
        {

            ManageCampaignLevel Script = LevelsRoot.GetChild(i).GetComponent<ManageCampaignLevel>();

            if (Script != null && Script.IsConnectedToLevel(LevelNum))
            {
                ConnectedLevels.Add(Script);

                // The second test holds until the first reassignment, so the first connected node
                // always becomes the brush target; later ones replace it only if they have a
                // VisualLevelNum. Example: with levels 5 and 6 linking from 4 and level 6
                // unlabelled, the target stays 5.
                if (!string.IsNullOrEmpty(Script.VisualLevelNum) || (LevelNum == GameState.Data.LastPlayedCampaignLevel))
                {
                    GameState.Data.LastPlayedCampaignLevel = Script.LevelNum;
                    ChrPos = Script.transform.localPosition;
                }
            }
        }

        bool bShowReward = false;

        if (cSettings.CampaignBattleResult == eCampaignBattleResult.UNLOCK_LEVEL)
        {
            cSettings.CurrentCampaignLevelIsInSwamp = false;
            cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
            bShowReward = true;

            SoundWaterFilling.Play();
            float CurrentTime = 0.0f;
            // The fill lasts half the clip length, and CurrentTime is clamped so the last frame
            // sets every slider to exactly 1.
            float MaxTime = SoundWaterFilling.clip.length * 0.5f;

            while (CurrentTime < MaxTime)
            {
                CurrentTime += Time.deltaTime;

                if (CurrentTime > MaxTime)
                {
                    CurrentTime = MaxTime;

                }
                float dt = CurrentTime / MaxTime;

                for (int i = 0, iMax = Sliders.Length; i < iMax; ++i)
                {
                    Sliders[i].value = dt;
                }

                yield return null;
            }

            SoundWaterFilling.Stop();
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }

        cSettings.CurrentCampaignLevelIsInSwamp = false;
        cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;

        // Setup runs after the result is cleared, so the check that held back newly unlocked nodes
        // no longer applies. Passing false leaves the brush to the tween.
        for (int i = 0, iMax = ConnectedLevels.Count; i < iMax; ++i)
        {
            ConnectedLevels[i].Setup(false);
        }

        SoundUnlockLevel.Play();
        TweenPosition.Begin(Brush.gameObject, 1.0f, ChrPos);

        // The wait matches the one-second tween before the reward appears.
        yield return new WaitForSeconds(1.0f);

        // Wait until tween positions finish, show reward
        if (LevelManager.RewardScreen && bShowReward)
        {
            LevelManager.RewardScreen.SetActive(true);
        }

    }

    IEnumerator PlayEffect_ResetSwamp()
    {
        yield return new WaitForSeconds(2.0f);

        ManageCampaignLevel mgr = GetLevelManager(GameState.Data.LastPlayedCampaignLevel);
        List<ManageCampaignLevel> Swamp = new List<ManageCampaignLevel>();

        Vector3 MoveChrToPos = Brush.localPosition;

        SoundSwampReset.Play();
        int CloudIndex = 0;

        // Walks backward through the chain of swamp levels. Each one has its score reset to -1 and
        // gets the next cloud child, so SwampEffect needs one child per level in the chain. The
        // brush target and LastPlayedCampaignLevel end on the earliest swamp level reached.
        while (mgr)
        {
            GameState.Data.MyData.SetLevelScore(mgr.LevelNum, -1);
            Swamp.Add(mgr);
            Transform Cloud = SwampEffect.GetChild(CloudIndex++);
            Cloud.localPosition = mgr.transform.localPosition;
            Cloud.gameObject.SetActive(true);
            Cloud.GetComponent<TweenAlpha>().PlayForward();
            Cloud.GetComponent<TweenScale>().PlayForward();
            MoveChrToPos = Cloud.localPosition;
            mgr = GetPreviousSwampLevel(mgr);

            if (mgr != null)
            {
                GameState.Data.LastPlayedCampaignLevel = mgr.LevelNum;
            }
        }

        cSettings.CurrentCampaignLevelIsInSwamp = false;
        cSettings.CampaignBattleResult = eCampaignBattleResult.CANCEL;
        // The reset scores are written to storage once, after the whole chain is processed.
        GameState.Save();

        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(Brush.gameObject, 1.0f, MoveChrToPos);

        foreach (ManageCampaignLevel Mgr in Swamp)
        {
            // Redraws each reset level as unplayed or frontier, leaving the brush to the tween.
            Mgr.Setup(false);
        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < CloudIndex; ++i)
        {
            SwampEffect.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first swamp predecessor in ConnectedFrom order; null ends the chain.
    /// </summary>
    ManageCampaignLevel GetPreviousSwampLevel(ManageCampaignLevel Mgr)
    {
        for (int i = 0, iMax = Mgr.ConnectedFrom.Length; i < iMax; ++i)
        {
            if (Mgr.ConnectedFrom[i].IsSwamp)
            {
                return Mgr.ConnectedFrom[i];
            }
        }

        return null;
    }

    void GetClashMobs()
    {
        float Now = Time.realtimeSinceStartup;
        float Elapsed = Now - GameState.LastTimeFriendsDataWasRequested;

        // The timestamp is updated before the request is sent, so a failed request also counts
        // towards the minimum interval.
        if (Elapsed < GameState.MinTimeBetweenFriendsDataRequests)
        {
            return;
        }

        GameState.LastTimeFriendsDataWasRequested = Now;

        string QueryIDs = string.Empty;

        // Builds a comma-separated list with no trailing comma; three entries give "A,B,C".
        for (int i = 0, iMax = ClashMobs.Length; i < iMax; ++i)
        {
            if (i > 0)
            {
                QueryIDs += ",";
            }
            QueryIDs += ClashMobs[i].NameID;
        }

        I2Service.GetClashMobsData(QueryIDs, OnClashMobsUpdated);
    }

    void OnClashMobsUpdated(bool Succeded, System.Collections.Generic.List<I2ClashMob> clashmobs)
    {
        // On failure the previous cSettings.ClashMobs list and the entry displays stay as they
        // were.
        if (!Succeded)
        {
            return;
        }

        cSettings.ClashMobs = clashmobs;

        for (int i = 0, iMax = ClashMobs.Length; i < iMax; ++i)
        {
            ClashMobs[i].Setup();
        }
    }
}

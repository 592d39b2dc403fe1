/*
 * Prepares the battle setup screen. On enable it marks the session as a battle, arranges
 * cSettings.PlayerDescriptors into exactly eight slots, refreshes each player button under
 * PlayersRoot, and shows the sprite for the chosen scene. The static CurrentPlayer and
 * CurrentPlayerIndex are written by PlayerSelectionButton when an active slot is clicked, and are
 * read by the player setup screen. Presets and saved settings are loaded through
 * cSettings.DeSerialize. StartBattle saves the serialised settings to PlayerPrefs under
 * BattleSettings before opening the scene.
 */
using UnityEngine;
using System;
using I2.Loc;

public class MenuScreenBattle_MainSetup : UnityEngine.MonoBehaviour
{
    public static cPlayerDescriptor CurrentPlayer;
    public static int CurrentPlayerIndex;

    public Transform PlayersRoot;

    public UISprite MapSprite;

    void OnEnable()
    {
        cSettings.SessionType = eSessionType.BATTLE;
        InitializeBattleSetup();

        // Each child of PlayersRoot is refreshed by its index and needs a PlayerSelectionButton
        // component, or the call in UpdatePlayer throws.
        for (int i = 0, iMax = PlayersRoot.childCount; i < iMax; i++)
        {
            UpdatePlayer(i);
        }

        SetupMapSprite();
    }

    /// <summary>
    /// Try not to change the order of descs. 
    /// </summary>
    void InitializeBattleSetup()
    {
        //if we have 8, better not go on.
        if (cSettings.PlayerDescriptors.Count >= 8) return;

        // Slot order works in three passes. Local humans go to the slot given by the integer value
        // of their CtrlType. Remaining descriptors fill the lowest free slots in list order. Any
        // slot still empty gets a new random AI descriptor.
        cPlayerDescriptor[] descs = new cPlayerDescriptor[8];

        for (int i = 0; i < descs.Length; i++) descs[i] = null;

        //keep human players where they where
        foreach (cPlayerDescriptor c in cSettings.PlayerDescriptors)
        {
            // If two local humans share a control type, the later one takes the slot and the
            // earlier one is not kept.
            if (c.IsLocalHuman()) descs[(int)c.CtrlType] = c;
        }

        foreach (cPlayerDescriptor c in cSettings.PlayerDescriptors)
        {
            if (!c.IsLocalHuman())
            {
                for (int i = 0; i < descs.Length; i++)
                {
                    if (descs[i] == null)
                    {
                        descs[i] = c;
                        break;
                    }
                }
            }
        }

        //if we don't have a desc for an AI, just create one
        for (int i = 0; i < descs.Length; i++)
        {
            if (descs[i] == null)
            {
                // Random.Range with int arguments excludes the upper bound, so the colour is 1 to
                // 7 and the mesh is 0 to 7.
                descs[i] = new cPlayerDescriptor(ePlayerRadius.NORMAL, ePlayerSpeed.USE_RADIUS, (byte)UnityEngine.Random.Range(1, 8),
                    BrushCtrl.AI_HARD, (ePlayerMesh)UnityEngine.Random.Range(0, 8), false);
            }
        }

        // The list is rebuilt in slot order, so afterwards it holds eight entries, and later calls
        // return early at the count check.
        cSettings.PlayerDescriptors.Clear();
        for (int i = 0; i < descs.Length; i++)
        {
            cSettings.PlayerDescriptors.Add(descs[i]);
        }
    }

    public void ApplyDefaultBattleDescriptor()
    {
        string defaultSetting = "Modality=MORE_COVER_IN_TIME,Level=NOTEBOOK,Player=(Radius=BIG, Speed=USE_RADIUS, Color=1, AI=HUMAN_1, Mesh=0, Name='Player'),Player=(Radius=NORMAL, Speed=USE_RADIUS, Color=5, AI=AI_HARD, Mesh=1, Name='Player')";
        // Restores the setup last saved by SaveBattleSettings, or falls back to the built-in
        // two-player string when nothing is stored.
        string settings = PlayerPrefs.GetString("BattleSettings", defaultSetting);
        cSettings.DeSerialize(settings);
    }

    public void SetupMapSprite()
    {
        // The map sprite is chosen by the name of the cSettings.Scene enum value.
        string SceneName = cSettings.Scene.ToString();
        MapSprite.spriteName = SceneName;
    }

    #region players checkout

    private void UpdatePlayer(int Index)
    {
        PlayersRoot.GetChild(Index).GetComponent<PlayerSelectionButton>().UpdatePlayer();
    }

    public void UpdateCurrentPlayer()
    {
        UpdatePlayer(CurrentPlayerIndex);
    }

    public void DisableSelectedPlayer()
    {
        // CurrentPlayer must already have been set by a slot click; CurrentPlayerIndex chooses
        // which button is redrawn.
        CurrentPlayer.bActive = false;
        UpdatePlayer(CurrentPlayerIndex);
    }
    #endregion

    private void SaveBattleSettings()
    {
        string settings = cSettings.Serialize();
        PlayerPrefs.SetString("BattleSettings", settings);
    }

    public void StartBattle()
    {
        cSettings.SessionType = eSessionType.BATTLE;
        // Settings are saved before the scene opens, so the next ApplyDefaultBattleDescriptor call
        // restores this setup.
        SaveBattleSettings();
        NetworkManager.OpenScene(cSettings.Scene);
    }

    public void ApplyPreset()
    {
        // Reads the preset string from the Note component on the button that raised the current
        // NGUI click.
        Note note = UIButton.current.GetComponent<Note>();

        //just in case
        if (string.IsNullOrEmpty(note.Value))
        {
            ApplyDefaultBattleDescriptor();
        }
        else
        {
            cSettings.DeSerialize(note.Value);
        }

        // Re-running OnEnable arranges the loaded descriptors into eight slots again, then
        // refreshes the buttons and the map sprite.
        OnEnable();

    }

    public void LogBattle()
    {
        string settings = cSettings.Serialize();
        Debug.Log(settings);
    }
}

/*
 * Keeps one manager alive across scene loads and offers static helpers: random battle codes, a
 * shortened device name, scene loading by enum or by name, and forwarding a battle start to the
 * tournament score object when it exists. OpenScene saves GameState before each load, including a
 * reload of the current scene.
 */
using System;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : MonoBehaviour
{
    public static int NetworkLevelPrefix = 0;
    public NetworkManager()
    {

    }

    public static NetworkManager Instance = null;

    static public bool IsServer()
    {
        return false;
    }

    static public bool IsClient()
    {
        return false;
    }

    /// <summary>
    /// Only the array's length of six matters: each slot is replaced by a random pick from the 36
    /// letters and digits. The int overload of Random.Range excludes its upper bound, so every
    /// index is valid.
    /// </summary>
    public static string GenerateBattleCode()
    {
        char[] chars = "123456".ToCharArray();
        string source = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        for (int i = 0; i < chars.Length; ++i)
            chars[i] = source[UnityEngine.Random.Range(0, source.Length)];

        return new string(chars);
    }

    static public bool IsConnected()
    {
        return IsServer() || IsClient();
    }

    static public string GetTrimmedDeviceName()
    {
        // Names longer than six characters are cut to their first six, then upper-cased.
        if (SystemInfo.deviceName.Length > 6)
            return SystemInfo.deviceName.Substring(0, 6).ToUpper();
        else
            return SystemInfo.deviceName.ToUpper();
    }

    static public void Disconnect()
    {
        // Requires Awake to have set Instance, which is dereferenced here.
        Destroy(Instance.gameObject);
    }
    /// <summary>
    /// The newest instance replaces Instance and survives scene loads; the older one is destroyed.
    /// </summary>
    void Awake()
    {
        if (Instance != null && Instance != this) Destroy(Instance.gameObject);
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void OpenScene(eSceneName Scene)
    {
        GameState.Save();
        switch (Scene)
        {
            // CURRENT reloads the active scene by name; unlisted values fall back to US_Notebook.
            case (eSceneName.CURRENT): OpenScene(SceneManager.GetActiveScene().name); break;
            case (eSceneName.Menu): OpenScene("Level_Menu"); break;
            case (eSceneName.US_Notebook): OpenScene("US_Notebook"); break;
            case (eSceneName.US_Palete): OpenScene("US_Palete"); break;
            case (eSceneName.US_LCD): OpenScene("US_LCD"); break;
            case (eSceneName.US_iPad): OpenScene("US_IPAD"); break;
            case (eSceneName.CH_Bamboo): OpenScene("CH_Bamboo"); break;
            case (eSceneName.CH_Lake): OpenScene("CH_Lake"); break;
            case (eSceneName.CH_Parchment): OpenScene("CH_Parchment"); break;
            case (eSceneName.CH_Temple): OpenScene("CH_Temple"); break;
            default: OpenScene("US_Notebook"); break;
        }
    }

    public static void OpenScene(string LevelName)
    {
        SceneManager.LoadScene(LevelName);
    }

    static public void StartSendingReceiving()
    {
    }

    public void StartBattle(int LevelPrefix = 0)
    {
        if (scrTournamentScore.Instance != null)
            scrTournamentScore.Instance.DoStartBattle();
    }
}

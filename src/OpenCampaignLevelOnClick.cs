/*
 * Maps each eSceneName value to a scene name and loads it with SceneManager.LoadScene, falling
 * back to US_Notebook for any unlisted value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenCampaignLevelOnClick : MonoBehaviour
{
    public static void OpenScene(eSceneName Scene)
    {
        switch (Scene)
        {
            case eSceneName.US_Notebook:
                OpenScene("US_Notebook");
                break;
            case eSceneName.US_Palete:
                OpenScene("US_Palete");
                break;
            case eSceneName.US_LCD:
                OpenScene("US_LCD");
                break;
            case eSceneName.US_iPad:
                // The iPad case loads "US_IPAD", in different casing from the enum name, so the
                // scene must carry exactly that name.
                OpenScene("US_IPAD");
                break;
            case eSceneName.CH_Bamboo:
                OpenScene("CH_Bamboo");
                break;
            case eSceneName.CH_Lake:
                OpenScene("CH_Lake");
                break;
            case eSceneName.CH_Parchment:
                OpenScene("CH_Parchment");
                break;
            case eSceneName.CH_Temple:
                OpenScene("CH_Temple");
                break;
            default:
                OpenScene("US_Notebook");
                break;
        }
    }

    public static void OpenScene(string LevelName)
    {
        SceneManager.LoadScene(LevelName);
    }
}

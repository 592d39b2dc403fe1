/*
 * Runs the pre-battle countdown screen. On enable it shows the playing characters, parks the rest
 * far away, and arranges owned players on a circle. When offline it starts the countdown at once;
 * otherwise StartCountDownIfAllPlayersAreReady starts it once every remote, owned player is ready.
 * The countdown coroutine starts Everyplay recording where supported, waits, shows the panel for
 * the current game type, and ramps the camera startup value over 3.2 seconds. It then enables the
 * HUD and hides this screen.
 */
using System.Collections;
using UnityEngine;

public class MenuScreen_CountDown : MonoBehaviour
{
    public GameObject Object_CountDownSequence;

    private void OnEnable()
    {
        ShowPlayers();

        if (!NetworkManager.IsConnected())
        {
            StartCountDown();
        }
    }

    void ShowPlayers()
    {
        int NumPlayersToShow = 0;

        for (int i = 0; i < cGame.Players.Count; ++i)
        {
            cPlayer p = cGame.Players[i];

            if (p.ShouldPlay())
            {
                p.gameObject.SetActive(true);
                NumPlayersToShow++;
            }
            else
            {
                p.gameObject.SetActive(false);
                // Each hidden player sits 10000 units along -x and 20 units apart in z by index,
                // so the parked models do not overlap.
                p.mTransform.position = Vector3.left * 10000.0f + Vector3.forward * i * 20.0f;
            }
        }

        // Distribute Players in a circle on the floor

        float delta = 360.0f / NumPlayersToShow;

        // The counter is reused as the slot index on the circle.
        NumPlayersToShow = 0;

        for (int i = 0; i < cGame.Players.Count; ++i)
        {
            cPlayer p = cGame.Players[i];

            if (p.Desc.HasOwner())
            {
                // Slots are delta degrees apart, offset by 165, on a radius of 20 around
                // (50,0,50), each facing its own angle. Example: two players get slots at 165 and
                // 345 degrees.
                float angle = delta * NumPlayersToShow + 45.0f + 30.0f + 90.0f;
                p.mTransform.position = new Vector3(50.0f + 20.0f * Mathf.Sin(angle * Mathf.Deg2Rad),
                    0.0f,
                    50.0f + 20.0f * Mathf.Cos(angle * Mathf.Deg2Rad));
                p.mTransform.rotation = Quaternion.Euler(0.0f, angle, 0.0f);
                ++NumPlayersToShow;
            }
        }

        cGame.pCamera.CustomUpdate(true);
    }

    public void StartCountDownIfAllPlayersAreReady()
    {
        foreach (cPlayerDescriptor p in cSettings.PlayerDescriptors)
        {
            // Local players and descriptors without an owner never hold the countdown back.
            if (p.IsRemote() && p.HasOwner() && !p.pPlayer.ReadyToPlay)
            {
                return;
            }
        }

        StartCountDown();
    }

    public void StartCountDown()
    {
        Coroutiner.Start(PlayCountDownEffect());
    }

    IEnumerator PlayCountDownEffect()
    {
        if (Everyplay.IsSupported())
        {
            Everyplay.StartRecording();
        }

        yield return new WaitForSeconds(1.25f);

        GameObject ObjMode = null;

        switch (cSettings.GameType)
        {
            case eGameModality.FIRST_COVER_PERCENT:
                ObjMode = Object_CountDownSequence.transform.FindChild("FCP_mode").gameObject;
                break;

            case eGameModality.MORE_COVER_IN_TIME:
                ObjMode = Object_CountDownSequence.transform.FindChild("MCT_mode").gameObject;
                UILabel Label = ObjMode.transform.FindChild("Text2/Label").GetComponent<UILabel>();
                Label.text = cGame.GameType.TotalTime + " SECONDS";
                break;

            case eGameModality.INK_SURVIVAL:
                ObjMode = Object_CountDownSequence.transform.FindChild("IS_mode").gameObject;
                break;
        }

        ObjMode.SetActive(true);

        float t = 0.0f;

        while (t < 3.2f)
        {
            t += Time.deltaTime;
            // The ramp is linear: at t = 1.6 s the value is 0.5. It is set to exactly 1 after the
            // loop.
            cGame.pCamera.StartupPct = Mathf.Clamp01(t / 3.2f);
            yield return null;
        }

        cGame.pCamera.StartupPct = 1.0f;
        cGame.Game.scr_HUD.SetActive(true);
        MenuScreen_HUD.HUD.Initialize();

        // Deactivating ends the screen, so OnEnable runs again the next time it is shown.
        gameObject.SetActive(false);
    }
}

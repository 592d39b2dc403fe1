using UnityEngine;
using System.Collections;

/// <summary>
/// Stops opposing players for four seconds of unpaused time by zeroing their SpeedScale, and shows
/// a colored wave for 0.7 seconds. It then restores the saved speeds and finishes with OnStop and
/// DestroyPowerUp.
/// </summary>
public class cPowerUp_Clock : cPowerUp
{
    bool IsAHumanTeam(byte ColorIndex)
    {
        foreach (cPlayer Player in cGame.Players)
        {
            if (Player.ColorIndex == ColorIndex && Player.IsHuman())
                return true;
        }

        return false;
    }

    public override IEnumerator OnPickedEffect(cPlayer Player)
    {
        // setup cloud wave
        bool IsHumanTeam = IsAHumanTeam(Player.ColorIndex);

        // Saved speeds are indexed by position in cGame.Players, so the list order must not change
        // until they are restored.
        float[] aPerPlayerSpeeds = new float[cGame.Players.Count];
        for (int i = 0; i < cGame.Players.Count; i++)
        {
            // When the picker's color belongs to a human team, every other color freezes.
            // Otherwise everyone but the picker freezes, teammates included.
            if (!IsHumanTeam && cGame.Players[i] != Player || IsHumanTeam && cGame.Players[i].ColorIndex != Player.ColorIndex)
            {
                aPerPlayerSpeeds[i] = cGame.Players[i].SpeedScale;
                cGame.Players[i].SpeedScale = 0;
            }
        }

        bool bHasClockPowerUp = (Player.MagicClockRemainingTime > 0);

        Player.MagicClockRemainingTime = 4.0f;

        Transform WavePlane = this.transform.GetChild(0);
        WavePlane.gameObject.SetActive(true);
        WavePlane.GetComponent<UISprite>().color = Player.MyColor;

        Camera.main.GetComponent<cCamera>().ApplyShake(0.6f, 0.4f);

        yield return new WaitForSeconds(0.7f);

        // desactivate wave
        WavePlane.gameObject.SetActive(false);        

        // If a clock was already counting, this one only refreshes the shared timer to 4. The
        // earlier effect's loop keeps counting and restores the speeds it saved.
        if(bHasClockPowerUp == false)
        {
            while (Player.MagicClockRemainingTime > 0)
            {
                if (cGame.IsPaused() == false)
                {
                    Player.MagicClockRemainingTime -= Time.deltaTime;
                }
                yield return null;
            }

            for (int i = 0; i < cGame.Players.Count; i++)
            {
                if (!IsHumanTeam && cGame.Players[i] != Player || IsHumanTeam && cGame.Players[i].ColorIndex != Player.ColorIndex)
                {
                    cGame.Players[i].SpeedScale = aPerPlayerSpeeds[i];
                }
            }
        }

        OnStop(Player);

        DestroyPowerUp(Player);
    }
}

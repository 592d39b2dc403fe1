using UnityEngine;
using System.Collections;

/// <summary>
/// Picking this up adds 3 seconds of ink time. The effect then squashes the pickup, shrinking X and
/// Z to 0.3 while Y stretches to 1.35, hides its visuals and destroys it.
/// </summary>
public class cPowerUp_ExtraInk : cPowerUp
{
    public AudioSource AudioSource_Picked;

    //------------------------------------------
    public override void OnPicked(cPlayer Player)
    {
        base.OnPicked(Player);

        Player.InkAvailableTime += 3.0f;
    }

    //------------------------------------------
    public override void OnStop(cPlayer Player)
    {
        base.OnStop(Player);               
    }

    //------------------------------------------
    public override IEnumerator OnPickedEffect(cPlayer pPlayer)
    {
        AudioSource_Picked.Play();

        float Progress = 1.0f;
        while (Progress > 0.3)
        {
            // At 6 per second the squash lasts about 0.12 seconds.
            Progress -= 6 * Time.deltaTime;
            transform.localScale = new Vector3(Progress, 1 + (1 - Progress)*0.5f, Progress);
            yield return null;
        }

        GameObject PowerUpVisuals = this.transform.GetChild(0).gameObject;
        PowerUpVisuals.SetActive(false);

        DestroyPowerUp(pPlayer);
        OnStop(pPlayer);
    }
}

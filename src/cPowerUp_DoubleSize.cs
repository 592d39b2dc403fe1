using UnityEngine;
using System.Collections;

/// <summary>
/// Doubles the player's RadiusScale, capped at 4, and pops the BigBrush mesh past the new size and
/// back. It then holds for 8 seconds of unpaused time, after which OnStop shrinks the brush and
/// destroys the power-up. OnStop stops this component's coroutines before starting the shrink, so
/// it ends the growth or hold at whatever point it is called.
/// </summary>
public class cPowerUp_DoubleSize : cPowerUp
{
    public float CurrentTime = 0;

    public override IEnumerator OnPickedEffect(cPlayer pPlayer)
    {
        InUse = true;
        // A second big brush replaces the first: the earlier one is destroyed before this one
        // applies.
        cPowerUp_DoubleSize BrushPower = pPlayer.GetPowerUpOfType(this.GetType(), this) as cPowerUp_DoubleSize;
        if (BrushPower != null)
        {
            BrushPower.DestroyPowerUp(pPlayer);
        }

        // play audio
        GetComponent<AudioSource>().Play();

        // get big brush
        Transform PlayerBigBrushMesh = pPlayer.PlayerMesh.transform.FindChild("BigBrush");

        // activate big brush       
        PlayerBigBrushMesh.GetComponent<Renderer>().enabled = true;

        float StartingScale = pPlayer.RadiusScale;

        const float STATIC_BIGGER_SCALE_FACTOR = 4f;
        const float TARGET_BIGGER_SCALE_FACTOR = 2f;
        // Example: a scale of 1 becomes 2, and a scale of 3 becomes 4 rather than 6.
        pPlayer.RadiusScale = Mathf.Min(STATIC_BIGGER_SCALE_FACTOR, pPlayer.RadiusScale * TARGET_BIGGER_SCALE_FACTOR);

        // animate while the waves are being thrown
        float TargetScale = pPlayer.RadiusScale;
        float currentScale = StartingScale;
        const float BASE_SCALE_SPEED = 12f;
        const float SCALE_DEADZONE = 0.8f;
        float ScaleSpeed = BASE_SCALE_SPEED;

        CurrentTime = 0.0f;
        // Grows at 12 per second until 0.8 past the target, then shrinks at the same speed until
        // at or below it. Going from 1 to 2 takes about 0.22 seconds.
        while (ScaleSpeed > 0 || currentScale > TargetScale)
        {
            currentScale += ScaleSpeed * Time.deltaTime;
            if (ScaleSpeed > 0 && currentScale > TargetScale + SCALE_DEADZONE)
            {
                ScaleSpeed = -ScaleSpeed;
                currentScale = TargetScale + SCALE_DEADZONE;
            }
            PlayerBigBrushMesh.localScale = new Vector3(currentScale, currentScale, currentScale);

            yield return null;
        }
        // Snaps to the exact target to remove any leftover undershoot.
        PlayerBigBrushMesh.localScale = new Vector3(TargetScale, TargetScale, TargetScale);

        float MaxTime = 8.0f;
        while (CurrentTime < MaxTime)
        {
            yield return null;
            if (cGame.IsPaused() == false)
            {
                CurrentTime += Time.deltaTime;
            }
        }

        OnStop(pPlayer);

    }

    public override void OnStop(cPlayer Player)
    {
        base.OnStop(Player);

        StopAllCoroutines();

        StartCoroutine(OnStopEffect(Player));

    }

    public IEnumerator OnStopEffect(cPlayer pPlayer)
    {
        // get big brush
        Transform PlayerBigBrushMesh = pPlayer.PlayerMesh.transform.FindChild("BigBrush");

        const float TARGET_SCALE = 1f;
        float currentScale = pPlayer.RadiusScale;
        // The gameplay scale drops to 1 at once; only the mesh shrinks gradually, at 8 per second.
        pPlayer.RadiusScale = 1f;
        while(currentScale > TARGET_SCALE)
        {      
            const float BASE_SCALE_SPEED = 8f;
            currentScale = Mathf.Max(TARGET_SCALE, currentScale - BASE_SCALE_SPEED * Time.deltaTime);
            PlayerBigBrushMesh.localScale = new Vector3(currentScale, currentScale, currentScale);

            yield return null;
        }

        PlayerBigBrushMesh.localScale = Vector3.one;
        PlayerBigBrushMesh.GetComponent<Renderer>().enabled = false;

        DestroyPowerUp(pPlayer);
    }
}

/*
 * Base class for pickable power-ups. OnPicked registers the power-up with the player, shows the
 * HUD message, restores the player's ink and starts the OnPickedEffect coroutine, which subclasses
 * override to run their effect. OnStop ends the effect, and DestroyPowerUp stops audio and
 * coroutines and returns the object to the power-up pool. InUse is the flag that subclass loops
 * poll so they can end early.
 */
using UnityEngine;
using System.Collections;

public class cPowerUp : MonoBehaviour 
{
	public string DisplayName = "";
    public string Description = "";
    public PurchasablePack OwnerPack;
    [HideInInspector]
    public int CurrentUpgradeLevel = 0;
    protected bool   InUse = false;

    public virtual void OnPicked(cPlayer Player)
    {
        Player.PowerUps.Add(this);
        MenuScreen_HUD.HUD.ShowPowerUpMessage(DisplayName.ToUpper(), Player.MyColor);
        Player.bHasInk = true;
        Player.RecoveryTimeLefting = 0;
        StartCoroutine(OnPickedEffect(Player));
    }

    public virtual void OnStop(cPlayer Player)
    {
        InUse = false;
        if (Player != null)
            Player.PowerUps.Remove(this);
    }

    public virtual void OnPause( bool pause )
    {
        AudioSource audiosound = GetComponent<AudioSource>();
        if (audiosound == null)
            return;

        if (pause)
        {
            // Both pause and mute are applied, and unpausing reverses both.
            audiosound.Pause();
            audiosound.mute = true;
        }
        else
        {
            audiosound.UnPause();
            audiosound.mute = false;
        }
    }

    public virtual IEnumerator OnPickedEffect(cPlayer pPlayer)
    {
        InUse = true;
        // The default effect does nothing lasting: it releases the power-up immediately.
        DestroyPowerUp(pPlayer);
        yield break;
    }

    public virtual void DestroyPowerUp( cPlayer Player )
    {
        if ( GetComponent<AudioSource>() != null )
            GetComponent<AudioSource>().Stop();
        // This halts any effect coroutine still running on this object, so a power-up released
        // mid-effect stops acting.
        StopAllCoroutines();
        InUse = false;
        if (Player != null)
            Player.PowerUps.Remove(this);        
        cGame.Game.Pool_PowerUps.Despawn(transform);
    }

    public virtual bool AIShouldUsePowerUp(cPlayerAI Player)
    {
        return false;
    }
}

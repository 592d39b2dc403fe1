/*
 * Speed boost that doubles the player's SpeedScale, up to 4, and places visual children on the
 * player's speed sockets for 10 unpaused seconds. A second pickup while one is active restarts the
 * running boost's timer and releases itself. OnStop resets SpeedScale to 1, and DestroyPowerUp
 * moves the object back under the pool.
 */
using UnityEngine;
using System.Collections;

public class cPowerUp_Speed : cPowerUp
{
    float CurrentTime = 0;
    float MaxTime = 10;
    public override void OnStop(cPlayer pPlayer)
    {
        base.OnStop(pPlayer);
        if (pPlayer != null)
        {
            pPlayer.SpeedScale = 1;
        }
    }
    public override IEnumerator OnPickedEffect(cPlayer pPlayer)
    {
        // The doubling applies before the repeat check, so successive pickups go 1, 2, 4 and then
        // stay at 4.
        pPlayer.SpeedScale = Mathf.Min(pPlayer.SpeedScale * 2, 4);
        for (int i = 0, imax = pPlayer.PowerUps.Count; i < imax; ++i)
        {
            if (pPlayer.PowerUps[i].GetType() == GetType() && pPlayer.PowerUps[i] != this)
            {
                cPowerUp_Speed pSpeed = (cPowerUp_Speed)pPlayer.PowerUps[i];
                pSpeed.CurrentTime = 0;
                pSpeed.InUse = true;
                // The existing boost's timer is restarted, and this copy returns to the pool at
                // once.
                DestroyPowerUp(pPlayer);
                yield break;
            }
        }

        CurrentTime = 0;
        MaxTime = 10;
        InUse = true;
        Transform Sockets = pPlayer.mTransform.GetChild(0).FindChild("Sockets_Speed");
        transform.parent = pPlayer.mTransform;
        if (Sockets != null)
        {
            for (int i = 0, imax = Sockets.childCount; i < imax; ++i)
            {
                // The i-th child of the power-up is matched to the i-th socket, so the power-up
                // needs at least as many children as there are sockets.
                Transform Child = transform.GetChild(i);
                Child.gameObject.SetActive(true);
                Transform Socket = Sockets.GetChild(i);
                Child.position = Socket.position;
                Child.rotation = Socket.rotation;
                Child.localScale = Socket.lossyScale;
                Child.GetComponent<Renderer>().material.color = pPlayer.MyColor;
            }
        }
        
        while (InUse && CurrentTime < MaxTime)
        {
            if ( ! cGame.IsPaused())
                CurrentTime += Time.deltaTime;

            // On the tick where time passes MaxTime, OnStop resets the speed; the loop then ends
            // because CurrentTime is no longer below MaxTime.
            if (CurrentTime > MaxTime && InUse)
                OnStop(pPlayer);

            if (CurrentTime < MaxTime)
                InUse = true;

            yield return null;
        }
        if (Sockets != null)
        {
            for (int i = 0, imax = Sockets.childCount; i < imax; ++i)
                transform.GetChild(i).gameObject.SetActive(false);
        }
        DestroyPowerUp(pPlayer);
    }
    public override void DestroyPowerUp( cPlayer Player )
    {
        // The object is reparented under the pool before despawning so it no longer follows the
        // player.
        transform.parent = cGame.Game.Pool_PowerUps.transform;
        Transform Sockets = Player.mTransform.GetChild(0).FindChild("Sockets_Speed");
        if (Sockets != null)
        {
            for (int i = 0, imax = Sockets.childCount; i < imax; ++i)
                transform.GetChild(i).gameObject.SetActive(false);
        }
        base.DestroyPowerUp(Player);
    }
}

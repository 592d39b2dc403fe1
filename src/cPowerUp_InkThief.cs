/*
 * Takes ink from every player of another colour. Picking it ends any earlier Ink Thief the same
 * player holds, clears bHasInk on rivals who had ink, and sends three waves of drops from each
 * playing rival toward the picker, 0.2 seconds apart. It then waits for NumDropsInMovement to
 * reach zero and keeps the theft for 7 unpaused seconds. Finally it returns ink to robbed players
 * who still lack it. If InUse is cleared by OnStop, the loops end early and no ink is returned.
 */
using UnityEngine;
using System.Collections;

public class cPowerUp_InkThief : cPowerUp
{
    int PoolPrefabIndex_Drop = 0;
    public int NumDropsInMovement = 0;

    void Awake()
    {
        PoolPrefabIndex_Drop = cGame.Game.Pool_Misc.FindPrefabIndex("DropFollowPlayer");
        // At least nine drop instances are reserved in the misc pool.
        cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Drop].preloadAmount = Mathf.Max(9, cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Drop].preloadAmount);
    }

    public override IEnumerator OnPickedEffect(cPlayer pPlayer)
    {
        InUse = true;
        // The list is walked backwards because DestroyPowerUp removes entries from it during the
        // loop.
        for (int i = pPlayer.PowerUps.Count - 1; i >= 0; i--)
        {
            if (pPlayer.PowerUps[i] != this && pPlayer.PowerUps[i].GetType() == GetType())
            {
                cPowerUp pEnabledPowerUp = pPlayer.PowerUps[i];
                pEnabledPowerUp.OnStop(pPlayer);
                pEnabledPowerUp.DestroyPowerUp(pPlayer);
            }
        }


        GetComponent<AudioSource>().Play();
        int NumDropLoops = 0;
        System.Collections.Generic.List<cPlayer> Robbed = new System.Collections.Generic.List<cPlayer>();
        for (int i = 0, imax = cGame.Players.Count; i < imax; ++i)
        {
            cPlayer Player = cGame.Players[i];
            // Only rivals who had ink are recorded in Robbed, so only they can get it back later.
            if (Player.ColorIndex != pPlayer.ColorIndex && Player.bHasInk)
            {
                Player.bHasInk = false;
                Robbed.Add(Player);
            }
        }


        while (NumDropLoops<3 && InUse)
        {
            for (int i = 0, imax = cGame.Players.Count; i < imax; ++i)
            {
                cPlayer Player = cGame.Players[i];
                // Drops spawn for every playing rival, whether or not that rival had ink.
                if (Player.ColorIndex != pPlayer.ColorIndex && Player.IsPlaying())
                {
                    InkBallFollowingPlayer pDrop = cGame.Game.Pool_Misc.Spawn(
                        PoolPrefabIndex_Drop, Vector3.zero, Quaternion.identity).GetComponent<InkBallFollowingPlayer>();
                    pDrop.Initialize(Player, pPlayer, this);
                }
            }
            NumDropLoops++;
            yield return new WaitForSeconds(0.2f);
        }
        while(NumDropsInMovement > 0 && InUse)
            yield return null;


        GetComponent<AudioSource>().Stop();
        float RemainingTime = 7f;
        while (RemainingTime > 0 && InUse)
        {
            if (!cGame.IsPaused())
                RemainingTime -= Time.deltaTime;
            yield return null;
        }
        // When InUse was cleared early, this block is skipped and the ink stays taken.
        if (InUse)
        {
            // Return ink!!
            for (int i = 0, imax = cGame.Players.Count; i < imax; ++i)
            {
                cPlayer Player = cGame.Players[i];
                // Robbed players who have already regained ink are left as they are.
                if (Robbed.Contains(Player) && !Player.bHasInk)
                {
                    Player.bHasInk = true;
                }
            }
        }
        
        OnStop(pPlayer);
        DestroyPowerUp(pPlayer);
    }
}

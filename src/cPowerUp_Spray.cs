/*
 * Fires 25 paint drops from the pickup point to random spots on the paint map with a camera shake.
 * It then runs OnStop and returns itself to the pool after one second.
 */
using UnityEngine;
using System.Collections;

public class cPowerUp_Spray : cPowerUp
{
    int PoolPrefabIndex_Drop = 0;

    void Awake()
    {
        PoolPrefabIndex_Drop = cGame.Game.Pool_Misc.FindPrefabIndex("Gota");
        cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Drop].preloadAmount = Mathf.Max(25, cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Drop].preloadAmount);
    }

    public override IEnumerator OnPickedEffect(cPlayer Player)
    {
        InUse = false;
        GetComponent<AudioSource>().Play();
        int nPaintBombs = 25;

        Vector3 g = new Vector3(0, -300, 0);
        Camera.main.GetComponent<cCamera>().ApplyShake(1, 1);
        for (int i = 0; i < nPaintBombs; ++i)
        {            
            // Target cells 15 to 496 of 512 are converted to world units by ×100/512, keeping the
            // landing spots inside a margin.
            Vector3 vTargetPos = new Vector3(Random.Range(15, 512 - 15) * 100 / 512f, 0, Random.Range(15, 512 - 15) * 100 / 512f);
            float randTime = Random.Range(0.2f, 0.8f);
            Vector3 Vel = (vTargetPos - transform.position) / randTime;
            // Horizontal velocity covers the distance in randTime; the vertical launch speed is
            // 300·t/2, so t = 0.5 gives 75.
            Vel.y = (-g.y * randTime) / 2.0f;
            SmallPaintDrop Ball = cGame.Game.Pool_Misc.Spawn(
                PoolPrefabIndex_Drop, Vector3.zero, Quaternion.identity).GetComponent<SmallPaintDrop>();
            // Each drop is given a splash radius of 25 cells.
            Ball.Initialize(transform.position, Vel, Player.MyColor, 25);
        }
        // OnStop runs before the one-second wait, so InUse and the player's list entry are cleared
        // while the sound keeps playing until DestroyPowerUp stops it.
        OnStop(Player);

        yield return new WaitForSeconds(1);
        DestroyPowerUp(Player);
    }

}

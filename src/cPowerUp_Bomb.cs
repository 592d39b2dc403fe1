/*
 * On pickup, sprays 25 paint drops in the picker's color from the bomb's spot, each following an
 * arc to a random point nearby. The bomb then stops and is destroyed one second later.
 */
using UnityEngine;
using System.Collections;

public class cPowerUp_Bomb : cPowerUp
{
    int PoolPrefabIndex_Drop;

    void Awake()
    {
        PoolPrefabIndex_Drop = cGame.Game.Pool_Misc.FindPrefabIndex("Gota");
        // Keeps at least 25 drops preloaded, one for each drop thrown.
        cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Drop].preloadAmount = Mathf.Max(25, cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Drop].preloadAmount);
    }

    public override IEnumerator OnPickedEffect(cPlayer Player)
    {
        this.InUse = false;

        GetComponent<AudioSource>().Play();

        // explode, start balls
        int nPaintBombs = 25;
        Vector3 Gravity = new Vector3(0, -200, 0);

        // Activation sound and shake
        Camera.main.GetComponent<cCamera>().ApplyShake(3, 1.0f);

        for (int i = 0; i < nPaintBombs; i++)
        {
            // The target lies within 14.65 units, clamped into the 0..100 field at ground level.
            Vector3 vTargetPos = transform.position + Random.onUnitSphere * 14.6484375f; 
            vTargetPos.x = Mathf.Clamp(vTargetPos.x, 0, 100);
            vTargetPos.y = 0;
            vTargetPos.z = Mathf.Clamp(vTargetPos.z, 0, 100);
            float randTime = Random.Range(0.3f, 1.3f);
            Vector3 Vel = (vTargetPos - transform.position) / randTime;
            // The horizontal speed covers the distance in randTime. A vertical speed of g·t/2
            // against a gravity of 200 brings the drop back to launch height after exactly
            // randTime; for example, t = 1 gives 100 upward.
            Vel.y = (-Gravity.y * randTime / 2);

            SmallPaintDrop Ball = cGame.Game.Pool_Misc.Spawn(PoolPrefabIndex_Drop, Vector3.zero, Quaternion.identity).GetComponent<SmallPaintDrop>();
            Ball.Initialize(transform.position, Vel, Player.MyColor, 30);

        }

        OnStop(Player);

        yield return new WaitForSeconds(1);

        DestroyPowerUp(Player);
    }
}

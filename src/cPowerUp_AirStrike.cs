/*
 * Drops 20 bombs at random spots across the 0..100 field, one every 0.1 seconds, each tinted with
 * the picker's color. A camera shake starts half a second in. Awake reserves the bomb pool, and
 * the picked effect ends with OnStop and then DestroyPowerUp.
 */
using UnityEngine;
using System.Collections;

public class cPowerUp_AirStrike : cPowerUp
{
    private int PoolPrefabIndex_Bomb;

    void Awake()
    {
        PoolPrefabIndex_Bomb = cGame.Game.Pool_Misc.FindPrefabIndex("AirStrikeBomb");
        // Raises the pool's preload to at least 22, enough for the 20 bombs.
        cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Bomb].preloadAmount = Mathf.Max(22, cGame.Game.Pool_Misc._prefabPools[PoolPrefabIndex_Bomb].preloadAmount);
    }

    public override IEnumerator OnPickedEffect(cPlayer Player)
    {        
        // setup camera or player shake?
        StartCoroutine(DelayShake());

        Vector3 Offset;
        Transform Bomb;
        UIWidget Sprite;
        Transform SubObj;

        for (int i = 0; i < 20; i++)
        {
            Offset = new Vector3(Random.Range(0f, 100f), 0, Random.Range(0f, 100f));
            Bomb = cGame.Game.Pool_Misc.Spawn(PoolPrefabIndex_Bomb, Offset, Quaternion.identity);
            Sprite = Bomb.FindChild("ExpansionWave").GetComponent<UIWidget>();
            Sprite.color = Player.MyColor;


            SubObj = Bomb.FindChild("Mesh");
            SubObj.GetComponent<Renderer>().material.color = Player.MyColor;

            // The bomb's damage area skips the player who called the strike.
            Bomb.GetComponentInChildren<AreaDamage>().PlayerToAvoid = Player;

            yield return new WaitForSeconds(0.1f);
        }

        OnStop(Player);
        DestroyPowerUp(Player);
    }

    public IEnumerator DelayShake()
    {
        yield return new WaitForSeconds(0.5f);

        // Runs in its own coroutine so the wait does not hold up the drops.
        Camera.main.GetComponent<cCamera>().ApplyShake(3, 3.5f);
    }
}

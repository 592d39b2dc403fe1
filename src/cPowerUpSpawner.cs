/*
 * Controls a pickup point in the level. When spawned it registers with the game type, hides its
 * children, optionally shows a HUD countdown, then reveals itself and plays an intro animation
 * before allowing pickup. CustomUpdate is not a Unity message and runs only when called; it finds
 * the first playing player within horizontal range. DoPlayerInRange may then play a picked
 * animation before OnPicked spawns the matching cPowerUp for that player, awards score and returns
 * the spawner to its pool. Which power-up is spawned comes from the spawner's own object name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class cPowerUpSpawner : MonoBehaviour
{
	public string PickedAnimation = null;
    public int NetworkIndex;
    [HideInInspector]
    public Transform mTransform;
    public bool CanBePicked = false;
    /// <summary>
    /// This is static, so it is shared by every spawner; a player who picks twice in a row from any
    /// spawners gets the combo score on the second pickup.
    /// </summary>
    public static int PlayerThatPickedLastPowerUp = -1;

    void Awake()
    {
        int PoolPrefabIndex = cGame.Game.Pool_PowerUps.FindPrefabIndex(GetPowerUpName());
        if ( PoolPrefabIndex >= 0 )
        {
            // At least one instance of this spawner's power-up is preloaded; a negative index
            // means no pool matches the name and preloading is skipped.
            cGame.Game.Pool_PowerUps._prefabPools[PoolPrefabIndex].preloadAmount = Mathf.Max(1, cGame.Game.Pool_PowerUps._prefabPools[PoolPrefabIndex].preloadAmount);
            cGame.Game.Pool_PowerUps._prefabPools[PoolPrefabIndex].PreloadInstances();
        }
    }

    public void OnSpawned()
    {
        StartCoroutine(CustomStart());
    }

    IEnumerator CustomStart()
	{
        // The spawner stays in this list until Despawn removes it.
        cGame.GameType.PowerUpSpawners.Add(this);
        CanBePicked = false;
        mTransform = transform;
        for(int i = 0, imax = mTransform.childCount; i < imax; ++i)
        {
            Transform Child = mTransform.GetChild(i);
            Child.localScale = Vector3.zero;
            Child.gameObject.SetActive(false);
        }

        if (MenuScreen_HUD.HUD.CanShowSpawningPowerUp())
        {
            GetComponent<AudioSource>().Play();
            MenuScreen_HUD.HUD.PowerUp_Image.spriteName = "PowerUp " + GetPowerUpName();
            
            MenuScreen_HUD.HUD.PowerUp_Image.gameObject.SetActive(true);
            MenuScreen_HUD.HUD.PowerUp_ProgressCircle.fillAmount = 0;
            MenuScreen_HUD.HUD.PowerUp_ProgressCircle.gameObject.SetActive(true);
            
            TweenSpriteFillAmount Tween = MenuScreen_HUD.HUD.PowerUp_ProgressCircle.GetComponent<TweenSpriteFillAmount>();
            Tween.ResetToBeginning();
            Tween.Play(true);
            // The spawner stays unpickable until the tween fills the progress circle to 1.
            while (MenuScreen_HUD.HUD.PowerUp_ProgressCircle.fillAmount < 1.0f)
                yield return null;
            
            MenuScreen_HUD.HUD.PowerUp_ProgressCircle.gameObject.SetActive(false);
            MenuScreen_HUD.HUD.PowerUp_Image.gameObject.SetActive(false);
        }
        else
            yield return new WaitForSeconds(1);

        for(int i = 0, imax = mTransform.childCount; i < imax; ++i)
        {
            Transform Child = mTransform.GetChild(i);
            Child.gameObject.SetActive(true);
            if (Child.GetComponent<AudioSource>() != null)
                Child.GetComponent<AudioSource>().Play();
        }
        
        GetComponent<Animation>().Rewind();
        GetComponent<Animation>().Play();
        
        while (GetComponent<Animation>().isPlaying)
            yield return null;

        // Pickup is allowed only once the intro animation has finished.
        CanBePicked = true;
	}

    public void CustomUpdate()
    {
        if (!CanBePicked)
            return;
        
        const float fPowerUpRadius = 4.0f; 
        for ( int i = 0, imax = cGame.Players.Count; i < imax; ++i )
        {
            if (cGame.Players[i].IsPlaying())
            {
                cPlayer pPlayer = cGame.Players[i];
                float Dist = SqrDistance2D(pPlayer.mTransform.position, mTransform.position);
                // Squared horizontal distance is compared with (4 + player radius)². For example,
                // a radius of 2.2 gives 6.2, so the player must be within 38.44 squared units.
                float maxDist = fPowerUpRadius + pPlayer.Radius;
                if (Dist <= maxDist * maxDist)
                {
                    DoPlayerInRange(pPlayer);
                    // Only the first player in list order who is in range gets the pickup, because
                    // the scan stops here.
                    return;
                }
            }
        }
    }

    public void DoPlayerInRange(cPlayer Player)
    {
        // When a non-local player takes the pickup within 20 units of the nearest playing local
        // human, the mocking sound plays.
        if (!Player.Desc.IsLocalHuman())
        {
            float closestDist = float.MaxValue;
            for (int i = 0, imax = cGame.Players.Count; i < imax; ++i)
            {
                cPlayer HumanPlayer = cGame.Players[i];
                if(HumanPlayer.IsPlaying()  && HumanPlayer.Desc.IsLocalHuman())
                {
                    float fDistance =Vector3.Distance(transform.position, HumanPlayer.mTransform.position);
                    if( fDistance < closestDist)
                        closestDist = fDistance;
                }
            }
            if(closestDist < 20)
                cGame.Game.PlayMockingSound();
        }
        // The flag is cleared before any delay, so CustomUpdate can't trigger a second pickup
        // while the picked animation plays.
        CanBePicked = false;
        if (string.IsNullOrEmpty(PickedAnimation))
        {
            OnPicked(Player);
        }
        else
        {
            StartCoroutine(DelayedOnPicked(Player));
        }
    }

    public float SqrDistance2D (Vector3 v1, Vector3 v2)
    {
        // The vectors are struct copies, so zeroing y here does not change the callers' positions.
        v1.y = v2.y = 0;
        return (v2 - v1).sqrMagnitude;
    }

    public void OnPicked( cPlayer Player )
    {
        int PoolPrefabIndex = cGame.Game.Pool_PowerUps.FindPrefabIndex(GetPowerUpName());
        // If no pool matches the name, the method returns without spawning, scoring, counting or
        // despawning.
        if (PoolPrefabIndex < 0)
            return;

        if (Player != null)
        {
            Player.SpawnPowerUp(PoolPrefabIndex, false);
            // Example: player 2 picks after player 0 and gets ScoreValue_PickedPowerUp; if player
            // 2 picks again next, they get ScoreValue_PowerUpCombo.
            if (Player.PlayerIndex != PlayerThatPickedLastPowerUp)
            {
                Player.SetScore(Player.Score + cPlayer.ScoreValue_PickedPowerUp, ScoreType.POWERUP_PICKED);
                PlayerThatPickedLastPowerUp = Player.PlayerIndex;
            }
            else
                Player.SetScore(Player.Score + cPlayer.ScoreValue_PowerUpCombo, ScoreType.POWERUP_COMBO);
        }

        // The count rises even when Player is null.
        cGame.GameType.NumPickedPowerUps++;
        Despawn();
    }

    public void Despawn()
    {
        // This stops CustomStart or DelayedOnPicked if either is still running on this spawner.
        StopAllCoroutines();
        CanBePicked = false;
        cGame.GameType.PowerUpSpawners.Remove(this);
        cGame.Game.Pool_Spawners.Despawn(mTransform);
    }

    public string GetPowerUpName()
    {
        // Returns the part of the object name from index 15 up to the first '('. The name must
        // contain a '(' at index 15 or later, or Substring throws.
        return name.Substring(15, name.IndexOf('(') - 15);
    }

    public IEnumerator DelayedOnPicked(cPlayer Player)
    {
        CanBePicked = false;
        GetComponent<Animation>().Play(PickedAnimation);
        // OnPicked waits until the named picked clip stops playing.
        while (GetComponent<Animation>().IsPlaying(PickedAnimation))
            yield return null;
        
        OnPicked(Player);
        yield break;
    }
}

/*
 * Moves a tinted sprite drop from one player toward another at 100 units per second and keeps it
 * turned toward the camera. Once the drop arrives and its sound has finished, it goes back to the
 * misc pool. Initialize must run before the first Update, because it caches the transform and
 * sprite. It also raises the power-up's NumDropsInMovement, which is lowered again on arrival, so
 * that count tracks the drops still in flight.
 */
using UnityEngine;


public class InkBallFollowingPlayer : MonoBehaviour
{
    [HideInInspector]
    public cPlayer Player;
    [HideInInspector]
    public cPowerUp_InkThief pPowerUp;
    UISprite Sprite;
    Transform mTransform;

    public void Initialize(cPlayer FromPlayer, cPlayer ToPlayer, cPowerUp_InkThief PowerUp)
    {
        mTransform = transform;
        Player = ToPlayer;
        pPowerUp = PowerUp;

        // The start point and the aim point both sit one unit above the players' positions.
        mTransform.position = FromPlayer.mTransform.position + Vector3.up;

        Sprite = GetComponent<UISprite>();
        Sprite.color = FromPlayer.MyColor;
        Sprite.enabled = true;

        pPowerUp.NumDropsInMovement++;
    }

    void Update()
    {
        if (Sprite.enabled == true)
        {
            float Speed = 100;
            float Dist = Speed * Time.deltaTime;
            // The arrival radius grows with the frame step and the target's size. At 60 fps the
            // step is about 1.67, so a target with Radius 2 and RadiusScale 1 is reached within
            // about 7.67 units.
            if (Vector3.Distance(mTransform.position, Player.mTransform.position + Vector3.up) <= Dist + 2.5f * Player.Radius + Player.RadiusScale)
            {
                pPowerUp.NumDropsInMovement--;

                Sprite.enabled = false;
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().time = 0.2f;
            }
            else
            {
                Vector3 Dir = Vector3.Normalize(Player.mTransform.position + Vector3.up - mTransform.position);
                mTransform.position += Dist * Dir;
                mTransform.rotation =
                    Quaternion.LookRotation(Dir) *
                    Quaternion.Euler(0, 0, 90);
            }
        }
        else if (GetComponent<AudioSource>().isPlaying == false)
        {
            // A hidden drop waits here until its sound ends, so despawning never cuts the sound
            // short.
            cGame.Game.Pool_Misc.Despawn(this.transform);
        }
    }

    void LateUpdate()
    {
        // Runs after Update. The up hint X is perpendicular to both the view line and the heading
        // Update left in forward, so the sprite faces the camera while its roll follows its
        // flight.
        Vector3 Z = Camera.main.transform.position - mTransform.position;
        Vector3 Y = -mTransform.forward;
        Vector3 X = -Vector3.Cross(Z, Y).normalized;

        mTransform.rotation = Quaternion.LookRotation(Z, X);
    }
}

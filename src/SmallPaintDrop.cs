/*
 * Moves a pooled paint drop along a ballistic arc worked out from its launch state and elapsed
 * time. When the drop reaches the ground it stamps its colour onto the paint map and returns to
 * the misc pool. Initialize must run before each flight, because it resets the clock and picks the
 * camera that LateUpdate uses to turn the sprite toward the viewer.
 */
using UnityEngine;

public class SmallPaintDrop : MonoBehaviour
{
    public Vector3 InitialPos = Vector3.zero;
    public Vector3 InitialVelocity = Vector3.zero;
    public Color DropColor;
    int SplashRadius = 0;
    Camera TargetCamera;
    float currentTime = 0;
    public void Initialize( Vector3 Pos, Vector3 Velocity, Color MyColor, int DrawRadius )
    {
        InitialPos = Pos;
        InitialVelocity = Velocity;
        DropColor = MyColor;
        SplashRadius = DrawRadius;
        
        currentTime = 0;
        transform.position = Pos;
        GetComponent<UISprite>().color = MyColor;
        if (TargetCamera == null)
        {
            TargetCamera = Camera.main;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused the flight clock does not advance, so the drop freezes in
        // place.
        if (Time.timeScale <= 0.0f)
            return;

        currentTime += Time.deltaTime;

        // Position comes from the closed form p = p0 + v0·t + g·t²/2 with g = -200 on y, not from
        // frame-by-frame integration. For example, v0.y = 100 peaks at t = 0.5, at height p0.y +
        // 25.
        Vector3 g = new Vector3(0, -200, 0);
        Vector3 VecAcc = g * (currentTime * currentTime) / 2.0f;
        Vector3 nextPos = (InitialPos + (InitialVelocity * currentTime) + VecAcc);

        if ( nextPos.y > 0.0f )
        {
            Vector3 vMovDir = (nextPos - transform.position).normalized;
            transform.position = nextPos;
            // The forward direction set here is read back by LateUpdate to build the billboard's
            // up vector before it replaces this rotation.
            transform.rotation = Quaternion.LookRotation(vMovDir) * Quaternion.Euler(0, 0, 90);
        }
        else
        {
            // World x and z are scaled by 512/100 into paint map cells, so x = 50 lands on cell
            // 256.
            cGame.PaintMap.DrawSphere((int)(nextPos.x * 512 / 100f), (int)(nextPos.z * 512 / 100f), SplashRadius, DropColor, false);

            cGame.Game.Pool_Misc.Despawn(transform);
        }
    }

    void LateUpdate()
    {
        Vector3 vDirToBeFacingTo = TargetCamera.transform.position - transform.position;
        Vector3 vBack = -transform.forward;
        Vector3 vUp = -Vector3.Cross(vDirToBeFacingTo, vBack).normalized;

        transform.rotation = Quaternion.LookRotation(vDirToBeFacingTo, vUp);
    }
}

/*
 * Positions the camera on each update. In 2D mode it uses a fixed overhead pose. In 3D mode it
 * frames every active player and every power-up spawner. The 3D path takes a ground-plane bounding
 * box of those points, sets the pitch from the box's farthest z, eases the look target toward the
 * box centre and grows the distance until every point fits the view. While StartupPct is below 1,
 * the pose is blended from StartupPosition. A decaying random shake is added last. Start reads the
 * camera type from cSettings and snaps into place with one teleporting update.
 */
using UnityEngine;

public class cCamera : MonoBehaviour
{
    public enum eCameraType { 
        TYPE_2D, 
        TYPE_3D
    }

    public eCameraType CameraType = eCameraType.TYPE_3D;
    public Transform StartupPosition;

    public Vector3 CurrentTarget = new Vector3(50, 0, 50);
    public float CameraRadius = 100;

    float ShakeIntensity;
    /// <summary>
    /// Shake intensity lost per second. ApplyShake overwrites it.
    /// </summary>
    float ShakeDecay = 4;

    public float StartupPct = 1.0f; // 0.0 = close // 1.0 = far

    public void Start()
    {
        CameraType = cSettings.CameraType;
        CustomUpdate(true);
        GetComponent<Camera>().eventMask = 0; // Remove Input events processing.
    }

    public void CustomUpdate(bool bTeleport = false)
    {
        if(CameraType == eCameraType.TYPE_2D)
            UpdateCamera_2D(bTeleport);
        else
            UpdateCamera_3D(bTeleport);

        // Add Startup Display Interpolation
        if(StartupPct < 1.0f)
        {
            // This is smoothstep, 3t²-2t³. A value of 0 gives 0, 1 gives 1, and 0.25 gives
            // 0.15625.
            float Interp = StartupPct - 0.5f;
            Interp = 0.5f + (Interp * (1.5f - 2.0f * Interp * Interp));

            // An Interp of 0 puts the camera fully at StartupPosition, and 1 leaves the computed
            // pose unchanged.
            transform.rotation = Quaternion.Lerp(StartupPosition.rotation, transform.rotation, Interp);
            transform.position = Vector3.Lerp(StartupPosition.position, transform.position, Interp);
        }

        // The shake comes after the blend, so its offset is added on top of the final pose.
        UpdateShake();
    }

    /// <summary>
    /// Fixed pose with an 80° pitch, placed 90 units back from (50,0,48). This comes to about (50,
    /// 88.6, 32.4).
    /// </summary>
    void UpdateCamera_2D(bool bTeleport = false)
    {
        float Angle = 80;
        Vector3 TargetPoint = new Vector3(50, 0, 48) + new Vector3(0, Mathf.Sin(Angle * Mathf.Deg2Rad), -Mathf.Cos(Angle * Mathf.Deg2Rad)) * 90;
        transform.position = TargetPoint;
        transform.rotation = Quaternion.Euler(Angle, 0, 0);
    }

    void UpdateCamera_3D(bool bTeleport = false)
    {
        int nPlayers = cGame.Players.Count;
        int nPowerSpawners = (cGame.GameType == null) ? 0 : cGame.GameType.PowerUpSpawners.Count;

        // Resolve Vectors Max/Min
        Vector3 MaxPos, MinPos;
        // With nothing to track, the whole 0..100 square is framed.
        if(nPlayers == 0 && nPowerSpawners == 0)
        {
            MaxPos = 100 * Vector3.one;
            MinPos = Vector3.zero;
        }
        else
        {
            // The box starts inverted, so the points tracked below grow it. MaxPos never drops
            // below 0 and MinPos never exceeds 100.
            MaxPos = Vector3.zero;
            MinPos = 100 * Vector3.one;

            for (int i = 0; i < nPlayers; i++ )
            {
                cPlayer p = cGame.Players[i];
                if(!p.IsPlaying())
                    continue;

                MaxPos = Vector3.Max(MaxPos, p.mTransform.position);
                MinPos = Vector3.Min(MinPos, p.mTransform.position);
            }

            for (int i = 0; i < nPowerSpawners; i++)
            {
                cPowerUpSpawner p = cGame.GameType.PowerUpSpawners[i];

                MaxPos = Vector3.Max(MaxPos, p.mTransform.position);
                MinPos = Vector3.Min(MinPos, p.mTransform.position);
            }
        }
        MaxPos.y = 0;
        MinPos.y = 0;

        // Farther boxes look down more steeply. A MaxPos.z of 50 gives FillPct 0.5 and a 50°
        // pitch, and a z of 100 or more gives 70°.
        float FillPct = Mathf.Clamp01(MaxPos.z / 100.0f);
        float CameraPitch = Mathf.Lerp(30, 70, FillPct);
        Vector3 TargetPoint = (MaxPos + MinPos) * 0.5f;

        // Interpolate Camera Point
        CurrentTarget = VInterpTo(CurrentTarget, TargetPoint, 10 * Time.deltaTime);
                
        // Starts at 60, which is the smallest distance the camera will use.
        float ViewDistance, MaxLenght = 60.0f;
        Vector3 DirToCamera = new Vector3(0, Mathf.Sin(CameraPitch * Mathf.Deg2Rad), -Mathf.Cos(CameraPitch * Mathf.Deg2Rad));

        // Check all players
        for (int i = 0; i < nPlayers; i++)
        {
            cPlayer p = cGame.Players[i];
            if (!p.IsPlaying())
                continue;

            // GetViewDistance uses transform.right and transform.up from the rotation set on the
            // previous update, since the new rotation is applied only at the end.
            ViewDistance = GetViewDistance(p.mTransform, CurrentTarget, DirToCamera);
            if (MaxLenght < ViewDistance)
                MaxLenght = ViewDistance;
        }

        // Check All Powerups
        for (int i = 0; i < nPowerSpawners; i++)
        {
            cPowerUpSpawner p = cGame.GameType.PowerUpSpawners[i];
            
            ViewDistance = GetViewDistance(p.mTransform, CurrentTarget, DirToCamera);
            if (MaxLenght < ViewDistance)
                MaxLenght = ViewDistance;
        }
        
        // Keep current Camera Radius --> Teleport
        if (bTeleport)
            CameraRadius = MaxLenght;
        else
            CameraRadius = FInterpTo(CameraRadius, MaxLenght, 10 * Time.deltaTime);

        Quaternion Rot = Quaternion.Euler(CameraPitch, 0, 0);
        Vector3 Pos = CurrentTarget + DirToCamera * CameraRadius + new Vector3(0, 0, -6); // Little Hack, camera seems to lean left.

        transform.rotation = Rot;
        transform.position = Pos;
    }

    void UpdateShake()
    {
        // The shake fades in a straight line. ApplyShake(3,1) loses 3 units per second and stops
        // after 1 second.
        ShakeIntensity = Mathf.Max(0, ShakeIntensity - ShakeDecay * Time.deltaTime);
        if (ShakeIntensity > 0)
        {
            transform.position += Random.insideUnitSphere * ShakeIntensity;
        }
    }

    public void ApplyShake(float Intensity = 3, float Duration = 1)
    {
        ShakeIntensity = Intensity;
        // A Duration of zero makes the decay infinite, so the shake ends on the next update with a
        // positive deltaTime.
        ShakeDecay = Intensity / Duration;
    }

    /// <summary>
    /// Finds how far the camera must sit from ViewTarget along DirToCam for Point to stay in view.
    /// A 4° margin is taken off the half field of view; for a 60° field this gives tan(26°)≈0.488.
    /// The horizontal limit is scaled by aspect. The distance of the projected point from the
    /// target is then added when the point lies on the camera's side of the target, and subtracted
    /// when it lies beyond.
    /// </summary>
    float GetViewDistance(Transform Point, Vector3 ViewTarget, Vector3 DirToCam)
    {
        float MaxBoundAngle = Mathf.Tan(Mathf.Deg2Rad * (GetComponent<Camera>().fieldOfView / 2.0f - 4));

        Vector3 ClosestPos = ClosestPointToLine(Point.position, ViewTarget, DirToCam);

        float ViewWidth = Mathf.Abs(Vector3.Dot(Point.position - ClosestPos, transform.right));
        float RequiredDistWidth = ViewWidth / (MaxBoundAngle * GetComponent<Camera>().aspect);

        float ViewHeight = Mathf.Abs(Vector3.Dot(Point.position - ClosestPos, transform.up));
        float RequiredDistHeight = ViewHeight / (MaxBoundAngle);

        float distResult = Mathf.Max(RequiredDistWidth, RequiredDistHeight);

        if (Vector3.Dot(DirToCam, ClosestPos - ViewTarget) > 0)
        {
            distResult += Vector3.Distance(ClosestPos, ViewTarget);
        }
        else
        {
            distResult -= Vector3.Distance(ClosestPos, ViewTarget);
        }

        return distResult;
    }

    /// <summary>
    /// Projects Point onto the line through P0. Dir is a copy, so normalising it leaves the
    /// caller's vector unchanged.
    /// </summary>
    Vector3 ClosestPointToLine(Vector3 Point, Vector3 P0, Vector3 Dir)
    {
        Dir.Normalize();
        float Proj = Vector3.Dot(Dir, Point - P0);
        return P0 + Dir * Proj;
    }

    /// <summary>
    /// Moves at most Speed per call. For example, Current 10, Target 15 and Speed 2 give 12.
    /// </summary>
    public float FInterpTo(float Current, float Target, float Speed)
    {
        float Dist = (Target - Current);
        return Current + Mathf.Clamp(Dist, -Speed, Speed);
    }

    /// <summary>
    /// Same stepping as FInterpTo, with the step length limited by ClampMagnitude.
    /// </summary>
    public Vector3 VInterpTo(Vector3 Current, Vector3 Target, float Speed)
    {
        Vector3 Dist = (Target - Current);
        return Current + Vector3.ClampMagnitude(Dist, Speed);
    }
}

/*
 * Drives one player's brush. Its CustomUpdate is called from outside, and each call turns toward a
 * desired yaw, moves forward, resolves contacts with later players and then with world capsules,
 * applies jump physics, paints the trail onto the paint map and sets engine sound. When players of
 * different colors touch, their radii decide the outcome: the smaller or equal one is damaged,
 * meaning it is knocked into the air, loses its power-ups and slows down for a while, and a
 * strictly bigger one resets and scores. Initialize must run before Restart or CustomUpdate,
 * because those rely on PlayerVisual, PlayerMesh children and the cached materials it sets up.
 * Static helpers give point, capsule and segment distance geometry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cPlayer : MonoBehaviour
{
    public cPlayerDescriptor Desc;

    public float Radius = 1.5f;

    public float MoveSpeed = 10.0f;

    public float TurnSpeed = 2000.0f;

    public bool bHasInk = true;

    /// <summary>
    /// These are multipliers that power-ups can change; DoReset returns both to 1, and a SpeedScale
    /// of zero or less stops all movement in CustomUpdate.
    /// </summary>
    public float RadiusScale = 1.0f;
    public float SpeedScale = 1.0f;

    /// <summary>
    /// This is positive while rising after a hit; IsOnAir stays true while it is above zero or the
    /// player is above y = 0.
    /// </summary>
    public float VerticalVelocity = 0.0f;

    public float DamageTimeAfterCollision = 3.0f;
    /// <summary>
    /// This multiplies speed while RecoveryTimeLefting is above zero. For example, MoveSpeed 10
    /// gives 20 units/s normally and about 6.67 while damaged.
    /// </summary>
    public float SpeedScaleWhenDamaged = 1f / 3f;

    public float JumpForce = 33.0f;

    public float RecoveryTimeLefting = 0.0f;

    /// <summary>
    /// HasInk needs this above zero; when two players of different colors collide, both take the
    /// larger of their two values.
    /// </summary>
    public float InkAvailableTime = 5.0f;

    public byte ColorIndex;

    public Color32 MyColor;

    public BrushCtrl CtrlType;

    public bool ReadyToPlay = true;

    public float MagicClockRemainingTime;

    public List<cPowerUp> PowerUps = new List<cPowerUp>();

    public int Score = 0;

    /// <summary>
    /// These are static, so every player shares the same score values.
    /// </summary>
    public static int ScoreValue_HitSmallerPlayer = 100;
    public static int ScoreValue_PickedPowerUp = 200;
    public static int ScoreValue_HitPlayerWithPowerUp = 100;
    public static int ScoreValue_MaintainPowerUpPerSeconds = 20;
    public static int ScoreValue_PowerUpCombo = 300;
    public static int ScoreValue_PositionEverySegmentEnd = 1500;
    public static int ScoreValue_NearMiss = 25;

    public ScoreType LastScoreType = ScoreType.NONE;

    public byte PlayerIndex;

    public AudioSource AudioSource_Hit;

    public Transform PlayerMesh;
    public GameObject DamageEffect;
    public GameObject PlayerVisual;
    protected float SteerDir = 0.0f;
    protected float TargetSteerDir = 0.0f;
    protected float LastMovedPct = 0.0f;
    /// <summary>
    /// This is the yaw the body turns toward; StartPlaying seeds it with the current heading, and
    /// ProcessRotationFromInput refreshes it each frame.
    /// </summary>
    protected float TargetYaw;

    /// <summary>
    /// Each entry is a power-up pool index, and -1 marks an empty slot; SpawnNextPowerUpSlot uses
    /// up the first filled entry.
    /// </summary>
    public int[] PowerUpSlots;

    public Transform mTransform;
    private Material[] PlayerVisualMaterials;

    void Awake()
    {
        mTransform = transform;
    }

    /// <summary>
    /// The PlayerMesh children "Mesh" and "BigBrush" must exist, while "DamageEffect" may be absent
    /// and is then kept as null.
    /// </summary>
    public virtual void Initialize(cPlayerDescriptor pDesc, byte Index)
    {
        Desc = pDesc;
        Desc.pPlayer = this;

        PlayerIndex = Index;

        name = Desc.Name;

        ColorIndex = Desc.ColorIndex;
        CtrlType = Desc.CtrlType;
        MyColor = cPaintMap.GetColorFromIndex(ColorIndex);

        PlayerColor PColor = PlayerMesh.GetComponent<PlayerColor>();
        PlayerVisual = PlayerMesh.FindChild("Mesh").gameObject;
        PlayerVisual.GetComponent<Renderer>().materials[PColor.ColoredMaterialIdx].color = MyColor;

        Transform DamageEffect_Transform = PlayerMesh.FindChild("DamageEffect");
        DamageEffect = (DamageEffect_Transform == null ? null : DamageEffect_Transform.gameObject);

        Transform BigBrush = PlayerMesh.FindChild("BigBrush");
        // Color32 channels run 0..255 and Color channels run 0..1, hence the division; alpha is
        // taken from the brush's own material so each of its materials keeps that transparency.
        Color BigBrushColor = new Color(MyColor.r / 255f, MyColor.g / 255f, MyColor.b / 255f, BigBrush.GetComponent<Renderer>().material.color.a);
        for(int Idx = 0; Idx < BigBrush.GetComponent<Renderer>().materials.Length; ++Idx)
            BigBrush.GetComponent<Renderer>().materials[Idx].color = BigBrushColor;

        PlayerVisualMaterials = PlayerVisual.GetComponent<Renderer>().materials;
    }

    public virtual void Restart()
    {
        // Radius is the descriptor value times 1.5, and the mesh scale below divides it back out.
        // For example, GetRadius() of 1 gives Radius 1.5 and a scale of 1.
        Radius = Desc.GetRadius() * 1.5f;
        MoveSpeed = Desc.GetMoveSpeed();
        InkAvailableTime = 5;
        SteerDir = TargetSteerDir = 0;
        Score = 0;
        
        // With both steer values at zero, this call only pushes a steer of 0 to the visual
        // materials.
        UpdateSteering();

        if(DamageEffect != null)
            DamageEffect.SetActive(false);

        PlayerMesh.FindChild("BigBrush").GetComponent<Renderer>().enabled = false;
        PlayerMesh.localScale = new Vector3(Radius / 1.5f, Radius / 1.5f, Radius / 1.5f);
        PlayerVisual.GetComponent<AudioSource>().volume = 0.0f;
        // The int Range gives a start offset of 0..19 seconds, so the players' engine loops start
        // at different points.
        PlayerVisual.GetComponent<AudioSource>().time = Random.Range(0, 20);
    }

    public virtual void CustomUpdate()
    {
        // The recovery countdown and the effect shutoff run before the playing check, so recovery
        // still ends while the player is frozen or disabled.
        if(RecoveryTimeLefting > 0.0f)
            RecoveryTimeLefting = Mathf.Max(0.0f, RecoveryTimeLefting - Time.deltaTime);

        // Recovery is over -> Stop sign
        if(RecoveryTimeLefting <= 0.0f && DamageEffect != null && DamageEffect.activeSelf)
            DamageEffect.SetActive(false);
        
        if (!enabled || !cGame.GameType.IsPlaying || SpeedScale <= 0.0f)
            return;

        ProcessRotationFromInput();
        UpdateSteering();
        UpdateSound();

        Vector3 vTarget = GetNewPosition();

        // Separate Y from the rest of the frame so that walls will apply later after the horizontal movement
        float YValue = vTarget.y;
        // Collisions are tested on the ground plane, and the saved height is restored afterwards.
        vTarget.y = 0.0f;

        CheckPlayersCollision(ref vTarget);
        CheckWorldCollision(ref vTarget);

        // Re-enable the Y-Component
        vTarget.y = YValue;

        // If the player is in the air, update its vertical position
        if(IsOnAir() && SpeedScale > 0.0f)
        {
            // This adds the frame's vertical displacement and then updates velocity with gravity;
            // landing at or below 0 zeroes both height and velocity, which ends IsOnAir.
            vTarget.y += VerticalVelocity * Time.deltaTime + cGame.Gravity * Time.deltaTime * Time.deltaTime;
            VerticalVelocity += cGame.Gravity * Time.deltaTime;

            if(vTarget.y <= 0.0f)
                VerticalVelocity = vTarget.y = 0.0f;
        }

        // Draw the smoke if needed
        if(ColorIndex < 9 && !IsOnAir() && HasInk())
        {
            // The 0..100 world arena maps onto paint-map pixels 0..512. For example, x = 50 gives
            // 256. The brush width with Radius 1.5 is 1.3*1.5*5.12 = 9.98, which truncates to 9.
            Vector3 SegmentP0 = (mTransform.position * 512.0f) / 100.0f;
            Vector3 SegmentP1 = (vTarget * 512.0f) / 100.0f;

            cGame.PaintMap.DrawCapsule(Mathf.RoundToInt(SegmentP0.x), Mathf.RoundToInt(SegmentP0.z), Mathf.RoundToInt(SegmentP1.x), Mathf.RoundToInt(SegmentP1.z), (int)(1.3f * Radius * RadiusScale * 512.0f / 100.0f), MyColor);
        }
        
        LastMovedPct = Vector3.Distance(mTransform.position, vTarget);
        // Distance moved is divided by the full-speed step before SpeedScale, so an unblocked move
        // at SpeedScale 1 gives 1 and a blocked move gives less; UpdateSound turns this into
        // volume.
        LastMovedPct /= 2.0f * MoveSpeed * Time.deltaTime * (RecoveryTimeLefting > 0.0f ? SpeedScaleWhenDamaged : 1.0f);

        mTransform.position = vTarget;
    }

    public float GetCurrentSpeed()
    {
        // The factor 2 means the speed is twice MoveSpeed; this is the same value that
        // LastMovedPct divides by.
        float FinalSpeed = MoveSpeed * SpeedScale * 2;

        if(RecoveryTimeLefting > 0.0f)
            FinalSpeed *= SpeedScaleWhenDamaged;

        return FinalSpeed;
    }

    /// <summary>
    /// The player moves straight along its current forward axis; subclasses may override this.
    /// </summary>
    public virtual Vector3 GetNewPosition()
    {
        float FinalSpeed = GetCurrentSpeed();

        Vector3 vTarget = mTransform.position + mTransform.forward * FinalSpeed * Time.deltaTime;

        return vTarget;
    }

    public void OnPause(bool Paused)
    {
        if(Paused)
        {
            PlayerVisual.GetComponent<AudioSource>().Pause();
            PlayerMesh.GetComponent<AudioSource>().Pause();
        }
        else
        {
            PlayerVisual.GetComponent<AudioSource>().Play();
            PlayerMesh.GetComponent<AudioSource>().Play();
        }
    }

    void UpdateSteering()
    {
        // The steer value moves 2 units/s when the target has the opposite sign and 4 units/s
        // otherwise. For example, going from 0.5 toward -1 moves 0.04 in a 0.02 s frame.
        float Speed = SteerDir * TargetSteerDir < 0 ? 2 : 4;

        SteerDir = Mathf.MoveTowards(SteerDir, TargetSteerDir, Speed * Time.deltaTime);

        for(int Idx = 0; Idx < PlayerVisualMaterials.Length; ++Idx)
            PlayerVisualMaterials[Idx].SetFloat("SteerDir", SteerDir);
    }

    void UpdateSound()
    {
        // Pitch rises from 1 to 1.6 with the steering amount; the damaged pitch of 0.5 set below
        // replaces it.
        PlayerVisual.GetComponent<AudioSource>().pitch = Mathf.Lerp(1, 1.6f, Mathf.Abs(SteerDir));

        if(IsOnAir() || !cGame.GameType.IsPlaying)
            PlayerVisual.GetComponent<AudioSource>().volume = 0.0f;
        else
            PlayerVisual.GetComponent<AudioSource>().volume = 0.05f * LastMovedPct * 1.5f;

        if(RecoveryTimeLefting > 0.0f)
            PlayerVisual.GetComponent<AudioSource>().pitch = 0.5f;

        if(PlayerMesh.GetComponent<AudioSource>() != null)
            PlayerMesh.GetComponent<AudioSource>().volume = Mathf.Abs(SteerDir) * 0.2f * (IsOnAir() ? 0 : 1);
    }

    public void ProcessRotationFromInput()
    {
        // In the base class the desired direction comes from TargetYaw itself, so the heading is
        // simply held; an override supplies real input.
        Vector3 DesiredDirection = GetDesiredDirection();

        // Compute Dir Angle and Turn
        Quaternion LookAtDir = Quaternion.LookRotation(DesiredDirection);
        TargetYaw = LookAtDir.eulerAngles.y;

        // GetTurnSpeed is in degrees per second, and MoveTowardsAngle takes the shorter way around
        // the circle.
        float MaxStep = GetTurnSpeed() * Time.deltaTime;

        float NewYaw = Mathf.MoveTowardsAngle(mTransform.eulerAngles.y, TargetYaw, MaxStep);

        // Check the correct rotation (sign) and override each step
        mTransform.eulerAngles = new Vector3(mTransform.eulerAngles.x, NewYaw, mTransform.eulerAngles.z);

        // After turning, this dot gives +1 when the goal lies fully to the right, -1 fully to the
        // left and 0 straight ahead; it drives the steering visuals.
        float DotRight = Vector3.Dot(mTransform.right, DesiredDirection);
        TargetSteerDir = Mathf.Clamp(DotRight, -1, 1);
    }

    public virtual Vector3 GetDesiredDirection()
    {
        Vector3 DesiredDirection = Quaternion.Euler(0, TargetYaw, 0) * Vector3.forward;        

        return DesiredDirection;
    }

    void CheckPlayersCollision(ref Vector3 vTarget)
    {
        if(IsOnAir())
            return;

        // Starting after this player's own index means each pair is handled once, by the
        // lower-indexed player, provided PlayerIndex matches the position in cGame.Players.
        for(int Idx = PlayerIndex + 1; Idx < cGame.Players.Count; ++Idx)
        {
            cPlayer Player = cGame.Players[Idx];

            if(Player == this || Player.IsOnAir() || !Player.IsPlaying())
                continue;

            Vector3 PointTransformed = new Vector3(Player.mTransform.position.x, 0.0f, Player.mTransform.position.z);

            float Dist = Vector3.Distance(vTarget, PointTransformed);
            float DistRadius = Radius + Player.Radius;
            if(Dist > DistRadius)
                continue;

            // Normal points from this player toward the other.
            Vector3 Normal = Vector3.Normalize(PointTransformed - vTarget);

            bool SameColor = (ColorIndex == Player.ColorIndex);
            if(SameColor)
            {
                // Dist - DistRadius is negative here, so this moves the player away by 1.1 times
                // the overlap. For example, Dist 2 with DistRadius 3 moves it back 1.1.
                vTarget += Normal * ((Dist - DistRadius) * 1.1f);
                continue;
            }

            // Compute which point is the crash impact on the circle
            Vector3 CrashPos = new Vector3(vTarget.x, vTarget.y, vTarget.z);
            // The crash point is placed DistRadius away from this player along Normal, and it is
            // used as the impact effect position.
            CrashPos += Normal * DistRadius;

            InkAvailableTime = Mathf.Max(Player.InkAvailableTime, InkAvailableTime);
            Player.InkAvailableTime = InkAvailableTime;

            bool PlayEffects = true;

            // If at least one of them is bigger, then the other player will be damaged
            if(Radius <= Player.Radius)
            {
                // The other player is rewarded when any player whose color differs from this
                // player's holds a power-up.
                if(HasAnyPlayerPowerUps())
                    Player.SetScore(Player.Score + ScoreValue_HitPlayerWithPowerUp, ScoreType.HIT_PLAYER_WITH_POWERUP);

                ApplyDamage(Normal, true, true, CrashPos);
                PlayEffects = false;
            }
            else
            {
                // A strictly bigger player does not take damage; it only drops its power-ups and
                // scales, and then scores.
                Reset();
                SetScore(Score + ScoreValue_HitSmallerPlayer, ScoreType.HIT_SMALLER_PLAYER);
            }

            // Se the other player if needed (mutually exclusive)
            if(Radius >= Player.Radius)
            {
                if(Player.HasAnyPlayerPowerUps())
                    SetScore(Score + ScoreValue_HitPlayerWithPowerUp, ScoreType.HIT_PLAYER_WITH_POWERUP);

                // -Normal points from the other player back toward this one, and ApplyDamage turns
                // the other player to face that way.
                Player.ApplyDamage(-Normal, PlayEffects, PlayEffects, CrashPos);
            }
            else
            {
                Player.Reset();
                Player.SetScore(Player.Score + ScoreValue_HitSmallerPlayer, ScoreType.HIT_SMALLER_PLAYER);
            }
        }
    }

    void CheckWorldCollision(ref Vector3 vTarget)
    {
        for(int Idx = 0; Idx < cGame.PaintMap.Obstacles.Count; ++Idx)
        {
            CapsuleCollider Wall = cGame.PaintMap.Obstacles[Idx];

            Vector3 Direction;
            switch(Wall.direction)
            {
                case 0: Direction = new Vector3(1.0f, 0.0f, 0.0f); break;
                case 1: Direction = new Vector3(0.0f, 1.0f, 0.0f); break;
                // CapsuleCollider.direction values 0, 1 and 2 mean the X, Y and Z axes; any other
                // value is treated as Z.
                default: case 2: Direction = new Vector3(0.0f, 0.0f, 1.0f); break;
            }

            // The capsule's inner segment runs between its hemisphere centers, height/2 - radius
            // on each side of the center in local space, and is then moved into world space.
            Vector3 SegmentP0 = Wall.center + Direction * (Wall.height * 0.5f - Wall.radius);
            Vector3 SegmentP1 = Wall.center - Direction * (Wall.height * 0.5f - Wall.radius);

            SegmentP0 = Wall.transform.TransformPoint(SegmentP0);
            SegmentP1 = Wall.transform.TransformPoint(SegmentP1);

            var Normal = Vector3.Normalize(vTarget - mTransform.position);
            var CrashDir = Vector3.zero;
            // The sum of the two radii treats the player as a point, so the point is pushed out to
            // the surface of the inflated capsule.
            if(BlockPointWithCapsule(ref vTarget, SegmentP0, SegmentP1, Wall.radius + Radius * RadiusScale, ref CrashDir))
            {
                if(Wall.CompareTag("EnemyObstacle") && !IsOnAir())
                {
                    CrashDir = -CrashDir;
                    // This reflects the movement direction off the contact surface, and
                    // ApplyDamage then turns the player to face against that reflected direction.
                    var FinalDirection = Normal - CrashDir * (2.0f * Vector3.Dot(CrashDir, Normal));

                    ApplyDamage(-FinalDirection, true, false, Vector3.zero);
                }
            }
        }

        // Whatever the walls do, the position always stays inside the 0..100 arena on x and z.
        vTarget.x = Mathf.Clamp(vTarget.x, 0.0f, 100.0f);
        vTarget.z = Mathf.Clamp(vTarget.z, 0.0f, 100.0f);
    }

    public void SpawnPowerUp(int PowerUpIndex, bool SpawnLightBeam = false)
    {
        // With a beam, a pooled "Beam" effect appears first, and the power-up itself is spawned
        // 0.2 s later through this same method without a beam.
        if(SpawnLightBeam)
        {
            int BeamIdx = cGame.Game.Pool_Misc.FindPrefabIndex("Beam");
            cGame.Game.Pool_Misc.Spawn(BeamIdx, mTransform.position, Quaternion.identity);

            StartCoroutine(DelaySpawnSlotPowerUp(PowerUpIndex));
        }
        else
            DoSpawnPowerUp(PowerUpIndex);
    }

    IEnumerator DelaySpawnSlotPowerUp(int PowerUpIndex)
    {
        yield return new WaitForSeconds(0.2f);

        SpawnPowerUp(PowerUpIndex);
    }

    void DoSpawnPowerUp(int PowerUpIndex)
    {
        Transform Spawned = cGame.Game.Pool_PowerUps.Spawn(PowerUpIndex, mTransform.position, Quaternion.identity);

        cPowerUp PowerUp = Spawned.GetComponent<cPowerUp>();
        // The power-up is picked up at once by this player at its own position.
        PowerUp.OnPicked(this);
    }
    
    public void SetScore(int NewScore, ScoreType sType)
    {
        Score = NewScore;
        LastScoreType = sType;
    }

    /// <summary>
    /// When the point lies inside the capsule, it is moved onto the surface along the line from the
    /// nearest segment point, and Normal returns that outward direction. For example, a segment on
    /// the x axis, point (0,0,0.5) and radius 1 give the point (0,0,1) and the normal (0,0,1).
    /// </summary>
    public static bool BlockPointWithCapsule(ref Vector3 Point, Vector3 SegmentP0, Vector3 SegmentP1, float Radius, ref Vector3 Normal)
    {
        Vector3 ClosestCollisionPoint = ClosestPointToSegment(Point, SegmentP0, SegmentP1);
        float CollisionDist = Vector3.Distance(Point, ClosestCollisionPoint);

        if(CollisionDist >= Radius)
            return false;

        Normal = Vector3.Normalize(Point - ClosestCollisionPoint);
        Point = ClosestCollisionPoint + Normal * Radius;

        return true;
    }

    public static bool BlockPointWithCapsule(ref Vector3 Point, Vector3 SegmentP0, Vector3 SegmentP1, float Radius, ref Vector3 Normal, ref Vector3 TowardPoint)
    {
        Vector3 ClosestCollisionPoint = ClosestPointToSegment(Point, SegmentP0, SegmentP1);
        float CollisionDist = Vector3.Distance(Point, ClosestCollisionPoint);

        if(CollisionDist >= Radius)
            return false;

        Normal = Vector3.Normalize(Point - ClosestCollisionPoint);
        // This overload turns the normal toward TowardPoint, so the point is pushed out on that
        // side even when it started on the other one.
        if(Vector3.Dot(Normal, TowardPoint - ClosestCollisionPoint) < 0.0f)
            Normal = -Normal;

        Point = ClosestCollisionPoint + Normal * Radius;

        return true;
    }

    public static Vector3 ClosestPointToCapsule(Vector3 Point, Vector3 SegmentP0, Vector3 SegmentP1, float Radius)
    {
        Vector3 ClosestCollisionPoint = ClosestPointToSegment(Point, SegmentP0, SegmentP1);

        // This returns the surface point nearest to Point, whether Point lies inside or outside
        // the capsule.
        return (ClosestCollisionPoint + Vector3.Normalize(Point - ClosestCollisionPoint) * Radius);
    }
    
    public static Vector3 ClosestPointToSegment(Vector3 Point, Vector3 SegmentP0, Vector3 SegmentP1)
    {
        // The endpoints must differ, because Magnitude is the divisor that gives the unit
        // direction.
        float Magnitude = Vector3.Distance(SegmentP1, SegmentP0);
        Vector3 Direction = (SegmentP1 - SegmentP0) / Magnitude;

        float ProjectionScale = Vector3.Dot(Direction, (Point - SegmentP0));

        // The projection is clamped to 0..Magnitude, so points beyond either end map to that
        // endpoint.
        return (SegmentP0 + Direction * Mathf.Clamp(ProjectionScale, 0.0f, Magnitude));
    }
    
    // Computes closest distance
    public static float Dist_Segment_to_Segment(Vector3 S1P0, Vector3 S1P1, Vector3 S2P0, Vector3 S2P1)
    {
        // The segments are S1(s) = S1P0 + s*u and S2(t) = S2P0 + t*v with s and t in 0..1. The
        // code minimises |w + s*u - t*v| by working with numerator and denominator pairs, clamping
        // each parameter to its segment and recomputing the other when one is clamped.
        Vector3 u = S1P1 - S1P0;
        Vector3 v = S2P1 - S2P0;
        Vector3 w = S1P0 - S2P0;
        float a = Vector3.Dot(u, u);         // always >= 0
        float b = Vector3.Dot(u, v);
        float c = Vector3.Dot(v, v);         // always >= 0
        float d = Vector3.Dot(u, w);
        float e = Vector3.Dot(v, w);
        float D = a*c - b*b;        // always >= 0
        float sc, sN, sD = D;       // sc = sN / sD, default sD = D >= 0
        float tc, tN, tD = D;       // tc = tN / tD, default tD = D >= 0

        // compute the line parameters of the two closest points
        if(D < 0.001f) 
        { // the lines are almost parallel
            sN = 0.0f;         // force using point P0 on segment S1
            sD = 1.0f;         // to prevent possible division by 0.0 later
            tN = e;
            tD = c;
        }
        else 
        {                 // get the closest points on the infinite lines
            sN = (b*e - c*d);
            tN = (a*e - b*d);
            if(sN < 0.0) 
            {        // sc < 0 => the s=0 edge is visible
                sN = 0.0f;
                tN = e;
                tD = c;
            }
            else if(sN > sD) 
            {  // sc > 1 => the s=1 edge is visible
                sN = sD;
                tN = e + b;
                tD = c;
            }
        }

        if(tN < 0.0) 
        {            // tc < 0 => the t=0 edge is visible
            tN = 0.0f;
            // recompute sc for this edge
            if(-d < 0.0)
                sN = 0.0f;
            else if(-d > a)
                sN = sD;
            else 
            {
                sN = -d;
                sD = a;
            }
        }
        else if(tN > tD) 
        {      // tc > 1 => the t=1 edge is visible
            tN = tD;
            // recompute sc for this edge
            if((-d + b) < 0.0)
                sN = 0;
            else if((-d + b) > a)
                sN = sD;
            else 
            {
                sN = (-d + b);
                sD = a;
            }
        }

        // finally do the division to get sc and tc
        sc = (Mathf.Abs(sN) < 0.0001f ? 0.0f : sN / sD);
        tc = (Mathf.Abs(tN) < 0.0001f ? 0.0f : tN / tD);

        // get the difference of the two closest points
        Vector3 dP = w + (sc * u) - (tc * v);  // =  S1(sc) - S2(tc)

        // This is the distance between the two closest points; the points themselves are not
        // returned.
        return dP.magnitude;
    }

    public bool IsOnAir()
    {
        // The player counts as airborne while it is above the ground or still rising, for example
        // on the first frame after a hit, before any height change.
        return mTransform.position.y > 0 || VerticalVelocity > 0;
    }

    void Reset()
    {
        // When NetworkManager reports a client, nothing is reset here.
        if(NetworkManager.IsClient())
            return;

        DoReset();
    }

    void DoReset()
    {
        // Every power-up gets OnStop, from last to first, before the list is emptied.
        for(int Idx = PowerUps.Count - 1; Idx >= 0; --Idx)
            PowerUps[Idx].OnStop(this);

        PowerUps.Clear();

        RadiusScale = 1;
        SpeedScale = 1;
        bHasInk = true;

        // Clearing recovery also lets CustomUpdate hide DamageEffect on its next call.
        RecoveryTimeLefting = 0;
    }

    public bool HasInk()
    {
        return InkAvailableTime > 0.0f && bHasInk;
    }

    public bool HasPowerUps()
    {
        return (PowerUps.Count > 0);
    }

    public cPowerUp GetPowerUpOfType(System.Type PowerUpType, cPowerUp SkipThis = null)
    {
        int Count = PowerUps.Count;

        for(int Idx = 0; Idx < Count; ++Idx)
        {
            cPowerUp SubPowerUp = PowerUps[Idx];
            if(SubPowerUp == SkipThis)
                continue;

            // The type must match exactly, so subclasses of PowerUpType are not found; SkipThis
            // lets a power-up look for another instance of its own type.
            if(SubPowerUp.GetType() == PowerUpType)
                return SubPowerUp;
        }

        return null;
    }

    public bool HasAnyPlayerPowerUps()
    {
        int CachedPlayerNumber = cGame.Players.Count;
        for(int Idx = 0; Idx < CachedPlayerNumber; ++Idx)
        {
			cPlayer OtherPlayer = cGame.Players[Idx];
            // This skips every player sharing this color, this player included.
            if(OtherPlayer.ColorIndex == ColorIndex)
                continue;

            if(OtherPlayer.HasPowerUps())
                return true;
        }

        return false;
    }

    public bool NeedsToBeReseted()
    {
        return !HasInk();
    }

    public float GetTurnSpeed()
    {
        float Result = 200;
        // This gives 200 * (1 + 0.5*SpeedScale) degrees per second. For example, SpeedScale 1
        // gives 300, and SpeedScale 0 gives 200.
        Result *= 1.0f + (SpeedScale * 0.5f);

        return Result;
    }

    public void ApplyDamage(Vector3 FinalDirection, bool PlayHitSound, bool PlayImpactEffect, Vector3 CrashPos)
    {
        // Clients and airborne players ignore damage, so a player who was just knocked up cannot
        // be hit again until it lands.
        if(NetworkManager.IsClient() || IsOnAir())
            return;

        DoApplyDamage(FinalDirection, (PlayHitSound ? 1 : 0), (PlayImpactEffect ? 1 : 0), CrashPos);
    }

    public void DoApplyDamage(Vector3 FinalDirection, int PlayHitSound, int PlayImpactEffect, Vector3 CrashPos)
    {
        // Play Audio first because if PowerUps->Reset sets the MoveSpeed to Zero, the AudioSource will never be on again
        if(PlayHitSound > 0)
            AudioSource_Hit.Play();

        if(PlayImpactEffect > 0)
            MenuScreen_HUD.HUD.ShowImpactEffect(CrashPos + Vector3.up * 10);

        // The reset runs before the launch values below, because DoReset clears
        // RecoveryTimeLefting, which is then set again.
        DoReset();

        Camera.main.GetComponent<cCamera>().ApplyShake(1.0f, 0.5f);

        // The launch makes IsOnAir true, which pauses painting and player contacts until landing,
        // while recovery slows the player for DamageTimeAfterCollision seconds.
        VerticalVelocity = JumpForce;
        RecoveryTimeLefting = DamageTimeAfterCollision;
        mTransform.rotation = Quaternion.Euler(0.0f, Quaternion.LookRotation(FinalDirection).eulerAngles.y, 0.0f);

        if(DamageEffect != null)
            DamageEffect.SetActive(true);
    }

    public void GameOver()
    {
        DoReset();

        for(int Idx = PowerUps.Count - 1; Idx >= 0; --Idx)
            PowerUps[Idx].OnStop(this);

        if(DamageEffect != null)
            DamageEffect.SetActive(false);

        // Disabling the component makes CustomUpdate return after the recovery bookkeeping.
        enabled = false;
        PlayerVisual.GetComponent<AudioSource>().Stop();
        PlayerMesh.GetComponent<AudioSource>().Stop();
    }

    public bool IsHuman()
    {
        // This depends on the enum order: every BrushCtrl value up to HUMAN_4 counts as human.
        return (CtrlType <= BrushCtrl.HUMAN_4);
    }

    public virtual bool NeedsToBeRecreated()
    {
        return false;
    }

    public bool IsPlaying()
    {
        return gameObject != null && gameObject.activeSelf;
    }

    public virtual void StartPlaying()
    {
        enabled = true;
        // Seeding the target with the current heading makes the base steering hold straight at the
        // start.
        TargetYaw = mTransform.eulerAngles.y;
    }

    public bool ShouldPlay()
    {
        if(!Desc.HasOwner())
            return false;

        // With DiscardColorsWithoutHumans set, a color that no human uses is left out.
        if(cSettings.DiscardColorsWithoutHumans && cPaintMap.GetIndexOfHuman(Desc.ColorIndex) < 0)
            return false;

        return true;
    }

    public void SpawnNextPowerUpSlot()
    {
        for(int SlotIdx = 0, SlotCount = PowerUpSlots.Length; SlotIdx < SlotCount; ++SlotIdx)
        {
            // Only the first filled slot is used on each call; it is marked empty and the HUD slot
            // animation is refreshed.
            if(PowerUpSlots[SlotIdx] >= 0)
            {
                SpawnPowerUp(PowerUpSlots[SlotIdx], true);
                PowerUpSlots[SlotIdx] = -1;

                MenuScreen_HUD.HUD.SetupPowerUpSlotsAnim(this);
                break;
            }
        }
    }
}

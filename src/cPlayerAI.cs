/*
 * Steers a computer player by summing weighted steering vectors each time a direction is
 * requested, and schedules when it fires its power-up slots. GetDesiredDirection resets the
 * weights, adds the enabled behaviors and falls back to wandering when the sum is exactly zero. It
 * then lets TryThrowingPowerUps fire the next slot, and each throw reschedules through
 * UpdateTimesForThrowingPowerUp. The chase behaviors zero BehaviorWeight_AvoidPlayer as a side
 * effect, so they must run before the avoidance term is added. On network clients the base
 * direction is returned and neither steering nor throwing runs.
 */
using UnityEngine;

[System.Serializable]
public class cPlayerAI : cPlayer
{
    private float BehaviorWeight_SeekPowerUp = 1.0f;
    private float BehaviorWeight_AvoidObstacle = 1.0f;
    private float BehaviorWeight_CollideAnyPlayer;
    private float BehaviorWeight_CollideWithAnyPlayerWithPowerUp;
    private float BehaviorWeight_AvoidPlayer;

    /// <summary>
    /// Side to dodge obstacles, +1 or -1. It stays zero until the first dodge and is then kept, so
    /// the player keeps swerving the same way.
    /// </summary>
    private float RandomAvoidObstacleDir;

    // behavior target_wander
    private Vector3 Wander_Target = new Vector3(-1, -1, -1);
    /// <summary>
    /// Distance to the wander target at the last call; a new target is picked once the player is
    /// farther away than this.
    /// </summary>
    private float Wander_Distance;

    private bool NoCollideAnyPlayer = false;

    // EraseWinnerBehavior
    Vector3 Cache_EraseWinnerForce;
    private float LastEraseWinnerUpdateTime = 0;

    /// <summary>
    /// Game time at which the next slot is thrown regardless of the AI's judgement; -1 disables
    /// throwing.
    /// </summary>
    private float TimeOfThrowingNextPowerUp;
    /// <summary>
    /// Prefab component of the first filled slot, used only to ask AIShouldUsePowerUp.
    /// </summary>
    private cPowerUp NextPowerUpSlot;

    public override void StartPlaying()
    {
        base.StartPlaying();

        // Schedules the first throw once the base setup has run.
        UpdateTimesForThrowingPowerUp();        
    }

    void UpdateTimesForThrowingPowerUp()
    {
        // Slots holding a negative index count as empty.
        int PowerUpSlotsCount = 0;
        NextPowerUpSlot = null;
        if (PowerUpSlots != null)
        {
            for(int i = 0, c = PowerUpSlots.Length; i < c; i++)
            {                
                if (PowerUpSlots[i] >= 0)
                {
                    if (NextPowerUpSlot == null)
                    {
                        NextPowerUpSlot = cGame.Game.Pool_PowerUps._prefabPools[PowerUpSlots[i]].prefab.GetComponent<cPowerUp>();
                    }
                    PowerUpSlotsCount++;
                }
            }
        }

        if(PowerUpSlotsCount <= 0)
        {
            TimeOfThrowingNextPowerUp = -1;
        }
        else
        {
            // Splits the match into Length + 1 windows, and the fewer filled slots remain, the
            // later the window. Example: TotalTime 120 with three slots gives Step 30. With all
            // three filled the throw falls between 0 and 30; with two filled it falls between 30
            // and 60.
            float Step = cGame.GameType.TotalTime / (PowerUpSlots.Length + 1);
            float HighTime = Step * (PowerUpSlots.Length - PowerUpSlotsCount) + Step;
            float LowTime = HighTime - Step;
            TimeOfThrowingNextPowerUp = Random.Range(LowTime, HighTime);         
        }
    }

    /// <summary>
    /// Ramp on the gap D = Static - X: 0 up to VelTime, D / (CcTime + VelTime) while below CcTime,
    /// and 1 otherwise. Example: VelTime 2, CcTime 10 and D 6 give 0.5.
    /// </summary>
    float StepInto(float X, float Static, float VelTime, float CcTime)
    {
        float D = Static - X;

        if (D <= VelTime)
            return 0;

        if (D > VelTime && D < CcTime)
            return D / (CcTime + VelTime);

        return 1;
    }

    // state method
    public override Vector3 GetDesiredDirection()
    {
        // Clients take the base direction and skip throwing power-ups.
        if (NetworkManager.IsClient())
        {
            return base.GetDesiredDirection();
        }

        Vector3 Dir = Vector3.zero;

        // setup behaviors

        // check power up status to determine if collide with players
        BehaviorWeight_CollideWithAnyPlayerWithPowerUp =
           ((HasPowerUps() == false && HasAnyPlayerPowerUps() == true) || InkAvailableTime <= 0)
           ? 1
           : 0;
        // if some player reset the game, colli with all
        BehaviorWeight_CollideAnyPlayer =
            (NeedsToBeReseted()) ? 1 : 0;
        
        // Reset to 1 on each call. AI_CollideAnyPlayer and AI_CollideWithAnyPlayerWithPowerUp may
        // set it to 0 below, which is why avoidance is added after them. Chasing power-up holders
        // turns on when this player has none while HasAnyPlayerPowerUps is true, or when it is out
        // of ink. Chasing everyone turns on when NeedsToBeReseted is true.
        BehaviorWeight_AvoidPlayer = 1.0f;

        if (this.BehaviorWeight_SeekPowerUp > 0)
        {
            // Below AI_HARD, power-ups are sought only when out of ink; AI_HARD and above always
            // seek them.
            if (this.InkAvailableTime <= 0 || this.CtrlType >= BrushCtrl.AI_HARD)
            {
                Dir += ((AI_SeekPowerUp() * this.BehaviorWeight_SeekPowerUp));
            }
        }

        // The weight is 1 and is never changed here, so obstacle avoidance runs on every call.
        if (this.BehaviorWeight_AvoidObstacle >= 0)
        {
            Dir += ((AI_ObstacleAvoidance() * this.BehaviorWeight_AvoidObstacle));
        }

        if (this.BehaviorWeight_CollideAnyPlayer > 0 && !NoCollideAnyPlayer)
        {
            Dir += ((AI_CollideAnyPlayer() * this.BehaviorWeight_CollideAnyPlayer));
        }

        if (this.BehaviorWeight_CollideWithAnyPlayerWithPowerUp > 0 && this.CtrlType >= BrushCtrl.AI_HARD)
        {
            Dir += ((AI_CollideWithAnyPlayerWithPowerUp() * this.BehaviorWeight_CollideWithAnyPlayerWithPowerUp));
        }

        if (this.BehaviorWeight_AvoidPlayer > 0)
        {
            Dir += ((AI_PlayerAvoidance() * this.BehaviorWeight_AvoidPlayer));
        }

        // Wandering happens only when no other term contributed anything.
        if (Dir == Vector3.zero)
        {
            Dir += AI_Wander();
        }

        TryThrowingPowerUps();

        return Dir;
    }


    void TryThrowingPowerUps()
    {        
        if (TimeOfThrowingNextPowerUp < 0 || NextPowerUpSlot == null)
            return;

        // Fires when the scheduled time has passed or when the slot's own AIShouldUsePowerUp says
        // now, whichever comes first.
        if (cGame.GameType.CurrentTime > TimeOfThrowingNextPowerUp || NextPowerUpSlot.AIShouldUsePowerUp(this) == true)
        {
            ThrowNextPowerUpSlot();
            return; 
        }
    }

    void ThrowNextPowerUpSlot()
    {
        SpawnNextPowerUpSlot();
        UpdateTimesForThrowingPowerUp();
    }

    void Setup_EraseWinningPlayer_Behavior()
    {
    }

    // behavior target_wander
    Vector3 AI_Wander()
    {
        // The x < 0 sentinel from the initial (-1,-1,-1) forces a first pick. After that a target
        // is kept only while the distance to it does not grow, so passing it triggers a new one.
        if (Wander_Target.x < 0 || Vector3.Distance(mTransform.position, Wander_Target) > Wander_Distance)
        {
            // Targets stay Radius away from the edges of the 0..100 square on X and Z.
            Wander_Target = new Vector3(Random.Range(this.Radius, 100 - this.Radius), 0, Random.Range(this.Radius, 100 - this.Radius));
        }
        Wander_Distance = Vector3.Distance(mTransform.position, Wander_Target);
        Vector3 W = Wander_Target - mTransform.position;
        W.y = 0;
        return Vector3.Normalize(W); 
    }

    // behavior player_avoidance
    Vector3 AI_PlayerAvoidance() 
    {
        Vector3 TotalDir = Vector3.zero;
        
        // Another player counts when within 10 + this.Radius + its own Radius.
        float AvoidPlayerDist = 10 + this.Radius;

        bool bHasPowerUps = HasPowerUps();
        foreach (cPlayer Player in cGame.Players)
        {
            if (Player != this)
            {
                // ignore the check for player with no power up
                if (bHasPowerUps == false && Player.Radius < this.Radius)
                    continue;

                Vector3 PlayerPos = Player.mTransform.position;
                float Dist = Vector3.Distance(mTransform.position, PlayerPos);
                if (Dist <= (AvoidPlayerDist + Player.Radius))
                {
                    float Radiuses = this.Radius + Player.Radius;
                    // The push grows as the gap closes. With both radii 2, AvoidPlayerDist is 12
                    // and Radiuses is 4, so at distance 8 the weight is 1 - 4/8 = 0.5, and
                    // touching gives 1.
                    TotalDir += Vector3.Normalize(mTransform.position - PlayerPos) * (1 - Mathf.Clamp01((Dist - Radiuses) / (AvoidPlayerDist - Radiuses)));
                }
            }
        }

        TotalDir.y = 0;
        // Only the direction survives; a zero sum stays zero.
        TotalDir.Normalize();

        Vector3 FutureTarget = mTransform.position + TotalDir * 6.0f;
        // Drops the push if a point 6 units ahead along it leaves the 0..100 field, so avoidance
        // never steers the player out of it.
        if (FutureTarget.x < 0 || FutureTarget.x >= 100 || FutureTarget.z < 0 || FutureTarget.z >= 100)
        {
            TotalDir = Vector3.zero;
        }

        return TotalDir;
    }
       

    // behavior obstacle_avoidance
    Vector3 AI_ObstacleAvoidance()
    {
        // Check if there are some collisions with the scene
        Vector3 TotalDir = Vector3.zero;

        // The probe segment runs from the player, Dist ahead along its facing.
        float Dist = 3 + this.Radius;
        Vector3 vOrigObs, vEndObs, vDirObs;
        Vector3 vForward = mTransform.forward;

        Vector3 ClosestDir = vForward * Dist;
        Vector3 vOrig = mTransform.position;
        Vector3 vEnd = vOrig + ClosestDir;


        int ObstaclesCount = cGame.PaintMap.Obstacles.Count;
        CapsuleCollider Obstacle;
        for (int i = 0; i < ObstaclesCount; i++)
        {
            Obstacle = cGame.PaintMap.Obstacles[i];

            // Maps CapsuleCollider.direction 0, 1 and 2 to the local X, Y and Z axes.
            switch (Obstacle.direction)
            {
                case 0: vDirObs = new Vector3(1, 0, 0); break;
                case 1: vDirObs = new Vector3(0, 1, 0); break;
                default: vDirObs = new Vector3(0, 0, 1); break;
            }

            // Core segment of the capsule in local space, shortened by the radius at both ends,
            // then moved into world space.
            vOrigObs = Obstacle.center + vDirObs * (Obstacle.height * 0.5f - Obstacle.radius);
            vEndObs = Obstacle.center - vDirObs * (Obstacle.height * 0.5f - Obstacle.radius);
            vOrigObs = Obstacle.transform.TransformPoint(vOrigObs);
            vEndObs = Obstacle.transform.TransformPoint(vEndObs);

            float fDistObs = Dist_Segment_to_Segment(vOrig, vEnd, vOrigObs, vEndObs);
            // Counts as a threat when the probe passes within the capsule radius plus the scaled
            // brush radius plus 5.
            if (fDistObs < Obstacle.radius + Radius * RadiusScale + 5.0f)
            {
                vDirObs = vOrigObs - vEndObs;
                Vector3 vTemp = Vector3.Cross(vDirObs, vOrig - vEndObs);
                // The double cross product gives the part of (vOrig - vEndObs) perpendicular to
                // the capsule axis, pointing from the axis toward the player. A positive dot with
                // forward means the player is already heading away.
                Vector3 vDirProyected = Vector3.Cross(vTemp, vDirObs);

                // Is not coming towards us? omit
                if (Vector3.Dot(vDirProyected, vForward) > 0)
                {
                    continue;
                }

                if (Mathf.Abs(RandomAvoidObstacleDir) < 0.5f)
                {
                    RandomAvoidObstacleDir = Mathf.Sign(Random.value - 0.5f);
                }

                // Only the first threatening obstacle counts: the player sidesteps along right or
                // left.
                return mTransform.right * RandomAvoidObstacleDir;
            }
        }

        return TotalDir;
    }
       



    // behavior seek_powerup
    Vector3 AI_SeekPowerUp()
    {
        Vector3 ClosestDir = Vector3.zero;

        float DistToPlayer;
        // With ink, only spawners within 60 units attract; without ink, any distance does. If none
        // qualifies, the result is zero.
        float NearestIntPUDist = (InkAvailableTime > 0) ? 60 : float.MaxValue;

        foreach (cPowerUpSpawner Spawner in cGame.GameType.PowerUpSpawners)
        {
            if (Spawner.CanBePicked)
            {
                DistToPlayer = Vector3.Distance(mTransform.position, Spawner.mTransform.position);

                if (NearestIntPUDist > DistToPlayer)
                {
                    NearestIntPUDist = DistToPlayer;
                    ClosestDir = Spawner.mTransform.position - mTransform.position;
                }
            }
        }

        ClosestDir.y = 0;
        return Vector3.Normalize(ClosestDir);

    }

    Vector3 AI_CollideAnyPlayer()
    {
        Vector3 ClosestDir = Vector3.zero;

        // this function is the sibling of Seek Powerup
        float NearestIntPUDist = 99999;
        float DistToPlayer;
        foreach (cPlayer Player in cGame.Players)
        {
            // Targets the nearest player of another color that still has ink.
            if (Player.ColorIndex != this.ColorIndex && Player.HasInk())
            {
                DistToPlayer = Vector3.Distance(mTransform.position, Player.mTransform.position);

                if (NearestIntPUDist > DistToPlayer)
                {
                    NearestIntPUDist = DistToPlayer;
                    ClosestDir = Player.mTransform.position - mTransform.position;
                }
            }
        }

        // Turns off player avoidance for this call even if no target was found.
        BehaviorWeight_AvoidPlayer = 0;

        ClosestDir.y = 0;
        return Vector3.Normalize(ClosestDir);
    }

    Vector3 AI_CollideWithAnyPlayerWithPowerUp()
    {
        Vector3 ClosestDir = Vector3.zero;
                
        // Only players nearer than 50 units are chased.
        float NearestPlayer = 50;
        float DistToPlayer;
        
        foreach (cPlayer Player in cGame.Players)
        {
            if (Player.ColorIndex != this.ColorIndex)
            {
                // Other-colored targets either hold power-ups or have ink while this player has
                // none.
                if(Player.HasPowerUps() || (InkAvailableTime <= 0 && Player.InkAvailableTime > 0))
                {
                    DistToPlayer = Vector3.Distance(mTransform.position, Player.mTransform.position);

                    if (NearestPlayer > DistToPlayer)
                    {
                        NearestPlayer = DistToPlayer;
                        ClosestDir = Player.mTransform.position - mTransform.position;

                        // Avoidance is turned off only once a target is found.
                        BehaviorWeight_AvoidPlayer = 0;
                    }
                }            
            }
        }

        ClosestDir.y = 0;
        return Vector3.Normalize(ClosestDir);
    }

    Vector3 AI_ErasePlayerWinning()
    {
        return Vector3.zero;
    }

    public override bool NeedsToBeRecreated()
    {
        // True once Desc no longer reports an AI, meaning this subclass no longer matches the
        // descriptor.
        return Desc.IsAI() == false;
    }
}

/*
 * Turns local input into a steering direction for a human player and updates a direction arrow and
 * target marker to match. It checks the input bar first, then a joystick, then the keyboard axes,
 * and finally the mouse. Restart must run before GetDesiredDirection, because it looks up those UI
 * transforms. Each direction request also polls the fire button, which spawns the next power-up
 * slot; StartPlaying fills the slots from a battle combo or a campaign cheat list.
 */
using UnityEngine;

[System.Serializable]
public class cPlayerHuman : cPlayer
{
    private Transform UI_Direction;
    private Transform UI_Target;
    private Vector3 mLastTarget;

    public override void Restart()
    {
        base.Restart();

        UI_Direction = mTransform.GetChild(0).FindChild("Direction");
        UI_Target = UI_Direction.FindChild("Target");

        // Parks the marker 10000 units to the side, far off the field, until a target is known.
        UI_Target.position = Vector3.right * 10000;
        // Only a local human sees the arrow and the marker.
        UI_Direction.gameObject.SetActive(Desc.IsLocalHuman());
        UI_Target.gameObject.SetActive(Desc.IsLocalHuman());

        Vector3 Dir = mTransform.forward;
        Dir.y = 0;

        UI_Direction.rotation = Quaternion.LookRotation(-(Dir));
        // Points the arrow opposite the horizontal facing, then adds 90 degrees about X.
        UI_Direction.rotation = Quaternion.Euler(UI_Direction.eulerAngles.x + 90.0f, UI_Direction.eulerAngles.y, UI_Direction.eulerAngles.z);
    }

    public override void StartPlaying()
    {
        base.StartPlaying();

        UI_Direction.gameObject.SetActive(Desc.IsLocalHuman());
        UI_Target.gameObject.SetActive(Desc.IsLocalHuman());

        if (cSettings.SessionType == eSessionType.BATTLE)
        {
            // A CurrentCombo of -1 means no combo, and the slots are left as they are.
            if (GameState.Data.CurrentCombo > -1)
            {
                SetPowerUpSlots(cSettings.Combos[GameState.Data.CurrentCombo]);
            }
        }
        else if(cGame.Game.UseCampaignCheats)
        {
            if (cSettings.CheatPowerUpSlots != null && cSettings.CheatPowerUpSlots.Length > 0)
            {
                SetPowerUpSlots(cSettings.CheatPowerUpSlots);
            }
        }
    }

    public void SetPowerUpSlots(string[] SlotNames)
    {
        int PowerUpSlotsCount = SlotNames.Length;
        PowerUpSlots = new int[PowerUpSlotsCount];

        for (int i = 0; i < PowerUpSlotsCount; i++)
        {
            // Converts each name to a prefab index in Pool_Spawners. cPlayerAI's scheduling counts
            // only entries of 0 or more as filled.
            PowerUpSlots[i] = cGame.Game.Pool_Spawners.FindPrefabIndex(SlotNames[i]);
        }
    }

    public override Vector3 GetDesiredDirection()
    {
        Vector3 Dir = Vector3.zero;
        float InputValue = 0;
        Vector3 TargetPos = Vector3.right * 10000;

        if (cGame.Game.GetInputBarValue(CtrlType, ref InputValue))
        {
            if (InputValue > 0)
            {
                // The input bar bends the heading toward one side. The fraction is InputValue ×
                // 0.08, so a value of 5 turns 40% of the way from forward to right.
                Dir = Vector3.Slerp(mTransform.forward, mTransform.right, InputValue * 0.08f);
            }
            else
            {
                Dir = Vector3.Slerp(mTransform.forward, -mTransform.right, -InputValue * 0.08f);
            }

            Dir.y = 0;
            Dir.Normalize();

            // The bar and keyboard paths put the marker 10000 units out; the joystick path puts it
            // 15 units ahead.
            TargetPos = mTransform.position + Dir * 10000;
        }
        else
        {
            if (cGame.Game.GetJoystickDirection(CtrlType, ref Dir))
            {
                Dir.y = 0;
                Dir.Normalize();

                TargetPos = mTransform.position + Dir * 15;
            }
            else
            {

                InputValue = 0;
                switch (CtrlType)
                {
                    case BrushCtrl.HUMAN_1: InputValue = Input.GetAxis("Horizontal"); break;
                    case BrushCtrl.HUMAN_2: InputValue = Input.GetAxis("BM_Control2"); break;
                    case BrushCtrl.HUMAN_3: InputValue = Input.GetAxis("BM_Control3"); break;
                    default: InputValue = Input.GetAxis("BM_Control4"); break;
                }

                // Keyboard steering takes over on any noticeable axis value, and always when
                // several local humans play. The mouse is therefore read only with a single local
                // human.
                if (Mathf.Abs(InputValue) > 0.01f || cGame.Game.NumHumanLocalPlayers > 1)
                {
                    float Detent = 0.95f;

                    // Detent at 0.95: above it the player steers hard right, below -0.95 hard
                    // left, and anything in between goes straight ahead.
                    if (InputValue > Detent)
                    {
                        InputValue = 1;
                        Dir = mTransform.right;
                    }
                    else if (InputValue < -Detent)
                    {
                        InputValue = -1;
                        Dir = -mTransform.right;
                    }
                    else
                    {
                        InputValue = 0;
                        Dir = mTransform.forward;
                    }

                    Dir.y = 0;
                    Dir.Normalize();

                    TargetPos = mTransform.position + Dir * 10000;
                }
                else
                {
                    TargetPos = GetDesiredTarget();
                    Dir = TargetPos - mTransform.position;
                    Dir.y = 0;
                    Dir.Normalize();
                }
            }
        }

        // With side input the arrow follows the player's facing; otherwise it points along the
        // chosen direction.
        if (Mathf.Abs(InputValue) > 0.01f)
        {
            UI_Direction.rotation = Quaternion.LookRotation(-(base.transform.forward));
        }
        else
        {
            UI_Direction.rotation = Quaternion.LookRotation(-Dir);
        }

        UI_Direction.rotation = Quaternion.Euler(UI_Direction.eulerAngles.x + 90.0f, UI_Direction.eulerAngles.y, UI_Direction.eulerAngles.z);

        // Places the marker on the ground plane.
        TargetPos.y = 0;
        UI_Target.position = TargetPos;

        // Firing is read here, on every direction request.
        CheckPowerUpSlotSpawning();

        return Dir;
    }

    void CheckPowerUpSlotSpawning()
    {
        string FireButtonName = "Jump";

        // One local human fires with "Jump"; several local humans each use their own fire button
        // per control slot.
        if (cGame.Game.NumHumanLocalPlayers > 1)
        {
            switch (CtrlType)
            {
                case BrushCtrl.HUMAN_1: FireButtonName = "BM_Fire1"; break;
                case BrushCtrl.HUMAN_2: FireButtonName = "BM_Fire2"; break;
                case BrushCtrl.HUMAN_3: FireButtonName = "BM_Fire3"; break;
                default: FireButtonName = "BM_Fire4"; break;
            }
        }

        if (Input.GetButtonDown(FireButtonName))
        {
            SpawnNextPowerUpSlot();
        }
    }

    public Vector3 GetDesiredTarget()
    {
        // While the mouse button is held, casts from the cursor onto the y = 0 plane and shows the
        // marker.
        if (Input.GetMouseButton(0) == true)
        {
            Ray R = Camera.main.ScreenPointToRay(Input.mousePosition);
            mLastTarget = ProjectOnPlaneY(R.origin, R.direction, 0);

            UI_Target.gameObject.SetActive(true);
            return mLastTarget;
        }
        else
        {
            UI_Target.gameObject.SetActive(false);
        }
        Vector3 Diff = mLastTarget - mTransform.position;
        // Once the player is within 20 units of the target (400 is 20 squared), the target is
        // pushed 10000 units out along the same line, so the player keeps its heading past the
        // clicked point.
        if (Diff.sqrMagnitude < 400)
        {
            mLastTarget = mTransform.position + Diff.normalized * 10000;
        }

        return mLastTarget;
    }

    public static Vector3 ProjectOnPlaneY(Vector3 vOrig, Vector3 vDir, float Y)
    {
        // A ray almost parallel to the plane never meets it, so the origin is returned.
        if (Mathf.Abs(vDir.y) < 0.0001)
        {
            return vOrig;
        }

        // new[Y] = origin[Y] + (vDir[Y] * t);
        // t = (new - origin) / vDir[Y]
        float A = (Y - vOrig.y) / vDir.y;
        // Example: an origin with y 50 and a direction with y -0.5 give A = 100, landing at y 0.
        return vOrig + vDir * A;
    }

    public override bool NeedsToBeRecreated()
    {
        // True once Desc is no longer a local human, meaning this subclass no longer matches.
        return Desc.IsLocalHuman() == false;
    }
}

/*
 * Steers a networked player on this machine by advancing a server position along the server
 * direction and blending toward it. GetNewPosition then moves the body toward that point at up to
 * 50 units per second. StartPlaying seeds both values from the current transform.
 */
using UnityEngine;

[System.Serializable]
public class cPlayerRemote : cPlayer
{
    private Vector3 ServerPos;
    private Vector3 ServerDir;

    public override bool NeedsToBeRecreated()
    {
        return Desc.CtrlType != BrushCtrl.NETWORK;
    }

    public override void StartPlaying()
    {
        base.StartPlaying();

        ServerPos = mTransform.position;
        ServerDir = -mTransform.forward;
    }

    public override Vector3 GetDesiredDirection()
    {
        float speed = GetCurrentSpeed();
        ServerPos += ServerDir * speed * Time.deltaTime;

        Vector3 ClientPos = mTransform.position;
        float Dist = Vector3.Distance(ClientPos, ServerPos);

        float MaxDist = speed * Time.deltaTime;
        // A gap of a full frame's travel or more follows ServerDir alone. A gap of a quarter of
        // that gives 0.75, aiming mostly at ServerPos. Zero speed counts as far.
        float Progress = MaxDist > 0 ? Dist / MaxDist : 1;
        Progress = 1 - Mathf.Clamp01(Progress);

        Vector3 NewDir = (ServerPos - ClientPos).normalized;
        NewDir = Vector3.Lerp(ServerDir, NewDir, Progress);

        return NewDir.normalized;
    }

    public override Vector3 GetNewPosition()
    {
        float speed = 50;
        float Space = speed * Time.deltaTime;
        Vector3 NewPosition = Vector3.MoveTowards(mTransform.position, ServerPos, Space);

        return NewPosition;
    }
}

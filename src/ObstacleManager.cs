/*
 * Keeps at most one pooled obstacle alive per manager, placed at a random position and rotation
 * picked between per-axis bounds. Because the class is not a MonoBehaviour, a delayed spawn runs
 * through Coroutiner, and SpawnObstacle always despawns the previous obstacle before taking a new
 * one from the pool. Serialize and DeSerialize convert the settings to and from a comma-separated
 * "Key=Value" string. Serialize writes only the values that differ from the field initializers,
 * and DeSerialize lets a single Pos or Rot key pin both bounds to one value.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

public class ObstacleManager
{
    public bool StaticObstacle = false;

    public string[] Obstacles;

    public string[] Animations;

    public float StartupDelay = 0.0f;

    public bool Enemy = true;

    public Vector3 MinPos = new Vector3(10.0f, 0.0f, 10.0f);

    public Vector3 MaxPos = new Vector3(90.0f, 0.0f, 90.0f);

    public Vector3 MinRot = new Vector3(0.0f, 0.0f, 0.0f);

    public Vector3 MaxRot = new Vector3(0.0f, 360.0f, 0.0f);

    private Obstacle CurrentObstacle = null;

    public void StartPlaying()
    {
        // A zero or negative delay spawns at once; any positive delay waits that many seconds
        // first.
        if(StartupDelay <= 0.0f)
        {
            SpawnObstacle();
            return;
        }

        Coroutiner.Start(DelayedSpawning());
    }

    public void DestroyObstacle()
    {
        // This uses Unity's object truth test, so a reference that is null or already destroyed is
        // skipped instead of being despawned.
        if(!CurrentObstacle)
            return;

        cGame.Game.Pool_Obstacles.Despawn(CurrentObstacle.transform);
        CurrentObstacle = null;
    }

    IEnumerator DelayedSpawning()
    {
        yield return new WaitForSeconds(StartupDelay);

        SpawnObstacle();
    }

    public void SpawnObstacle()
    {
        DestroyObstacle();

        // The int overload of Random.Range excludes its maximum, so the index falls in 0..Count-1
        // of the pool's prefab list.
        int PrefabIndex = UnityEngine.Random.Range(0, cGame.Game.Pool_Obstacles._prefabPools.Count);
        // Each axis is drawn separately between its Min and Max; with the defaults, x and z fall
        // in 10..90 and y stays 0.
        Vector3 Position = new Vector3(UnityEngine.Random.Range(MinPos.x, MaxPos.x), UnityEngine.Random.Range(MinPos.y, MaxPos.y), UnityEngine.Random.Range(MinPos.z, MaxPos.z));
        Quaternion Orientation = Quaternion.Euler(UnityEngine.Random.Range(MinRot.x, MaxRot.x), UnityEngine.Random.Range(MinRot.y, MaxRot.y), UnityEngine.Random.Range(MinRot.z, MaxRot.z));

        Transform SpawnedObject = cGame.Game.Pool_Obstacles.Spawn(PrefabIndex, Position, Orientation);
        // cPlayer's wall check looks for the "EnemyObstacle" tag on a capsule to decide whether
        // touching it damages the player.
        SpawnedObject.GetComponentInChildren<CapsuleCollider>().tag = (Enemy ? "EnemyObstacle" : "Untagged");

        CurrentObstacle = SpawnedObject.GetComponent<Obstacle>();
        CurrentObstacle.Initialize(this);
    }

    public string Serialize()
    {
        StringBuilder Stream = new StringBuilder();

        // Static is always written, so the output is never empty and every later key can start
        // with a comma.
        Stream.AppendFormat("Static={0}", StaticObstacle);

        if(Enemy)
            Stream.Append(",Enemy=True");

        if(Obstacles != null && Obstacles.Length > 0)
            Stream.AppendFormat(",Obstacles=('{0}')", string.Join("','", Obstacles));

        if(Animations != null && Animations.Length > 0)
            Stream.AppendFormat(",Animations=('{0}')", string.Join("','", Animations));

        if(StartupDelay > 0.0f)
            Stream.AppendFormat(CultureInfo.InvariantCulture, ",Delay={0}", StartupDelay);

        // Each bound is compared with its field initializer; for example, MinPos (5,0,5) adds
        // ",MinPos=(5,0,5)", while the default (10,0,10) adds nothing.
        if(MinPos != new Vector3(10.0f, 0.0f, 10.0f))
            Stream.AppendFormat(CultureInfo.InvariantCulture, ",MinPos=({0},{1},{2})", MinPos.x, MinPos.y, MinPos.z);

        if(MaxPos != new Vector3(90.0f, 0.0f, 90.0f))
            Stream.AppendFormat(CultureInfo.InvariantCulture, ",MaxPos=({0},{1},{2})", MaxPos.x, MaxPos.y, MaxPos.z);

        if(MinRot != new Vector3(0.0f, 0.0f, 0.0f))
            Stream.AppendFormat(CultureInfo.InvariantCulture, ",MinRot=({0},{1},{2})", MinRot.x, MinRot.y, MinRot.z);

        if(MaxRot != new Vector3(0.0f, 360.0f, 0.0f))
            Stream.AppendFormat(CultureInfo.InvariantCulture, ",MaxRot=({0},{1},{2})", MaxRot.x, MaxRot.y, MaxRot.z);

        return Stream.ToString();
    }

    public void DeSerialize(string Data)
    {
        Tools.ParseKey_Bool(Data, "Static", ref StaticObstacle);
        Tools.ParseKey_Bool(Data, "Enemy", ref Enemy);
        Tools.ParseKey_Float(Data, "Delay", ref StartupDelay);
        Tools.ParseKey_StringArray(Data, "Obstacles", ref Obstacles);
        Tools.ParseKey_StringArray(Data, "Animations", ref Animations);

        Tools.ParseKey_Vector3(Data, "MinPos", ref MinPos);
        Tools.ParseKey_Vector3(Data, "MaxPos", ref MaxPos);
        Tools.ParseKey_Vector3(Data, "MinRot", ref MinRot);
        Tools.ParseKey_Vector3(Data, "MaxRot", ref MaxRot);

        // When Pos or Rot is present, the Min and Max bounds become equal, so SpawnObstacle's
        // random range collapses to that single value.
        Vector3 PosOrRot = Vector3.zero;
        if(Tools.ParseKey_Vector3(Data, ",Pos", ref PosOrRot))
            MaxPos = MinPos = PosOrRot;

        if(Tools.ParseKey_Vector3(Data, ",Rot", ref PosOrRot))
            MaxRot = MinRot = PosOrRot;
    }
}

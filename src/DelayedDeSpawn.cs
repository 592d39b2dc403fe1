/*
 * After the inherited delay, despawns the listed ObjectsToDeSpawn through a SpawnPool, or this
 * object when the list is empty. A missing Pool is taken from the parent and kept; if none is
 * found, nothing happens.
 */
using UnityEngine;
using PathologicalGames;

public class DelayedDeSpawn : DelayedAction {
    public Transform[] ObjectsToDeSpawn;
    public SpawnPool Pool;
    public override void Execute()
    {
        if (Pool == null)
        {
            Transform parent = transform.parent;
            if (parent == null)
                return;

            Pool = parent.GetComponent<SpawnPool>();
            if (Pool == null)
                return;
        }

        if (ObjectsToDeSpawn.Length <= 0)
            Pool.Despawn(transform);
        else
            foreach (Transform o in ObjectsToDeSpawn) Pool.Despawn(o);
    }
}

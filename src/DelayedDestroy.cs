/*
 * After the inherited delay, destroys every listed object, or this GameObject when the list is
 * empty.
 */
using UnityEngine;

public class DelayedDestroy : DelayedAction {
    public GameObject[] ObjectsToDestroy;
    public override void Execute()
    {
        if (ObjectsToDestroy.Length <= 0)
            Destroy(gameObject);
        else
            foreach (GameObject o in ObjectsToDestroy) Destroy(o);
    }
}

/*
 * Plays an entrance clip on a spawned obstacle and, unless the manager marks obstacles static,
 * asks the ObstacleManager to spawn again once the clip ends. Initialize picks a random clip name
 * from the manager's Animations when it has any, otherwise from AnimsEntrance, and plays it on the
 * first child's Animation. OnSpawned and OnDespawn add and remove all capsule colliders below the
 * obstacle, inactive ones included, in the paint map's obstacle list.
 */
using System;
using UnityEngine;

public class Obstacle: MonoBehaviour {
    public AnimationClip[] AnimsEntrance;
    public AnimationClip[] AnimsExit;

    ObstacleManager Manager;

    public void Initialize(ObstacleManager Mgr)
    {
        Manager = Mgr;
        string AnimName = string.Empty;
        // The int Range excludes its upper bound, so any clip from index 0 to Length - 1 can be
        // picked in either branch.
        if (Manager.Animations == null || Manager.Animations.Length <= 0)
            AnimName = AnimsEntrance[(UnityEngine.Random.Range(0, AnimsEntrance.Length))].name;
        else
        {
            int RandomIndex = UnityEngine.Random.Range(0, Manager.Animations.Length);
            if (RandomIndex >= 0)
                AnimName = Manager.Animations[RandomIndex];
        }

        if (!string.IsNullOrEmpty(AnimName))
        {
            // The clip is looked up on the first child's Animation. An unknown name hands back to
            // the manager for a new spawn on the next frame.
            Animation Anim = transform.GetChild(0).GetComponent<Animation>();
            if (Anim != null)
            {
                if (Anim.GetClip(AnimName) == null)
                    Invoke("Restart", 0f);
                else
                {
                    Anim.Play(AnimName);

                    if (!Manager.StaticObstacle)
                        Invoke("Restart", Anim[AnimName].length);
                }
            }
        }
    }

    public void Restart()
    {
        Manager.SpawnObstacle();
    }

    // Effects Management
    public void OnSpawned()
    {
        CapsuleCollider[] Cs = transform.GetComponentsInChildren<CapsuleCollider>(true);
        for(int i = 0; i < Cs.Length; ++i)
            cGame.PaintMap.Obstacles.Add(Cs[i]);
    }

    public void OnDespawn()
    {
        transform.localPosition = Vector3.zero;
        CapsuleCollider[] Cs = transform.GetComponentsInChildren<CapsuleCollider>(true);
        for (int i = 0; i < Cs.Length; ++i)
            cGame.PaintMap.Obstacles.Remove(Cs[i]);
    }

}

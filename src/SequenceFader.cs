/*
 * Shows the children of this object one after another. Every ChildTransitionTime seconds of real
 * time, the next child fades in over TransitionTime while the previous one fades out, wrapping
 * from the last child back to the first. OnEnable fades child 0 in from zero with nothing fading
 * out. A single child is simply shown at MaxAlpha and nothing cycles.
 */
using UnityEngine;

public class SequenceFader : MonoBehaviour {
    
    public float TransitionTime = 0.3f;
    public float ChildTransitionTime = 1f;
    public float MaxAlpha = 1f;

    UIWidget[] currentWidgets;
    UIWidget[] nextWidgets;

    void OnEnable() {
        if (this.transform.childCount <= 0)
            return;

        CurrentEnabledChild = -1;
        nextWidgets = null;	// the child shown before a disable does not fade out again

        for (int ChildIndex = 0, EndChildIndex = this.transform.childCount; ChildIndex < EndChildIndex; ++ChildIndex)
        {
            UIWidget[] Uis = this.transform.GetChild(ChildIndex).GetComponentsInChildren<UIWidget>();
            for (int UIIndex = 0, EndUIIndex = Uis.Length; UIIndex < EndUIIndex; ++UIIndex)
            {
                Uis[UIIndex].alpha = (ChildIndex == 0) ? MaxAlpha : 0f;
            }
        }

        EnableNextChild();
    }

    int CurrentEnabledChild;
    float transitionStartTime;

    void EnableNextChild()
    {
        int ChildCount = transform.childCount;
        if (ChildCount <= 1)
            return;

        // Wraps around: with 3 children, index 2 goes back to 0. The first call after OnEnable
        // moves from -1 to 0.
        CurrentEnabledChild = (CurrentEnabledChild + 1) % ChildCount;

        currentWidgets = nextWidgets;
        nextWidgets = transform.GetChild(CurrentEnabledChild).GetComponentsInChildren<UIWidget>();

        transitionStartTime = Time.realtimeSinceStartup;

        UpdateAlphas();
    }

    void UpdateAlphas()
    {
        // This is the fraction of the fade done, from 0 to 1. With TransitionTime 0.3, after 0.15
        // s t is 0.5, so both children sit at half of MaxAlpha.
        float t = Mathf.Clamp01((Time.realtimeSinceStartup - transitionStartTime) / TransitionTime);
        if (currentWidgets != null)
        {
            for (int i = 0, e = currentWidgets.Length; i < e; i++)
            {
                currentWidgets[i].alpha = (1f - t) * MaxAlpha;
            }

        }
        if (nextWidgets != null)
        {
            for (int i = 0, e = nextWidgets.Length; i < e; i++)
            {
                nextWidgets[i].alpha = (t) * MaxAlpha;
            }
        }
    }

    void Update()
    {
        float T = Time.realtimeSinceStartup - transitionStartTime;

        // Alphas change only during the fade. With the defaults 0.3 and 1, each child fades for
        // 0.3 s and then holds until 1 s has passed.
        if (T >= ChildTransitionTime)
            EnableNextChild();
        else
        if (T <= TransitionTime + RealTime.deltaTime)	// the frame that passes TransitionTime sets the final alphas
            UpdateAlphas();
    }
}

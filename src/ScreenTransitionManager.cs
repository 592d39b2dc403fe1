/*
 * Changes screens in two overlapping halves driven by one ScreenTransition, and Transit starts an
 * exit coroutine and an entry coroutine in the same frame. The exit half plays its effect over
 * EffectOutLength of Length, then runs OutEffectOnFinish and hides the current screen and the
 * listed objects. The entry half waits EffectInStart of Length, shows the next screen and the
 * listed objects, runs InEffectOnStart, and plays its effect for the remaining time. Effects fade
 * either a screen's widget or panel, or the shared FadeBlack overlay. They are timed in real time,
 * so Time.timeScale does not affect them. SetupTransitionPreset fills these fields from a preset.
 */
using UnityEngine;
using System.Collections;

public class ScreenTransitionManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one stored.
    /// </summary>
    public static ScreenTransitionManager Instance;

    public GameObject Sprite;

    GameObject Target;
    string TargetFunction;

    AnimState animState;

    TweenAlpha AlphaTween;
    TweenScale ScaleTween;
    GameObject[] Activate;
    GameObject[] DeActivate;

    float InTime;

    float OutTime;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The halves only line up through their fractions. With the FadeBlack preset and Length 1, the
    /// overlay darkens for 0.5 s while the entry half waits 0.5 s, so the screens swap under full
    /// black before it clears over the next 0.5 s.
    /// </summary>
    public void Transit(ScreenTransition Transition)
    {
        StartCoroutine(Coroutine_Effect_Out(Transition));
        StartCoroutine(Coroutine_Effect_In(Transition));
    }

    IEnumerator Coroutine_Effect_Out(ScreenTransition Transition)
    {
        // Execute Effect..
        float TotalLength = Transition.EffectOut == TransitionEffect.None ? 0 : Transition.Length;
        // With EffectOut None the total is zero, so no effect plays and the finish steps run in
        // the same frame Transit was called.
        float Length = Transition.EffectOutLength * TotalLength;
        if (Length > 0)
        {
            // Yielding the returned Coroutine waits until the effect ends. For effects without a
            // case in Effect_Out it is null, which only waits one frame.
            yield return Effect_Out(Transition, Length);
        }


        // Handle Finish..
        EventDelegate.Execute(Transition.OutEffectOnFinish);

        // The Unity null check skips a missing or destroyed current screen.
        if (Transition.DisableCurrentScreen &&  Transition.CurrentScreen)
        {
            Transition.CurrentScreen.SetActive(false);
        }

        // Each entry must be assigned, because a null entry throws and stops the remaining
        // deactivations.
        for (int i = 0, imax = Transition.OutEffectDeactivate.Length; i < imax; i++)
        {
            Transition.OutEffectDeactivate[i].SetActive(false);
        }
    }
    IEnumerator Coroutine_Effect_In(ScreenTransition Transition)
    {
        // Handle Start..
        float TotalLength = Transition.EffectIn == TransitionEffect.None ? 0 : Transition.Length;
        // Example: Length 2 and EffectInStart 0.25 give a 0.5 s delay and then a 1.5 s entry
        // effect. With EffectIn None, both are zero.
        float Delay = Transition.EffectInStart * TotalLength;
        if (Delay > 0)
        {
            yield return new WaitForSeconds(Delay);
        }

        if (Transition.EnableNextScreen && Transition.NextScreen)
        {
            Transition.NextScreen.SetActive(true);
            
        }

        for (int i = 0, imax = Transition.InEffectActivate.Length; i < imax; i++)
        {
            Transition.InEffectActivate[i].SetActive(true);
        }

        // Start callbacks run after activation, so they can rely on the next screen being active.
        EventDelegate.Execute(Transition.InEffectOnStart);

        // Execute Effect..
        float Length = TotalLength - Delay;
        if (Length > 0)
        {
            yield return Effect_In(Transition, Length);
        }
    }

    /// <summary>
    /// On exit, Fade takes the current screen from opaque to transparent and FadeBlack takes the
    /// overlay from clear to black. ZoomIn and the Sprite effects have no case and return null.
    /// </summary>
    Coroutine Effect_Out(ScreenTransition Transition, float Length)
    {
        switch (Transition.EffectOut)
        {
            case TransitionEffect.Fade:
                return StartCoroutine(Coroutine_Effect_Fade(Length, 1, 0, Transition.CurrentScreen));
            case TransitionEffect.FadeBlack:
                
                return StartCoroutine(Coroutine_Effect_FadeBlack(Length,0, 1));
        }
        return null;
    }
    /// <summary>
    /// Mirrors Effect_Out: the next screen fades from 0 to 1 and the overlay clears from black.
    /// </summary>
    Coroutine Effect_In(ScreenTransition Transition, float Length)
    {
        switch (Transition.EffectIn)
        {
            case TransitionEffect.Fade:
                return StartCoroutine(Coroutine_Effect_Fade(Length, 0,1, Transition.NextScreen));
            case TransitionEffect.FadeBlack:
                return StartCoroutine(Coroutine_Effect_FadeBlack(Length, 1, 0));
        }
        return null;
    }


    /// <summary>
    /// One overlay is shared by both FadeBlack halves, and it is switched on at the start of either
    /// fade.
    /// </summary>
    public UISprite FadeBlack;
    //Effects
    IEnumerator Coroutine_Effect_FadeBlack(float Length, float AlphaInitial, float AlphaEnd)
    {
        FadeBlack.gameObject.SetActive(true);
       
        // Elapsed time comes from realtimeSinceStartup, so pausing through timeScale does not
        // stall the fade.
        for (float StartTime = Time.realtimeSinceStartup; true; )
        {
            float ElapsedTime = Time.realtimeSinceStartup - StartTime;

            if (ElapsedTime < Length)
            {
                FadeBlack.alpha = Mathf.Lerp(AlphaInitial, AlphaEnd, ElapsedTime / Length);
            }
            else
            {
                break;
            }
            yield return null;
        }
        // The loop exits just short of the end value, so the final alpha is set here.
        FadeBlack.alpha = AlphaEnd;
        // After fading to black the overlay stays active so it keeps covering the screen. It is
        // hidden only once fully clear.
        if (AlphaEnd <= 0)
        {
            FadeBlack.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fades the UIWidget on Obj, or its UIPanel if it has no widget. With neither, or a null Obj,
    /// it ends at once and the screen keeps its alpha.
    /// </summary>
    IEnumerator Coroutine_Effect_Fade(float Length,float AlphaInitial,float AlphaEnd,GameObject Obj)
    {
        if (Obj == null)
        {
            yield break;
        }

        UIWidget widget = Obj.GetComponent<UIWidget>();
        UIPanel panel = null;


        if(widget == null)
        {
            panel = Obj.GetComponent<UIPanel>();
            if(panel == null)
            {
                yield break;
            }
        }

        for (float StartTime = Time.realtimeSinceStartup; true; )
        {
            float ElapsedTime = Time.realtimeSinceStartup - StartTime;
              
            if(ElapsedTime < Length)
            {
                float alpha = Mathf.Lerp(AlphaInitial, AlphaEnd, ElapsedTime / Length);
                if (widget != null)
                {
                    widget.alpha = alpha;
                }
                else
                {
                    panel.alpha = alpha;
                }
            }
            else
            {
                break;
            }
            yield return null;
        }

        if (widget != null)
        {
            widget.alpha = AlphaEnd;
        }
        else
        {
            panel.alpha = AlphaEnd;
        }

    }

    


    public enum TransitionPreset
    {
        None,
        Custom,
        FadeBlack,
        CrossFade,
    }
    public enum TransitionEffect
    {
        None,
        Fade,
        FadeBlack,
        ZoomIn,
        Sprite_Star,
        Sprite_Circle,
        Sprite_Spark,
        Sprite_Question,
    }
    /// <summary>
    /// Only the effect fields change. Custom has no case, so its fields keep what was set, and
    /// Length is never touched. With CrossFade, an out fraction of 1 and an in start of 0 make both
    /// fades span the whole Length together.
    /// </summary>
    public static void SetupTransitionPreset(ScreenTransition transition)
    {
        switch (transition.Preset)
        {
            case TransitionPreset.None:
                transition.EffectOut = TransitionEffect.None;
                transition.EffectOutLength = 0.5f;

                transition.EffectIn = TransitionEffect.None;
                transition.EffectInStart = 0.5f;
                break;
            case TransitionPreset.FadeBlack:
                transition.EffectOut = TransitionEffect.FadeBlack;
                transition.EffectOutLength = 0.5f;

                transition.EffectIn = TransitionEffect.FadeBlack;
                transition.EffectInStart = 0.5f;
                break;
            case TransitionPreset.CrossFade:
                transition.EffectOut = TransitionEffect.Fade;
                transition.EffectOutLength = 1;

                transition.EffectIn = TransitionEffect.Fade;
                transition.EffectInStart = 0;
                break;
        }
    }
}

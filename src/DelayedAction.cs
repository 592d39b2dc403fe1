/*
 * Base component that calls Execute once, Delay seconds after the event selected in Trigger;
 * subclasses override Execute with the action. Each event handler checks Trigger and the enabled
 * flag. StartCounter then either executes at once when Delay is zero or less, or sets
 * RemainingTime, which Update counts down, in unscaled time when IgnoreTimeScale is set.
 */
using UnityEngine;

public class DelayedAction : MonoBehaviour {
    public ActivationTrigger Trigger;
    public float Delay;
    public bool IgnoreTimeScale = true;
    public enum ActivationTrigger
    {
        OnClick,
        OnEnable,
        OnStart,
        OnHover,
        OnExitHover,
        OnPress,
        OnActivate,
        OnDoubleClick,
        OnSelect
    }

    protected void OnEnable() { if (enabled && Trigger == ActivationTrigger.OnEnable) StartCounter(); }
    void OnClick() { if (enabled && Trigger == ActivationTrigger.OnClick) StartCounter(); }
    void Start() { if (enabled && Trigger == ActivationTrigger.OnStart) StartCounter(); }
    void OnHover(bool isOver) { if(enabled && isOver && Trigger == ActivationTrigger.OnHover) StartCounter(); if(enabled && !isOver && Trigger == ActivationTrigger.OnExitHover) StartCounter();}
    void OnPress() { if (enabled && Trigger == ActivationTrigger.OnPress) StartCounter(); }
    void OnActivate() { if (enabled && Trigger == ActivationTrigger.OnActivate) StartCounter(); }
    void OnDoubleClick() { if (enabled && Trigger == ActivationTrigger.OnDoubleClick) StartCounter(); }
    void OnSelect() { if (enabled && Trigger == ActivationTrigger.OnSelect) StartCounter(); }

    public void SetDelay(float time)
    {
        Delay = time;
        RemainingTime = time;
    }
    /// <summary>
    /// A second call while the countdown runs restarts it at the full Delay.
    /// </summary>
    public void StartCounter()
    {
        if (!Application.isPlaying) return;

        if (Delay <= 0)
            Execute();
        else
            RemainingTime = Delay;
    }
     


    private float RemainingTime;
    
    public virtual void Update() {
        if (!Application.isPlaying) return;
        if (Delay > 0 && RemainingTime > 0)
        {
            float delta = IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
            RemainingTime -= delta;

            // RemainingTime crosses zero only once per start, so each start gives a single
            // Execute; with Delay 2 at 60 frames per second it fires on about the 120th frame.
            if (RemainingTime <= 0)
                Execute();
        }
    }
    public virtual void Execute() {

    }
}

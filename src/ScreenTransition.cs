/*
 * A delayed action that moves from one screen to another. Execute works only in play mode: it
 * applies the chosen preset and hands itself to ScreenTransitionManager, which reads the screens,
 * effects, timings and event lists held here. In the editor, Awake fills CurrentScreen from the
 * nearest parent UIPanel. At runtime, Update can start the delay counter while the back or menu
 * key is held.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class ScreenTransition : DelayedAction
{
	public enum eAlternativeActivation
	{
		None,
		BackButton,
		MenuButton,
	}
	/// <summary>
	/// Selects which hardware key, if any, triggers this transition in addition to Execute.
	/// </summary>
	public eAlternativeActivation AlternativeActivation = eAlternativeActivation.None;

	public GameObject CurrentScreen;
	public GameObject NextScreen;

	[Range( 0, 1 )]
	public float EffectInStart;
	public GameObject[] OutEffectDeactivate;
	public GameObject[] InEffectActivate;
	public Transform EffectPivot;

	public string CustomName = "Transition";
	public float Length = 0.5f;

	public ScreenTransitionManager.TransitionPreset Preset = ScreenTransitionManager.TransitionPreset.CrossFade;
	public ScreenTransitionManager.TransitionEffect EffectOut = ScreenTransitionManager.TransitionEffect.Fade;
	[Range( 0, 1 )]
	public float EffectOutLength = 1.0f;

	public ScreenTransitionManager.TransitionEffect EffectIn = ScreenTransitionManager.TransitionEffect.Fade;

	public List<EventDelegate> OutEffectOnFinish = new List<EventDelegate>();
	public bool DisableCurrentScreen = true;

	public List<EventDelegate> InEffectOnStart = new List<EventDelegate>();
	public bool EnableNextScreen = true;


	public override void Execute()
	{
		if( Application.isPlaying )
		{
			// Preset setup runs before Transit, so the manager starts from this transition's
			// preset.
			ScreenTransitionManager.SetupTransitionPreset( this );
			ScreenTransitionManager.Instance.Transit( this );
		}
	}



	void Awake()
	{
		// CurrentScreen is null and DisableCurrentScreen is checked, find CurrentScreen in parents
		if( CurrentScreen == null && DisableCurrentScreen && !Application.isPlaying )
		{
			UIPanel panel = NGUITools.FindInParents<UIPanel>( gameObject );
			if( panel != null )
			{
				CurrentScreen = panel.gameObject;
			}
		}
	}



	public override void Update()
	{
		// The base update runs in edit mode as well; only the key handling is limited to play
		// mode.
		base.Update();

		if( !Application.isPlaying )
		{
			return;
		}

		// Input.GetKey is true on every frame the key is held, so StartCounter can be called
		// repeatedly while the key stays down.
		if( AlternativeActivation == eAlternativeActivation.BackButton && Input.GetKey( KeyCode.Escape ) ||		//UNITY_ANDROID || UNITY_WP8
			AlternativeActivation == eAlternativeActivation.MenuButton && Input.GetKey( KeyCode.Menu ) )		//UNITY_ANDROID
		{
			StartCounter();
		}
	}
}

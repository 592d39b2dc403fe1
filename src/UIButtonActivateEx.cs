/*
 * Applies three lists of objects when Execute runs. Activate switches each one on, DeActivate
 * switches each off, and Toogle flips each, in that order, so an object in several lists ends in
 * the state of the last one. Each entry is handled by its type: a GameObject or Transform changes
 * its GameObject's active state, a Collider or MonoBehaviour its enabled flag, and an AudioSource
 * its playback. An empty slot, or one whose object was destroyed, acts on this component's own
 * GameObject instead.
 */
using UnityEngine;
using System;

[AddComponentMenu("NGUI/Interaction/Button Activate Ex")]
public class UIButtonActivateEx : DelayedAction
{
   
    public UnityEngine.Object[] Activate;
    public UnityEngine.Object[] DeActivate;
    public UnityEngine.Object[] Toogle;

    public override void Execute()
    {
        for (int i = 0, imax = Activate.Length; i < imax; i++)
        {
            var obj = Activate[i];

            if (obj == null)
            {
                gameObject.SetActive(true);
            }
            // Each check uses as, which yields null for any other type, so only the branch for the
            // entry's actual type acts.
            if (obj as GameObject != null)
            {
                (obj as GameObject).SetActive(true);
            }
            if (obj as Transform != null)
            {
                (obj as Transform).gameObject.SetActive(true);
            }
            if (obj as Collider != null)
            {
                (obj as Collider).enabled = true;
            }
            if (obj as AudioSource != null)
            {
                AudioSource Source = (obj as AudioSource);
                // Enabling first lets Play work on a disabled source, and Play restarts a clip
                // that is already playing.
                if (!Source.enabled)
                {
                    Source.enabled = true;
                }
                Source.Play();
            }
            if (obj as MonoBehaviour != null)
            {
                (obj as MonoBehaviour).enabled = true;
            }

        }

        for (int i = 0, imax = DeActivate.Length; i < imax; i++)
        {
            var obj = DeActivate[i];

            if (obj == null)
            {
                // If this switches off this component's own GameObject, the loops still finish,
                // since Execute runs straight through without yielding.
                gameObject.SetActive(false);
            }
            if (obj as GameObject != null)
            {
                (obj as GameObject).SetActive(false);
            }
            if (obj as Transform != null)
            {
                (obj as Transform).gameObject.SetActive(false);
            }
            if (obj as Collider != null)
            {
                (obj as Collider).enabled = false;
            }
            if (obj as AudioSource != null)
            {
                if ((obj as AudioSource).isPlaying)
                {
                    (obj as AudioSource).Stop();
                }
            }
            if (obj as MonoBehaviour != null)
            {
                (obj as MonoBehaviour).enabled = false;
            }
        }

        for (int i = 0, imax = Toogle.Length; i < imax; i++)
        {
            var obj = Toogle[i];

            if (obj == null)
            {
                // A null toggle entry flips this GameObject, so two null entries cancel out.
                gameObject.SetActive(!gameObject.activeSelf);
            }
            if (obj as GameObject != null)
            {
                (obj as GameObject).SetActive(!(obj as GameObject).activeSelf);
            }
            if (obj as Transform != null)
            {
                (obj as Transform).gameObject.SetActive(!(obj as Transform).gameObject.activeSelf);
            }
            if (obj as Collider != null)
            {
                (obj as Collider).enabled = !(obj as Collider).enabled;
            }
            if (obj as AudioSource != null)
            {
                // Toggling a source goes by its playback state, not its enabled flag, and never
                // enables a disabled source.
                if ((obj as AudioSource).isPlaying)
                {
                    (obj as AudioSource).Stop();
                }
                else
                {
                    (obj as AudioSource).Play();
                }
            }
            if (obj as MonoBehaviour != null)
            {
                (obj as MonoBehaviour).enabled = !(obj as MonoBehaviour).enabled;
            }
        }
    }
    
}

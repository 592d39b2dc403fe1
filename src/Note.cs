/*
 * Attaches a single free-form string Value to a GameObject, with no behaviour of its own.
 */
using UnityEngine;

public class Note: MonoBehaviour {
    public string Value;
}

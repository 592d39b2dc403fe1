/*
 * Declares a static Instance slot and three editable string settings, with no behaviour of its
 * own.
 */
using UnityEngine;

public class UsageTracker : MonoBehaviour 
{
    public static UsageTracker Instance;
    public string uacode = "UA-XXXXXXXX-X";
    public string domain = "www.studio.example";
    public string applicationName = "BrushMaster_v0.1";

}

/*
 * Shows one clash mob entry on the map. Setup finds the entry in cSettings.ClashMobs by NameID and
 * shows the Disabled child when none matches. Otherwise it shows Enabled with a progress slider
 * and a rounded remaining-time label. OpenClashMob hands the entry to ScrClashMob and runs the
 * attached ScreenTransition. Each frame, Update pins the indicator to a 20-pixel inset border when
 * the entry is off screen, shrinks it, and turns an arrow toward the real position using
 * ConstraintPointToRect. scrMap calls Setup again after fresh data arrives.
 */
using System;
using UnityEngine;

public class ManageClashMob : MonoBehaviour
{
    public String NameID;
    public GameObject Indicator;
    public Transform Arrow;
    public Camera pCamera;

    void OnEnable()
    {
        Setup();
    }

    public void Setup()
    {
        I2ClashMob ClashMob = FindClashMob();

        if (ClashMob == null)
        {
            Transform Enabled = this.transform.FindChild("Enabled");
            Transform Disabled = this.transform.FindChild("Disabled");
            Enabled.gameObject.SetActive(false);
            Disabled.gameObject.SetActive(true);
            return;
        }

        Transform EnabledRoot = this.transform.FindChild("Enabled");
        Transform DisabledRoot = this.transform.FindChild("Disabled");
        EnabledRoot.gameObject.SetActive(true);
        DisabledRoot.gameObject.SetActive(false);

        UISlider Slider = EnabledRoot.FindChild("Slider").GetComponent<UISlider>();
        // A target of zero or less gives 0 and avoids dividing by zero. Example: 30 of 120 gives
        // 0.25, and overshoot clamps to 1.
        float pct = ClashMob.ScoreTarget <= 0 ? 0.0f : Mathf.Clamp01((float)ClashMob.ScoreCurrent / ClashMob.ScoreTarget);
        Slider.value = pct;

        UILabel Label = EnabledRoot.FindChild("LabelTime").GetComponent<UILabel>();
        // Floored at 60 seconds, so an entry at or past its end still reads "1 min". EndTime is
        // compared against realtimeSinceStartup, so it must be on that clock.
        int RemainingSeconds = (int)Mathf.Max(60.0f, ClashMob.EndTime - Time.realtimeSinceStartup);

        // Integer division truncates: 7199 s shows "1 hours" and 90000 s shows "1 days".
        if (RemainingSeconds < 3600)
        {
            Label.text = (RemainingSeconds / 60) + " min";
        }
        else if (RemainingSeconds < 86400)
        {
            Label.text = (RemainingSeconds / 3600) + " hours";
        }
        else
        {
            Label.text = (RemainingSeconds / 86400) + " days";
        }
    }

    I2ClashMob FindClashMob()
    {
        for (int i = 0, iMax = cSettings.ClashMobs.Count; i < iMax; ++i)
        {
            if (cSettings.ClashMobs[i].NameID == NameID)
            {
                return cSettings.ClashMobs[i];
            }
        }

        return null;
    }

    public void OpenClashMob()
    {
        I2ClashMob ClashMob = FindClashMob();

        if (ClashMob == null)
        {
            return;
        }

        // The as cast yields null when the entry is not a cClashMob.
        ScrClashMob.CurrentClashMob = ClashMob as cClashMob;
        this.GetComponent<ScreenTransition>().Execute();
    }

    void Update()
    {
        if (Indicator == null) 
        {
            return;
        }

        Vector3 OriginalPos = pCamera.WorldToScreenPoint(transform.position);
        Vector3 UIPos = OriginalPos;
        
        float PositiveScale = 1.25012f;
        float NegativeScale = 0.5f;

        if (!ConstraintPointToRect(ref UIPos, 20, Screen.width - 20, 20, Screen.height - 20)) 
        {
            // The pull-in distance maps to 0..1 over 40 pixels and scales the indicator from
            // 1.25012 down to 0.5. A point pulled in by 20 pixels gets the midpoint scale.
            float RatioRemoved = Mathf.Clamp01(Vector3.Distance(OriginalPos, UIPos) / 40.0f);
            Indicator.transform.position = pCamera.ScreenToWorldPoint(UIPos);
            Indicator.transform.localScale = Vector3.one * Mathf.Lerp(PositiveScale, NegativeScale, RatioRemoved);
            Arrow.gameObject.SetActive(true);
            Vector3 diff = OriginalPos - UIPos;
            float angle = Vector3.Angle(Vector3.right, diff.normalized);
            // Vector3.Angle is unsigned (0..180), so it is negated for downward offsets, giving a
            // full -180..180 rotation about z.
            if (diff.y < 0) angle = -angle;
            Arrow.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            return;
        }
        else
        {
            Arrow.gameObject.SetActive(false);
            Indicator.transform.localPosition = Vector3.zero;
            Indicator.transform.localScale = Vector3.one * PositiveScale;
            return;
        }
    }

    /// <summary>
    /// Leaves Point unchanged and returns true when it lies inside the rect. Otherwise it moves
    /// Point along the ray from the screen centre to the nearest rect edge the ray crosses and
    /// returns false. Each crossed edge gives the distance along the unit direction, and the
    /// smallest wins. Example: on a 1000x800 screen with x2 = 980, the point (1100,400) has
    /// direction (1,0), scale 480, and becomes (980,400).
    /// </summary>
    public static bool ConstraintPointToRect(ref Vector3 Point, float x1, float x2, float y1, float y2)
    {
        if (Point.x >= x1 && Point.x <= x2 && Point.y >= y1 && Point.y <= y2) return true;

        Vector3 ScreenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f);
        Vector3 Direction = (Point - ScreenCenter).normalized;

        float Scale = 1e6f;

        if (Point.x < x1 && Direction.x < 0)
        {
            Scale = Mathf.Min(Scale, (x1 - ScreenCenter.x)/Direction.x);
        }
        if (Point.x > x2 && Direction.x > 0)
        {
            Scale = Mathf.Min(Scale, (x2 - ScreenCenter.x)/Direction.x);
        }
        if (Point.y < y1 && Direction.y < 0)
        {
            Scale = Mathf.Min(Scale, (y1 - ScreenCenter.y)/Direction.y);
        }
        if (Point.y > y2 && Direction.y > 0)
        {
            Scale = Mathf.Min(Scale, (y2 - ScreenCenter.y)/Direction.y);
        }

        Point = ScreenCenter + Direction * Scale;

        return false;
    }
}

/*
 * On start, tints every child UI widget with the owning player's color at half alpha, then hides
 * the object unless that player is a local human.
 */
using UnityEngine;

public class UsePlayerColor : MonoBehaviour
{
	void Start ()
    {
        cPlayer Owner = NGUITools.FindInParents<cPlayer>(this.gameObject);

        gameObject.SetActive(true);

        Color RealColor = Owner.MyColor;

        RealColor.a = 0.5f;

        UIWidget[] Widgets = GetComponentsInChildren<UIWidget>();
        for(int WidgetIdx = 0; WidgetIdx < Widgets.Length; ++WidgetIdx)
            Widgets[WidgetIdx].color = RealColor;

        if(!Owner.Desc.IsLocalHuman())
            gameObject.SetActive(false);
	}
}

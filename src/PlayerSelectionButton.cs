/*
 * One player slot button on the battle setup screen, bound to the descriptor at its own index in
 * cSettings.PlayerDescriptors. UpdatePlayer draws the slot: three size previews with the player's
 * mesh and colour, then AI stars, a control label or a key hint, and finally dimming when the
 * player is inactive. A click on an inactive slot activates it; a click on an active slot
 * publishes it as MenuScreenBattle_MainSetup's current player and runs the parent's
 * ScreenTransition. UpdatePlayer must run before OnClick or DisablePlayer, because only it sets
 * PlayerIndex.
 */
using UnityEngine;



public class PlayerSelectionButton : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// -1 means the index is not yet resolved; UpdatePlayer fills it once through
    /// Tools.IndexOfChild.
    /// </summary>
    private int PlayerIndex = -1;

    void OnClick()
    {
        // Clicks do nothing while no session type is set.
        if (cSettings.SessionType == eSessionType.NONE)
        {
            return;
            
        }

        cPlayerDescriptor CurrentPlayer = cSettings.PlayerDescriptors[PlayerIndex];

        if (!CurrentPlayer.bActive)
        {
            CurrentPlayer.bActive = true;
            UpdatePlayer();
        }
        else
        {
            MenuScreenBattle_MainSetup.CurrentPlayer = cSettings.PlayerDescriptors[PlayerIndex];
            MenuScreenBattle_MainSetup.CurrentPlayerIndex = PlayerIndex;
            transform.parent.GetComponent<ScreenTransition>().Execute();
        }
    }

    public void UpdatePlayer()
    {
        if (PlayerIndex < 0)
        {
            PlayerIndex = Tools.IndexOfChild(transform, null);
        }

        // Slots beyond the end of the descriptor list are left as they are.
        if (PlayerIndex >= cSettings.PlayerDescriptors.Count) return;


        cPlayerDescriptor PlayerDescriptor = cSettings.PlayerDescriptors[PlayerIndex];
        Transform Mesh = transform.FindChild("PlayerMesh");

        Color PlayerColor = cPaintMap.GetColorFromIndex(PlayerDescriptor.ColorIndex);
        Color EmptyColor = new Color(PlayerColor.r, PlayerColor.g, PlayerColor.b, 35 / 255f);
        // The integer value of Radius is used as the child index of the preview to highlight.
        int MeshIndex = (int)PlayerDescriptor.Radius;

        for (int i = 0; i < 3; i++)
        {
            UISprite tSprite = Mesh.GetChild(i).GetComponent<UISprite>();
            tSprite.spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(PlayerDescriptor.MeshType);
            if (i == MeshIndex)
            {
                tSprite.color = PlayerColor;
                // The selected preview gets full colour and depth 20; the other two get the faint
                // colour and depth 25.
                tSprite.depth = 20;
            }
            else
            {
                tSprite.color = EmptyColor;
                tSprite.depth = 25;
            }
        }

        Transform Stars = transform.FindChild("Controls/Stars");
        Transform Label = transform.FindChild("Controls/Label");
        Transform Keys = transform.FindChild("Controls/Keys");

        if (PlayerDescriptor.IsAI())
        {
            Label.gameObject.SetActive(false);
            Keys.gameObject.SetActive(false);
            Stars.gameObject.SetActive(true);
            // Star i is lit when i ≤ CtrlType value − AI_EASY.
            int AILevelValue = ((int)PlayerDescriptor.CtrlType - (int)BrushCtrl.AI_EASY);
            for (int i = 0; i < 3; i++)
            {
                UISprite StarSprite = Stars.GetChild(i).GetComponent<UISprite>();
                // Example: a control type two above AI_EASY gives 2 and lights all three stars,
                // while AI_EASY itself gives 0 and lights only the first.
                StarSprite.color = i <= AILevelValue ? Color.white : new Color(0, 0, 0, 54 / 255f);
            }
        }

        // A remote player, or a local human on a touch device, gets a text label instead of keys
        // or stars.
        if (PlayerDescriptor.IsRemote() || (Tools.IsTouchDevice() && PlayerDescriptor.IsLocalHuman()))
        {
            Label.gameObject.SetActive(true);
            Keys.gameObject.SetActive(false);
            Stars.gameObject.SetActive(false);

            UILabel ctrlLabel = Label.GetComponent<UILabel>();
            if (PlayerDescriptor.IsRemote()) ctrlLabel.text = "NETWORK";

            else
                switch (PlayerDescriptor.CtrlType)
                {
                    case BrushCtrl.HUMAN_1: { ctrlLabel.text = "RIGHT"; break; }
                    case BrushCtrl.HUMAN_2: { ctrlLabel.text = "LEFT"; break; }
                    case BrushCtrl.HUMAN_3: { ctrlLabel.text = "BOTTOM"; break; }
                    case BrushCtrl.HUMAN_4: { ctrlLabel.text = "TOP"; break; }
                    default: { ctrlLabel.text = "HUMAN"; break; }
                }
        }
        else if (PlayerDescriptor.IsLocalHuman() && PlayerIndex > 0)
        {
            Label.gameObject.SetActive(false);
            Keys.gameObject.SetActive(true);
            Stars.gameObject.SetActive(false);

            UILabel LabelKey0 = Keys.FindChild("Key1/Label").GetComponent<UILabel>();
            UILabel LabelKey1 = Keys.FindChild("Key2/Label").GetComponent<UILabel>();
            // HUMAN_1 has no case here, so its key labels are left unchanged.
            switch (PlayerDescriptor.CtrlType)
            {
                case BrushCtrl.HUMAN_2:
                    LabelKey0.text = "Z";
                    LabelKey1.text = "X";
                    break;
                case BrushCtrl.HUMAN_3:
                    LabelKey0.text = "N";
                    LabelKey1.text = "M";
                    break;
                case BrushCtrl.HUMAN_4:
                    LabelKey0.text = "4";
                    LabelKey1.text = "6";
                    break;
            }
        }

        // Runs last so the dimming covers every widget set above.
        UpdateActiveState();
    }

    private void UpdateActiveState()
    {
        cPlayerDescriptor PlayerDescriptor = cSettings.PlayerDescriptors[PlayerIndex];

        Transform Mesh = transform.FindChild("PlayerMesh");
        Transform Stars = transform.FindChild("Controls/Stars");
        // The true argument includes inactive children, so hidden controls are dimmed as well and
        // look right once shown.
        UIWidget[] Widgets = transform.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0, iMax = Widgets.Length; i < iMax; i++)
        {
            // The mesh and star sprites keep the alpha of the colour UpdatePlayer gave them; the rest are drawn in full.
            Transform Parent = Widgets[i].transform.parent;
            float BaseAlpha = (Parent == Mesh || Parent == Stars) ? Widgets[i].alpha : 1f;
            // Inactive players are drawn at 15% of their base alpha.
            Widgets[i].alpha = BaseAlpha * (PlayerDescriptor.bActive ? 1f : 0.15f);
        }
    }

    public void DisablePlayer()
    {
        // Only the flag and the alpha change; the rest of the slot keeps its current drawing.
        cPlayerDescriptor PlayerDescriptor = cSettings.PlayerDescriptors[PlayerIndex];
        PlayerDescriptor.bActive = false;
        UpdateActiveState();
    }
}

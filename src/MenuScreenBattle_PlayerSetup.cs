/*
 * Edits the battle player held in MenuScreenBattle_MainSetup.CurrentPlayer: control type, colour,
 * size radius and mesh sprite. Each change is written straight into that shared descriptor. On
 * enable it tints each colour button with the palette colour for its index, moves the selection
 * marker to the current colour, and refreshes the size previews and the difficulty label.
 * CurrentPlayer must be set before this screen is enabled, or the refreshes throw on a null
 * descriptor.
 */
using UnityEngine;
using I2.Loc;

public class MenuScreenBattle_PlayerSetup : UnityEngine.MonoBehaviour
{
    public UILabel Label_Difficulty;
    public Transform SelectionMarker;
    public Transform ColorRoot;
    public UISprite Mesh_Small;
    public UISprite Mesh_Medium;
    public UISprite Mesh_Big;

    public void OnEnable()
    {
        UpdateMesh();
        UpdateDifficultyLabel();
        UpdateColorMarker();

        for (int i = 0, iMax = ColorRoot.childCount; i < iMax; i++)
        {
            // Colour indices are one-based: child 0 shows palette colour 1, child 1 shows colour
            // 2, and so on.
            byte index = (byte)(i + 1);
            Transform Btt = ColorRoot.GetChild(i);
            Color c = cPaintMap.GetColorFromIndex(index);
            UIWidget w = Btt.GetComponentInChildren<UIWidget>();
            w.color = c;
        }
    }

    public void SelectNextDifficulty()
    {
        cPlayerDescriptor player = MenuScreenBattle_MainSetup.CurrentPlayer;

        // Toggles between human and AI. A human becomes AI_HARD. An AI becomes the human control
        // matching its slot for slots 0 to 3, and stays AI_HARD for slot 4 and above. Descriptors
        // that are neither local human nor AI are left as they are.
        if (player.IsLocalHuman())
        {
            player.CtrlType = BrushCtrl.AI_HARD;
        }
        else if (player.IsAI())
        {
            switch (MenuScreenBattle_MainSetup.CurrentPlayerIndex)
            {
                case 0: player.CtrlType = BrushCtrl.HUMAN_1; break;
                case 1: player.CtrlType = BrushCtrl.HUMAN_2; break;
                case 2: player.CtrlType = BrushCtrl.HUMAN_3; break;
                case 3: player.CtrlType = BrushCtrl.HUMAN_4; break;
                default: player.CtrlType = BrushCtrl.AI_HARD; break;
            }
        }

        UpdateDifficultyLabel();
    }

    private void UpdateDifficultyLabel()
    {
        cPlayerDescriptor player = MenuScreenBattle_MainSetup.CurrentPlayer;

        // If no branch matches, the label keeps its previous text.
        if (player.IsLocalHuman())
        {
            Label_Difficulty.text = "HUMAN";
        }
        else if (player.IsAI())
        {
            Label_Difficulty.text = "AI"; 
        }
        else if (player.CtrlType == BrushCtrl.NETWORK)
        {
            Label_Difficulty.text = "NETWORK";
        }
    }

    #region color setup

    public void SelectColor()
    {
        Transform Btn = UIButton.current.transform;

        // Defaults to colour 1 when the clicked button is not a direct child of ColorRoot.
        int Color = 1;

        for (int i = 0, iMax = ColorRoot.childCount; i < iMax; i++)
        {
            if (ColorRoot.GetChild(i) == Btn)
            {
                // Child index 2 gives colour index 3, matching the one-based tinting in OnEnable.
                Color = i + 1;
                break;
            }
        }

        MenuScreenBattle_MainSetup.CurrentPlayer.ColorIndex = (byte)Color;
        UpdateColorMarker();
    }

    private void UpdateColorMarker()
    {
        // ColorIndex must lie between 1 and the number of colour children; for example, ColorIndex
        // 3 selects child 2.
        Transform MarkerParent = ColorRoot.GetChild(MenuScreenBattle_MainSetup.CurrentPlayer.ColorIndex - 1);
        // Reparenting, then zeroing the position and resetting the scale, puts the marker exactly
        // on the chosen button.
        SelectionMarker.parent = MarkerParent;
        SelectionMarker.localPosition = Vector3.zero;
        SelectionMarker.localScale = Vector3.one;

        UpdateColor();
    }
    #endregion

    private void UpdateColor()
    {
        Color CurrentHColor = cPaintMap.GetColorFromIndex(MenuScreenBattle_MainSetup.CurrentPlayer.ColorIndex);
        Color FrameColor = new Color(76 / 255f, 75 / 255f, 76 / 255f, 76 / 255f);

        // Only the preview matching the current radius takes the player's colour; the other two
        // use FrameColor.
        Mesh_Small.color = MenuScreenBattle_MainSetup.CurrentPlayer.Radius == ePlayerRadius.SMALL ? CurrentHColor : FrameColor;
        Mesh_Medium.color = MenuScreenBattle_MainSetup.CurrentPlayer.Radius == ePlayerRadius.NORMAL ? CurrentHColor : FrameColor;
        Mesh_Big.color = MenuScreenBattle_MainSetup.CurrentPlayer.Radius == ePlayerRadius.BIG ? CurrentHColor : FrameColor;
    }

    #region Size Handlers

    public void SelectMeshSize(GameObject Button)
    {
        Transform Node = Button.transform;

        // The clicked button is identified by being the parent of one of the preview sprites. Any
        // button that is neither the small nor the medium parent selects BIG.
        if (Mesh_Small.transform.parent == Node)
        {
            MenuScreenBattle_MainSetup.CurrentPlayer.Radius = ePlayerRadius.SMALL;
        }
        else if (Mesh_Medium.transform.parent == Node)
        {
            MenuScreenBattle_MainSetup.CurrentPlayer.Radius = ePlayerRadius.NORMAL;
        }
        else
        {
            MenuScreenBattle_MainSetup.CurrentPlayer.Radius = ePlayerRadius.BIG;
        }

        UpdateColor();
    }

    #endregion

    #region Mesh Handlers

    public void NextCharacter()
    {
        UpdateMesh();
    }

    public void PreviousCharacter()
    {
        UpdateMesh();
    }

    public void UpdateMesh()
    {
        // All three size previews show the same mesh sprite, so only their colour shows which size
        // is selected.
        string SpriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(MenuScreenBattle_MainSetup.CurrentPlayer.MeshType);

        Mesh_Small.spriteName = SpriteName;
        Mesh_Medium.spriteName = SpriteName;
        Mesh_Big.spriteName = SpriteName;
    }
    #endregion
}

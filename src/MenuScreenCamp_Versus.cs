/*
 * Fills the pre-match versus screen for a campaign level: game type title and description, level
 * name, best score, the human player, AI teammates, AI opponents and the available power-ups.
 * OnEnable hides all player slots first, then picks the active local human descriptor. Every other
 * descriptor goes into a mate slot when its colour equals the human's, or into an opponent slot
 * otherwise, filling each array from index 0 upward. Each visible player is drawn by scaling its
 * Player node for the radius, toggling speed sprites, setting mesh sprite names and tinting with
 * the palette colour. StartBattle only opens the configured scene.
 */
using UnityEngine;

public class MenuScreenCamp_Versus : UnityEngine.MonoBehaviour
{
    public GameObject[] AIPlayers;
    public GameObject HumanPlayer;
    public GameObject[] AIMates;

    public GameObject GameTypeLabel;
    public GameObject GameTypeDescLabel;
    private string GameTypeDescription;

    public UILabel lbLevelName;
    public UILabel lbScore;

    public GameObject ScoreGO;

    public Transform PowerUps;

    private cPlayerDescriptor HumanDescriptor;
    private byte AIPlayerIndex;
    private byte AIMateIndex;

    void OnEnable()
    {
        // The slot counters restart at 0 on every enable, so mates and opponents are laid out from
        // the first slot again.
        AIMateIndex = 0;
        AIPlayerIndex = 0;
        // Underscores become spaces; for example, MORE_COVER_IN_TIME gives the text and
        // localization term "MORE COVER IN TIME".
        string GameTypeStr = cSettings.GameType.ToString().Replace('_', ' ');
        GameTypeLabel.GetComponent<UILabel>().text = GameTypeStr;
        I2.Loc.Localize localize = GameTypeLabel.GetComponent<I2.Loc.Localize>();
        localize.Term = GameTypeStr;
        // Re-runs localization so the label shows the translation of the term just assigned.
        localize.OnLocalize(false);

        // Any modality other than the two named ones, including INK_SURVIVAL, uses the DESC INK
        // term.
        switch (cSettings.GameType)
        {
            case eGameModality.MORE_COVER_IN_TIME:
                GameTypeDescription = "DESC MORE";
                break;
            case eGameModality.FIRST_COVER_PERCENT:
                GameTypeDescription = "DESC FISRT";
                break;
            default:
                GameTypeDescription = "DESC INK";
                break;
        }

        GameTypeDescLabel.GetComponent<UILabel>().text = GameTypeDescription;
        localize = GameTypeDescLabel.GetComponent<I2.Loc.Localize>();
        localize.Term = GameTypeDescription;
        localize.OnLocalize(false);

		lbLevelName.text = cSettings.LevelName;

        int BestScore = GameState.Data.MyData.GetLevelScore(cSettings.LevelNum);
        // The score block is shown only when a positive best score is stored for this level.
        ScoreGO.SetActive(BestScore > 0);
        lbScore.text =  BestScore.ToString();

        // Slots are hidden before the descriptor loops, so any slot this level leaves unused stays
        // hidden.
        InitializePlayers();
        // Descriptors are loaded only when the list is empty, which keeps any set up earlier in
        // the session.
        if(cSettings.PlayerDescriptors.Count==0)
            cSettings.LoadPlayerDescriptors();

        // If several active local humans exist, the last one in the list becomes HumanDescriptor.
        // If there are none, the field keeps its value from the previous enable, or stays null.
        foreach (cPlayerDescriptor PlayerDesc in cSettings.PlayerDescriptors)
        {
            if (PlayerDesc.IsLocalHuman() && PlayerDesc.bActive)
            {
                HumanDescriptor = PlayerDesc;
            }
        }

        // UpdatePlayer compares each descriptor's colour with HumanDescriptor's, so
        // HumanDescriptor must be chosen before this loop runs.
        foreach (cPlayerDescriptor PlayerDesc in cSettings.PlayerDescriptors)
        {
            if (PlayerDesc != HumanDescriptor)
            	UpdatePlayer(PlayerDesc);
            else
                UpdateHumanPlayer();
        }
        UpdatePowerUps();

    }

    private void UpdateHumanPlayer()
    {
        Transform Pathern_Circle;
        Transform sprite;
        Vector3 RadiusScale;

        // Example: a BIG radius scales the Player node to 1.7 on x and y, while an unlisted radius
        // leaves unit scale.
        switch (HumanDescriptor.Radius)
        {
            case ePlayerRadius.SMALL:
                RadiusScale = new Vector3(0.6f, 0.6f, 1.5f);
                break;
            case ePlayerRadius.NORMAL:
                RadiusScale = new Vector3(1.1f, 1.1f, 1f);
                break;
            case ePlayerRadius.BIG:
                RadiusScale = new Vector3(1.7f, 1.7f, 1f);
                break;
            default:
                RadiusScale = new Vector3(1f, 1f, 1f);
                break;
        }

        // FindChild looks up a direct child named Player; its children are the sprites to set up.
        Pathern_Circle = HumanPlayer.transform.FindChild("Player");
        HumanPlayer.SetActive(true);
        for (int i = 0; i < Pathern_Circle.childCount; i++)
        {
            // Scale and speed are applied to the Player node itself, so repeating them for each
            // child gives the same result on every pass.
            Pathern_Circle.localScale = RadiusScale;
            sprite = Pathern_Circle.GetChild(i);
            UpdateSpeed(Pathern_Circle, HumanDescriptor.Speed);
            UISprite PlayerMesh = sprite.GetComponent<UISprite>();
            // The child named Splash keeps its own sprite name but is still tinted with the
            // player's colour.
            if (sprite.gameObject.name != "Splash") UpdateMesh(PlayerMesh, HumanDescriptor);
            UpdateSprite(PlayerMesh, HumanDescriptor);
        }
    }

    private void UpdatePlayer(cPlayerDescriptor Desc)
    {
        Transform Pathern_Circle;
        Transform sprite;
        Vector3 RadiusScale;

        switch (Desc.Radius)
        {
            case ePlayerRadius.SMALL:
                RadiusScale = new Vector3(0.6f, 0.6f, 1.5f);
                break;
            case ePlayerRadius.NORMAL:
                RadiusScale = new Vector3(1.1f, 1.1f, 1f);
                break;
            case ePlayerRadius.BIG:
                RadiusScale = new Vector3(1.7f, 1.7f, 1f);
                break;
            default:
                RadiusScale = new Vector3(1f, 1f, 1f);
                break;
        }

        // Inactive descriptors take no slot and leave both counters unchanged.
        if (Desc.bActive)
        {
            // Sharing the human's colour marks a teammate. Example: with the human on colour 3,
            // two AIs on colour 3 fill AIMates[0] and AIMates[1], and an AI on colour 5 goes to
            // AIPlayers[0].
            if (Desc.ColorIndex == HumanDescriptor.ColorIndex)
            {
                Pathern_Circle = AIMates[AIMateIndex].transform.FindChild("Player");
                AIMates[AIMateIndex].SetActive(true);
                for (int i = 0; i < Pathern_Circle.childCount; i++)
                {
                    Pathern_Circle.localScale = RadiusScale;
                    sprite = Pathern_Circle.GetChild(i);
                    UpdateSpeed(Pathern_Circle, Desc.Speed);
                    UISprite PlayerMesh = sprite.GetComponent<UISprite>();
                    if (sprite.gameObject.name != "Splash") UpdateMesh(PlayerMesh, Desc);
                    UpdateSprite(PlayerMesh, Desc);
                }
                AIMateIndex++;
            }
            else
            {
                Pathern_Circle = AIPlayers[AIPlayerIndex].transform.FindChild("Player");
                AIPlayers[AIPlayerIndex].SetActive(true);
                for (int i = 0; i < Pathern_Circle.childCount; i++)
                {
                    Pathern_Circle.localScale = RadiusScale;
                    sprite = Pathern_Circle.GetChild(i);
                    UpdateSpeed(Pathern_Circle, Desc.Speed);
                    // The star row sits on the opponent slot object rather than its Player node,
                    // and shows the AI level taken from CtrlType.
                    UpdateAILevel(AIPlayers[AIPlayerIndex].transform.FindChild("ListStar"), Desc.CtrlType);
                    UISprite PlayerMesh = sprite.GetComponent<UISprite>();
                    if (sprite.gameObject.name != "Splash") UpdateMesh(PlayerMesh, Desc);
                    UpdateSprite(PlayerMesh, Desc);
                }
                AIPlayerIndex++;
            }
        }
    }

    private void UpdatePowerUps()
    {
        for (int i = 0, iMax = PowerUps.childCount; i < iMax; i++)
        {
            GameObject PowerUp = PowerUps.GetChild(i).gameObject;
            // A power-up child is shown when its GameObject name appears in
            // cSettings.PowerUpsAvailable.
            bool IsAvailable = System.Array.IndexOf(cSettings.PowerUpsAvailable, PowerUp.name) >= 0;

            PowerUp.SetActive(IsAvailable);
        }

		// The centring offset uses the count of available names, not the number of children shown.
		int iLength = cSettings.PowerUpsAvailable.Length;
        UIGrid grid = PowerUps.GetComponent<UIGrid>();
        // After the grid lays out its cells, the row is shifted left by half its span so it is
        // centred. Example: 5 power-ups with cellWidth 100 and scale 1 give x = -200.
        grid.Reposition();

        PowerUps.localPosition = new Vector3(((-grid.cellWidth * (iLength-1)) * 0.5f) * PowerUps.localScale.x, PowerUps.localPosition.y, PowerUps.localPosition.z);
        // With seven or fewer power-ups the row cannot be dragged; with more, dragging stays as
        // configured.
        if (iLength <= 7) 
        {
       	    PowerUps.GetComponent<UIDragScrollView>().enabled = false;
        }

        // Refresh makes the parent panel redraw with the moved and toggled widgets.
        PowerUps.parent.GetComponent<UIPanel>().Refresh();
    }


    private void UpdatePowerUp(GameObject PowerUp)
    {
        bool isAvailable = cSettings.isPowerUpAvailable("PowerUp_" + PowerUp.name);

        if (isAvailable)
        {
          
            for (int i = 0; i < PowerUp.transform.childCount; i++)
            {
                Transform sprite = PowerUp.transform.GetChild(i);
                sprite.gameObject.SetActive(true);
                sprite.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            for (int i = 0; i < PowerUp.transform.childCount; i++)
            {
                Transform sprite = PowerUp.transform.GetChild(i);
                if (sprite.gameObject.name == PowerUp.name)
                {
                    sprite.GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.15f);
                }
                else
                {
                    sprite.gameObject.SetActive(false);

                }
            }
        }
    }

   

    private void UpdateSprite(UISprite MeshSprite, cPlayerDescriptor Desc)
    {
        Color SelectedColor = cPaintMap.GetColorFromIndex(Desc.ColorIndex);
        // The sprite's own alpha is kept, so transparency set on each sprite survives the tint.
        MeshSprite.color = new Color(SelectedColor.r, SelectedColor.g, SelectedColor.b, MeshSprite.color.a);
    }

    private void UpdateMesh(UISprite MeshSprite, cPlayerDescriptor Desc)
    {
        MeshSprite.spriteName = cPlayerDescriptor.GetSpriteNameOfMeshType(Desc.MeshType);
    }

    private void UpdateSpeed(Transform player, ePlayerSpeed speed)
    {
        switch (speed)
        {
            case ePlayerSpeed.FAST:
                // FAST turns on Sprite2 and Sprite3 but leaves Sprite1 as it was; every other
                // speed shows only Sprite1.
                player.FindChild("Sprite2").gameObject.SetActive(true);
                player.FindChild("Sprite3").gameObject.SetActive(true);
                break;
            default:
                player.FindChild("Sprite1").gameObject.SetActive(true);
                player.FindChild("Sprite2").gameObject.SetActive(false);
                player.FindChild("Sprite3").gameObject.SetActive(false);
				break;
        }
    }

    private void UpdateAILevel(Transform player, BrushCtrl Ctrl)
    {
        // AI_NORMAL lights Star2, AI_HARD lights Star2 and Star3, and any other control type
        // lights neither. Star1 is never changed here, and unlit stars are drawn dark and faint.
        switch (Ctrl)
        {
            case BrushCtrl.AI_NORMAL:
                player.FindChild("Star2").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                player.FindChild("Star3").GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.15f);
                break;
            case BrushCtrl.AI_HARD:
                player.FindChild("Star2").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                player.FindChild("Star3").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                break;
            default:
                player.FindChild("Star2").GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.15f);
                player.FindChild("Star3").GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.15f);
                break;
        }
    }

    private void InitializePlayers()
    {
        // Hides a fixed set of slots, one human, two mates and six opponents, so the arrays need
        // at least those lengths.
        HumanPlayer.SetActive(false);
        AIMates[0].SetActive(false);
        AIMates[1].SetActive(false);
        AIPlayers[0].SetActive(false);
        AIPlayers[1].SetActive(false);
        AIPlayers[2].SetActive(false);
        AIPlayers[3].SetActive(false);
        AIPlayers[4].SetActive(false);
        AIPlayers[5].SetActive(false);
    }

    public void StartBattle()
    {
        NetworkManager.OpenScene(cSettings.Scene);
    }


}

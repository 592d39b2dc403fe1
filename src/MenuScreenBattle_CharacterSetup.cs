using UnityEngine;
using UnityEngine.Purchasing;

public class MenuScreenBattle_CharacterSetup : MonoBehaviour
{
    public GameObject US_Brushes;
    public GameObject CH_Brushes;
    public GameObject CH_Locked;
    public PurchasablePack CH_Pack;
    public GameObject CH_BuyPackButton;
    public UILabel CH_PackPrice;

    private void OnEnable()
    {
        SetupPacks();
    }

    public void SetupPacks()
    {
        bool isLocked = !GameState.Data.HasAchievedToken("PACK_CH");

        CH_Brushes.SetActive(!isLocked);
        CH_Locked.SetActive(isLocked);

        // Colorizar los sprites del pack. Los colores no se pueden hacer en el inspector porque dependen de cada player, y no son estáticos. Se hace desde el script "PurchasablePack" pero necesita estar activo
        Color CurrentPlayerColor = cPaintMap.GetColorFromIndex ( MenuScreenBattle_MainSetup.CurrentPlayer.ColorIndex );

        UISprite[] AllSprites = US_Brushes.GetComponentsInChildren<UISprite>(true);
        for ( int i = 0, c = AllSprites.Length; i < c; ++i)
        AllSprites[i].color = CurrentPlayerColor;
        
        AllSprites = CH_Brushes.GetComponentsInChildren<UISprite>(true);
        for ( int i = 0, c = AllSprites.Length; i < c; ++i)
        AllSprites[i].color = CurrentPlayerColor;

        // Refrescar por si no se ha hecho todavía la llamada a la tienda
        if ( isLocked)
        {
            CH_BuyPackButton.SetActive(true);

            string Price = Store.GetLocalizedPrice("com.ZenneZa.BrushMaster.FullGame");
            if  ( !string.IsNullOrEmpty(Price) )
            CH_PackPrice.text = Price;
        }
    }

    public void BuyPack_CH()
    {
        Store.BuyProduct ( "com.ZenneZa.BrushMaster.Consumable01", OnBuyDelegate );
    }

    private void OnBuyDelegate ( bool Succesful, Product item )
    {
        if  ( Succesful)
        {
            GameState.Data.AddAchievedToken("PACK_CH");
            GameState.Save();
            SetupPacks();
        }
    }
}

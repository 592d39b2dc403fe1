/*
 * Shows the CH levels when the PACK_CH token is held; otherwise shows a locked panel with a buy
 * button and the localized price from Store. A successful purchase adds the token, saves, and
 * reruns SetupPacks, which swaps the panels.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class MenuScreenBattle_LevelSetup : MonoBehaviour
{
    public GameObject US_Levels;
    public GameObject CH_Levels;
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

        CH_Levels.SetActive(!isLocked);
        CH_Locked.SetActive(isLocked);

        // Refrescar por si no se ha hecho todavía la llamada a la tienda
        if ( isLocked)
        {
            CH_BuyPackButton.SetActive(true);

            string Price = Store.GetLocalizedPrice("com.ZenneZa.BrushMaster.FullGame");
            // An empty or missing price leaves the label's existing text in place.
            if  ( !string.IsNullOrEmpty(Price) )
            CH_PackPrice.text = Price;
        }
    }

    public void BuyPack_CH()
    {
        Store.BuyProduct (  "com.ZenneZa.BrushMaster.Consumable01", OnBuyDelegate );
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

/*
 * Shows a product's localized store price when enabled, keeping the label's current text if none
 * comes back, and buys the product on request, refreshing the store screen's coins whatever the
 * outcome.
 */
using UnityEngine;
using UnityEngine.Purchasing;

#pragma warning disable 414

public class BuyableProduct : MonoBehaviour
{
    public string ProductID;
    public UILabel LabelPrice;
    public ScrStore StoreScreen;

    public void OnEnable()
    {
        string Price = Store.GetLocalizedPrice(ProductID);
        if (!string.IsNullOrEmpty(Price))
        {
            LabelPrice.text = Price;
        }
    }

	public void BuyProduct()
	{
        Store.BuyProduct(ProductID, OnBuyDelegate);
	}

    private void OnBuyDelegate(bool Succesful, Product item)
    {
		StoreScreen.UpdateCoins();
	}
}

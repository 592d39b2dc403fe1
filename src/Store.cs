/*
 * Wraps Unity IAP in a single persistent object whose static members serve the rest of the game.
 * Start registers six products, four consumable and two non-consumable, and OnInitialized later
 * delivers the controller and extension provider. Until both are set, price lookups return an
 * empty string and buy or restore requests only log. BuyProduct keeps one pending callback, which
 * ProcessPurchase calls after crediting coins for consumables and saving, then clears.
 * RestorePurchases works only on iPhone and macOS players, through the Apple extension.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Store : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These fields are static, so they outlive the duplicate destroyed in Awake and are shared by
    /// every static call.
    /// </summary>
    private static IStoreController m_StoreController = null;
	private static IExtensionProvider m_StoreExtensionProvider;
	
	public delegate void OnBuyDelegate( bool Succesful, UnityEngine.Purchasing.Product item );
	public delegate void OnRestorePurchaseDelegate( bool Succesful );

	public static Store mStore;

	/// <summary>
	/// Only one pending callback of each kind is kept, and a new request replaces any earlier one.
	/// </summary>
	private static OnBuyDelegate OnBuyCompleted;
	private static OnRestorePurchaseDelegate OnRestorePurchase;


	private void Awake()
	{
		// A later Store, such as one in a reloaded scene, destroys its own object so that only the
		// first instance survives.
		if( mStore != null )
		{
			Destroy( this.gameObject );
			return;
		}

		mStore = this;
		DontDestroyOnLoad( mStore.gameObject );
	}



	private void Start()
	{
		Initialize();
	}
    

    public void Initialize()
    {
		// Prevents a second initialization once the controller has arrived.
		if (IsInitialized())
			return;

        Debug.Log ("Store Init(..)");

        var builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

        
		// Each product has one ID for the Apple and Windows stores and a lowercase ID for Google
		// Play.
		builder.AddProduct("com.ZenneZa.BrushMaster.Consumable01",	ProductType.Consumable, new IDs() {		{ "com.ZenneZa.BrushMaster.Consumable01", "AppleAppStore", "WinRT" },	{ "com.zenneza.brushmaster.consumable01", "GooglePlay" }} );
        builder.AddProduct("com.ZenneZa.BrushMaster.Consumable02",	ProductType.Consumable, new IDs() {		{ "com.ZenneZa.BrushMaster.Consumable02", "AppleAppStore", "WinRT" },	{ "com.zenneza.brushmaster.consumable02", "GooglePlay" }} );
        builder.AddProduct("com.ZenneZa.BrushMaster.Consumable03",	ProductType.Consumable, new IDs() {		{ "com.ZenneZa.BrushMaster.Consumable03", "AppleAppStore", "WinRT" },	{ "com.zenneza.brushmaster.consumable03", "GooglePlay" }} );
        builder.AddProduct("com.ZenneZa.BrushMaster.Consumable04",	ProductType.Consumable, new IDs() {		{ "com.ZenneZa.BrushMaster.Consumable04", "AppleAppStore", "WinRT" },	{ "com.zenneza.brushmaster.consumable04", "GooglePlay" }} );
        builder.AddProduct("com.ZenneZa.BrushMaster.PackRoom",		ProductType.NonConsumable, new IDs() {	{ "com.ZenneZa.BrushMaster.PackRoom", "AppleAppStore", "WinRT" },		{ "com.zenneza.brushmaster.packroom", "GooglePlay", "WinRT" }} );
        builder.AddProduct("com.ZenneZa.BrushMaster.FullGame",		ProductType.NonConsumable, new IDs() {	{ "com.ZenneZa.BrushMaster.FullGame", "AppleAppStore", "WinRT" },		{ "com.zenneza.brushmaster.fullgame", "GooglePlay", "WinRT" }} );

        // Initialization is asynchronous; the result comes back to this instance through
        // OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
	


	public static bool HasPurchasedAnything()
	{
		return false;
	}



    public static string GetLocalizedPrice( string productID )
    {
        if( ! IsInitialized() )
        {
            return string.Empty;
        }

        // An empty result means the price is unknown, and the callers shown then keep their
        // existing label text.
        Product item = (m_StoreController.products==null? null : m_StoreController.products.WithID( productID ));

        if( item == null || item.metadata == null )
        {
            return string.Empty;
        }

        return item.metadata.localizedPriceString;
    }



    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        Debug.Log("Store Initialized " + controller + extensions);
    }



    private static bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error );
    }


    
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		// Coins are credited only for the four consumables, so the second one adds 90000;
		// non-consumables reach only the callback, where the callers grant tokens.
		switch( args.purchasedProduct.definition.id )
		{
			case "com.ZenneZa.BrushMaster.Consumable01":	GameState.Data.NumCoins += 40000; break;
			case "com.ZenneZa.BrushMaster.Consumable02":	GameState.Data.NumCoins += 90000; break;
			case "com.ZenneZa.BrushMaster.Consumable03":	GameState.Data.NumCoins += 200000; break;
			case "com.ZenneZa.BrushMaster.Consumable04":	GameState.Data.NumCoins += 500000; break;
        }

		// The save happens before the callback runs and before Complete is returned to the store.
		GameState.Save();

		Debug.Log( "Purchase OK: " + args.purchasedProduct.definition.id );

		if( OnBuyCompleted != null )
		{
			OnBuyCompleted( true, args.purchasedProduct );
		}
		// Cleared so that each callback fires at most once.
		OnBuyCompleted = null;

        // Complete tells Unity IAP the purchase is finished, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase Failed: " + product.definition.id + " " + failureReason );
    }
    
    

	private static void onTransactionsRestored( bool success  )
	{
		Debug.Log( "Transactions restored. success:" + success );

		if( OnRestorePurchase != null )
		{
			OnRestorePurchase( true );
		}

		OnRestorePurchase = null;
	}



    public static void BuyProduct( string productId, OnBuyDelegate onBuyCompleted )
    {
		// Stored before any check, so it stays set even when the purchase cannot start.
		OnBuyCompleted = onBuyCompleted;
		try
        {
			if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);
                // A missing or unavailable product only produces a log line, and nothing is
                // bought.
                if (product != null && product.availableToPurchase)
                {
					m_StoreController.InitiatePurchase(product);
                }
                else
                {
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e );
        }
    }



	public static void RestorePurchases( OnRestorePurchaseDelegate onRestore )
	{
		// Stored even when the restore cannot start, in which case this call never invokes it.
		OnRestorePurchase = onRestore;

		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// A restore is requested only on iPhone and macOS players; other platforms log and return.
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// onTransactionsRestored is called when the Apple restore finishes.
			apple.RestoreTransactions( onTransactionsRestored );
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
}

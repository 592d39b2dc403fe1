// Stand-in for Unity's services: Analytics (UnityEngine.Analytics), Ads (UnityEngine.Advertisements)
// and In-App Purchasing (UnityEngine.Purchasing). No store is reachable: every purchase answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", eventData.Select(kv => kv.Key + ": " + kv.Value)) + "}");
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>
		/// Always ready, and Show only logs, unlike Unity Ads, which shows an ad once one has
		/// loaded.
		/// </summary>
		public static bool IsReady() { return true; }
		public static void Show() { Debug.Log("Ad shown"); }
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { T GetExtension<T>(); }
	public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

	// Store-specific ids of a product: { id, store names... }.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		/// <summary>
		/// The store ids are ignored here; only the product id and type are kept.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new Product(new ProductDefinition(id, type)));
			return this;
		}
	}

	public class ProductDefinition
	{
		public readonly string id;
		public readonly ProductType type;
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	// No store answers, so there is no price to show.
	public class ProductMetadata { public string localizedPriceString = string.Empty; }

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
		public Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		public ProductCollection(List<Product> products) { all = products; }
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		// Tests only: makes the next purchases succeed (ProcessPurchase). The game never sets it.
		public static bool TestPaid;

		/// <summary>
		/// OnInitialized is called at once, inside this call, unlike Unity IAP, which answers later
		/// once the store replies.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Controller c = new Controller(listener, new ProductCollection(new List<Product>(builder.products)));
			listener.OnInitialized(c, c);
		}

		class Controller : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; }
			public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

			public void InitiatePurchase(Product product)
			{
				if (TestPaid) listener.ProcessPurchase(new PurchaseEventArgs(product));
				else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() { return this is T t ? t : default(T); }

			// No store to restore from: nothing restored.
			public void RestoreTransactions(Action<bool> callback) { callback(false); }
		}
	}
}

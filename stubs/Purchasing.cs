// Stand-in for Unity IAP (namespace UnityEngine.Purchasing); not Unity's code.
// Written from IAPScript's calls. Initialization succeeds at once with the products the game adds.
// The store answers UNPAID, always: a purchase is reported ("[store] purchase <id>: declined") and the
// listener's OnPurchaseFailed gets PaymentDeclined. Only a test's own code may make it pay, by setting
// StandInStore.PayForTests; then the purchase is reported as paid and the listener's ProcessPurchase runs.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// The one switch of this stand-in, for tests only: nothing in the game, the host or the settings sets it.
	public static class StandInStore
	{
		public static bool PayForTests = false;
	}

	public enum ProductType
	{
		Consumable = 0,
	}

	public enum PurchaseProcessingResult
	{
		Complete = 0,
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable = 2,
		PaymentDeclined = 5,
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable = 1,
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule instance;
		StandardPurchasingModule() { }
		public static StandardPurchasingModule Instance() => instance ?? (instance = new StandardPurchasingModule());
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (string.IsNullOrEmpty(id)) { Debug.Log("IAP: a product needs an id, skipped"); return this; }
			if (!products.Exists(p => p.id == id)) products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		internal ProductDefinition(string id) { this.id = id; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();
		internal ProductCollection(IEnumerable<ProductDefinition> definitions) { foreach (ProductDefinition d in definitions) all.Add(new Product(d)); }
		public Product WithID(string id) => all.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				Debug.Log("IAP: no products to sell");
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Debug.Log("IAP: store ready with " + builder.products.Count + " products");
			Store store = new Store(listener, new ProductCollection(builder.products));
			listener.OnInitialized(store, store);
		}
	}

	/// The phone's store, as seen by the game: it asks the player to pay, and the answer is no (see StandInStore).
	sealed class Store : IStoreController, IExtensionProvider
	{
		readonly IStoreListener listener;

		internal Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public ProductCollection products { get; }

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
			{
				Engine.Report("[store] purchase " + productId + ": unavailable");
				listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!StandInStore.PayForTests)
			{
				Engine.Report("[store] purchase " + productId + ": declined");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			Engine.Report("[store] purchase " + productId + ": paid");
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}

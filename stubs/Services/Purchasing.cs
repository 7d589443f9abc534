// Stand-in of Unity's in-app purchasing with a Google Play store that answers unpaid, and of its
// receipt validation, which refuses every receipt: no store key is held, so none can be checked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	// A product's id in each store.
	public class IDs : IEnumerable
	{
		internal Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, string store) { byStore[store] = id; }

		public IEnumerator GetEnumerator() { return byStore.GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			storeIDs.byStore.TryGetValue(GooglePlay.Name, out string storeId);
			products.Add(new ProductDefinition { id = id, storeSpecificId = storeId ?? id, type = type });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal List<Product> all = new List<Product>();

		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public static class UnityPurchasing
	{
		public static readonly Dictionary<string, string> prices = new Dictionary<string, string>(); // host: the store's price list, by store id
		public static StandInStore store { get; private set; } // host: the store once initialized

		// The store answers on the next frame.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var s = new StandInStore(listener, builder);
			Host.nextFrame.Add(() =>
			{
				store = s;
				listener.OnInitialized(s, s);
			});
		}

		internal static void reset()
		{
			prices.Clear();
			store = null;
		}
	}

	// The stand-in Google Play store: a product sells where the price list has its price.
	public class StandInStore : IStoreController, IExtensionProvider
	{
		IStoreListener listener;

		public ProductCollection products { get; } = new ProductCollection();

		internal StandInStore(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			foreach (ProductDefinition d in builder.products)
			{
				bool priced = UnityPurchasing.prices.TryGetValue(d.storeSpecificId, out string price);
				products.all.Add(new Product { definition = d, availableToPurchase = priced, metadata = new ProductMetadata { localizedPriceString = price } });
			}
		}

		// Unpaid: every purchase is declined.
		public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }

		// Host, for a test's own call only: completes a purchase with the given receipt.
		public PurchaseProcessingResult completePurchase(string productId, string receipt)
		{
			Product product = products.WithID(productId);
			product.receipt = receipt;
			return listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	// Always refuses: a receipt can't be checked without the store's key, and none is held.
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Receipt not validated: no store key");
		}
	}

	// The classes that would hold the stores' keys, hidden; they hold none.
	public static class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}

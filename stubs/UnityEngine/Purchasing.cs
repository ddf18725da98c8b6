// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing stand-in: there is no store, so initialisation fails and nothing is bought (unpaid).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) m_Dic[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Dic.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_Dic.GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedTitle = String.Empty;
		public string isoCurrencyCode = String.Empty;
		public decimal localizedPrice;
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
		private readonly List<Product> m_Products;
		internal ProductCollection(List<Product> products) { m_Products = products; }
		public Product[] all { get { return m_Products.ToArray(); } }
		public Product WithID(string id) { return m_Products.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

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
		void InitiatePurchase(Product product, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreConfiguration { }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

	public class StandardPurchasingModule
	{
		public bool useMockBillingSystem;
		public FakeStoreUIMode useFakeStoreUIMode;
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		/// <summary>
		/// SetPublicKey does nothing with the key here, unlike the Unity IAP configuration.
		/// </summary>
		private class Configuration : IGooglePlayConfiguration { public void SetPublicKey(string key) { } }

		private readonly Configuration m_Configuration = new Configuration();
		internal readonly List<Product> products = new List<Product>();

		/// <summary>
		/// The module argument is ignored, so every builder behaves alike.
		/// </summary>
		public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = id;
			// Keeps the last store ID the IDs enumerate, whatever the platform, and falls back to
			// the product ID when there is none; Unity IAP picks the ID registered for the store
			// in use.
			foreach (var kv in storeIDs) storeId = kv.Value;
			products.Add(new Product { definition = new ProductDefinition(id, storeId, type), metadata = new ProductMetadata() });
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)m_Configuration; }
	}

	public static class UnityPurchasing
	{
		// There is no store: initialisation fails, so nothing can be bought.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	// Stands in for the project's generated Google Play key class: there is no key.
	public class GooglePlayTangle
	{
		public static byte[] Data() { return new byte[0]; }
	}
}

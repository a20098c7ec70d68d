// Stand-in for Unity IAP (UnityEngine.Purchasing), the in-app billing, which is not on this machine and
// is not rebuilt. Initialisation succeeds at once with the products the builder was given. Nobody pays
// here: every purchase answers OnPurchaseFailed (UserCancelled; ProductUnavailable for an id that was
// never added), unless a test's own call to StandIn.StandInStore.MarkPaid paid for that product first;
// then the listener's ProcessPurchase gets it. Restoring transactions answers false.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled, ProductUnavailable }
	public enum InitializationFailureReason { AppNotKnown, PurchasingUnavailable, NoProductsAvailable }

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AmazonApps { public const string Name = "AmazonApps"; }

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return s_Instance; }
	}

	/// <summary>A product's id in each store, by store name.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ByStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) m_ByStore[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ByStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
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

	public class Product
	{
		public readonly ProductDefinition definition;
		/// <summary>The last paid purchase's receipt; null until one is paid.</summary>
		public string receipt { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products);
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static int s_Transactions;
		readonly IStoreListener m_Listener;
		readonly List<Product> m_Products;

		internal Store(IStoreListener listener, List<Product> products) { m_Listener = listener; m_Products = products; }

		public void InitiatePurchase(string productId)
		{
			Product p = m_Products.Find(x => x.definition.id == productId);
			if (p == null)
				m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
			else if (StandIn.StandInStore.TakePayment(productId))
			{
				p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + ++s_Transactions + "\",\"Payload\":\"\"}";
				m_Listener.ProcessPurchase(new PurchaseEventArgs(p));
			}
			else m_Listener.OnPurchaseFailed(p, PurchaseFailureReason.UserCancelled);
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

		/// <summary>There are no earlier purchases to restore.</summary>
		public void RestoreTransactions(Action<bool> callback) { callback(false); }
	}
}

namespace StandIn
{
	/// <summary>
	/// TEST-ONLY HOOK of the billing stand-in (not Unity IAP): MarkPaid pays for one purchase of the
	/// product, so that the next InitiatePurchase of it succeeds. Nothing in the player may call it.
	/// Payments are forgotten on Driver.Reset.
	/// </summary>
	public static class StandInStore
	{
		static readonly List<string> s_Paid = new List<string>();

		static StandInStore() { Driver.OnReset += s_Paid.Clear; }

		public static void MarkPaid(string productId) { s_Paid.Add(productId); }

		internal static bool TakePayment(string productId) { return s_Paid.Remove(productId); }
	}
}

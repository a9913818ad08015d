// Stand-in for the OpenIAB billing plug-in (OnePF.* and OpenIABEventManager). The stand-in store
// reports billing supported, the mapped SKUs with a price each and no purchases, refuses every
// purchase (unpaid; printed as "store: purchase of SKU refused") and consumes whatever it is given.
// Events are raised synchronously.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
		VERIFY_SKIP,
		VERIFY_ONLY_KNOWN
	}

	public enum SearchStrategy
	{
		INSTALLER,
		BEST_FIT,
		INSTALLER_THEN_BEST_FIT
	}

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy;
	}

	public class SkuDetails
	{
		public string Sku { get; set; }
		public string Price { get; set; }
	}

	public class Purchase
	{
		public string Sku { get; set; }
		public int PurchaseState { get; set; }
		public string ItemType { get; set; } = "ITEM_TYPE_INAPP";
	}

	public class Inventory
	{
		readonly List<SkuDetails> skus;
		readonly List<Purchase> purchases;

		public Inventory(List<SkuDetails> skus = null, List<Purchase> purchases = null)
		{
			this.skus = skus ?? new List<SkuDetails>();
			this.purchases = purchases ?? new List<Purchase>();
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(purchases);
		}

		public List<SkuDetails> GetAllAvailableSkus()
		{
			return new List<SkuDetails>(skus);
		}
	}

	public static class OpenIAB
	{
		static readonly List<string> mapped = new List<string>();

		/// <summary>
		/// mapSku ignores storeName and storeSku here, unlike OpenIAB, which maps the SKU to a
		/// separate SKU for each store. Only the SKU list is kept, in the order each was first
		/// mapped, and that order sets the prices.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku)
		{
			if (!mapped.Contains(sku))
				mapped.Add(sku);
		}

		/// <summary>
		/// The options are ignored and billing is reported as supported at once, inside this call.
		/// OpenIAB instead searches for a store and answers later through the event manager.
		/// </summary>
		public static void init(Options options)
		{
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void queryInventory()
		{
			queryInventory(mapped.ToArray());
		}

		// Prices by order of mapping: $0.99, $4.99, $9.99, $14.99, ...
		public static void queryInventory(string[] skus)
		{
			List<SkuDetails> list = new List<SkuDetails>();
			foreach (string sku in skus)
			{
				int i = mapped.IndexOf(sku);
				if (i >= 0)
					list.Add(new SkuDetails { Sku = sku, Price = i == 0 ? "$0.99" : "$" + (i * 5 - 1) + ".99" });
			}
			OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(list));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Console.Out.WriteLine("store: purchase of " + sku + " refused (unpaid)");
			OpenIABEventManager.RaisePurchaseFailed(6, "Purchase refused: store stand-in is unpaid");
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
		}
	}
}

public static class OpenIABEventManager
{
#pragma warning disable 67 // not raised by the stand-in store; a test may raise them
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 67

	internal static void RaiseBillingSupported()
	{
		Raise(billingSupportedEvent, h => h());
	}

	internal static void RaiseQueryInventorySucceeded(OnePF.Inventory inventory)
	{
		Raise(queryInventorySucceededEvent, h => h(inventory));
	}

	internal static void RaisePurchaseFailed(int code, string error)
	{
		Raise(purchaseFailedEvent, h => h(code, error));
	}

	internal static void RaiseConsumePurchaseSucceeded(OnePF.Purchase purchase)
	{
		Raise(consumePurchaseSucceededEvent, h => h(purchase));
	}

	private static void Raise<T>(T handler, Action<T> call) where T : Delegate
	{
		if (handler != null)
			call(handler);
	}
}

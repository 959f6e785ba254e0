// Stands in for the device's app store (the in-app billing service behind the store plugin). No store is at hand:
// it lists every product it is asked about with a price, owns nothing (empty inventory), every purchase flow ends
// cancelled and a restore finds nothing. Only its host's own call (ReportPurchase) makes the next purchase flow of a
// product end paid; such a purchase is owned until it is consumed.
using System.Collections.Generic;

namespace bririlin.unity.native
{
	public static class StorePlugin
	{
		/// <summary>The price the store lists for a product (others are listed at DefaultPrice).</summary>
		public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

		/// <summary>The price listed for a product not in Prices.</summary>
		public static string DefaultPrice = "¥120";

		private static readonly object lock_ = new object();
		// 次の購入フローで支払われる購入 (productId -> {orderId, token})
		private static readonly Dictionary<string, Queue<string[]>> reported_ = new Dictionary<string, Queue<string[]>>();
		// 所有中(未消費)の購入 {productId, orderId, token}
		private static readonly List<string[]> owned_ = new List<string[]>();
		// 消費された購入のトークン
		private static readonly List<string> consumed_ = new List<string>();

		/// <summary>
		/// The host's own call: the next purchase flow of productId ends paid with this order and token.
		/// </summary>
		public static void ReportPurchase(string productId, string orderId, string token)
		{
			lock (lock_)
			{
				if (!reported_.ContainsKey(productId)) reported_[productId] = new Queue<string[]>();
				reported_[productId].Enqueue(new[] { orderId, token });
			}
		}

		/// <summary>The tokens consumed so far, in order.</summary>
		public static string[] Consumed()
		{
			lock (lock_) return consumed_.ToArray();
		}

		/// <summary>Forgets every reported, owned and consumed purchase.</summary>
		public static void Clear()
		{
			lock (lock_) { reported_.Clear(); owned_.Clear(); consumed_.Clear(); }
		}

		/// <summary>The billing service is there.</summary>
		public static bool IsBillingSupported()
		{
			return true;
		}

		/// <summary>The store's details of a product: {productId, type, price, title, description}.</summary>
		public static string[] GetSkuDetails(string productId)
		{
			string price;
			lock (lock_) if (!Prices.TryGetValue(productId, out price)) price = DefaultPrice;
			return new[] { productId, "inapp", price, productId, string.Empty };
		}

		/// <summary>The purchases owned and not consumed: {productId, orderId, token} each.</summary>
		public static string[][] GetPurchases()
		{
			lock (lock_) return owned_.ToArray();
		}

		/// <summary>The purchase flow of a product: {productId, orderId, token} when paid, null when cancelled.</summary>
		public static string[] LaunchPurchaseFlow(string productId)
		{
			lock (lock_)
			{
				Queue<string[]> q;
				if (!reported_.TryGetValue(productId, out q) || q.Count == 0)
				{
					return null;
				}
				string[] r = q.Dequeue();
				string[] p = new[] { productId, r[0], r[1] };
				owned_.Add(p);
				return p;
			}
		}

		/// <summary>Consumes an owned purchase; false when the store owns none with this token.</summary>
		public static bool Consume(string token)
		{
			lock (lock_)
			{
				int i = owned_.FindIndex(p => p[2] == token);
				if (i < 0)
				{
					return false;
				}
				owned_.RemoveAt(i);
				consumed_.Add(token);
				return true;
			}
		}

		/// <summary>Restores the purchases of the account: the number of purchases found.</summary>
		public static int RestoreTransactions()
		{
			lock (lock_) return owned_.Count;
		}
	}
}

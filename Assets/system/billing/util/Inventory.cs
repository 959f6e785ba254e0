using System.Collections.Generic;

namespace system.billing.util {
//====================================================================
// ストアの所有情報と商品詳細
//====================================================================
public class Inventory {
	private Dictionary<string,SkuDetails> skuMap_=new Dictionary<string,SkuDetails>();
	private Dictionary<string,Purchase> purchaseMap_=new Dictionary<string,Purchase>();

	public SkuDetails GetSkuDetails(string sku){
		SkuDetails d;
		return skuMap_.TryGetValue(sku,out d)?d:null;
	}

	public Purchase GetPurchase(string sku){
		Purchase p;
		return purchaseMap_.TryGetValue(sku,out p)?p:null;
	}

	public bool HasPurchase(string sku){
		return purchaseMap_.ContainsKey(sku);
	}

	internal void AddSkuDetails(SkuDetails d){
		skuMap_[d.GetSku()]=d;
	}

	internal void AddPurchase(Purchase p){
		purchaseMap_[p.GetSku()]=p;
	}
}
}

namespace system.billing.util {
//====================================================================
// ストアの購入情報
//====================================================================
public class Purchase {
	public string mSku;//プロダクトID
	public string mOrderId;//注文ID
	public string mToken;//購入トークン

	public Purchase(){}

	public Purchase(string sku,string orderId,string token){
		mSku=sku;
		mOrderId=orderId;
		mToken=token;
	}

	public string GetSku(){return mSku;}
	public string GetOrderId(){return mOrderId;}
	public string GetToken(){return mToken;}
}
}

namespace system.billing.util {
//====================================================================
// ストアの商品詳細
//====================================================================
public class SkuDetails {
	private string sku_;
	private string type_;//"inapp" / "subs"
	private string price_;
	private string title_;
	private string description_;

	public SkuDetails(string sku,string type,string price,string title,string description){
		sku_=sku;
		type_=type;
		price_=price;
		title_=title;
		description_=description;
	}

	public string GetSku(){return sku_;}
	public string GetTypeA(){return type_;}
	public string GetPrice(){return price_;}
	public string GetTitle(){return title_;}
	public string GetDescription(){return description_;}
}
}

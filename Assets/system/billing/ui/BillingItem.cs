/*
 * Describes one purchasable item: its flags, sale state and what it grants. Init splits the
 * product id into underscore-separated tokens. Serialize and Deserialize save and restore the
 * mutable state: sale state, flags, the granted flag and the consuming flag.
 */
using java.io;

using bririlin.unity.system;
using bririlin.unity.util;
using system.billing.util;

namespace system.billing.ui {
public class BillingItem {
	public const int TYPE_INAPP			=0;//アプリ内課金
	public const int TYPE_SUBSCRIPTION	=1;//定期購入
	
	public const int STATE_SALE			=0;//販売中
	public const int STATE_PURCHASED	=1;//購入済み

	/// <summary>
	/// Flags are bits combined into flag_ and tested with Check, On and Off.
	/// </summary>
	public const int FLAG_CONSUME=0x01;//消費型
	public const int FLAG_GAMEONLY=0x02;//ゲーム中のみ有効
	public const int FLAG_NOTSALE=0x04;//非売品
	public const int FLAG_NEW=0x08;//新着
	public const int FLAG_OTHER_PLATFORM=0x100;//他プラットフォームの商品

	internal int id_;
	internal SecureString productId_;
	internal string name_;
	internal int type_;
	internal string price_;
	internal string explain_;
	internal SecureInt flag_=new SecureInt();//消費型、非売品設定など
	internal SecureInt state_=new SecureInt();//販売中・購入済み

	internal bool provision_=false;//付与済み
	internal Purchase purchase_=null;//購入情報
	internal bool purchaseNow_=false;//購入処理中
	
	internal SecureString provisionType_;//付与種別
	internal SecureString provisionValueS_;//付与値（文字列）
	internal SecureInt provisionValueI_=new SecureInt();//付与値（数値）
	internal bool testProduct_=false;//テスト商品
	internal bool consuming_ = false;//ゲームアプリ側でconsume中か
	internal bool recovery_ = false;// 状態の復旧オンのとき

	internal SecureString seriesName_;
	internal SecureInt seriesNumber_=new SecureInt();

	//==============================================================
	//・init : 生成初期化
	//==============================================================
	virtual public void Init(int id,int flag,string productId
	,string name,string price,int type,string explain){
		id_=id;
		flag_=new SecureInt(flag);
		productId_=SecureString.ValueOf(productId);
		name_=name;
		type_=type;
		price_=price==null?"":price;
		explain_=explain==null?"":explain;
		
		state_=new SecureInt(0);//当初は販売中
		provision_=false;
		consuming_ = false;
		
		//productIDから付与種別と値を分解
		//productID の形式: <種別>_<値>[_...]
		
		seriesName_=null;
		seriesNumber_=new SecureInt(-1);
		
		// Unchanged here, because GetPlatformProductID returns its argument.
		productId_=(SecureString)GetPlatformProductID((string)productId_);
		
		
		if(productId!=null){
			//テスト商品判定
			string[] tmp=StringUtil.Split(productId,"_");
			// Parsing stops at the first token starting with "base" or "case"; a "base" token
			// marks a test product. Example: "unlock_on_base" gives tokens unlock, on and base, so
			// filterIndex is 2 and the item is a test product.
			int filterIndex=tmp.Length;
			for(int ii=0;ii<tmp.Length;ii++){
				if( tmp[ii].StartsWith("base") || tmp[ii].StartsWith("case")){
						testProduct_=tmp[ii].StartsWith("base");
						filterIndex=ii;
					break;
				}
			}
			
			//種別と値
			if(0<tmp.Length){provisionType_=SecureString.ValueOf(tmp[0]);}
			// A value token exists only when at least two tokens come before any base/case token.
			if(2<=filterIndex){provisionValueS_=SecureString.ValueOf(tmp[1]);}
			if(provisionValueS_!=null){
				provisionValueI_=new SecureInt(0);
				// "on" and "off" map to 1 and 0; a number is parsed; anything else leaves 0.
				// Example: "coin_100" gives type "coin", value "100" and number 100.
				if(provisionValueS_.Equals("on")){provisionValueI_=new SecureInt(1);}
				else if(provisionValueS_.Equals("off")){provisionValueI_=new SecureInt(0);}
				else{
					try{provisionValueI_=new SecureInt(java.lang.JInteger.ParseInt(SecureString.ToString(provisionValueS_)));}
					catch(System.Exception){}
				}
			}
			//シリーズ
			if(3<tmp.Length){
				seriesName_=SecureString.ValueOf(tmp[0]+"_"+tmp[1]+"_"+tmp[2]);
				seriesNumber_=new SecureInt(java.lang.JInteger.ParseInt(tmp[3]));
			}
		}
	}

	//===============================================================
	//・取得
	//===============================================================
	public int GetId(){return id_;}
	public string GetProductId(){return SecureString.ToString(productId_);}
	public string GetName(){return name_;}
	public int GetItemType(){return type_;}
	public string GetPrice(){return price_;}
	public string GetExplain(){return explain_;}
	public int GetState(){return state_.Get();}
	internal void ChangeState(int state){state_=new SecureInt(state);}
	
	public string GetProvisionType(){return SecureString.ToString(provisionType_);}
	public int GetProvisionValue(){return provisionValueI_.Get();}
	public string GetProvisionValueText(){return SecureString.ToString(provisionValueS_);}
	
	public string GetSeriesName(){return SecureString.ToString(seriesName_);}
	public int GetSeriesNumber(){return seriesNumber_.Get();}
	
	//------------------------------------------------------
	// テスト機能
	public bool CheckTestProduct(){
		return testProduct_;
	}

	//------------------------------------------------------
	//付与判定
	public bool CheckProvision(bool force=false){
		// Forcing returns the stored granted flag. Without it, a game-only item counts as granted
		// only while a game is in play.
		if(force){return provision_;}
		BillingManager billing=BillingManager.GetInstance();
		if(Check(FLAG_GAMEONLY) && !billing.CheckPlayingGame()){
			return false;
		}
		return provision_;
	}
	
	public void SetProvision(bool provision){
		provision_=provision;
	}
	
	public Purchase GetPurchase(){
		return purchase_;
	}
	public void SetPurchase(Purchase purchase){
		purchase_=purchase;
	}

	//------------------------------------------------------
	//フラグ操作
	public bool Check(int bit){return(flag_.Get()&bit)!=0;}
	public void On(int bit){flag_=new SecureInt(flag_.Get()|bit);}
	public void Off(int bit){flag_=new SecureInt(flag_.Get()&~bit);}
	

	//------------------------------------------------------
	// serialize 
	//------------------------------------------------------
	public virtual void Serialize(OutputStream os){
		// Both values are written as single bytes, so flag bits above 0xFF, such as
		// FLAG_OTHER_PLATFORM, are not kept; Deserialize reads back only the new-item bit.
		StreamUtil.WriteByte(os,(byte)state_.Get());
		StreamUtil.WriteByte(os,(byte)flag_.Get());
		StreamUtil.WriteBoolean(os,provision_);
		StreamUtil.WriteBoolean(os,consuming_);
	}

	//------------------------------------------------------
	public virtual void Deserialize (InputStream stream){
		// Fields are read in the order Serialize wrote them.
		state_ = new SecureInt((int) StreamUtil.ReadByte(stream));
		int old=StreamUtil.ReadByte(stream);
		provision_=StreamUtil.ReadBoolean(stream);
		consuming_=StreamUtil.ReadBoolean(stream);
		
		//新着フラグのみ保存値を反映
		flag_=new SecureInt(BitUtil.Off(flag_.Get(),FLAG_NEW)|(old&FLAG_NEW));
	}

	//==============================================================
	// Factory
	//==============================================================
	//------------------------------------------------------
	static public string GetPlatformProductID(string productID){
		return productID;
	}

}
}

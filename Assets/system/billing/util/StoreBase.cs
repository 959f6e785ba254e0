using System.Collections.Generic;
using java.io;

using bririlin.unity.native;
using bririlin.unity.system;
using bririlin.unity.system.payment;
using bririlin.unity.util;
using system.billing.ui;

namespace system.billing.util {
//====================================================================
// ストア(端末のアプリストア)との接続
// 商品詳細・所有情報の取得、購入フロー、消費、復元、
// 通貨サーバへ未登録の支払い(payment商品)の管理
//====================================================================
public abstract class StoreBase {
	private string paymentProduct_="payment";//課金製品の分類に使われる文字列
	private string[] subscription_=new string[0];//サブスクリプション製品
	private bool initialized_=false;
	private int restoreRequest_=0;//1:復元要求あり
	private List<Purchase> payments_=new List<Purchase>();//通貨サーバへ未登録の支払い
	private object lock_=new object();

	//==============================================================
	//・初期化
	//==============================================================
	public virtual void Init(string[][] data,string paymentProduct,params string[] subscription){
		paymentProduct_=paymentProduct!=null?paymentProduct:"payment";
		subscription_=subscription!=null?subscription:new string[0];
		initialized_=StorePlugin.IsBillingSupported();
	}

	public abstract BillingItem[] GetItems();

	public bool IsInitialized(){return initialized_;}

	//ストアの接続待ち(接続は同期で終わる)
	public void WaitForInitialized(){}

	//==============================================================
	//・商品
	//==============================================================
	public bool IsPaymentProduct(string productId){
		if(productId==null){return false;}
		return productId.Equals(paymentProduct_) || productId.StartsWith(paymentProduct_+"_");
	}

	public bool IsPaymentProduct(SecureString productId){
		return IsPaymentProduct(SecureString.ToString(productId));
	}

	//------------------------------------------------------
	//所有情報・商品詳細の取得
	public Inventory QueryInventory(bool querySkuDetails,List<string> skus,bool queryPurchases){
		if(!initialized_){throw new System.IO.IOException(Language.LT("ストアに接続できません。"));}
		Inventory iv=new Inventory();
		if(queryPurchases){
			string[][] owned=StorePlugin.GetPurchases();
			for(int ii=0;ii<owned.Length;ii++){
				iv.AddPurchase(new Purchase(owned[ii][0],owned[ii][1],owned[ii][2]));
			}
		}
		if(querySkuDetails && skus!=null){
			for(int ii=0;ii<skus.Count;ii++){
				string[] d=StorePlugin.GetSkuDetails(skus[ii]);
				if(d!=null){iv.AddSkuDetails(new SkuDetails(d[0],d[1],d[2],d[3],d[4]));}
			}
		}
		return iv;
	}

	//==============================================================
	//・購入
	//==============================================================
	//購入フロー: 支払われなかった(キャンセル)場合null
	public Purchase LaunchPurchaseFlow(string productId){
		if(!initialized_){return null;}
		string[] r=StorePlugin.LaunchPurchaseFlow(productId);
		if(r==null){return null;}
		Purchase p=new Purchase(r[0],r[1],r[2]);
		if(IsPaymentProduct(productId)){
			lock(lock_){payments_.Add(p);}//通貨サーバへ登録されるまで保持
		}
		return p;
	}

	//------------------------------------------------------
	//通貨サーバのメンテナンス確認(メンテナンス中・接続不可は例外)
	public void CheckPaymentMaintenance(){
		BririlinBase kb=BririlinBase.GetInstance();
		if(kb.GetPaymentMoney()<0){
			throw new System.IO.IOException(Language.LT("サーバーメンテナンス中です。"));
		}
	}

	//------------------------------------------------------
	//通貨サーバへの登録完了
	public Purchase CompletePayment(Purchase p){
		lock(lock_){
			for(int ii=payments_.Count-1;ii>=0;ii--){
				if(payments_[ii].GetOrderId()==p.GetOrderId()){payments_.RemoveAt(ii);}
			}
		}
		return p;
	}

	public bool HasIncompletePayments(){
		lock(lock_){return payments_.Count>0;}
	}

	//------------------------------------------------------
	//通貨サーバへ未登録の支払いを登録し直す
	public void ProcessIncompletePayments(){
		Purchase[] list;
		lock(lock_){list=payments_.ToArray();}
		BririlinBase kb=BririlinBase.GetInstance();
		BillingItem[] items=GetItems();
		for(int ii=0;ii<list.Length;ii++){
			Purchase p=list[ii];
			int amount=0;
			for(int jj=0;items!=null && jj<items.Length;jj++){
				if(items[jj]!=null && p.GetSku().Equals(items[jj].GetProductId())){amount=items[jj].GetProvisionValue();break;}
			}
			try{
				if(kb.AddPaymentMoney(p.GetSku(),p.GetOrderId(),p.GetToken(),amount,1,false)){
					CompletePayment(p);
				}
			}
			catch(IllegalPurchaseException){
				CompletePayment(p);//不正な購入は登録しない
			}
			catch(System.Exception){}
		}
	}

	//------------------------------------------------------
	//消費
	public bool ConsumeItem(Purchase p){
		if(p==null || p.GetToken()==null){return false;}
		return StorePlugin.Consume(p.GetToken());
	}

	//==============================================================
	//・復元
	//==============================================================
	public int GetRestoreRequest(){return restoreRequest_;}

	//購入履歴から復元: 見つかった購入の数
	public int Restore(){
		restoreRequest_=0;
		if(!initialized_){return 0;}
		return StorePlugin.RestoreTransactions();
	}

	//------------------------------------------------------
	//復元フロー(=> RestoreForm)
	public bool CallRestoreFlow(out string message){
		if(!initialized_){
			message=Language.LT("ストアに接続できません。");
			return false;
		}
		int num=Restore();
		try{
			BillingManager bm=this as BillingManager;
			if(bm!=null){bm.UpdateBillingItems(false);}
		}
		catch(System.Exception){
			message=Language.LT("購入履歴の復元に失敗しました。");
			return false;
		}
		message=num==0?Language.LT("復元する購入履歴がありません。"):Language.LT("購入履歴を復元しました。");
		return true;
	}

	//==============================================================
	//・保存
	//==============================================================
	public void Save(OutputStream os){
		StreamUtil.WriteByte(os,(byte)restoreRequest_);
		lock(lock_){
			StreamUtil.WriteShort(os,(short)payments_.Count);
			for(int ii=0;ii<payments_.Count;ii++){
				StreamUtil.WriteString(os,payments_[ii].GetSku());
				StreamUtil.WriteString(os,payments_[ii].GetOrderId());
				StreamUtil.WriteString(os,payments_[ii].GetToken());
			}
		}
	}

	public void Load(InputStream stream){
		restoreRequest_=StreamUtil.ReadByte(stream);
		lock(lock_){
			payments_.Clear();
			int num=StreamUtil.ReadShort(stream);
			for(int ii=0;ii<num;ii++){
				payments_.Add(new Purchase(StreamUtil.ReadString(stream),StreamUtil.ReadString(stream),StreamUtil.ReadString(stream)));
			}
		}
	}
}
}

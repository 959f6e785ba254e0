using java.io;

using bririlin.unity.util;

namespace system.billing.util {
//====================================================================
// 購入履歴 (購入・消費・付与の記録、regist_market_purchase.phpへ送る)
//====================================================================
public class PurchaseRecord {
	public const int STATE_PURCHASE=0;//購入
	public const int STATE_CONSUME=1;//消費
	public const int STATE_PROVISION=2;//付与

	public string productId_;
	public string orderId_;
	public int state_;
	public long[] timestamp_=new long[3];//状態ごとの時刻
	public bool send_;//未送信

	public PurchaseRecord():this("",""){}

	public PurchaseRecord(string productId,string orderId){
		productId_=productId;
		orderId_=orderId;
		state_=STATE_PURCHASE;
		send_=false;
	}

	//------------------------------------------------------
	//状態の変更
	public void ChangeState(int state,Purchase purchase){
		state_=state;
		timestamp_[state]=ClockTime.GetTime();
		send_=true;
	}

	//------------------------------------------------------
	public void Serialize(OutputStream os){
		StreamUtil.WriteString(os,productId_);
		StreamUtil.WriteString(os,orderId_);
		StreamUtil.WriteByte(os,(byte)state_);
		for(int ii=0;ii<timestamp_.Length;ii++){StreamUtil.WriteLong(os,timestamp_[ii]);}
		StreamUtil.WriteBoolean(os,send_);
	}

	//------------------------------------------------------
	public void Deserialize(InputStream stream){
		productId_=StreamUtil.ReadString(stream);
		orderId_=StreamUtil.ReadString(stream);
		state_=StreamUtil.ReadByte(stream);
		for(int ii=0;ii<timestamp_.Length;ii++){timestamp_[ii]=StreamUtil.ReadLong(stream);}
		send_=StreamUtil.ReadBoolean(stream);
	}
}
}

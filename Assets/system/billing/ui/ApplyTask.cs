/*
 * Describes one purchase or gift waiting to be applied. Init fills the secure name, product id and
 * provision fields either from a BillingItem or by parsing a gift string, which may be a
 * tab-separated talk line, an "@" script command or a "productId,name" pair. Serialize writes only
 * the item id, gift text, type and notice flag. Deserialize reads them back and reruns Init, so
 * every derived field is rebuilt. Equals and the Is methods classify tasks by whether they carry
 * an item, a gift or neither.
 */
using java.io;

using bririlin.unity.system;
using bririlin.unity.util;

namespace system.billing.ui {

//====================================================================
public class ApplyTask{
	public const int TYPE_PROVISION=0;
	public const int TYPE_CANCEL=1;
	
	public BillingItem item_=null;//適用された商品
	public SecureString gift_=null;//適用されたギフト
	public bool notice_=false;
	
	public bool lock_=false;
	
	public int type_;
	//適用された商品の情報
	public SecureString name_,productId_,provisionType_,provisionValueS_;
	public SecureInt provisionValueI_=new SecureInt();
	
	//トーク情報
	public int talkCharaId_=0;
	public SecureString talkText_=null;

	//==============================================================
	// 生成(=> BillingManager)
	//==============================================================
	public ApplyTask(){}

	//------------------------------------------------------
	public ApplyTask(BillingItem item,int type,bool notice){
		Init(item,"",type,notice);
	}
	
	//------------------------------------------------------
	public ApplyTask(string gift){
		Init(null,gift,0,true);
	}
	
	//------------------------------------------------------
	private void Init(BillingItem item,string gift,int type,bool notice){
		item_=item;
		// A null gift becomes empty, so IsGift is false and the gift branches below are skipped.
		gift_=new SecureString(gift!=null?gift:"");
		type_=type;
		notice_=notice;
		
		lock_=false;
		
		// Every derived field is reset first, so a task that is initialised again, as Deserialize
		// does, keeps nothing from before.
		name_=new SecureString("");productId_=new SecureString("");provisionType_=new SecureString("");provisionValueS_=new SecureString("");
		provisionValueI_=new SecureInt(0);
		
		if(item_!=null){
			name_=new SecureString(item_.GetName());
			productId_=new SecureString(item_.GetProductId());
			
			provisionType_=new SecureString(item_.GetProvisionType());
			provisionValueS_=new SecureString(item_.GetProvisionValueText());
			provisionValueI_=new SecureInt(item_.GetProvisionValue());
		}
		else if(gift_.Length()>0){
			//Talk [charaId] text
			if(gift_.IndexOf('\t')!=-1){
				// For example, "3\tHello" gives talkCharaId_ 3 and talkText_ "Hello"; only the
				// first two parts are read.
				string[] tmp=StringUtil.Split(gift_.ToString(),"\t");
				talkCharaId_=java.lang.JInteger.ParseInt(tmp[0]);
				talkText_=new SecureString(tmp[1]);
			}
			//@command
			else if(gift_.StartsWith("@")){}
			//pid,name
			else{
				string[] tmp=StringUtil.Split(gift_.ToString(),",");
				//required
				productId_=new SecureString(tmp[0]);
				//option
				if(1<tmp.Length){name_=new SecureString(tmp[1]);}
				
				//provision type&value
				tmp=StringUtil.Split(productId_.Get(),"_");
				// For example, gift "coin_100" gives provisionType_ "coin" and provisionValueS_
				// "100".
				if(0<tmp.Length){provisionType_=new SecureString(tmp[0]);}
				if(1<tmp.Length){provisionValueS_=new SecureString(tmp[1]);}
				
				//provision value parse
				try{
					// "on" and "off" map to 1 and 0, and any other text is parsed as an integer;
					// if parsing fails, provisionValueI_ keeps the 0 set earlier.
					if(provisionValueS_.Equals("on")){
						provisionValueI_=new SecureInt(1);
					}
					else if(provisionValueS_.Equals("off")){
						provisionValueI_=new SecureInt(0);
					}
					else{
						provisionValueI_=new SecureInt(java.lang.JInteger.ParseInt(provisionValueS_.Get()));
					}
				}
				catch(System.Exception){}
				
				//name is omitted, get name from item info
				if(name_.Length()==0){
					BillingManager billing=BillingManager.GetInstance();
					BillingItem[] items=billing.GetItems();
					
					BillingItem match=null;
					BillingItem matchEnhanced=null;
					BillingItem matchNameless=null;
					
					// Only items with the same provision type are considered, and within each
					// category the last item found wins. The name comes from an exact value match
					// first, then from an item where both values exceed 1, then from any item of
					// the same type.
					for(int ii=0;ii<items.Length;ii++){
						if(items[ii]==null){continue;}
						if(!items[ii].GetProvisionType().Equals(SecureString.ToString(provisionType_))){continue;}
						
						if(items[ii].GetProvisionValueText().Equals(SecureString.ToString(provisionValueS_))){
							match=items[ii];
						}
						else if(1<items[ii].GetProvisionValue() && 1<provisionValueI_.Get()){
							matchEnhanced=items[ii];
						}
						else{
							matchNameless=items[ii];
						}
					}
					
					if(match!=null){
						name_=new SecureString(match.GetName());//値まで一致する商品名
					}
					else if(matchEnhanced!=null){
						name_=new SecureString(matchEnhanced.GetName());//複数値の商品名
					}
					else if(matchNameless!=null){
						name_=new SecureString(matchNameless.GetName());//種別のみ一致する商品名
					}
				}
			}
		}
	}

	//------------------------------------------------------
	public void Serialize(OutputStream os){
		// -1 marks a gift. Deserialize reads this number back as an index into GetItems, so an
		// item's id_ must equal its position there.
		StreamUtil.WriteInt(os,item_!=null?item_.id_:(-1));
		StreamUtil.WriteString(os,gift_!=null?gift_.Get():"");
		StreamUtil.WriteByte(os,(byte)type_);
		StreamUtil.WriteBoolean(os,notice_);
	}
	
	//------------------------------------------------------
	public void Deserialize(InputStream stream){
		BillingManager billing=BillingManager.GetInstance();
		BillingItem[] items=billing.GetItems();
		
		item_=null;
		int tmpItemId=StreamUtil.ReadInt(stream);
		// An id outside the list, including -1, leaves item_ null.
		if(0<=tmpItemId && tmpItemId<items.Length){item_=items[tmpItemId];}
		
		gift_=new SecureString(StreamUtil.ReadString(stream));
		type_=StreamUtil.ReadByte(stream);
		notice_=StreamUtil.ReadBoolean(stream);
		
		Init(item_,SecureString.ToString(gift_),type_,notice_);
	}
	
	//==============================================================
	// 判定
	//==============================================================
	//------------------------------------------------------
	public bool Enable(){
		return IsItem() || IsGift();
	}
	
	//------------------------------------------------------
	public bool IsItem(){
		return !(item_==null);
	}
	
	//------------------------------------------------------
	public bool IsGift(){
		return gift_!=null && gift_.Length()>0;
	}

	//------------------------------------------------------
	public bool IsGiftScript(){
		return gift_!=null && gift_.Length()>0 && gift_.StartsWith("@");
	}

	//------------------------------------------------------
	public bool IsGameApply(){
		// Gifts always count as game-side; items count only when flagged FLAG_GAMEONLY.
		return IsGift() || (IsItem() && item_.Check(BillingItem.FLAG_GAMEONLY));
	}
	
	//------------------------------------------------------
	//・同一性判定
	public bool Equals(ApplyTask obj){
		// Items compare by reference and type, and gifts by text. Two tasks carrying neither are
		// equal, and any other mix is unequal.
		if(IsItem() && obj.IsItem()){
			return item_==obj.item_ && type_==obj.type_;
		}
		else if(IsGift() && obj.IsGift()){
			return gift_.Equals(obj.gift_);
		}
		else if(!IsGift() && !IsItem() && !obj.IsGift() && !obj.IsItem()){
			return true;
		}
		return false;
	}
}

//====================================================================
}

/*
 * Lazily creates the billing singleton as a MyBilling in the inherited instance_ field and returns
 * it cast to MyBilling.
 */
using bririlin.unity.util;
using system.billing.ui;

namespace system.billing {
public class MyBilling : BillingManager{
	//==============================================================
	//: インスタンス管理
	//==============================================================
	public new static MyBilling GetInstance() {
		if (instance_ == null) {
			instance_ = new MyBilling();
		}
		return (MyBilling)instance_;
	}
}
}

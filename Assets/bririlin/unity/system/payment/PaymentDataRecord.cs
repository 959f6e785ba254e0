/*
 * Holds one purchase record: product and order ids, purchase token, time, a sent flag, an amount
 * and an action code. Serialize and Deserialize write and read the fields in one fixed order
 * through StreamUtil, so the two must change together. GetTimeStamp turns the stored millisecond
 * time into calendar text.
 */
using bririlin.unity.native;
using bririlin.unity.ui;
using bririlin.unity.util;
using UnityEngine;
using System;
using java.lang;
using java.util;
using java.io;

namespace bririlin.unity.system.payment
{
	public class PaymentDataRecord : ISerializable {
		internal String productId_;
		internal String orderId_;
		internal String purchaseToken_;
		internal long timestamp_;
		internal bool send_;
		internal int amount_;
		internal int actCode_;

		/// <summary>
		/// Codes stored in actCode_; ACT_NONE is the one the no-argument constructor uses.
		/// </summary>
		public const int ACT_NONE = 0;
		public const int ACT_NORMAL_BUY = 1;
		public const int ACT_NORMAL_USE = 2;

		public PaymentDataRecord() : this("", "", 0, 0) {}

		/// <summary>
		/// A new record starts unsent, with timestamp -1, which GetTimeStamp treats as unset, and
		/// with a single-space token.
		/// </summary>
		public PaymentDataRecord(String productId, String orderId, int amount, int actCode) {
			this.productId_ = productId;
			this.orderId_ = orderId;
			this.amount_ = amount;
			this.actCode_ = actCode;
			this.send_ = false;
			this.purchaseToken_ = " ";
			this.timestamp_ = -1;
		}
		
		public override String ToString() {
			return GetProductId() + "[" + timestamp_ + "]\n" + GetOrderId();
		}

		public String GetProductId() {
			return productId_;
		}

		public String GetOrderId() {
			return orderId_;
		}

		public int GetAmount() {
			return amount_;
		}

		public int GetActionCode() {
			return actCode_;
		}

		public void SetTimeStamp(long time) {
			this.timestamp_ = time;
		}
		
		public void SetSendFlags(bool send) {
			this.send_ = send;
		}

		public void SetPurchaseToken(String token) {
			this.purchaseToken_ = token;
		}

		/// <summary>
		/// Returns "" when the time is 0 or less. The calendar month is 0-based, so 1 is added, and
		/// every part except the year is padded to two digits: month 3 and hour 9 become "03" and
		/// "09". When dayling is true, only year-month-day is returned.
		/// </summary>
		public String GetTimeStamp(bool dayling = false) {
			if (timestamp_ <= 0) {
				return "";
			}
			java.util.JCalendar calendar = java.util.JCalendar.GetInstance();
			calendar.SetTimeInMillis(timestamp_);
			String year = StringEx.ValueOf(calendar.Get(java.util.JCalendar.YEAR));
			String month = StringEx.ValueOf(calendar.Get(java.util.JCalendar.MONTH) + 1);
			String date = StringEx.ValueOf(calendar.Get(java.util.JCalendar.DATE));
			String hour = StringEx.ValueOf(calendar.Get(java.util.JCalendar.HOUR_OF_DAY));
			String minute = StringEx.ValueOf(calendar.Get(java.util.JCalendar.MINUTE));
			String second = StringEx.ValueOf(calendar.Get(java.util.JCalendar.SECOND));
			if (month.Length == 1) {
				month = "0" + month;
			}
			if (date.Length == 1) {
				date = "0" + date;
			}
			if (hour.Length == 1) {
				hour = "0" + hour;
			}
			if (minute.Length == 1) {
				minute = "0" + minute;
			}
			if (second.Length == 1) {
				second = "0" + second;
			}
			if (dayling) {
				return year + "-" + month + "-" + date;
			} else {
				return year + "-" + month + "-" + date + " " + hour + ":" + minute + ":" + second;
			}
		}
		
		/// <summary>
		/// The field order here is the read order in Deserialize; changing the order or a field's
		/// type breaks reading records saved earlier.
		/// </summary>
		public void Serialize(OutputStream stream) {
			StreamUtil.WriteString(stream, productId_);
			StreamUtil.WriteString(stream, orderId_);
			StreamUtil.WriteString(stream, purchaseToken_);
			StreamUtil.WriteLong(stream, timestamp_);
			StreamUtil.WriteBoolean(stream, send_);
			StreamUtil.WriteInt(stream, amount_);
			StreamUtil.WriteInt(stream, actCode_);
		}
		
		public void Deserialize(InputStream stream) {
			productId_ = StreamUtil.ReadString(stream);
			orderId_ = StreamUtil.ReadString(stream);
			purchaseToken_ = StreamUtil.ReadString(stream);
			timestamp_ = StreamUtil.ReadLong(stream);
			send_ = StreamUtil.ReadBoolean(stream);
			amount_ = StreamUtil.ReadInt(stream);
			actCode_ = StreamUtil.ReadInt(stream);
		}
	}
}

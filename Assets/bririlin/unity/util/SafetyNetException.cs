using java.lang;
using System;

namespace bririlin.unity.util
{
	/// <summary>
	/// Safety net exception.
	/// </summary> 
	public class SafetyNetException : BririlinException
	{		

		/// <summary>
		/// The type.
		/// </summary>
		private ErrorCode errorCode_;

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public ErrorCode Error
		{
			get;
			private set;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="errorCode"></param>
		/// <param name="message"></param>
		/// <param name="exception"></param>
		public SafetyNetException(ErrorCode errorCode, string message = "", System.Exception exception = null) : base(message, "", exception)
		{
			Error = errorCode;
			switch (errorCode)
			{
				// These seven codes ask the user to re-download from the store. Every other code,
				// including any new one, falls to the signal and device-clock message.
				case ErrorCode.ErrorCheckEnabledPackageNameUndefined:
				case ErrorCode.InvalidTimestamp:
				case ErrorCode.InvalidPackageName:
				case ErrorCode.InvalidApkCertificateDigest:
				case ErrorCode.InvalidApkDigest:
				case ErrorCode.InvalidCtsProfileMatchIsFalse:
				case ErrorCode.InvalidBasicIntegrityIsFalse:
					displayMessage_= "ストアから再ダウンロードをお願いします。";
					break;

				default:
					displayMessage_= "電波状況と端末時刻<br>を確認して下さい。";
					break;
			}

			// The numeric code is shown to the user. For example, InvalidApkDigest yields
			// "...<br>(210)<br>" followed by the message, so existing values should stay
			// unchanged.
			displayMessage_ = Language.LT(displayMessage_) + "<br>(" + (int)errorCode + ")<br>" + message;
		}

		/// <summary>
		/// Returns a string that describes the current exception.
		/// </summary>
		/// <returns>A string which describes the current exception.</returns>
		public override string ToString()
		{
			// When an inner exception exists, its text is reported instead of this wrapper's.
			if (InnerException != null)
			{
				return InnerException.ToString();
			}
			return base.ToString();
		}

		/// <summary>
		/// Error code.
		/// </summary>
		public enum ErrorCode : int
		{
			/// <summary>
			/// These numbers appear in user-facing messages through the cast in the constructor.
			/// </summary>
			Error = 100,
			ErrorCommunication = 101,
			ErrorCheckEnabledCommunication = 102,
			ErrorGooglePlayServicesCommunication = 103,
			ErrorGetNonceCommunication = 104,
			ErrorSafetyNetCommunication = 105,
			ErrorJwsValidationCommunication = 106,
			ErrorCheckEnabledPackageNameUndefined = 107,
			ActionNotSupported = 110,
			PostJwsNone = 120,
			AppliVersion = 130,
			PackageName = 140,
			PackageNameDefinition = 150,
			AppliVersionDefinition = 160,
			InvalidNonce = 170,
			InvalidTimestamp = 180,
			InvalidPackageName = 190,
			InvalidApkCertificateDigest = 200,
			InvalidApkDigest = 210,
			InvalidCtsProfileMatchIsFalse = 220,
			InvalidBasicIntegrityIsFalse = 230,
			PidDefinition = 240
		}
	}
}

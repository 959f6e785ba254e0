using java.io;
using java.lang;
namespace bririlin.unity.licensing {
	public class LicenseChecker {
		// STATE_xxx
		public const int STATE_CHECKING = 0;
		public const int STATE_RECEIVED = 1;
		
		// RESULT_xxx
		public const int RESULT_APPLICATION_ERROR = 0;
		public const int RESULT_ALLOW = 1;
		public const int RESULT_DONT_ALLOW = 2;
		public const int RESULT_LICENSING = 3;
		
		// RESPONSE_xxx
		public const int RESPONSE_LICENSED = 0;		// The application is licensed for the user.
		public const int RESPONSE_NOT_LICENSED = 1; // The application is not licensed for the user.
		public const int RESPONSE_LICENSED_OLD_KEY = 2; // The application is licensed but the user should update.
		public const int RESPONSE_ERROR_NOT_MARKET_MANAGED = 3;
		public const int RESPONSE_ERROR_SERVER_FAILURE = 4;
		public const int RESPONSE_ERROR_OVER_QUOTA = 5; // The transaction has exceeded its daily quota.
		public const int RESPONSE_ERROR_CONTACTING_SERVER = 0x101;
		public const int RESPONSE_ERROR_INVALID_PACKAGE_NAME = 0x102;
		public const int RESPONSE_ERROR_NON_MATCHING_UID = 0x103;
		
		// my vars
		private int mnState;
		private int mnResult;
		private int mnResponseCode;
		private string msErrorCode;
		private const string BASE64_PUBLIC_KEY = "YOUR_BASE64_PUBLIC_KEY";

		public LicenseChecker() {
			// A new checker reports CHECKING with DONT_ALLOW, so polling before DoCheck never sees
			// ALLOW.
			mnState = STATE_CHECKING;
			mnResult = RESULT_DONT_ALLOW;
		}

		public void DoCheck() {
			// Each call resets state and result first. A repeated check therefore reads CHECKING
			// and DONT_ALLOW until it completes.
			mnState = STATE_CHECKING;
			mnResult = RESULT_DONT_ALLOW;
			mnResponseCode = int.MaxValue;

			// 終わったばい
			JThread.Sleep(200);
			mnState = STATE_RECEIVED;
			
			mnResult = RESULT_ALLOW;
		}

		public int GetState() {
			return mnState;
		}

		public int GetResult() {
			return mnResult;
		}

		public string GetErrorCode() {
			return msErrorCode;
		}

		public int GetResponseCode() {
			return mnResponseCode;
		}

		public void OnDestroy() {
		}
	}

}

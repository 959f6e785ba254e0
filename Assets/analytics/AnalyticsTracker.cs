/*
 * Forwards page views to the library tracker, joining path segments with slashes and using the
 * fixed property ID unless another ID is given.
 */
namespace analytics {
	using bririlin.unity.analytics;
	
	public class AnalyticsTracker {
		private const string PROPERTY_ID = "UA-XXXXXXXX-2";
		
		public static void TrackPageView(bool packageName, params string[] p) {
			TrackPageViewId(packageName, PROPERTY_ID, p);
		}
		public static void TrackPageViewId(bool packageName, string id, params string[] p) {
			string path = string.Empty;
			// Segments {"menu","shop"} give "menu/shop", and an empty array gives an empty path.
			for (int n=0;n<p.Length;n++) {
				if (n != 0) path += "/";
				path += p[n];
			}
			bririlin.unity.analytics.AnalyticsTracker.TrackPageView(packageName, id, path);
		}
		public static void DispatchPageView() {
		}
	}
}

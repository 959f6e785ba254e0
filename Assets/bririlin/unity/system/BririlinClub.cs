/*
 * Holds the identifiers and help link for a companion app, plus a call that closes it. The two
 * class names are built by appending suffixes to the package name, and the help link is chosen
 * once, by device language, when the class initializes.
 */
using bririlin.common.cfg;
using bririlin.unity.native;
using bririlin.unity.ui;
using bririlin.unity.util;
using System;

namespace bririlin.unity.system
{
	public class BririlinClub
	{
		public static readonly SecureString PACKAGE_NAME = new SecureString("net.welmelia.android.kairoclub");
		public static readonly SecureString CLASS_NAME = new SecureString(PACKAGE_NAME.Get() + ".Main");
		public static readonly SecureString LOBI_CLASS_NAME = new SecureString(PACKAGE_NAME.Get() + ".LobiMain");

		public static readonly String SITE_URL =
				Language.Japanese()
						? "http://appguide.example/android/help/guide.html"
						: "http://appguide.example/android/help/guide_en.html";
		public const String APP_NAME = "カイロクラブ";

		/// <summary>
		/// Returns the plugin's result unchanged.
		/// </summary>
		public static bool FinishActivity() {
			return BririlinPlugin.CloseBririlinClub();
		}
	}
}

/*
 * Forwards app calls to static methods of two Java classes, held in fields that the static
 * constructor fills before any method runs. Init calls the Java side directly on the calling
 * thread, while every other method passes its call as a lambda to the current app's RunOnUiThread.
 */
using UnityEngine;
using bririlin.unity.ui;

namespace native
{
    public static class AppPlugin
    {
        public static void Init(int language, bool log, string licenseKey)
        {
            Config.CallStatic("init", language, log, licenseKey);
        }

        public static void Finish()
        {
            IApplication.GetCurrentApp().RunOnUiThread(() => Config.CallStatic("finish"), true);
        }


        public static void TrackPageView(bool packageName, string id, string url)
        {
            IApplication.GetCurrentApp().RunOnUiThread(() => Utility.CallStatic("trackPageView", packageName, id, url), true);
        }

        public static void DispatchPageView()
        {
            IApplication.GetCurrentApp().RunOnUiThread(() => Utility.CallStatic("dispatchPageView"), true);
        }


        public static int ShowPurchaseLog(string title, int num, string text, bool log)
        {
            // Wrapping the call as a UIMethod lets RunOnUiThread hand back the Java int result as
            // an object, which is then cast to int.
            return (int)IApplication.GetCurrentApp().RunOnUiThread(new IApplication.UIMethod(() => Utility.CallStatic<int>("showPurchaseLog", title, num, text, log)), true);
        }


        public static void LaunchMailer(string subject, string text)
        {
            IApplication.GetCurrentApp().RunOnUiThread(() => Utility.CallStatic("launchMailer", subject, text), true);
        }


        private static AndroidJavaClass Config, Utility;


        /// <summary>
        /// Runs once before any member is first used, so Config and Utility are set before any call
        /// reaches them.
        /// </summary>
        static AppPlugin()
        {
            Config = new AndroidJavaClass("plugin.Config");
            Utility = new AndroidJavaClass("plugin.Utility");
        }
    }
}

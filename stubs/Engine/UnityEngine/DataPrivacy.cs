// Stand-in for Unity Analytics (UnityEngine.Analytics.DataPrivacy): answers at once with a local privacy URL.
using System;

namespace UnityEngine.Analytics
{
    public static class DataPrivacy
    {
        public static void FetchOptOutStatus(Action<bool> optOutAction = null)
        {
            if (optOutAction != null) optOutAction(false);
        }

        public static void FetchPrivacyUrl(Action<string> success, Action<string> failure = null)
        {
            success("http://127.0.0.1/privacy");
        }
    }
}

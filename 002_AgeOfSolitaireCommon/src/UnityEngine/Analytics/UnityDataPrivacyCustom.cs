#if UNITY_EDITOR || UNITY_IOS || UNITY_ANDROID

using UnityEngine;

namespace UnityEngine.Analytics
{
    public class UnityDataPrivacyCustom : MonoBehaviour
    {
        private bool urlOpened = false;

        private void OnClickPrivacy(string param)
        {
            OpenDataPrivacyUrl();
        }

        private void OnFailure(string reason)
        {
            Debug.LogWarning(string.Format("Failed to get data privacy url: {0}", reason));
        }

        private void OpenUrl(string url)
        {
            Debug.Log(string.Format("Received data privacy URL: {0}", url));
            this.urlOpened = true;
            Application.OpenURL(url);
        }

        private void OpenDataPrivacyUrl()
        {
            DataPrivacy.FetchPrivacyUrl(this.OpenUrl, this.OnFailure);
        }

        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus && this.urlOpened)
            {
                this.urlOpened = false;
                DataPrivacy.FetchOptOutStatus(null);
            }
        }
    }
}

#endif

/*
 * Android interop helper: GetCountry returns the default Locale's country code by calling
 * java.util.Locale through JNI, so it works only on Android.
 */
using UnityEngine;

public class NativeManager : SingletonMonoBehaviour<NativeManager>
{
    private AndroidJavaObject mainActivity;

    public AndroidJavaObject MainActivity
    {
        get { return mainActivity; }
    }

    public string GetCountry()
    {
        AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
        AndroidJavaObject locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
        return locale.Call<string>("getCountry");
    }
}

// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass/AndroidJavaObject): answers the JNI calls the game makes.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string _className;

        public AndroidJavaObject(string className, params object[] args) { _className = className; }

        // java.util.Locale.getCountry: the country comes from AOS_COUNTRY (default "US").
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getCountry")
                return (T)(object)(Environment.GetEnvironmentVariable("AOS_COUNTRY") ?? "US");
            return default(T);
        }

        // java.util.Locale.getDefault gives a Locale object.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "getDefault")
                return (T)(object)new AndroidJavaObject(_className);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): no network; every request ends at once with an error.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { error = "stand-in: no network for " + url; }

        public override bool keepWaiting { get { return false; } }

        public string error { get; private set; }

        public Texture2D texture { get { return new Texture2D(1, 1, TextureFormat.RGBA32, false); } }
    }

    public class WWWForm
    {
        public void AddField(string fieldName, int i) { }
    }
}

// Stand-in for the Unity engine: the namespaces UnityEngine.UI and UnityEngine.Networking, only named in `using`.
namespace UnityEngine.UI
{
    internal static class Empty { }
}

namespace UnityEngine.Networking
{
    internal static class Empty { }
}

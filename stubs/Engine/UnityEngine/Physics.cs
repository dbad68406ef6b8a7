// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider): no physics; triggers are messages tests send.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }
}

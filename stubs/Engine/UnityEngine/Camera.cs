// Stand-in for the Unity engine (UnityEngine.Camera): no rendering; an orthographic camera for point conversions.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Half the view height in world units, as NGUI's UI camera uses.
        private const float Size = 1f;

        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * Size * aspect, c.y + (p.y - 0.5f) * 2f * Size, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((p.x - c.x) / (2f * Size * aspect) + 0.5f, (p.y - c.y) / (2f * Size) + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
    }
}

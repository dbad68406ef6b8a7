// Stand-in for NGUI (UIRect, UIWidget, UISprite, UILabel, UITexture, UIFont): nothing is drawn; widgets keep what is set.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public Transform cachedTransform { get { return transform; } }

    public void ResetAnchors() { }
}

public class UIWidget : UIRect
{
    private Color _color = new Color(1f, 1f, 1f, 1f);

    public Color color { get { return _color; } set { _color = value; } }

    // The colour's alpha, clamped to 0..1.
    public float alpha
    {
        get { return _color.a; }
        set { _color.a = value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    public int depth { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;

    public void MakePixelPerfect() { }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
    private Material _material;

    public Texture mainTexture { get; set; }

    public Material material { get { return _material ?? (_material = new Material()); } }
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    private UIFont _font;

    public string text { get; set; } = "";

    // A label without a font gets a blank one on a child named "bitmapFont".
    public UIFont bitmapFont
    {
        get
        {
            if (_font == null) _font = Placeholder.Create("bitmapFont", transform).AddComponent<UIFont>();
            return _font;
        }
        set { _font = value; }
    }
}

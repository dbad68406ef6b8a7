// Stand-in for NGUI (UIPanel, UIRoot, UIScrollView, UICenterOnChild, SpringPanel, UIProgressBar, UISlider): state only.
using UnityEngine;

public class UIPanel : UIRect
{
    public Vector4 baseClipRegion { get; set; }
    public int depth { get; set; }

    /// <summary>
    /// Empty in this stub; NGUI's UIPanel.Refresh rebuilds the panel's draw calls.
    /// </summary>
    public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 720;
    public int manualHeight = 1280;
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
}

public static class SpringPanel
{
    public delegate void OnFinished();
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public SpringPanel.OnFinished onFinished;
}

public class UIProgressBar : MonoBehaviour
{
    public float value { get; set; }
}

public class UISlider : UIProgressBar
{
}

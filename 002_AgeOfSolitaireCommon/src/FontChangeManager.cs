/// <summary>
/// Keeps a scene-wide array of FontChange components and, on Refresh, calls Refresh on each one in
/// array order; the array must be assigned and hold no null entries.
/// </summary>
public class FontChangeManager : SingletonMonoBehaviour<FontChangeManager>
{
    public FontChange[] _fontChangeObjects;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Refresh()
    {
        for (int cnt = 0; cnt < _fontChangeObjects.Length; ++cnt)
        {
            _fontChangeObjects[cnt].Refresh();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

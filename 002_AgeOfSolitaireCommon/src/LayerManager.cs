/*
 * Singleton that looks up five layer indices by name once in Awake, so other code can read them as
 * properties without repeated lookups.
 */
using UnityEngine;

public class LayerManager : SingletonMonoBehaviour<LayerManager>
{
    public int _uiLayer { get; private set; }
    public int _systemUiLayer { get; private set; }
    public int _arrowLayer { get; private set; }
    public int _fruitLayer { get; private set; }
    public int _backgroundLayer { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        // LayerMask.NameToLayer returns -1 when no layer has the given name.
        _uiLayer = LayerMask.NameToLayer("UI");
        _systemUiLayer = LayerMask.NameToLayer("SystemUI");
        _arrowLayer = LayerMask.NameToLayer("Arrow");
        _fruitLayer = LayerMask.NameToLayer("Fruit");
        _backgroundLayer = LayerMask.NameToLayer("Background");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

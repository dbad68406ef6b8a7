/*
 * A singleton popup. OpenPopup, its only public method, brings the double-point and event
 * indicators in line with GameManager, opens UIDaily and returns false. The GetInfomation
 * coroutine shows a notice image, read from a PNG cached under temporaryCachePath by the last
 * segment of the URL or else downloaded and then cached, waits until CloseFunc or ClosePopup sets
 * _isClose, then hides the popup and opens UIDaily. ClosePopup and ClickLink take one string, the
 * form UIButtonClick's SendMessage passes.
 */
using UnityEngine;
using System.Collections;

public class UINotice : SingletonMonoBehaviour<UINotice>
{
    private const string _noticeTime = "NOTICE_TIME";

    public GameObject _popup = null;
    public UITexture _texture = null;
    public UIButtonClick _click = null;
    public GameObject _closeButton = null;

    /// <summary>
    /// Set by CloseFunc or ClosePopup; GetInfomation waits on it before hiding the popup.
    /// </summary>
    private bool _isClose = false;
    private bool _isLoadComplete = false;
    private int[] _popupIndex = null;

    protected override void Awake()
    {
        base.Awake();
        // Hidden until an image has loaded; both load paths turn it on.
        _closeButton.SetActive(false);
    }

    public bool OpenPopup()
    {
        // Each branch gives the UI icon and the StageManager check the same flag, keeping the two
        // in step.
        if (SingletonMonoBehaviour<GameManager>.Instance.IsDoublePoint() == true)
        {
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchDoublePoint(true);
            SingletonMonoBehaviour<StageManager>.Instance.SetDoublePointTimeCheck(true);
        }
        else
        {
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchDoublePoint(false);
            SingletonMonoBehaviour<StageManager>.Instance.SetDoublePointTimeCheck(false);
        }

        if (SingletonMonoBehaviour<GameManager>.Instance.IsEventTime() == true)
        {
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventIcon(true);
            SingletonMonoBehaviour<StageManager>.Instance.SetEventTimeCheck(true);
        }
        else
        {
            SingletonMonoBehaviour<IngameUIController>.Instance.SwitchEventIcon(false);
            SingletonMonoBehaviour<StageManager>.Instance.SetEventTimeCheck(false);
        }
        SingletonMonoBehaviour<UIDaily>.Instance.Open();

        return false;
    }

    private IEnumerator GetInfomation()
    {
        // Village particles stay off while the notice is up and are turned back on at the end.
        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(false);

        SingletonMonoBehaviour<GameManager>.Instance.OnLoading();
        // Waits for GameManager to report that loading has started, then for the asset cache to be
        // ready.
        while (GameManager._isOnLoading == false)
        {
            yield return null;
        }
        while (Caching.ready == false)
        {
            yield return null;
        }
        // The close callback is registered and the flag reset before loading, so a close during
        // loading is not lost.
        SingletonMonoBehaviour<MessagePopupManager>.Instance.AddCloseFunc(CloseFunc);
        _isClose = false;

        string url = SingletonMonoBehaviour<FireBaseDatabaseManager>.Instance._cookingTowerUrl;
        // The file name is the last '/' segment: a URL ending in "/img/notice.png" gives
        // "notice.png", which keys the cached copy.
        var hashFileName = url.Split('/');
        var fileName = hashFileName[hashFileName.Length - 1];

        bool _isLocalLoad = false;
        var localUrl = string.Format("{0}/{1}", Application.temporaryCachePath, fileName);
        if (System.IO.File.Exists(localUrl))
        {
            // LoadImage resizes this 1×1 texture to the decoded image; if decoding fails, the
            // download path below runs instead.
            Texture2D localTex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            byte[] binaryImageData = System.IO.File.ReadAllBytes(localUrl);
            if (localTex.LoadImage(binaryImageData) == true)
            {
                _texture.mainTexture = localTex;
                _closeButton.SetActive(true);
                _isLocalLoad = true;
                _click._param = "http://links.example/XDnxTb";
            }
        }

        if (_isLocalLoad == false)
        {
            // The yield waits until the download finishes or fails.
            WWW www = new WWW(url);
            yield return www;
            _click._param = "http://links.example/XDnxTb";
            if (www.error == null)
            {
                // Copies the pixels into a new RGBA32 texture, which is then encoded to PNG and
                // written to the cache, so a later run takes the local path.
                Texture2D remoteTex = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGBA32, false);
                remoteTex.SetPixels(0, 0, www.texture.width, www.texture.height, www.texture.GetPixels());
                remoteTex.Apply();
                _texture.mainTexture = remoteTex;
                _closeButton.SetActive(true);

                byte[] bytes = remoteTex.EncodeToPNG();
                System.IO.File.WriteAllBytes(string.Format("{0}/{1}", Application.temporaryCachePath, fileName), bytes);                    
            }
            else
            {
                // On a download error, _isClose is set, so the coroutine moves on without showing
                // an image.
                ClosePopup(string.Empty);
            }
        }        
        
        yield return null;

        // Loading is switched off only after one more frame, whichever path ran.
        SingletonMonoBehaviour<GameManager>.Instance.OffLoading();

        while (_isClose == false)
        {
            yield return null;
        }

        _popup.SetActive(false);

        SingletonMonoBehaviour<UIVillage>.Instance.SwitchParticleEffectAllAge(true);
        SingletonMonoBehaviour<UIDaily>.Instance.Open();
    }
    private void CloseFunc(bool value)
    {
        _isClose = true;
    }
    /// <summary>
    /// Removes the callback registered with MessagePopupManager before marking the popup closed.
    /// </summary>
    private void ClosePopup(string param)
    {
        SingletonMonoBehaviour<MessagePopupManager>.Instance.DeleteCloseFunc();
        _isClose = true;
    }

    private void ClickLink(string param)
    {
        // An empty or null link is ignored rather than opened.
        if (string.IsNullOrEmpty(param) == true)
        {
            return;
        }
        Application.OpenURL(param);
    }

    protected override void OnDestroy()
    {

        base.OnDestroy();
    }
}

/*
 * Sends analytics events to Firebase. Init runs once per instance: it enables collection, sets the
 * sign-up method property and logs the login event. The other methods forward to
 * FirebaseAnalytics.LogEvent or SetUserId, using fixed event names or names the caller supplies,
 * and SetPurchaseLog builds a four-entry parameter array. The readonly string fields give callers
 * shared event and parameter names to pass to SendLog.
 */
using Firebase.Analytics;

/// <summary>
/// 구글 FireBase에 Analytics를 활용한 분석 데이터 보내는 매니저
/// </summary>
public class FireBaseAnalyticsManager : SingletonMonoBehaviour<FireBaseAnalyticsManager> {
    #region Constant Variables
    /// <summary>
    /// Custom parameter names; inside this class only _parameterInappItem is used, by
    /// SetPurchaseLog.
    /// </summary>
    public readonly string _parameterInappItem = "inapp_item";
    public readonly string _parameterLoginKind = "login_kind";
    public readonly string _parameterScreenKind = "screen_kind";
    public readonly string _parameterButtonKind = "button_kind";
    public readonly string _parameterTierUp = "tier_up";
    public readonly string _parameterWave = "wave";

    /// <summary>
    /// Custom event names; SendScreenLog uses _eventScreen, and callers pass the others to SendLog.
    /// </summary>
    public readonly string _eventScreen = "screen";
    public readonly string _eventButton = "button_click";
    public readonly string _eventAdCoin = "ad_coin";
    public readonly string _eventAdMeat = "ad_meat";
    public readonly string _eventFreeCoin = "free_coin";
    public readonly string _eventWaveClear = "wave_clear";
    public readonly string _eventContinueGameAd = "game_continueAd";
    public readonly string _eventContinueGameMeat = "game_continueMeat";
    public readonly string _eventInstantItem = "instant_item";
    #endregion
    #region Private Variables   
    private bool _isInit;
    #endregion

    protected override void Awake() {
        base.Awake();
    }
    /// <summary>
    /// 최초에는 로그인을 보낸다
    /// </summary>
    public void Init() {
        // Later calls return early, so the login event is logged once per instance.
        if(_isInit) {
            return;
        }
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        // The sign-up method is always set to "Google", whatever login the player used.
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);    

        _isInit = true;
    }

    /// <summary>
    /// SignUpLog 보내기
    /// </summary>
    public void SendSignUpLog(string item, string value) {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSignUp, item, value);       
    }
    /// <summary>
    /// screenLog 보내기
    /// </summary>
    public void SendScreenLog(string item,  string value) {
        FirebaseAnalytics.LogEvent(_eventScreen, item, value);        
    }
    /// <summary>
    /// 이벤트 로그 보내기
    /// </summary>
    public void SendLog(string eventName, Parameter[] param) {
        FirebaseAnalytics.LogEvent(eventName, param);        
    }
    /// <summary>
    /// 구매 로그 보내기
    /// </summary>
    public void SetPurchaseLog(string itemId, double value, string currency, string transactionId) {        
        // The item id uses the custom inapp_item name, and the value is a double in the given
        // currency.
        Parameter[] purchaseParameters = {        
            new Parameter(_parameterInappItem, itemId),
            new Parameter(FirebaseAnalytics.ParameterTransactionId, transactionId),  
            new Parameter(FirebaseAnalytics.ParameterCurrency, currency),   
            new Parameter(FirebaseAnalytics.ParameterValue, value)         
        };     
        // The payment is recorded under the standard add-payment-info event name.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddPaymentInfo, purchaseParameters);        
    }
    /// <summary>
    /// 유저아이디 등록
    /// </summary>
    public void SetUserId(string id) {
        // Firebase attaches this id to the events it logs afterwards.
        FirebaseAnalytics.SetUserId(id);        
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}

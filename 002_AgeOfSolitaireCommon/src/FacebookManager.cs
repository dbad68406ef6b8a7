/*
 * Wraps the Facebook Unity SDK for login, profile lookup, score posting and logout. Start
 * initializes the SDK, and the init callback activates the app and restores the user id when a
 * session already exists. Login and GetUserProfile keep the caller's callback in a field, invoke
 * it once when the SDK answers and then clear it, so a second call before the answer replaces the
 * pending callback. Results are stored in the public id, name and token properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Facebook.Unity;
using UnityEngine;

public class FacebookManager : SingletonMonoBehaviour<FacebookManager> {
    #region [Private Variables]
    /// <summary>
    /// Reused for every Graph path and emptied with Length = 0 before each use.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();

    /// <summary>
    /// Pending Login callback; cleared after it fires so it runs once per answer.
    /// </summary>
    private Action<bool> _resultAction;
    private Action<bool> _getProfileResultAction;

    /// <summary>
    /// Read live from the SDK on each access, never cached.
    /// </summary>
    public bool _isFacebookLogedIn {
        get {
            return FB.IsLoggedIn;
        }
    } 
    public string _userId {
        get;
        private set;
    }
    public string _userName {
        get;
        private set;
    } 
    public string _accessToken {
        get;
        private set;
    }
    #endregion
    
    protected override void Awake() {
        base.Awake();
    }
    private void Start() {
        FB.Init(OnInitComplete, OnHideUnity);       
    }
    private void OnInitComplete() {
        FB.ActivateApp();
        // Only an existing session, such as one kept from an earlier run, is restored here.
        if(_isFacebookLogedIn) {
            RestoreUserId();
        }        
    }
    
    public void RestoreUserId() {
        // The token is null when there is no session, and then _userId keeps its old value.
        if(AccessToken.CurrentAccessToken != null) {
            _userId = AccessToken.CurrentAccessToken.UserId;
            Debug.Log("restoreUserId = " + _userId);
        }         
    }
    private void OnHideUnity(bool isGameShown) {
        
    }
    
    public void Login(Action<bool> resultAction) {
        // The loading state is shown before either branch and is not hidden in this class.
        GameManager.Instance.OnLoading();

        _resultAction = resultAction;        
        // An existing session reports success at once without asking the SDK.
        if(FB.IsLoggedIn) {
            if(_resultAction != null) {
                _resultAction(true);                
                _resultAction = null;
            }
        }else { 
            _sb.Length = 0;
            _sb.Append("Login");
            // Asks for public_profile and email; the SDK answers in AuthCallBack.
            FB.LogInWithReadPermissions(new List<string>() {
                {
                    "public_profile"
                }, {
                    "email"
                }
            }, AuthCallBack);
        }
    }
    private void AuthCallBack(IResult result) {           
        if(FB.IsLoggedIn) {
            // The id comes from the login result dictionary, not from a Graph call.
            _userId = result.ResultDictionary["user_id"].ToString();  

            if(_resultAction != null) {
                _resultAction(true);                
                _resultAction = null;
            }
        }else {            
            if(_resultAction != null) {
                _resultAction(false);                
                _resultAction = null;
            }
        }        
        if(result.Error != null) {
            if(_resultAction != null) {
                _resultAction(false);                
                _resultAction = null;
            }
        }       
    }
    public void GetUserProfile(Action<bool> action) {
        // Replaces any callback still waiting from an earlier call.
        _getProfileResultAction = action;

        _sb.Length = 0;
        _sb.Append("/me?fields=id,name");

        FB.API(_sb.ToString(), HttpMethod.GET, CallBackUserProfile);        
    }
    private void CallBackUserProfile(IGraphResult result) {        
        // On error, report false and return before reading the result dictionary.
        if(result.Error != null) {
            if(_getProfileResultAction != null) {
                _getProfileResultAction(false);                
                _getProfileResultAction = null;
            }
            return;
        }
        
        _userId = result.ResultDictionary["id"].ToString();
        _userName = result.ResultDictionary["name"].ToString();
        // The current token string is stored together with the profile fields.
        _accessToken = AccessToken.CurrentAccessToken.TokenString;
        
        if(_getProfileResultAction != null) {
            _getProfileResultAction(true);                
            _getProfileResultAction = null;
        }
    }
    /// <summary>
    /// 스코어 등록
    /// </summary>
    public void SetFacebookScore(int bestWinningStreak) {
        _sb.Length = 0;
        _sb.Append("/me/scores");

        WWWForm form = new WWWForm();
        // The streak is sent as the form field named score in the POST body.
        form.AddField("score", bestWinningStreak);

        FB.API(_sb.ToString(), HttpMethod.POST, (IGraphResult result) => {
            if(result.Error != null) {
                Debug.LogError("SetFacebookScore Error = " + result.Error);
            }
        }, form);
    }
    /// <summary>
    /// 페북 로그아웃
    /// </summary>
    public void LogOut() {
        FB.LogOut();

        // Records the logged-out state in play data, then saves play info with a null argument.
        GameManager.Instance._playData.SetPreStatFacebookLogin(false);
        GameManager.Instance.SavePlayInfo(null);
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }
}

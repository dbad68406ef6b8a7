/*
 * Shows one pooled building's progress as a fill bar and a truncated percent label. SetBuilding
 * attaches it to a parent and resets it, and SetPercent stores the value. PlayAni plays the pop-up
 * clip, or, when told it is the last call and progress has reached 1.0, swaps the label for a
 * check, marks the building complete and loops. Only a completed building reacts to ClickComplete,
 * and ObjectOff returns it to the BUILDING pool.
 */
using UnityEngine;
using AgeOfSolitaireCommon;

public class CBuilding : CObject{
	private static string[]	_aniName = new string[]{
		"popupGo","popupGoLoop"
	};

	/// <summary>
	/// Index 0 is full size and index 1 is the reduced size chosen by SetScale(false).
	/// </summary>
	private Vector3[] _scale =  new Vector3[]{
		new Vector3( 1.0f, 1.0f, 1.0f ) , new Vector3( 0.7f, 0.7f, 0.7f ) 
	};
	
	private UILabel		_percent;
	private UISprite	_check;
	private UISprite	_fillSpr;
	private Animation	_ani;

	private bool		_isComplete;
	private float		_percentValue;

	public Vector3	_flyingPointTr {
		get{ return _percent.transform.position; }
	}

	public override void Awake(){
		base.Awake();

		_percent = _transform.Find(string.Format( "PercentBg/ForwardBg/Label" )).GetComponent< UILabel >();
		_check = _transform.Find(string.Format( "PercentBg/ForwardBg/Check" )).GetComponent< UISprite >();
		_fillSpr = _transform.Find(string.Format( "PercentBg/Slide" )).GetComponent< UISprite >();

		_ani = _transform.GetComponent< Animation >();
	}

	public void SetScale( bool isBig ){
		if( isBig ){
			_transform.localScale = _scale[0];
		}
		else{
			_transform.localScale = _scale[1];
		} 
	}

	public void SetScale( Vector3 scale ){
		_transform.localScale = scale;
	}

	public void PlayAni( bool isLast ){

		if( _ani.isPlaying ){
			_ani.Stop();
		}

		// Completion needs both the last-call flag and a stored value of at least 1.0; otherwise
		// the normal pop-up clip plays.
		if( (isLast) && (_percentValue >= 1.0f) ){
			_percent.enabled 	= false;
			_check.enabled 		= true;
			_isComplete			= true;
			_ani.Play( _aniName[1] ); 
		}
		else{
			_ani.Play( _aniName[0] );	
		}
	}

	//건물을 생성
	public override void SetBuilding( Transform parent, float percent ){
		if( _ani.isPlaying ){
			_ani.Stop();
		}

		_transform.parent 								= parent;
		_transform.localScale 				= Vector3.one;
		_transform.localPosition 			= Vector3.zero;
		
		_percent.enabled								= true;
		_check.enabled									= false;
		_isComplete										= false;
		SetPercent( percent );
		
		ObjectOn();	
	}

	public void EnableObject( bool value ){
		_gameobject.SetActive( value );	
	}

	public void SetPercent( float percent ){

		_percentValue		= percent;
		_fillSpr.fillAmount  = _percentValue;
		// Truncates rather than rounds: 0.999 becomes 99.9 and then 99, shown as "99%"; only 1.0
		// or more shows "100%" or higher.
		double percentage = System.Math.Truncate(percent * 100.0f );
		_percent.text = string.Format( "{0}%", percentage);
	}

	private void ClickComplete( string param ){
		if( !_isComplete ){
			return;
		}

		ObjectPool.Instance.GetObject( POOL_NAME.TOUCHBOOM ).SetEffectPosition( _transform.position );

		IngameUIController.Instance.SetBuildCompleteClick();
	}

	public override void ObjectOn(){
		_gameobject.SetActive( true );
	}

	public override void ObjectOff(){
		ObjectPool.Instance.ReturnObject( POOL_NAME.BUILDING, this );
	}
}

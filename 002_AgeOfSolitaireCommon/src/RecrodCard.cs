/*
 * Animates a card flipping about its Y axis. RotStart stops any running flip, starts a coroutine
 * that lerps the child "Card" transform from one face to the other, and plays the attached
 * Animation. Halfway through, the coroutine swaps the back sprite's depth and turns both sprites
 * 180 degrees. RotStop cancels the flip and the animation, then Init restores the face-up pose.
 * Start must run before Init, because Start caches the transforms that Init uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RecrodCard : MonoBehaviour {

	//------------------------------------------------------------------------------
	// attribute
	//------------------------------------------------------------------------------
	public UISprite _front;
	public UISprite _back;
	public UISprite _shadow;
	public Animation _ani;

	//------------------------------------------------------------------------------
	// variable
	//------------------------------------------------------------------------------
	private Transform _transform;
	private Transform _aniTransform;
	private bool _isRotate =  false;
	/// <summary>
	/// True while the card rests at 0 degrees. Each completed flip toggles it, so the next flip
	/// runs the other way.
	/// </summary>
	private bool isForward = true;

	private Quaternion _currentQuaternion;
	private Quaternion _descQuaternion;
	private static Vector3 _forwardRot = new Vector3(0.0f, 0.0f, 0.0f);
	private static Vector3 _backRot = new Vector3(0.0f, 180.0f, 0.0f);
	private static Vector3 _midRot = new Vector3(0.0f, 90.0f, 0.0f);
	private static Quaternion _forwardQuaternion 	= Quaternion.Euler(_forwardRot);
	private static Quaternion _backwardQuaternion 	= Quaternion.Euler(_backRot);	
	private static Quaternion _midQuaternion		= Quaternion.Euler(_midRot);
	private static Vector3 _bigScale = new Vector3(1.7f, 1.7f, 1.7f);
	private static Vector3 _normalScale = new Vector3(1.0f, 1.0f, 1.0f);
	private static Vector3 _smallSize = new Vector3(0.9f, 0.9f, 0.9f);

	/// <summary>
	/// Holds the running flip so it can be stopped. Rotate clears it itself when it finishes.
	/// </summary>
	private IEnumerator _rotProc;

	//------------------------------------------------------------------------------
	// function
	//------------------------------------------------------------------------------
	void Start()
	{
		_transform = transform;
		_aniTransform = _transform.Find("Card");
	}

	//------------------------------------------------------------------------------
	public void Init()
	{
		// Stops any flip first, or the coroutine would keep writing rotation after the reset.
		if (_rotProc != null)
		{
			StopCoroutine(_rotProc);
			_rotProc = null;
		}

		isForward = true;
		_aniTransform.localRotation = _forwardQuaternion;
		_back.depth = 101;
		_front.transform.localRotation = _forwardQuaternion;
		_back.transform.localRotation = _forwardQuaternion;
		_aniTransform.localPosition = Vector3.zero;
	}

	//------------------------------------------------------------------------------
	public void RotStart()
	{
		_isRotate = true;

		// A restarted flip begins from the rest pose given by isForward, not from the angle it was
		// interrupted at.
		if (_rotProc != null)
		{
			StopCoroutine(_rotProc);
		}
		
		_rotProc = Rotate();
		StartCoroutine(_rotProc);

		_ani.Play();		
	}
	
	//------------------------------------------------------------------------------
	public void RotStop()
	{
		if (_rotProc != null)
		{
			StopCoroutine(_rotProc);
            _rotProc = null;
		}

		_isRotate = false;
		_ani.Stop();
        Init();
	}

	//------------------------------------------------------------------------------
	private IEnumerator Rotate()
	{
		bool b =  true;
		float fs = 0.0f;
		bool isHalf = false;
		if (isForward)
		{
			_currentQuaternion = _forwardQuaternion;
			_descQuaternion = _backwardQuaternion;
		}
		else
		{
			_currentQuaternion = _backwardQuaternion;
			_descQuaternion = _forwardQuaternion;
		}

		isHalf = false;


		// For example, with _rotSpeed 2 at 60 fps, fs gains about 0.033 per frame, so a flip takes
		// about 30 frames.
		while (fs <= 1)
		{
			fs += Time.smoothDeltaTime * SingletonMonoBehaviour<RecordManager>.Instance._rotSpeed;
			_aniTransform.localRotation = Quaternion.Lerp(_currentQuaternion, _descQuaternion, fs);

			// At fs 0.5 the card is edge-on at 90 degrees, so the depth swap and the sprite turn
			// happen while the card cannot be seen. The isHalf flag makes this run once per flip.
			if(fs >= 0.5f && !isHalf)
			{
				isHalf = true;
				if(isForward)
				{
					_back.depth = 99;
					_front.transform.localRotation = _backwardQuaternion;
					_back.transform.localRotation = _backwardQuaternion;
				}
				else
				{
					_back.depth = 101;
					_front.transform.localRotation = _forwardQuaternion;
					_back.transform.localRotation = _forwardQuaternion;
				}
			
			}

			yield return null;
		}

		_aniTransform.localScale = _normalScale;
		if (isForward)
		{
			_back.depth = 99;
		}
		else
		{
			_back.depth = 101;
		}
	
		// XOR with true toggles the resting side.
		isForward ^= b;

		// Clears the handle one frame after the final pose is set.
		yield return null;
		_rotProc = null;
	}
}

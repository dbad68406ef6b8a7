/*
 * Plays a repeating wave over the cards: key 2 starts each card in array order, then waits _delay
 * seconds and repeats until key 3 clears _isRotate; key 1 resets every card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecordManager : SingletonMonoBehaviour<RecordManager> {

    public RecrodCard[] _cards;

    private bool _isRotate;
    public float _rotSpeed = 2.0f;
    public float _delay = 1.0f;
    protected override void Awake() {
        base.Awake();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    void Start () {
		
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Alpha1)) {
            RotateInit();
        }
        if(Input.GetKeyDown(KeyCode.Alpha2)) {
            RotateStart();
        }
        if(Input.GetKeyDown(KeyCode.Alpha3)) {
            RotateEnd();
        }
        
        
	}

    private void RotateStart() {
        _isRotate = true;
        StartCoroutine(StartProc());
    }
    IEnumerator StartProc() {
        int index = 0;
        float fs = 0.0f;
        while(_isRotate) {
            while(index<_cards.Length && _isRotate) {
                _cards[index].RotStart();
                // fs rises by 16 per second, so cards start about 1/16 second apart, plus one
                // extra frame from the yield after this loop.
                while(fs < 1.0f && _isRotate) {
                    fs += Time.deltaTime*16.0f;
                    yield return null;
                }
                fs = 0.0f;
                index++;
                yield return null;
            }
            fs = 0.0f;
            // This pause ignores _isRotate, so a stop during it ends the outer loop only after the
            // full delay.
            while(fs < _delay) {
                fs += Time.deltaTime;
                yield return null;
            }
            fs = 0.0f;
            index=0;
        }
    }
    private void RotateEnd() {
        // The running coroutine sees the cleared flag at its next check and starts no more cards.
        _isRotate = false;
        for(int i=0; i<_cards.Length; ++i) {
            _cards[i].RotStop();
        }
    }
    private void RotateInit() {
         for(int i=0; i<_cards.Length; ++i) {
            _cards[i].Init();
        }
    }
}

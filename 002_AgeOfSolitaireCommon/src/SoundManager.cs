/*
 * Plays and routes all game audio: music through one AudioSource and two AudioMixers, and effect
 * clips through mixer groups. Init must run before any play, switch or fade call, because it fills
 * the mixer array, the group array and the clip dictionary those calls index into. Music changes
 * go through PlayBGM. It either swaps the clip at once or crossfades through SoundFadeSwitch, and
 * it can start NotiEndBgm to report the end of a track. Volume fades are coroutines that move the
 * exposed mixer parameters between 0 dB and -80 dB using unscaled time, each with its own running
 * flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;
using System.Text;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	/// <summary>
	/// Set at the end of Init; TitleManager's play coroutines wait on it before leaving the title.
	/// </summary>
	public bool _isInit { get; private set; }

	/// <summary>
	/// Index 0 is the mixer whose asset is named BGM and carries the exposed parameter BGM; index 1
	/// carries the exposed parameter Effect.
	/// </summary>
	private AudioMixer[] _audioMixer;
	/// <summary>
	/// Filled in Init and indexed by AUDIOMIXERGROUP values: 0 is the BGM mixer's Master, 1 the
	/// effect mixer's Master, 2 and 3 its convince and fireworks groups.
	/// </summary>
	private AudioMixerGroup[] mixerGroup;

	private StringBuilder _sb = new StringBuilder();

	/// <summary>
	/// Maps an AUDIOCLIP value to the effect clip whose upper-cased file name equals the enum name;
	/// a value with no matching file has no entry, and looking it up throws.
	/// </summary>
	private Dictionary<AUDIOCLIP, AudioClip> _clipDictionary = new Dictionary<AUDIOCLIP, AudioClip>();
	/// <summary>
	/// Plays the music track; taken from this same GameObject in Awake.
	/// </summary>
	private AudioSource _audioSource;
	/// <summary>
	/// Child named DefaultAudioSource, used for one-shot effects when the caller has no source of
	/// its own.
	/// </summary>
	private AudioSource _defaultAudioSource;

	//볼륨 제어 노트
	private bool _isVolumeMoving;
	/// <summary>
	/// True while a VolumeDownToValue coroutine runs; VolumeControlPercent uses it to stop the
	/// previous fade before starting a new one.
	/// </summary>
	private bool _isVolumePercent;
	private IEnumerator _volumePercentEnumerator;

	//BGM

	private BGMCLIP _currentBgmClip = BGMCLIP.NONE;
	/// <summary>
	/// _bgmClip1 holds the outgoing clip only long enough to destroy it; _bgmClip2 is the freshly
	/// instantiated clip that will play next.
	/// </summary>
	AudioClip _bgmClip1;
	AudioClip _bgmClip2;
	/// <summary>
	/// The resource clip loaded from disk, unloaded again once its copy exists.
	/// </summary>
	AudioClip _destroyBgmClip;

	//클레리 효과
	float _noteTime;
	/// <summary>
	/// Enum index of the note GetNoteClip returns on the next quick call.
	/// </summary>
	int _noteIndex = 0;

	//새로운BGM 처리용
	bool _bgmLoop;
	/// <summary>
	/// Callback given to PlayBGM; NotiEndBgm invokes it with true once the track has stopped.
	/// </summary>
	System.Action<bool> _noticeAction;
	IEnumerator _noticeBgmEndProc;
	/// <summary>
	/// Running crossfade, kept so a newer PlayBGM can stop it.
	/// </summary>
	IEnumerator _soundFadeSwitchProc;


	override protected void Awake() {
		base.Awake();
		_audioSource = this.transform.GetComponent<AudioSource>();
		_sb.Length = 0;
		_sb.Append("DefaultAudioSource");
		// The child DefaultAudioSource must exist, otherwise this line throws.
		_defaultAudioSource = transform.Find(_sb.ToString()).GetComponent<AudioSource>();

	}
	// Use this for initialization
	public void Init () {
		// A second call does nothing, so the dictionary's Add never sees the same clips twice.
		if (_isInit) { return; }

		_audioMixer = new AudioMixer[AUDIOMIXER.SIZE.ToInt()];
		mixerGroup = new AudioMixerGroup[AUDIOMIXERGROUP.SIZE.ToInt()];
		_sb.Length = 0;
		_sb.Append("AudioMixer/");

		AudioMixer[] mixResource = Resources.LoadAll<AudioMixer>(_sb.ToString());
		if(null != mixResource) {
			// Whichever of the two loaded mixers is named BGM goes to index 0 and the other to
			// index 1; both branches then fetch the same four groups.
			if(mixResource[0].name.Equals("BGM")) {
				_audioMixer[0] = mixResource[0];
				_audioMixer[1] = mixResource[1];
				mixerGroup[0] = _audioMixer[0].FindMatchingGroups("Master")[0];
				mixerGroup[1] = _audioMixer[1].FindMatchingGroups("Master")[0];
				mixerGroup[2] = _audioMixer[1].FindMatchingGroups("convince")[0];
				mixerGroup[3] = _audioMixer[1].FindMatchingGroups("fireworks")[0];
				
			} else {
				_audioMixer[0] = mixResource[1];
				_audioMixer[1] = mixResource[0];
				mixerGroup[0] = _audioMixer[0].FindMatchingGroups("Master")[0];
				mixerGroup[1] = _audioMixer[1].FindMatchingGroups("Master")[0];
				mixerGroup[2] = _audioMixer[1].FindMatchingGroups("convince")[0];
				mixerGroup[3] = _audioMixer[1].FindMatchingGroups("fireworks")[0];
			}
		}

		_sb.Length = 0;
		_sb.Append("Sound/Effect/");

		AudioClip[] clips = Resources.LoadAll<AudioClip>(_sb.ToString());
		string[] names = System.Enum.GetNames(typeof(AUDIOCLIP));
		if(null != clips) {
			for(int i = 0; i<clips.Length; i++) {
				for(int n = 0; n < names.Length; n++) {
					// Names are compared upper-cased, so a file named note_1 matches NOTE_1; the
					// position n is cast to AUDIOCLIP, which matches the name only while the
					// enum's values run 0, 1, 2 in declaration order.
					if(clips[i].name.ToUpper().Equals(names[n])) {
						// Two clips whose names match the same enum name would make Add throw.
						_clipDictionary.Add((AUDIOCLIP)n, clips[i]);
						break;
					}
				}
			}
		}
		_isInit = true;
	}

	/// <summary>
	/// 팅 클릭 초기화
	/// </summary>
	public void InitNoteClip() {
		// Zero makes the next GetNoteClip start again from NOTE_1.
		_noteTime = 0;
	}

	//틱틱틱틱틱틱틱틱
	public AUDIOCLIP GetNoteClip() {
		AUDIOCLIP noteClip = AUDIOCLIP.NOTE_1;
		if(0 == _noteTime) {
			_noteTime = Time.time;
			noteClip = AUDIOCLIP.NOTE_1;
			_noteIndex = AUDIOCLIP.NOTE_2.ToInt32();
		}else if(Time.time - _noteTime <= 2f) {
			noteClip = (AUDIOCLIP)_noteIndex;
			_noteIndex++;
			if (noteClip == AUDIOCLIP.NOTE_8) {
				_noteIndex = AUDIOCLIP.NOTE_1.ToInt32();
			}
			_noteTime = Time.time;
		} else {
			_noteTime = Time.time;
			noteClip = AUDIOCLIP.NOTE_1;
			_noteIndex = AUDIOCLIP.NOTE_2.ToInt32();
		}

		return noteClip;
	}

	/// <summary>
	/// BGM 틀기
	/// </summary>
	public void SwitchBgm(bool value) {
		if (value) {
			// 0 dB leaves the mixer at full level and -80 dB, the mixer's floor, silences it; the
			// fades use the same pair.
			_audioMixer[0].SetFloat("BGM", 0f);
		} else {
			_audioMixer[0].SetFloat("BGM", -80f);
		}
	}


	/// <summary>
	/// 이펙트 틀기
	/// </summary>
	public void SwitchEffect(bool value) {
		if (value) {
			_audioMixer[1].SetFloat("Effect", 0f);
		} else {
			_audioMixer[1].SetFloat("Effect", -80f);
		}
	}

	/// <summary>
	/// 볼륨 페이드
	/// </summary>
	public bool VolumeControlLerp(AUDIOMIXER mixer, float time, bool isUp) {

		// Returns false only while a previous VolumeDownProc is still running. It returns true
		// without starting anything when the channel is off in GameManager or the level already
		// sits at the target.
		if (_isVolumeMoving) {
			return false;
		}

		float volume = 0;

		switch (mixer) {
			case AUDIOMIXER.BGM:
				if (!SingletonMonoBehaviour<GameManager>.Instance.isBgm) {
					return true;
				}
				_audioMixer[mixer.ToInt()].GetFloat("BGM", out volume);
				if (isUp && volume >= 0f) {
					return true;
				} else if (!isUp && volume <= -80f) {
					return true;
				}
				break;
			case AUDIOMIXER.EFFECT:
				if (!SingletonMonoBehaviour<GameManager>.Instance.isEffect) {
					return true;
				}
				_audioMixer[mixer.ToInt()].GetFloat("Effect", out volume);
				if (isUp && volume >= 0f) {
					return true;
				} else if (!isUp && volume <= -80f) {
					return true;
				}
				break;
		}

		// The fade starts from the end of the range, not from the current level: an up fade always
		// begins at -80 dB.
		StartCoroutine(VolumeDownProc(mixer, time, isUp));

		return true;
	}

	/// <summary>
	/// 특정 볼륨으로 내림
	/// </summary>
	public bool VolumeControlPercent(AUDIOMIXER mixer, float time, float percent) {

		// Unlike VolumeControlLerp, a disabled channel returns false here, and a fade already
		// running is replaced rather than refused.
		switch (mixer) {
			case AUDIOMIXER.BGM:
				if (!SingletonMonoBehaviour<GameManager>.Instance.isBgm) {
					return false;
				}
				break;
			case AUDIOMIXER.EFFECT:
				if (!SingletonMonoBehaviour<GameManager>.Instance.isEffect) {
					return false;
				}
				break;
		}

		if(_isVolumePercent) {
			_isVolumePercent = false;
			StopCoroutine(_volumePercentEnumerator);
		}

		// Kept in a field so the next call can stop this exact enumerator.
		_volumePercentEnumerator = VolumeDownToValue(mixer, time, percent);
		StartCoroutine(_volumePercentEnumerator);

		return true;
	}

	/// <summary>
	/// 볼륨 제어
	/// </summary>
	IEnumerator VolumeDownToValue(AUDIOMIXER mixer, float time, float percent) {
		_isVolumePercent = true;
		float fs = 0f;
		// speed is the share of the fade covered per second: time 0.5 gives 2, so fs reaches 1
		// after about half a second of real time.
		float speed = 1f / time;
		AudioMixer audiomixer = _audioMixer[mixer.ToInt()];
		float OrigianlVolume = 0f;
		// percent is the share of the 80 dB range kept: 1 gives 0 dB, 0.5 gives -40 dB, 0 gives
		// -80 dB.
		float descVolume = -(80f * (1f - percent));
		switch (mixer) {
			case AUDIOMIXER.BGM:
				// Starts from the level the mixer reports now, so this fade picks up from wherever
				// an earlier fade stopped.
				audiomixer.GetFloat("BGM", out OrigianlVolume);
				break;
			case AUDIOMIXER.EFFECT:
				audiomixer.GetFloat("Effect", out OrigianlVolume);
				break;
		}

		while (fs < 1f) {
			switch (mixer) {
				case AUDIOMIXER.BGM:
					audiomixer.SetFloat("BGM", Mathf.Lerp(OrigianlVolume, descVolume, fs));
					break;
				case AUDIOMIXER.EFFECT:
					audiomixer.SetFloat("Effect", Mathf.Lerp(OrigianlVolume, descVolume, fs));
					break;
			}

			// Unscaled time keeps the fade moving even when Time.timeScale is 0.
			fs += Time.unscaledDeltaTime * speed;
			yield return null;
		}
		// The loop exits with fs at or past 1 before that value is written, so the exact target is
		// set once more here.
		switch (mixer) {
			case AUDIOMIXER.BGM:
				audiomixer.SetFloat("BGM", descVolume);
				break;
			case AUDIOMIXER.EFFECT:
				audiomixer.SetFloat("Effect", descVolume);
				break;
		}

		_isVolumePercent = false;
	}

	/// <summary>
	/// 볼륨 제어 코루틴
	/// </summary>
	IEnumerator VolumeDownProc(AUDIOMIXER mixer, float time, bool isUp) {
		_isVolumeMoving = true;
		float fs = 0f;
		float speed = 1f / time;
		AudioMixer audiomixer = _audioMixer[mixer.ToInt()];
		float volume = 0;
		while (fs < 1f) {
			if (isUp) {
				volume = Mathf.Lerp(-80f, 0f, fs);
			} else {
				volume = Mathf.Lerp(0f, -80f, fs);
			}

			switch (mixer) {
				case AUDIOMIXER.BGM:
					audiomixer.SetFloat("BGM", volume);
					break;
				case AUDIOMIXER.EFFECT:
					audiomixer.SetFloat("Effect", volume);
					break;
			}
			fs += Time.unscaledDeltaTime * speed;
			yield return null;
		}

		if (isUp) {
			volume = 0f;
		} else {
			volume = -80f;
		}
		switch (mixer) {
			case AUDIOMIXER.BGM:
				audiomixer.SetFloat("BGM", volume);
				break;
			case AUDIOMIXER.EFFECT:
				audiomixer.SetFloat("Effect", volume);
				break;
		}

		_isVolumeMoving = false;
	}


	public void StopBgm() {
		_audioSource.Stop();
	}


	/// <summary>
	/// BGM 로딩
	/// </summary>
	/// <param name="clip"></param>
	bool LoadBgm(BGMCLIP clip) {

		_sb.Length = 0;
		_sb.AppendFormat("Sound/BGM/{0}", clip.ToString());
		_destroyBgmClip = Resources.Load<AudioClip>(_sb.ToString());
		// The playing clip is a copy, so the loaded resource can be unloaded at once and the copy
		// destroyed on its own when it is replaced.
		_bgmClip2 = Instantiate(_destroyBgmClip) as AudioClip;

		if(null == _bgmClip2) {
			return false;
		}

		_destroyBgmClip.UnloadAudioData();
		Resources.UnloadAsset(_destroyBgmClip);
		// Recorded only after a successful load, so PlayBGM's same-clip check compares against the
		// last track that actually loaded.
		_currentBgmClip = clip;
		return true;
	}

	/// <summary>
	/// BGM 틀기
	/// </summary>
	/// <param name="clip"></param>
	public void PlayBGM(BGMCLIP clip, bool bgmLoop = false, System.Action<bool> action = null) {
		// A request for the current track is ignored entirely, including its loop flag and
		// callback.
		if (_currentBgmClip.Equals(clip)) {
			return;
		}
		_bgmLoop = bgmLoop;
		_noticeAction = action;

		// With music playing the change is a crossfade; otherwise the new clip starts at once at
		// the source's present volume.
		if (_audioSource.isPlaying) { // fade out
			if(null != _soundFadeSwitchProc) {
				StopCoroutine(_soundFadeSwitchProc);
			}
			_soundFadeSwitchProc = SoundFadeSwitch(clip);
			StartCoroutine(_soundFadeSwitchProc);
		} else {
			// Load
			if (!LoadBgm(clip)) {
				return;
			}
			if (null != _soundFadeSwitchProc) {
				StopCoroutine(_soundFadeSwitchProc);
			}
			_bgmClip1 = _audioSource.clip;
			// Destroys the previous instantiated copy before the new one takes its place.
			Destroy(_bgmClip1);
			_audioSource.clip = _bgmClip2;
			_audioSource.loop = _bgmLoop;
			_audioSource.Play();
			
			// Without a callback, any old end watcher is stopped so it cannot report on the new
			// track.
			if (null != _noticeAction) {
				if (null != _noticeBgmEndProc) {
					StopCoroutine(_noticeBgmEndProc);
				}
				_noticeBgmEndProc = NotiEndBgm();
				StartCoroutine(_noticeBgmEndProc);
			} else {
				if (null != _noticeBgmEndProc) {
					StopCoroutine(_noticeBgmEndProc);
				}
				_noticeBgmEndProc = null;
			}
		}
	}

	/// <summary>
	/// pitch 속도 조절
	/// </summary>
	/// <param name="speed"></param>
	public void SetBgmSpeed(float speed = 1f) {
	}


	//fade out, fadein
	IEnumerator SoundFadeSwitch(BGMCLIP clip) {

		// Loading happens before the fade-out begins; if it fails, the current music keeps playing
		// untouched.
		if (!LoadBgm(clip)) { // load event..
			yield break;
		}

		float fs = 0f;
		while (fs < 1f) {
			// A rate of 2 per unscaled second makes each half of the crossfade last about 0.5 s.
			fs += Time.unscaledDeltaTime * 2;
			_audioSource.volume = Mathf.Lerp(1f, 0, fs);
			yield return null;
		}

		_audioSource.volume = 0f;
		_audioSource.Stop();
		_bgmClip1 = _audioSource.clip;
		Destroy(_bgmClip1);
		_audioSource.clip = _bgmClip2;
		_audioSource.loop = _bgmLoop;
		_audioSource.Play();
		fs = 0f;
		while (fs < 1f) {
			fs += Time.unscaledDeltaTime * 2;
			_audioSource.volume = Mathf.Lerp(0, 1f, fs);
			yield return null;
		}

		_audioSource.volume = 1f;

		if (null != _noticeAction) {
			if (null != _noticeBgmEndProc) {
				StopCoroutine(_noticeBgmEndProc);
			}
			_noticeBgmEndProc = NotiEndBgm();
			StartCoroutine(_noticeBgmEndProc);
		} else {
			if (null != _noticeBgmEndProc) {
				StopCoroutine(_noticeBgmEndProc);
			}
			_noticeBgmEndProc = null;
		}
		_soundFadeSwitchProc = null;
	}

	//bgm 끝났다고 알림
	IEnumerator NotiEndBgm() {
		if(null == _audioSource.clip) {
			yield break;
		}
		while (true) {

			// Checked only while StageManager's _onFocus is true. A looping track never stops by
			// itself, so in that case the callback comes only after something stops the source,
			// such as StopBgm.
			if (SingletonMonoBehaviour<StageManager>.Instance._onFocus && !_audioSource.isPlaying) {
				break;
			}
			yield return null;

		}

		if(null != _noticeAction) {
			_noticeAction(true);
		}
	}

	/// <summary>
	/// 디폴트 오디오 소스의 효과음 켜기
	/// </summary>
	public float PlayOneShotDefaultSource(AUDIOMIXERGROUP group, AUDIOCLIP clip) {
		// The group is set on the shared default source, so it stays in effect for later one-shots
		// played through it.
		_defaultAudioSource.outputAudioMixerGroup = mixerGroup[group.ToInt()];
		_defaultAudioSource.PlayOneShot(_clipDictionary[clip]);
		// Returns the clip length in seconds so callers can wait for the sound to end; a clip
		// missing from the dictionary throws.
		return _clipDictionary[clip].length;
	}

	/// <summary>
	/// 오디오 소스의 효과음 켜기
	/// </summary>
	public float PlayOneshot(AUDIOMIXERGROUP group, AudioSource source, AUDIOCLIP clip) {
		source.outputAudioMixerGroup = mixerGroup[group.ToInt()];
		source.PlayOneShot(_clipDictionary[clip]);
		return _clipDictionary[clip].length;
	}


	//이펙트 루핑
	public void PlayLoop(AUDIOMIXERGROUP group, AudioSource source, AUDIOCLIP clip) {
		// Overwrites the caller's source clip and loop flag; StopLoop is the matching call.
		source.outputAudioMixerGroup = mixerGroup[group.ToInt()];
		source.clip = _clipDictionary[clip];
		source.loop = true;
		source.Play();
	}
	public void StopLoop(AudioSource source) {
		// A source that is not playing is left untouched, so its loop flag stays set.
		if (!source.isPlaying) {
			return;
		}
		source.loop = false;
		source.Stop();
	}

	override protected void OnDestroy() {
		base.OnDestroy();
	}
}

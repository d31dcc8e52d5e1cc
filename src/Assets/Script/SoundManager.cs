/*
 * Plays sound effects through one shared AudioSource and each background track through its own
 * looping AudioSource. Both clip arrays are indexed by the enum's integer value, so m_effectClips
 * and m_bgmClips must be filled in the inspector in EEffect and EBGM order. The on/off choice is
 * kept in PlayerPrefs under "SoundOff", where 1 means off. Awake reads it and mutes every source,
 * and Mute and UnMute save it. Pause records which tracks were playing, so that Resume restarts
 * only those.
 */
using UnityEngine;

//효과음, 배경음 관리
public class SoundManager : MonoBehaviour {
	private static SoundManager _instance;

	public static SoundManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (_instance == null) {
					_instance = new GameObject("Sound Manager").AddComponent<SoundManager>();
				}
			}
			return _instance;
		}
	}

	public enum EEffect {
		UIClick,
		Button,
		Punch,
		PerfectPunch,
		BoundEffect,
		AngryBABA,
		AngryPointBox,
		AngryPointCatch,
		ItemCatch,
		Mammoth,
		MammothPowerUp,
		TimeMachine,
		Warning,
		MoonCreate,
		MeteoCreate,
		DrumCreate,
		BugCreate,
		UFOCreate,
		RocketCreate,
		PumpkinCreate
	}

	public enum EBGM {
		Opening,
		Fly
	}

	//EEffect, EBGM 순서의 클립
	public AudioClip[] m_effectClips;
	public AudioClip[] m_bgmClips;

	//소리 켜짐 (저장됨)
	public bool bSoundOn;

	private AudioSource m_effectSource;
	private AudioSource[] m_bgmSources;
	private bool[] m_isPausedBGM;

	void Awake () {
		_instance = this;
		bSoundOn = PlayerPrefs.GetInt("SoundOff") == 0;

		m_effectSource = gameObject.AddComponent<AudioSource>();
		// The number of music sources is fixed by the inspector array at Awake. An EBGM value past
		// its length throws in PlayBGM, StopBGM and BGMVolume.
		m_bgmSources = new AudioSource[m_bgmClips.Length];
		m_isPausedBGM = new bool[m_bgmClips.Length];
		for (int i = 0; i < m_bgmClips.Length; i++) {
			m_bgmSources[i] = gameObject.AddComponent<AudioSource>();
			m_bgmSources[i].clip = m_bgmClips[i];
			m_bgmSources[i].loop = true;
		}
		SetMute(!bSoundOn);
	}

	void Start () {
		PlayBGM(EBGM.Opening);
	}

	public void OnApplicationQuit() {
		_instance = null;
	}

	public void PlayEffect(EEffect a_effect) {
		m_effectSource.PlayOneShot(m_effectClips[(int)a_effect]);
	}

	public void PlayBGM(EBGM a_bgm) {
		// Skips the call when already playing, because AudioSource.Play would restart the track
		// from its beginning.
		if (!m_bgmSources[(int)a_bgm].isPlaying)
			m_bgmSources[(int)a_bgm].Play();
	}

	public void StopBGM(EBGM a_bgm) {
		m_bgmSources[(int)a_bgm].Stop();
	}

	//배경음 볼륨, 피치 (a_time: 바뀌는 시간, 여기서는 바로 바뀐다)
	public void BGMVolume(EBGM a_bgm, float a_volume, float a_pitch, float a_time) {
		// a_time is ignored.
		m_bgmSources[(int)a_bgm].volume = a_volume;
		m_bgmSources[(int)a_bgm].pitch = a_pitch;
	}

	public void Mute() {
		bSoundOn = false;
		PlayerPrefs.SetInt("SoundOff", 1);
		SetMute(true);
	}

	public void UnMute() {
		bSoundOn = true;
		PlayerPrefs.SetInt("SoundOff", 0);
		SetMute(false);
	}

	public void Pause() {
		for (int i = 0; i < m_bgmSources.Length; i++) {
			// Recorded before pausing, since after Pause isPlaying is false for every source.
			m_isPausedBGM[i] = m_bgmSources[i].isPlaying;
			m_bgmSources[i].Pause();
		}
	}

	public void Resume() {
		for (int i = 0; i < m_bgmSources.Length; i++) {
			if (m_isPausedBGM[i])
				m_bgmSources[i].Play();
			// Cleared so that a second Resume without a Pause in between starts nothing.
			m_isPausedBGM[i] = false;
		}
	}

	void SetMute(bool a_mute) {
		m_effectSource.mute = a_mute;
		for (int i = 0; i < m_bgmSources.Length; i++)
			m_bgmSources[i].mute = a_mute;
	}
}

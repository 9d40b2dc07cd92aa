/*
 * Owns three child AudioSources for music, effects and voice, routed to matching groups of
 * masterMixer. Volume and on/off settings live in AudioManagerData, persisted to PlayerPrefs as
 * XML. With a mixer, channel volumes are set as mixer parameters; without one they are multiplied
 * into each play call instead. Master volume and the enable switch act through
 * AudioListener.volume. Setting changes are not saved automatically; callers must invoke Save.
 */
using System;
using UnityEngine.Audio;
using UnityEngine;
using WelbeVel;
using WelbeVel.Serialize;

public class AudioManager : Singleton<AudioManager>
{
	public enum AudioType
	{
		FX,
		Voice
	}
	public AudioClip defaultMusic;
	public AudioMixer masterMixer;
	[HideInInspector]
	public AudioSource musicAudioSource, fxAudioSource, voiceAudioSource;
	/// <summary>
	/// Static, so it records whether music should be playing across instances; SetAudioActive reads
	/// it to decide whether to resume.
	/// </summary>
	static bool musicPlaying = false;
	public AudioManagerData audioData;

	#region STUDENTS13_INPUT
	[System.Serializable]
	public class AudioManagerData
	{
		public bool audioEnable = true;
		public float masterVolume = 1;
		public float fxVolume = 1;
		public float voiceVolume = 1;
		public float musicVolume = 1;
	}
	#endregion

	public bool audioEnable
	{
		get
		{
			return audioData.audioEnable;
		}
	}
	public float masterVolume
	{
		get
		{
			return audioData.masterVolume;
		}
		set
		{
			// Clamped to 0..1; while audio is disabled the value is stored but the listener stays
			// muted.
			float realValue = Mathf.Clamp01(value);
			audioData.masterVolume = realValue;
			if (audioEnable)
				AudioListener.volume = realValue;
		}
	}
	public float fxVolume
	{
		get
		{
			return audioData.fxVolume;
		}
		set
		{
			SetVolumeMixer("FX", value);
			// The stored value is unclamped, while the mixer receives the clamped one.
			audioData.fxVolume = value;
		}
	}
	public float voiceVolume
	{
		get
		{
			return audioData.voiceVolume;
		}
		set
		{
			SetVolumeMixer("Voice", value);
			audioData.voiceVolume = value;
		}
	}
	public float musicVolume
	{
		get
		{
			return audioData.musicVolume;
		}
		set
		{
			SetVolumeMixer("Music", value);
			audioData.musicVolume = value;
		}
	}

	protected override void Awake()
	{
		// masterMixer must be assigned before Awake, since each source looks up its mixer group by
		// name.
		musicAudioSource = CreateAudioAudioSource("Music");
		fxAudioSource = CreateAudioAudioSource("FX");
		voiceAudioSource = CreateAudioAudioSource("Voice");
		Load();
	}

	void Start()
	{
		ResetVolumeMixer();
	}
	private void SetVolumeMixer(string name, float volume)
	{
		volume = Mathf.Clamp01(volume);
		if (masterMixer != null)
			masterMixer.SetFloat(name, Mathf.Lerp(-80, 0, volume));
	}

	public void SetAudioActive(bool value)
	{
		audioData.audioEnable = value;
		if (value)
		{
			if (musicPlaying)
				musicAudioSource.Play();
			AudioListener.volume = masterVolume;
		}
		else
		{
			musicAudioSource.Pause();
			fxAudioSource.Stop();
			AudioListener.volume = 0;
		}
	}
	private AudioSource CreateAudioAudioSource(string Name)
	{
		GameObject g = new GameObject(Name);
		g.transform.parent = gameObject.transform;
		g.transform.localPosition = Vector3.zero;
		AudioSource audiosource = g.AddComponent<AudioSource>();
		audiosource.playOnAwake = false;
		audiosource.bypassEffects = true;
		audiosource.bypassReverbZones = true;
		audiosource.bypassListenerEffects = true;
		audiosource.spatialBlend = 0;
		// Takes the first group matching the name, so the mixer needs groups named Music, FX and
		// Voice.
		audiosource.outputAudioMixerGroup = masterMixer.FindMatchingGroups(Name)[0];
		return audiosource;
	}

	public static void SetMusicPouseFX(bool value)
	{
	}
	void Ondestroy()
	{
		if (fxAudioSource != null && fxAudioSource.gameObject != null)
			Destroy(fxAudioSource.gameObject);
		if (musicAudioSource != null && musicAudioSource.gameObject != null)
			Destroy(musicAudioSource.gameObject);
		if (voiceAudioSource != null && voiceAudioSource.gameObject != null)
			Destroy(voiceAudioSource.gameObject);
	}
	public void StopMusic()
	{
		musicAudioSource.Stop();
		musicPlaying = false;
	}
	public void PlayMusic(AudioClip clip, float volume = 1)
	{
		// With a mixer the Music group volume already applies, so only the per-call volume is set
		// here.
		if (masterMixer != null)
			musicAudioSource.volume = volume;
		else
			musicAudioSource.volume = volume * musicVolume;
		musicAudioSource.clip = clip;
		musicAudioSource.loop = true;
		// Remembered so the parameterless PlayMusic can restart the last clip.
		defaultMusic = clip;
		if (audioEnable)
			musicAudioSource.Play();
		// Marked as playing even while audio is disabled, so re-enabling audio starts the clip.
		musicPlaying = true;
	}
	public void SetMusicVolume(float volume = 1)
	{
		musicAudioSource.volume = volume * audioData.musicVolume;
	}
	public void PlayMusic()
	{
		if (audioEnable && defaultMusic != null)
			PlayMusic(defaultMusic);
		musicPlaying = true;
	}
	public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
	{
		if (audioEnable)
			AudioSource.PlayClipAtPoint(clip, position, volume * audioData.fxVolume);
	}
	public void PlayOneShot(AudioClip audioClip, float volume = 1, AudioType audioType = AudioType.FX)
	{
		if (audioEnable)
		{
			if (audioType == AudioType.FX)
			{
				if (masterMixer != null)
					fxAudioSource.PlayOneShot(audioClip, volume);
				else
					fxAudioSource.PlayOneShot(audioClip, volume * audioData.fxVolume);
			}
			else
			{
				if (masterMixer != null)
					voiceAudioSource.PlayOneShot(audioClip, volume);
				else
					voiceAudioSource.PlayOneShot(audioClip, volume * audioData.voiceVolume);
			}
		}
	}
	public void PlayRandomOneShot(AudioClip[] audioClip, float volume = 1, AudioType audioType = AudioType.FX)
	{
		// Random.Range excludes the upper bound for integers, so every index can be picked; the
		// array must not be empty.
		int clipRND = UnityEngine.Random.Range(0, audioClip.Length);
		PlayOneShot(audioClip[clipRND], volume, audioType);
	}
	public void Save()
	{
		PlayerPrefs.SetString("AudioManagerData", SerializeToString.XmlSerializeToString(audioData));
	}
	public void Load()
	{
		// Falls back to the current data, then to defaults, and reapplies mixer volumes at once.
		audioData = SerializeToString.XmlDeserializeFromString<AudioManagerData>(PlayerPrefs.GetString("AudioManagerData", string.Empty)) ?? audioData ?? new AudioManagerData();
		ResetVolumeMixer();
	}
	private void ResetVolumeMixer()
	{
		SetVolumeMixer("Music", audioData.musicVolume);
		SetVolumeMixer("Voice", audioData.voiceVolume);
		SetVolumeMixer("FX", audioData.fxVolume);
	}
}

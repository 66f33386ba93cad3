/*
 * Provides one persistent audio hub. Its static methods send music and sound effects through five
 * AudioSources, one per channel, indexed by the AudioType constants. The first instance to wake
 * stores itself in _instance and survives scene loads, and every static method reads that
 * instance, so none can run before Awake. Clips are found by casting a MusicFile, SfxFile or
 * SfxLoopingFile value to an index into the matching list, so each list's order must follow its
 * enum. Music and the three controllable channels share one pattern: play replaces the clip, pause
 * toggles it, and stop disables the source and clears the clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public List<AudioClip> m_musicFiles = null;
	public List<AudioClip> m_sfxFiles = null;
	public List<AudioClip> m_sfxLoopingFiles = null;		//sfx files that are looped
	/// <summary>
	/// Every slot from AudioType.MUSIC to SFX_WITH_CONTROL needs an AudioSource before Start,
	/// because Start indexes all five.
	/// </summary>
	public AudioSource[] m_audioSources = new AudioSource[AudioType.MAX];

	/// <summary>
	/// These are channel indices into m_audioSources, and MAX sets the array length, so a new
	/// channel needs a new index below MAX and a larger MAX.
	/// </summary>
	private class AudioType
	{
		public const int MUSIC = 0;
		public const int SFX = 1;
		public const int SFX_LOOPING = 2;
		public const int SFX_LOOPING_2 = 3;
		public const int SFX_WITH_CONTROL = 4; //a specific sfx that we want to control, for e.g, matador's dash sfx
		public const int MAX = 5;
	}
	
	public static AudioManager _instance = null;
	
	void Awake()
	{
		// A later instance does not replace _instance, so the static methods keep using the first
		// one.
		if (_instance == null)
		{
			_instance = this;
			
			DontDestroyOnLoad(gameObject);
		}
	}
	
	void Start()
	{
		m_currentMusicFilePlaying = string.Empty;
		// Start reapplies the saved mute settings: music has its own flag, and all four effect
		// channels share the sfx flag.
		_instance.m_audioSources[AudioType.MUSIC].mute = GamePlayerInfo.MusicMuteStatus;
		_instance.m_audioSources[AudioType.SFX].mute = GamePlayerInfo.SfxMuteStatus;
		_instance.m_audioSources[AudioType.SFX_LOOPING].mute = GamePlayerInfo.SfxMuteStatus;
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].mute = GamePlayerInfo.SfxMuteStatus;
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].mute = GamePlayerInfo.SfxMuteStatus;
	}
	
	#region MUSIC

	/// <summary>
	/// Holds the enum name of the current track for IsPlayingThis, and is empty when stopped.
	/// </summary>
	private string m_currentMusicFilePlaying;
	public static void PlayMusic(MusicFile file, bool loop)
	{
		if (_instance.m_audioSources[AudioType.MUSIC].audio.isPlaying)
			StopMusic();
		
		AudioClip clip = _instance.m_musicFiles[(int)file];
		_instance.m_audioSources[AudioType.MUSIC].clip = clip;
		_instance.m_audioSources[AudioType.MUSIC].enabled = true;
		_instance.m_audioSources[AudioType.MUSIC].loop = loop;
		// Mute is read again from the saved setting on every play, so a MuteMusic call lasts only
		// until the next PlayMusic.
		_instance.m_audioSources[AudioType.MUSIC].mute = GamePlayerInfo.MusicMuteStatus;
		_instance.m_audioSources[AudioType.MUSIC].Play();
		_instance.m_currentMusicFilePlaying = file.ToString();
	}
	
	public static void PauseMusic(bool pause)
	{
		// Music resumes only while the source is enabled, so after StopMusic a PauseMusic(false)
		// plays nothing until PlayMusic gives it a clip.
		if (pause)
		{
			_instance.m_audioSources[AudioType.MUSIC].Pause();
		}
		else if (_instance.m_audioSources[AudioType.MUSIC].enabled)
		{
			_instance.m_audioSources[AudioType.MUSIC].Play();
		}
	}
	
	public static void StopMusic()
	{
		_instance.m_currentMusicFilePlaying = string.Empty;
		_instance.m_audioSources[AudioType.MUSIC].Stop();
		// Disabling the source and dropping the clip is what lets PauseMusic(false) tell a stopped
		// channel from a paused one.
		_instance.m_audioSources[AudioType.MUSIC].enabled = false;
		_instance.m_audioSources[AudioType.MUSIC].clip = null;
	}
	
	public static void MuteMusic(bool mute)
	{
		_instance.m_audioSources[AudioType.MUSIC].mute = mute;
	}
	
	public static void SetMusicVolume(float musicVolume)
	{
		_instance.m_audioSources[AudioType.MUSIC].volume = musicVolume;
	}
	
	public static bool IsPlayingThis(MusicFile file)
	{
		string fileName = file.ToString();
		// This compares enum names, so it stays true after PauseMusic and turns false after
		// StopMusic.
		if (_instance.m_currentMusicFilePlaying == fileName)
		{
			return true;
		}
		return false;
	}
	
	#endregion // MUSIC
	
	#region SFX
	public static void PlaySfx(SfxFile file)
	{
		AudioClip clip = _instance.m_sfxFiles[(int)file];
		// PlayOneShot lets several clips overlap on the shared SFX source, and none can be stopped
		// alone; the mute state of that source still applies.
		_instance.m_audioSources[AudioType.SFX].PlayOneShot(clip);
	}
	
	public static void MuteSfx(bool mute)
	{
		// Only the SFX and SFX_LOOPING sources change here; SFX_LOOPING_2 and SFX_WITH_CONTROL
		// keep their mute state until their next play reads the saved flag.
		_instance.m_audioSources[AudioType.SFX].mute = mute;
		_instance.m_audioSources[AudioType.SFX_LOOPING].mute = mute;
	}
	#endregion // SFX
	
	#region SFX_LOOPING
	public static void PlaySfxWithLoop(SfxLoopingFile file)
	{
		if (_instance.m_audioSources[AudioType.SFX_LOOPING].audio.isPlaying)
			StopLoopingSfx();
		
		AudioClip clip = _instance.m_sfxLoopingFiles[(int)file];
		_instance.m_audioSources[AudioType.SFX_LOOPING].clip = clip;
		_instance.m_audioSources[AudioType.SFX_LOOPING].enabled = true;
		_instance.m_audioSources[AudioType.SFX_LOOPING].loop = true;
		_instance.m_audioSources[AudioType.SFX_LOOPING].mute = GamePlayerInfo.SfxMuteStatus;
		_instance.m_audioSources[AudioType.SFX_LOOPING].Play();
	}
	public static void PauseLoopingSfx(bool pause)
	{
		if (pause)
		{
			_instance.m_audioSources[AudioType.SFX_LOOPING].Pause();
		}
		else if (_instance.m_audioSources[AudioType.SFX_LOOPING].enabled)
		{
			_instance.m_audioSources[AudioType.SFX_LOOPING].Play();
		}
	}
	public static void StopLoopingSfx()
	{
		_instance.m_audioSources[AudioType.SFX_LOOPING].Stop();
		_instance.m_audioSources[AudioType.SFX_LOOPING].enabled = false;
		_instance.m_audioSources[AudioType.SFX_LOOPING].clip = null;
	}
	#endregion // SFX_LOOPING
	
	#region SFX_LOOPING_2
	/// <summary>
	/// A second looping channel that can play alongside SFX_LOOPING, using clips from the same
	/// looping list.
	/// </summary>
	public static void PlaySfxWithLoop2(SfxLoopingFile file)
	{
		if (_instance.m_audioSources[AudioType.SFX_LOOPING_2].audio.isPlaying)
			StopLoopingSfx2();
		
		AudioClip clip = _instance.m_sfxLoopingFiles[(int)file];
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].clip = clip;
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].enabled = true;
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].loop = true;
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].mute = GamePlayerInfo.SfxMuteStatus;
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].Play();
	}

	public static void PauseLoopingSfx2(bool pause)
	{
		if (pause)
		{
			_instance.m_audioSources[AudioType.SFX_LOOPING_2].Pause();
		}
		else if (_instance.m_audioSources[AudioType.SFX_LOOPING_2].enabled)
		{
			_instance.m_audioSources[AudioType.SFX_LOOPING_2].Play();
		}
	}
	
	public static void StopLoopingSfx2()
	{
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].Stop();
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].enabled = false;
		_instance.m_audioSources[AudioType.SFX_LOOPING_2].clip = null;
	}
	#endregion // SFX_LOOPING_2
	
	
	#region SFX_WITH_CONTROL
	/// <summary>
	/// Plays a one-off SfxFile clip on its own source, so unlike PlaySfx it can be paused or
	/// stopped alone; a new call cuts off the previous clip.
	/// </summary>
	public static void PlaySfxWithControl(SfxFile file)
	{
		if (_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].audio.isPlaying)
			StopSfxWithControl();
		
		AudioClip clip = _instance.m_sfxFiles[(int)file];
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].clip = clip;
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].enabled = true;
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].loop = false;
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].mute = GamePlayerInfo.SfxMuteStatus;
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].Play();
	}
	public static void PauseSfxWithControl(bool pause)
	{
		if (pause)
		{
			_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].Pause();
		}
		else if (_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].enabled)
		{
			_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].Play();
		}
	}
	public static void StopSfxWithControl()
	{
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].Stop();
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].enabled = false;
		_instance.m_audioSources[AudioType.SFX_WITH_CONTROL].clip = null;
	}
	#endregion // SFX_WITH_CONTROL
}

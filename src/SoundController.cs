/*
 * Plays one looping background track plus short sound effects, and keeps the music and effect
 * on/off flags and volumes in static properties saved to PlayerPrefs. Setting a volume or flag
 * raises OnBgmVolumeChanged or OnSfxVolumeChanged. Awake attaches the handler that reapplies the
 * music volume before it loads the saved settings, so the loaded values take effect at once.
 * Effects play on a growing set of AudioSources added to this object, reusing any that have
 * finished. SoundExt lets a SoundInfor play itself through Instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    
    public SoundInfor MenuBackgroundSound;
    public SoundInfor InGameSound;
    public SoundInfor ButtonPress;
    
    public SoundInfor StartNewGame;
    public SoundInfor Gameover;
    public SoundInfor Victory;
    public SoundInfor ScoreCountDown;
    public SoundInfor HighScore;
    public SoundInfor PickItem;
    public SoundInfor DeleteItem;
    public SoundInfor PutItem;
    public SoundInfor Clear;
    public SoundInfor BuyItem;
    public SoundInfor ShowDailyBonus;
    public SoundInfor GetDailyBonus;
    public SoundInfor ScrollSnap;
    
    public SoundInfor PlayerTakeDam;
    public SoundInfor PlayerDie;

    public List<WeaponSoundInfor> WeaponSoundInfors;
    

    private static bool _isSoundOn;

    public static bool IsSoundOn {
        get { return _isSoundOn; }
        set {
            _isSoundOn = value;
            PlayerPrefsUtility.SetBool("IsSoundOn", value);
    
            if (OnSfxVolumeChanged != null)
                OnSfxVolumeChanged();
        }
    }

    private static bool _isMusicOn;

    public static bool IsMusicOn {
        get { return _isMusicOn; }
        set {
            _isMusicOn = value;
            PlayerPrefsUtility.SetBool("IsMusicOn", value);
    
            if (OnBgmVolumeChanged != null)
                OnBgmVolumeChanged();
        }
    }

    public static float _bgmVolume;

    public static float BgmVolume {
        get { return _bgmVolume; }
        set {
            _bgmVolume = value;
            // Values under 0.1 become 0, so 0.05 mutes; PlayerPrefs still stores the raw value,
            // and the same clamp applies again on the next load.
            if (_bgmVolume < 0.1) {
                _bgmVolume = 0;
            }
            if (OnBgmVolumeChanged != null)
                OnBgmVolumeChanged();
    
            PlayerPrefs.SetFloat("BgmVolume", value);
        }
    }
    public static Action OnBgmVolumeChanged;

    public static float _sfxVolume;

    public static float SfxVolume {
        get { return _sfxVolume; }
        set {
            _sfxVolume = value;
            if (_sfxVolume < 0.1) {
                _sfxVolume = 0;
            }
            if (OnSfxVolumeChanged != null)
                OnSfxVolumeChanged();
    
            PlayerPrefs.SetFloat("SfxVolume", value);
        }
    }

    public static Action OnSfxVolumeChanged;


    private AudioSource _backgroundSource;

    private readonly List<AudioSource> _audioSources = new List<AudioSource>();
    private SoundInfor _curBackgroundMusic = new SoundInfor();

    void Awake()
    {
        Instance = this;
        _backgroundSource = gameObject.AddComponent<AudioSource>();
        _backgroundSource.loop = true;

        
    
        // Music volume is the track's own Volume times BgmVolume, for example 0.8 × 0.9 = 0.72, or
        // 0 when music is off; the source keeps playing while muted.
        OnBgmVolumeChanged += () => {
            if (IsMusicOn)
            {
                _backgroundSource.volume = _curBackgroundMusic.Volume * BgmVolume;
            }
            else
            {
                _backgroundSource.volume = 0;
            }
        };
        // These load after the handler is attached, and each setter writes its value straight back
        // to PlayerPrefs.
        BgmVolume = PlayerPrefs.GetFloat("BgmVolume", 0.9f);
        SfxVolume = PlayerPrefs.GetFloat("SfxVolume", 1f);
        IsMusicOn = PlayerPrefsUtility.GetBool("IsMusicOn", true);
        IsSoundOn = PlayerPrefsUtility.GetBool("IsSoundOn", true);
    }
    
    void Start ()
    {
        PlayBackgroundMusic(MenuBackgroundSound);
        
    }

    /// <summary>
    /// Passing null restarts the current track; passing a track whose clip is already on the source
    /// only records it and neither restarts it nor changes the volume.
    /// </summary>
    public void PlayBackgroundMusic(SoundInfor sound = null)
    {
        if (sound != null)
        {
            _curBackgroundMusic = sound;
        }
        if (sound == null)
        {
            _backgroundSource.clip = _curBackgroundMusic.Clip;
            _backgroundSource.volume =  IsMusicOn? _curBackgroundMusic.Volume  * BgmVolume :0;
            _backgroundSource.Play();
        }
        else if (_backgroundSource.clip != sound.Clip)
        {
            _backgroundSource.clip = sound.Clip;
            // _curBackgroundMusic already holds sound at this point, so its Volume is the new
            // track's.
            _backgroundSource.volume = IsMusicOn ? _curBackgroundMusic.Volume * BgmVolume : 0;
            _backgroundSource.Play();
            
        }
    }
    public void StopBackgroundMusic()
    {
        _backgroundSource.Stop();
    }

    public void PlaySoundEffect(SoundInfor sound)
    {
        // Effects play only while IsSoundOn is set, at the clip's Volume times SfxVolume.
        if (!IsSoundOn)
            return;
        var audioSource = GetAudioSource();

        audioSource.clip = sound.Clip;
        audioSource.volume = sound.Volume * SfxVolume;
        audioSource.Play();
    }

    public void StopAllSoundEffect()
    {
    }

    /// <summary>
    /// Returns the first source that isn't playing, or else adds a new one; the list only ever
    /// grows, so its size tracks the most effects playing at once.
    /// </summary>
    AudioSource GetAudioSource()
    {
        if (_audioSources.Count > 0)
        {
            for (int i = 0; i < _audioSources.Count; i++)
            {
                if (!_audioSources[i].isPlaying)
                {
                    return _audioSources[i];
                }
            }
        }
        var audioSource = GetNewAudioSource();
        _audioSources.Add(audioSource);
        return audioSource;
    }

    AudioSource GetNewAudioSource()
    {
        return gameObject.AddComponent<AudioSource>();
    }


    /// <summary>
    /// This scales by BgmVolume but ignores IsMusicOn and the track's own Volume, and the next
    /// OnBgmVolumeChanged overwrites it.
    /// </summary>
    public void SetBackgroundSoundVolume(float volume)
    {
        _backgroundSource.volume = volume * BgmVolume;
    }
  
    public void  PlayAttackWeaponSound(BulletType type)
    {
        // WeaponSoundInfors is indexed by BulletType, so its order must match the enum.
        WeaponSoundInfors[(int) type].Attack.PlaySound();
    }
    public void  PlayHitWeaponSound(BulletType type)
    {
        WeaponSoundInfors[(int) type].Hit.PlaySound();
    }
    
}

public static class SoundExt
{
    public static void PlaySound(this SoundInfor t)
    {
        SoundController.Instance.PlaySoundEffect(t);
    }
    
    public static void PlayMusicLoop(this SoundInfor t)
    {
        SoundController.Instance.PlayBackgroundMusic(t);
    }
}
[System.Serializable]
public class WeaponSoundInfor
{
    public SoundInfor Attack;
    public SoundInfor Hit;
}
[System.Serializable]
public class SoundInfor
{
    public AudioClip Clip;
    public float Volume=1f;
}

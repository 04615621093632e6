/*
 * Holds central game state: a static instance, the static GameState, and static score and diamond
 * counters that raise change events for the in-game page. StartGame resets the counters, sets time
 * scale to 1, starts ActionPhase, shows the game page with a one-based level number and marks the
 * state Playing. StopGame tears down ActionPhase and pooled effects and returns Playing to None.
 * The class also shakes the camera with Inspector settings and triggers a delayed light haptic.
 */
using System;
using System.Collections;
using AFramework;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public enum GameState
{
    None,
    Playing,
    Gameover,
    Complete
}

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last GameController to awake is the one every page reaches.
    /// </summary>
    public static GameController Instance = null;
    /// <summary>
    /// Static and shared. Pages check it for Playing before pausing or showing result popups.
    /// </summary>
    public static GameState GameState;

    public int CurLevelPlay;
    public Transform CameraContainer;
    public static Action OnScoreChanged;
    private static int _score;
    public static Action OnDiamondChanged;
    private static int _diamond;

    [Header("Shake Camera Infor")]
    public ShakeInfor ShakeInfor1;
    public ShakeInfor ShakeInfor2;

    /// <summary>
    /// These selection values read and write PlayerPrefs directly and default to 0 when a key is
    /// missing.
    /// </summary>
    public int CurrentSelectWeapon
    {
        get => PlayerPrefs.GetInt("CurrentSelectWeapon");
        set => PlayerPrefs.SetInt("CurrentSelectWeapon", value);
    }

    public int CurrentWeaponLevel
    {
        get => PlayerPrefs.GetInt("CurrentWeaponLevel");
        set => PlayerPrefs.SetInt("CurrentWeaponLevel", value);
    }

    public int CurrentWeaponIndex
    {
        get => PlayerPrefs.GetInt("CurrentWeaponIndex");
        set => PlayerPrefs.SetInt("CurrentWeaponIndex", value);
    }

    public int CurrentSkin
    {
        get => PlayerPrefs.GetInt("CurrentSkin");
        set => PlayerPrefs.SetInt("CurrentSkin", value);
    }

    public static int MaxLVPlayed {
        get => PlayerPrefs.GetInt("maxLVPlayed");
        set => PlayerPrefs.SetInt("maxLVPlayed", value);
    }

    /// <summary>
    /// Every set raises OnScoreChanged when a handler exists, even if the value is unchanged.
    /// GamePage relies on this to refresh its text.
    /// </summary>
    public static int Score
    {
        get => _score;
        set
        {
            _score = value;
            if (OnScoreChanged != null)
            {
                OnScoreChanged.Invoke();
            }
        } 
        
    }

    public static int Diamond
    {
        get => _diamond;
        set
        {
            _diamond = value;
            if (OnDiamondChanged != null)
            {
                OnDiamondChanged.Invoke();
            }
        } 
    }

    /// <summary>
    /// Cached so each Rung call reuses one 0.15 second wait in scaled time.
    /// </summary>
    private readonly WaitForSeconds _rungCorourWaitForSeconds = new WaitForSeconds(0.15f);

    void Awake()
    {
        Instance = this;
    }

    public void StartGame()
    {
        UiManager.Instance.HideTotalCoin();
        // Setting through the properties makes the game page show 0 at once.
        Score = 0;
        Diamond = 0;
        SoundExt.PlayMusicLoop(SoundController.Instance.InGameSound);
        Time.timeScale = 1;
        SingletonMono<ActionPhase>.instance.StartGame();
        UiManager.Instance.GamePage.SetLevel(CurLevelPlay + 1);
        UiManager.Instance.GamePage.Show();
        GameState = GameState.Playing;
        if (SingletonMono<ActionPhase>.instance.Player != null)
        {
            SingletonMono<ActionPhase>.instance.Player.OnStopMove();
        }
    }

    public void StopGame()
    {
        Time.timeScale = 1;
        SingletonMono<ActionPhase>.instance.StopGame();
        EffectPool.Pool.DespawnAll();
        // Only Playing is cleared. Gameover or Complete stays set after stopping.
        if (GameState == GameState.Playing)
        {
            GameState = GameState.None;
        }
    }

    [ContextMenu("ShakeCam1")]
    public void ShakeCam1()
    {
        // Killing running tweens first keeps a new shake from stacking on an unfinished one.
        CameraContainer.DOKill();
        // Randomness is fixed at 90, with snapping off and fade out on.
        CameraContainer.DOShakePosition(ShakeInfor1.Duration, ShakeInfor1.Streng, ShakeInfor1.Vibrato, 90, false, true);
    }

    [ContextMenu("ShakeCam2")]
    public void ShakeCam2()
    {
        CameraContainer.DOKill();
        CameraContainer.DOShakePosition(ShakeInfor2.Duration, ShakeInfor2.Streng, ShakeInfor2.Vibrato, 90, false, true);
    }

    public void RungDevice()
    {
        StartCoroutine(Rung());
    }

    IEnumerator Rung()
    {
        yield return _rungCorourWaitForSeconds;
        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }
}

/// <summary>
/// Inspector settings for one camera shake. Duration, strength and vibrato are passed to
/// DOShakePosition.
/// </summary>
[Serializable]
public class ShakeInfor
{
    public bool Snap = false;
    public bool Fadeout = false;
    public float Duration = 0.3f;
    public float Streng = 1;
    public int Vibrato = 10;
    public float RandomNess = 90;
}

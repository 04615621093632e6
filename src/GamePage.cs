/*
 * In-game HUD showing level and wave labels. It keeps score and diamond text in step with
 * GameController by subscribing to its static change events in Awake. Each new wave replays a
 * notify animation after a 2 second delay and hides it once the clip length has passed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GamePage : PageBase
{
    public Text TxtLevel;
    public Text TextWave;
    public Text TxtWave2;
    public Text TxtScore;
    public Text TxtDiamond;
    public GameObject ScoreGroup;
    public Transform DiamondTransform;

    [SerializeField] private Animator _ani;
    private Tween _aniTween;
    private float _animTime;

    private void Awake()
    {
        // The clip length is read once, from the state active at Awake, and reused for every wave
        // notify.
        _animTime = _ani.GetCurrentAnimatorStateInfo(0).length;
        TxtScore.text = "0";
        TxtDiamond.text = "0";
        GameController.OnScoreChanged += () => { TxtScore.text = GameController.Score.ToString();};
        GameController.OnDiamondChanged += () => { TxtDiamond.text = GameController.Diamond.ToString();};
        ActionPhase.EventOnStartGame += () => { ScoreGroup.SetActive(true);};
    }

    public void ButtonPauseClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        if (GameController.GameState == GameState.Playing)
            UiManager.Instance.PopupPage.SetPause();
    }

    public void SetLevel(int level)
    {
        TxtLevel.text = "Level " + level;
    }

    public void SetWave(int wave, int totalWave)
    {
        TextWave.text = "Wave " + wave;
        TxtWave2.text = "Wave " + wave;
        ShowNewWaveNotify();
    }

    public void HideNotify()
    {
        _ani.gameObject.SetActive(false);
    }

    void ShowNewWaveNotify()
    {
        // Killing the previous tween stops an older hide from cutting a new notify short.
        if(_aniTween != null)
        {
            _aniTween.Kill();
        }

        // SetDelay holds the start for 2 seconds. OnStart then shows and restarts the animation,
        // and completion after _animTime hides it.
        _aniTween = DOVirtual.DelayedCall(_animTime, () => { _ani.gameObject.SetActive(false); }).SetDelay(2f).OnStart(
            () =>
            {
                _ani.gameObject.SetActive(true);
                _ani.Play(0, 0);
            }
        );
    }
}

/*
 * One page hosts the pause, game over, revive and level complete panels, and ShowPopup leaves
 * exactly one of them active. Pause freezes time until Resume sets it back to 1. Game over and
 * completion play a sound, then wait for an interstitial ad to close before showing their panel
 * and the animated score; completion also grants at most one weapon unlock. Revive runs a
 * countdown that ends in game over unless a rewarded video revives the player first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupPage : PageBase
{
    public GameObject Pause;
    public GameObject Gameover;
    public GameObject Revive;
    public GameObject Complete;
    public Text TxtScore;
    public Text TxtDiamond;
    public Text TxtCountDown;
    public GameObject InforGroup;

    /// <summary>
    /// Handle of the revive countdown, kept so declining can stop it before calling SetGameover
    /// directly.
    /// </summary>
    Coroutine _countDownCoroutine;

    public void SetPause()
    {
        Time.timeScale = 0;
        ShowPopup(Pause);
        InforGroup.SetActive(false);
    }

    public void SetComplete()
    {

        SoundExt.PlaySound(SoundController.Instance.Victory);
        // Everything after the sound waits for the interstitial's completion callback, so the
        // panel appears only once the ad closes.
        AdsManager.instance.ShowInterstitial(() =>
        {
            CheckShowDailyReward();
            ShowPopup(Complete);
            ShowScore();
            CheckUnlockByLevelWeapon();
            StopMove();
        });

    }

    public void SetGameover()
    {
        SoundExt.PlaySound(SoundController.Instance.Gameover);

        AdsManager.instance.ShowInterstitial(() =>
        {
            CheckShowDailyReward();
            ShowPopup(Gameover);
            ShowScore();
            StopMove();
        });
    }
    void CheckShowDailyReward()
    {
        // The flag is cleared before use so the daily reward is processed once for each level
        // finish that set it.
        if (ActionPhase.IsShowDailyRewardOnLevelFinish)
        {
            ActionPhase.IsShowDailyRewardOnLevelFinish = false;
            UiManager.Instance.DailyRewardPage.SubDayAndSave();
            UiManager.Instance.DailyRewardPage.CheckDailyBonus();
        }
    }
    void ShowScore()
    {
        UiManager.Instance.GamePage.ScoreGroup.SetActive(false);
        InforGroup.SetActive(true);
        TxtScore.text = "0";
        TxtDiamond.text = "0";
        // The score counts up from 0 over half a second; the diamonds start after that same half
        // second, so the two counts run one after the other.
        DOVirtual.Float(0, GameController.Score, .5f, (score) => {
            TxtScore.text = ((int)score).ToString();
        }).SetEase(Ease.Linear);
        DOVirtual.Float(0, GameController.Diamond, .5f, (diamond) => {
            TxtDiamond.text = ((int)diamond).ToString();
        }).SetEase(Ease.Linear).SetDelay(.5f); ;
        // Rocks fly from the score text only when the score exceeds 10.
        if (GameController.Score > 10)
        {
            StartCoroutine(UiPool.Instance.SpawnRock(TxtScore.transform.position, GameController.Score));
        }

    }
    public void SetRevive()
    {
        InforGroup.SetActive(false);
        ShowPopup(Revive);
        _countDownCoroutine = StartCoroutine(CountDownTick());
    }
    public void ButtonMenuClick()
    {
        EffectManager.Instance.ClearFireworksEffect();
        SoundExt.PlayMusicLoop(SoundController.Instance.MenuBackgroundSound);
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        UiManager.Instance.LevelPage.Show();
        GameController.Instance.StopGame();
        Hide();
        UiManager.Instance.GamePage.Hide();
    }
    public void ButtonReplayClick()
    {
        EffectManager.Instance.ClearFireworksEffect();
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        GameController.Instance.StopGame();
        GameController.Instance.StartGame();
        Hide();
    }
    public void ButtonNextClick()
    {
        EffectManager.Instance.ClearFireworksEffect();
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        // Advances only while a later level exists; with 10 levels and CurLevelPlay 9, it returns
        // to the menu instead.
        if (GameController.Instance.CurLevelPlay < MapManager.Instance.Levels.Count - 1)
        {
            GameController.Instance.StopGame();
            GameController.Instance.CurLevelPlay++;
            GameController.Instance.StartGame();
            Hide();
        }
        else
        {
            ButtonMenuClick();
        }

    }
    public void ButtonReviveClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        TrackingManager.instance.TrackEvent("Ads", "Reward", "Revive");
        // Revive happens only if the video ends without error, and time is set back to 1 before
        // the player is revived.
        AdsManager.instance.ShowVideo((error) =>
        {
            if (error == AdsManager.AdsVideoEndError.None)
            {
                Hide();
                Time.timeScale = 1;
                ActionPhase.instance.SetRevive();
            }
        });
    }
    public void ButtonResumeClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        Hide();
        Time.timeScale = 1;
    }
    private void ShowPopup(GameObject popup)
    {
        Gameover.SetActive(popup == Gameover);
        Complete.SetActive(popup == Complete);
        Pause.SetActive(popup == Pause);
        Revive.SetActive(popup == Revive);
        Show();
    }
    /// <summary>
    /// Shows 5, then 4, 3, 2, 1 and 0 at one-second steps; on the sixth tick countDown is -1 and
    /// game over is shown, about six seconds after the start.
    /// </summary>
    IEnumerator CountDownTick()
    {
        WaitForSeconds w = new WaitForSeconds(1);
        int countDown = 4;
        TxtCountDown.text = "5";
        for (int i = 0; i <= 5; i++)
        {
            yield return w;
            if (countDown < 0)
            {
                SetGameover();
                yield break;
            }
            TxtCountDown.text = countDown.ToString();
            countDown--;
        }
    }

    public void ButtonNoThankClick()
    {
        if (_countDownCoroutine != null)
            StopCoroutine(_countDownCoroutine);
        SetGameover();
    }
    /// <summary>
    /// Looks for upgrade entries whose LevelUnlock equals CurLevelPlay + 1, so finishing level
    /// index 2 unlocks entries with LevelUnlock 3; entries with LevelUnlock 0 or less never match.
    /// </summary>
    public void CheckUnlockByLevelWeapon()
    {
        int CurLevel = GameController.Instance.CurLevelPlay;
        List<WeaponInfor> weaponInfors = GameData.Instance.WeaponInfors.Weapons;
        List<WeaponData> Weapons = GameData.Instance.WeaponDatas.Weapons;
        int level = 0;
        foreach (var weaponInfor in weaponInfors)
        {
            // updataIndex restarts for each weapon and addresses its Levels list, while level
            // keeps counting across all weapons.
            int updataIndex = 0;
            foreach (var updataInfo in weaponInfor.UpdataInfors)
            {
                // Only the first still-locked match is unlocked, saved and announced before the
                // method returns, so each finish shows at most one popup.
                if (updataInfo.LevelUnlock > 0 && updataInfo.LevelUnlock == (CurLevel + 1) && !Weapons[(int)weaponInfor.WeapType].Levels[updataIndex].IsUnlock)
                {
                    Weapons[(int)weaponInfor.WeapType].Levels[updataIndex].IsUnlock = true;
                    Weapons[(int)weaponInfor.WeapType].SaveData();
                    WeaponPage.IsNeedUpdate = true;
                    UiManager.Instance.PopupNotifyUnlockLevel.ShowPopup(updataInfo.Icon, updataInfo.Name, weaponInfor.WeapType, updataIndex, level);
                    return;
                }
                updataIndex++;
                level++;
            }
        }
    }

    public void StopMove()
    {
        // Player may be null, in which case the stop call is skipped.
        if (ActionPhase.instance.Player != null)
        {
            ActionPhase.instance.Player.OnStopMove();
        }
    }
}

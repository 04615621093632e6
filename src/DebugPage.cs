/*
 * Developer panel with a show button that swaps to a hidden group of cheat actions. The actions
 * wipe PlayerPrefs and quit, open reward popups, force game over or completion only while Playing,
 * add 1000 of either currency, open every level of the first mode and set the player's HP to max.
 */
using System.Collections.Generic;
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class DebugPage : MonoBehaviour
{
    public GameObject Group;
    public GameObject ButtonShowDebug;
    public GameObject ButtonHideDebug;
    private void Start()
    {
        Group.SetActive(false);
        ButtonShowDebug.SetActive(true);

        ButtonShowDebug.GetComponent<Button>().onClick.AddListener(ButtonShowDebugClick);
        ButtonHideDebug.GetComponent<Button>().onClick.AddListener(ButtonHideDebugClick);
    }

    public void ButtonShowDebugClick()
    {
        Group.SetActive(true);
        ButtonShowDebug.SetActive(false);
    }

    public void ButtonHideDebugClick()
    {
        ButtonShowDebug.SetActive(true);
        Group.SetActive(false);
    }

    public void ButtonResetAllClick()
    {
        // Clears every PlayerPrefs key, including the daily reward, weapon and skin keys read by
        // other classes.
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }

    public void ShowDailyReward()
    {
        UiManager.Instance.DailyRewardPage.ShowRewardCoin();
    }

    public void ShowOfflineReward()
    {
        UiManager.Instance.OfflineRewardPage.ShowPopup(10);
    }

    public void ShowGameover()
    {
        if (GameController.GameState == GameState.Playing)
            UiManager.Instance.PopupPage.SetGameover();
    }

    public void ShowComplete()
    {
        if (GameController.GameState == GameState.Playing)
        {
            // The current level index is unlocked before the complete popup opens.
            GameData.Instance.UnlockLevel(GameController.Instance.CurLevelPlay);
            UiManager.Instance.PopupPage.SetComplete();
        }
    }

    public void Add1000Rock()
    {
        GameData.TotalRock += 1000;
    }

    public void Add1000Diamond()
    {
        GameData.TotalDiamond += 1000;
    }

    public void UnlockAllLevel()
    {
        // Only mode 0 is changed. After saving, the static flag makes LevelPage refresh on its
        // next enable.
        List<LevelPlayInfor> temp = GameData.Instance.LevelPlayData.Modes[0].Levels;
        foreach (LevelPlayInfor infor in temp)
        {
            infor.IsOpen = true;
        }
        GameData.Instance.LevelPlayData.Modes[0].SaveLevelPlayInfor();
        LevelPage.IsNeedUpdate = true;
    }

    public void SetBatTu()
    {
        SingletonMono<ActionPhase>.instance.Player.SetMaxHP();
    }
}

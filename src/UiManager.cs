/*
 * Central UI hub reached through the static Instance set in Awake; it holds every page and keeps
 * the rock and diamond totals in sync through GameData change events. On start it hides all pages
 * but the home page, then either launches the tutorial and a game on first play or plays menu
 * music and checks the daily reward two seconds later. SetSkin applies a skin's base and
 * attachments to any character animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class UiManager : MonoBehaviour
{
    public static bool IsTest = false;
    public static UiManager Instance;

    /// <summary>
    /// Stored in PlayerPrefs and true until first written, so a fresh install counts as the first
    /// play.
    /// </summary>
    public static bool IsFirstPlay
    {
        get
        {
            return PlayerPrefsUtility.GetBool("IsFirstPlay", true);
        }
        set
        {
            PlayerPrefsUtility.SetBool("IsFirstPlay", value);
        }
    }

    [Header("Pages")]
    public HomePage HomePage;
    public LevelPage LevelPage;
    public GamePage GamePage;
    public PopupPage PopupPage;
    public WeaponPage WeaponPage;
    public DailyRewardPage DailyRewardPage;
    public IapPage IapPage;
    public OptionPage OptionPage;
    public PromoPack PromoPack;
    public SkinPage SkinPage;
    public OfflineRewardPage OfflineRewardPage;
    public PopupNotifyUnlockLevel PopupNotifyUnlockLevel;
    [Space]
    public Text TxtTotalRock;
    public Text TxtTotalDiamond;
    public GameObject ObjTotalCoin;

    void Awake()
    {
        // Instance is set in Awake so other scripts can use it from their own Start.
        Instance = this;
        TxtTotalRock.text = GameData.TotalRock.ToString();
        TxtTotalDiamond.text = GameData.TotalDiamond.ToString();
        // The labels are set once here and then rewritten by each change event, so they show the
        // current totals without polling.
        GameData.OnTotalRockChanged += () => { TxtTotalRock.text = GameData.TotalRock.ToString(); };
        GameData.OnTotalDiamondChanged += () => { TxtTotalDiamond.text = GameData.TotalDiamond.ToString(); };
    }

    void Start()
    {
        Application.targetFrameRate = 300;
        LevelPage.gameObject.SetActive(false);
        PopupPage.gameObject.SetActive(false);
        DailyRewardPage.gameObject.SetActive(false);
        IapPage.gameObject.SetActive(false);
        PromoPack.gameObject.SetActive(false);
        WeaponPage.gameObject.SetActive(false);
        GamePage.gameObject.SetActive(false);
        OptionPage.gameObject.SetActive(false);
        SkinPage.gameObject.SetActive(false);
        OfflineRewardPage.gameObject.SetActive(false);
        PopupNotifyUnlockLevel.gameObject.SetActive(false);
        HomePage.gameObject.SetActive(true);
        HideTotalCoin();
        if (IsFirstPlay)
        {
            // The flag is cleared before the game starts, so later launches take the menu path.
            IsFirstPlay = false;
            HomePage.gameObject.SetActive(false);
            GamePage.gameObject.SetActive(true);
            TutorialController.Instance.ShowTutorial();
            GameController.Instance.StartGame();
        }
        else
        {
            SoundExt.PlayMusicLoop(SoundController.Instance.MenuBackgroundSound);
            StartCoroutine(DelayCheckDailyReward());
        }
    }
    /// <summary>
    /// Waits two seconds of scaled time before checking the daily bonus.
    /// </summary>
    IEnumerator DelayCheckDailyReward()
    {
        yield return new WaitForSeconds(2);
        DailyRewardPage.CheckDailyBonus();
    }
    public void ShowTotalCoin()
    {
        ObjTotalCoin.SetActive(true);
    }
    public void HideTotalCoin()
    {
        ObjTotalCoin.SetActive(false);
    }
    public void ButtonIapClick()
    {
        SoundExt.PlaySound(SoundController.Instance.ButtonPress);
        IapPage.Show();
    }

    public void SetSkin(SkeletonGraphic Ani, int index)
    {
        // index is a skin list index such as CurrentSkin; empty attachment names become null and
        // clear that slot.
        var skin = GameData.Instance.SkinInfors.Skins[index];
        Ani.Skeleton.SetSkin(skin.Skin);
        Ani.Skeleton.SetAttachment("MatNa", string.IsNullOrEmpty(skin.MatNa) ? null : skin.MatNa);
        Ani.Skeleton.SetAttachment("Ao", string.IsNullOrEmpty(skin.Ao) ? null : skin.Ao);
        Ani.Skeleton.SetAttachment("VayKho", string.IsNullOrEmpty(skin.VayKho) ? null : skin.VayKho);
        Ani.Skeleton.SetAttachment("Non", string.IsNullOrEmpty(skin.Non) ? null : skin.Non);
        Ani.startingLoop = true;
        Ani.startingAnimation = "idle_1";
    }
}
